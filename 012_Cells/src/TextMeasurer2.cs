/// <summary>
/// Estimates the pixel size of a cell's text frame and returns it as a two-element array, width
/// then height. MeasureLines splits the text, measures each piece and counts wrapped lines against
/// the cell width less its side margins. MeasureText measures the whole text with GDI+ or a layout
/// engine and pads the result with the margins. Both read their margins from LegacyTextAlignment,
/// converted from points to pixels. MeasureLines always reports the cell's pixel width, while
/// MeasureText does so only when the text wraps.
/// </summary>
internal struct TextMeasurer2
{
    internal static int[] MeasureLines(CellData quavalior)
    {
        ItemWrapper workbookTitleImageProperties = quavalior.LegacyTextAlignment;
        // The four margins come from the width, height, offset X and offset Y getters, and are
        // used as left, right, top and bottom.
        double leftMargin = PointsToPixels(quavalior, workbookTitleImageProperties.GetWidth());
        double rightMargin = PointsToPixels(quavalior, workbookTitleImageProperties.GetHeight());
        double topMargin = PointsToPixels(quavalior, workbookTitleImageProperties.GetOffsetX());
        double bottomMargin = PointsToPixels(quavalior, workbookTitleImageProperties.GetOffsetY());
        System.Drawing.Size titleSize = new System.Drawing.Size(0, 0);
        StyledText workbookTitle = quavalior.GetTextFrame();
        // Each piece returned by the split is measured as a separate line.
        System.Text.RegularExpressions.Regex wrapSplitPoints = new System.Text.RegularExpressions.Regex(StringPool.Lookup(-187705509));
        string[] arMsg = wrapSplitPoints.Split(workbookTitle.GetText());
        int nMsgCount = arMsg.Length;
        if (nMsgCount <= 0)
        {
            return new int[] { titleSize.Width, titleSize.Height };
        }

        System.Drawing.Size[] msgSize = new System.Drawing.Size[nMsgCount];
        int i;
        int subMsgCount;
        int pointHeight = 0, textWidth = 0;
        for (i = 0; i < nMsgCount; i++)
        {
            msgSize[i] = TextMeasurer4.MeasureString(workbookTitle.GetFont().GetName(), (float)workbookTitle.GetFont().GetSize(), arMsg[i], workbookTitle.GetFont().GetStyle());
            pointHeight = msgSize[i].Height;
            textWidth = msgSize[i].Width;
            // A piece wider than the available width takes several lines: the quotient gives the
            // full lines and a nonzero remainder adds one more. For example, a width of 250 in 100
            // available pixels gives 2 lines plus a remainder of 50, so 3 lines, while a width of
            // 200 gives exactly 2. A piece exactly as wide as the space takes one line.
            if (textWidth > quavalior.GetWidthPixels() - leftMargin - rightMargin)
            {
                subMsgCount = (int)(textWidth / (quavalior.GetWidthPixels() - leftMargin - rightMargin));
                int left = (int)(textWidth % (quavalior.GetWidthPixels() - leftMargin - rightMargin));
                if (subMsgCount > 0 && left > 0)
                {
                    titleSize.Height += pointHeight * (subMsgCount + 1);
                }
                else if (subMsgCount > 0 && left == 0)
                {
                    titleSize.Height += pointHeight * subMsgCount;
                }
            }
            else
            {
                titleSize.Height += pointHeight;
            }
        }

        // pointHeight holds the height of the last piece measured, so half of that height is added
        // on top of the vertical margins.
        titleSize.Height += (int)(topMargin + bottomMargin) + (int)(0.5f * pointHeight);
        titleSize.Width = quavalior.GetWidthPixels();
        return new int[] { titleSize.Width, titleSize.Height };
    }

    internal static int[] MeasureText(CellData quavalior)
    {
        StyledText workbookTitle;
        ItemWrapper workbookTitleImageProperties = quavalior.LegacyTextAlignment;
        // Margins are rounded up to whole pixels here, whereas MeasureLines keeps them fractional.
        int leftMargin = RoundUp(PointsToPixels(quavalior, workbookTitleImageProperties.GetWidth()));
        int rightMargin = RoundUp(PointsToPixels(quavalior, workbookTitleImageProperties.GetHeight()));
        int topMargin = RoundUp(PointsToPixels(quavalior, workbookTitleImageProperties.GetOffsetX()));
        int bottomMargin = RoundUp(PointsToPixels(quavalior, workbookTitleImageProperties.GetOffsetY()));
        int titleWidth = quavalior.GetWidthPixels() - leftMargin - rightMargin, imageWidth, imageHeight;
        System.Drawing.Font titleFont;
        // Without wrapping, the layout width is int.MaxValue, so lines break only at line breaks
        // in the text itself.
        if (!quavalior.GetTextFrame().ExtraState.IsTextWrapped())
        {
            titleWidth = int.MaxValue;
        }

        System.Drawing.SizeF textSize = new System.Drawing.SizeF(0, 0);
        workbookTitle = quavalior.GetTextFrame();
        titleFont = CreateFont(workbookTitle.GetFont());
        if (!workbookTitle.HasRichText())
        {
            // A 1x1 bitmap supplies a Graphics object for MeasureString. GenericTypographic drops
            // the extra padding GDI+ adds by default, and the using blocks dispose all three
            // objects.
            using (System.Drawing.Bitmap tempImage = new System.Drawing.Bitmap(1, 1))
            {
                using (System.Drawing.Graphics gImage = System.Drawing.Graphics.FromImage(tempImage))
                {
                    using (System.Drawing.StringFormat tempStringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
                    {
                        textSize = gImage.MeasureString(workbookTitle.GetText(), titleFont, titleWidth, tempStringFormat);
                    }
                }
            }
        }
        else
        {
            ITextStyleCollection tempTextFormat = new ItemList6();
            ChartImageRenderer2 tempTextBox = new ChartImageRenderer2(null);
            // When CollectStyles returns true, the text is measured like plain text with the base
            // font. Otherwise a TextLayoutEngine3 lays it out using the styles collected in
            // tempTextFormat.
            if (tempTextBox.CollectStyles(workbookTitle.GetRuns(false, false), workbookTitle.GetText(), quavalior.GetAlignment(), tempTextFormat))
            {
                using (System.Drawing.Bitmap tempImage = new System.Drawing.Bitmap(1, 1))
                {
                    using (System.Drawing.Graphics gImage = System.Drawing.Graphics.FromImage(tempImage))
                    {
                        using (System.Drawing.StringFormat tempStringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
                        {
                            textSize = gImage.MeasureString(workbookTitle.GetText(), titleFont, titleWidth, tempStringFormat);
                        }
                    }
                }
            }
            else
            {
                TextAlignmentSettings tempStringFormat = new TextAlignmentSettings();
                tempStringFormat.HorizontalAlignment(System.Drawing.StringAlignment.Near);
                tempStringFormat.VerticalAlignment(System.Drawing.StringAlignment.Near);
                // The layout box is titleWidth wide and 0x7fffffff high, so height is effectively
                // unlimited. Near alignment on both axes keeps the laid-out text at the origin.
                TextLayoutEngine3 renderer = new TextLayoutEngine3(new System.Drawing.RectangleF(0, 0, titleWidth, 0x7fffffff), tempStringFormat, tempTextFormat, titleFont, false, true);
                renderer.styleSource = workbookTitle.GetFont() as FormattedItem;
                int renderMode = ImageFactory.ModeFixed;
                Shape2 oldTextMode = new Shape2(ShapeKind6.GrayText8x8);
                using (System.IO.MemoryStream tempStream = new System.IO.MemoryStream())
                {
                    // The layout needs a canvas, so a 1x1 BMP image is created over a memory
                    // stream, which is disposed once the size has been read.
                    Canvas canvas = ImageFactory.CreateImage(renderMode, 1, 1, System.Drawing.Imaging.ImageFormat.Bmp, null, tempStream, oldTextMode, new FontFallbackResolver());
                    textSize = renderer.Layout(canvas, quavalior.IsHidden).Size;
                }
            }
        }

        titleFont.Dispose();
        imageWidth = quavalior.GetWidthPixels();
        // Only unwrapped text takes its width from the measurement. For example, margins of 5 and
        // 5 with text 100.4 wide give the ceiling of 110.4, which is 111, plus 3 because the
        // margins are nonzero, so 114.
        if (!quavalior.GetTextFrame().ExtraState.IsTextWrapped())
        {
            imageWidth = RoundUp(leftMargin + rightMargin + textSize.Width);
            if (leftMargin + rightMargin != 0)
            {
                imageWidth += 3;
            }
        }

        // Height always comes from the measurement: the margins plus the text height, rounded up,
        // plus 3 when the top or bottom margin is nonzero. For example, zero margins and text 41.2
        // high give 42.
        imageHeight = RoundUp(topMargin + bottomMargin + textSize.Height);
        if (topMargin + bottomMargin != 0)
        {
            imageHeight += 3;
        }

        return new int[] { imageWidth, imageHeight };
    }

    private static System.Drawing.Font CreateFont(FontSpec font)
    {
        System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
        if (font.IsBold())
        {
            style |= System.Drawing.FontStyle.Bold;
        }

        if (font.IsItalic())
        {
            style |= System.Drawing.FontStyle.Italic;
        }

        if (font.IsStrikeout())
        {
            style |= System.Drawing.FontStyle.Strikeout;
        }

        // Any nonzero underline value turns underline on.
        if ((int)font.GetUnderline() != 0)
        {
            style |= System.Drawing.FontStyle.Underline;
        }

        double size = font.GetSize();
        // If building the font fails, the font is built again using the style of the font
        // FontCatalog2 finds for this name and style.
        try
        {
            return new System.Drawing.Font(font.GetName(), (float)size, style);
        }
        catch
        {
            TextMeasurer4 resultFont = FontCatalog2.Instance().FindFont(font.GetName(), style, false);
            return new System.Drawing.Font(font.GetName(), (float)size, resultFont.Style());
        }
    }

    private static double PointsToPixels(CellData quavalior, double len)
    {
        double columnWidth = len;
        // Scales points by dots per inch over 72, the number of points per inch.
        return columnWidth * (UnitConverter3.GetDpi() / 72);
    }

    internal static int RoundUp(double actual)
    {
        double value = actual;
        // Ceiling rounds toward positive infinity, so 12.1 becomes 13 and -0.5 becomes 0.
        return (int)System.Math.Ceiling(value);
    }

    private static void SortByWidthDescending(System.Drawing.Size[] msgSize)
    {
        int nMsgCount = msgSize.Length;
        // Swaps whenever a later size is wider than the current slot, leaving the array sorted in
        // place, widest first, after quadratic comparisons.
        for (int i = 0; i < nMsgCount - 1; i++)
        {
            for (int j = i + 1; j < nMsgCount; j++)
            {
                if (msgSize[j].Width > msgSize[i].Width)
                {
                    System.Drawing.Size tempSize = msgSize[i];
                    msgSize[i] = msgSize[j];
                    msgSize[j] = tempSize;
                }
            }
        }
    }
}
