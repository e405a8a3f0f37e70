/*
 * Records drawing calls as a tree of drawing groups and later turns that tree into an EMF, JPEG,
 * TIFF or other raster image written to the output stream. Each drawing method converts page-unit
 * lengths to points with ToDeviceLength, wraps its element in a group that carries a clone of the
 * current transform, and appends it to currentGroup. The clip setters open a new clipped group and
 * make it currentGroup, so later drawing nests inside it. SaveOutput picks the EMF or raster path,
 * and both go through CreatePicture and FinishRecording. FinishRecording hands over rootGroup and
 * sets rootGroup and currentGroup to null, so the recording can be rendered only once and no
 * drawing can follow it.
 */
using System;
using System.Collections;
using Aspose.Cells.GridDesktop;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides an implementation of Graphics abstract classes for rendering to streams.
	/// </summary>
	internal sealed class ImageFileGraphics : RecordingGraphics
	{
        /// <summary>
        /// Taken from the options in the constructor, so it stays null when no options are given.
        /// BuildTextLayout adds font-substitution warnings to it only when it is non-null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        private DeviceSettings deviceSettings;

#region Constructors
		/// <summary>
		/// Initialize a new drawing environment.
		/// </summary>
		/// <param name="width">The pixel width of the resulting drawing space.</param>
		/// <param name="height">The pixel height of the resulting drawing space.</param>
        public ImageFileGraphics (int width, int height, System.Drawing.Imaging.ImageFormat format, RenderOptions5 options, System.IO.Stream stream, ChangeObserver observer, RenderContext4 context)
            : base(width, height, format, options, stream, observer, context)
        {
            // With null options the smoothing mode and text hint keep the base defaults, and
            // deviceSettings stays null. Both setters also push the value to currentGroup, so
            // currentGroup must already be non-null when these calls run.
            if (options != null)
            {
                if (options.UseSmoothingMode)
                {
                    SetSmoothingMode(options.GetSmoothingMode());
                }

                if (options.UseTextRenderingHint)
                {
                    SetTextRenderingHint(options.GetTextRenderingHint());
                }
                deviceSettings = options.GetDeviceSettings();
            }
        }
#endregion

#region Methods (7) 

		/// <summary>
		/// Rasterizes the whole recording into a new Bitmap. The caller owns the bitmap and must
		/// dispose it. Because the method goes through CreatePicture, it consumes the recording.
		/// </summary>
		[ToggleAttribute(true)]
        public override System.Drawing.Bitmap RenderBitmap()
        {
            // The Graphics starts as null so the finally block can tell whether FromImage was
            // reached before an exception.
            Graphics graphics = null;
            try
            {
                int width = imageWidth;
                int height = imageHeight;

                // A scale of 1 keeps the bitmap at imageWidth by imageHeight when no resolution is
                // requested.
                float sx = 1;
                float sy = 1;

                if (imageAttributes != null)
                {
				    //Get the resolution from the options class
                    if (imageAttributes.UseResolution)
                    {
                        // The scale is the requested resolution divided by the device resolution.
                        // For example, 150 dpi requested on a 96 dpi device gives 1.5625 on that
                        // axis.
                        sx = imageAttributes.GetHorizontalResolution() / DpiX();
                        sy = imageAttributes.GetVerticalResolution() / DpiY();

                        // Adding 0.5 before the int cast rounds the positive size to the nearest
                        // pixel. For example, 800 * 1.5625 = 1250.0 gives 1250, and 801 * 1.5625 =
                        // 1251.56 gives 1252.
                        width = (int)(width * sx + 0.5f);
                        height = (int)(height * sy + 0.5f);
                    }
                }
        
        	    //Create our image
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);

			    //Graphics drawing object
			    graphics = System.Drawing.Graphics.FromImage (bitmap);

			    //Clear the area
			    graphics.Clear(System.Drawing.Color.Empty);

			    //Scale for use now, outside of the control of the matrix
			    graphics.ScaleTransform(sx, sy);

			    //Identify the native drawing object
                SizedBlock vectorImg = this.CreatePicture();
			    //Draw the filters with the image 
			    ContainerShape renderer = new ContainerShape (this.renderContext);

                // Passes true only when options exist and ask for InterpolationMode2.HighQuality.
                renderer.SetActive(imageAttributes != null && imageAttributes.GetInterpolationMode() == InterpolationMode2.HighQuality);
                // Binds the recorded picture to the bitmap's Graphics, which already carries the
                // sx/sy scale. VisitBegin then draws the picture, so these two calls must run in
                // this order.
                renderer.BeginWithGraphics((IDrawable)vectorImg, graphics);
                renderer.VisitBegin();

                // The finally block still runs after this return. It disposes only the Graphics,
                // so the bitmap leaves the method undisposed.
                return bitmap;
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
        }

        /// <summary>
        /// Records an encoded image that is supplied as raw bytes. The image is decoded only to
        /// read its width and height, and the bytes themselves go into the ImageElement. Like the
        /// metafile branch of DrawImage, it nests four levels: an outer group with the current
        /// transform, an offset group that translates to the source origin, a clip group clipped to
        /// the destination and scaled by the source/destination ratio, and the image itself.
        /// </summary>
        public void DrawImageBytes(byte[] data, System.Drawing.RectangleF source, System.Drawing.RectangleF destination, System.Drawing.GraphicsUnit unit)
        {
            using (System.Drawing.Image image = Image.FromStream(new MemoryStream(data)))
            {
                // ToDeviceLength converts through the current page unit, so the pixel width and
                // height are read as lengths in that unit.
                System.Drawing.SizeF sourceSize = new System.Drawing.SizeF(ToDeviceLength(image.Width), ToDeviceLength(image.Height));

                System.Drawing.RectangleF desti = new RectangleF(ToDeviceLength(destination.X), ToDeviceLength(destination.Y), ToDeviceLength(destination.Width), ToDeviceLength(destination.Height));

                System.Drawing.RectangleF src = new RectangleF(ToDeviceLength(source.X), ToDeviceLength(source.Y), ToDeviceLength(source.Width), ToDeviceLength(source.Height));

                ImageElement epsFile = new ImageElement(new System.Drawing.PointF(0, 0), sourceSize, data);

                DrawingGroup outerGroup = new DrawingGroup();

                // A clone is stored so that the group holds its own Matrix instance instead of the
                // one that graphicsState returns.
                outerGroup.SetTransform(graphicsState.GetTransform().Clone());
                
                DrawingGroup offsetGroup = new DrawingGroup();

                offsetGroup.SetTransform(new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, src.X, src.Y));
                
                DrawingGroup clipGroup = new DrawingGroup();

                clipGroup.SetClip(ShapeElement4.CreateFromRectangle(desti));
                System.Drawing.Drawing2D.Matrix matrix1 = new System.Drawing.Drawing2D.Matrix();

                // Translate is prepended after Scale, so a point is first shifted by minus the
                // destination origin and then scaled. For example, with src = (0,0,100,50) and
                // desti = (10,20,200,100), both factors are 0.5 and the point (210,120) maps to
                // (100,50).
                matrix1.Scale(src.Width / desti.Width, src.Height / desti.Height);
                
                matrix1.Translate(-desti.X, -desti.Y);
                
                clipGroup.SetTransform(matrix1);

                clipGroup.Add(epsFile);

                offsetGroup.Add(clipGroup);

                outerGroup.Add(offsetGroup);
                
                // Only the outer group is appended to currentGroup, so any clip groups already
                // open still enclose the image.
                currentGroup.Add(outerGroup); 
            }
        }

        /// <summary>
        /// Does nothing for a null image. A metafile is kept as a vector picture and placed with
        /// the same nested offset, clip and scale groups as DrawImageBytes. Any other image is
        /// cropped to the source rectangle, encoded as a new bitmap stream, and placed at destRect.
        /// </summary>
        public override void DrawImage(System.Drawing.Image image, System.Drawing.Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, System.Drawing.GraphicsUnit unit)
        {
            if (image == null)
            {
                return;
            }

            if (image is System.Drawing.Imaging.Metafile)
            {
                // epsDest is built from the src* arguments and serves as the clip and scale
                // reference below. srcRec is built from destRect and supplies the offset and the
                // scale numerator.
                System.Drawing.RectangleF epsDest = new System.Drawing.RectangleF(ToDeviceLength(srcX), ToDeviceLength(srcY), ToDeviceLength(srcWidth), ToDeviceLength(srcHeight));

                System.Drawing.RectangleF srcRec = new RectangleF(ToDeviceLength(destRect.X), ToDeviceLength(destRect.Y), ToDeviceLength(destRect.Width), ToDeviceLength(destRect.Height));

                System.IO.Stream metafile = ImageToStream(image);

                System.Drawing.SizeF picSize = new System.Drawing.SizeF(ToDeviceLength(image.Width), ToDeviceLength(image.Height));

                // ImageToStream leaves the stream positioned after the written data, so it is
                // rewound to let FromStream read from the start.
                metafile.Position = 0;

                // The picture is sized in points from the image's own width and height. The clip
                // group and the matrix then select and scale the visible part.
                ImageElement pic = ImageElement.FromStream(new PointF(0, 0), picSize, metafile);

                metafile.Close();

                DrawingGroup outerGroup = new DrawingGroup();

                outerGroup.SetTransform(graphicsState.GetTransform().Clone());
                
                DrawingGroup offsetGroup = new DrawingGroup();
                
                offsetGroup.SetTransform(new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, srcRec.X, srcRec.Y));

                DrawingGroup clipGroup = new DrawingGroup(); 

                clipGroup.SetClip(ShapeElement4.CreateFromRectangle(epsDest));

                System.Drawing.Drawing2D.Matrix matrix1 = new System.Drawing.Drawing2D.Matrix();
                
                // For example, a 200-wide destRect over a 100-wide source gives an X scale of 2,
                // and both values have been converted through ToDeviceLength.
                matrix1.Scale(srcRec.Width / epsDest.Width,srcRec.Height / epsDest.Height);

                matrix1.Translate(-epsDest.X, -epsDest.Y);
                
                clipGroup.SetTransform(matrix1);

                clipGroup.Add(pic);

                offsetGroup.Add(clipGroup);

                outerGroup.Add(offsetGroup);
                
                currentGroup.Add(outerGroup);
                return;
            }

            // Copies only the source rectangle into a bitmap of srcWidth by srcHeight. For
            // example, srcX = 10, srcY = 5, 50 x 40 yields a 50 x 40 bitmap holding pixels 10..59
            // by 5..44.
            System.IO.Stream stream = RenderBitmapToStream(image, new System.Drawing.RectangleF(0, 0, srcWidth, srcHeight), new System.Drawing.RectangleF(srcX, srcY, srcWidth, srcHeight));

            // The cropped bitmap is placed at destRect's origin with destRect's size, both
            // converted to points, so any scaling comes from the size given to the element.
            ImageElement element = ImageElement.FromStream(new System.Drawing.PointF(ToDeviceLength(destRect.X), ToDeviceLength(destRect.Y)), new System.Drawing.SizeF(ToDeviceLength(destRect.Width), ToDeviceLength(destRect.Height)), stream);
                                                                                                                                
            stream.Close();

            DrawingGroup group = new DrawingGroup(); 
            
            group.SetTransform(graphicsState.GetTransform().Clone());

            group.Add(element);

            currentGroup.Add(group);
        }

		/// <summary>
		/// Fills the interior of the region specified by the region parameter, using the specified Brush object.
		/// </summary>
		/// <param name="brush">Specifies the Brush object.</param>
		/// <param name="region">Specifies the Region object.</param>
        public override void FillRegion(System.Drawing.Brush brush, System.Drawing.Region region)
        {
            // The region becomes a shape with the current transform. A null brush skips the style,
            // but the shape is still added.
            ShapeElement4 shape = PathConverter2.ConvertRegion(region, this);
            shape.SetTransform(graphicsState.GetTransform().Clone());
            if (brush != null)
            {
                shape.SetStyle(ConvertBrush(brush));
            }
            currentGroup.Add(shape);
        }

        /// <summary>
        /// Stores the region in graphicsState and converts it to a clip shape. It then opens a new
        /// group clipped by that shape and makes it currentGroup. Clips therefore accumulate by
        /// nesting, and nothing in this method returns currentGroup to the parent group.
        /// </summary>
        protected override void SetClipRegion(Region clipRegion, System.Drawing.Drawing2D.CombineMode combineMode)
        {
            System.Drawing.Region region = clipRegion;
            graphicsState.SetClip(region);
           
            // Return utilized as a clipping region
            ShapeElement4 shape = PathConverter2.ConvertRegion(region, this);
            shape.SetTransform(graphicsState.GetTransform().Clone());
            
            DrawingGroup group = new DrawingGroup();

            group.SetClip(shape);
            currentGroup.Add(group);
            // The group is added to the old currentGroup before it replaces it, so it stays
            // reachable from rootGroup.
            currentGroup = group;
        }

		/// <summary>
		/// Sets a clipping region for this Graphics and combines it with the current clipping region using the specified CombineMode enumeration.
		/// </summary>
		/// <param name="path">The GraphicsPath to combine.</param>
		/// <param name="combineMode">The CombineMode enumeration to apply to the path.</param>
        public override void SetClipPath(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Drawing2D.CombineMode combineMode)
        {
            // Works like SetClipRegion but starts from a path. The path is stored as a new Region
            // in graphicsState and converted with ConvertPathWithUnits for the clip shape.
            graphicsState.SetClip(new System.Drawing.Region(path));

            // Return utilized as a clipping region
            ShapeElement4 shape = PathConverter2.ConvertPathWithUnits(path, this);
            shape.SetTransform(graphicsState.GetTransform().Clone());
            
            DrawingGroup group = new DrawingGroup();

            group.SetClip(shape);
            currentGroup.Add(group);
            // From here on, every drawing call lands inside this clipped group.
            currentGroup = group;
        }
#endregion

#region Methods (7) 

		/// <summary>
		/// Draws text without a layout box. Passing infinite width and height makes DrawTextCore
		/// use a zero box, so alignment offsets are measured from the point and no clip is applied.
		/// useLayoutHeight chooses between the layout's OffsetY and the first line's Shift for
		/// vertical placement.
		/// </summary>
		public void DrawText(string text, System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.PointF point, bool useLayoutHeight)
        {
            this.DrawTextCore(text, font, brush, point.X, point.Y, float.PositiveInfinity, float.PositiveInfinity, null, useLayoutHeight);
        }

        /// <summary>
        /// Draws text into a layout rectangle and always uses the layout height for vertical
        /// placement.
        /// </summary>
        protected override void DrawStringLayout(string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y, float width, float height, System.Drawing.StringFormat format)
        {
            this.DrawTextCore(text, font, brush, x, y, width, height, format, true);
        }

        /// <summary>
        /// Builds a text layout, works out alignment offsets inside the box, and records nested
        /// groups. The outer group carries the transform, the middle group carries an optional clip
        /// rectangle, and the inner group holds the text translated to its aligned position.
        /// </summary>
        private void DrawTextCore(string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y, float width, float height, StringFormat format, bool useLayoutHeight)
		{
            // This check runs before the brush and font checks, so empty text with a null brush or
            // font returns quietly.
            if (text == null || text.Length == 0)
			{
				// Some operations fail when dealing with null or empty strings
				return;
			}


			if(brush == null)
			{
                throw new ArgumentNullException(StringPool.Lookup(-188055812));
			}

			if(font == null)
			{
                throw new ArgumentNullException(StringPool.Lookup(-188055871));
			}

			// any vertical text is not supported
			if(format != null && (format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
			{
                throw new ArgumentNullException(StringPool.Lookup(-188055862));
			}


           

            // BuildTextLayout fills this context with the alignment taken from the StringFormat,
            // and the offset code below reads it back.
            LayoutContext formater = new LayoutContext();

            TextLineLayout layout = this.BuildTextLayout(formater, text, font, brush, x, y, width, height, format);
            float hei;//the layout height
            float wid;//the layout width
            // Only the width is tested. An infinite width turns both box sides to 0, which also
            // disables the clip further down.
            if (Single.IsPositiveInfinity(width) == true)
            {
               
                wid = 0;
                hei = 0;
            }
            else
            {
                wid = ToDeviceLength(width);
                hei = ToDeviceLength(height);
            }
            // Apply an offset depending on the alignment
            // first try and horizontal layout
            float xoffset = 0;
            float yoffset = 0;
			
			// The vertical offset places the layout's OffsetY inside the box height. For example,
			// with hei = 100 and OffsetY = 30, Center gives 35 and Bottom gives 70. With a zero
			// box, Center gives -15 and so centres the text on y.
			if (formater.GetVerticalAlignment() == Alignment8.Center)
			{
				yoffset = (hei - layout.OffsetY) / 2f;
			}
			else if(formater.GetVerticalAlignment() == Alignment8.Bottom)
			{
				yoffset = hei - layout.OffsetY;
			}
			else if (formater.GetVerticalAlignment() == Alignment8.Top)
			{
				yoffset = 0;
			}

			// The horizontal offset works the same way. For example, with wid = 200 and OffsetX =
			// 80, Center gives 60 and Right gives 120.
			if(formater.GetHorizontalAlignment() == Alignment8.Center)
			{
				xoffset = (wid - layout.OffsetX) / 2f;
			}
			else if(formater.GetHorizontalAlignment() == Alignment8.Right)
			{
				xoffset = wid - layout.OffsetX;
			}
			else if(formater.GetHorizontalAlignment() == Alignment8.Left)
			{
				xoffset = 0;
			}

            // The aligned offsets are added to the converted origin to give the translation of the
            // text group.
            float xoffset1 = ToDeviceLength(x) + xoffset;
            float yoffset1 = ToDeviceLength(y) + yoffset;
			
            DrawingGroup outerGroup = new DrawingGroup();
            
            outerGroup.SetTransform(graphicsState.GetTransform().Clone());

            DrawingGroup textGroup = new DrawingGroup();

            // The layout writes its formatted content into textGroup, which is then moved by the
            // translation below.
            layout.ApplyFormat(textGroup);

            float tmp;
            // With useLayoutHeight, the text drops by the layout's OffsetY. Otherwise it drops by
            // the first line's Shift, or not at all when the layout has no lines. For example,
            // yoffset1 = 20 and Shift = 9 gives 29.
            if (useLayoutHeight)
                tmp = yoffset1 + layout.OffsetY;
            else
            {
                tmp = yoffset1;
                if (layout.Lines.Count > 0)
                {
                    tmp += ((FontMetricsBase)layout.Lines[0]).Shift;
                }
            }


            textGroup.SetTransform(new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, xoffset1, tmp));

            DrawingGroup clipGroup = new DrawingGroup();

            // Clipping needs a real, positive box, and it is skipped when the format sets NoClip.
            // A null format clips.
            if (wid > 0 && hei > 0)
            {
                // Clip the text if they require it
                if (format == null || (format.FormatFlags & StringFormatFlags.NoClip) == 0)
                {
                    // The clip rectangle uses the unaligned x and y with the box size, so text
                    // aligned outside the box is cut off.
                    clipGroup.SetClip(new ShapeElement4(new RectangleF(ToDeviceLength(x), ToDeviceLength(y), wid, hei)));
                }
            }

			clipGroup.Add(textGroup);

            outerGroup.Add(clipGroup);

            currentGroup.Add(outerGroup);
        }

        /// <summary>
        /// Builds a single run of text with a FontSpec derived from the GDI+ font and brush. It
        /// chooses a substitute family when the font lacks glyphs and sets wrap, line limit and
        /// alignment on the context from the StringFormat. CreateTrendSeries then lays the text out
        /// for the given width and height.
        /// </summary>
        internal TextLineLayout BuildTextLayout(LayoutContext context, string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y, float width, float height, System.Drawing.StringFormat format)
        {
            FontSpec fontSpec = new FontSpec((Workbook3)null, (object)null, true);
            string fontName = font.Name;
			
            // Lookup order when glyphs are missing: the render context's substitute first, then a
            // catalog font that covers the text. If neither is found, the original name is kept.
            if (!(FontCatalog2.GetInstance().ContainsGlyphs(fontName, font.Style, text)))
            {
                string substitute = renderContext.FindSubstituteFont(fontName, font.Style, text);

                if (substitute == null)
                {
                    TextMeasurer4 fallback = FontCatalog2.GetInstance().FindFontFor(font.Style, text);
                    if (fallback != null)
                    {
                        fontName = fallback.FamilyName();
                    }
                }
                else
                {
                    fontName = substitute;
                }

                // The warning is recorded whenever glyphs are missing, including when no
                // substitute family was found.
                if (deviceSettings != null)
                {
                    deviceSettings.AddWarning(new ErrorRecord(ErrorKind2.FontSubstitution, FontDescriptorInfo.Format(font)));
                }
            }
			// The whole string goes into one run, so every character shares one FontSpec.
			ArrayList runs = new ArrayList();
			TextRun2 run = new TextRun2();
			runs.Add(run);
			String runText = text;

			runText = runText.Replace(StringPool.Lookup(-188055874), StringPool.Lookup(-187721542));
			run.Text = FontDescriptorInfo.Format(runText);

            fontSpec.SetFamily(fontName, true, LinkTarget.None);

            fontSpec.SetSize(FontSize(font));
            
			// Non-solid brushes render as black. For a solid brush, the colour is rebuilt from its
			// ARGB value and alpha becomes transparency, so A = 255 gives 0 and A = 128 gives
			// about 0.498.
			if (!(brush is System.Drawing.SolidBrush))
			{
                fontSpec.SetColor(System.Drawing.Color.Black);
			}
			else
			{
				Color color = ((System.Drawing.SolidBrush)brush).Color;

                fontSpec.SetColor(System.Drawing.Color.FromArgb(color.ToArgb()));

                fontSpec.SetTransparency(1 - color.A / 255.0);
			}

            // Each FontStyle flag is tested on its own, so bold, italic, underline and strikeout
            // can combine.
            if ((font.Style & System.Drawing.FontStyle.Bold) != 0)
                fontSpec.SetBold(true);

            if ((font.Style & System.Drawing.FontStyle.Italic) != 0)
                fontSpec.SetItalic(true);

            if ((font.Style & System.Drawing.FontStyle.Underline) != 0)
                fontSpec.SetUnderline(TextAlignment.Single);

            if ((font.Style & System.Drawing.FontStyle.Strikeout) != 0)
            {
                fontSpec.SetStrikeout(true);

                fontSpec.SetStrikeStyle(BrushStyle.Solid);
            }
            
            run.Font = fontSpec;
			
            // Words are split before the runs are handed to the context further down.
            TextLayoutBase.SplitWords(runs, false);

            context.SetFormat(new CellFormat7());

            // Wrapping needs a non-null format without NoWrap, so a null format never wraps.
            // LineLimit is on only when that flag is set.
            context.GetFormat().SetWrapText(format != null && (format.FormatFlags & System.Drawing.StringFormatFlags.NoWrap) == 0); 

            context.LineLimit = format != null && (format.FormatFlags & System.Drawing.StringFormatFlags.LineLimit) != 0;

            // Right-to-left swaps Near and Far. Far maps to Left and Near maps to Right, while
            // Center is unchanged. A null format gives Left and Top.
            bool rightToLeft = format != null && (format.FormatFlags & System.Drawing.StringFormatFlags.DirectionRightToLeft) != 0;

            if (format != null)
            {
                if (format.Alignment == System.Drawing.StringAlignment.Center)
                    context.SetHorizontalAlignment(Alignment8.Center);
                else if (format.Alignment == System.Drawing.StringAlignment.Far)
                {
                    if (rightToLeft)
                        context.SetHorizontalAlignment(Alignment8.Left);
                    else
                        context.SetHorizontalAlignment(Alignment8.Right);
                }
                else if (format.Alignment == System.Drawing.StringAlignment.Near)
                {
                    if (rightToLeft)
                        context.SetHorizontalAlignment(Alignment8.Right);
                    else
                        context.SetHorizontalAlignment(Alignment8.Left);
                }
                if (format.LineAlignment == System.Drawing.StringAlignment.Center)
                    context.SetVerticalAlignment(Alignment8.Center);
                else if (format.LineAlignment == System.Drawing.StringAlignment.Far)
                    context.SetVerticalAlignment(Alignment8.Bottom);
                else if (format.LineAlignment == System.Drawing.StringAlignment.Near)
                    context.SetVerticalAlignment(Alignment8.Top);
            }
            else
            {
                context.SetHorizontalAlignment(Alignment8.Left);
                context.SetVerticalAlignment(Alignment8.Top);
            }
            
            context.SetRuns(runs);
            
            context.SetBound(false);

            // Both factors are 1 and are passed along with a scale argument of 1f.
            double[] factors = { 1, 1 }; 

            return SeriesFactory.CreateTrendSeries(context, width, height, 1f, factors);
        }

        /// <summary>
        /// Returns the font size in points multiplied by scaleFactor. Point sizes pass through, and
        /// Pixel, Display and World sizes are converted at DpiX. Inch, Millimeter and Document
        /// fonts throw NotSupportedException. For example, a 12 pt font with scaleFactor 2 gives
        /// 24.
        /// </summary>
        private float FontSize(System.Drawing.Font font)
        {
            float size = 10;

            if (font.Unit == System.Drawing.GraphicsUnit.Point) 
            {
                size = font.Size;
            }
            else if ((font.Unit == System.Drawing.GraphicsUnit.Pixel) || (font.Unit == System.Drawing.GraphicsUnit.Display) || (font.Unit == System.Drawing.GraphicsUnit.World))
            {
                size = (float)UnitConverter2.PixelToPoint(font.Size, DpiX());
            }
            else
                // Not supported yet
                throw new System.NotSupportedException();

            return size * scaleFactor;
        }

        /// <summary>
        /// Records an image stretched into the given rectangle. Metafiles and MemoryBmp images go
        /// through ImageToStream. Other images are saved in their own raw format, and ImageToStream
        /// is used instead if that save throws. The stream is disposed once the element has been
        /// created.
        /// </summary>
        protected override void DrawImageRect(float x, float y, float width, float height, System.Drawing.Image image)
        {
            if (image == null) 
            {
                return;
            }

            System.IO.Stream imageStream = null;
			if(image is System.Drawing.Imaging.Metafile)
			{	
				imageStream = ImageToStream(image);
			}
            else if (System.Drawing.Imaging.ImageFormat.MemoryBmp.Equals(image.RawFormat) == true) //only memorybmp can't be system.save
            {
                imageStream = ImageToStream(image);
            }
			else
			{
				try
				{
					MemoryStream stream = new MemoryStream();
					imageStream = stream;
					image.Save(imageStream, image.RawFormat);
				}
				catch
				{
					// Any exception from Save lands here, and the partly written MemoryStream is
					// replaced by a freshly rendered stream.
					imageStream = ImageToStream(image);
				}
			}

            ImageElement psFile = ImageElement.FromStream(new System.Drawing.PointF(ToDeviceLength(x), ToDeviceLength(y)), new System.Drawing.SizeF(ToDeviceLength(width), ToDeviceLength(height)), imageStream);
            
            imageStream.Dispose();

            DrawingGroup group = new DrawingGroup();

            group.SetTransform(graphicsState.GetTransform().Clone());

            group.Add(psFile);

            currentGroup.Add(group); 
        }
        
        /// <summary>
        /// 调用此方法显示文本
        /// </summary>
        private void DrawSimpleText(string text, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y)
		{
            // Places a single TextElement with no layout, wrapping or clipping. Solid brushes give
            // their colour and all other brushes give black.
            TextElement textPath = new TextElement();

            textPath.SetTransform(graphicsState.GetTransform().Clone());

            textPath.SetText(text);

            textPath.SetFont(FontHandle.Create(font.Name, FontSize(font), font.Style));

            if (brush is System.Drawing.SolidBrush)
            {
                System.Drawing.Color color = ((System.Drawing.SolidBrush)brush).Color;
                textPath.SetColor(System.Drawing.Color.FromArgb(color.ToArgb()));
            }
            else
                textPath.SetColor(System.Drawing.Color.Black);

            // The baseline sits at y plus the ascent plus half the gap between line height and em
            // height. For example, with ascent 9, line height 14 and em height 12, the text is
            // placed at y + 10.
            textPath.SetPosition(new System.Drawing.PointF(ToDeviceLength(x), ToDeviceLength(y) + (textPath.GetFont().GetAscent() + (textPath.GetFont().GetLineHeight() - textPath.GetFont().GetEmHeight()) / 2f)));

            currentGroup.Add(textPath);
        }
#endregion

#region Methods (6) 

        /// <summary>
        /// Converts a value in the page unit to that of device unit.
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <param name="dpi">The resolution used for pixel based units.</param>
        /// <returns></returns>
        internal override float ConvertUnitLength(float value, float dpi)
        {
            // Converts a page-unit length to points. dpi is used only for World, Display and
            // Pixel. Document units are 1/300 inch, so 300 becomes 72. Any other unit leaves the
            // switch and throws NotSupportedException with the unit name appended.
            System.Drawing.GraphicsUnit pageUnit = PageUnit();
            switch (pageUnit)
            {
                default:
                    // Not supported yet
                    break;

                case System.Drawing.GraphicsUnit.World:
                case System.Drawing.GraphicsUnit.Display:
                case System.Drawing.GraphicsUnit.Pixel:
                    return (float)UnitConverter2.PixelToPoint(value, dpi);

                case System.Drawing.GraphicsUnit.Point:
                    return value;

                case System.Drawing.GraphicsUnit.Inch:
                    return (float)UnitConverter2.InchToPoint(value);

                case System.Drawing.GraphicsUnit.Document:
                    // Documents are 1/300 of an inch
                    return value * 72f / 300f;

                case System.Drawing.GraphicsUnit.Millimeter:
                    return (float)UnitConverter2.MillimeterToPoint(value);
            }

            string message = StringPool.Lookup(-188055935);
            throw new System.NotSupportedException(message + PageUnit().ToString());
        }

		internal override float ConvertDistance(float value, float dpi)
		{
			// Goes the other way, from points to pixels at dpi.
			return (float)UnitConverter2.PointToPixel(value, dpi);
		}

		internal override float ToDeviceLength(float value)
		{
			// Always uses DpiX, even for vertical lengths. This is not the inverse of
			// ToLogicalLength unless the page unit is pixel-based.
			return this.ConvertUnitLength(value, DpiX());
		}
		
		internal override float ToLogicalLength(float value)
		{
			return this.ConvertDistance(value, DpiX());
		}

        #region RenderingDeviceSupportClass

        /// <summary>
        /// When an observer is attached, the transform is first scaled by the ratio of screen DPI
        /// to a 1x1 bitmap's resolution and applied, and then the observer runs. The method returns
        /// rootGroup and clears both group references, so only the first call gets the recording.
        /// </summary>
        public override DrawingGroup FinishRecording()
        {
            if (changeObserver != null)
            {
                System.Drawing.Bitmap bitmap = new Bitmap(1, 1);

                int dpi = UnitConverter3.GetScreenDpi();

                float xfator = 1;
                float yfator = 1;
                if (!(DateConverter3.HasNoResolution(bitmap)))
                {
                    // For example, a 120 dpi screen and a 96 dpi bitmap give a factor of 1.25 on
                    // each axis. A bitmap without resolution keeps the factor at 1.
                    xfator = dpi / bitmap.HorizontalResolution;
                    yfator = dpi / bitmap.VerticalResolution;
                }
                
                ScaleTransform(xfator, yfator);

                bitmap.Dispose();
                
                // The scaled transform is applied before Execute, so the observer runs after the
                // transform is in place.
                ApplyTransform(graphicsState.GetTransform());
            	
                changeObserver.Execute();
            }

            // Allocate our Rendering Document object
            DrawingGroup returnValue = rootGroup;

            // Clean up the variables
            currentGroup = null;

            rootGroup = null;
            
            return returnValue;
        }
        #endregion

        #region RenderingGraphicsClass

        /// <summary>
        /// Wraps the finished recording in a block sized in points. The width uses DpiX and the
        /// height uses DpiY. Calling it consumes the recording.
        /// </summary>
        private SizedBlock CreatePicture()
        {
            float width = (float)UnitConverter2.PixelToPoint(imageWidth, DpiX());
            
            float height = (float)UnitConverter2.PixelToPoint(imageHeight, DpiY());

            SizedBlock picture = new SizedBlock(new System.Drawing.SizeF(width, height));
            
            picture.Add(FinishRecording());
            
            return picture;
        }

        /// <summary>
        /// Only Emf takes the metafile path. Every other format, including Wmf, goes through
        /// SaveRaster.
        /// </summary>
        public override void SaveOutput()
        {
            if (imageFormat.Equals(ImageFormat.Emf))
            {
                SaveEmf();
            }
            else
            {
                this.SaveRaster();
            }
        }

        /// <summary>
        /// Renders the recording to a bitmap and encodes it. JPEG uses the quality setting, TIFF
        /// uses BaseEncoder, and any other format uses Bitmap.Save with imageFormat.
        /// </summary>
        private void SaveRaster()
        {
            System.Drawing.Bitmap bitmap = RenderBitmap();

            if (imageFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                this.SaveJpeg(bitmap, outputStream);
                
                bitmap.Dispose();
            }
            else if (imageFormat.Equals(ImageFormat.Tiff))
            {
                this.SaveTiff(bitmap, outputStream);
            }
            else
            {
                bitmap.Save(outputStream, imageFormat);
                
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// imageAttributes must be non-null here. The quality must be between 0 and 100 inclusive,
        /// and anything else throws ArgumentOutOfRangeException before encoding starts.
        /// </summary>
        private void SaveJpeg(System.Drawing.Bitmap bitmap, System.IO.Stream stream)
        {
            RenderOptions5 options = imageAttributes;

            if (options.GetQuality() < 0 || options.GetQuality() > 100)
            {
                throw new ArgumentOutOfRangeException(StringPool.Lookup(-188059294));
            }

            System.Drawing.Imaging.EncoderParameter qualityParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)options.GetQuality());

            // The codec is looked up by MIME type through GetEncoder, which returns null when
            // nothing matches.
            System.Drawing.Imaging.ImageCodecInfo codec = this.GetEncoder(StringPool.Lookup(-187701281));

            System.Drawing.Imaging.EncoderParameters parameters = new System.Drawing.Imaging.EncoderParameters(1);

            parameters.Param[0] = qualityParameter;
            
            bitmap.Save(stream, codec, parameters);
        }
        
        private void SaveTiff(System.Drawing.Bitmap bitmap, System.IO.Stream stream)
        {
            // The encoder writes the bitmap to the stream with the options and is disposed right
            // after the single write.
            BaseEncoder encoder = BaseEncoder.Create(this.imageAttributes, 0, false, stream);
            encoder.WriteBitmap(bitmap);
            encoder.Dispose();
        }

        /// <summary>
        /// Gets Codec
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        private System.Drawing.Imaging.ImageCodecInfo GetEncoder(string mimeType)
        {
            // A linear scan with exact, case-sensitive string equality. It returns the first
            // matching codec, or null when none matches.
            System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

            for (int i = 0; i < (int)encoders.Length; i++)
            {
                if (encoders[i].MimeType == mimeType)
                {
                    return encoders[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Writes an EMF-only metafile to outputStream, with a frame of imageWidth by imageHeight
        /// pixels. The reference device context comes from a 1x1 bitmap set to the given
        /// resolution. Exceptions are logged and swallowed, so the caller gets no exception and the
        /// stream may be left incomplete.
        /// </summary>
        private void SaveEmf()
        {
            System.Drawing.Bitmap bitmap = null;
            System.Drawing.Graphics graphics = null;
            System.IntPtr nativeHdc = System.IntPtr.Zero;
            System.Drawing.Imaging.Metafile metafile = null;
            System.Drawing.Graphics graphics2 = null;
            try
            {
                bitmap = new System.Drawing.Bitmap(1, 1);
                // The metafile constructor reads device metrics from this HDC, so the resolution
                // is set before GetHdc is called.
                bitmap.SetResolution(resolution, resolution);
                graphics = System.Drawing.Graphics.FromImage(bitmap);
                nativeHdc = graphics.GetHdc();
                metafile = new System.Drawing.Imaging.Metafile(outputStream, nativeHdc,
                    new System.Drawing.RectangleF(0, 0, imageWidth, imageHeight),
                    System.Drawing.Imaging.MetafileFrameUnit.Pixel, System.Drawing.Imaging.EmfType.EmfOnly);

                graphics2 = System.Drawing.Graphics.FromImage(metafile);

                // Draws the recorded picture into the metafile's Graphics, which consumes the
                // recording.
                SizedBlock picture = this.CreatePicture();

                ContainerShape vectorGraphics = new ContainerShape(this.renderContext);
                
                vectorGraphics.BeginWithGraphics((IDrawable)picture, graphics2);
                vectorGraphics.VisitBegin();
            }
            catch (Exception exceptionImageTooBig)
            {
                // The exception is logged and not rethrown.
                ErrorLogger.Log(exceptionImageTooBig);
            }
            finally
            {
                // Clean up the units
                if (graphics2 != null)
                    graphics2.Dispose();

                // The metafile Graphics and the metafile are disposed first, while the reference
                // HDC is still held.
                if (metafile != null)
                    metafile.Dispose();

                if (graphics != null)
                {
                    // ReleaseHdc pairs with GetHdc and runs before the Graphics that issued the
                    // HDC is disposed.
                    if (nativeHdc != System.IntPtr.Zero)
                        graphics.ReleaseHdc(nativeHdc);
                    graphics.Dispose();
                }

                if (bitmap != null)
                    bitmap.Dispose();
            }
        }

        /// <summary>
        /// Turns an image into a stream positioned after its data. A metafile is first re-recorded
        /// as EMF+ dual, and any exception in that step falls back to the bitmap path. Bitmaps
        /// become PNG, or JPEG when the source is JPEG.
        /// </summary>
        internal static Stream ImageToStream(System.Drawing.Image image)
        {
            if (image is System.Drawing.Imaging.Metafile)
            {
                try
                {
                    // Return w.m.f stream - Some image (special w.m.f e.g. series of arc data) could not be plotted using generic code.
                    return RenderMetafileToStream(image, new System.Drawing.RectangleF(0, 0, image.Width, image.Height), System.Drawing.RectangleF.Empty);
                }
                catch
                {
                }
            }

            // Return png stream - assume it is a bitmap image
            return RenderBitmapToStream(image, new System.Drawing.RectangleF(0, 0, image.Width, image.Height), System.Drawing.RectangleF.Empty);
        }

        /// <summary>
        /// Re-records the image into a new in-memory EMF+ dual metafile whose frame is the
        /// destination rectangle. An empty source draws the whole image, and a non-empty one draws
        /// that pixel rectangle. The header's DPI is then set to the system DPI. The caller owns
        /// the returned stream.
        /// </summary>
        internal static Stream RenderMetafileToStream(System.Drawing.Image image, System.Drawing.RectangleF destination, System.Drawing.RectangleF source)
        {
            System.Drawing.Bitmap bitmap = null;
            System.Drawing.Graphics graphics = null;
            System.IntPtr hdc = System.IntPtr.Zero;
            System.Drawing.Imaging.Metafile metafile = null;

            try
            {
                bitmap = new System.Drawing.Bitmap(1, 1);

                graphics = System.Drawing.Graphics.FromImage(bitmap);

                hdc = graphics.GetHdc();

                MemoryStream stream = new MemoryStream();

                metafile = new System.Drawing.Imaging.Metafile(stream, hdc, destination, System.Drawing.Imaging.MetafileFrameUnit.Pixel, System.Drawing.Imaging.EmfType.EmfPlusDual);

                System.Drawing.Graphics metafileGraphics = System.Drawing.Graphics.FromImage(metafile);

                if (source.IsEmpty)
                {
                    metafileGraphics.DrawImage(image, destination);
                }
                else
                {
                    metafileGraphics.DrawImage(image, destination, source, System.Drawing.GraphicsUnit.Pixel);
                }

                // Disposing the metafile's Graphics ends recording, so this must happen before
                // FixDpiHeader edits the stream.
                metafileGraphics.Dispose();

                float dpi = (float)DateConverter3.GetSystemDpi();

                MetafileRenderer.FixDpiHeader(stream, (int)destination.Width, (int)destination.Height, dpi, dpi);

                return stream;
            }
            finally
            {
                // Clean up units

                if (metafile != null)
                    metafile.Dispose();

                if (graphics != null)
                {
                    if (hdc != System.IntPtr.Zero)
                        graphics.ReleaseHdc(hdc);
                    graphics.Dispose();
                }

                if (bitmap != null)
                    bitmap.Dispose();
            }
        }

        /// <summary>
        /// Draws the image into a new bitmap of the destination size, truncated to whole pixels, so
        /// 100.7 becomes 100. The source's resolution is copied when it has one. JPEG sources get a
        /// white background and are re-encoded as JPEG, and all others are saved as PNG, which
        /// keeps alpha. The returned MemoryStream is positioned after the saved data.
        /// </summary>
        internal static Stream RenderBitmapToStream(System.Drawing.Image image, System.Drawing.RectangleF destination, System.Drawing.RectangleF source)
        {
            System.IO.MemoryStream stream = new MemoryStream();
            System.Drawing.Bitmap bitmap = new Bitmap((int)destination.Width, (int)destination.Height);
			if(!(DateConverter3.HasNoResolution(image)))
			{
				bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			}

			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
				{
					// A new Bitmap starts transparent and JPEG has no alpha, so the background is
					// filled white first.
					graphics.Clear(System.Drawing.Color.White);
				}

				if (source.IsEmpty)
				{
					graphics.DrawImage(image, destination);
				}
				else
				{
					graphics.DrawImage(image, destination, source, System.Drawing.GraphicsUnit.Pixel);
				}
			}

			if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
			{
				bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			else
			{
				bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			}
            
            bitmap.Dispose();
            
            return stream;
        }
        #endregion
#endregion
        /// <param name="mode"></param>
        /// <param name="force">是否强制消锯齿</param>
        public override void SetAntiAliasing(System.Drawing.Drawing2D.SmoothingMode mode, bool force)
        {
            // An unforced request applies only when the options do not fix a smoothing mode, so a
            // mode from the options wins. imageAttributes must be non-null here.
            if (force || !base.imageAttributes.UseSmoothingMode)
                SetSmoothingMode(mode);
        }

        public override void SetTextAntiAliasing(System.Drawing.Text.TextRenderingHint hint, bool force)
        {
            // Follows the same rule for the text rendering hint, so a hint fixed in the options
            // wins over unforced requests.
            if (force || !base.imageAttributes.UseTextRenderingHint )
                SetTextRenderingHint(hint);
        }

        /// <summary>
        /// Gets a value specifying the rendering quality of this Graphics.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override System.Drawing.Drawing2D.SmoothingMode GetSmoothingMode()
        {
            SmoothingMode smode = base.GetSmoothingMode();
            return smode;
        }

        /// <summary>
        /// Gets or sets the filter Smoothing Mode of the current instance of Graphics.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override void SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode mode)
        {
            // The mode is stored in the base state and also on the group that is open now.
            // currentGroup must therefore be non-null, which holds only before FinishRecording.
            base.SetSmoothingMode(mode);

            currentGroup.SetRenderingQuality(mode);
        }

        /// <summary>
        /// Gets a value specifying the filter text rendering mode associated with this filter drawings environment.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override System.Drawing.Text.TextRenderingHint GetTextRenderingHint()
        {
            TextRenderingHint mode = base.GetTextRenderingHint();
            return mode;
        }

        /// <summary>
        /// Gets or sets the filter text rendering mode associated with this filter drawings environment.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override void SetTextRenderingHint(System.Drawing.Text.TextRenderingHint hint)
        {
            // The hint goes to the base state and to the group that is open now, with the same
            // requirement that recording has not finished.
            base.SetTextRenderingHint(hint);

            currentGroup.SetRenderingQuality(hint);
        }
	}
}
