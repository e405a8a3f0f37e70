/*
 * Describes a transfer from a source rectangle to a destination rectangle, with a raster operation
 * and the source bitmap. Each rectangle is given as separate 16-bit x, y, width and height values.
 * The constructor creates an empty bitmap, so SourceBitmap is not null on a new instance, though
 * its setter will still store null.
 */
using SelneNo.IO;
using SelneNo.FileFormats.Emf.MetaHelpers;
using SelneNo.FileFormats.Emf.MetaObjects.ClassReader;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Graphics;
namespace SelneNo.FileFormats.Wmf.Objects
{
    public class WmfDibStrechBlt :WmfObject{
        private WmfTernaryRasterOperation _rasterOperation;

        /// <summary>
        /// The source and destination extents are separate signed 16-bit fields, each limited to
        /// -32768 to 32767, and no rule links them. For example, a source width of 10 and a
        /// destination width of 20 are both kept unchanged.
        /// </summary>
        private short _srcHeight;

        private short _srcWidth;

        private short _ySrc;

        private short _xSrc;

        private short _destHeight;

        private short _destWidth;

        private short _yDest;

        private short _xDest;

        private WmfDeviceIndependentBitmap _sourceBitmap;
        /// <summary>
        /// Creating the bitmap here lets callers fill SourceBitmap.Header and its arrays directly
        /// without assigning a bitmap first. The fields of that new bitmap all start null.
        /// </summary>
        public WmfDibStrechBlt()
        {
            _sourceBitmap = new WmfDeviceIndependentBitmap();
        }
        public WmfTernaryRasterOperation RasterOperation
        {
            get
            {
                return _rasterOperation;
            }
            set
            {
                _rasterOperation = value;
            }
        }

        public short SrcHeight
        {
            get
            {
                return _srcHeight;
            }
            set
            {
                _srcHeight = value;
            }
        }

        public short SrcWidth
        {
            get
            {
                return _srcWidth;
            }
            set
            {
                _srcWidth = value;
            }
        }

        public short YSrc
        {
            get
            {
                return _ySrc;
            }
            set
            {
                _ySrc = value;
            }
        }

        public short XSrc
        {
            get
            {
                return _xSrc;
            }
            set
            {
                _xSrc = value;
            }
        }

        public short DestHeight
        {
            get
            {
                return _destHeight;
            }
            set
            {
                _destHeight = value;
            }
        }

        public short DestWidth
        {
            get
            {
                return _destWidth;
            }
            set
            {
                _destWidth = value;
            }
        }

        public short YDest
        {
            get
            {
                return _yDest;
            }
            set
            {
                _yDest = value;
            }
        }

        public short XDest
        {
            get
            {
                return _xDest;
            }
            set
            {
                _xDest = value;
            }
        }

        public WmfDeviceIndependentBitmap SourceBitmap
        {
            get
            {
                return _sourceBitmap;
            }
            // Assigning a bitmap replaces the one made by the constructor, and null is accepted.
            set
            {
                _sourceBitmap = value;
            }
        }
    }
}
