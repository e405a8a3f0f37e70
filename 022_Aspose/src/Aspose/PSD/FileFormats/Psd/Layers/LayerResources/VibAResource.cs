/*
 * Holds a vibrance adjustment layer's two integer settings, Vibrance and Saturation, and writes
 * them out as a descriptor. The internal constructor fills both from parsed structures by matching
 * each one's class name against the "Vbrc" and "Strt" entries. It keeps the parsed descriptor
 * header, or, when none is given, FillData builds a default one. Save writes the resource header,
 * the descriptor header, a value count, both values and a zero terminator, then patches the block
 * length.
 */
using Aspose.PSD.Common;
using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents Vibrance adjustment layer
    /// </summary>
    public class VibAResource : AdjustmentLayerResource
    {
        /// <summary>
        /// The resource key
        /// </summary>
        public const int TypeToolKey = 1986617921;

        /// <summary>
        /// Written verbatim before the value list on save; FillData creates it only when it is
        /// still null.
        /// </summary>
        private byte[] _vibrancyDescriptorHeader;
        /// <summary>
        /// Initializes a new instance of the <see cref="VibAResource"/> class.
        /// </summary>
        public VibAResource()
            : this(new OSTypeStructure[0], null)
        {
        }

        private ClassID _vibrancyClassEntry = new ClassID("Vbrc");
        private ClassID _saturationClassEntry = new ClassID("Strt");

        internal VibAResource(OSTypeStructure[] values, byte[] header)
            : base(TypeToolKey, 10)
        {
            // A later matching entry overwrites an earlier one, and an entry whose class name
            // matches but is not an IntegerStructure makes the cast throw.
            foreach (var value in values)
            {
                if (value.KeyName.ClassName == _vibrancyClassEntry.ClassName)
                {
                    this.Vibrance = ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure)value).Value;
                }

                if (value.KeyName.ClassName == _saturationClassEntry.ClassName)
                {
                    this.Saturation = ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure)value).Value;
                }
            }

            // With a null header the field stays null, so the FillData call below builds the
            // default header.
            if (header != null)
            {
                this._vibrancyDescriptorHeader = header;
            }

            this.FillData();
        }

        /// <summary>
        /// Gets length of the resource
        /// </summary>
        public override int Length
        {
            // Data is always the fixed 60-byte buffer from FillData, not the size Save actually
            // writes.
            get { return Data.Length; }
        }
        /// <summary>
        /// Gets or sets Vibrance value
        /// </summary>
        public int Vibrance 
        {
            get { return this._vibrance; }
            set { this._vibrance = value; }
        }

        /// <summary>
        /// Gets or sets Saturation value
        /// </summary>
        public int Saturation
        {
            get { return this._saturation; }
            set { this._saturation = value; }
        }
        /// <summary>
        /// Saves resource data to the stream
        /// </summary>
        /// <param name="streamContainer">Stream</param>
        /// <param name="psdVersion">Format version</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            // Makes sure the descriptor header exists even if the constructor path never set it.
            FillData();

            this.SaveResourceHeader(streamContainer);

            var positionBeforeData = streamContainer.Position;

            streamContainer.Write(this._vibrancyDescriptorHeader);

            var valueList = GetValueList();

            // The count comes from GetValueList, so it is always 2.
            streamContainer.Write(ByteReader.UInt32ToBytes(valueList.Count));

            foreach (var value in valueList)
            {
                value.Save(streamContainer);
            }

            // Two zero bytes close the descriptor before the length is patched using the position
            // recorded before the header.
            streamContainer.Write(new byte[2]);
            BlockLengthHelper.UpdateBlockLength(streamContainer, positionBeforeData);
        }

        private List<OSTypeStructure> GetValueList()
        {
            return new List<OSTypeStructure>
            {
                new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(this._vibrancyClassEntry, this.Vibrance),
                new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.IntegerStructure(this._saturationClassEntry, this.Saturation)
            };
        }
        private int _vibrance;
        private int _saturation;
        private void FillData()
        {
            // Replaces Data with a fresh zeroed 60-byte array on every call.
            Data = new byte[60];

            if (this._vibrancyDescriptorHeader == null)
            {
                // The default header is the integers 16 and 1 at offsets 0 and 4, zeros at offsets
                // 8 to 13, and "null" in the descriptor encoding at offset 14.
                this._vibrancyDescriptorHeader = new byte[18];
                ByteReader.UInt32ToBytes(16).CopyTo(this._vibrancyDescriptorHeader, 0);
                ByteReader.UInt32ToBytes(1).CopyTo(this._vibrancyDescriptorHeader, 4);
                Initializer.GetEncoding("descriptor").GetBytes("null").CopyTo(this._vibrancyDescriptorHeader, 14);
            }
        }
    }
}
