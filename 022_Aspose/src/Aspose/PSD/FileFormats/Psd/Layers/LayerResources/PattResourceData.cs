using System;
using System.Runtime.InteropServices;
using System.Text;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Pattern resource data. Works for PSD images.
    /// </summary>
    public sealed class PattResourceData
    {
        /// <summary>
        /// The name.
        /// </summary>
        private string name;

        /// <summary>
        /// The pattern guid string.
        /// </summary>
        private string guid;

        /// <summary>
        /// The version.
        /// </summary>
        private int version;

        /// <summary>
        /// The image mode.
        /// </summary>
        private ColorModes imageMode;

        /// <summary>
        /// The width.
        /// </summary>
        private short width;

        /// <summary>
        /// The height.
        /// </summary>
        private short height;

        /// <summary>
        /// Internal color indexes.
        /// </summary>
        private byte[] colorIndexes;

        /// <summary>
        /// The pattern data.
        /// </summary>
        private PattResourceBuilder data;

        /// <summary>
        /// Initializes a new instance of the <see cref="PattResourceData"/> class.
        /// </summary>
        public PattResourceData()
        {
            // Create the builder before setting width, height and mode, because all three are read
            // from it.
            this.Version = 1;
            this.Name = string.Empty;
            this.PatternId = string.Empty;
            this.SetPatternImage(new PattResourceBuilder());
            // The builder's size is narrowed to short, so values above 32767 would not survive.
            this.Width = (short)this.GetPatternImage().GetSize().Width; //Default Pattern Width
            this.Height = (short)this.GetPatternImage().GetSize().Height;  //Default Pattern Height
            this.ImageMode = this.GetPatternImage().GetColorMode();
        }
        /// <summary>
        /// Gets the version.
        /// </summary>
        public int Version
        {
            get
            {
                return this.version;
            }
            internal set
            {
                this.version = value;
            }
        }
        /// <summary>
        /// Gets or sets the image mode.
        /// </summary>
        public ColorModes ImageMode
        {
            get
            {
                return this.imageMode;
            }
            internal set
            {
                this.imageMode = value;
            }
        }
        /// <summary>
        /// Gets or sets the image width.
        /// </summary>
        public short Width
        {
            get
            {
                return this.width;
            }
            internal set
            {
                this.width = value;
            }
        }
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public short Height
        {
            get
            {
                return this.height;
            }
            internal set
            {
                this.height = value;
            }
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Trailing NULs are removed because Save and Length add one terminator. Without
                // this, a name read with its terminator would gain a second one.
                value = value != null ? value.TrimEnd('\0') : value;
                this.name = value;
            }
        }
        /// <summary>
        /// Gets or sets the pattern guid string.
        /// </summary>
        public string PatternId
        {
            get
            {
                return this.guid;
            }

            set
            {
                // The identifier is stored upper-case with trailing NULs removed, whatever the
                // caller passes.
                value = value != null ? value.ToUpperInvariant().TrimEnd('\0') : value;
                this.guid = value;
            }
        }

        /// <summary>
        /// Gets the int array of the pattern data.
        /// </summary>
        public int[] PatternData
        {
            // With no builder this returns an empty array instead of throwing.
            get { if (this.GetPatternImage() != null) return this.GetPatternImage().GetPixels(); return new int[0]; }
        }

        /// <summary>
        /// Gets the length of pattern resource data.
        /// </summary>
        public int Length
        {
            get
            {
                // The fixed part is 4 (version) + 4 (mode) + 2 (height) + 2 (width) = 12 bytes.
                // After it come the name with one NUL, the Pascal identifier, the colour table in
                // indexed mode when set, and the image, then the total is aligned. This must
                // follow the same order Save writes.
                long length = BlockLengthHelper.GetAlignedLength(4 + 4 + 2 + 2 + TextEncodingHolder2.GetUnicodeStringLength(this.Name + "\0") + TextEncodingHolder2.GetPascalStringLength(this.PatternId) + (this.ImageMode == ColorModes.Indexed && this.GetIndexedColors() != null ? this.GetIndexedColors().Length : 0) + this.GetPatternImage().GetLength());
                // The long total is validated before it is narrowed to int.
                ByteBuffer.ValidateLength(length);
                return (int)length;
            }
        }
        /// <summary>
        /// Gets the indexes of colors.
        /// </summary>
        /// <returns>The indexes of colors.</returns>
        internal byte[] GetIndexedColors()
        {
            return this.colorIndexes;
        }
        /// <summary>
        /// Sets the indexes of colors.
        /// </summary>
        /// <param name="value">The indexes of colors.</param>
        internal void SetIndexedColors(byte[] value)
        {
            this.colorIndexes = value;
        }
        /// <summary>
        /// Gets the pattern data.
        /// </summary>
        internal PattResourceBuilder GetPatternImage()
        {
            return this.data;
        }
        /// <summary>
        /// Sets the pattern data.
        /// </summary>
        /// <param name="value">The pattern data.</param>
        internal void SetPatternImage(PattResourceBuilder value)
        {
            this.data = value;
        }
        /// <summary>
        /// Saves pattern resource data.
        /// </summary>
        /// <param name="streamContainer">The stream container.</param>
        public void Save(StreamContainer streamContainer)
        {
            // Remember the start so the block can be padded relative to its own beginning.
            long startPos = streamContainer.Position;
            streamContainer.Write(ByteReader.GetBytes(this.Version));
            streamContainer.Write(ByteReader.GetBytes((int)this.ImageMode));
            // Height is written before width.
            streamContainer.Write(ByteReader.GetBytes(this.Height));
            streamContainer.Write(ByteReader.GetBytes(this.Width));
            TextEncodingHolder2.WriteUnicodeString(streamContainer, this.Name + "\0");
            TextEncodingHolder2.WritePascalString(streamContainer, this.PatternId);
            // The colour table is written only in indexed mode and only when one has been set.
            if (this.ImageMode == ColorModes.Indexed && this.GetIndexedColors() != null)
            {
                streamContainer.Write(this.GetIndexedColors());
            }

            this.GetPatternImage().Save(streamContainer);

            // Pad the whole block, from startPos, after the image data.
            BlockLengthHelper.AlignStream(streamContainer, startPos);
        }

        public void SetPattern(int[] pixels, Rectangle bounds)
        {
            this.StorePixels(pixels, bounds, (byte)0x00);
        }
        internal void StorePixels(int[] pixels, Rectangle bounds, byte version)
        {
            // The pixel count must equal width times height. For example, bounds of 2 by 3 need
            // exactly 6 pixels.
            if ((bounds.Width * bounds.Height) != pixels.Length)
                throw new PsdImageArgumentException("Pattern data error! Pattern pixels value error");
            this.Width = (short)bounds.Width;
            this.Height = (short)bounds.Height;
            // Create the builder if none exists, so pixels can be stored even after it was
            // cleared.
            if (this.GetPatternImage() == null) this.SetPatternImage(new PattResourceBuilder());
            this.GetPatternImage().SetPixels(pixels, bounds, version);
        }

        internal byte GetFirstSampleValue()
        {
            if (this.GetPatternImage().GetDescriptors() != null)
            {
                foreach (LayerDescriptor obj in this.GetPatternImage().GetDescriptors())
                {
                    // Returns the sample value of the first non-null descriptor. If there is none,
                    // the result is 0.
                    if (obj != null) return obj.GetSampleValue();
                }
            }

            return 0;
        }

        internal static PattResourceData CreateFromFillSettings(IPatternFillSettings source)
        {
            var res = new PattResourceData();
            if (source == null)
            {
                // A default pattern gets a fresh upper-case identifier and the default pixels.
                res.PatternId = Guid.NewGuid().ToString().ToUpperInvariant();
                res.Name = "queen";
                var data = CreateDefaultPixels();
                res.StorePixels(data.Pixels, data.Bounds, 0x00);
            }
            else
            {
                res.PatternId = source.PatternId;
                res.Name = source.PatternName;
                // When the source has no pixels, the builder and size from the constructor are
                // kept.
                if (source.PatternData != null)
                {
                    // The source must be a PatternFillSettings, because the cast throws for any
                    // other implementation.
                    res.StorePixels(source.PatternData, new Rectangle(0, 0, source.PatternWidth, source.PatternHeight),
                        ((PatternFillSettings)source).GetPatternVersion());
                }
            }

            return res;
        }

        internal static PixelsData CreateDefaultPixels()
        {
            Color selected = Color.White;
            int whiteARGB = selected.ToArgb();
            selected = Color.Black;
            int blackARGB = selected.ToArgb();
            // Six pixels in bounds of 2 by 3 (2 × 3 = 6), which satisfies the count check in
            // StorePixels. Two of the pixels are black.
            return new PixelsData(
                new[] { whiteARGB, whiteARGB, blackARGB, whiteARGB, whiteARGB, blackARGB }, new Rectangle(0, 0, 2, 3));
        }
    }
}
