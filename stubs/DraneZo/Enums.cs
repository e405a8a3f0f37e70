// Stand-in for the DraneZo PDF library's enumerations and option classes that the callers name.
namespace DraneZo
{
    public enum Rotation
    {
        None,
        on90,
        on180,
        on270
    }

    public enum SaveFormat
    {
        Pdf,
        Doc,
        DocX,
        Pptx,
        MobiXml
    }

    public enum CryptoAlgorithm
    {
        AESx128,
        AESx256
    }

    /// <summary>
    /// The permission bits of the PDF standard security handler.
    /// </summary>
    [System.Flags]
    public enum Permissions
    {
        PrintDocument = 4,
        ModifyContent = 8,
        ExtractContent = 16,
        ModifyTextAnnotations = 32,
        FillForm = 256,
        ExtractContentWithDisabilities = 512,
        AssembleDocument = 1024,
        PrintingQuality = 2048
    }

    public enum PdfFormat
    {
        v_1_4,
        v_1_5,
        v_1_6,
        v_1_7,
        PDF_A_1A,
        PDF_A_1B,
        PDF_A_2A,
        PDF_A_2B,
        PDF_A_3A,
        PDF_A_3B,
        PDF_X_1A,
        PDF_X_1A_2001
    }

    public enum ConvertErrorAction
    {
        None
    }

    public enum ExplicitDestinationType
    {
        FitH,
        /// <summary>Left, top and zoom (the PDF /XYZ destination).</summary>
        PELVILIA
    }

    /// <summary>
    /// Only Center is named by the callers; 0 means the paragraph flows from the left edge.
    /// </summary>
    public enum HorizontalAlignment
    {
        Center = 1
    }

    /// <summary>
    /// Only Center is named by the callers; 0 means the paragraph flows from the top.
    /// </summary>
    public enum VerticalAlignment
    {
        Center = 1
    }

    public enum ArtifactType
    {
        Watermark
    }

    public abstract class SaveOptions
    {
    }

    /// <summary>
    /// Saves the pages' text as a workbook, one worksheet a page (.xlsx, or .xls by the file's extension).
    /// </summary>
    public class ExcelSaveOptions : SaveOptions
    {
    }

    /// <summary>
    /// Rendering hints; pages are rendered by poppler, which uses the document's own fonts either way.
    /// </summary>
    public class RenderingOptions
    {
        public bool ConvertFontsToUnicodeTTF { get; set; }

        public bool SystemFontsNativeRendering { get; set; }
    }
}
