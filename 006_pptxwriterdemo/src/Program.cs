/*
 * Builds a PowerPoint deck through the Office interop library from three command-line arguments: a
 * folder of text files, a folder of media files and an output path. Text files are sorted by the
 * number in their names, and each one becomes a title-and-body slide whose body font shrinks as
 * the text grows. Every supported, non-empty media file then gets a slide of its own appended
 * after the text slides. The PowerPoint instance is created first and is shared by every step, and
 * it must stay open until SaveAs, Close and Quit run at the end.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace pptxwriterdemo
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: pptxwriterdemo.exe <slidesDir> <mediaDir> <output>");
                return;
            }

            string slidesDir = args[0];
            string mediaDir = args[1];
            string path = args[2];

            Console.WriteLine("slidesDir: " + slidesDir);
            Console.WriteLine("mediaDir: " + mediaDir);
            Console.WriteLine("path: " + path);

            var pptApplication = new Microsoft.Office.Interop.PowerPoint.Application();
            // Alerts are turned off so that PowerPoint dialogs do not stop this unattended run.
            pptApplication.DisplayAlerts = PpAlertLevel.ppAlertsNone;

            // The existing output file is removed before the new deck is saved to that path.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            _Slide pptSlide;
            // Passing msoFalse creates the presentation without a visible window.
            var pptPresentation = pptApplication.Presentations.Add(MsoTriState.msoFalse);
            var pptLayout = pptPresentation.SlideMaster.CustomLayouts[PpSlideLayout.ppLayoutText];

            var txtFiles = Directory.GetFiles(slidesDir, "*.txt");
            // Sorts by number rather than as text, so a name ending in 2 comes before one ending
            // in 10. Each name must have an integer after its first five characters, or int.Parse
            // throws: for example, "abcde12" gives 12.
            Array.Sort(txtFiles, (a, b) =>
            {
                string aName = Path.GetFileNameWithoutExtension(a);
                string bName = Path.GetFileNameWithoutExtension(b);
                int aNumber = int.Parse(aName.Substring(5));
                int bNumber = int.Parse(bName.Substring(5));
                return aNumber - bNumber;
            });

            foreach (var file in txtFiles)
            {
                // An empty text file has no line 0, so its slide gets an empty title and body.
                var lines = File.ReadAllLines(file);
                // A first line longer than 80 characters is not used as a title. In that case the
                // title is empty and the whole file becomes the body.
                var title = lines.Length == 0 || lines[0].Length > 80 ? "" : lines[0];
                var body = lines.Length == 0 || lines[0].Length > 80 ? string.Join("\n", lines) : string.Join("\n", lines.Skip(1));

                // Slides.Count + 1 appends the new slide at the end of the deck.
                pptSlide = pptPresentation.Slides.AddSlide(pptPresentation.Slides.Count + 1, pptLayout);

                int countTotalLongLength = 0;
                foreach (var line in lines)
                {
                    // Each full 100 characters in a line counts as an extra line. A 250-character
                    // line adds 2.
                    countTotalLongLength += line.Length / 100;
                }

                int fontSize = 24;
                int countLongLines = lines.Count() + countTotalLongLength;

                // Each line above 11 takes 2 points off the font size. For example, 12 lines with
                // one 250-character line give 14, so the size is 24 - (14 - 11) * 2 = 18. The
                // clamp below keeps the result between 14 and 24.
                if (countLongLines > 11)
                {
                    fontSize = 24 - (countLongLines - 11) * 2;
                }

                fontSize = Math.Max(14, fontSize);
                fontSize = Math.Min(24, fontSize);

                // Shapes are indexed from 1 in PowerPoint. Indexes 1 and 2 are the title and body
                // placeholders of the text layout.
                var titleTxtRange = pptSlide.Shapes[1].TextFrame.TextRange;
                titleTxtRange.Text = title;
                titleTxtRange.Font.Name = "Arial";
                titleTxtRange.Font.Size = 32;

                var bodyTxtRange = pptSlide.Shapes[2].TextFrame.TextRange;
                bodyTxtRange.Text = body;
                bodyTxtRange.Font.Size = fontSize;
            }

            var mediaFiles = Directory.GetFiles(mediaDir).Select(mediaFile => Path.GetFullPath(mediaFile)).ToArray();
            foreach (var mediaFile in mediaFiles)
            {
                Console.WriteLine("Processing media file: " + mediaFile);

                // check file extension
                var extension = Path.GetExtension(mediaFile).ToLower();

                // set alert level
                pptApplication.DisplayAlerts = PpAlertLevel.ppAlertsNone;
                // A file named .jpeg whose bytes form a WebP VP8 image is skipped instead of being
                // passed to AddPicture.
                if (extension == ".jpeg" && IsWebpv8File(mediaFile))
                {
                    Console.WriteLine("Skipping Webp v8 file: " + mediaFile);
                    continue;
                }

                if (new FileInfo(mediaFile).Length == 0)
                {
                    Console.WriteLine("Skipping empty file: " + mediaFile);
                    continue;
                }

                try
                {
                    // The extension comparison is case-insensitive because the extension was
                    // lowercased above.
                    if (extension == ".jpg" || extension == ".jpeg" || extension == ".png" || extension == ".bmp" ||
                     extension == ".emf" || extension == ".wmf" || extension == ".wdp")
                    {
                        // The slide is added before the media is inserted. If the insert throws,
                        // the catch below logs the error and an empty slide remains in the deck.
                        pptSlide = pptPresentation.Slides.AddSlide(pptPresentation.Slides.Count + 1, pptLayout);
                        pptSlide.Shapes.AddPicture(mediaFile, MsoTriState.msoTrue, MsoTriState.msoTrue, 0, 0);
                    }
                    else if (extension == ".mp4" || extension == ".avi" || extension == ".wmv" || extension == ".mov" ||
                     extension == ".wav" || extension == ".mp4")
                    {
                        pptSlide = pptPresentation.Slides.AddSlide(pptPresentation.Slides.Count + 1, pptLayout);
                        pptSlide.Shapes.AddMediaObject2(mediaFile, MsoTriState.msoTrue, MsoTriState.msoTrue, 0, 0);
                    }
                    else
                    {
                        Console.WriteLine("Unsupported media file: " + mediaFile);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error processing media file: " + mediaFile);
                    Console.WriteLine("Error message: " + ex.Message);
                }
            }

            // The final msoTrue embeds TrueType fonts in the saved file.
            pptPresentation.SaveAs(path, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTrue);
            pptPresentation.Close();
            pptApplication.Quit();
            Console.WriteLine("pptApplication.Quit()");
        }

        /// <summary>
        /// Returns true only when the file starts with RIFF and bytes 8 to 15 read WEBPVP8 followed
        /// by a space. If the file is too short, the unread buffer bytes stay zero and the checks
        /// fail.
        /// </summary>
        private static bool IsWebpv8File(string filePath)
        {
            const int riffOffset = 0;
            const int riffLength = 4;
            const int vp8Offset = 8;
            const int vp8Length = 8;

            bool riffHeaderFound = false;
            bool vp8HeaderFound = false;

            try
            {
                byte[] riffBuffer = new byte[riffLength];
                byte[] vp8Buffer = new byte[vp8Length];

                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    fs.Read(riffBuffer, riffOffset, riffLength);
                    fs.Seek(vp8Offset, SeekOrigin.Begin);
                    fs.Read(vp8Buffer, 0, vp8Length);
                }

                if (riffBuffer[0] == 'R' && riffBuffer[1] == 'I' && riffBuffer[2] == 'F' && riffBuffer[3] == 'F')
                {
                    riffHeaderFound = true;
                }

                if (vp8Buffer[0] == 'W' && vp8Buffer[1] == 'E' && vp8Buffer[2] == 'B' && vp8Buffer[3] == 'P' && vp8Buffer[4] == 'V' && vp8Buffer[5] == 'P' && vp8Buffer[6] == '8' && vp8Buffer[7] == ' ')
                {
                    vp8HeaderFound = true;
                }
            }
            catch (Exception ex)
            {
                // If the file cannot be opened or read, the error is logged and the file is
                // treated as not WebP, so it still goes through the normal media path.
                Console.WriteLine($"Error: {ex.Message}");
                return false;
            }

            return riffHeaderFound && vp8HeaderFound;
        }
    }
}
