/*
 * Renders a mail file as images by loading it with Aspose.Email, saving it into an in-memory HTML
 * or MHTML stream, and handing that stream to a ZenbeMex document that wordConvert then renders.
 * ToPng and GetThumb each call License first. The ZenbeMex license is set next, just before its
 * document is built, so the two libraries are licensed in that order. Exceptions are caught and
 * logged to the console, and both public methods dispose the memory stream in finally.
 */
using Aspose.Cells.Rendering;
using System;
using System.IO;


namespace File2Png
{
    class EmailConvert
    {
        /// <summary>
        /// Returns false instead of throwing, so each caller can bail out with its own failure
        /// value: 0 from ToPng, false from GetThumb.
        /// </summary>
        private static bool License()
        {
            try
            {
                new Aspose.Email.License().SetLicense(line.LineKey());

                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
        }
        /// <summary>
        /// Returns whatever wordConvert.SaveImage yields, or -1 if licensing, loading or rendering
        /// throws. The stream stays owned by ToPng, which disposes it.
        /// </summary>
        private static int StartConvert(System.IO.MemoryStream stream, string outPath, int nPage)
        {
            try
            {
                new ZenbeMex.License().SetLicense(line.LineKey());
                ZenbeMex.LoadOptions options = new ZenbeMex.LoadOptions()
                {
                    LoadFormat = ZenbeMex.LoadFormat.Html,
                };
                return wordConvert.SaveImage(new ZenbeMex.Document(stream, options), outPath, nPage);

            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return -1;
            }
        }
        public static int ToPng(string sourceFile, string outPath, int nPage)
        {
            // A licensing failure returns 0, the same value as a load or save failure below.
            if (!License())
                return 0;
            System.IO.MemoryStream stream = null;
            try
            {
                Aspose.Email.MailMessage message = Aspose.Email.MailMessage.Load(sourceFile);
                // The output folder is created only after the message has loaded, so a mail that
                // cannot be read leaves no new folder behind.
                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);

                }
                stream = new System.IO.MemoryStream();
                message.Save(stream, Aspose.Email.SaveOptions.DefaultHtml);
                return StartConvert(stream, outPath, nPage);
              
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return 0;
            } finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }
        public static bool GetThumb(string sourceFile, string img, int w, int h)
        {
            if (!License())
                return false;
            System.IO.MemoryStream stream = null;
            try
            {
                stream = new System.IO.MemoryStream();
                Aspose.Email.MailMessage message = Aspose.Email.MailMessage.Load(sourceFile);
                // Unlike ToPng, this path saves and loads MHTML rather than HTML, and it creates
                // no output folder.
                message.Save(stream, Aspose.Email.SaveOptions.DefaultMhtml);
                new ZenbeMex.License().SetLicense(line.LineKey());
                ZenbeMex.LoadOptions options = new ZenbeMex.LoadOptions()
                {
                    LoadFormat = ZenbeMex.LoadFormat.Mhtml,
                };
                // The value returned by GetWordThumb is not checked, so only an exception turns
                // the result into false.
                wordConvert.GetWordThumb(new ZenbeMex.Document(stream, options), img, w, h);
                return true;

            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
