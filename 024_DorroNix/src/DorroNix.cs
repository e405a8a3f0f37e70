/*
 * Exposes document operations to a host as int-returning methods, with error text handed back
 * through errorInfo. Each method takes either a file path or a command name plus a JSON or parsed
 * parameter string, and picks the library, converter or operator from the file type or command.
 * Converters and operators all receive the caller's ConvertProgress callback and a source pointer
 * of 0, which they pass back with each progress report. Apart from GetVersion and Init, the
 * methods catch exceptions, log them through JLog and turn them into a result code, so callers see
 * failures only through the return value and errorInfo.
 */
using DraneZo;
using DraneZo.Devices;
using DraneZo.Facades;
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Fonts;
using Newtonsoft.Json;
using DorroNix.App;
using DorroNix.Entity;
using DorroNix.JConvert;
using DorroNix.Operate;
using DorroNix.PDF;
using PDFDeletePages = DorroNix.Operate.PDFDeletePages;
using PDFCompress = DorroNix.Operate.PDFCompress;
using PDFAddWatermark = DorroNix.Operate.PDFAddWatermark;
using System;
using System.Linq;
using System.IO;
using Aspose.Slides;
using Aspose.Cells;

namespace DorroNix
{
    public class DorroNix : IDorroNix
    {
        /// <summary>
        /// Fixed at 2 and returned unchanged by GetVersion; being static, it is shared by every
        /// instance.
        /// </summary>
        static int _CoreVersion = 2;
        public int GetVersion()
        {
            return _CoreVersion;
        }

        public DorroNix()
        { }

        /// <summary>
        /// The count means something different for each file type: pages for PDF and Word,
        /// worksheets for Excel, slides for PowerPoint, and 1 for any other type. A missing file
        /// returns 0 with an empty errorInfo, while any load or count failure returns -1 with the
        /// exception message in errorInfo.
        /// </summary>
        public int GetPageCount(string sourceFile, string pwd, out string errorInfo)
        {
            errorInfo = string.Empty;
            int nPageCount = -1;
            if (!System.IO.File.Exists(sourceFile))
            {
                return 0;
            }

            try
            {
                // The detected type decides which library opens the file, and pwd is passed to
                // every loader so protected documents can still be counted.
                var nType = PDFUtil.GetFileType(sourceFile);
                if (nType == JFileType.PDF)
                {
                    DraneZo.Document pdfDocument = PDFUtil.GetPDFDocument(sourceFile, pwd);
                    nPageCount = pdfDocument.Pages.Count;
                    pdfDocument.FreeMemory();
                    pdfDocument.Dispose();
                }
                else if (nType == JFileType.Word)
                {
                    ZenbeMex.Document doc = PDFUtil.GetWordDocument(sourceFile, pwd);
                    nPageCount = doc.PageCount;
                }
                else if (nType == JFileType.Excel)
                {
                    using (Workbook book = PDFUtil.GetWorkbook(sourceFile, pwd))
                    {
                        Console.WriteLine(book.Worksheets.Count);
                        // Counts worksheets, not printed pages, so a workbook with three long
                        // sheets reports 3.
                        nPageCount = book.Worksheets.Count;
                        book.Dispose();
                    }
                }
                else if (nType == JFileType.Ppt)
                {
                    Presentation presentation = PDFUtil.GetPresentation(sourceFile, pwd);
                    nPageCount = presentation.Slides.Count;
                    presentation.Dispose();
                }
                else
                {
                    // Types outside the four handled families are counted as one page without
                    // being opened.
                    nPageCount = 1;
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                nPageCount = -1;
            }

            return nPageCount;
        }

        /// <summary>
        /// Only forwards to JLicense.SetTotal and, unlike the other entry points, lets any
        /// exception reach the caller.
        /// </summary>
        public void Init()
        {
            JLicense.SetTotal();
        }

        /// <summary>
        /// Returns 0 when PDFUtil.IsImagePDF reports true and 1 when it reports false. There is no
        /// existence check here, so a missing path is left to PDFUtil, and any exception yields
        /// Fail with the message in errorInfo.
        /// </summary>
        public int IsImagePDF(string sourceFile, string pwd, out string errorInfo)
        {
            errorInfo = string.Empty;
            var result = MethodResult.Success;
            try
            {
                result = (MethodResult)(PDFUtil.IsImagePDF(sourceFile, pwd) ? 0 : 1);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Reports 0 when the file is encrypted and 1 when it is not, and a missing file returns 1
        /// at once. PDFs are opened without a password, while Word, Excel and PowerPoint files are
        /// only inspected through each library's format detection, which reads the encryption flag
        /// without loading the whole document. A file type outside these four leaves result at
        /// Fail.
        /// </summary>
        public int IsEncrypted(string sourceFile, out string errorInfo)
        {
            errorInfo = string.Empty;
            if (!System.IO.File.Exists(sourceFile))
            {
                return 1;
            }
            MethodResult result = MethodResult.Fail;
            try
            {
                var nType = PDFUtil.GetFileType(sourceFile);
                if (nType == JFileType.PDF)
                {
                    using (DraneZo.Document document = new DraneZo.Document(sourceFile))
                    {
                        result = (MethodResult)(document.IsEncrypted ?  0 : 1);
                        document.FreeMemory();
                        document.Dispose();
                    }
                }
                else if (nType == JFileType.Word)
                {
                    result = (MethodResult)(ZenbeMex.FileFormatUtil.DetectFileFormat(sourceFile).IsEncrypted ? 0 : 1);        
                }
                else if (nType == JFileType.Excel)
                {
                    result = (MethodResult)(Aspose.Cells.FileFormatUtil.DetectFileFormat(sourceFile).IsEncrypted ? 0 : 1);
                }
                else if (nType == JFileType.Ppt)
                {
                    result = (MethodResult)(PresentationFactory.Instance.GetPresentationInfo(sourceFile).IsEncrypted ? 0 : 1);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception sets Success rather than Fail and leaves errorInfo empty, so the
                // caller receives the Success code with no message.
                result = MethodResult.Success;
            }
            return (int)result;
        }

        /// <summary>
        /// Checks a password by trying to open the file with it: a successful open leaves Success,
        /// and any exception during the open turns the result into Fail. A missing file returns 1,
        /// and file types outside the four families return Success without opening anything.
        /// </summary>
        public int IsPwdCorrect(string sourceFile, string pwd, out string errorInfo)
        {
            errorInfo = string.Empty;
            if (!System.IO.File.Exists(sourceFile))
            {
                return 1;
            }
            MethodResult result = MethodResult.Success;
            try
            {
                var nType = PDFUtil.GetFileType(sourceFile);
                if (nType == JFileType.PDF)
                {
                    // The using block has an empty body because it only builds and disposes the
                    // document; a throw from the constructor is the signal that decides the
                    // result.
                    using (DraneZo.Document document = new DraneZo.Document(sourceFile, pwd))
                    {
                    }
                }
                else if (nType == JFileType.Word)
                {
                    // Built only to see whether loading throws; the document is not kept.
                    ZenbeMex.Document doc = new ZenbeMex.Document(sourceFile, new ZenbeMex.Loading.LoadOptions(pwd));
                }
                else if (nType == JFileType.Excel)
                {
                    Workbook workbook = new Workbook(sourceFile, new Aspose.Cells.LoadOptions { Password = pwd });                
                    workbook.Dispose();
                }
                else if (nType == JFileType.Ppt)
                {
                    Presentation presentation = new Presentation(sourceFile, new Aspose.Slides.LoadOptions { Password = pwd });
                    presentation.Dispose();
                }

            }
            catch (Exception ex)
            {
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// 转换PDF为word,ppt,excel和图片
        /// </summary>
        public int Convert(string strCmd, string parm, ConvertProgress process, out string errorInfo)
        {
            // Maps a command name to a converter. strCmd must match a JCmdType member exactly,
            // because this Enum.Parse overload is case-sensitive and an unknown name throws into
            // the catch. A valid member with no case below leaves result at Success without
            // converting anything.
            MethodResult result = MethodResult.Success;
            // Always 0; the converter passes it back to the progress callback together with each
            // page number it reports.
            int sourcePtr = 0;
            try
            {
                JLog.WriteLog($"enter, cmd:{strCmd}, parm:{parm}");
                errorInfo = string.Empty;
                JCmdType cmd = (JCmdType)System.Enum.Parse(typeof(JCmdType), strCmd);
                ConvertBase convert;
                
                switch (cmd)
                {
                    case JCmdType.PDF2Doc:
                    case JCmdType.PDF2Docx:
                        convert = new ToWord(process, sourcePtr);
                        // Most cases read their input through TaskInput.Parse. Image output and
                        // the CAD and image-to-PDF paths use their own input types instead.
                        TaskInput tInput = TaskInput.Parse(parm);
                        // The destination folder is created first so the converter can write
                        // straight to DestPath. If DestPath has no directory part,
                        // GetDirectoryName returns an empty string or null, CreateDirectory
                        // throws, and the call ends as Fail.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput.DestPath));
                        result = convert.Process(cmd, tInput, out errorInfo);
                        break;

                    case JCmdType.PDF2Pptx:
                        convert = new ToPpt(process, sourcePtr);
                        TaskInput tInput1 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput1.DestPath));
                        result = convert.Process(cmd, tInput1, out errorInfo);
                        break;

                    case JCmdType.PDF2XLS:
                    case JCmdType.PDF2Xlsx:
                        convert = new ToExcel(process, sourcePtr);
                        TaskInput tInput2 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput2.DestPath));
                        result = convert.Process(cmd, tInput2, out errorInfo);
                        break;

                    case JCmdType.PDF2Jpg:
                    case JCmdType.PDF2Png:
                    case JCmdType.PDF2Bmp:
                    case JCmdType.PDF2Tif:
                    case JCmdType.PDF2Gif:
                        
                        convert = new ToImage(process, sourcePtr);
                        // Image output reads its settings as PDFToImageTaskInput JSON rather than
                        // through a Parse method.
                        PDFToImageTaskInput tInput3 = JsonConvert.DeserializeObject<PDFToImageTaskInput>(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput3.DestPath));
                        result = convert.Process(cmd, tInput3, out errorInfo);
                        break;

                    case JCmdType.PDF2Xml:
                        convert = new ToXml(process, sourcePtr);
                        TaskInput tInput4 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput4.DestPath));
                        result = convert.Process(cmd, tInput4, out errorInfo);
                        break;

                    case JCmdType.PDF2Txt:
                        convert = new ToTxt(process, sourcePtr);
                        TaskInput tInput5 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput5.DestPath));
                        result = convert.Process(cmd, tInput5, out errorInfo);
                        break;

                    case JCmdType.PDF2Cad:
                        convert = new ToCad(process, sourcePtr);
                        TaskInput tInput6 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput6.DestPath));
                        result = convert.Process(cmd, tInput6, out errorInfo);
                        break;

                    case JCmdType.Cad2PDF:
                       convert = new CadToPDF(process, sourcePtr);
                        // CAD-to-PDF has its own input type, produced by CadToPDFTaskInput.Parse.
                        CadToPDFTaskInput tInput7 = CadToPDFTaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput7.DestPath));
                        result = convert.Process(cmd, tInput7 , out errorInfo);
                        break;
                    case JCmdType.Doc2PDF:
                    case JCmdType.Docx2PDF:
                        convert = new WordToPDF(process, sourcePtr);
                        TaskInput tInput8 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput8.DestPath));
                        result = convert.Process(cmd, tInput8, out errorInfo);
                        break;

                    case JCmdType.Ppt2PDF:
                    case JCmdType.Pptx2PDF:
                        convert = new PptToPDF(process, sourcePtr);
                        TaskInput tInput9 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput9.DestPath));
                        result = convert.Process(cmd, tInput9, out errorInfo);
                        break;

                    case JCmdType.Xls2PDF:
                    case JCmdType.Xlsx2PDF:
                        convert = new ExcelToPDF(process, sourcePtr);
                        TaskInput tInput10 = TaskInput.Parse(parm);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tInput10.DestPath));
                        result = convert.Process(cmd, tInput10, out errorInfo);
                        break;

                    case JCmdType.Jpg2PDF:
                    case JCmdType.Png2PDF:
                    case JCmdType.Bmp2PDF:
                    case JCmdType.Tif2PDF:
                        convert = new ImageToPDF(process, sourcePtr);
                        // Unlike the other conversions, no destination folder is created here, so
                        // creating it is left to ImageToPDF.
                        ImageToPDFTaskInput tInput11 = ImageToPDFTaskInput.Parse(parm);
                        result = convert.Process(cmd, tInput11, out errorInfo);
                        break;
                }
                JLog.WriteLog("convert complete");
            }
            catch (Exception ex)
            {
                // Unlike the other methods in this class, errorInfo receives the full exception
                // text, including the stack trace, not just the message.
                errorInfo = ex.ToString();
                result = MethodResult.Fail;
                JLog.WriteLog("error:" + ex.ToString());
            }
            return (int)result;
        }

        public int Merge(string strCmd, string parm, ConvertProgress process, out string errorInfo)
        {
            // PDF, Word and PowerPoint merges are all driven by the same MergeTaskInput JSON. The
            // JSON is deserialized before the command is checked, so malformed JSON fails even
            // when the command is unsupported.
            errorInfo = string.Empty;
            int sourcePtr = 0;
            MethodResult result = MethodResult.Success;
            try
            {
                JCmdType cmd = (JCmdType)System.Enum.Parse(typeof(JCmdType), strCmd);
                MergeTaskInput taskInput = JsonConvert.DeserializeObject<MergeTaskInput>(parm);
                OperateBase oBase = null;
                switch (cmd)
                {
                    case JCmdType.PDFMerge:

                        oBase = new PDFOperator(process, sourcePtr);
                        break;
                    case JCmdType.WordMerge:
                        oBase = new WordOperator(process, sourcePtr);
                        break;

                    case JCmdType.PPTMerge:
                        oBase = new PptOperator(process, sourcePtr);
                        break;
                }

                // A command that parses but has no case above, for example ExcelExtractPages,
                // leaves oBase null and is reported as "unknown cmd".
                if (oBase != null)
                {
                    result = oBase.Merge(taskInput, out errorInfo);
                }
                else
                {
                    errorInfo = "unknown cmd";
                    result = MethodResult.Fail;
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        public int Extract(string strCmd, string parm, ConvertProgress process, out string errorInfo)
        {
            // Page extraction goes through an OperateBase chosen by the command. PDFExtractImages
            // instead runs directly inside the switch and leaves oBase null, so the shared Extract
            // call below is skipped for it.
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                JCmdType cmd = (JCmdType)System.Enum.Parse(typeof(JCmdType), strCmd);
                ExtractTaskInput taskInput = JsonConvert.DeserializeObject<ExtractTaskInput>(parm);
                OperateBase oBase = null;
                switch (cmd)
                {
                    case JCmdType.WordExtractPages:
                        oBase = new WordOperator(process, sourcePtr);
                        break;
                    case JCmdType.PptExtractPages:
                        oBase = new PptOperator(process, sourcePtr);
                        break;
                    case JCmdType.ExcelExtractPages:
                        oBase = new ExcelOperator(process, sourcePtr);
                        break;
                    case JCmdType.PDFExtractImages:
                        result = new PDFExtractImages(process, sourcePtr).Extract(taskInput, out errorInfo);
                        break;
                    case JCmdType.PDFExtractPages:
                        oBase = new PDFOperator(process, sourcePtr);
                        break;
                    // An unsupported command sets Fail and also leaves oBase null, so no operator
                    // runs.
                    default:
                        errorInfo = "unkown command";
                        result = MethodResult.Fail;
                        break;
                }

                if (oBase != null)
                {
                    result = oBase.Extract(taskInput, out errorInfo);
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        public int PDFDeletePages(string parm, ConvertProgress process, out string errorInfo)
        {
            // PDFDeletePages, PDFCompress and PDFAddWatermark share one pattern: deserialize the
            // task JSON, hand it to the matching Operate class, and turn any exception, including
            // bad JSON, into Fail with the message in errorInfo. On success, errorInfo comes from
            // the operator's out parameter.
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                PDFDeletePagesTaskInput taskInput = JsonConvert.DeserializeObject<PDFDeletePagesTaskInput>(parm);
                // This name resolves through the using alias to the DorroNix.Operate class, not to
                // this method; the same holds for PDFCompress and PDFAddWatermark below.
                PDFDeletePages pdfDelete = new PDFDeletePages(process, sourcePtr);
                result = pdfDelete.Process(taskInput, out errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        public int PDFCompress(string parm, ConvertProgress process, out string errorInfo)
        {
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                PDFCompressTaskInput taskInput = JsonConvert.DeserializeObject<PDFCompressTaskInput>(parm);
                PDFCompress pdfCompress = new PDFCompress(process, sourcePtr);
                result = pdfCompress.Process(taskInput, out errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        public int PDFAddWatermark(string parm, ConvertProgress process, out string errorInfo)
        {
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                PDFAddWatermarkTaskInput taskInput = JsonConvert.DeserializeObject<PDFAddWatermarkTaskInput>(parm);
                PDFAddWatermark pdfAddWatermark = new PDFAddWatermark(process, sourcePtr);
                result = pdfAddWatermark.Process(taskInput, out errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Opens the PDF with its current password and saves an encrypted copy to destPath. newPwd
        /// becomes both the user and the owner password, the existing permission flags are carried
        /// over, and the AESx128 algorithm is used.
        /// </summary>
        public int PDFEncrypt(string sourceFile, string pwd, string newPwd, string destPath, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            try
            {
                using (DraneZo.Document doc = PDFUtil.GetPDFDocument(sourceFile, pwd))
                {
                    doc.Encrypt(newPwd, newPwd, (DraneZo.Permissions)doc.Permissions, CryptoAlgorithm.AESx128);
                    doc.Save(destPath);
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Opens the PDF with pwd, removes its encryption and saves the unprotected copy to
        /// destPath. Any exception while opening, decrypting or saving returns Fail.
        /// </summary>
        public int PDFDecrypt(string sourceFile, string pwd, string destPath, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            try
            {
                using (DraneZo.Document doc = PDFUtil.GetPDFDocument(sourceFile, pwd))
                {
                    doc.Decrypt();
                    doc.Save(destPath);
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Takes every setting from the deserialized PDFRotateTaskInput and lets PDFOperator do the
        /// rotation.
        /// </summary>
        public int PDFRotate(string parm, ConvertProgress process, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                PDFRotateTaskInput taskInput = JsonConvert.DeserializeObject<PDFRotateTaskInput>(parm);
                PDFOperator pdfOperator = new PDFOperator(process, sourcePtr);
                if (pdfOperator != null)
                {
                    result = pdfOperator.PDFRotate(taskInput, out errorInfo);
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// JSON form of PDFDecrypt: the source, password and destination come from a TaskInput
        /// object, and the work is done by PDFOperator.PDFDecrypt rather than inline.
        /// </summary>
        public int PDFDecryptV1(string parm, ConvertProgress process, out string errorInfo)
        {
            errorInfo = string.Empty;
            MethodResult result = MethodResult.Success;
            int sourcePtr = 0;
            try
            {
                TaskInput taskInput = JsonConvert.DeserializeObject<TaskInput>(parm);
                PDFOperator pdfOperator = new PDFOperator(process, sourcePtr);
                if (pdfOperator != null)
                {
                    result = pdfOperator.PDFDecrypt(taskInput, out errorInfo);
                }
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                result = MethodResult.Fail;
            }
            return (int)result;
        }

        /// <summary>
        /// Returns exactly what GetPageCount returns: the type-dependent count, 0 for a missing
        /// file, and -1 on failure.
        /// </summary>
        public int PDF2Initial(string sourceFile, string pwd, out string errorInfo)
        {
            return GetPageCount(sourceFile, pwd, out errorInfo);
        }

    }
}
