using System;
using System.Drawing;
using System.IO;

namespace PubMethod
{
    //图片加水印
    public static class ImageWatermark
    {
        /// <summary>
        /// 图片添加水印：strWaterType 1 text (strWaterContent is the text), 2 image (strWaterContent
        /// is the watermark picture); strPos 0 tiles the picture, 1-9 are the cells of a 3x3 grid
        /// from the top-left; strTrans 0-100 (100 opaque); strRotate an EnumImgRotate code 0-5;
        /// strScale a percentage added to the size. Returns 0, or -1 on failure.
        /// </summary>
        public static int ImageAddWatermark(string strSrcImg, string strOutImg, string strWaterType, string strWaterContent,
            string strPos, string strTrans, string strRotate, string strScale)
        {
            return AddWatermark(strSrcImg, strOutImg, strWaterType, strWaterContent, strPos, strTrans, strRotate, strScale, TextHandle.m_strFontName);
        }

        /// <summary>
        /// 门面接口：the same watermark on each picture of strSrcImgs ('|' between paths), written
        /// under its own name into strOutDir; text in font strFontName. Returns 0 when every
        /// picture was done, else -1.
        /// </summary>
        public static int ImageWatermarkHandle(string strSrcImgs, string strOutDir, string strWaterType, string strWaterContent,
            string strPos, string strTrans, string strFontName)
        {
            int nRes = 0;
            if (!Directory.Exists(strOutDir))
            {
                Directory.CreateDirectory(strOutDir);
            }
            foreach (string strImg in strSrcImgs.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string strOutImg = Path.Combine(strOutDir, Path.GetFileName(strImg));
                if (AddWatermark(strImg, strOutImg, strWaterType, strWaterContent, strPos, strTrans, "0", "0", strFontName) != 0)
                {
                    nRes = -1;
                }
            }
            return nRes;
        }

        private static int AddWatermark(string strSrcImg, string strOutImg, string strWaterType, string strWaterContent,
            string strPos, string strTrans, string strRotate, string strScale, string strFontName)
        {
            Bitmap waterBmp = null;
            try
            {
                int nTrans = int.Parse(strTrans);
                int nRotate = int.Parse(strRotate);
                int nScale = int.Parse(strScale);
                if ("1" == strWaterType)
                {
                    int nFontSize = TextHandle.m_nFontSize + (int)(TextHandle.m_nFontSize * (nScale / 100.0F));
                    TextHandle.TextDeal(strWaterContent, out waterBmp, 0, 0, strFontName, nFontSize, nTrans, nRotate);
                }
                else if ("2" == strWaterType)
                {
                    using (Bitmap srcWater = new Bitmap(strWaterContent))
                    {
                        int nWidth = Math.Max(1, srcWater.Width + (int)(srcWater.Width * (nScale / 100.0F)));
                        int nHeight = Math.Max(1, srcWater.Height + (int)(srcWater.Height * (nScale / 100.0F)));
                        ImageHandle.ImageCompress(srcWater, out waterBmp, nWidth, nHeight, 96, 96, nTrans);
                    }
                    ImageHandle.ImageRotate(waterBmp, nRotate);
                }
                if (waterBmp == null)
                {
                    return -1;
                }

                Bitmap outBmp;
                using (Bitmap srcBmp = new Bitmap(strSrcImg))
                {
                    outBmp = new Bitmap(srcBmp);
                }
                using (outBmp)
                {
                    using (Graphics g = Graphics.FromImage(outBmp))
                    {
                        int nPos = int.Parse(strPos);
                        if (0 == nPos)
                        {
                            //铺满，间隔10像素
                            for (int x = 0; x < outBmp.Width; x += waterBmp.Width + 10)
                            {
                                for (int y = 0; y < outBmp.Height; y += waterBmp.Height + 10)
                                {
                                    g.DrawImage(waterBmp, x, y, waterBmp.Width, waterBmp.Height);
                                }
                            }
                        }
                        else
                        {
                            //九宫格，居中于格内
                            int nCellWidth = outBmp.Width / 3;
                            int nCellHeight = outBmp.Height / 3;
                            int nCol = (nPos - 1) % 3;
                            int nRow = (nPos - 1) / 3;
                            g.DrawImage(waterBmp,
                                nCol * nCellWidth + (nCellWidth - waterBmp.Width) / 2,
                                nRow * nCellHeight + (nCellHeight - waterBmp.Height) / 2,
                                waterBmp.Width, waterBmp.Height);
                        }
                    }
                    outBmp.Save(strOutImg, pubMethod.picFormat(Path.GetExtension(strOutImg)));
                }
                return 0;
            }
            catch (Exception ex)
            {
                pubMethod.writelog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "errlog.txt"), "ImageAddWatermark:" + ex.Message);
                return -1;
            }
            finally
            {
                if (waterBmp != null)
                {
                    waterBmp.Dispose();
                }
            }
        }
    }
}
