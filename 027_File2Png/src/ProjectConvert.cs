/*
 * Renders project files with the PribeVik library. ToPng reports the library's page count, but it
 * saves the project to 0.png with a single Save call and reports only that one image. GetThumb
 * saves a JPEG either directly or through Utile.ImageScale when a box is given. Both set the
 * license first and return failure values instead of throwing.
 */
using System;
using System.IO;

namespace File2Png
{
    class ProjectConvert
    {
        private static bool License()
        {
            try
            {
                new PribeVik.License().SetLicense(line.LineKey());
                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
        }
        public static int ToPng(string sourceFile, string outPath, int nPage)
        {
            if (!License())
                return 0;
            try
            {
                PribeVik.Project project = new PribeVik.Project(sourceFile);
                // The reported count comes from GetPageCount, while the method returns 1 on
                // success whatever that count is.
                Message.SendPageCount(project.GetPageCount(), false);
                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);
                }
                string file = Path.Combine(outPath, "0.png");
                project.Save(file, PribeVik.Saving.SaveFileFormat.PNG);
                Message.SendPngFile(file, 1, 1, 1, "");
                return 1;
            } catch (Exception e)
            {
                // Any failure, including a load failure, is reported to the host as page 1 with an
                // empty path, in addition to the console log.
                Message.SendPngFile("", 1, 1, 1, "");
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return 0;
            }
         }
        public static bool GetThumb(string sourceFile, string img, int w, int h)
        {
            if (!License())
                return false;
            System.IO.MemoryStream stream = null;
            try
            {
                PribeVik.Project project = new PribeVik.Project(sourceFile);
                // If w or h is below 1, no scaling is done and the image is saved at the size the
                // library produces.
                if (w < 1 || h < 1)
                {
                    project.Save(img, PribeVik.Saving.SaveFileFormat.JPEG);
                }
                else
                {
                    stream = new System.IO.MemoryStream();
                    project.Save(stream, PribeVik.Saving.SaveFileFormat.JPEG);
                    // Rewinds the stream so ImageScale reads the JPEG from its start.
                    stream.Position = 0;
                    using (var thumb = Utile.ImageScale(stream, w, h))
                    {
                        thumb.Save(img);
                    }
                }

                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            } finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }
    }
}
