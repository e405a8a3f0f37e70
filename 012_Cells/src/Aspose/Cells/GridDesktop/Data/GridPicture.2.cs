/*
 * Presents one picture on a grid sheet by forwarding nearly every property read and write to the
 * shape object in ccef, mostly cast to AnnotationField. The picture bytes are read through that
 * object when the instance is built. The Image property decodes them on first access and caches
 * the result in _image. Assigning Image replaces the cache, drops the bytes and resizes the shape.
 * Two static helpers encode an image into a rewound MemoryStream and convert an image's pixel size
 * to the grid's DPI.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Drawing.Imaging;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPicture:GridShapeDraw
	{
        /// <summary>
        /// Hidden from debugger variable windows so inspecting a picture does not expand the raw
        /// byte array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Byte[] ImageBytes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Image _image;
        public bool _withinCell;

        internal GridPicture(AnnotationField gridPictureh)
            : base(gridPictureh)
        {
            // Every member that casts ccef with as depends on it being an AnnotationField;
            // otherwise the cast gives null and the call throws NullReferenceException.
            ImageBytes = (ccef as AnnotationField).btrj();
            // Marks the picture as taking its size from the shape rather than from the decoded
            // image.
            SetUseShapeSize(true);
        }
   

        public byte[] Data
        {
            get
            {
                return ImageBytes;
            }
            set
            {
                // The local copy is updated first and then pushed to the underlying field, so the
                // getter and the field hold the same array reference.
                ImageBytes = value;
                (ccef as AnnotationField).btrb(ImageBytes);
            }
        }
       
        /// <summary>
        /// Forwards the new upper-left row and column to the field in one call; the pixel offsets
        /// are adjusted through their own properties.
        /// </summary>
        public void Move(int upperLeftRow, int upperLeftColumn)
        {
            (ccef as AnnotationField).btrb(upperLeftRow, upperLeftColumn);
        }
        
        public  Color BorderLineColor
        {
            get
            {
                return (ccef as AnnotationField).btrg();
            }
            set
            {
                (ccef as AnnotationField).btrb(value);
            }
        }

        
        public  double BorderWeight
        {
            get
            {
                return (ccef as AnnotationField).btrh();
            }
            set
            {
                (ccef as AnnotationField).btrb(value);
            }
        }
        
        public  string SourceFullName
        {
            get
            {
                return (ccef as AnnotationField).btrl();
            }
            set
            {
                (ccef as AnnotationField).btrb(value);
            }
        }
        
        public  GridImageType ImageFormat
        {
            get
            {
                // Plain enum cast with no range check: an unrecognised code comes back as an
                // unnamed GridImageType value instead of throwing.
                return (GridImageType)(ccef as AnnotationField).btsf();
            }
        }
        /// <summary>
        /// Goes through the Image property, so callers of the base drawing API also get lazy
        /// decoding and the zero-size null result.
        /// </summary>
        public override Image GetImage()
        {
            return Image;
        }

        public Image Image
        {
            get
            {
                // A zero result from either size query returns null before any decoding, so a
                // collapsed shape never creates a GDI+ image.
                if (ccef.GetWidthPixels() == 0 || ccef.albv() == 0) return null;

                // Decoding happens only when bytes exist and nothing is cached yet; after the
                // first decode, later reads return the same Image instance.
                if (ImageBytes != null && ImageBytes.Length > 0 && _image == null)
                {
                    Stream stream = (ccef as AnnotationField).btru();
                    if (stream == null) return null;
                    // Direct cast, so a stream of any other type throws InvalidCastException
                    // rather than being skipped.
                    MemoryStream memoryStream = (MemoryStream)stream;

                    // The stream stays open because GDI+ may read from it for as long as the image
                    // is alive.
                    _image = System.Drawing.Image.FromStream(memoryStream);
                }

                return _image;
            }
            set
            {
                // Clearing the bytes keeps the getter's decode branch from running again if the
                // cache is later empty, so a null assignment makes Image return null.
                ImageBytes = null;

                _image = value;

                if (value != null)
                {
                    // The shape is resized to the new image's raw pixel dimensions; the underlying
                    // field is not given the new image data here.
                    this.Width = value.Width;
                    this.Height = value.Height;
                }
            }

            
        }
        /// <summary>
        /// Disposes the cached image if one was decoded or assigned; the bytes are left untouched.
        /// </summary>
        internal void ReleaseImage()
        {
            if (_image != null)
            {
                _image.Dispose();
            }
        }
        /// <summary>
        /// Same rectangle that ActualWidth and ActualHeight truncate to integers.
        /// </summary>
        internal RectangleF GetBounds()
        {
            return ccef.GetBounds();
        }

        public double OriginalHeightCM
        {
            get
            {
                return (ccef as AnnotationField).btse();
            }
        }
        
        /// <summary>
        /// 获取图片的宽度, 单位为厘米.
        /// </summary>
        public double OriginalWidthCM
        {
            get
            {
                return (ccef as AnnotationField).btsh();
            }
        }
    
        public double OriginalHeightInch
        {
            get
            {
                return (ccef as AnnotationField).btsi();
            }
        }
        
        public double OriginalWidthInch
        {
            get
            {
                return (ccef as AnnotationField).btsj();
            }
        }

        
        /// <summary>
        /// This and the position, size, scale and flag properties below only forward to ccef; this
        /// class applies no conversion or validation, so units and allowed ranges come from the
        /// underlying methods.
        /// </summary>
        public int UpperDeltaY
        {
            get
            {
                return ccef.GetLeftCoord();
            }
            set
            {
                ccef.SetLeftOffset(value);
            }
        }
        
        public int UpperDeltaX
        {
            get
            {
                return ccef.GetTopCoord();
            }
            set
            {
                ccef.SetTopOffset(value);
            }
        }

        
        public int LowerDeltaY
        {
            get
            {
                return ccef.GetWidthCoord();
            }
            set
            {
                ccef.SetWidthOffset(value);
            }
        }
     
        public int LowerDeltaX
        {
            get
            {
                return ccef.GetHeightCoord();
            }
            set
            {
                ccef.SetHeightOffset(value);
            }
        }
        
        public double WidthInch
        {
            get
            {
                return ccef.GetWidthCm();
            }
            set
            {
                ccef.SetWidthCm(value);
            }
        }

        
        public double WidthPt
        {
            get
            {
                return ccef.GetWidthPoints();
            }
            set
            {
                ccef.SetWidthPointsValue(value);
            }
        }
       
        public double WidthCM
        {
            get
            {
                return ccef.albu();
            }
            set
            {
                ccef.akyn(value);
            }
        }

        
        public double HeightInch
        {
            get
            {
                return ccef.albw();
            }
            set
            {
                ccef.akyo(value);
            }
        }
        
        public double HeightPt
        {
            get
            {
                return ccef.albx();
            }
            set
            {
                ccef.akzy(value);
            }
        }

        
        public double HeightCM
        {
            get
            {
                return ccef.alby();
            }
            set
            {
                ccef.albi(value);
            }
        }

       
        public double LeftInch
        {
            get
            {
                return ccef.alca();
            }
            set
            {
                ccef.albk(value);
            }
        }

        public double LeftCM
        {
            get
            {
                return ccef.alcb();
            }
            set
            {
                ccef.akzn(value);
            }
        }
     
        public double TopInch
        {
            get
            {
                return ccef.alcd();
            }
            set
            {
                ccef.albn(value);
            }
        }
        
        public double TopCM
        {
            get
            {
                return ccef.alce();
            }
            set
            {
                ccef.albp(value);
            }
        }
        
        public int X
        {
            get
            {
                return ccef.alch();
            }
            set
            {
                ccef.akzh(value);
            }
        }

        public int Y
        {
            get
            {
                return ccef.alci();
            }
            set
            {
                ccef.akzi(value);
            }
        }
        
        public int WidthScale
        {
            get
            {
                return ccef.alcj();
            }
            set
            {
                ccef.akzj(value);
            }
        }

        
        public int HeightScale
        {
            get
            {
                return ccef.alcm();
            }
            set
            {
                ccef.akzm(value);
            }
        }
        
        public bool IsOutlineVisible
        {
            get
            {
                return ccef.alcu();
            }
            set
            {
                ccef.akyn(value);
            }
        }

        
        public bool IsFlippedVertically
        {
            get
            {
                return ccef.alcx();
            }
            set
            {
                ccef.albi(value);
            }
        }

        public bool RelativeToOriginalPictureSize
        {
            get
            {
                return ccef.GetFlag831();
            }
            set
            {
                ccef.SetFlag831(value);
            }
        }
        
        public string LinkedCell
        {
            get
            {
                return ccef.GetImageDataString();
            }
            set
            {
                ccef.SetImageDataString(value);
            }
        }

        public string Text
        {
            get
            {
                return ccef.GetFirstRunText();
            }
            set
            {
                ccef.SetFirstRunText(value);
            }
        }

        public string HtmlText
        {
            get
            {
                return ccef.GetTextContent();
            }
            set
            {
                ccef.SetTextContent(value);
            }
        }

        public bool IsTextWrapped
        {
            get
            {
                return ccef.IsStyleFlagSet();
            }
            set
            {
                ccef.SetFontBold(value);
            }
        }
        
        public int LeftOffset
        {
            get
            {
                return ccef.albz();
            }
            set
            {
                ccef.akxz(value);
            }
        }
        public int TopOffset
        {
            get
            {
                return ccef.alcc();
            }
            set
            {
                ccef.akyi(value);
            }
        }
       
        public int LeftToCorner
        {
            get
            {
                return ccef.alcg();
            }
            set
            {
                ccef.akzg(value);
            }
        }
       
        public int TopToCorner
        {
            get
            {
                return ccef.alcf();
            }
            set
            {
                ccef.akyt(value);
            }
        }
        public int ActualWidth
        {
            get
            {
                // The float width is truncated toward zero, so a bounds width of 120.9 gives 120.
                return (int)ccef.GetBounds().Width;
            }
        }
        public int ActualHeight
        {
            get
            {
                return (int)ccef.GetBounds().Height;
            }
        }
        public int Row
        {
            get
            {
                return ccef.GetLeft();
            }
        }

        public int Column
        {
            get
            {
                return ccef.GetTop();
            }
        }
		/// <summary>
		/// 将图像转换成流
		/// </summary>
		/// <param name="image">图像</param>
		/// <param name="formaw">文件格式</param>
        /// <returns>有图像数据的流</returns>
        public static Stream ToStream(Image image, ImageFormat formaw)
        {
            // The caller owns the returned stream and must dispose it; a null image throws from
            // Save before anything is returned.
            MemoryStream memoryStream = new MemoryStream();
            image.Save(memoryStream, formaw);
            // Rewinds after writing so a reader starts at the first encoded byte instead of at the
            // end.
            memoryStream.Position = 0;
            return memoryStream;
        }
        /// <summary>
        /// Scales pixel dimensions by the ratio of the grid's DPI to the image's DPI, so images
        /// stored at a high DPI take up less space on screen.
        /// </summary>
        internal static void GetPixelSize(Image image, out int width, out int height)
        {
            // Fallback resolution used when the image carries no DPI of its own.
            double horizontalResolution = 96;
            double verticalResolution = 96;
            int defaultHorizontalDpi = (int)GridDesktop.cckp;
            int defaultVerticalDpi = (int)GridDesktop.cckq;
            // A null image gives 0 by 0 rather than throwing.
            if (image == null)
            {
                width = 0;
                height = 0;
                return;
            }

            width = image.Width;
            height = image.Height;

            try
            {
                // The image's own resolution is used when GDI+ flags it as real or when it differs
                // from the grid's horizontal DPI; vertical resolution follows the same decision.
                if ((image.Flags & (int)ImageFlags.HasRealDpi) == (int)ImageFlags.HasRealDpi || image.HorizontalResolution != defaultHorizontalDpi)
                {
                    horizontalResolution = image.HorizontalResolution;
                    verticalResolution = image.VerticalResolution;
                }
                else
                {
                    // When neither case holds, 96 is assumed, so an image at the grid's own DPI is
                    // still scaled by the grid DPI divided by 96.
                    horizontalResolution = 96;
                    verticalResolution = 96;
                }
            }
            catch (Exception)
            {
                // If reading flags or resolution fails, the raw pixel size assigned above is
                // returned unscaled.
                return;
            }

            // Adding .5 before the int cast rounds to nearest: with a grid DPI of 96, a
            // 200-pixel-wide image at 192 DPI gives 200*96/192 + .5 = 100.5, which becomes 100.
            width = (int)(width * defaultHorizontalDpi / horizontalResolution + .5);
            height = (int)(height * defaultVerticalDpi / verticalResolution + .5);
        }
    }
}
