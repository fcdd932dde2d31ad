/*
 * Reports one global position measurement or estimate as MAVLink message 296 and packs it into a
 * fixed 41-byte little-endian body. Thirteen fields flow from the property setters through
 * SerializeBody in a fixed order. Each setter stores its value and calls NotifyUpdated.
 * DeserializeBody reads the fields back in the same order straight into the backing fields,
 * without notification. InitMetadata lists each field with display text and links Source and Flags
 * to the metadata of their enum types.
 */
namespace MavLinkNet
{
    using System.IO;

    public class UasGlobalPositionSensor : UasMessage
    {
        /// <summary>
        /// 8 (TimeUsec) + 4 (ProcessingTime) + 4 + 4 (Lat, Lon) + 4 x 4 (AltEllipsoid, Alt, Eph,
        /// Epv) + 5 x 1 (TargetSystem, TargetComponent, Id, Source, Flags) = 41 bytes.
        /// </summary>
        public override uint PacketSize => 41;

        public ulong TimeUsec
        {
            get => mTimeUsec;
            set
            {
                mTimeUsec = value;
                NotifyUpdated();
            }
        }

        public uint ProcessingTime
        {
            get => mProcessingTime;
            set
            {
                mProcessingTime = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Latitude is kept as a signed 32-bit integer and sent unchanged, because nothing here
        /// scales it to or from degrees; that conversion is left to whoever sets or reads it.
        /// </summary>
        public int Lat
        {
            get => mLat;
            set
            {
                mLat = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Uses the same raw integer encoding as Lat.
        /// </summary>
        public int Lon
        {
            get => mLon;
            set
            {
                mLon = value;
                NotifyUpdated();
            }
        }

        public float AltEllipsoid
        {
            get => mAltEllipsoid;
            set
            {
                mAltEllipsoid = value;
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Alt and AltEllipsoid are stored and sent independently. The code never chooses between
        /// them, so the preference stated in the metadata is left to the consumer.
        /// </summary>
        public float Alt
        {
            get => mAlt;
            set
            {
                mAlt = value;
                NotifyUpdated();
            }
        }

        public float Eph
        {
            get => mEph;
            set
            {
                mEph = value;
                NotifyUpdated();
            }
        }

        public float Epv
        {
            get => mEpv;
            set
            {
                mEpv = value;
                NotifyUpdated();
            }
        }

        public byte TargetSystem
        {
            get => mTargetSystem;
            set
            {
                mTargetSystem = value;
                NotifyUpdated();
            }
        }

        public byte TargetComponent
        {
            get => mTargetComponent;
            set
            {
                mTargetComponent = value;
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

        public GlobalPositionSrc Source
        {
            get => mSource;
            set
            {
                mSource = value;
                NotifyUpdated();
            }
        }

        public GlobalPositionFlags Flags
        {
            get => mFlags;
            set
            {
                mFlags = value;
                NotifyUpdated();
            }
        }

        private ulong mTimeUsec;

        private uint mProcessingTime;

        private int mLat;

        private int mLon;

        private float mAltEllipsoid;

        private float mAlt;

        private float mEph;

        private float mEpv;

        private byte mTargetSystem;

        private byte mTargetComponent;

        private byte mId;

        private GlobalPositionSrc mSource;

        private GlobalPositionFlags mFlags;

        public UasGlobalPositionSensor()
        {
            mMessageId = 296;
            // CRC extra byte that MAVLink folds into the packet checksum for this message; it
            // depends on the field types and order, so it must change with any change to the wire
            // layout.
            CrcExtra = 158;
        }

        internal override void SerializeBody(BinaryWriter s, WireProtocolVersion wireProtocolVersion)
        {
            // The write order must stay in step with DeserializeBody, which consumes bytes by
            // position alone. Swapping two 4-byte fields such as Eph and Epv would silently
            // exchange their values, and no error would be raised.
            s.Write(mTimeUsec);
            s.Write(mProcessingTime);
            s.Write(mLat);
            s.Write(mLon);
            s.Write(mAltEllipsoid);
            s.Write(mAlt);
            s.Write(mEph);
            s.Write(mEpv);
            // TargetSystem and TargetComponent are written like any other body field; nothing in
            // this class filters or routes messages by them.
            s.Write(mTargetSystem);
            s.Write(mTargetComponent);
            s.Write(mId);
            // Source and Flags are narrowed to one byte each, so an enum value above 255 would
            // lose its high bits.
            s.Write((byte)mSource);
            s.Write((byte)mFlags);
        }

        internal override void DeserializeBody(BinaryReader s, WireProtocolVersion wireProtocolVersion)
        {
            mTimeUsec = s.ReadUInt64();
            mProcessingTime = s.ReadUInt32();
            mLat = s.ReadInt32();
            mLon = s.ReadInt32();
            mAltEllipsoid = s.ReadSingle();
            mAlt = s.ReadSingle();
            mEph = s.ReadSingle();
            mEpv = s.ReadSingle();
            mTargetSystem = s.ReadByte();
            mTargetComponent = s.ReadByte();
            mId = s.ReadByte();
            // Casting the read byte to the enum accepts any value from 0 to 255, named or not, so
            // a consumer cannot assume Source or Flags holds a defined member.
            mSource = (GlobalPositionSrc)s.ReadByte();
            mFlags = (GlobalPositionFlags)s.ReadByte();
        }

        /// <summary>
        /// Builds the display metadata with one entry per field, in wire order. Each entry has
        /// NumElements 1, because this message carries no arrays.
        /// </summary>
        protected override void InitMetadata()
        {
            mMetadata = new UasMessageMetadata
            {
                Description = "Reports measurement/estimate from a global position sensor. Used as navigation fusion source and optionally displayed in the UI.",
            };
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "TimeUsec",
                Description = "Timestamp of message transmission (UNIX Epoch time or time since system boot). The receiving end can infer timestamp format (since 1.1.1970 or since system boot) by checking for the magnitude of the number.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "ProcessingTime",
                Description = "The time spent in processing the sensor data that is the basis for this position. The recipient can use this to improve time alignment of the data. This is the time between measurement (e.g. camera exposure time) and transmission of this message. Set to NaN if not known.",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Lat",
                Description = "Latitude (WGS84)",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Lon",
                Description = "Longitude (WGS84)",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "AltEllipsoid",
                Description = "Altitude (WGS84 elipsoid), preferred if available",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Alt",
                Description = "Altitude (MSL - position-system specific value) use if no alt_ellipsoid available",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Eph",
                Description = "Standard deviation of horizontal position error",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Epv",
                Description = "Standard deviation of vertical position error",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "TargetSystem",
                Description = "System ID (ID of target system, normally autopilot and ground station).",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "TargetComponent",
                Description = "Component ID (normally 0 for broadcast).",
                NumElements = 1,
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Id",
                Description = "Sensor ID",
                NumElements = 1,
            });
            // The enum metadata is looked up by the enum's type name through nameof, so renaming
            // GlobalPositionSrc changes the key passed to UasSummary.GetEnumMetadata.
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Source",
                Description = "Source of position/estimate (such as GNSS, estimator, etc.)",
                NumElements = 1,
                EnumMetadata = UasSummary.GetEnumMetadata(nameof(GlobalPositionSrc)),
            });
            mMetadata.Fields.Add(new UasFieldMetadata
            {
                Name = "Flags",
                Description = "Status flags",
                NumElements = 1,
                EnumMetadata = UasSummary.GetEnumMetadata(nameof(GlobalPositionFlags)),
            });
        }
    }
}
