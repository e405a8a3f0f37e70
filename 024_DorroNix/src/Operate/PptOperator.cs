/*
 * Merges and extracts PowerPoint slides with Aspose.Slides, always saving the result as PPTX. Both
 * methods copy slides with AddClone into a new presentation, report progress through SetProgress
 * and stop with Abort, without saving, when it returns false.
 */
using DorroNix.App;
using DorroNix.Entity;
using System;

namespace DorroNix.Operate
{
    public class PptOperator : OperateBase
    {
        public PptOperator(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                int pageNum = 1;
                using (Aspose.Slides.Presentation mergedPpt = new Aspose.Slides.Presentation())
                {
                    foreach (MergeTaskInput.FileItem fileItem in input.SourceFileList)
                    {
                        // Each source is disposed as soon as its slides are cloned, since AddClone
                        // copies the slide into mergedPpt.
                        using (Aspose.Slides.Presentation doc = PDFUtil.GetPresentation(fileItem.FilePath, fileItem.Password))
                        {
                            // Values in fileItem.Pages are used directly as indexes into the
                            // source's slide collection, in the order given.
                            foreach (int pageIndex in fileItem.Pages)
                            {
                                mergedPpt.Slides.AddClone(doc.Slides[pageIndex]);
                            }
                            // Progress counts finished source files starting at 1, not slides.
                            // Returning Abort here leaves the using blocks, so nothing is saved.
                            if (!SetProgress(pageNum++))
                            {
                                return MethodResult.Abort;
                            }
                        }
                    }
                    // SaveFormat.Pptx is used whatever extension DestPath has.
                    mergedPpt.Save(input.DestPath, Aspose.Slides.Export.SaveFormat.Pptx);
                }
                return MethodResult.Success;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                return MethodResult.Fail;
            }
        }

        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                string path = input.SourcePath;
                // The password goes in through LoadOptions, so a protected presentation opens
                // without going through PDFUtil.GetPresentation.
                Aspose.Slides.LoadOptions loadOp = new Aspose.Slides.LoadOptions();
                loadOp.Password = input.Password;
                using (Aspose.Slides.Presentation sourcePpt = new Aspose.Slides.Presentation(path, loadOp))
                {
                    using (Aspose.Slides.Presentation newPpt = new Aspose.Slides.Presentation())
                    {
                        foreach (int pageNum in input.ExtractPages)
                        {
                            // Slides are cloned in the order of ExtractPages; progress reports the
                            // index used.
                            newPpt.Slides.AddClone(sourcePpt.Slides[pageNum]);
                            if (!SetProgress(pageNum))
                            {
                                return MethodResult.Abort;
                            }
                        }
                        newPpt.Save(input.DestPath, Aspose.Slides.Export.SaveFormat.Pptx);
                    }
                }
                return MethodResult.Success;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                return MethodResult.Fail;
            }
        }
    }
}
