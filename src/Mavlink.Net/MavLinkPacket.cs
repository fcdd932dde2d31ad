/*
 * Builds and parses MAVLink 2 frames: a 0xFD start byte, a nine-byte header, the message payload
 * and a two-byte checksum. Serialize asks the message for its body and prefixes the header;
 * Deserialize reads a whole frame, picks the message class from the id through
 * UasSummary.CreateFromId, verifies the checksum with that class's CrcExtra and lets the message
 * parse the payload.
 */
namespace MavLinkNet
{
    using System;
    using System.IO;
    using System.Linq;

    public class MavLinkPacket
    {
        private const byte PacketSignalByte = 0xFD;

        public byte SequenceNumber
        {
            get => mSequenceNumber;
            set => mSequenceNumber = value;
        }

        public byte SystemId
        {
            get => mSystemId;
            set => mSystemId = value;
        }

        public byte ComponentId
        {
            get => mComponentId;
            set => mComponentId = value;
        }

        public UasMessage Message
        {
            get => mMessage;
            set => mMessage = value;
        }

        private byte mSequenceNumber;

        private byte mSystemId;

        private byte mComponentId;

        private UasMessage mMessage;

        public void Serialize(BinaryWriter s)
        {
            var payload = new MemoryStream();
            mMessage.SerializeBody(new BinaryWriter(payload), WireProtocolVersion.v20);
            byte[] body = payload.ToArray();
            uint id = mMessage.MessageId;
            // Header bytes are length, two flag bytes left at zero, sequence, system, component,
            // then the 24-bit id low byte first; id 295 becomes 0x27, 0x01, 0x00.
            byte[] header = { (byte)body.Length, 0, 0, mSequenceNumber, mSystemId, mComponentId, (byte)id, (byte)(id >> 8), (byte)(id >> 16) };

            s.Write(PacketSignalByte);
            s.Write(header);
            s.Write(body);
            // The checksum covers header and body but not the start byte; BinaryWriter writes it
            // little-endian, matching ReadUInt16 in Deserialize.
            s.Write(GetChecksum(header, body, mMessage.CrcExtra));
        }

        public static MavLinkPacket Deserialize(BinaryReader s)
        {
            // The whole frame is consumed before any check, so after an exception the reader
            // already sits at the next frame.
            byte signal = s.ReadByte();
            byte[] header = s.ReadBytes(9);
            byte[] body = s.ReadBytes(header[0]);
            ushort checksum = s.ReadUInt16();

            if (signal != PacketSignalByte)
            {
                throw new InvalidDataException("A MAVLink 2 packet starts with 0xFD.");
            }

            uint id = (uint)(header[6] | header[7] << 8 | header[8] << 16);
            UasMessage message = UasSummary.CreateFromId(id);
            if (message == null)
            {
                throw new InvalidDataException($"Unknown message id {id}.");
            }

            // The id must be resolved first because the CrcExtra byte mixed into the checksum
            // comes from the message class.
            if (checksum != GetChecksum(header, body, message.CrcExtra))
            {
                throw new InvalidDataException($"Checksum mismatch in message {id}.");
            }

            // MAVLink 2 senders drop the payload's trailing zero bytes.
            if (body.Length < message.PacketSize)
            {
                // The zeros restore the dropped tail so DeserializeBody can read a full PacketSize
                // bytes.
                Array.Resize(ref body, (int)message.PacketSize);
            }

            message.DeserializeBody(new BinaryReader(new MemoryStream(body)), WireProtocolVersion.v20);

            return new MavLinkPacket
            {
                SequenceNumber = header[3],
                SystemId = header[4],
                ComponentId = header[5],
                Message = message,
            };
        }

        // CRC-16/MCRF4XX (the MAVLink "X.25" CRC) over the header and payload, then the message's CrcExtra.
        private static ushort GetChecksum(byte[] header, byte[] body, byte crcExtra)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in header.Concat(body).Append(crcExtra))
            {
                // Each byte is folded into the low half of the running value, which starts at
                // 0xFFFF.
                int tmp = b ^ (crc & 0xFF);
                tmp ^= (tmp << 4) & 0xFF;
                crc = (ushort)((crc >> 8) ^ (tmp << 8) ^ (tmp << 3) ^ (tmp >> 4));
            }

            return crc;
        }
    }
}
