/*
 * Holds a bitmap's fixed width and height, its pixels as an int array, its load options and an
 * optional page descriptor. Internal setters fill the pixels, descriptor and options after
 * construction. The type reports itself as cached, and saving throws.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.ImageOptions;

namespace ZenviNor.FileFormats.Bitmap
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class BitmapImage : Image
    {
        private int width;
        private int height;
        private int[] data;
        private PageImage descriptor;

        /// <summary>
        /// Width and height are set only here, with no setters, and the unit type starts as
        /// millimetres.
        /// </summary>
        internal BitmapImage(int width, int height)
        {
            this.width = width;
            this.height = height;
            this.unitType = UnitType.Millimeter;
        }

        public override int Width
        {
            get
            { 
                return this.width;
            }
        }

        public override int Height
        {
            get
            {
                return this.height;
            }
        }

        public LoadOptions LoadOptions
        {
            get
            {
                return this.loadOptions;
            }
        }

        public int[] Data
        {
            get
            {
                return this.data;
            }
        }

        /// <summary>
        /// Keeps the given array reference, so Data returns this same array.
        /// </summary>
        internal void SetPixelData(int[] data)
        {
            this.data = data;
        }

        internal PageImage GetDescriptor()
        {
            return this.descriptor;
        }

        internal void SetDescriptor(PageImage layer)
        {
            this.descriptor = layer;
        }

        /// <summary>
        /// With no descriptor, returns a one-element list holding an empty string rather than an
        /// empty list. Otherwise it returns the descriptor's index names.
        /// </summary>
        internal override IList<string> GetFieldNames()
        {
            if (this.GetDescriptor() == null)
            {
                return new List<string>(new[] { string.Empty });
            }
            return this.GetDescriptor().GetIndexNames();
        }

        /// <summary>
        /// IsCached is always true, so CacheData below has nothing to do and is empty.
        /// </summary>
        public override bool IsCached => true;

        public override void CacheData()
        {
        }

        /// <summary>
        /// Writing is not supported, so any save that reaches this method throws
        /// NotSupportedException.
        /// </summary>
        protected override void SaveData(Stream stream)
        {
            throw new System.NotSupportedException();
        }

        internal void SetLoadOptions(LoadOptions options)
        {
            this.loadOptions = options;
        }
    }
}
