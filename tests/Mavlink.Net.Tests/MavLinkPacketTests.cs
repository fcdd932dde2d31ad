/*
 * Round-trip and error tests for MavLinkPacket. The theory serializes each sample packet, compares
 * the bytes with a frame made by another implementation when one is given, reads it back and
 * compares header fields and every metadata-listed property. Other tests check zero-filling of a
 * short payload and that a bad frame throws without desynchronizing the reader.
 */
namespace MavLinkNet.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Xunit;

    public class MavLinkPacketTests
    {
        /// <summary>
        /// Shared by the round trip and by the corruption test, which damages one byte of it.
        /// </summary>
        private const string AirspeedFrame = "fd0c000007010127010000004841000050406aff020226d9";

        /// <summary>
        /// A UasEscStatus frame whose payload is shorter than the message's PacketSize.
        /// </summary>
        private const string TruncatedEscStatusFrame = "fd28000008010123010015cd5b0700000000e803000050fbffff00000000dc05000000008441000082410000804100007c41561c";

        // Sequence, system, component, message, and the frame an independent implementation made of them (none for UasEscStatus).
        public static IEnumerable<object[]> Packets()
        {
            yield return new object[] { 7, 1, 1, new UasAirspeed { Airspeed = 12.5f, RawPress = 3.25f, Temperature = -150, Id = 2, Flags = AirspeedSensorFlags.Using }, AirspeedFrame };
            // No reference frame here, so only the round trip is checked for UasEscStatus.
            yield return new object[] { 8, 1, 1, new UasEscStatus { TimeUsec = 123456789, Rpm = new[] { 1000, -1200, 0, 1500 }, Voltage = new[] { 16.5f, 16.25f, 16f, 15.75f }, Current = new[] { 1f, 2f, 3f, 4f }, Index = 4 }, null };
            yield return new object[] { 9, 1, 1, new UasGlobalPositionSensor { TimeUsec = 5000000, ProcessingTime = 1200, Lat = 473977420, Lon = 85455940, AltEllipsoid = 488.5f, Alt = 440.25f, Eph = 1.5f, Epv = 2.5f, TargetSystem = 1, TargetComponent = 0, Id = 3, Source = GlobalPositionSrc.Gnss, Flags = GlobalPositionFlags.Primary }, "fd290000090101280100404b4c0000000000b00400004c52401c44f417050040f4430020dc430000c03f000020400100030102a323" };
            // Ssid and Password are padded with NUL characters to 32 and 64 so the arrays set here
            // have the lengths compared after reading back.
            yield return new object[] { 10, 255, 190, new UasWifiConfigAp { Ssid = "drone-ap".PadRight(32, '\0').ToCharArray(), Password = "secret123".PadRight(64, '\0').ToCharArray(), Mode = WifiConfigApMode.Ap, Response = WifiConfigApResponse.Accepted }, "fd6200000affbe2b010064726f6e652d6170000000000000000000000000000000000000000000000000736563726574313233000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000101840c" };
            yield return new object[] { 11, 1, 1, new UasProtocolVersion { Version = 200, MinVersion = 100, MaxVersion = 200, SpecVersionHash = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, LibraryVersionHash = new byte[] { 9, 10, 11, 12, 13, 14, 15, 16 } }, "fd1600000b01012c0100c8006400c8000102030405060708090a0b0c0d0e0f106501" };
        }

        [Theory]
        [MemberData(nameof(Packets))]
        public void SerializeWritesTheReferenceFrameAndDeserializeGivesEveryFieldBack(byte sequence, byte system, byte component, UasMessage message, string reference)
        {
            byte[] frame = Write(new MavLinkPacket { SequenceNumber = sequence, SystemId = system, ComponentId = component, Message = message });
            if (reference != null)
            {
                Assert.Equal(reference, Convert.ToHexStringLower(frame));
            }

            MavLinkPacket packet = Read(frame);

            Assert.Equal((sequence, system, component), (packet.SequenceNumber, packet.SystemId, packet.ComponentId));
            Assert.IsType(message.GetType(), packet.Message);
            // Fields are taken from metadata and matched to properties by name, so a property
            // missing from metadata goes unchecked; xUnit compares array values element by
            // element.
            foreach (UasFieldMetadata field in message.GetMetadata().Fields)
            {
                var property = message.GetType().GetProperty(field.Name);
                Assert.Equal(property.GetValue(message), property.GetValue(packet.Message));
            }
        }

        [Fact]
        public void DeserializeFillsUpATruncatedPayload()
        {
            MavLinkPacket packet = Read(Convert.FromHexString(TruncatedEscStatusFrame));

            Assert.Equal(8, packet.SequenceNumber);
            Assert.Equal(1, packet.SystemId);
            Assert.Equal(1, packet.ComponentId);
            var message = Assert.IsType<UasEscStatus>(packet.Message);
            Assert.Equal(123456789UL, message.TimeUsec);
            Assert.Equal(new[] { 1000, -1200, 0, 1500 }, message.Rpm);
            Assert.Equal(new[] { 16.5f, 16.25f, 16f, 15.75f }, message.Voltage);
            // These zeros come from the zero padding Deserialize adds, not from the frame's bytes.
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, message.Current);
            Assert.Equal(0, message.Index);
        }

        /// <summary>
        /// Index 0 is the start byte, 7 the header's low id byte (the header starts at 1) and 12
        /// the third payload byte (the payload starts at 10).
        /// </summary>
        [Theory]
        [InlineData(0)] // start byte
        [InlineData(7)] // message id: unknown
        [InlineData(12)] // payload: checksum mismatch
        public void AChangedByteThrowsAndTheNextFrameStillReads(int index)
        {
            byte[] frame = Convert.FromHexString(AirspeedFrame);
            frame[index] ^= 0xFF;
            // An intact copy follows the damaged frame; Deserialize consumes the whole damaged
            // frame before it throws, because none of the flipped bytes is the length byte, so the
            // second call starts at the intact copy.
            var reader = new BinaryReader(new MemoryStream([.. frame, .. Convert.FromHexString(AirspeedFrame)]));

            Assert.Throws<InvalidDataException>(() => MavLinkPacket.Deserialize(reader));
            Assert.IsType<UasAirspeed>(MavLinkPacket.Deserialize(reader).Message);
        }

        private static byte[] Write(MavLinkPacket packet)
        {
            var stream = new MemoryStream();
            packet.Serialize(new BinaryWriter(stream));
            return stream.ToArray();
        }

        private static MavLinkPacket Read(byte[] frame)
        {
            return MavLinkPacket.Deserialize(new BinaryReader(new MemoryStream(frame)));
        }
    }
}
