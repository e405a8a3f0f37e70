/*
 * Creates a TiffSRationalType for the given tag id, as a new instance on each CreateInstance call.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

    internal sealed class SRationalTagCreator : ITiffTagCreator
    {
        public SRationalTagCreator()
        {
        }

        public TiffDataType CreateInstance(ushort tagId)
        {
            return new TiffSRationalType(tagId);
        }
    }
