using System;
using System.Drawing;
using System.Drawing.Drawing2D;


/// <summary>
/// Computes the device bounds of a text record, including alignment, leading-space trim and
/// rotation.
/// </summary>
internal sealed class TextPainter : FactoryBase2
{
    /// <summary>
    /// Computes the bounds of the string at the specified position
    /// </summary>
    /// <param name="graphics">Graphics object</param>
    /// <param name="dataWriter">DataWriter object</param>
    /// <param name="Step">Step</param>
    internal override RenderResult Draw(ParentState Step, System.Drawing.Graphics graphics,
        MetafileDeviceContext dataWriter)
    {
        EntryRecord2 vtStep = (EntryRecord2)Step;

        // Without a selected font there is nothing to measure, so an empty result is returned.
        if (dataWriter.GetFont() == null)
            return RenderResult.iqw();

        System.Drawing.Font font;
        Font2 typeface;
        string strg;
        RectangleF bounds;
        Matrix mat;

        float x = vtStep.Version();
        float y = vtStep.Size();

        PointF refPoint = new PointF(x, y);

        // Kind gives the character count to use, so it must not exceed the Name length.
        strg = vtStep.Name().Substring(0, vtStep.Kind());

        font = dataWriter.GetFont().d(true);
        typeface = dataWriter.GetFont().kvz();

        //Calculate correct reference point for all text alignment flags
        System.Drawing.Drawing2D.GraphicsState graphicsState = graphics.Save();
        bounds = TextPainter.LayoutText(refPoint, strg, typeface, font, dataWriter);

        //Handle the case of space at the begining of the text
        float spaceOffset = 0;
        // An empty string has no first character, so the offset stays zero.
        if (strg.Length > 0)
            spaceOffset = typeface.d(typeface.mhu().v((int)strg[0]).t(), font.Size)
                * pU0.d(dataWriter);
        // Only a negative first-glyph bearing is kept; it widens the box to the left.
        if (spaceOffset > 0) spaceOffset = 0;

        //Create the boundary and cut the space at the begining of the text
        RectangleF boundRect = new RectangleF(bounds.X + spaceOffset, bounds.Y, bounds.Width - spaceOffset,
            bounds.Height);

        if (dataWriter.GetFont().c() != 0)
        {
            mat = new Matrix();
            // Escapement is in tenths of a degree, so 900 rotates by -90 degrees about the
            // reference point.
            mat.RotateAt(-dataWriter.GetFont().c() / 10f, refPoint);

            System.Drawing.Region reg = new System.Drawing.Region(boundRect);
            reg.Transform(mat);
            // Resets the transform so GetBounds reports the rotated region untransformed; the
            // state is restored below.
            graphics.ResetTransform();
            boundRect = reg.GetBounds(graphics);
            reg.Dispose();
            mat.Dispose();
        }

        graphics.Restore(graphicsState);

        return new RenderResult(Rectangle.Round(boundRect));
    }


    /// <summary>
    /// Moves the reference point from the alignment flags to the top-left corner of the text box.
    /// </summary>
    internal static RectangleF LayoutText(PointF refPoint, string t, Font2 font, Font gdiFont, MetafileDeviceContext dataWriter)
    {
        float x = refPoint.X;
        float y = refPoint.Y;
        int iemHeight = font.mhw();
        int ddPointSize = font.mii() + font.mif();
        // Scale from font design units to the GDI font size, e.g. size 12 over 2048 units gives
        // about 0.0059.
        float fontHeight = (float)gdiFont.Size / iemHeight;

        //Vertical alignment            
        if ((dataWriter.GetTextAlignment() & 24) == 24) y -= font.mif() * fontHeight;
        else if ((dataWriter.GetTextAlignment() & 8) == 8) y -= ddPointSize * fontHeight;

        //Horizontal alignment
        float width = CalcWidth(t, font, gdiFont, dataWriter);
        // Flag 6 centres and is tested before 2 because 6 contains bit 2; centring moves x left by
        // half the width.
        if ((dataWriter.GetTextAlignment() & 6) == 6) x -= width / 2;
        else if ((dataWriter.GetTextAlignment() & 2) == 2) x -= width;

        return new RectangleF(x, y, width, font.d(font.mil(), gdiFont.Size));
    }

    /// <summary>
    /// Calculates the length of text with experement factors
    /// </summary>
    /// <param name="t">The string</param>
    /// <param name="font">Font object</param>
    /// <param name="dataWriter">DataWriter object contains colors and font inforamtion</param>
    /// <returns>Length of text with some experement adjusted factors</returns>
    private static float CalcWidth(string t, Font2 font, Font gdiFont, MetafileDeviceContext dataWriter)
    {
        float width = 0;
        float s2 = font.d(t, gdiFont.Size);
        // Adds extra spacing per character only when the value is positive.
        if (dataWriter.GetTextDirection() > 0) s2 += dataWriter.GetTextDirection() * t.Length;
        width += s2 * pU0.d(dataWriter);
        //Count the hieght if it is italy style
        if (Math.Abs(font.mhx()) > 0)
            width += (float)(gdiFont.Size * System.Math.Tan(Math.Abs(font.mhx()) * System.Math.PI / 180.0));
        return width;
    }
}
