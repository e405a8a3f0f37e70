/*
 * Merges and extracts pages of Word documents. WordPageSpilter produces one document per page
 * index, and each is appended to a new document with KeepDifferentStyles before the result is
 * saved to DestPath. Progress goes through SetProgress, and a false return stops with Abort before
 * anything is saved.
 */
using System;
using DorroNix.App;
using DorroNix.Entity;

namespace DorroNix.Operate
{
    public class WordOperator : OperateBase
    {
        public WordOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Merge(MergeTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                int pageNum = 1;
                // The merged document starts empty; every page is added by AppendDocument.
                ZenbeMex.Document docMerged = new ZenbeMex.Document();
                foreach (MergeTaskInput.FileItem fileItem in input.SourceFileList)
                {
                    ZenbeMex.Document doc = PDFUtil.GetWordDocument(fileItem.FilePath, fileItem.Password);
                    // One splitter serves all requested pages of this source file.
                    WordPageSpilter spilter = new WordPageSpilter(doc);
                    foreach (int pageIndex in fileItem.Pages)
                    {
                        // KeepDifferentStyles keeps a page's own styles when they clash with
                        // styles already in the merged document.
                        docMerged.AppendDocument(spilter.GetDocumentOfPage(pageIndex), ZenbeMex.ImportFormatMode.KeepDifferentStyles);
                    }
                    // Progress counts finished source files from 1, not pages.
                    if (!SetProgress(pageNum++))
                    {
                        return MethodResult.Abort;
                    }
                }
                docMerged.Save(input.DestPath);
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
                // The password reaches the loader through LoadOptions rather than through
                // PDFUtil.GetWordDocument.
                ZenbeMex.Document doc = new ZenbeMex.Document(input.SourcePath, new ZenbeMex.Loading.LoadOptions(input.Password));
                WordPageSpilter spilter = new WordPageSpilter(doc);

                ZenbeMex.Document docMerged = new ZenbeMex.Document();
                foreach (int pageIndex in input.ExtractPages)
                {
                    ZenbeMex.Document pageDoc = spilter.GetDocumentOfPage(pageIndex);
                    docMerged.AppendDocument(pageDoc, ZenbeMex.ImportFormatMode.KeepDifferentStyles);
                    // Progress reports the page index just appended, in the order of ExtractPages.
                    if (!SetProgress(pageIndex))
                    {
                        return MethodResult.Abort;
                    }
                }
                docMerged.Save(input.DestPath);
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
