/*
 * Chooses the TIFF data object for a tag id: one fixed id gets an ehd, and every other id gets a
 * TiffUndefinedType built with that id.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

#pragma warning disable
    internal sealed class TiffTagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
#pragma warning restore
    {
        private const ushort MakerNoteTag = 37500;

#pragma warning disable
        public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort a)
#pragma warning restore
        {
            if (a == MakerNoteTag) return new ehd();
            return new TiffUndefinedType(a);
        }
    }
