/*
 * Describes one bit-block transfer: a raster operation, source and destination points, a width and
 * height, a reserved integer and the source bitmap. Every value is stored and returned as given.
 * No checks apply, so a negative size or a null source is kept unchanged.
 */
using SelneNo.IO;
using SelneNo.FileFormats.Emf.MetaHelpers;
using SelneNo.FileFormats.Emf.MetaObjects.ClassReader;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Graphics;
namespace SelneNo.FileFormats.Wmf.Objects
{
    public class WmfDibBitBlt :WmfObject{
        private WmfTernaryRasterOperation _rasterOperation;

        private Point _srcPos;

        /// <summary>
        /// Width and height are 16-bit signed, so each holds only -32768 to 32767, and a wider
        /// value must be narrowed before assignment. For example, 40000 cast to short becomes
        /// -25536.
        /// </summary>
        private short _height;
        private short _width;

        private Point _dstPos;

        /// <summary>
        /// Kept as a plain int and stored as given, like every other field here.
        /// </summary>
        private int _reserved;

        /// <summary>
        /// No constructor fills this field, so Source is null on a new instance until a caller sets
        /// it. WmfDibStrechBlt, by contrast, creates an empty bitmap in its constructor.
        /// </summary>
        private WmfDeviceIndependentBitmap _source;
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

        public Point SrcPos
        {
            get
            {
                return _srcPos;
            }
            set
            {
                _srcPos = value;
            }
        }

        public short Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public short Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public Point DstPos
        {
            get
            {
                return _dstPos;
            }
            set
            {
                _dstPos = value;
            }
        }

        public int Reserved
        {
            get
            {
                return _reserved;
            }
            set
            {
                _reserved = value;
            }
        }

        public WmfDeviceIndependentBitmap Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }
    }
}
