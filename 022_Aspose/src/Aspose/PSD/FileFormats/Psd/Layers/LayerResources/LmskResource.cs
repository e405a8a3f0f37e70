using Aspose.PSD.FileFormats.Psd.Resources.Enums;
using System;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Lmsk Resource
    /// </summary>
    public class LmskResource : LayerResource
    {
        #region Constants
        /// <summary>
        /// The type tool key
        /// </summary>
        public const int TypeToolKey = 0x4C4D736B;
        #endregion
        #region Fields

        private ColorSpace colorSpace;
        private UInt16 colorComponent1;
        private UInt16 colorComponent2;
        private UInt16 colorComponent3;
        private UInt16 colorComponent4;
        private short opacity;
        /// <summary>
        /// Assigned only here and exposed read-only, so every save writes 0x80 for it.
        /// </summary>
        private Byte flag = 0x80;

        #endregion

        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="LmskResource" />.
        /// </summary>
        public LmskResource()
            : base((DataBlockType)TypeToolKey, 6)
        {
            this.SetDefaults();
        }

        /// <summary>
        /// The data holds the payload without the resource header, since Load starts reading the
        /// color space at offset 0.
        /// </summary>
        internal LmskResource(byte[] data)
            : base((DataBlockType)TypeToolKey, 6)
        {
            this.Load(data);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the length of the record.
        /// </summary>
        /// <value>The length.</value>
        public override int Length => 14;

        /// <summary>
        /// Gets or sets the color space.
        /// </summary>
        public ColorSpace ColorSpace { get => this.colorSpace; set => this.colorSpace = value; }

        /// <summary>
        /// Gets or sets the first color component.
        /// </summary>
        public UInt16 ColorComponent1 { get => this.colorComponent1; set => this.colorComponent1 = value; }

        /// <summary>
        /// Gets or sets the second color component.
        /// </summary>
        public UInt16 ColorComponent2 { get => this.colorComponent2; set => this.colorComponent2 = value; }

        /// <summary>
        /// Gets or sets the third color component.
        /// </summary>
        public UInt16 ColorComponent3 { get => this.colorComponent3; set => this.colorComponent3 = value; }

        /// <summary>
        /// Gets or sets the fourth color component.
        /// </summary>
        public UInt16 ColorComponent4 { get => this.colorComponent4; set => this.colorComponent4 = value; }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public short Opacity { get => this.opacity; set => this.opacity = value; }

        /// <summary>
        /// Flag
        /// </summary>
        public Byte Flag => this.flag;
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Saves the data related to this instance to stream as a part of .PSD file format.
        /// </summary>
        /// <param name="streamContainer">The stream container.</param>
        /// <param name="psdVersion">The psd version.</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            // The header must be written before the payload, and the payload fields must stay in
            // the same order Load reads them, or a saved record cannot be read back.
            this.SaveResourceHeader(streamContainer);

            streamContainer.Write(ByteReader.GetInt32Bytes((UInt16)this.colorSpace));
            streamContainer.Write(ByteReader.GetInt32Bytes(this.colorComponent1));
            streamContainer.Write(ByteReader.GetInt32Bytes(this.colorComponent2));
            streamContainer.Write(ByteReader.GetInt32Bytes(this.colorComponent3));
            streamContainer.Write(ByteReader.GetInt32Bytes(this.colorComponent4));
            streamContainer.Write(ByteReader.GetInt32Bytes(this.opacity));
            // The flag byte is followed by a zero byte, so the payload fills the 14 bytes that
            // Length reports: five 2-byte fields, a 2-byte opacity, then these two bytes.
            streamContainer.Write(new byte[] { this.flag, 0 });

        }
        #endregion
        #region Helpers
        /// <summary>
        /// Data must hold at least 12 bytes: five 2-byte fields at offsets 0, 2, 4, 6 and 8, then
        /// opacity at offset 10.
        /// </summary>
        private void Load(byte[] data)
        {
            var ptr = 0;
            this.colorSpace = (ColorSpace)ByteReader.afhd(data, ptr); ptr += 2;
            this.colorComponent1 = ByteReader.afhd(data, ptr);        ptr += 2;
            this.colorComponent2 = ByteReader.afhd(data, ptr);        ptr += 2;
            this.colorComponent3 = ByteReader.afhd(data, ptr);        ptr += 2;
            this.colorComponent4 = ByteReader.afhd(data, ptr);        ptr += 2;
            // Opacity is the last field read, so ptr is not advanced past it.
            this.opacity = ByteReader.ReadInt16(data, ptr);
            return;
        }
        /// <summary>
        /// The flag is not set here and keeps its initial value of 0x80.
        /// </summary>
        private void SetDefaults()
        {
            this.colorSpace = ColorSpace.RGB;
            this.colorComponent1 = 0;
            this.colorComponent2 = 0;
            this.colorComponent3 = 0;
            this.colorComponent4 = 0;
            this.opacity = 0;
            return;
        }


        #endregion
    }
}
