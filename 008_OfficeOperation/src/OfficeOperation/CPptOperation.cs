/*
 * Rebuilds a PowerPoint presentation as pictures. PptToImg exports every source slide as a JPG
 * into a per-process temporary folder, then ImgToPpt builds a new presentation with one blank
 * slide per image and saves it to the destination. Both steps run inside the constructor, in that
 * order, and the temporary folder is deleted afterwards. GetResultValue returns the new slide
 * count, ERROR_FILE_PAGENUM_0 when the source has no slides, or -1 on failure.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace OfficeOperation
{
    public class CPptOperation
    {
        readonly String m_strSourcePath;
        readonly String m_strDesPath;
        /// <summary>
        /// Stays -1 when PptToImg fails, because no branch below assigns it in that case.
        /// </summary>
        int intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;

        public CPptOperation(String strSourceFilePath, String strDesFilePath)
        {
            try
            {
                m_strSourcePath = strSourceFilePath;
                m_strDesPath = strDesFilePath;
                //create temp folder
                String basepath = AppDomain.CurrentDomain.BaseDirectory;
                // The folder is BaseDirectory\TEMP\temp<process id>, for example ...\TEMP\temp4120
                // for process 4120. Each run therefore gets its own image folder.
                String tmpfilepath = System.IO.Path.Combine(System.IO.Path.Combine(basepath, "TEMP"), "temp" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
                if (!System.IO.Directory.Exists(tmpfilepath))
                {
                    System.IO.Directory.CreateDirectory(tmpfilepath);
                }
                String strFileName = System.IO.Path.GetFileNameWithoutExtension(m_strSourcePath);
                String strFilterName = "jpg";
                // The trailing backslash is needed because both helpers join this prefix straight
                // onto the file name.
                String strImgOutPath = tmpfilepath + @"\";
                int nPageCount = 0;
                // PptToImg returns 0 once the source has opened, even if some slides failed to
                // export; only -1 skips the rebuild.
                if ((int)Common.Define.EnumReturnCode.ERROR_ABNORMAL != PptToImg(strImgOutPath, strFileName, strFilterName, ref nPageCount))
                {
                    if (nPageCount == 0)
                    {
                        intResult = (int)Common.Define.EnumReturnCode.ERROR_FILE_PAGENUM_0;
                    }
                    else
                    {
                        intResult = ImgToPpt(strImgOutPath, strFileName, strFilterName, nPageCount);
                    }
                }
                //delete temp folder
                if (System.IO.Directory.Exists(tmpfilepath))
                {
                    // Deleting recursively removes the exported images together with the folder.
                    System.IO.Directory.Delete(tmpfilepath, true);
                }
            }
            catch
            {
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
        }

        public int GetResultValue()
        {
            return intResult;
        }

        /// <summary>
        /// Opens the source read-only with no window and sets nPageCount to its slide count before
        /// exporting. The caller gets the count even if some exports fail. Each slide i is written
        /// to "{strImgOutPath}{strFileName}_{i}.{strFilterName}". The method returns 0, or -1 if
        /// opening or counting throws.
        /// </summary>
        public int PptToImg(String strImgOutPath, String strFileName, String strFilterName, ref int nPageCount)
        {
            int intResult = 0;
            Microsoft.Office.Interop.PowerPoint.Application app = null;
            Microsoft.Office.Interop.PowerPoint.Presentation pptPres = null;
            try
            {
                app = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
                pptPres = app.Presentations.Open(m_strSourcePath, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                nPageCount = pptPres.Slides.Count;
                for (int i = 1; i <= nPageCount; i++)
                {
                    try
                    {
                        String foutImgName = string.Format("{0}{1}_{2}.{3}", strImgOutPath, strFileName, i, strFilterName);
                        pptPres.Slides[i].Export(foutImgName, strFilterName, 0, 0);
                    }
                    catch
                    {
                        // A failed slide is logged with its 1-based number, and the loop carries
                        // on; that slide's image is simply missing later.
                        CLog.writelog("Log.txt", "PptToImg Failed pages:" + i.ToString());
                    }
                }
            }
            catch
            {
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
            finally
            {
                // The presentation is closed and PowerPoint quit even after a failure, so the
                // instance started here does not stay open.
                if (pptPres != null) { pptPres.Close(); }
                if (app != null) { app.Quit(); }
            }
            return intResult;
        }

        /// <summary>
        /// Creates a windowless presentation, adds a blank slide for each exported image that
        /// exists, saves it to m_strDesPath, and returns its slide count. It returns -1 when no
        /// slide was added or when anything outside the per-slide handling throws.
        /// </summary>
        public int ImgToPpt(String strImgOutPath, String strFileName, String strFilterName, int nPageCount)
        {
            int intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            Microsoft.Office.Interop.PowerPoint.Application app = null;
            Microsoft.Office.Interop.PowerPoint.Presentation newPPTPres = null;

            try
            {
                app = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
                newPPTPres = app.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
                // Going from the last image to the first and always inserting at position 1 keeps
                // the original order. For 3 slides, the steps give [3], then [2,3], then [1,2,3].
                for (int i = nPageCount; i >= 1; i--)
                {
                    try
                    {
                        String imgPath = string.Format("{0}{1}_{2}.{3}", strImgOutPath, strFileName, i, strFilterName);
                        if (File.Exists(imgPath))
                        {
                            Microsoft.Office.Interop.PowerPoint.Slide slide = newPPTPres.Slides.Add(1, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank);
                            //picture
                            Microsoft.Office.Interop.PowerPoint.Shape imgShape = slide.Shapes.AddPicture(imgPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, 0, 0, -1, -1);
                            // Scaling to 1 relative to the original size keeps the picture at 100%
                            // of its source dimensions.
                            imgShape.ScaleHeight(1, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoScaleFrom.msoScaleFromTopLeft);
                            imgShape.ScaleWidth(1, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoScaleFrom.msoScaleFromTopLeft);
                        }
                    }
                    catch
                    {
                        // Logs the slide number whose image could not be inserted, and continues
                        // with the next one.
                        CLog.writelog("Log.txt", "ImgToPpt Failed pages:" + i.ToString());
                    }
                }
                newPPTPres.SaveAs(m_strDesPath, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                // With no slides added, the result stays -1 even though the file was saved.
                if (newPPTPres.Slides.Count > 0)
                {
                    intResult = newPPTPres.Slides.Count;
                }
            }
            catch
            {
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
            finally
            {
                if (newPPTPres != null) { newPPTPres.Close(); }
                if (app != null) { app.Quit(); }
            }
            return intResult;
        }
    }
}
