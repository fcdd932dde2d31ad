/*
 * Two lookup tables written as switch statements: one turns a wire message id into a fresh, empty
 * message object for MavLinkPacket.Deserialize to fill, the other turns an enum type name into a
 * description of that enum and its values. Both return null for anything they do not list, and
 * both build new objects on every call, so callers may modify what they get without affecting
 * later calls.
 */
namespace MavLinkNet
{
    public static class UasSummary
    {
        public static UasMessage CreateFromId(uint id)
        {
            // Ids 291, 295, 296, 299 and 300 are the only ones known; a frame carrying any other
            // id makes MavLinkPacket.Deserialize throw InvalidDataException. Adding a message
            // class means adding its case here, or its frames cannot be read.
            switch (id)
            {
                case 291: return new UasEscStatus();
                case 295: return new UasAirspeed();
                case 296: return new UasGlobalPositionSensor();
                case 299: return new UasWifiConfigAp();
                case 300: return new UasProtocolVersion();
                default: return null;
            }
        }

        public static UasEnumMetadata GetEnumMetadata(string enumName)
        {
            // Labels use nameof, so renaming an enum type through a refactoring renames its case
            // too; the match is on the simple type name, without namespace.
            switch (enumName)
            {
                case nameof(AirspeedSensorFlags):
                    // Entries appear in ascending value order and each Value equals the constant
                    // of the same name in UasEnums; AirspeedSensorFlags and GlobalPositionFlags
                    // use the bit values 1 and 2, the others count up from 0.
                    return new UasEnumMetadata
                    {
                        Name = nameof(AirspeedSensorFlags),
                        Description = "Airspeed sensor flags.",
                        Entries =
                        {
                            new UasEnumEntryMetadata { Value = 1, Name = "Unhealthy", Description = "The sensor is unhealthy." },
                            new UasEnumEntryMetadata { Value = 2, Name = "Using", Description = "The flight controller uses this sensor's data for guidance, navigation or control." },
                        },
                    };
                case nameof(GlobalPositionSrc):
                    // Seven entries, 0 to 6, one for each GlobalPositionSrc constant; Unknown (0)
                    // also covers a source outside the list.
                    return new UasEnumMetadata
                    {
                        Name = nameof(GlobalPositionSrc),
                        Description = "Where a global position measurement or estimate comes from.",
                        Entries =
                        {
                            new UasEnumEntryMetadata { Value = 0, Name = "Unknown", Description = "Unknown, or none of the sources below." },
                            new UasEnumEntryMetadata { Value = 1, Name = "Gnss", Description = "Satellite navigation (GPS, Galileo, GLONASS, BeiDou)." },
                            new UasEnumEntryMetadata { Value = 2, Name = "Vision", Description = "A vision system, such as map matching." },
                            new UasEnumEntryMetadata { Value = 3, Name = "Pseudolites", Description = "Ground beacons that act like satellites." },
                            new UasEnumEntryMetadata { Value = 4, Name = "Trn", Description = "Terrain referenced navigation." },
                            new UasEnumEntryMetadata { Value = 5, Name = "Magnetic", Description = "Magnetic positioning." },
                            new UasEnumEntryMetadata { Value = 6, Name = "Estimator", Description = "An estimate fused from several sensors, such as a Kalman filter's." },
                        },
                    };
                case nameof(GlobalPositionFlags):
                    return new UasEnumMetadata
                    {
                        Name = nameof(GlobalPositionFlags),
                        Description = "Status flags of a global position report.",
                        Entries =
                        {
                            new UasEnumEntryMetadata { Value = 1, Name = "Unhealthy", Description = "The sensor or estimator is unhealthy." },
                            new UasEnumEntryMetadata { Value = 2, Name = "Primary", Description = "The data comes from, or is used by, the primary estimator." },
                        },
                    };
                case nameof(WifiConfigApMode):
                    // UasEnumMetadata.Entries has only a getter, so the collection initializer
                    // adds to the list the object already created rather than assigning a new
                    // list.
                    return new UasEnumMetadata
                    {
                        Name = nameof(WifiConfigApMode),
                        Description = "WiFi mode.",
                        Entries =
                        {
                            new UasEnumEntryMetadata { Value = 0, Name = "Undefined", Description = "Mode not set." },
                            new UasEnumEntryMetadata { Value = 1, Name = "Ap", Description = "Access point." },
                            new UasEnumEntryMetadata { Value = 2, Name = "Station", Description = "Station on an existing network." },
                            new UasEnumEntryMetadata { Value = 3, Name = "Disabled", Description = "WiFi is off." },
                        },
                    };
                case nameof(WifiConfigApResponse):
                    // Six entries, 0 to 5; 0 (Undefined) stands for no answer rather than a
                    // failure, separate from Rejected and the three specific errors.
                    return new UasEnumMetadata
                    {
                        Name = nameof(WifiConfigApResponse),
                        Description = "Answer to a WIFI_CONFIG_AP message.",
                        Entries =
                        {
                            new UasEnumEntryMetadata { Value = 0, Name = "Undefined", Description = "No answer; the system likely does not support the request." },
                            new UasEnumEntryMetadata { Value = 1, Name = "Accepted", Description = "The change was accepted." },
                            new UasEnumEntryMetadata { Value = 2, Name = "Rejected", Description = "The change was rejected." },
                            new UasEnumEntryMetadata { Value = 3, Name = "ModeError", Description = "The mode is invalid." },
                            new UasEnumEntryMetadata { Value = 4, Name = "SsidError", Description = "The SSID is invalid." },
                            new UasEnumEntryMetadata { Value = 5, Name = "PasswordError", Description = "The password is invalid." },
                        },
                    };
                // Null is the answer for any type name not listed above, including names that are
                // not enums.
                default:
                    return null;
            }
        }
    }
}
