using System.ComponentModel;

namespace PDFConvert.Common.Enums
{
    /// <summary>
    /// One member per converter tile (its Tag), then the names the channel's non-member switch, the
    /// file list and the file-type guide use. A name that means the same converter as a tile is an
    /// alias of it, so the tile reaches the code written for that name.
    /// </summary>
    public enum ConvertFormat
    {
        [Description("PDF转Word")] PDF2Word,
        [Description("PDF转Excel")] PDF2Excel,
        [Description("PDF转PPT")] PDF2PPT,
        [Description("PDF转图片")] PDF2Image,
        [Description("PDF转Txt")] PDFToText,
        [Description("PDF转Html")] PDF2Html,
        [Description("图片转PDF")] ImageToPDF,
        [Description("Word转PDF")] WordToPDF,
        [Description("Excel转PDF")] ExcelToPDF,
        [Description("PPT转PDF")] PPTToPDF,
        [Description("PDF合并")] PDFMerge,
        [Description("PDF分割")] PDFCut,
        [Description("PDF加密")] PDFSecurity,
        [Description("PDF解密")] PDFDecode,
        [Description("PDF压缩")] PDFSizeReduction,
        [Description("PDF提取图片")] PDFImgSave,
        [Description("PDF提取页面")] PDFFile,
        [Description("PDF加水印")] PDFFlag,
        [Description("Word转Excel")] WordToExcel2007,
        [Description("Word转PPT")] WordToPPT2007,
        [Description("Word转Html")] Word2Html,
        [Description("Excel转Word")] ExcelToWord2007,
        [Description("PPT转Word")] PPTToWord2007,
        [Description("Word转图片")] WordToImg,
        [Description("Word转Txt")] ExportWordToTxt,
        [Description("Excel/PPT转图片")] ExcelToImage,
        [Description("Excel/PPT转Txt")] ExportOtherToTxt,
        [Description("Excel/PPT转Html")] Other2Html,
        [Description("Excel转PPT")] ExcelToPPT2007,
        [Description("PPT转Excel")] PPTToExcel2007,

        [Description("PDF转Word")] PDFtoWord = PDF2Word,
        [Description("PDF转Excel")] PDFToExcel = PDF2Excel,
        [Description("PDF转图片")] PdfToImage = PDF2Image,
        [Description("PDF转Html")] PdfToHtmlConvert = PDF2Html,
        [Description("图片转PDF")] Img2Pdf = ImageToPDF,
        [Description("图片转PDF")] ImageMergeToPDF = ImageToPDF,
        [Description("Word转PDF")] ConvertWordToPDF = WordToPDF,
        [Description("Excel转PDF")] ConvertExcelToPDF = ExcelToPDF,
        [Description("PPT转PDF")] PPtToPdf = PPTToPDF,
        [Description("PDF合并")] PdfMergeToPdf = PDFMerge,
        [Description("PDF分割")] PdfSplit = PDFCut,
        [Description("PDF加密")] PasswordInfo = PDFSecurity,
        [Description("PDF提取图片")] ExtractImage2Pdf = PDFImgSave,
        [Description("PDF加水印")] WatermarkInfo = PDFFlag,
        [Description("PDF加水印")] AddWatermark = PDFFlag,

        // Named by the code, with no tile of their own.
        [Description("转Word")] ConvertToWord2007 = 100,
        [Description("转PPT")] ConvertToPPT2007,
        [Description("转Excel")] ConvertToExcel2007,
        [Description("图片转换")] ImgConvert,
        [Description("OCR文字识别")] Ocr,
        [Description("压缩")] CommonCompress,
        [Description("转图片")] Common2Png,
        [Description("PDF转Office")] PdfToOffice,
        [Description("PDF转Swf")] PdfToSwfConvert,
        [Description("水印合并")] AddWatermarkMerged,
        [Description("其它转PDF")] OtherToPdf64,
        [Description("图片转PDF")] ImageToPdf64,
        [Description("PDF转JPG")] PdfToImage_JPG_64,
        [Description("PDF转TIFF")] PdfToImage_TIFF_64,
        [Description("PDF转JPG序列")] PdfToImage_JPG_64_Sequence,
        [Description("Word转PDF")] WordToPDF64,
        [Description("Excel转PDF")] ExcelToPDF64,
        [Description("PPT转PDF")] PPTToPDF64,
        [Description("Txt转PDF")] TxtToPDF64,
        [Description("PDF合并")] MergePDF64
    }

    public enum StatusType
    {
        None,
        Wait,
        Convert,
        Converting,
        Success,
        Done,
        Error,
        Cancel,
        Stop,
        Remove,
        Empty,
        NotPDFPage
    }

    public enum PaymentRequestEnum
    {
        [Description("未指定")] NoAssign,
        [Description("启动会员邀请")] InvitationStartUp,
        [Description("非会员导出")] NonmemberAchieve,
        [Description("导出需付费")] FailedNeedToPay,
        [Description("无需付费")] NotNeed
    }

    public enum ConvertPattern
    {
        /// <summary>PDF to Word keeping the layout.</summary>
        ZiDingYiMoShi,
        /// <summary>PDF to Word easy to edit.</summary>
        DuoCengEditMode,
        /// <summary>Split every N pages (N in PageRangeSave), from the settings panel.</summary>
        ByPageOut,
        /// <summary>Split by the ranges in PageRangeSave, from the settings panel.</summary>
        Appoint,
        /// <summary>Split every N pages, from the page dialog.</summary>
        Every,
        /// <summary>Split by the ranges in PageRangeSave, from the page dialog.</summary>
        Customize
    }

    public enum WatermarkSettingsFlip
    {
        None,
        Horizontal,
        Vertical
    }

    public enum WatermarkSettingsLocation
    {
        Center,
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom
    }

    public enum WaterSettingsType
    {
        Text,
        Image
    }

    public enum PicFormat
    {
        JPEG,
        PNG
    }

    public enum ImagesQuality
    {
        [Description("原图")] Original,
        [Description("压缩")] Compress
    }

    public enum PageExtractionOutputMethod
    {
        [Description("提取为一个文件")] OneFile,
        [Description("每页一个文件")] EachPage
    }
}
