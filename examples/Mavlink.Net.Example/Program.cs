/*
 * Writes two sample messages as MAVLink 2 frames into one memory stream, printing each frame's
 * bytes in hex, then rewinds and reads frames back until the stream ends. Each decoded message is
 * printed with its metadata description and every field listed in that metadata, the value being
 * fetched by reflection on the property of the same name.
 */
namespace MavLinkNet.Example
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Linq;

    public static class Program
    {
        public static void Main()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            UasMessage[] messages =
            {
                new UasAirspeed { Airspeed = 12.5f, RawPress = 3.25f, Temperature = -150, Id = 2, Flags = AirspeedSensorFlags.Using },
                new UasProtocolVersion { Version = 200, MinVersion = 100, MaxVersion = 200 },
            };
            for (int i = 0; i < messages.Length; i++)
            {
                // Remembering where this frame begins lets the hex dump below show only this
                // frame's bytes, not the whole stream so far.
                int start = (int)stream.Position;
                new MavLinkPacket { SequenceNumber = (byte)i, SystemId = 1, ComponentId = 1, Message = messages[i] }.Serialize(writer);
                Console.WriteLine(Convert.ToHexStringLower(stream.ToArray()[start..]));
            }

            // The writer and reader share the stream, so it must be rewound before reading.
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            while (stream.Position < stream.Length)
            {
                UasMessage message = MavLinkPacket.Deserialize(reader).Message;
                UasMessageMetadata metadata = message.GetMetadata();
                Console.WriteLine($"{message.GetType().Name} (id {message.MessageId}): {metadata.Description}");
                foreach (UasFieldMetadata field in metadata.Fields)
                {
                    object value = message.GetType().GetProperty(field.Name).GetValue(message);
                    string text = value is IEnumerable items ? string.Join(" ", items.Cast<object>()) : value.ToString();
                    Console.WriteLine($"  {field.Name} = {text}: {field.Description}");
                }
            }
        }
    }
}
