/*
 * Carries a Wi-Fi access point configuration as MAVLink message 299: a 32-character SSID, a
 * 64-character password, a mode and a response code. SerializeBody writes the SSID and password
 * one character at a time and appends mode and response only when the wire protocol is v2.0.
 * DeserializeBody applies the same rule, so both sides must agree on the wire version. Setters
 * store their value and call NotifyUpdated, while decoding writes directly into the existing
 * arrays. InitMetadata describes the four fields and links Mode and Response to their enum
 * metadata.
 */
namespace MavLinkNet
{
    using System.IO;

    public class UasWifiConfigAp : UasMessage
    {
        /// <summary>
        /// If each char is encoded as one byte, 32 (Ssid) + 64 (Password) + 1 (Mode) + 1 (Response)
        /// = 98. This fixed value counts the Mode and Response bytes, which SerializeBody writes
        /// only under v2.0.
        /// </summary>
        public override uint PacketSize => 98;

        /// <summary>
        /// The setter keeps the caller's array. SerializeBody reads exactly indexes 0 to 31, so a
        /// shorter array throws and any character past the 32nd is not sent. Positions after the
        /// name keep whatever the array already holds.
        /// </summary>
        public char[] Ssid
        {
            get => mSsid;
            set
            {
                mSsid = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Same fixed-length rule as Ssid, but with 64 positions, indexes 0 to 63.
        /// </summary>
        public char[] Password
        {
            get => mPassword;
            set
            {
                mPassword = value;
                NotifyUpdated();
            }
        }

        public WifiConfigApMode Mode
        {
            get => mMode;
            set
            {
                mMode = value;
                NotifyUpdated();
            }
        }

        public WifiConfigApResponse Response
        {
            get => mResponse;
            set
            {
                mResponse = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Pre-sized to the wire length, so a new message can be serialized or decoded without
        /// assigning arrays first.
        /// </summary>
        private char[] mSsid = new char[32];

        private char[] mPassword = new char[64];

        private WifiConfigApMode mMode;

        private WifiConfigApResponse mResponse;

        public UasWifiConfigAp()
        {
            mMessageId = 299;
            // CRC extra byte that MAVLink folds into the packet checksum for this message; it must
            // change together with any change to the field types or order.
            CrcExtra = 19;
        }

        internal override void SerializeBody(BinaryWriter s, WireProtocolVersion wireProtocolVersion)
        {
            // BinaryWriter.Write(char) encodes each character with the writer's text encoding. The
            // bytes per position therefore depend on how the writer was created, and a multi-byte
            // character shifts every later field.
            s.Write(mSsid[0]);
            s.Write(mSsid[1]);
            s.Write(mSsid[2]);
            s.Write(mSsid[3]);
            s.Write(mSsid[4]);
            s.Write(mSsid[5]);
            s.Write(mSsid[6]);
            s.Write(mSsid[7]);
            s.Write(mSsid[8]);
            s.Write(mSsid[9]);
            s.Write(mSsid[10]);
            s.Write(mSsid[11]);
            s.Write(mSsid[12]);
            s.Write(mSsid[13]);
            s.Write(mSsid[14]);
            s.Write(mSsid[15]);
            s.Write(mSsid[16]);
            s.Write(mSsid[17]);
            s.Write(mSsid[18]);
            s.Write(mSsid[19]);
            s.Write(mSsid[20]);
            s.Write(mSsid[21]);
            s.Write(mSsid[22]);
            s.Write(mSsid[23]);
            s.Write(mSsid[24]);
            s.Write(mSsid[25]);
            s.Write(mSsid[26]);
            s.Write(mSsid[27]);
            s.Write(mSsid[28]);
            s.Write(mSsid[29]);
            s.Write(mSsid[30]);
            s.Write(mSsid[31]);
            // The password follows straight after the 32nd SSID character, with no separator or
            // length; the reader finds it by position alone.
            s.Write(mPassword[0]);
            s.Write(mPassword[1]);
            s.Write(mPassword[2]);
            s.Write(mPassword[3]);
            s.Write(mPassword[4]);
            s.Write(mPassword[5]);
            s.Write(mPassword[6]);
            s.Write(mPassword[7]);
            s.Write(mPassword[8]);
            s.Write(mPassword[9]);
            s.Write(mPassword[10]);
            s.Write(mPassword[11]);
            s.Write(mPassword[12]);
            s.Write(mPassword[13]);
            s.Write(mPassword[14]);
            s.Write(mPassword[15]);
            s.Write(mPassword[16]);
            s.Write(mPassword[17]);
            s.Write(mPassword[18]);
            s.Write(mPassword[19]);
            s.Write(mPassword[20]);
            s.Write(mPassword[21]);
            s.Write(mPassword[22]);
            s.Write(mPassword[23]);
            s.Write(mPassword[24]);
            s.Write(mPassword[25]);
            s.Write(mPassword[26]);
            s.Write(mPassword[27]);
            s.Write(mPassword[28]);
            s.Write(mPassword[29]);
            s.Write(mPassword[30]);
            s.Write(mPassword[31]);
            s.Write(mPassword[32]);
            s.Write(mPassword[33]);
            s.Write(mPassword[34]);
            s.Write(mPassword[35]);
            s.Write(mPassword[36]);
            s.Write(mPassword[37]);
            s.Write(mPassword[38]);
            s.Write(mPassword[39]);
            s.Write(mPassword[40]);
            s.Write(mPassword[41]);
            s.Write(mPassword[42]);
            s.Write(mPassword[43]);
            s.Write(mPassword[44]);
            s.Write(mPassword[45]);
            s.Write(mPassword[46]);
            s.Write(mPassword[47]);
            s.Write(mPassword[48]);
            s.Write(mPassword[49]);
            s.Write(mPassword[50]);
            s.Write(mPassword[51]);
            s.Write(mPassword[52]);
            s.Write(mPassword[53]);
            s.Write(mPassword[54]);
            s.Write(mPassword[55]);
            s.Write(mPassword[56]);
            s.Write(mPassword[57]);
            s.Write(mPassword[58]);
            s.Write(mPassword[59]);
            s.Write(mPassword[60]);
            s.Write(mPassword[61]);
            s.Write(mPassword[62]);
            s.Write(mPassword[63]);

            // Mode and Response are written only under v2.0. For any other wire version the body
            // ends after the password, and these two values are not sent.
            if (wireProtocolVersion == WireProtocolVersion.v20)
            {
                // Each enum is narrowed to a signed byte, which the reader takes back with
                // ReadSByte. Values outside -128 to 127 would not survive the round trip.
                s.Write((sbyte)mMode);
                s.Write((sbyte)mResponse);
            }
        }

        internal override void DeserializeBody(BinaryReader s, WireProtocolVersion wireProtocolVersion)
        {
            // BinaryReader.ReadChar decodes one character with the reader's encoding and consumes
            // as many bytes as that character needs. The reader and writer must use the same
            // encoding, or the positions will not line up.
            mSsid[0] = s.ReadChar();
            mSsid[1] = s.ReadChar();
            mSsid[2] = s.ReadChar();
            mSsid[3] = s.ReadChar();
            mSsid[4] = s.ReadChar();
            mSsid[5] = s.ReadChar();
            mSsid[6] = s.ReadChar();
            mSsid[7] = s.ReadChar();
            mSsid[8] = s.ReadChar();
            mSsid[9] = s.ReadChar();
            mSsid[10] = s.ReadChar();
            mSsid[11] = s.ReadChar();
            mSsid[12] = s.ReadChar();
            mSsid[13] = s.ReadChar();
            mSsid[14] = s.ReadChar();
            mSsid[15] = s.ReadChar();
            mSsid[16] = s.ReadChar();
            mSsid[17] = s.ReadChar();
            mSsid[18] = s.ReadChar();
            mSsid[19] = s.ReadChar();
            mSsid[20] = s.ReadChar();
            mSsid[21] = s.ReadChar();
            mSsid[22] = s.ReadChar();
            mSsid[23] = s.ReadChar();
            mSsid[24] = s.ReadChar();
            mSsid[25] = s.ReadChar();
            mSsid[26] = s.ReadChar();
            mSsid[27] = s.ReadChar();
            mSsid[28] = s.ReadChar();
            mSsid[29] = s.ReadChar();
            mSsid[30] = s.ReadChar();
            mSsid[31] = s.ReadChar();
            // Password decoding starts right after the 32nd SSID character, mirroring the write
            // order.
            mPassword[0] = s.ReadChar();
            mPassword[1] = s.ReadChar();
            mPassword[2] = s.ReadChar();
            mPassword[3] = s.ReadChar();
            mPassword[4] = s.ReadChar();
            mPassword[5] = s.ReadChar();
            mPassword[6] = s.ReadChar();
            mPassword[7] = s.ReadChar();
            mPassword[8] = s.ReadChar();
            mPassword[9] = s.ReadChar();
            mPassword[10] = s.ReadChar();
            mPassword[11] = s.ReadChar();
            mPassword[12] = s.ReadChar();
            mPassword[13] = s.ReadChar();
            mPassword[14] = s.ReadChar();
            mPassword[15] = s.ReadChar();
            mPassword[16] = s.ReadChar();
            mPassword[17] = s.ReadChar();
            mPassword[18] = s.ReadChar();
            mPassword[19] = s.ReadChar();
            mPassword[20] = s.ReadChar();
            mPassword[21] = s.ReadChar();
            mPassword[22] = s.ReadChar();
            mPassword[23] = s.ReadChar();
            mPassword[24] = s.ReadChar();
            mPassword[25] = s.ReadChar();
            mPassword[26] = s.ReadChar();
            mPassword[27] = s.ReadChar();
            mPassword[28] = s.ReadChar();
            mPassword[29] = s.ReadChar();
            mPassword[30] = s.ReadChar();
            mPassword[31] = s.ReadChar();
            mPassword[32] = s.ReadChar();
            mPassword[33] = s.ReadChar();
            mPassword[34] = s.ReadChar();
            mPassword[35] = s.ReadChar();
            mPassword[36] = s.ReadChar();
            mPassword[37] = s.ReadChar();
            mPassword[38] = s.ReadChar();
            mPassword[39] = s.ReadChar();
            mPassword[40] = s.ReadChar();
            mPassword[41] = s.ReadChar();
            mPassword[42] = s.ReadChar();
            mPassword[43] = s.ReadChar();
            mPassword[44] = s.ReadChar();
            mPassword[45] = s.ReadChar();
            mPassword[46] = s.ReadChar();
            mPassword[47] = s.ReadChar();
            mPassword[48] = s.ReadChar();
            mPassword[49] = s.ReadChar();
            mPassword[50] = s.ReadChar();
            mPassword[51] = s.ReadChar();
            mPassword[52] = s.ReadChar();
            mPassword[53] = s.ReadChar();
            mPassword[54] = s.ReadChar();
            mPassword[55] = s.ReadChar();
            mPassword[56] = s.ReadChar();
            mPassword[57] = s.ReadChar();
            mPassword[58] = s.ReadChar();
            mPassword[59] = s.ReadChar();
            mPassword[60] = s.ReadChar();
            mPassword[61] = s.ReadChar();
            mPassword[62] = s.ReadChar();
            mPassword[63] = s.ReadChar();
            // Under any version other than v2.0, Mode and Response are not read. They keep the
            // values they had before this call, for example the zero defaults of a new instance.
            if (wireProtocolVersion == WireProtocolVersion.v20)
            {
                // The signed byte is cast straight to the enum, so a value with no named member is
                // kept as it is.
                mMode = (WifiConfigApMode)s.ReadSByte();
                mResponse = (WifiConfigApResponse)s.ReadSByte();
            }
        }

        /// <summary>
        /// Records Ssid and Password as 32- and 64-element fields, matching the array sizes, and
        /// looks up the enum metadata for Mode and Response by type name.
        /// </summary>
        protected override void InitMetadata()
        {
            mMetadata = new UasMessageMetadata
            {
                Description = "Configure WiFi AP SSID, password, and mode. This message is re-emitted as an acknowledgement by the AP. The message may also be explicitly requested using MAV_CMD_REQUEST_MESSAGE",
            };
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Ssid",
                Description = "Name of Wi-Fi network (SSID). Blank to leave it unchanged when setting. Current SSID when sent back as a response.",
                NumElements = 32,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Password",
                Description = "Password. Blank for an open AP. MD5 hash when message is sent back as a response.",
                NumElements = 64,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Mode",
                Description = "WiFi Mode.",
                NumElements = 1,
                EnumMetadata = UasSummary.GetEnumMetadata(nameof(WifiConfigApMode)),
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Response",
                Description = "Message acceptance response (sent back to GS).",
                NumElements = 1,
                EnumMetadata = UasSummary.GetEnumMetadata(nameof(WifiConfigApResponse)),
            });
        }
    }
}
