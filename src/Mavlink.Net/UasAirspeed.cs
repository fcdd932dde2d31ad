/*
 * Carries one airspeed sensor reading as MAVLink message 295 and converts it to and from a 12-byte
 * little-endian body. Each property setter stores its value and then calls NotifyUpdated.
 * DeserializeBody writes the backing fields directly, so decoding makes no such call.
 * SerializeBody and DeserializeBody must visit the fields in the same order. InitMetadata
 * describes the fields for display and links Flags to the enum metadata for AirspeedSensorFlags.
 */
namespace MavLinkNet
{
    using System.IO;

    public class UasAirspeed : UasMessage
    {
        /// <summary>
        /// Body length in bytes: 4 (Airspeed) + 4 (RawPress) + 2 (Temperature) + 1 (Id) + 1 (Flags)
        /// = 12, which matches what SerializeBody writes.
        /// </summary>
        public override uint PacketSize => 12;

        public float Airspeed
        {
            get => mAirspeed;
            set
            {
                mAirspeed = value;
                NotifyUpdated();
            }
        }

        public float RawPress
        {
            get => mRawPress;
            set
            {
                mRawPress = value;
                NotifyUpdated();
            }
        }

        public short Temperature
        {
            get => mTemperature;
            set
            {
                mTemperature = value;
                NotifyUpdated();
            }
        }

        public byte Id
        {
            get => mId;
            set
            {
                mId = value;
                NotifyUpdated();
            }
        }

        public AirspeedSensorFlags Flags
        {
            get => mFlags;
            set
            {
                mFlags = value;
                NotifyUpdated();
            }
        }

        private float mAirspeed;

        private float mRawPress;

        private short mTemperature;

        private byte mId;

        private AirspeedSensorFlags mFlags;

        public UasAirspeed()
        {
            mMessageId = 295;
            // CRC extra byte that MAVLink folds into the packet checksum for this message; it is
            // derived from the field types and order, so it must change together with any change
            // to the wire layout.
            CrcExtra = 234;
        }

        internal override void SerializeBody(BinaryWriter s, WireProtocolVersion wireProtocolVersion)
        {
            // Fields go out largest type first, in the little-endian form BinaryWriter always
            // uses, and DeserializeBody must read them back in exactly this order.
            s.Write(mAirspeed);
            s.Write(mRawPress);
            s.Write(mTemperature);
            s.Write(mId);
            // The flags enum is narrowed to one byte, so only its low 8 bits reach the wire.
            s.Write((byte)mFlags);
        }

        internal override void DeserializeBody(BinaryReader s, WireProtocolVersion wireProtocolVersion)
        {
            mAirspeed = s.ReadSingle();
            mRawPress = s.ReadSingle();
            mTemperature = s.ReadInt16();
            mId = s.ReadByte();
            // Any byte value is accepted here, including values that match no named
            // AirspeedSensorFlags member.
            mFlags = (AirspeedSensorFlags)s.ReadByte();
        }

        protected override void InitMetadata()
        {
            mMetadata = new UasMessageMetadata
            {
                Description = "Airspeed information from a sensor.",
            };
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Airspeed",
                Description = "Calibrated airspeed (CAS).",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "RawPress",
                Description = "Raw differential pressure.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Temperature",
                Description = "Temperature.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Id",
                Description = "Sensor ID.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Flags",
                Description = "Airspeed sensor flags.",
                NumElements = 1,
                EnumMetadata = UasSummary.GetEnumMetadata(nameof(AirspeedSensorFlags)),
            });
        }
    }
}
