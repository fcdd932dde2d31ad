/*
 * Tests of UasMessage base behavior seen through concrete messages: the Updated event and lazily
 * built metadata.
 */
namespace MavLinkNet.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    public class UasMessageTests
    {
        [Fact]
        public void SettingAPropertyRaisesUpdatedOncePerSet()
        {
            var message = new UasAirspeed();
            var senders = new List<object>();
            message.Updated += (sender, e) => senders.Add(sender);

            message.Airspeed = 12.5f;
            message.Flags = AirspeedSensorFlags.Using;

            // One entry per property assignment, each with the message itself as sender.
            Assert.Equal(new object[] { message, message }, senders);
        }

        [Fact]
        public void GetMetadataDescribesTheMessageItsFieldsAndTheirEnums()
        {
            UasMessageMetadata escStatus = new UasEscStatus().GetMetadata();

            Assert.StartsWith("ESC information for higher rate streaming.", escStatus.Description);
            Assert.Equal(new[] { "TimeUsec", "Rpm", "Voltage", "Current", "Index" }, escStatus.Fields.Select(f => f.Name));
            // NumElements is 1 for the scalars and 4 for the three arrays.
            Assert.Equal(new[] { 1, 4, 4, 4, 1 }, escStatus.Fields.Select(f => f.NumElements));

            // Field metadata reaches the enum description through EnumMetadata, whose entries
            // carry the WifiConfigApMode numbers.
            UasEnumMetadata mode = new UasWifiConfigAp().GetMetadata().Fields.Single(f => f.Name == "Mode").EnumMetadata;

            Assert.Equal(nameof(WifiConfigApMode), mode.Name);
            Assert.Equal(4, mode.Entries.Count);
            Assert.Equal(2, mode.Entries.Single(e => e.Name == "Station").Value);
        }
    }
}
