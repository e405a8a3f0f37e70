// Plain stand-in for the project-plan library's Project: no served package reads project plans (.mpp), so it renders one blank page titled with the file name.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PribeVik.Saving;

namespace PribeVik
{
    public class Project
    {
        private readonly string fileName;

        public Project(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The project file was not found.", fileName);
            this.fileName = fileName;
        }

        /// <summary>
        /// The stand-in lays the plan out on one page.
        /// </summary>
        public int GetPageCount()
        {
            return 1;
        }

        public void Save(string fileName, SaveFileFormat format)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
                Save(fs, format);
        }

        public void Save(Stream stream, SaveFileFormat format)
        {
            // One landscape A4 page at 96 dpi.
            using (Bitmap page = new Bitmap(1123, 794))
            using (Graphics g = Graphics.FromImage(page))
            using (Font font = new Font(FontFamily.GenericSansSerif, 16f))
            {
                g.Clear(Color.White);
                g.DrawString(Path.GetFileName(this.fileName), font, Brushes.Black, 40f, 40f);
                page.Save(stream, format == SaveFileFormat.JPEG ? ImageFormat.Jpeg : ImageFormat.Png);
            }
        }
    }
}
