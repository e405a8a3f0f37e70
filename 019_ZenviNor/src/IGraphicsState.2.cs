/*
 * Mutable drawing state with depth, stroke and fill flags, font size, brush, line width, pen, dash
 * pattern and scale, plus push, pop and flush operations.
 */
using System.Collections.Generic;

interface IGraphicsState
{
    void SetDepth(int depth);

    bool IsStroked();

    void SetStroked(bool stroked);

    void SetFilled(bool filled);

    int GetFontSize();

    void SetFontSize(int size);

    BitmapMask GetBrush();

    void SetBrush(BitmapMask brush);

    int GetLineWidth();

    void SetLineWidth(int width);

    AlignmentKind3 GetPen();

    void SetPen(AlignmentKind3 pen);

    void SetDashPattern(byte[] pattern);

    void SetScale(float scaleX, float scaleY);

    void PushState();

    void PopState();

    void Flush();

    /// <summary>
    /// Exposes an int-keyed table of BitmapMask values alongside single-index lookup and a lookup
    /// that takes a pen.
    /// </summary>
    System.Collections.Generic.IDictionary<int, BitmapMask> GetColorTable();

    BitmapMask GetColor(int index);

    BitmapMask FindBrush(AlignmentKind3 pen);

    Color5 Transform(Color5 color);
}
