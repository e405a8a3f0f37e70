/*
 * ConvertBase holds the progress callback and the SourcePtr value that is sent back with every
 * report, and each converter checks SetProgress and stops when it returns false. PDFMerge groups
 * the input files by extension with the groups sorted by extension text, appends each file to one
 * growing document through the PDFUtil method for its type, reports progress scaled to about 50
 * and then 60, and saves. Cancellation closes the document and returns Abort; exceptions close it
 * and return Fail.
 */
using DorroNix.Entity;
using System;
using System.IO;
using System.Linq;
using PDF = DraneZo;
using IS = Aspose.Slides;
using DorroNix.App;
using Aspose.Slides;
using Aspose.Slides.Export;
using DraneZo;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using DraneZo.Text;
using DraneZo.Facades;
using ZenbeMex;
using DraneZo.Optimization;

namespace DorroNix.JConvert
{
    public abstract class ConvertBase
    {
        protected ConvertProgress mProgressCallBack;
        /// <summary>
        /// Passed back unchanged as the second argument of every progress report.
        /// </summary>
        protected int SourcePtr;
        public ConvertBase(ConvertProgress callBack, int sourcePtr)
        {
            mProgressCallBack = callBack;
            SourcePtr = sourcePtr;
        }

        /// <summary>
        /// cmd selects a variant for converters that handle several commands; iInput must be the
        /// type the converter casts it to.
        /// </summary>
        public abstract MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo);

        /// <summary>
        /// True when the callback answers 0; any other answer means stop.
        /// </summary>
        public bool SetProgress(int progress)
        {
            return mProgressCallBack(progress, SourcePtr) == 0;
        }
    }

    public class PDFMerge : ConvertBase
    {
        public PDFMerge(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
        {
        }
        public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo)
        {
            var mergeTaskInput = (MergeTaskInput)iInput;
            errorInfo = string.Empty;
            // This runs before the try, so an unusable destination path throws out of Process
            // instead of becoming Fail.
            Directory.CreateDirectory(Path.GetDirectoryName(mergeTaskInput.DestPath));
            DraneZo.Document pdf = null;
            try
            {
                // Groups keep first-seen order inside them. The key is the extension as written,
                // so ".PDF" and ".pdf" form separate groups. Example: a.pdf, b.docx, c.pdf are
                // merged as b.docx, a.pdf, c.pdf.
                var mergeItemList = mergeTaskInput.SourceFileList
                    .GroupBy(item => Path.GetExtension(item.FilePath))
                    .OrderBy(item => item.Key)
                    .SelectMany(gr => gr);
                pdf = new DraneZo.Document();

                foreach (var mergeItem in mergeItemList)
                {
                    // Files with any other extension are skipped, but still trigger a progress
                    // report.
                    switch (Path.GetExtension(mergeItem.FilePath).ToLower())
                    {
                        case ".ppt":
                        case ".pptx":
                            {
                                PDFUtil.MergePPT(ref pdf, mergeItem.FilePath, mergeItem.Password, mergeItem.Pages);
                                break;
                            }
                        case ".doc":
                        case ".docx":
                            {
                                PDFUtil.MergeWord(ref pdf, mergeItem.FilePath, mergeItem.Password, mergeItem.Pages);
                                break;
                            }
                        case ".xls":
                        case ".xlsx":
                            {
                                PDFUtil.MergeText(ref pdf, mergeItem.FilePath, mergeItem.Password, mergeItem.Pages);
                                break;
                            }
                        case ".pdf":
                            {
                                PDFUtil.MergePDF(ref pdf, mergeItem.FilePath, mergeItem.Password, mergeItem.Pages);
                                break;
                            }
                    }
                    // 50 times the pages merged so far over the estimate from MergePageCount,
                    // which reopens each PDF on every iteration. Example: two 10-page PDFs
                    // estimate 20, so the first report is 50 * 10 / 20 = 25. Office files can add
                    // more than 10 pages, so the value can exceed 50.
                    if (!SetProgress((int)(50 * (((double)pdf.Pages.Count) / ((double)MergePageCount(mergeTaskInput.SourceFileList))))))
                    {
                        // The try has no finally, so each exit path closes the document itself.
                        pdf.Close();
                        return MethodResult.Abort;
                    }
                }
                if (!SetProgress(60))
                {
                    pdf.Close();
                    return MethodResult.Abort;
                }
                pdf.Save(mergeTaskInput.DestPath);
                pdf.Close();
            }
            catch (Exception ex)
            {
                // pdf is still null when the exception happened before the document was created.
                pdf?.Close();
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                return MethodResult.Fail;
            }
            return MethodResult.Success;
        }

        /// <summary>
        /// Office files count as 10 pages each, PDFs are counted by opening them with PdfFileInfo,
        /// and other extensions count as 0.
        /// </summary>
        private int MergePageCount(MergeTaskInput.FileItem[] fileItems)
        {
            int total = 0;
            foreach (var item in fileItems)
            {
                switch (Path.GetExtension(item.FilePath).ToLower())
                {
                    case ".ppt":
                    case ".pptx":
                    case ".doc":
                    case ".docx":
                    case ".xls":
                    case ".xlsx":
                        {
                            total += 10;
                            break;
                        }
                    case ".pdf":
                        {
                            total += new PdfFileInfo(item.FilePath).NumberOfPages;
                            break;
                        }
                }

            }
            return total;
        }
    }

}
