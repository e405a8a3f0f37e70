using System;
using PDFConvert.Common.Converters;
using PDFConvert.Common.Enums;

namespace PDFConvert.Common
{
    public static class ConvertFactory
    {
        /// <summary>
        /// The converter behind a tile.
        /// </summary>
        public static AbstractConvert CreateConvert(ConvertFormat format)
        {
            switch (format)
            {
                case ConvertFormat.PDF2Word: return new PdfToWord();
                case ConvertFormat.PDF2Excel: return new PdfToExcel();
                case ConvertFormat.PDF2PPT: return new PdfToPpt();
                case ConvertFormat.PDF2Image: return new PdfToImage();
                case ConvertFormat.PDFToText: return new PdfToTxt();
                case ConvertFormat.PDF2Html: return new PdfToHtml();
                case ConvertFormat.ImageToPDF: return new Img2Pdf();
                case ConvertFormat.WordToPDF: return new WordToPdf();
                case ConvertFormat.ExcelToPDF: return new ExcelToPdf();
                case ConvertFormat.PPTToPDF: return new PptToPdf();
                case ConvertFormat.PDFMerge: return new PdfMerge();
                case ConvertFormat.PDFCut: return new PdfSplit();
                case ConvertFormat.PDFSecurity: return new PdfEncrypt();
                case ConvertFormat.PDFDecode: return new PdfDecrypt();
                case ConvertFormat.PDFSizeReduction: return new PdfCompress();
                case ConvertFormat.PDFImgSave: return new PdfExtractImage();
                case ConvertFormat.PDFFile: return new PdfExtractPage();
                case ConvertFormat.PDFFlag: return new PdfStamp();
                case ConvertFormat.WordToExcel2007: return new WordToExcel();
                case ConvertFormat.WordToPPT2007: return new WordToPpt();
                case ConvertFormat.Word2Html: return new WordToHtml();
                case ConvertFormat.ExcelToWord2007: return new ExcelToWord();
                case ConvertFormat.PPTToWord2007: return new PptToWord();
                case ConvertFormat.WordToImg: return new WordToImage();
                case ConvertFormat.ExportWordToTxt: return new WordToTxt();
                case ConvertFormat.ExcelToImage: return new OtherToImage();
                case ConvertFormat.ExportOtherToTxt: return new OtherToTxt();
                case ConvertFormat.Other2Html: return new OtherToHtml();
                case ConvertFormat.ExcelToPPT2007: return new ExcelToPpt();
                case ConvertFormat.PPTToExcel2007: return new PptToExcel();
                default: throw new NotSupportedException("没有该转换: " + format);
            }
        }
    }
}
