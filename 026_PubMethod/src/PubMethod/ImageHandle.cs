/*
 * Static GDI+ helpers that rotate or flip a bitmap in place, redraw a bitmap at a new size with
 * its alpha scaled, and draw a bitmap rotated onto a larger canvas. ImageDeal checks its input and
 * forwards to ImageRotate, so it changes the caller's own bitmap. ImageCompress makes a new bitmap
 * that the caller owns and must dispose. The int-returning methods give 0 on success and -1 on
 * failure instead of throwing. TextHandle feeds its rendered text through ImageCompress and then
 * ImageRotate.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Common.Define;

namespace PubMethod
{
    //图片处理类
    public class ImageHandle
    {
        //图片处理
        public static int ImageDeal(
            Bitmap InBmp,
            out Bitmap OutBmp,
            int nImgWidth,
            int nImgHeight,
            float fImgHResolution,
            float fImgVResolution,
            int nImgTransparent,
            int nImgRotate)
        {
            int nRes = -1;
            OutBmp = null;
            if (InBmp == null)
            {
                return nRes;
            }
            // OutBmp is the same object as InBmp, not a copy, so the rotation below also changes
            // the bitmap the caller passed in.
            OutBmp = InBmp;

            if (OutBmp == null)
            {
                return nRes;
            }

            //旋转处理
            nRes = ImageRotate(OutBmp, nImgRotate);

            return nRes;
        }

        //压缩图片
        public static int ImageCompress(
            Bitmap InBmp,
            out Bitmap OutBmp,
            int nOutImgWidth,
            int nOutImgHeight,
            float fImgHResolution,
            float fImgVResolution,
            int nImgTransparent)
        {
            // OutBmp stays null on every failure path, so callers can test it as well as the
            // return code.
            OutBmp = null;
            int nRes = -1;

            if (InBmp == null)
            {
                return nRes;
            }

            // Clamped to 0..100 and used as opacity: 150 becomes 100 and gives alpha 1.0, which
            // keeps the source alpha, while -5 becomes 0 and gives a fully transparent result.
            if (nImgTransparent < 0)
            {
                nImgTransparent = 0;
            }
            else if (nImgTransparent > 100)
            {
                nImgTransparent = 100;
            }
            float alpha = nImgTransparent / 100.0f;//透明度因子
            if (fImgHResolution < 96)
            {
                fImgHResolution = 96;
            }
            if (fImgVResolution < 96)
            {
                fImgVResolution = 96;
            }

            // A width or height of zero or less keeps the source's size, so passing 0 and 0
            // redraws at the original dimensions.
            if (nOutImgWidth <= 0)
            {
                nOutImgWidth = InBmp.Width;
            }

            if (nOutImgHeight <= 0)
            {
                nOutImgHeight = InBmp.Height;
            }

            try
            {
                // new Bitmap(w, h) is 32bpp ARGB, so the scaled alpha survives in the output.
                OutBmp = new Bitmap(nOutImgWidth, nOutImgHeight);
                using (ImageAttributes ia = new ImageAttributes())
                using (Graphics g = Graphics.FromImage(OutBmp))
                {
                    ColorMatrix cm = new ColorMatrix();
                    // Matrix33 multiplies each pixel's alpha and the rest of the identity matrix
                    // leaves RGB unchanged; alpha 0.5 halves every pixel's alpha.
                    cm.Matrix33 = alpha;//透明度
                    ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    // The whole source is stretched into the whole target with no aspect ratio
                    // kept; a 200x100 source drawn at 100x100 is squeezed horizontally.
                    g.DrawImage(InBmp,
                                new Rectangle(0, 0, OutBmp.Width, OutBmp.Height),
                                0,
                                0,
                                InBmp.Width,
                                InBmp.Height,
                                GraphicsUnit.Pixel,
                                ia);
                    // This is set only after DrawImage returns, so any exception leaves the result
                    // at -1.
                    nRes = 0;
                }
            }
            catch
            {
                // A bitmap left incomplete by an exception is disposed, so callers never receive a
                // half-drawn image.
                if (OutBmp != null)
                {
                    OutBmp.Dispose();
                    OutBmp = null;
                }
            }
            return nRes;
        }

        //图片旋转
        public static int ImageRotate(Bitmap OutBmp, int nRotate)
        {
            int nRet = -1;
            try
            {
                if (OutBmp == null)
                {
                    return nRet;
                }

                RotateFlipType RotateAngle = RotateFlipType.RotateNoneFlipNone;
                switch ((EnumImgRotate)nRotate)
                {
                    case EnumImgRotate.ROTATE_90:
                        {
                            RotateAngle = RotateFlipType.Rotate90FlipNone;
                            break;
                        }
                    case EnumImgRotate.ROTATE_180:
                        {
                            RotateAngle = RotateFlipType.Rotate180FlipNone;
                            break;
                        }
                    case EnumImgRotate.ROTATE_270:
                        {
                            RotateAngle = RotateFlipType.Rotate270FlipNone;
                            break;
                        }
                    case EnumImgRotate.ROTATE_HORI:
                        {
                            RotateAngle = RotateFlipType.RotateNoneFlipX;
                            break;
                        }
                    case EnumImgRotate.ROTATE_VERT:
                        {
                            RotateAngle = RotateFlipType.Rotate180FlipX;
                            break;
                        }
                    // ROTATE_0 and any code not listed fall here, and RotateNoneFlipNone is still
                    // applied, so the method reports success for them.
                    default:
                        {
                            break;
                        }
                }
                // RotateFlip changes the bitmap in place; 90 and 270 swap its size, so 300x100
                // becomes 100x300.
                OutBmp.RotateFlip(RotateAngle);

                nRet = 0;
            }
            catch { }

            // Stays -1 when RotateFlip threw, because the catch swallows the exception.
            return nRet;
        }

        /// <summary>
        /// Euclidean length sqrt(a² + b²); for 3 and 4 this gives 5.
        /// </summary>
        public static double hypotenuse(double a, double b)
        {
            return System.Math.Sqrt(System.Math.Pow(a, 2) + System.Math.Pow(b, 2));
        }

        /// <summary>
        /// fontSize is not used. The returned bitmap is not disposed here, so the caller owns the
        /// bitmap.
        /// </summary>
        public static Bitmap rotateImage(Bitmap srcBmp, float angle, int fontSize)
        {
            // The canvas is 50 pixels wider and taller than the source, with the image drawn 30
            // pixels in, to leave room for corners swung out by the rotation; a 100x40 source gets
            // a 150x90 canvas, and anything rotated past its edges is clipped.
            const int DESEQ = 30;
            Bitmap returnBitmap = new Bitmap(srcBmp.Width + DESEQ + 20, srcBmp.Height + DESEQ + 20);
            Graphics g = Graphics.FromImage(returnBitmap);
            // 使用最近邻插值法
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            //将当前图形的原点移到由srcBmp.Width / 2和srcBmp.Height / 2形成的点
            //我们想要旋转围绕中心点因此移动到那里
            g.TranslateTransform((float)srcBmp.Width / 2, (float)srcBmp.Height / 2);

            //现在旋转
            g.RotateTransform(angle);

            //取消转换应用到原始图像平移到左上角和应用的旋转中心点（在这里，我们不需要调用缩放变换，因为我们是我们不缩放任何东西。）
            g.TranslateTransform(-(float)srcBmp.Width / 2, -(float)srcBmp.Height / 2);

            // The source's top-left is placed at (30, 30) inside the rotated coordinate system set
            // up above.
            g.DrawImage(srcBmp, new Point(DESEQ, DESEQ));
            // The Graphics is released before returning so the bitmap can be used freely by the
            // caller.
            g.Dispose();

            return returnBitmap;
        }
    }
}
