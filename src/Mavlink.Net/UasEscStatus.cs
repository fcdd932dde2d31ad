/*
 * Holds high-rate status for a group of four ESCs as MAVLink message 291: a timestamp, per-ESC
 * RPM, voltage and current, and the index of the first ESC in the group. SerializeBody writes a
 * fixed 57-byte little-endian body, and DeserializeBody reads the same sequence back into the
 * existing arrays. Setters store their value and call NotifyUpdated, while decoding writes the
 * fields directly without that call. InitMetadata records the three arrays as four-element fields
 * for display.
 */
namespace MavLinkNet
{
    using System.IO;

    public class UasEscStatus : UasMessage
    {
        /// <summary>
        /// 8 (TimeUsec) + 4 x 4 (Rpm) + 4 x 4 (Voltage) + 4 x 4 (Current) + 1 (Index) = 57 bytes.
        /// </summary>
        public override uint PacketSize => 57;

        public ulong TimeUsec
        {
            get => mTimeUsec;
            set
            {
                mTimeUsec = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// The setter keeps the caller's array as is. Serialization reads indexes 0 to 3, so an
        /// array shorter than four elements throws and any element past the fourth is not sent.
        /// Voltage and Current follow the same rule.
        /// </summary>
        public int[] Rpm
        {
            get => mRpm;
            set
            {
                mRpm = value;
                NotifyUpdated();
            }
        }

        public float[] Voltage
        {
            get => mVoltage;
            set
            {
                mVoltage = value;
                NotifyUpdated();
            }
        }

        public float[] Current
        {
            get => mCurrent;
            set
            {
                mCurrent = value;
                NotifyUpdated();
            }
        }

        public byte Index
        {
            get => mIndex;
            set
            {
                mIndex = value;
                NotifyUpdated();
            }
        }

        private ulong mTimeUsec;

        /// <summary>
        /// Pre-sized so a new message can be serialized or decoded without assigning arrays first.
        /// DeserializeBody fills these arrays in place, so a reference taken from the getter sees
        /// the decoded values.
        /// </summary>
        private int[] mRpm = new int[4];

        private float[] mVoltage = new float[4];

        private float[] mCurrent = new float[4];

        private byte mIndex;

        public UasEscStatus()
        {
            mMessageId = 291;
            CrcExtra = 10;
        }

        internal override void SerializeBody(BinaryWriter s, WireProtocolVersion wireProtocolVersion)
        {
            s.Write(mTimeUsec);
            // Each array goes out as four consecutive values with no length prefix, because the
            // count is fixed by the message layout.
            s.Write(mRpm[0]);
            s.Write(mRpm[1]);
            s.Write(mRpm[2]);
            s.Write(mRpm[3]);
            s.Write(mVoltage[0]);
            s.Write(mVoltage[1]);
            s.Write(mVoltage[2]);
            s.Write(mVoltage[3]);
            s.Write(mCurrent[0]);
            s.Write(mCurrent[1]);
            s.Write(mCurrent[2]);
            s.Write(mCurrent[3]);
            // Index goes last because it is the only one-byte field. Per the metadata, with Index
            // 8 the values in Rpm[0] belong to ESC 8 and the values in Rpm[3] belong to ESC 11.
            s.Write(mIndex);
        }

        internal override void DeserializeBody(BinaryReader s, WireProtocolVersion wireProtocolVersion)
        {
            mTimeUsec = s.ReadUInt64();
            mRpm[0] = s.ReadInt32();
            mRpm[1] = s.ReadInt32();
            mRpm[2] = s.ReadInt32();
            mRpm[3] = s.ReadInt32();
            mVoltage[0] = s.ReadSingle();
            mVoltage[1] = s.ReadSingle();
            mVoltage[2] = s.ReadSingle();
            mVoltage[3] = s.ReadSingle();
            mCurrent[0] = s.ReadSingle();
            mCurrent[1] = s.ReadSingle();
            mCurrent[2] = s.ReadSingle();
            mCurrent[3] = s.ReadSingle();
            mIndex = s.ReadByte();
        }

        protected override void InitMetadata()
        {
            mMetadata = new UasMessageMetadata
            {
                Description = "ESC information for higher rate streaming. Recommended streaming rate is ~10 Hz. Information that changes more slowly is sent in ESC_INFO. It should typically only be streamed on high-bandwidth links (i.e. to a companion computer).",
            };

            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "TimeUsec",
                Description = "Timestamp (UNIX Epoch time or time since system boot). The receiving end can infer timestamp format (since 1.1.1970 or since system boot) by checking for the magnitude the number.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Rpm",
                Description = "Reported motor RPM from each ESC (negative for reverse rotation).",
                NumElements = 4,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Voltage",
                Description = "Voltage measured from each ESC.",
                NumElements = 4,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Current",
                Description = "Current measured from each ESC.",
                NumElements = 4,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Index",
                Description = "Index of the first ESC in this message (ESC are indexed in motor order). minValue = 0, maxValue = 60, increment = 4.",
                NumElements = 1,
            });
        }
    }
}
