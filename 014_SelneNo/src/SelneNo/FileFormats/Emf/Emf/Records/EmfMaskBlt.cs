using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.Sources;

#pragma warning disable CS1591
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// The <see cref="EmfMaskBlt"/> record corresponds to the <see cref="NativeMethods.MaskBlt"/> method,
    /// and represents a logical <see cref="EmfBitmapRecordType"/> record.
    /// </summary>
    public sealed class EmfMaskBlt : EmfBitmapRecordType
    {
        /// <summary>
        /// Overall destination bounds in logical coordinates. The placed rectangle itself comes
        /// from XDest, YDest, CxDest and CyDest.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// Top-left corner of the destination rectangle. Together with CxDest and CyDest it fixes
        /// where the source lands.
        /// </summary>
        private int xDest;
        private int yDest;
        /// <summary>
        /// CxDest and CyDest size both the source and the destination. For example, XSrc 10 with
        /// CxDest 50 reads source columns 10 through 59.
        /// </summary>
        private int cxDest;
        private int cyDest;
        /// <summary>
        /// Holds two raster operations. The mask bitmap chooses which one applies at each pixel, so
        /// changing the mask changes which half is used.
        /// </summary>
        private EmfRop4 rop4;
        /// <summary>
        /// Top-left corner of the source rectangle, before XformSrc maps it into destination space.
        /// </summary>
        private int xSrc;
        private int ySrc;
        /// <summary>
        /// Maps source space into destination space. Whether it is honoured depends on UsageMask,
        /// so changing that value can change how this matrix is treated.
        /// </summary>
        private Matrix xformSrc;
        /// <summary>
        /// A packed 32-bit ARGB value. It is only present when UsageSrc is not the palette-index
        /// mode, so with that mode its content carries no meaning.
        /// </summary>
        private int argb32BkColorSrc;
        /// <summary>
        /// Stored as a plain int, while UsageMask uses EmfDibColors. Compare it against the enum's
        /// numeric values rather than casting blindly.
        /// </summary>
        private int usageSrc;
        /// <summary>
        /// The row starting at XMask must span CxDest pixels in the mask, or the blit fails. For
        /// example, XMask 20 with CxDest 50 needs a mask at least 70 pixels wide.
        /// </summary>
        private int xMask;
        /// <summary>
        /// Vertical origin in the mask. Together with XMask it aligns the mask with the source
        /// rectangle.
        /// </summary>
        private int yMask;
        /// <summary>
        /// Also decides which way the mask's x-axis runs. Changing it flips how XMask is read, not
        /// only how the mask colors are interpreted.
        /// </summary>
        private EmfDibColors usageMask;
        /// <summary>
        /// The source DIB. Its color table is read according to UsageSrc, not UsageMask.
        /// </summary>
        private WmfDeviceIndependentBitmap sourceBitmap;
        /// <summary>
        /// A one-bit-per-pixel mask. Each bit picks which half of Rop4 is applied at the matching
        /// destination pixel.
        /// </summary>
        private WmfDeviceIndependentBitmap maskBitmap;

        /// <summary>
        /// <para>A RectL object that specifies the logical coordinate bounds of the destination.</para>
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// <para>The x-coordinate, in logical units, of the upper left corner where the image is to be placed.</para>
        /// </summary>
        public int XDest
        {
            get
            {
                return xDest;
            }
            set
            {
                xDest = value;
            }
        }


        /// <summary>
        /// <para>The y-coordinate, in logical units, of the upper left corner where the image is to be placed.</para>
        /// </summary>
        public int YDest
        {
            get
            {
                return yDest;
            }
            set
            {
                yDest = value;
            }
        }

        /// <summary>
        /// <para>The width, in logical units, of the source and destination rectangles.</para>
        /// </summary>
        public int CxDest
        {
            get
            {
                return cxDest;
            }
            set
            {
                cxDest = value;
            }
        }

        /// <summary>
        /// <para>The height, in logical units, of the source and destination rectangles.</para>
        /// </summary>
        public int CyDest
        {
            get
            {
                return cyDest;
            }
            set
            {
                cyDest = value;
            }
        }

        /// <summary>
        /// <para>A 4-byte Rop4 object that defines a raster operation.</para>
        /// </summary>
        public EmfRop4 Rop4
        {
            get
            {
                return rop4;
            }
            set
            {
                rop4 = value;
            }
        }


        /// <summary>
        /// <para>The x-coordinate, in logical units, of the upper-left corner of the source rectangle.</para>
        /// </summary>
        public int XSrc
        {
            get
            {
                return xSrc;
            }
            set
            {
                xSrc = value;
            }
        }

        /// <summary>
        /// <para>The y-coordinate, in logical units, of the upper-left corner of the source rectangle.</para>
        /// </summary>
        public int YSrc
        {
            get
            {
                return ySrc;
            }
            set
            {
                ySrc = value;
            }
        }

        /// <summary>
        /// <para>An XForm Object that defines the transformation of the source rectangle into the destination rectangle, as a transformation matrix. 
        /// If <see cref="UsageMask"/> is not <see cref="EmfDibColors.PalColors"/> this field is ignored. </para>
        /// </summary>
        public Matrix XformSrc
        {
            get
            {
                return xformSrc;
            }
            set
            {
                xformSrc = value;
            }
        }

        /// <summary>
        /// <para>A 32-bit ARGB color value that specifies the background color of the source bitmap.
        /// This value is present only if <see cref="UsageSrc"/> is not set to DIB_PAL_COLORS. <para/>
        /// This ColorRef object MUST be of the form { red = 0x00, green = 0x00, blue = 0x00, reserved = COLORREF_REF }.</para>
        /// </summary>
        public int Argb32BkColorSrc
        {
            get
            {
                return argb32BkColorSrc;
            }
            set
            {
                argb32BkColorSrc = value;
            }
        }

        /// <summary>
        /// <para>A DibColors enumeration value that specifies the interpretation of the source bitmap color table, if the source bitmap is a DIB. 
        /// If the source bitmap is a device-dependent bitmap, then this data MUST be ignored.</para>
        /// </summary>
        public int UsageSrc
        {
            get
            {
                return usageSrc;
            }
            set
            {
                usageSrc = value;
            }
        }

        /// <summary>
        /// <para>The x-coordinate, in logical units, of the upper left corner of the monochrome bitmap. If the row of pixels beginning at <see cref="XMask"/> and is
        /// <see cref="CxDest"/> long does not exist in the mask, the blit fails. <para/>
        /// If <see cref="UsageMask"/> is <see cref="EmfDibColors.PalColors"/>, the x-axis runs from left to right.
        /// </para>
        /// </summary>
        public int XMask
        {
            get
            {
                return xMask;
            }
            set
            {
                xMask = value;
            }
        }

        /// <summary>
        /// <para>The y-coordinate, in logical units, of the upper left corner of the monochrome bitmap.</para>
        /// </summary>
        public int YMask
        {
            get
            {
                return yMask;
            }
            set
            {
                yMask = value;
            }
        }

        /// <summary>
        /// <para>A <see cref="EmfDibColors"/> enumeration value that specifies the interpretation of the monochrome mask bitmap if the
        /// mask bitmap is a device-independent bitmap (DIB). When <see cref="UsageMask"/> is set to <see cref="EmfDibColors.PalColors"/>,
        /// the color table for the mask, if present, MUST be ignored. If the mask bitmap is a device-dependent bitmap, then this data field MUST be ignored.</para>
        /// </summary>
        public EmfDibColors UsageMask
        {
            get
            {
                return usageMask;
            }
            set
            {
                usageMask = value;
            }
        }

        /// <summary>
        /// <para>A device-independent bitmap object (see [MS-WMF] section 2.2.2.3) that is the source bitmap to stretch into the rectangle that is defined by the
        /// <see cref="XDest"/>, <see cref="YDest"/>, <see cref="CxDest"/>, and <see cref="CyDest"/> fields.
        /// The <see cref="UsageSrc"/> member defines how to interpret the bitmap color table. The <see cref="WmfDeviceIndependentBitmap.StretchDIBits"/> method
        /// can use <see cref="EmfDibColors"/> to modify the logical palette when it selects it into the playback device context (DC). For more information,
        /// see <see cref="NativeMethods.StretchDIBits"/>. </para>
        /// </summary>
        public WmfDeviceIndependentBitmap SourceBitmap
        {
            get
            {
                return sourceBitmap;
            }
            set
            {
                sourceBitmap = value;
            }
        }

        /// <summary>
        /// <para>A 1-bit-per-pixel bitmap to select as a mask when drawing the bitmap that is specified by the srcBitmap member.
        /// If the color bits per pixel are less than 32, the color table MUST immediately follow the <see cref="EmfMaskBlt"/> header in the record.
        /// If <see cref="UsageMask"/> is <see cref="EmfDibColors"/>,the x-axis runs from left to right; otherwise, the x-axis runs from right to left.</para>
        /// </summary>
        public WmfDeviceIndependentBitmap MaskBitmap
        {
            get
            {
                return maskBitmap;
            }
            set
            {
                maskBitmap = value;
            }
        }
    }
}
