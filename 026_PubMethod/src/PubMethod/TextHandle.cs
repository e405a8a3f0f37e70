/*
 * Renders a string as a bitmap of black text on a transparent background. TextDeal trims the text
 * and builds a font, falling back to Arial, and TextToBitmap measures and draws the text at its
 * natural size. ImageHandle.ImageCompress then scales that drawing to the requested size and
 * applies the opacity, and ImageHandle.ImageRotate turns the result in place. TextDeal returns 0
 * on success or -1 on failure, and the caller owns and must dispose OutBmp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace PubMethod
{
    //文字处理类
    public class TextHandle
    {
        /// <summary>
        /// Public static fields, so a change made by any code is seen by every caller.
        /// </summary>
        public static string m_strFontName = "宋体";
        public static int m_nFontSize = 26;

        //文字处理
        public static int TextDeal(
            string strText,
            out Bitmap OutBmp,
            int nOutImgWidth,
            int nOutImgHeight,
            string strFontName,
            int nFontSize,
            int nImgTransparent,
            int nImgRotate)
        {
            int nRes = -1;
            OutBmp = null;

            // Null becomes empty, so null, empty and whitespace-only text all return -1 with
            // OutBmp null.
            strText = (strText ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(strText))
            {
                return nRes;
            }

            // Width and height both 0 equal Rectangle.Empty, so the measured text size is used; if
            // only one is zero or less, ImageCompress swaps in the measured size for that side.
            Rectangle rect = new Rectangle(0, 0, nOutImgWidth, nOutImgHeight);

            Font font = CreateTextFont(strFontName, nFontSize);
            TextToBitmap(strText, out OutBmp, font, rect, Color.Black, Color.Transparent, nImgTransparent);
            // The font is needed only for measuring and drawing, which are finished by this point.
            font.Dispose();
            if (OutBmp == null)
            {
                return nRes;
            }

            //旋转处理
            nRes = ImageHandle.ImageRotate(OutBmp, nImgRotate);

            return nRes;
        }

        //文字转图片
        private static int TextToBitmap(
            string strText,
            out Bitmap OutBmp,
            Font font,
            Rectangle rect,
            Color fontcolor,
            Color backColor,
            int nImgTransparent)
        {
            int nRes = -1;
            OutBmp = null;
            Bitmap SrcBmp = null;
            try
            {
                // GenericTypographic leaves out the extra padding of the default format and is
                // used for both measuring and drawing, so the box fits the glyphs tightly.
                StringFormat strFormat = StringFormat.GenericTypographic;
                SizeF sizef = MeasureText(strText, font, PointF.Empty, strFormat);
                // Rounding up keeps fractional sizes from cutting glyphs; 120.3 becomes 121.
                int w = (int)Math.Ceiling(sizef.Width);
                int h = (int)Math.Ceiling(sizef.Height);
                if (rect == Rectangle.Empty)
                {
                    rect = new Rectangle(0, 0, w, h);
                }
                Rectangle tmpRect = new Rectangle(0, 0, w, h);
                // If MeasureText failed and returned 0x0, this constructor throws, the catch below
                // swallows it, and -1 is returned.
                SrcBmp = new Bitmap(tmpRect.Width, tmpRect.Height);
                using (Graphics g = Graphics.FromImage(SrcBmp))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    using (SolidBrush backBrush = new SolidBrush(backColor))
                    using (SolidBrush foreBrush = new SolidBrush(fontcolor))
                    {
                        g.FillRectangle(backBrush, tmpRect);
                        g.DrawString(strText, font, foreBrush, tmpRect, strFormat);
                    }
                }
                // ImageCompress draws into a new bitmap, so SrcBmp can be disposed in finally
                // without affecting OutBmp.
                nRes = ImageHandle.ImageCompress(
                    SrcBmp,
                    out OutBmp,
                    rect.Width,
                    rect.Height,
                    96,
                    96,
                    nImgTransparent);
            }
            catch
            {

            }
            finally
            {
                if (SrcBmp != null)
                {
                    SrcBmp.Dispose();
                    SrcBmp = null;
                }
            }
            return nRes;
        }

        //测量文字区域大小
        public static SizeF MeasureText(string StrText, Font font, PointF origin, StringFormat stringFormat)
        {
            Bitmap bmp = null;
            SizeF sizef = new SizeF(0, 0);
            try
            {
                // The 1x1 bitmap only supplies a Graphics for MeasureString.
                bmp = new System.Drawing.Bitmap(1, 1);//New and dispose is low efficient
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    sizef = g.MeasureString(StrText, font, origin, stringFormat);
                }
            }
            catch
            {
            }
            finally
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
            }
            // This is 0x0 when measuring threw.
            return sizef;
        }

        //生成字体
        public static Font CreateTextFont(string strFontName, int nFontSize)
        {
            // Null or empty names fall back to Arial.
            strFontName = string.IsNullOrEmpty(strFontName) ? "Arial" : strFontName;
            try
            {
                return new Font(strFontName, (float)nFontSize);
            }
            catch
            {
                // The size is in points; a size of zero or less makes this fallback throw too, and
                // that exception leaves the method.
                return new Font("Arial", (float)nFontSize);
            }
        }
    }
}
