/*
 * Serializes one filter effect mask entry of the 'FXid'/'FEid' resource: the GUID, an image-store
 * block with the rectangle, depth, channels and optional user mask, then an optional sheet mask.
 * Length predicts the exact byte count that SaveData writes. FXidResource writes that count before
 * calling SaveData, then pads to a multiple of 4 based on it. Any change to the write order or
 * field sizes in SaveData must be matched in Length.
 */
using Aspose.PSD.FileFormats.Psd.Layers;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// 'FXid', 'FEid' - 'Extra Effects' adustment layer resource - Filter effect masks data
    /// </summary>
    public sealed class FilterEffectMaskData
    {
        private string guid;
        private Rectangle rectangle;
        private int pixelsDepth;
        private int maxChannels;
        private ChannelInformation[] channels;
        private ChannelInformation userMask;
        private Rectangle maskRectangle;
        private ChannelInformation sheetMask;

        /// <summary>
        /// Initializes an instance of <see cref="FilterEffectMaskData"/>.
        /// </summary>
        public FilterEffectMaskData(string guid, Rectangle rectangle, int pixelsDepth, int maxChannels,
            ChannelInformation[] channels, ChannelInformation userMask, Rectangle maskRectangle, ChannelInformation sheetMask)
        {
            // The arguments are stored as given, with no checks; Length and SaveData read GUID and
            // Channels directly, so a null for either makes them throw.
            this.GUID = guid;
            this.Rectangle = rectangle;
            this.PixelsDepth = pixelsDepth;
            this.MaxChannels = maxChannels;
            this.Channels = channels;
            this.UserMask = userMask;
            this.MaskRectangle = maskRectangle;
            this.SheetMask = sheetMask;
        }

        /// <summary>
        /// Gets the length of this data.
        /// </summary>
        public long Length
        {
            get
            {
                // Each term mirrors a write in SaveData or SaveImageStoreChannelData, where 8 is
                // the long length field, 16 is the four rectangle ints, and 4 and 4 are
                // PixelsDepth and MaxChannels.
                long length = 0; // resource size
                length += 4 + this.GUID.Length; // GUID
                length += 1;
                length += 8;
                length += 16;
                length += 4;
                length += 4;
                // Each channel costs a 4-byte int marker, an 8-byte long length and its data,
                // hence 12 plus the channel length.
                foreach (ChannelInformation channal in this.Channels)
                {
                    length += 12 + channal.Length;
                }

                // Zero padding for unused channel slots plus a trailing 4 bytes; with MaxChannels
                // 4 and 3 channels this adds 4*4 - 3*4 + 4 = 8.
                length += this.MaxChannels * 4 - this.Channels.Length * 4 + 4;
                length += 4;
                // The 4 counted on the line above is the user mask flag int, always written; only
                // a present mask adds its long length field and data.
                length += this.UserMask != null ? this.UserMask.Length + 8 : 0; // user mask channel
                // A present sheet mask adds a flag byte, the 16-byte MaskRectangle, an 8-byte
                // length and its data; otherwise only two zero bytes are written.
                if (this.SheetMask != null)
                {
                    length += 1;
                    length += 16;
                    length += (this.SheetMask.Length + 8);
                }
                else
                {
                    length += 2;
                }

                return length;
            }
        }

        /// <summary>
        /// Gets the filter effect GUID.
        /// </summary>
        public string GUID
        {
            get => this.guid;
            private set => this.guid = value;
        }

        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        public Rectangle Rectangle
        {
            get => this.rectangle;
            private set => this.rectangle = value;
        }

        /// <summary>
        /// Gets the filter effect pixels data depth.
        /// </summary>
        public int PixelsDepth
        {
            get => this.pixelsDepth;
            private set => this.pixelsDepth = value;
        }

        /// <summary>
        /// Gets te filter effect max number of channels.
        /// </summary>
        public int MaxChannels
        {
            get => this.maxChannels;
            private set => this.maxChannels = value;
        }

        /// <summary>
        /// Gets the filter effect channels.
        /// </summary>
        public ChannelInformation[] Channels
        {
            get => this.channels;
            private set => this.channels = value;
        }

        /// <summary>
        /// Gets the filter effect user mask channel.
        /// </summary>
        public ChannelInformation UserMask
        {
            get => this.userMask;
            private set => this.userMask = value;
        }

        /// <summary>
        /// Gets the filter effect mask rectangle.
        /// </summary>
        public Rectangle MaskRectangle
        {
            get => this.maskRectangle;
            private set => this.maskRectangle = value;
        }

        /// <summary>
        /// Gets the filter effect sheet mask channel.
        /// </summary>
        public ChannelInformation SheetMask
        {
            get => this.sheetMask;
            private set => this.sheetMask = value;
        }

        /// <summary>
        /// Writes the object into stream.
        /// </summary>
        /// <param name="streamContainer">The stream container to write to.</param>
        public void SaveData(StreamContainer streamContainer)
        {
            TextEncodingHolder2.WriteString(streamContainer, this.GUID);
            // Three zero bytes follow the GUID string; they are part of the fixed header bytes
            // counted in Length.
            streamContainer.Write(new byte[3]);
            this.SaveImageStoreChannelData(streamContainer);
            // sheet mask
            if (this.SheetMask != null)
            {
                // MaskRectangle is only written when SheetMask exists, so it is ignored when
                // SheetMask is null.
                streamContainer.WriteByte(0x1);
                streamContainer.Write(ByteReader.GetBytes(this.MaskRectangle.Top));
                streamContainer.Write(ByteReader.GetBytes(this.MaskRectangle.Left));
                streamContainer.Write(ByteReader.GetBytes(this.MaskRectangle.Bottom));
                streamContainer.Write(ByteReader.GetBytes(this.MaskRectangle.Right));
                streamContainer.Write(ByteReader.GetBytes(this.SheetMask.Length));
                this.SheetMask.WriteChannelData(streamContainer, false);
            }
            else
            {
                streamContainer.WriteByte(0);
                streamContainer.WriteByte(0);
            }
        }

        /// <summary>
        /// Writes a marker byte, a long byte count, then the rectangle, depth, channel count, each
        /// channel, zero padding and the user mask.
        /// </summary>
        private void SaveImageStoreChannelData(StreamContainer streamContainer)
        {
            streamContainer.WriteByte(1);
            // The 24 covers the rectangle (16), PixelsDepth (4) and MaxChannels (4); the marker
            // byte and this length field are excluded. Example: MaxChannels 4, three 100-byte
            // channels and no user mask give 24 + 3*112 + 8 + 4 = 372.
            long length = 24;
            foreach (ChannelInformation channal in this.Channels)
            {
                length += 12 + channal.Length;
            }

            var channels = this.Channels.Length;
            var diff = this.MaxChannels - channels;
            var lengthToken = 4 + diff * 4;
            length += lengthToken;
            length += 4 + (this.UserMask != null ? this.UserMask.Length + 8 : 0);
            // The count is written as a long, matching the 8 bytes Length reserves for it.
            streamContainer.Write(ByteReader.GetBytes(length));
            streamContainer.Write(ByteReader.GetBytes(this.Rectangle.Top));
            streamContainer.Write(ByteReader.GetBytes(this.Rectangle.Left));
            streamContainer.Write(ByteReader.GetBytes(this.Rectangle.Bottom));
            streamContainer.Write(ByteReader.GetBytes(this.Rectangle.Right));
            streamContainer.Write(ByteReader.GetBytes(this.PixelsDepth));
            streamContainer.Write(ByteReader.GetBytes(this.MaxChannels));
            foreach (ChannelInformation channal in this.Channels)
            {
                // Every channel is preceded by the int 1 and its long length, and its data is
                // written with the same false flag used for the masks.
                streamContainer.Write(ByteReader.GetBytes(1));
                streamContainer.Write(ByteReader.GetBytes(channal.Length));
                channal.WriteChannelData(streamContainer, false);
            }

            // MaxChannels must be at least Channels.Length; otherwise the size is smaller than 4,
            // and once the difference exceeds one slot it turns negative and the array allocation
            // throws.
            var emptyChannelsTokenLength = this.MaxChannels * 4 - this.Channels.Length * 4 + 4;
            streamContainer.Write(new byte[emptyChannelsTokenLength]);
            if (this.UserMask != null)
            {
                streamContainer.Write(ByteReader.GetBytes(1));
                streamContainer.Write(ByteReader.GetBytes(this.UserMask.Length));
                this.UserMask.WriteChannelData(streamContainer, false);
            }
            else
            {
                // A missing user mask is marked by a single int 0, the 4 bytes Length counts
                // unconditionally.
                streamContainer.Write(ByteReader.GetBytes(0));
            }
        }
    }
}
