/*
 * Contract of fill and stroke settings built from System.Drawing types. It covers solid fills,
 * two-color and three-color gradients with an angle, bitmaps, brushes, line widths and smoothing
 * flags. Four MeasureText overloads take a GraphicsTarget, font family, style, int size, text, a
 * Point or Rectangle, and a StringFormat, and each returns a bool.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal interface IPaintContext
{
    void Fill(bool smoothText);

    void Fill(Color start, Color end, int angle);

    void Fill(Brush b, Color end, int angle);

    void Stroke(Color start, Color end, int angle);

    void Stroke(Brush b, Color end, int angle);

    void Fill(Color start, Color end, Color middle, int angle, int offset);

    void Fill(Brush b, Color end, Color middle, int angle, int offset);

    void Fill(Bitmap img);

    void Fill(Color c, int width, int transparency);

    void Fill();

    void Stroke(bool smoothShapes);

    void Fill(Color crLine, int width, Point pt);

    bool MeasureText(GraphicsTarget lcid, FontFamily ff, FontStyle fs, int s, string text, Point org, StringFormat sf);

    bool MeasureText(GraphicsTarget lcid, FontFamily ff, FontStyle fs, int s, string text, Rectangle rect, StringFormat sf);

    /// <summary>
    /// The ref overloads also return width and height through their float arguments, so callers
    /// must pass variables that are already assigned.
    /// </summary>
    bool MeasureText(GraphicsTarget lcid, FontFamily ff, FontStyle fs, int s, string text, Point org, StringFormat sf, ref float width, ref float height);

    bool MeasureText(GraphicsTarget lcid, FontFamily ff, FontStyle fs, int s, string text, Rectangle rect, StringFormat sf, ref float width, ref float height);
}
