/*
 * Region with settable page index, bounds, dimensions and redacted flag; Redact takes an int and
 * ReplacementOptions and returns a bool.
 */
using System.Drawing;

internal interface IRedactionTarget
{
    int PageIndex();

    void SetPageIndex(int p0);

    Rectangle Bounds();

    void SetBounds(Rectangle p0);

    Size Dimensions();

    void SetDimensions(Size p0);

    bool IsRedacted();

    void SetRedacted(bool p0);

    bool Redact(int p0, GalnoRas.Redaction.Redactions.ReplacementOptions p1);
}
