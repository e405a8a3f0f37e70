/*
 * Shrinks a PDF by writing each page to its own temporary file, optimizing that file's resources
 * and images, then merging the per-page files into the destination in page order. Process drives
 * the steps: GetTempDirectory makes a fresh folder, CompressPage writes and optimizes one page at
 * a time, and Merge rebuilds the document from the list of temp paths. The compress level is
 * turned into a JPEG quality and a maximum image resolution by two switches. The temp folder is
 * deleted recursively in a finally block, whether the run succeeds, aborts or fails.
 */
using DraneZo;
using DraneZo.Optimization;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DorroNix.Operate
{
    class PDFCompress : ProcessBase
    {
        public PDFCompress(ConvertProgress progress, int sourcePtr)
            : base(progress, sourcePtr)
        {
        }

        public MethodResult Process(PDFCompressTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            // The folder is created before the try, so the finally block can always delete it.
            string tempDir = GetTempDirectory(input.SourcePath);
            List<string> tempFileList = new List<string>();
            try
            {
                using (Document doc = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    // DraneZo pages are 1-based, so the loop runs 1..Count.
                    for (int pageNum = 1; pageNum <= doc.Pages.Count; pageNum++)
                    {
                        // Each page gets a file named by its 1-based number, for example page 3
                        // becomes "{tempDir}/3.pdf". The list keeps page order, which Merge relies
                        // on.
                        string tempFilePath = string.Format("{0}/{1}.pdf", tempDir, pageNum);
                        tempFileList.Add(tempFilePath);
                        CompressPage(doc.Pages[pageNum], input.CompressLevel, tempFilePath);
                        // SetProgress gets the current page number, not a count. A false return
                        // stops the run before merging, and the finally block still removes the
                        // temp folder.
                        if (!SetProgress(pageNum))
                        {
                            return MethodResult.Abort;
                        }
                    }
                }
                Merge(tempFileList, input.DestPath);
                foreach (var tempFile in tempFileList)
                {
                    // These deletes run only on success, ahead of the recursive folder delete in
                    // finally.
                    File.Delete(tempFile);
                }
                return MethodResult.Success;
            }
            catch (Exception ex)
            {
                errorInfo = ex.Message;
                JLog.WriteLog(ex.ToString());
                return MethodResult.Fail;
            }
            finally
            {
                // Recursive delete clears any per-page files left by an abort or an exception.
                Directory.Delete(tempDir, true);
            }
        }

        protected string GetTempDirectory(string sourcePath)
        {
            // The folder name is the source file's name without extension, followed directly by
            // the current tick count, for example "report" plus the ticks, appended to the temp
            // root with no separator added. The ticks keep repeated runs on the same file apart.
            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            string rootDir = PDFUtil.GetTempDirectory();
            string tempDir = rootDir + fileName + DateTime.Now.Ticks;
            Directory.CreateDirectory(tempDir);
            return tempDir;
        }

        protected void CompressPage(Page page, int compressLevel, string filePath)
        {
            // The page is first saved alone into its own document, then reopened from disk so that
            // OptimizeResources works on a file that holds only this page's resources.
            using (Document doc = new Document())
            {
                doc.Pages.Add(page);
                doc.Save(filePath);
            }
            using (Document doc = new Document(filePath))
            {
                OptimizationOptions optimizationOption = new OptimizationOptions();
                optimizationOption.RemoveUnusedObjects = true;
                optimizationOption.RemoveUnusedStreams = true;
                optimizationOption.LinkDuplcateStreams = true;
                optimizationOption.AllowReusePageContent = true;
                optimizationOption.SubsetFonts = true;
                optimizationOption.RemovePrivateInfo = true;
                optimizationOption.UnembedFonts = true;
                optimizationOption.ImageCompressionOptions.CompressImages = true;
                // Quality and maximum resolution both come from the same level, see the two
                // switches below.
                optimizationOption.ImageCompressionOptions.ImageQuality = GetImageQualityCompressType(compressLevel);
                optimizationOption.ImageCompressionOptions.Encoding = ImageEncoding.Unchanged;
                optimizationOption.ImageCompressionOptions.Version = (ImageCompressionVersion)3;
                optimizationOption.ImageCompressionOptions.ResizeImages = true;
                optimizationOption.ImageCompressionOptions.MaxResolution = GetImageSizeByCompressType(compressLevel);
                doc.OptimizeResources(optimizationOption);
                // The optimized document overwrites the single-page file written above.
                doc.Save(filePath);
            }
        }

        protected void Merge(List<string> filePathList, string targetPath)
        {
            // The temp documents stay open until doc.Save, since the added pages come from them.
            // They are disposed after saving, or when saving fails.
            List<Document> doccumentList = new List<Document>();
            try
            {
                using (Document doc = new Document())
                {
                    foreach (string filePath in filePathList)
                    {
                        Document tempDoc = new Document(filePath);
                        doc.Pages.Add(tempDoc.Pages);
                        doccumentList.Add(tempDoc);
                    }
                    doc.Save(targetPath);
                }
            }
            finally
            {
                foreach (Document doc in doccumentList)
                {
                    doc.Dispose();
                }
            }
        }

        /// <summary>
        /// Maps level 1, 2 or 3 to JPEG quality 75, 50 or 25. Level 0 and any other value fall to
        /// the default of 100.
        /// </summary>
        private int GetImageQualityCompressType(int level)
        {
            //0:100,1:75,2:50,3:25
            switch (level)
            {
                case 1:
                    return 75;
                case 2:
                    return 50;
                case 3:
                    return 25;
                default:
                    return 100;
            }
        }

        /// <summary>
        /// Maps levels 2 and 3 to a maximum image resolution of 75. Level 1, level 0 and any other
        /// value give 100.
        /// </summary>
        protected int GetImageSizeByCompressType(int compressType)
        {
            switch (compressType)
            {
                case 1:
                    return 100;
                case 2:
                    return 75;
                case 3:
                    return 75;
                default:
                    return 100;
            }
        }
    }
}
