/*
 * Carries the MAVLink protocol-version handshake as message 300: the active, minimum and maximum
 * supported versions, plus two 8-byte hashes. SerializeBody writes a 22-byte little-endian body,
 * and DeserializeBody reads the same sequence into the existing hash arrays. Setters store their
 * value and call NotifyUpdated, while decoding writes the fields directly. InitMetadata describes
 * each field and records the two hashes as 8-element arrays.
 */
namespace MavLinkNet
{
    using System.IO;

    public class UasProtocolVersion : UasMessage
    {
        /// <summary>
        /// 3 x 2 bytes (Version, MinVersion, MaxVersion) + 8 + 8 hash bytes = 22.
        /// </summary>
        public override uint PacketSize => 22;

        /// <summary>
        /// Per the metadata text, this holds the version times 100, so 200 on the wire reads as
        /// v2.0.
        /// </summary>
        public ushort Version
        {
            get => mVersion;
            set
            {
                mVersion = value;
                NotifyUpdated();
            }
        }

        public ushort MinVersion
        {
            get => mMinVersion;
            set
            {
                mMinVersion = value;
                NotifyUpdated();
            }
        }

        public ushort MaxVersion
        {
            get => mMaxVersion;
            set
            {
                mMaxVersion = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// The setter keeps the caller's array. Serialization reads exactly indexes 0 to 7, so a
        /// shorter array throws and bytes past the eighth are dropped. LibraryVersionHash follows
        /// the same rule.
        /// </summary>
        public byte[] SpecVersionHash
        {
            get => mSpecVersionHash;
            set
            {
                mSpecVersionHash = value;
                NotifyUpdated();
            }
        }

        public byte[] LibraryVersionHash
        {
            get => mLibraryVersionHash;
            set
            {
                mLibraryVersionHash = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// These arrays are declared before the version fields, but declaration order has no effect
        /// on the wire. Only the write order in SerializeBody matters, and there the hashes come
        /// last.
        /// </summary>
        private byte[] mSpecVersionHash = new byte[8];

        private byte[] mLibraryVersionHash = new byte[8];

        private ushort mVersion;

        private ushort mMinVersion;

        private ushort mMaxVersion;

        public UasProtocolVersion()
        {
            mMessageId = 300;
            // CRC extra byte that MAVLink folds into the packet checksum for this message; it must
            // change together with any change to the field types or order.
            CrcExtra = 217;
        }

        internal override void SerializeBody(BinaryWriter s, WireProtocolVersion wireProtocolVersion)
        {
            // The three 2-byte versions go first, followed by sixteen single bytes, and the reader
            // must consume them in this same order.
            s.Write(mVersion);
            s.Write(mMinVersion);
            s.Write(mMaxVersion);
            // Each hash byte is written raw rather than as hex text, so 8 bytes of hash take 8
            // bytes on the wire.
            s.Write(mSpecVersionHash[0]);
            s.Write(mSpecVersionHash[1]);
            s.Write(mSpecVersionHash[2]);
            s.Write(mSpecVersionHash[3]);
            s.Write(mSpecVersionHash[4]);
            s.Write(mSpecVersionHash[5]);
            s.Write(mSpecVersionHash[6]);
            s.Write(mSpecVersionHash[7]);
            s.Write(mLibraryVersionHash[0]);
            s.Write(mLibraryVersionHash[1]);
            s.Write(mLibraryVersionHash[2]);
            s.Write(mLibraryVersionHash[3]);
            s.Write(mLibraryVersionHash[4]);
            s.Write(mLibraryVersionHash[5]);
            s.Write(mLibraryVersionHash[6]);
            s.Write(mLibraryVersionHash[7]);
        }

        internal override void DeserializeBody(BinaryReader s, WireProtocolVersion wireProtocolVersion)
        {
            mVersion = s.ReadUInt16();
            mMinVersion = s.ReadUInt16();
            mMaxVersion = s.ReadUInt16();
            // Decoding fills the existing arrays in place instead of allocating new ones. Any
            // array assigned earlier through the setter therefore receives the decoded bytes, and
            // it must have at least eight elements.
            mSpecVersionHash[0] = s.ReadByte();
            mSpecVersionHash[1] = s.ReadByte();
            mSpecVersionHash[2] = s.ReadByte();
            mSpecVersionHash[3] = s.ReadByte();
            mSpecVersionHash[4] = s.ReadByte();
            mSpecVersionHash[5] = s.ReadByte();
            mSpecVersionHash[6] = s.ReadByte();
            mSpecVersionHash[7] = s.ReadByte();
            mLibraryVersionHash[0] = s.ReadByte();
            mLibraryVersionHash[1] = s.ReadByte();
            mLibraryVersionHash[2] = s.ReadByte();
            mLibraryVersionHash[3] = s.ReadByte();
            mLibraryVersionHash[4] = s.ReadByte();
            mLibraryVersionHash[5] = s.ReadByte();
            mLibraryVersionHash[6] = s.ReadByte();
            mLibraryVersionHash[7] = s.ReadByte();
        }

        protected override void InitMetadata()
        {
            mMetadata = new UasMessageMetadata
            {
                Description = "Version and capability of protocol version. This message can be requested with MAV_CMD_REQUEST_MESSAGE and is used as part of the handshaking to establish which MAVLink version should be used on the network. Every node should respond to a request for PROTOCOL_VERSION to enable the handshaking. Library implementers should consider adding this into the default decoding state machine to allow the protocol core to respond directly.",
            };
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Version",
                Description = "Currently active MAVLink version number * 100: v1.0 is 100, v2.0 is 200, etc.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "MinVersion",
                Description = "Minimum MAVLink version supported",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "MaxVersion",
                Description = "Maximum MAVLink version supported (set to the same value as version by default)",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "SpecVersionHash",
                Description = "The first 8 bytes (not characters printed in hex!) of the git hash.",
                NumElements = 8,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "LibraryVersionHash",
                Description = "The first 8 bytes (not characters printed in hex!) of the git hash.",
                NumElements = 8,
            });
        }
    }
}
