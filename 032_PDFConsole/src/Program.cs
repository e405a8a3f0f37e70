/*
 * Dispatches command-line requests of a document-processing console tool by argument count and
 * first argument, and returns an integer status as the process exit code. Calls with more than
 * four arguments select compression sizing, image watermarking, content checks or, by default,
 * ConvertMain. ConvertMain routes a task type to one converter object and reads its intResult.
 * Shorter calls handle page counts, registration, cipher checks, image and file merging, and
 * saving. The helpers here call License before delegating, except GetPdfCompressSize, which
 * applies one license itself; logging goes to errlog.txt in the program directory, and ConvertMain
 * works inside a per-process TEMP folder that it deletes afterwards.
 */
using System;
using System.IO;
using System.Diagnostics;
using PubMethod;

namespace PDFConsole
{
    public partial class Program
    {
        /// <summary>
        /// The argument count is checked before the command name, so a command only matches within
        /// its own count bracket: "checkregister a b c d" has five arguments and goes to
        /// ConvertMain with "checkregister" as the token key. Zero arguments, and calls that match
        /// no branch, return 0.
        /// </summary>
        static public Int32 Main(string[] args)
        {
            //清理安装阶段写在安装目录下的日志，劣化清理操作
            PubMethod.pubMethod.DeleteFolder(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PdfCtrlLogs"));

            // Only the argument count is logged, and this happens before any validation.
            pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "parameters:" + args.Length.ToString());
            if (0 == args.Length)
                return 0;

            if (args.Length > 4)
            {
                //获取pdf压缩后的最大图片清晰度的所有文件压缩后的大小
                if ("getcompresssize" == args[0])
                {
                    // With exactly five arguments the compress type defaults to "1"; the command
                    // word itself is passed on as the task type.
                    return GetPdfCompressSize(args[0], args[1], args[2], args[3], args[4], args.Length > 5 ? args[5] : Convert.ToString(1));
                }
                else if ("imgaddwatermark" == args[0])//添加图片转水印
                {
                    // Needs at least six arguments because args[5] is required; with exactly five
                    // arguments the failure status -1 is returned.
                    if (args.Length < 6)
                        return -1;
                    // Missing trailing arguments default to "50", "0" and "0".
                    return PubMethod.ImageWatermark.ImageAddWatermark(args[1], args[2], args[3], args[4], args[5], args.Length > 6 ? args[6] : "50", args.Length > 7 ? args[7] : "0", args.Length > 8 ? args[8] : "0");
                }
                else if ("imagewatermarkhandle" == args[0])//添加门面接口，用于图片转水印
                {
                    // Only five arguments are required here; args[5] to args[7] default to "0",
                    // "50" and "".
                    return PubMethod.ImageWatermark.ImageWatermarkHandle(args[1], args[2], args[3], args[4], args.Length > 5 ? args[5] : "0", args.Length > 6 ? args[6] : "50", args.Length > 7 ? args[7] : "");
                }
                else if ("getfilewords" == args[0])
                {
                    return CheckFileContentType(args[1], args[2], args[3], args[4]);
                }
                else //文档转换
                {
                    // Positional mapping: args[0] is the token key, args[1] the task type
                    // (lowercased here), args[2] the input, args[3] the output and args[4] the ini
                    // path. args[5] to args[9] default to null, Quality to "100", Kind to "0",
                    // split page to "1", image position, rotation and scale to "0", and extend and
                    // page info to "". For example, "u:1:t file2pdf in.docx outdir cfg\a.ini"
                    // converts with no page range and no watermark.
                    return ConvertMain(args[0], args[1].ToLower(), args[2], args[3], args[4], args.Length > 5 ? args[5] : null, args.Length > 6 ? args[6] : null, args.Length > 7 ? args[7] : null, args.Length > 8 ? args[8] : null, args.Length > 9 ? args[9] : null, args.Length > 10 ? args[10] : "100", args.Length > 11 ? args[11] : "0", args.Length > 12 ? args[12] : "1", args.Length > 13 ? args[13] : "0", args.Length > 14 ? args[14] : "0", args.Length > 15 ? args[15] : "0", args.Length > 16 ? args[16] : "", args.Length > 17 ? args[17] : "");
                }
            }
            else if (1 == args.Length)
            {   //获取文件页数：文档file，PDF页数
                // A single argument is taken as a file path, not as a command name.
                return GetFilePages(args[0]);
            }
            else if (2 == args.Length && args[0] == "getmachineid")
            {
                // The result of getMachineId is not returned; this path falls through to the final
                // return 0.
                PubMethod.RegApp.getMachineId(args[1]);
            }
            else if (3 == args.Length)
            {
               
                if ("checkregister" == args[0])
                {
                    return RegApp.CheckRegister(args[1], args[2]);

                }
                else if ("checkcipher" == args[0])
                {
                    PubOperate.CheckCipher checkCipher = new PubOperate.CheckCipher(args[1], args[2]);
                    // The cipher check runs inside the constructor; only its stored intResult is
                    // read.
                    return checkCipher.intResult;
                }
                else if ("mergeimage" == args[0])
                {
                    return ImageMerge.BatchImageMerge(args[1], args[2]);
                }
                else if ("getfilepagenum" == args[0])
                {
                    return GetFilePagesByFile(args[1], args[2]);
                }
                else if ("mergefile" == args[0])
                {
                    return MergeAllFiles(args[1], args[2]);
                }
            }
            else if (4 == args.Length)
            {
                if ("save2localfile" == args[0])
                {
                    return Save2LocalFiles(args[1], args[2], args[3]);
                }
            }
            // Reached for unmatched commands and for the getmachineid path.
            return 0;
        }

        /// <summary>
        /// 获取压缩之后的文件大小
        /// </summary>
        /// <param name="strTaskType"></param>
        /// <param name="strFilePath"></param>
        /// <param name="strPicQuality"></param>
        /// <param name="strCompressType"></param>
        /// <returns></returns>
        public static int GetPdfCompressSize(string strTaskType, string strFilePath, string strFilePwd, string strPageRange,string strPicQuality,string strCompressType)
        {
            // Starting at -1 lets the catch block and the console output share one failure value.
            int intResult = -1;
            try
            {
                string strLicensePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "libssh.dll");
                DraneZo.License license = new DraneZo.License();
                // Only this one license is applied here, instead of calling License.
                license.SetLicense(strLicensePath);

                // Output, ini and temp paths are passed empty because only the size computation is
                // requested; picture quality and compress type occupy the Quality and Kind
                // positions used by ConvertMain.
                var decodePdf = new PubOperate.OperPdf(strPicQuality, strCompressType, strTaskType, strFilePath, string.Empty, string.Empty, strPageRange, string.Empty, string.Empty, strFilePwd, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 100);
                intResult = decodePdf.intResult;
            }
            catch (Exception)
            {
                intResult = -1;
            }
            // Only the failure value is written to standard output; other results reach the caller
            // solely as the exit code.
            if (-1 == intResult)
            {
                Console.Write(intResult);
            }
            return intResult;
        }

        /// <summary>
        /// 文档转换主入口
        /// </summary>
        /// <param name="tokenkey">dd-037</param>
        /// <param name="taskType">file2word,file2pdf,file2ppt</param>
        /// <param name="filePath">输入文档磁盘路径</param>
        /// <param name="outPath">输出目录</param>
        /// <param name="iniPath">临时文件存放路径</param>
        /// <param name="pageRange">pdf页码截取特殊处理</param>
        /// <param name="fileExt">文档格式名词后缀,取名filename</param>
        /// <param name="filePwd">PDF打开密码</param>
        /// <param name="waterType">PDF转写文档添加水印</param>
        /// <param name="waterCon">PDF转写文档添加水印文字</param>
        /// <returns>0输出成功，生成文档已打开 1生成文档成功 -1生成文档失败</returns>
        public static Int32 ConvertMain(string tokenkey, string taskType, string filePath,
            string outPath, string iniPath, string pageRange, string fileExt, string filePwd,
            string waterType, string waterCon, string Quality, string Kind, string strSplitPage, string strImgPos
            , string strImgRotate, string strImgScale, string strExtendInfo, string strPageInfo)
        {
            string strUserId, strIsCN, strTaskName;
            // The token key is split on ':' into a user id, a domestic flag and a task name; the
            // user id is not used further in this method.
            pubMethod.AnalyzePageInfoSplitStr(tokenkey, ':', out strUserId, out strIsCN, out strTaskName);
            // Only an explicit "0" clears the overseas flag; any other or missing value leaves the
            // global as it was.
            if (!string.IsNullOrEmpty(strIsCN) && "0" == strIsCN)
            {
                GlobsytaFenble.bIsOverseas = false;
            }
            if (!string.IsNullOrEmpty(strTaskName))
            {
                GlobsytaFenble.strTaskName = strTaskName;
            }
            //临时目录存放pdf和导出的图片文件
            string strTempFileDir = System.IO.Path.Combine(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TEMP"), "temp" + Process.GetCurrentProcess().Id.ToString());

            // iniPath names a file; only its parent folder is created here so the converters can
            // write into it.
            string iniDir = Path.GetDirectoryName(iniPath);
            if (!Directory.Exists(iniDir))
                Directory.CreateDirectory(iniDir);

            if (!Directory.Exists(strTempFileDir))
                Directory.CreateDirectory(strTempFileDir);

            License();

            pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), filePath);

            int intWaterType = 0;
            // A null or empty value keeps 0, and text that fails to parse also yields 0.
            if (null != waterType && waterType.Length > 0 && !Int32.TryParse(waterType, out intWaterType))
            {
                intWaterType = 0;
            }

            // Only 1, 2 and 3 are kept; for example, "2" stays 2 while "7" or "-1" becomes 0.
            if (intWaterType != 1 && intWaterType != 2 && intWaterType != 3)
            {
                intWaterType = 0;//异常处理兼容之前逻辑
            }
            // An unrecognised task type leaves Result at 0 and performs no work.
            int Result = 0;
            switch (taskType.ToLower())
            {
                case "file2word":
                    {
                       
                        // file2word receives only the watermark text, not the watermark type.
                        var convertDoc = new PubOperate.ToWord(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd, waterCon,5,100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "file2pdf":
                    {
                        var convertDoc = new PubOperate.ToPdf(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd, intWaterType, waterCon, strSplitPage,strExtendInfo,0,100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "file2ppt":
                    {
                        var convertDoc = new PubOperate.ToPpt(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd,0,100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "file2txt":
                    {
                        var convertDoc = new PubOperate.ToTxt(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd,0,100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "file2img":
                    {
                        // fileExt is mapped through picFormat to an image format, with null
                        // treated as empty. The split flag is true only when strSplitPage is "0",
                        // so the default "1" gives false.
                        var convertDoc = new PubOperate.ToImg(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, pubMethod.picFormat((fileExt ?? "")), filePwd, Quality, Kind, intWaterType, waterCon,"0"==strSplitPage,5,100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "file2excel":
                    {
                        var convertDoc = new PubOperate.ToExcel(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd, strSplitPage,5,100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "img2pdf":
                    {
                        // Unlike file2pdf, this overload gets no password but does receive
                        // strPageInfo.
                        var convertDoc = new PubOperate.ToPdf(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, intWaterType, waterCon, strSplitPage, strExtendInfo, strPageInfo, 0, 100);
                        Result = convertDoc.intResult;
                        break;
                    }
                case "pdfsplit":
                case "pdfmerge":
                case "pdfcompress":
                case "pdfdecode":
                case "pdfgetimg":
                case "pdfwatermark":
                case "pdfrotate":
                case "pdfencode":
                case "pdfdeletewatermark":
                case "pdfremovepage":
                case "pdfaddwatermark":
                case "pdfaddpagenumbers":
                    {
                        // These operations share one class that branches on taskType; it receives
                        // the raw waterType string, not the normalised intWaterType.
                        var decodePdf = new PubOperate.OperPdf(Quality, Kind, taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd, "", waterType, waterCon, strImgPos, strImgRotate, strImgScale, 0, 100);
                        Result = decodePdf.intResult;
                        break;
                    }
                case "file2html":
                    {
                        var convertDoc = new PubOperate.ToHtml(taskType, filePath, outPath, iniPath, pageRange, strTempFileDir, fileExt, filePwd,0,100);
                        Result = convertDoc.intResult;
                        break;
                    }
            }

            // The temp folder is removed after any task type; if a converter constructor throws,
            // the exception leaves before this line and the folder remains.
            PubMethod.pubMethod.DeleteFolder(strTempFileDir);//临时文件目录
               
            return Result;
        }

        public static int GetFilePagesByFile(string filePath, string iniPath)
        {
            License();
            return PubOperate.GetFilePageCount.GetFilePagesByFile(filePath, iniPath);
        }
        /// <summary>
        /// 获取文档形式转换为PDF之后的总页数
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static int GetFilePages(string filePath)
        {
            License();
            return PubOperate.GetFilePageCount.GetFilePages(filePath);
        }

        /// <summary>
        /// 文件合并
        /// </summary>
        /// <param name="Infiles"></param>
        /// <param name="outfile"></param>
        /// <returns></returns>
        public static int MergeAllFiles(string Infiles, string outfile)
        {
            License();
            return PubOperate.MergeFile.MergeAllFiles(Infiles, outfile);
        }

       /// <summary>
            /// 保存用户导入的台账功能
            /// </summary>
            /// <param name="type"></param>
            /// <param name="outfile"></param>
            /// <returns></returns>
        public static int Save2LocalFiles(string type, string outfile,string content)
        {
            License();
            return PubOperate.SaveFile.Save2LocalFiles(type, outfile, content);
        }

        /// <summary>
        /// 证书
        /// </summary>
        public static void License()
        {
            // The same file path is passed to all four license objects.
            string strLicensePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "libssh.dll");
            try
            {
                pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "Load certificate," + strLicensePath);
                DraneZo.License licensePdf = new DraneZo.License();
                licensePdf.SetLicense(strLicensePath);
                ZenbeMex.License licenseWord = new ZenbeMex.License();
                licenseWord.SetLicense(strLicensePath);
                Aspose.Cells.License licenseCell = new Aspose.Cells.License();
                licenseCell.SetLicense(strLicensePath);
                Aspose.Slides.License licenseSlide = new Aspose.Slides.License();
                licenseSlide.SetLicense(strLicensePath);
            }
            catch (Exception ex)
            {
                // Failures are only logged, with the date and stack trace; the caller continues
                // whether or not licensing succeeded.
                pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), String.Format("{0}：加载证书时：{1}{2}", DateTime.Today, ex.Message, ex.StackTrace));
            }
        }
    }
}
