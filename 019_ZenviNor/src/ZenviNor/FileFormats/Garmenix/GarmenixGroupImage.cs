using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Garmenix
{
    /// <summary> 
    /// Represents an instance of a loaded Garmenix group of pages image.
    /// The first page contains reference params and some vector data 
    /// The rest pages contain raster data(maps tiles) from 1 to last. 
    /// </summary> 
    
    [ComVisible(false)]
    public class GarmenixGroupImage : Image
    {
        /// <summary>
        /// Page 0 holds the reference parameters and vector data, and pages 1 onward hold raster
        /// tiles, so the order of this array matters.
        /// </summary>
        private Page[] garmenixPages;

        /// <summary>
        /// Defaults the unit to kilometres; the second constructor runs this one and then
        /// overwrites the unit.
        /// </summary>
        internal GarmenixGroupImage(Page[] garmenixPages)
        {
            this.garmenixPages = garmenixPages;
            this.unitType = ZenviNor.ImageOptions.UnitType.Kilometer;
        }
        internal GarmenixGroupImage(Page[] garmenixPages, ZenviNor.ImageOptions.UnitType unitType)
            : this (garmenixPages)
        {
            this.unitType = unitType;
        }

        /// <summary>
        /// Gets file pages
        /// </summary>
        public Page[] Pages => this.garmenixPages;

        /// <summary>
        /// File height
        /// </summary>
        public override int Height
        {
            get
            {
                // Size comes only from page 0 and is truncated to int; an empty page array throws
                // here.
                return (int)this.garmenixPages[0].Height;

            }
        }

        /// <summary>
        /// File width
        /// </summary>
        public override int Width
        {
            get
            {
                return (int)this.garmenixPages[0].Width;

            }
        }

        /// <summary>
        /// Gets a value indicating whether image data is cached.
        /// </summary>
        /// <value> True if data is cached.</value>
        public override bool IsCached {
            // data is always cached and read-only
            get { return true; }
        }

        /// <summary>
        /// Cache data for all complex image formats in case if streaming is not possible or needed.
        /// </summary>
        public override void CacheData()
        {
            // IsCached already reports true, so this entry point has nothing to do and refuses the
            // call.
            throw new System.NotSupportedException();
        }
        protected override void SaveData(System.IO.Stream stream)
        {
            // Saving is not possible for this image type.
            throw new System.NotSupportedException();
        }


    }
}
