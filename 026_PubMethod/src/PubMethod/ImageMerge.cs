using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace PubMethod
{
    //图片合并
    public static class ImageMerge
    {
        /// <summary>
        /// 批量图片合并：the pictures of strImgFiles ('|' between paths) stacked top to bottom in
        /// the order given, left-aligned on a white canvas as wide as the widest, saved to
        /// strOutImg in the format of its extension. Returns 0, or -1 on failure.
        /// </summary>
        public static int BatchImageMerge(string strImgFiles, string strOutImg)
        {
            List<Bitmap> images = new List<Bitmap>();
            try
            {
                foreach (string strImg in strImgFiles.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    images.Add(new Bitmap(strImg));
                }
                if (images.Count == 0)
                {
                    return -1;
                }
                using (Bitmap outBmp = new Bitmap(images.Max(i => i.Width), images.Sum(i => i.Height)))
                {
                    using (Graphics g = Graphics.FromImage(outBmp))
                    {
                        g.Clear(Color.White);
                        int y = 0;
                        foreach (Bitmap img in images)
                        {
                            g.DrawImage(img, 0, y, img.Width, img.Height);
                            y += img.Height;
                        }
                    }
                    outBmp.Save(strOutImg, pubMethod.picFormat(Path.GetExtension(strOutImg)));
                }
                return 0;
            }
            catch (Exception ex)
            {
                pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "BatchImageMerge:" + ex.Message);
                return -1;
            }
            finally
            {
                foreach (Bitmap img in images)
                {
                    img.Dispose();
                }
            }
        }
    }
}
