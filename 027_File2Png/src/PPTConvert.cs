/*
 * Renders presentations with Aspose.Slides. ToPng writes each slide as a numbered PNG at the
 * presentation's slide size and reports it through Message. GetThumb writes the first slide as a
 * JPEG fitted inside a requested box. Both set the Slides license first and dispose the
 * presentation once it has loaded.
 */
using Aspose.Cells.Rendering;
using System;
using System.Diagnostics;
using System.IO;

namespace File2Png
{
    class PPTConvert
    {
        private static bool License()
        {
            try
            {
                new Aspose.Slides.License().SetLicense(line.LineKey());

                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Returns the full slide count even when nPage limits rendering. A slide that fails is
        /// reported with an empty path, and the loop goes on to the next slide.
        /// </summary>
        private static int SaveImage(Aspose.Slides.Presentation presentation, string outPath, int nPage)
        {
            int slides_count = presentation.Slides.Count;
            Message.SendPageCount(slides_count, false);
            // With 10 slides, an nPage of 0 or 12 renders all 10, while an nPage of 3 renders
            // slides 0 to 2.
            if (nPage <= 0 || nPage > slides_count)
                nPage = slides_count;
            // The slide size is truncated to whole numbers and used as the thumbnail's pixel size.
            int nWidth = (int)presentation.SlideSize.Size.Width;
            int nHight = (int)presentation.SlideSize.Size.Height;
            for (int index = 0; index < nPage; index++)
            {
                try
                {
                    // The first slide is written as "0.png" but reported as page 1.
                    // FileMode.CreateNew throws if the file already exists, and the slide is then
                    // reported as failed.
                    string file = Path.Combine(outPath, string.Format("{0}.png", index));
                    using (FileStream fs = new FileStream(file, FileMode.CreateNew))
                    using (var bmp = presentation.Slides[index].GetThumbnail(new System.Drawing.Size(nWidth, nHight)))
                    {
                        bmp.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    Message.SendPngFile(file, index + 1, 1, 1, "");
                } catch (Exception ex)
                {
                    Message.SendPngFile("", index + 1, 1, 1, "");
                }

            }
            return slides_count;
        }
        public static int ToPng(string sourceFile, string outPath, int nPage)
        {
            if (!License())
                return 0;
            Aspose.Slides.Presentation presentation = null;
            try
            {
                // A load failure is swallowed here without logging and leads to the return of 0
                // below.
                presentation = new Aspose.Slides.Presentation(sourceFile);
            } catch (Exception e)
            {
            }
          

            if (presentation == null)
            {
                return 0;
            }
            
            try
            {
                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);

                }

                int ret = SaveImage(presentation, outPath, nPage);
                presentation.Dispose();
                return ret;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                presentation.Dispose();
                return 0;
            }
        }
        public static bool GetThumb(string sourceFile, string img, int w, int h)
        {
            if (!License())
                return false;
            Aspose.Slides.Presentation presentation = null;
            try
            {
                presentation = new Aspose.Slides.Presentation(sourceFile);

                int nWidth = (int)presentation.SlideSize.Size.Width;
                int nHight = (int)presentation.SlideSize.Size.Height;
                // Fits the slide inside w by h by using the smaller of the two scales. A 960x540
                // slide in a 200x200 box gets scales of 0.208 and 0.370; the smaller one is used,
                // giving 200x112. If w or h is not positive, the full slide size is used.
                if (w > 0 && h > 0)
                {
                    float scale_w = (float)w / (float)nWidth;
                    float scale_h = (float)h / (float)nHight;

                    float fScale = scale_w >scale_h? scale_h: scale_w;
                    nWidth = (int)(nWidth * fScale);
                    nHight = (int)(nHight * fScale);
                }
                using (var bmp = presentation.Slides[0].GetThumbnail(new System.Drawing.Size(nWidth, nHight)))
                {
                    bmp.Save(img, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
            finally
            {
                if (presentation != null)

                    presentation.Dispose();
            }
        }
    }
}
