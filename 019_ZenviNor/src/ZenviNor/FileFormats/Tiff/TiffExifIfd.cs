/*
 * Keeps an optional Exif IFD offset in a list that stays empty until an offset is given, so
 * HasValue reports whether Exif is defined.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Tiff
{
    public class TiffExifIfd
    {
        private List<uint> ifdOffsets = new List<uint>();

        public TiffExifIfd()
        {
        }

        public TiffExifIfd(uint ifdOffset)
        {
            this.ifdOffsets.Add(ifdOffset);
        }

        public bool HasValue
        {
            get => this.ifdOffsets != null && this.ifdOffsets.Count > 0;
        }

        public uint Offset
        {
            get
            {
                // Reading before any offset is set throws rather than returning zero.
                if (!this.HasValue)
                    throw new TiffImageException("The offset is not set. Exif isn't defined.");
                return this.ifdOffsets[0];
            }
            set
            {
                // On an empty holder the setter adds the first entry, after which the getter stops
                // throwing.
                if (!this.HasValue)
                    this.ifdOffsets.Add(value);
                else
                    this.ifdOffsets[0] = value;
            }
        }
    }
}
