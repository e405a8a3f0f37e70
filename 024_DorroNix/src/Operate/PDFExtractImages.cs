/*
 * Writes every image resource of chosen PDF pages to JPEG files in a destination folder, reporting
 * each finished page number as progress.
 */
using DraneZo;
using DorroNix.App;
using DorroNix.Entity;
using System;
using System.Drawing.Imaging;
using System.IO;

namespace DorroNix.Operate
{
    public class PDFExtractImages : ProcessBase
    {
        public PDFExtractImages(ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
        {
        }

        public MethodResult Extract(ExtractTaskInput input, out string errorInfo)
        {
            errorInfo = string.Empty;
            try
            {
                using (Document pdfDoc = PDFUtil.GetPDFDocument(input.SourcePath, input.Password))
                {
                    foreach (int pageNum in input.ExtractPages)
                    {
                        // Only images listed in the page's own resources are read; the collection
                        // is 1-based, so j runs from 1 to Count.
                        XImageCollection images = pdfDoc.Pages[pageNum].Resources.Images;
                        for (int j = 1; j <= images.Count; j++)
                        {
                            // Files are named by page and image index, for example the second
                            // image on page 4 becomes "P4_2.jpg". FileMode.Create overwrites an
                            // existing file of that name.
                            string fileName = string.Format("P{0:G}_{1:G}.jpg", pageNum, j);
                            fileName = Path.Combine(input.DestPath, fileName);
                            XImage image = images[j];
                            //select the file stream where you want to save the object 
                            using (FileStream imageStream = new FileStream(fileName, FileMode.Create))
                            {
                                // save the image to stream 
                                image.Save(imageStream, ImageFormat.Jpeg);
                            }
                        }
                        // Progress is reported after all images of the page are written; a false
                        // return stops before the next page.
                        if (!SetProgress(pageNum))
                        {
                            return MethodResult.Abort;
                        }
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
