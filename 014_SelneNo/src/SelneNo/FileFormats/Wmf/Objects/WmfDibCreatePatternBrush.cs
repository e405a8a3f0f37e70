/*
 * Holds a pattern brush made from a bitmap: its brush style, its color usage mode and the bitmap
 * itself. Each value is stored as given, with no checks.
 */
using SelneNo.FileFormats.Emf.MetaObjects.ClassReader;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Graphics;
using SelneNo.FileFormats.Wmf.Objects.Interface;
namespace SelneNo.FileFormats.Wmf.Objects
{
    public class WmfDibCreatePatternBrush : WmfGraphicObject{
        private WmfBrushStyle _style ;
        private WmfColorUsageEnum _colorUsage;

        /// <summary>
        /// Null on a new instance until it is set. The brush keeps a reference to the bitmap
        /// object, not a copy, so later edits to that bitmap show through here.
        /// </summary>
        private WmfDeviceIndependentBitmap _sourceBitmap;
        public WmfBrushStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        public WmfColorUsageEnum ColorUsage
        {
            get
            {
                return _colorUsage;
            }
            set
            {
                _colorUsage = value;
            }
        }

        public WmfDeviceIndependentBitmap SourceBitmap
        {
            get
            {
                return _sourceBitmap;
            }
            set
            {
                _sourceBitmap = value;
            }
        }
    }
}
