/*
 * Holds one device independent bitmap as a header, two raw byte arrays and a slot for a cached
 * image. Each property stores and returns what it is given, with no checks, parsing or copying.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects.Bitmap;
using SelneNo.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.MetaHelpers;
using SelneNo.FileFormats.Emf.MetaObjects;
using SelneNo.FileFormats.Emf.MetaObjects.ClassReader;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Graphics;
namespace SelneNo.FileFormats.Wmf.Objects
{
    public class WmfDeviceIndependentBitmap :
    Emf.MetaObject{
        private byte[] _aData;

        private byte[] _colorsData;

        private WmfBitmapBaseHeader _header;

        /// <summary>
        /// Starts null and changes only through the CachedImage setter. Nothing here derives it
        /// from Header, ColorsData or AData, so callers must keep it in step with them.
        /// </summary>
        private byte[] _cachedImage;

        public WmfBitmapBaseHeader Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }

        public byte[] ColorsData
        {
            get
            {
                return _colorsData;
            }
            set
            {
                _colorsData = value;
            }
        }

        public byte[] AData
        {
            get
            {
                return _aData;
            }
            set
            {
                _aData = value;
            }
        }

        /// <summary>
        /// The getter returns the same array object the setter received, so a change made through
        /// it is seen by every holder of this bitmap.
        /// </summary>
        public byte[] CachedImage
        {
            get
            {
                return _cachedImage;
            }
            set
            {
                _cachedImage = value;
            }
        }
    }
}
