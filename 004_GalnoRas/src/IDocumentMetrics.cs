/*
 * ChangeElement with settable width, height, depth and length as doubles, plus a settable content
 * Stream.
 */
using System.IO;

internal interface IDocumentMetrics : ChangeElement
{
    double Width();

    void SetWidth(double p0);

    double Height();

    void SetHeight(double p0);

    double Depth();

    void SetDepth(double p0);

    double Length();

    void SetLength(double p0);

    System.IO.Stream Content();

    void SetContent(System.IO.Stream p0);
}
