/*
 * Base of the message classes: subclasses supply the id, CrcExtra, payload size, body reading and
 * writing, and metadata, which MavLinkPacket uses to frame and parse them.
 */
namespace MavLinkNet
{
    using System;
    using System.IO;

    public enum WireProtocolVersion
    {
        v10,
        v20,
    }

    public abstract class UasMessage
    {
        public event EventHandler Updated;

        public uint MessageId
        {
            get => mMessageId;
        }

        public byte CrcExtra
        {
            get => mCrcExtra;
            protected set => mCrcExtra = value;
        }

        /// <summary>
        /// Full payload length; MavLinkPacket pads shorter received bodies with zeros up to this
        /// size.
        /// </summary>
        public abstract uint PacketSize { get; }

        protected uint mMessageId;

        protected UasMessageMetadata mMetadata;

        private byte mCrcExtra;

        public UasMessageMetadata GetMetadata()
        {
            // Metadata is built once, on first request; InitMetadata must assign mMetadata, or it
            // stays null.
            if (mMetadata == null)
            {
                InitMetadata();
            }

            return mMetadata;
        }

        internal abstract void SerializeBody(BinaryWriter s, WireProtocolVersion wireProtocolVersion);

        internal abstract void DeserializeBody(BinaryReader s, WireProtocolVersion wireProtocolVersion);

        protected abstract void InitMetadata();

        protected void NotifyUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
