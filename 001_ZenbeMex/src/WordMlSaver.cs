using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;

#pragma warning disable 1591

/// <summary>
/// Converts Office Math objects to images with attached math markup when saving to WordML.
/// </summary>
internal sealed class WordMlSaver : MathShapeConverter
{
    internal WordMlSaver(Document document) : base(document, SaveFormat.WordML)
    {
    }

    /// <summary>
    /// The MathML markup of the source object is stored in attribute 780 of the image shape that
    /// replaces it.
    /// </summary>
    protected override void OnMathConverted(OfficeMath mathObject, Shape imageShape)
    {
        imageShape.SetShapeAttr(780, MathMlExporter.ExportOfficeMath(mathObject, true));
    }
}
