/*
 * Enumerations that message classes use as field types; their numeric values are repeated by hand
 * in the metadata built by UasSummary.GetEnumMetadata, so a change here needs the matching change
 * there.
 */
namespace MavLinkNet
{
    public enum AirspeedSensorFlags
    {
        Unhealthy = 1,
        Using = 2,
    }

    public enum GlobalPositionSrc
    {
        Unknown = 0,
        Gnss = 1,
        Vision = 2,
        Pseudolites = 3,
        Trn = 4,
        Magnetic = 5,
        Estimator = 6,
    }

    public enum GlobalPositionFlags
    {
        Unhealthy = 1,
        Primary = 2,
    }

    public enum WifiConfigApMode
    {
        Undefined = 0,
        Ap = 1,
        Station = 2,
        Disabled = 3,
    }

    public enum WifiConfigApResponse
    {
        Undefined = 0,
        Accepted = 1,
        Rejected = 2,
        ModeError = 3,
        SsidError = 4,
        PasswordError = 5,
    }
}
