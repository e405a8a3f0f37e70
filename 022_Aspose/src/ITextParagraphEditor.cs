/*
 * Text paragraph whose paragraph mode is read or set through overloads.
 */
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal interface ITextParagraphEditor : ITextParagraph {
    ParagraphMode ParagraphProperties();
    void ParagraphProperties(ParagraphMode value);
}
