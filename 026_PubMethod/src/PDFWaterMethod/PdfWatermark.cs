/*
 * Adds text and image watermarks to DraneZo PDF documents, using GDI+ to render text into bitmaps
 * and to rotate, resize and re-encode images as PNG before they are placed. The document-wide
 * methods loop over pages from 1 to Count, add ImageStamps page by page and save the document to a
 * given path. The per-page entry PdfPageAddWatermark parses its string settings and routes to a
 * text or an image handler, and neither handler saves. Those handlers split the page's bleed box
 * into a three-by-three grid, pick a cell from the position code and fit the watermark to that
 * cell. They then hand the bitmap to PdfAddStamp, which either centres it in the cell or tiles it
 * across the page as watermark artifacts. Results are 0 for success and -1 for failure, most
 * exceptions are caught inside, and every member is static with no state shared between calls.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;
using DraneZo;

using Common;

using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Image = System.Drawing.Image;
using ImageFormat = System.Drawing.Imaging.ImageFormat;

namespace PDFWaterMethod
{
    /// <summary>
    /// 实现PDF加水印功能
    /// </summary>
    public class PdfWatermark
    {

        /// <summary>
        /// 给PDF添加水印
        /// </summary>
        /// <param name="pdfFile">生成的PDF文件</param>
        /// <param name="waterType">水印类型1.文本 2.图片 3.删除原有水印（参数类型6）</param>
        /// <param name="waterText">水印文本，若为图片则放图片路径</param>
        /// <param name="pdfPath">原始的PDF文件路径</param>
        /// <param name="tempFolder">临时文件夹</param>
        /// <returns>0成功 -1失败</returns>
        public static int WaterMark(Document pdfFile, int waterType, string waterText, string pdfPath, string tempFolder, float nWidth = 0, float nHeight = 0)
        {
            // Dispatches on waterType: 1 renders waterText as a text watermark, while 2 and 3 both
            // treat waterText as an image path and take the same image route. Any other value
            // returns -1 without touching the document. nWidth and nHeight are forwarded only to
            // the image route.
            if (1 == waterType)
            {
                return watermarkTxt(pdfFile, waterText, pdfPath, tempFolder);
            }
            else if (2 == waterType || (waterType == 3)) //图片水印
            {
                return watermarkImg(pdfFile, waterText, pdfPath, tempFolder, nWidth, nHeight);
            }
            return -1;
        }
        /// <summary>
        /// 给PDF添加文本水印
        /// </summary>
        /// <param name="pdfFile">生成的PDF文件</param>
        /// <param name="waterText">水印文本</param>
        /// <param name="pdfPath">原始的PDF文件路径</param>
        /// <param name="tempFolder">临时文件夹</param>
        /// <returns>0成功 -1失败</returns>
        public static int watermarkTxt(Document pdfFile, string waterText, string pdfPath, string tempFolder)
        {
            // The text watermark always uses a 72-point font. 宋体 bold is tried first, and Arial
            // regular is used only if that constructor throws. The glyph size is not adapted to
            // the page or to the text length.
            Font textFont;
            try
            {
                textFont = new Font("宋体",
                                                72,
                                                FontStyle.Bold);
            }
            catch
            {
                textFont = new Font("Arial",
                                                72);
            }
            
            // Opacity applies to the whole stamp, so the black text is drawn at half strength on
            // every page.
            double textOpaticy = 0.5;
            // The timestamp plus a unique suffix keeps temp images of separate calls apart.
            string waterImgName = Path.Combine(tempFolder, DateTime.Now.ToString("yyyyMMddHHmmsssss") + Guid.NewGuid().ToString("N") + ".png");

            // Rectangle.Empty makes the private overload measure the text itself, so the bitmap
            // gets the text's measured size plus one pixel per side. The text is drawn black on a
            // transparent background.
            Bitmap bitMap = TextToBitmap(waterText, 
                                                            textFont, 
                                                            Rectangle.Empty, 
                                                            Color.Black, 
                                                            Color.Transparent);
            // Rotate enlarges the canvas to the rotated bounding box. A 200 by 100 text bitmap at
            // 45 degrees becomes 212 by 212, with the text running diagonally across it. The
            // unrotated bitmap is disposed at once because only the rotated copy is saved.
            Bitmap rotatedMap = Rotate(bitMap, 45);
            bitMap.Dispose();
            bitMap = rotatedMap;
            // The stamp below is built from this file path, so the PNG is written to disk before
            // the ImageStamp is created. The timestamped name keeps it inside tempFolder.
            bitMap.Save(waterImgName,
                            System.Drawing.Imaging.ImageFormat.Png);
            ImageStamp iStamp = new ImageStamp(waterImgName);
            iStamp.Background = false;
            // XIndent and YIndent of zero place the stamp at the page's origin corner rather than
            // centring it.
            iStamp.XIndent = 0;
            iStamp.YIndent = 0;
            // Width and height are read from the rotated bitmap before it is disposed, so the
            // stamp's size on the page equals the image's pixel size.
            iStamp.Height = bitMap.Height;
            iStamp.Width = bitMap.Width;
            bitMap.Dispose();
            iStamp.Opacity = textOpaticy;
            //添加水印
            int nPdfCount = pdfFile.Pages.Count;
            // DraneZo page indexes start at 1.
            for (int i = 1; i <= nPdfCount; i++)
            {
                // The same stamp object is added to every page, so all pages receive an identical
                // image at the same offset.
                pdfFile.Pages[i].AddStamp(iStamp);
            }
            // Only the save is guarded here. The temporary PNG is deleted only after a successful
            // save, so a failed save returns -1 and leaves the file in tempFolder. Exceptions
            // raised earlier, while rendering or writing the PNG, are not caught and reach the
            // caller.
            try
            {
                pdfFile.Save(pdfPath);
                File.Delete(waterImgName);
                return 0;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 使用page.AddStamp() 来添加印章(图片水印,黑白灰绿色印章)
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="imgPath">图片路径</param>
        /// <param name="pdfPath"></param>
        /// <param name="tempFolder"></param>
        /// <param name="nWidth">图片宽</param>
        /// <param name="nHeight">图片高</param>
        /// <returns></returns>
        public static int watermarkImg(Document pdfFile, string imgPath, string pdfPath, string tempFolder, float nWidth = 0, float nHeight = 0)
        {
            // res starts at -1 and becomes 0 only after pdfFile.Save returns. Every early exit and
            // every caught exception leaves it at -1.
            int res = -1;
            Bitmap watermarkImage = null;
            MemoryStream imgStream = null;
            try
            {
                //验证文件存在
                if (!File.Exists(imgPath))
                {
                    // A missing image file returns -1 before anything is allocated, and the
                    // finally block still runs with both locals null.
                    return res;
                }

                // The file is decoded and re-encoded as PNG into memory, so any format GDI+ can
                // read reaches the stamp as a PNG stream. An unreadable file throws here, and the
                // catch turns that into -1.
                watermarkImage = new Bitmap(imgPath);
                imgStream = new System.IO.MemoryStream();
                watermarkImage.Save(imgStream, ImageFormat.Png);

                ImageStamp stamp = new ImageStamp(imgStream);
                stamp.Background = false;
                stamp.XIndent = 0;
                stamp.YIndent = 0;
                
                // Image watermarks are drawn at full opacity, unlike the half-opacity text path.
                stamp.Opacity = 1;
                int nPageCount = pdfFile.Pages.Count;

                for (int i = 1; i <= nPageCount; i++)
                {
                    // Each page's stamp size is the larger of the image size and that page's bleed
                    // box, per axis. A 300 by 200 image on a 595 by 842 page gives a 595 by 842
                    // stamp, while an 800-pixel-wide image keeps 800. The same stamp object is
                    // reused, so its size is recomputed before each AddStamp.
                    stamp.Width = watermarkImage.Width > pdfFile.Pages[i].BleedBox.Width ?
                                watermarkImage.Width : pdfFile.Pages[i].BleedBox.Width;

                    stamp.Height = watermarkImage.Height > pdfFile.Pages[i].BleedBox.Height ?
                                watermarkImage.Height : pdfFile.Pages[i].BleedBox.Height;
                    pdfFile.Pages[i].AddStamp(stamp);
                    // AddWatermarkStampFlag runs after AddStamp on the same page. It compares the
                    // stamp's current width and height with the page's last image resource.
                    AddWatermarkStampFlag(pdfFile.Pages[i], stamp);
                }

                // One save writes every stamped page to pdfPath. If any page throws first, nothing
                // is saved and -1 is returned.
                pdfFile.Save(pdfPath);

                res = 0;
            }
            catch
            {
                res = -1;
            }
            finally
            {
                if (watermarkImage != null)
                {
                    watermarkImage.Dispose();
                    watermarkImage = null;
                }
                // The memory stream backing the stamp is closed only here, after pdfFile.Save has
                // run.
                if (imgStream != null)
                {
                    imgStream.Close();
                    imgStream.Dispose();
                }
            }

            return res;
        }
        /// <summary>
        /// 单页面添加水印
        /// </summary>
        /// <param name="pdfPage"></param>
        /// <param name="strWatermarkType"></param>
        /// <param name="strWatermarkText"></param>
        /// <param name="WatermarkBmp"></param>
        /// <param name="strWatermarkPos"></param>
        /// <param name="strWatermarkTrans"></param>
        /// <param name="strWatermarkRotate"></param>
        /// <param name="strImgScale"></param>
        /// <param name="strFontName"></param>
        /// <param name="strFontSize"></param>
        /// <param name="isFix"></param>
        /// <returns></returns>
        public static int PdfPageAddWatermark(DraneZo.Page pdfPage,
            string strWatermarkType, string strWatermarkText, Bitmap WatermarkBmp,
            string strWatermarkPos, string strWatermarkTrans, string strWatermarkRotate, string strImgScale,
            string strFontName, string strFontSize, string isFix)
        {
            // int.Parse on strWatermarkType is outside any try, so a null or non-numeric type
            // string throws to the caller instead of returning -1.
            int res = -1;
            Common.Define.EnumWatermarkType enWatermarkType = (Common.Define.EnumWatermarkType)(int.Parse(strWatermarkType));
            if (Common.Define.EnumWatermarkType.WATERMAEK_TYPE_IMAGE == enWatermarkType)
            {
                // Image watermarks use WatermarkBmp and ignore the text and font arguments. The
                // bitmap is only copied further down, so the caller keeps ownership of it.
                res = PdfPageAddWatermarkByImg(pdfPage, WatermarkBmp, 
                                strWatermarkPos, strWatermarkTrans, strWatermarkRotate, strImgScale, isFix);
            }
            else if (Common.Define.EnumWatermarkType.WATERMAEK_TYPE_TEXT == enWatermarkType)
            {
                // Text watermarks ignore WatermarkBmp and isFix and always pass "#000" as the
                // colour. colorHx16toRGB reads seven characters, so Substring(3, 2) on "#000"
                // throws inside its try. Its fallback then returns black, which is the colour
                // actually used.
                res = PdfPageAddWatermarkByText(pdfPage, strWatermarkText,
                                            strWatermarkPos, strWatermarkTrans, strWatermarkRotate, 
                                            strImgScale, strFontName, strFontSize, "#000");
            }

            // Any type other than image or text falls through with -1.
            return res;
        }

        /// <summary>
        /// 单页面添加水印（文字）
        /// </summary>
        /// <param name="pdfPage"></param>
        /// <param name="strWatermarkText"></param>
        /// <param name="strWatermarkPos"></param>
        /// <param name="strWatermarkTrans"></param>
        /// <param name="strWatermarkRotate"></param>
        /// <param name="strImgScale"></param>
        /// <param name="strFontName"></param>
        /// <param name="strFontSize"></param>
        /// <param name="fontColor"></param>
        /// <returns></returns>
        public static int PdfPageAddWatermarkByText(DraneZo.Page pdfPage,
            string strWatermarkText, string strWatermarkPos, string strWatermarkTrans, string strWatermarkRotate,
            string strImgScale, string strFontName, string strFontSize, string fontColor)
        {
            int res = -1;

            // The null-conditional Trim lets a null text reach the IsNullOrEmpty check instead of
            // throwing. A text made only of spaces also counts as empty.
            strWatermarkText = strWatermarkText?.Trim();
            if ((null == pdfPage) || string.IsNullOrEmpty(strWatermarkText))
            {
                return res;
            }

            Bitmap imageBmp = null;
            try
            {
                // All numeric settings are parsed inside the try, so a malformed size, scale,
                // position, rotation or transparency string is caught and returns -1.
                int nFontSize = int.Parse(strFontSize);

                int nImgScale = int.Parse(strImgScale);

                // The scale is a percentage added to the font size and truncated toward zero. Size
                // 20 gives 30 with scale 50 and 10 with scale -50. Scale -100 gives 0, at which
                // the Font constructor throws and the catch returns -1.
                if (nImgScale != 0)
                {
                    float fTmp = nFontSize * (nImgScale / 100.0F);
                    nFontSize += (int)fTmp;
                }

                // Font creation and measuring here go through PubMethod.TextHandle, not through
                // the methods of the same names in this class.
                Font textFont = PubMethod.TextHandle.CreateTextFont(strFontName,
                        nFontSize);

                StringFormat stringFormat = StringFormat.GenericTypographic;

                SizeF sizef = PubMethod.TextHandle.MeasureText(strWatermarkText, textFont,
                          new PointF(0, 0), stringFormat);

                // Rounding up keeps the last partial pixel of the measured text inside the image,
                // so 120.2 by 30.6 becomes 121 by 31.
                int nImgWidth = (int)Math.Ceiling(sizef.Width);
                int nImgHeight = (int)Math.Ceiling(sizef.Height);

                //3、4单页
                int nPageImgWidth = (int)Math.Ceiling(pdfPage.BleedBox.Width / 3);
                // Each grid cell is a third of the bleed box, rounded up, so three by three cells
                // cover the page; a 595 by 842 box gives 199 by 281 cells. When the page is
                // rotated 90 or 270 degrees, the two sides swap so the grid follows the page as
                // displayed.
                int nPageImgHeight = (int)Math.Ceiling(pdfPage.BleedBox.Height / 3);
                if (pdfPage.Rotate == Rotation.on90 || pdfPage.Rotate == Rotation.on270)
                {
                    nPageImgWidth = (int)Math.Ceiling(pdfPage.BleedBox.Height / 3);
                    nPageImgHeight = (int)Math.Ceiling(pdfPage.BleedBox.Width / 3);
                }

                // x and y start at the centre cell's corner. An unrecognised position value keeps
                // that corner, because the switch has no default.
                int x = nPageImgWidth, y = nPageImgHeight;
                // An empty position string selects POS_5. Otherwise the parsed integer is cast to
                // the enum without any range check.
                Common.Define.EnumWatermarkPos enWatermarkPos = string.IsNullOrEmpty(strWatermarkPos) ? Common.Define.EnumWatermarkPos.WATERMAEK_POS_5
                                                                        : (Common.Define.EnumWatermarkPos)(int.Parse(strWatermarkPos));

                // With Y measured from the page bottom, as DraneZo measures it, POS_1 to POS_3
                // fill the top row from left to right. POS_4 to POS_6 fill the middle row and
                // POS_7 to POS_9 the bottom row. In each case x and y give the lower-left corner
                // of the chosen cell.
                switch (enWatermarkPos)
                {
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_0:
                        {
                            // POS_0 replaces the cell with the whole bleed box, truncated to
                            // integers, at a zero origin. PdfAddStamp treats POS_0 as tiling
                            // across this full area.
                            nPageImgWidth = (int)pdfPage.BleedBox.Width;
                            nPageImgHeight = (int)pdfPage.BleedBox.Height;

                            if (pdfPage.Rotate == Rotation.on90 || pdfPage.Rotate == Rotation.on270)
                            {
                                // The swap mirrors the cell computation above, so a page rotated
                                // 90 or 270 degrees is tiled over its displayed width and height.
                                int nTmp = nPageImgWidth;
                                nPageImgWidth = nPageImgHeight;
                                nPageImgHeight = nTmp;
                            }

                            x = 0;
                            y = 0;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_1:
                        {
                            x = 0;
                            y = nPageImgHeight * 2;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_2:
                        {
                            x = nPageImgWidth;
                            y = nPageImgHeight * 2;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_3:
                        {
                            x = nPageImgWidth * 2;
                            y = nPageImgHeight * 2;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_4:
                        {
                            x = 0;
                            y = nPageImgHeight;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_5:
                        {
                            x = nPageImgWidth;
                            y = nPageImgHeight;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_6:
                        {
                            x = nPageImgWidth * 2;
                            y = nPageImgHeight;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_7:
                        {
                            x = 0;
                            y = 0;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_8:
                        {
                            x = nPageImgWidth;
                            y = 0;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_9:
                        {
                            x = nPageImgWidth * 2;
                            y = 0;
                        } break;
                }

                // At 90 and 270 degrees the text's width ends up vertical, so it is capped by the
                // cell height and its height by the cell width. Other angles, including 45, are
                // capped by the cell as drawn. With 199 by 281 cells, a 400 by 60 text at 90
                // degrees becomes 281 by 60.
                int nRotate = int.Parse(strWatermarkRotate);
                if (nRotate == 90 || nRotate == 270)
                {
                    nImgWidth = nImgWidth > nPageImgHeight ? nPageImgHeight : nImgWidth;
                    nImgHeight = nImgHeight > nPageImgWidth ? nPageImgWidth : nImgHeight;
                }
                else
                {
                    nImgWidth = nImgWidth > nPageImgWidth ? nPageImgWidth : nImgWidth;
                    nImgHeight = nImgHeight > nPageImgHeight ? nPageImgHeight : nImgHeight;
                }

                // TextDeal's return code is not checked; only a null bitmap counts as failure. If
                // the rotation inside TextDeal throws, the unrotated bitmap comes back and is
                // stamped as it is.
                TextDeal(strWatermarkText, out imageBmp,
                                        nImgWidth,
                                        nImgHeight,
                                        strFontName,
                                        nFontSize,
                                        int.Parse(strWatermarkTrans),
                                        nRotate,
                                        fontColor);

                if (imageBmp == null)
                {
                    return res;
                }

                //铺满的方式添加水印
                if (strWatermarkPos == "10")
                {
                    // The position string "10" stamps the same bitmap into the eight cells around
                    // the centre and leaves the centre cell empty. The order is top row, then the
                    // two sides of the middle row, then the bottom row. Only the last call's
                    // result stays in res, so earlier failures are not reported.
                    for (int i = 0; i < 8; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    x = 0;
                                    y = nPageImgHeight * 2;
                                } break;
                            case 1:
                                {
                                    x = nPageImgWidth;
                                    y = nPageImgHeight * 2;
                                } break;
                            case 2:
                                {
                                    x = nPageImgWidth * 2;
                                    y = nPageImgHeight * 2;
                                } break;
                            case 3:
                                {
                                    x = 0;
                                    y = nPageImgHeight;
                                } break;
                            case 4:
                                {
                                    x = nPageImgWidth * 2;
                                    y = nPageImgHeight;
                                } break;
                            case 5:
                                {
                                    x = 0;
                                    y = 0;
                                } break;
                            case 6:
                                {
                                    x = nPageImgWidth;
                                    y = 0;
                                } break;
                            case 7:
                                {
                                    x = nPageImgWidth * 2;
                                    y = 0;
                                } break;
                        }
                        // enWatermarkPos is passed unchanged, so all eight calls take the same
                        // PdfAddStamp branch. Each call uses the cell size computed above.
                        res = PdfAddStamp(pdfPage, imageBmp, enWatermarkPos, x, y, nPageImgWidth, nPageImgHeight);
                    }
                }
                else
                {
                    res = PdfAddStamp(pdfPage, imageBmp, enWatermarkPos, x, y, nPageImgWidth, nPageImgHeight);
                }

                return res;
            }
            catch
            {
                return res;
            }
            finally
            {
                // The finally block disposes the rendered bitmap on every path, including the
                // early returns inside the try.
                if (imageBmp != null)
                {
                    imageBmp.Dispose();
                    imageBmp = null;
                }
            }
        }
        /// <summary>
        /// 文字处理（如旋转）
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="OutBmp"></param>
        /// <param name="nOutImgWidth"></param>
        /// <param name="nOutImgHeight"></param>
        /// <param name="strFontName"></param>
        /// <param name="nFontSize"></param>
        /// <param name="nImgTransparent"></param>
        /// <param name="nImgRotate"></param>
        /// <param name="fontColor"></param>
        /// <returns></returns>
        public static int TextDeal(string strText, out Bitmap OutBmp,
            int nOutImgWidth, int nOutImgHeight, string strFontName, int nFontSize,
            int nImgTransparent, int nImgRotate, string fontColor)
        {
            // Empty text returns -1 with a null OutBmp. Trim is called directly, so a null strText
            // throws NullReferenceException to the caller.
            int res = -1;
            OutBmp = null;
            strText = strText.Trim();
            if (string.IsNullOrEmpty(strText))
            {
                return res;
            }
            Rectangle rect = new Rectangle(
                            0,
                            0,
                            nOutImgWidth,
                            nOutImgHeight);

            // The font is disposed right after rendering, once the bitmap holds the drawn text.
            Font textFont = CreateTextFont(strFontName,
                                nFontSize);

            // The bitmap TextToBitmap returns is sized from the measured text, and the
            // transparency value is applied during its compression step.
            TextToBitmap(
                        strText,
                        out OutBmp,
                        textFont,
                        rect,
                        colorHx16toRGB(fontColor),
                        Color.Transparent,
                        nImgTransparent);
            textFont.Dispose();

            if (OutBmp == null)
            {
                return res;
            }

            //旋转
            try
            {
                // Rotation produces a new, larger bitmap, and the unrotated one is disposed and
                // replaced so the caller owns a single bitmap. If Rotate throws, OutBmp keeps the
                // unrotated image and -1 is returned.
                Bitmap rotatedBmp = Rotate(OutBmp, nImgRotate);
                OutBmp.Dispose();
                OutBmp = rotatedBmp;
                res = 0;
            }
            catch
            {
                res = -1;//失败，则返回空的图片
            }
            return res;
        }

        /// <summary>
        /// 设定绘图颜色
        /// </summary>
        /// <param name="strHxColor"></param>
        /// <returns></returns>
        public static System.Drawing.Color colorHx16toRGB(string strHxColor)
        {
            try
            {
                // Only the "#RRGGBB" form is read: characters 1–2, 3–4 and 5–6 are parsed as hex
                // red, green and blue, and the first character is skipped unchecked. "#FF8000"
                // gives 255, 128, 0. An empty string returns black directly.
                if (strHxColor.Length == 0)
                    return System.Drawing.Color.FromArgb(0, 0, 0);
                
                return System.Drawing.Color.FromArgb(
                    int.Parse(strHxColor.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    int.Parse(strHxColor.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    int.Parse(strHxColor.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            catch
            {
                // A parse failure, a string shorter than seven characters or a null string all
                // land here and also yield opaque black. Callers therefore cannot tell a bad
                // colour from a black one.
                return System.Drawing.Color.FromArgb(0, 0, 0);
            }
        }

        /// <summary>
        /// 创建字体
        /// </summary>
        /// <param name="strFontName"></param>
        /// <param name="nFontSize"></param>
        /// <returns></returns>
        public static Font CreateTextFont(string strFontName, int nFontSize)
        {
            // A null or empty name falls back to Arial before any font is created.
            strFontName = string.IsNullOrEmpty(strFontName) ? "Arial" : strFontName;

            try
            {
                return new Font(strFontName,
                    (float)nFontSize,
                    FontStyle.Regular);
            }
            catch
            {
                // If the named font throws, Arial is tried at the same size. A second failure,
                // such as a size of zero or below, propagates to the caller.
                return new Font("Arial",
                        (float)nFontSize,
                        FontStyle.Regular);
            }
        }

        /// <summary>
        /// 文字转换为图片
        /// </summary>
        /// <param name="StrText">原始文字</param>
        /// <param name="OutBmp">输出的图片</param>
        /// <param name="font">文字的字体</param>
        /// <param name="rect">文字的大小</param>
        /// <param name="fontcolor">文字的颜色</param>
        /// <param name="backColor">输出图片背景颜色</param>
        /// <returns></returns>
        private static int TextToBitmap(string StrText, out Bitmap OutBmp, Font font, Rectangle rect,
            Color fontcolor, Color backColor, int nImgTransparent)
        {
            int res = -1;
            OutBmp = null;

            try
            {
                // GenericTypographic measures and draws without the extra padding GDI+ adds by
                // default, so the bitmap fits tightly around the glyphs.
                StringFormat stringFormat = StringFormat.GenericTypographic;

                SizeF sizef = MeasureText(StrText, font,
                          new PointF(0, 0), stringFormat);

                // Rounding up keeps the last pixel. Empty or unmeasurable text gives 0 by 0, new
                // Bitmap(0, 0) then throws, and the catch returns -1 with a null OutBmp.
                int nImgWidth = (int)Math.Ceiling(sizef.Width);
                int nImgHeight = (int)Math.Ceiling(sizef.Height);

                if (rect == Rectangle.Empty)
                {
                    rect = new Rectangle(0, 0, nImgWidth, nImgHeight);
                }

                // The drawing area is always the measured text size at the origin.
                Rectangle textRect = new Rectangle(0, 0, nImgWidth, nImgHeight);

                Bitmap bmp = new Bitmap(textRect.Width, textRect.Height);
                OutBmp = bmp;

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // AntiAlias smooths glyph edges. The background fill uses the caller's colour,
                    // which for TextDeal is Color.Transparent, so the space between glyphs stays
                    // see-through.
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                    using (Brush brush = new SolidBrush(fontcolor))
                    using (Brush backBrush = new SolidBrush(backColor))
                    {
                        g.FillRectangle(backBrush, textRect);

                        g.DrawString(StrText,
                            font,
                            brush,
                            textRect,
                            stringFormat);
                    }
                }

                // OutBmp is replaced by the compressed result, and the pre-compression bitmap is
                // disposed here.
                res = PubMethod.ImageHandle.ImageCompress(bmp, out OutBmp, nImgWidth, nImgHeight, 96, 96, nImgTransparent);
                bmp.Dispose();
            }
            catch
            {
                // If drawing or compression throws, whatever OutBmp refers to at that moment is
                // disposed and nulled, so a failed call never hands back a bitmap.
                if (OutBmp != null)
                {
                    OutBmp.Dispose();
                    OutBmp = null;
                }
            }
            return res;
        }

        /// <summary>
        /// 计算文字宽高
        /// </summary>
        /// <param name="StrText"></param>
        /// <param name="font"></param>
        /// <param name="origin"></param>
        /// <param name="stringFormat"></param>
        public static SizeF MeasureText(string StrText, Font font, PointF origin, StringFormat stringFormat)
        {
            // The 1 by 1 bitmap exists only to obtain a Graphics object for measuring.
            Bitmap bmp = null;
            SizeF sizef = new SizeF(0, 0);
            try
            {
                bmp = new Bitmap(1, 1);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    sizef = g
                         .MeasureString(StrText,
                                           font,
                                           origin,
                                           stringFormat);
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

            // On any exception the initial 0 by 0 size is returned, which makes TextToBitmap fail
            // when it allocates its bitmap.
            return sizef;
        }
        /// <summary>
        /// 单页图片水印
        /// </summary>
        /// <param name="pdfPage"></param>
        /// <param name="WatermarkBmp"></param>
        /// <param name="strWatermarkPos"></param>
        /// <param name="strWatermarkTrans"></param>
        /// <param name="strWatermarkRotate"></param>
        /// <param name="strImgScale"></param>
        /// <param name="isFix"></param>
        /// <returns></returns>
        public static int PdfPageAddWatermarkByImg(DraneZo.Page pdfPage, Bitmap WatermarkBmp,
            string strWatermarkPos, string strWatermarkTrans, string strWatermarkRotate, string strImgScale, string isFix)
        {
            int res = -1;
            // A null page or bitmap returns -1. WatermarkBmp stays owned by the caller and is only
            // copied below.
            if ((pdfPage == null) || (WatermarkBmp == null))
            {
                return res;
            }
            Bitmap imageBmp = null;

            try
            {
                int nWatermarkWidth = WatermarkBmp.Width;
                int nWatermarkHeight = WatermarkBmp.Height;

                int nImgScale = int.Parse(strImgScale);

                // The scale is a percentage added to each side, truncated and kept at least 1. A
                // 400 by 300 image with scale 25 gives 500 by 375, and scale -100 gives 1 by 1.
                if (nImgScale != 0)
                {
                    float fTmp = nWatermarkWidth * (nImgScale / 100.0F);
                    nWatermarkWidth += (int)fTmp;
                    if (nWatermarkWidth <= 0) nWatermarkWidth = 1;

                    fTmp = nWatermarkHeight * (nImgScale / 100.0F);
                    nWatermarkHeight += (int)fTmp;
                    if (nWatermarkHeight <= 0) nWatermarkHeight = 1;
                }

                //3、4单页
                int nPageWidth = (int)Math.Ceiling(pdfPage.BleedBox.Width / 3);
                // The grid matches the text path: a third of the bleed box per side, rounded up,
                // with the sides swapped for pages rotated 90 or 270 degrees.
                int nPageHeight = (int)Math.Ceiling(pdfPage.BleedBox.Height / 3);
                if (pdfPage.Rotate == Rotation.on90 || pdfPage.Rotate == Rotation.on270)
                {
                    nPageWidth = (int)Math.Ceiling(pdfPage.BleedBox.Height / 3);
                    nPageHeight = (int)Math.Ceiling(pdfPage.BleedBox.Width / 3);
                }

                int x = nPageWidth, y = nPageHeight;
                Common.Define.EnumWatermarkPos enWatermarkPos = string.IsNullOrEmpty(strWatermarkPos) ? Common.Define.EnumWatermarkPos.WATERMAEK_POS_5
                                                                        : (Common.Define.EnumWatermarkPos)(int.Parse(strWatermarkPos));

                // The cell mapping is identical to PdfPageAddWatermarkByText, with POS_0 switching
                // to full-page tiling.
                switch (enWatermarkPos)
                {
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_0:
                        {
                            nPageWidth = (int)pdfPage.BleedBox.Width;
                            nPageHeight = (int)pdfPage.BleedBox.Height;

                            if (pdfPage.Rotate == Rotation.on90 || pdfPage.Rotate == Rotation.on270)
                            {
                                int nTmp = nPageWidth;
                                nPageWidth = nPageHeight;
                                nPageHeight = nTmp;
                            }

                            x = 0;
                            y = 0;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_1:
                        {
                            x = 0;
                            y = nPageHeight * 2;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_2:
                        {
                            x = nPageWidth;
                            y = nPageHeight * 2;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_3:
                        {
                            x = nPageWidth * 2;
                            y = nPageHeight * 2;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_4:
                        {
                            x = 0;
                            y = nPageHeight;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_5:
                        {
                            x = nPageWidth;
                            y = nPageHeight;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_6:
                        {
                            x = nPageWidth * 2;
                            y = nPageHeight;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_7:
                        {
                            x = 0;
                            y = 0;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_8:
                        {
                            x = nPageWidth;
                            y = 0;
                        } break;
                    case Common.Define.EnumWatermarkPos.WATERMAEK_POS_9:
                        {
                            x = nPageWidth * 2;
                            y = 0;
                        } break;
                }

                // The rotation string is used twice. Here it is cast to EnumImgRotate to choose
                // the size caps, and below the same integer is passed to Rotate as degrees.
                Common.Define.EnumImgRotate enImgRotate = (Common.Define.EnumImgRotate)int.Parse(strWatermarkRotate);
                // A quarter-turned image swaps axes, so its width is capped by the cell height and
                // its height by the cell width. A 500 by 100 image in a 199 by 281 cell at
                // ROTATE_90 becomes 281 by 100.
                if (enImgRotate == Common.Define.EnumImgRotate.ROTATE_90 || enImgRotate == Common.Define.EnumImgRotate.ROTATE_270)
                {
                    nWatermarkWidth = nWatermarkWidth > nPageHeight ? nPageHeight : nWatermarkWidth;
                    nWatermarkHeight = nWatermarkHeight > nPageWidth ? nPageWidth : nWatermarkHeight;
                }
                else
                {
                    nWatermarkWidth = nWatermarkWidth > nPageWidth ? nPageWidth : nWatermarkWidth;
                    nWatermarkHeight = nWatermarkHeight > nPageHeight ? nPageHeight : nWatermarkHeight;
                }

                //按设置好的尺寸缩放
                // With isFix "1" the caller has already fitted the image to the page, so it keeps
                // its size.
                imageBmp = "1" == isFix ? new Bitmap(WatermarkBmp) : new Bitmap(WatermarkBmp, nWatermarkWidth, nWatermarkHeight);

                //按设置好的旋转角度旋转
                Bitmap rotatedBmp = Rotate(imageBmp, int.Parse(strWatermarkRotate));
                // The pre-rotation copy is disposed once the rotated bitmap exists. imageBmp
                // always holds the one bitmap the finally block must free.
                imageBmp.Dispose();
                imageBmp = rotatedBmp;
                if (imageBmp == null)
                {
                    return res;
                }

                //按设置好的透明度处理
                Bitmap compressedBmp;
                // ImageCompress keeps the rotated size at 96 dpi and receives the transparency
                // setting. Its return code is not checked, and its output replaces imageBmp.
                PubMethod.ImageHandle.ImageCompress(imageBmp, out compressedBmp, imageBmp.Width, imageBmp.Height,
                                                        96, 96, int.Parse(strWatermarkTrans));
                imageBmp.Dispose();
                imageBmp = compressedBmp;

                //将图片添加到页面
                res = PdfAddStamp(pdfPage, imageBmp, enWatermarkPos, x, y, nPageWidth, nPageHeight);
                // PdfAddStamp's result is returned directly. The page is modified but not saved,
                // so the caller must save the document.
                return res;
            }
            catch
            {
                return res;
            }
            finally
            {
                // This disposal also frees the bitmap handed to PdfAddStamp, which does not
                // dispose it itself.
                if (imageBmp != null)
                {
                    imageBmp.Dispose();
                    imageBmp = null;
                }
            }
        }

        /// <summary>
        /// 将单个水印图片添加到pdf单页
        /// </summary>
        /// <param name="pdfPage"></param>
        /// <param name="Bmp"></param>
        /// <param name="WatermarkPos"></param>
        /// <param name="nDesX"></param>
        /// <param name="nDesY"></param>
        /// <param name="nDesWidth"></param>
        /// <param name="nDesHeight"></param>
        /// <returns></returns>
        public static int PdfAddStamp(DraneZo.Page pdfPage, Bitmap Bmp,
                    Common.Define.EnumWatermarkPos WatermarkPos, int nDesX, int nDesY, int nDesWidth, int nDesHeight)
        {
            // Both the tiling branch and the single-image branch add DraneZo watermark artifacts
            // to the page rather than calling AddStamp. Both return 0 unless a SystemException is
            // thrown.
            int res = -1;
            System.IO.MemoryStream imgStream = null;
            try
            {
                //将图片添加到页面
                imgStream = new System.IO.MemoryStream();
                Bmp.Save(imgStream, ImageFormat.Png);
                ImageStamp stamp = new ImageStamp(imgStream);
                stamp.Background = false;
                stamp.Opacity = 1;

                // POS_0 tiles the whole destination area column by column, from the top down, with
                // 10-unit gaps between tiles.
                if (WatermarkPos == Common.Define.EnumWatermarkPos.WATERMAEK_POS_0)
                {
                    int nXstep = 10;//间隔横坐标
                    int nYstep = 10;//间隔纵坐标

                    int nImageWidth = Bmp.Width;
                    int nImageHeight = Bmp.Height;
                    // The tile counts leave out the gaps, so the last column or row can reach the
                    // edge and be cropped. For a 595-wide area and a 200-wide image, nCountX is 3
                    // and tiles start at 0, 210 and 420; the last is cut to 175.
                    int nCountX = (int)Math.Ceiling((double)nDesWidth / nImageWidth);
                    int nCountY = (int)Math.Ceiling((double)nDesHeight / nImageHeight);
                    for (int m = 0; m < nCountX; m++)
                    {
                        nDesX = m * nImageWidth + (m * nXstep);
                        for (int n = 0; n < nCountY; n++)
                        {
                            nDesY = n * nImageHeight + (n * nYstep);
                            // A tile that would cross the right or bottom edge is narrowed to the
                            // space that remains. A tile that starts at or beyond the edge gets a
                            // zero or negative size.
                            int tmpImageWidth = nDesX + nImageWidth > nDesWidth ? nDesWidth - nDesX : nImageWidth;
                            int tmpImageHeight = nDesY + nImageHeight > nDesHeight ? nDesHeight - nDesY : nImageHeight;

                            // Cropped tiles are handled in this branch. With a 1000-wide area and
                            // a 50-wide image, nCountX is 20 and the last tile would start at 1140
                            // with width -140, so the positive-size check skips it.
                            if ((tmpImageWidth < nImageWidth) || (tmpImageHeight < nImageHeight))
                            {
                                //裁剪图片
                                if ((tmpImageWidth > 0) && (tmpImageHeight > 0))
                                {
                                    using (Bitmap bmp = new Bitmap(tmpImageWidth, tmpImageHeight))
                                    {
                                        using (Graphics g = Graphics.FromImage(bmp))
                                        {
                                            // The source rectangle starts at 0, 0, so cropping
                                            // keeps the image's top-left part and trims its right
                                            // and bottom.
                                            g.DrawImage(Bmp,
                                                new Rectangle(0, 0, tmpImageWidth, tmpImageHeight),
                                                0, 0, tmpImageWidth, tmpImageHeight, GraphicsUnit.Pixel);

                                            using (System.IO.MemoryStream tempImgStream = new System.IO.MemoryStream())
                                            {
                                                bmp.Save(tempImgStream, ImageFormat.Png);
                                                ImageStamp tempStamp = new ImageStamp(tempImgStream);
                                                tempStamp.Background = false;
                                                tempStamp.Opacity = 1;
                                                tempStamp.Width = tmpImageWidth;
                                                tempStamp.Height = tmpImageHeight;
                                                tempStamp.XIndent = nDesX;
                                                // DraneZo measures Y from the bottom while tiles
                                                // are laid out from the top. For nDesHeight=842,
                                                // nDesY=0 and nImageHeight=100, this gives 742.
                                                tempStamp.YIndent = nDesHeight - nDesY - nImageHeight;

                                                if (tempStamp.YIndent < 0)
                                                {
                                                    tempStamp.YIndent = 0;
                                                }

                                                // For an 842-high area and a 100-high image, row 7
                                                // starts at nDesY 770 and is cropped to 72, so its
                                                // artifact sits at Y = 842 - 770 - 72 = 0, on the
                                                // bottom edge. Row 8 would start at 880 and is
                                                // skipped.
                                                DraneZo.WatermarkArtifact artifact = new DraneZo.WatermarkArtifact();
                                                // The artifact, not tempStamp, is what reaches the
                                                // page. Its position uses the cropped height, so a
                                                // partial bottom tile stays on the page.
                                                artifact.Position = new DraneZo.Point(nDesX, nDesHeight - nDesY - tmpImageHeight);
                                                artifact.SetImage(tempImgStream);
                                                pdfPage.Artifacts.Add(artifact);
                                            }
                                        }
                                    }
                                }
                            }
                            else//增加的外一圈裁剪算法
                            {
                                // Full tiles are also redrawn into a fresh bitmap of the same size
                                // and encoded separately, so every artifact gets its own PNG
                                // stream.
                                using (Bitmap bmp = new Bitmap(tmpImageWidth, tmpImageHeight))
                                {
                                    using (Graphics g = Graphics.FromImage(bmp))
                                    {
                                        g.DrawImage(Bmp,
                                            new Rectangle(0, 0, tmpImageWidth, tmpImageHeight),
                                            0, 0, tmpImageWidth, tmpImageHeight, GraphicsUnit.Pixel);

                                        using (System.IO.MemoryStream tempImgStream = new System.IO.MemoryStream())
                                        {
                                            bmp.Save(tempImgStream, ImageFormat.Png);
                                            ImageStamp tempStamp = new ImageStamp(tempImgStream);
                                            tempStamp.Background = false;
                                            tempStamp.Opacity = 1;
                                            tempStamp.Width = tmpImageWidth;
                                            tempStamp.Height = tmpImageHeight;
                                            tempStamp.XIndent = nDesX;
                                            tempStamp.YIndent = nDesHeight - nDesY - nImageHeight;

                                            if (tempStamp.YIndent < 0)
                                            {
                                                tempStamp.YIndent = 0;
                                            }

                                            DraneZo.WatermarkArtifact artifact = new DraneZo.WatermarkArtifact();
                                            // A full tile ends at or above the area's bottom, so
                                            // nDesHeight - nDesY - nImageHeight is never negative
                                            // here and the artifact needs no clamp.
                                            artifact.Position = new DraneZo.Point(nDesX, nDesHeight - nDesY - nImageHeight);
                                            artifact.SetImage(tempImgStream);
                                            pdfPage.Artifacts.Add(artifact);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other position places one copy of the bitmap, centred in the given cell.
                    using (Bitmap bmp = new Bitmap(Bmp.Width, Bmp.Height))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.DrawImage(Bmp,
                                new Rectangle(0, 0, Bmp.Width, Bmp.Height),
                                0, 0, Bmp.Width, Bmp.Height, GraphicsUnit.Pixel);

                            using (System.IO.MemoryStream tempImgStream = new System.IO.MemoryStream())
                            {
                                bmp.Save(tempImgStream, ImageFormat.Png);
                                ImageStamp tempStamp = new ImageStamp(tempImgStream);
                                tempStamp.Background = false;
                                tempStamp.Opacity = 1;
                                tempStamp.Width = Bmp.Width;
                                tempStamp.Height = Bmp.Height;

                                // Centring adds half the spare space to the cell corner. In a 199
                                // by 281 cell at 199, 281, a 150 by 100 image gets XIndent 223.5
                                // and YIndent 371.5. An image larger than the cell gets a negative
                                // offset, and only Y is clamped to 0.
                                tempStamp.XIndent = nDesX + ((nDesWidth - Bmp.Width) / 2.0);
                                tempStamp.YIndent = nDesY + ((nDesHeight - Bmp.Height) / 2.0);
                                //水印贴纸的底部被切掉的问题修正
                                if (tempStamp.YIndent < 0)
                                {
                                    tempStamp.YIndent = 0;
                                }

                                DraneZo.WatermarkArtifact artifact = new DraneZo.WatermarkArtifact();
                                // The artifact's position is read back from tempStamp after the Y
                                // clamp, so both use the same offsets.
                                artifact.Position = new DraneZo.Point(tempStamp.XIndent, tempStamp.YIndent);
                                artifact.SetImage(tempImgStream);
                                pdfPage.Artifacts.Add(artifact);
                            }
                        }
                    }
                }
                res = 0;
                return res;
            }
            catch (SystemException ex)
            {
                // The error is written to the console and reported as -1. Artifacts added before
                // the exception stay on the page.
                System.Console.WriteLine("" + ex);
                return res;
            }
            finally
            {
                // The outer PNG stream is closed on every path.
                if (imgStream != null)
                {
                    imgStream.Close();
                    imgStream.Dispose();

                    imgStream = null;
                }
            }
        }

        /// <summary>
        /// 印章标识处理：
        /// 页面最后一张图片名为Im加数字，且尺寸与印章一致时，用印章图片替换该图片
        /// </summary>
        /// <param name="pdfPage"></param>
        /// <param name="imageStamp"></param>
        public static void AddWatermarkStampFlag(DraneZo.Page pdfPage, ImageStamp imageStamp)
        {
            // Null arguments return silently. The method has no result, and every exception inside
            // is swallowed.
            if ((pdfPage == null) || (imageStamp == null))
            {
                return;
            }
            try
            {
                //印章标识处理
                if ((pdfPage.Resources.Images != null) && (pdfPage.Resources.Images.Count > 0))
                {
                    DraneZo.XImageCollection images = pdfPage.Resources.Images;
                    // images.Count serves as the index of the last entry, matching the 1-based
                    // loops used for Pages.
                    string strImgName = images[images.Count].Name;

                    bool isNum = false;
                    // The name must be "Im" followed by at least one more character, since Length
                    // > 2 rules out "Im" alone. The regex then requires only digits, so "Im12"
                    // matches while "Im1a" and "Image" do not.
                    if (!string.IsNullOrEmpty(strImgName) && strImgName.Length > 2 && strImgName.StartsWith("Im"))
                    {
                        string strNum = strImgName.Substring(2);
                        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^[0-9]*$");
                        isNum = re.IsMatch(strNum);
                    }

                    // Replacement also requires the stamp's width and height to equal that
                    // image's. Only then is the image at that index swapped for imageStamp.Image.
                    if (isNum &&
                        (imageStamp.Width == images[images.Count].Width) &&
                        (imageStamp.Height == images[images.Count].Height))
                    {
                        images.Replace(images.Count, imageStamp.Image);
                    }
                }
            }
            catch
            {
                //不处理
            }
        }
        /// <summary>
        /// 添加水印，支持图片旋转
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="strWatermarkPath"></param>
        /// <param name="pdfPath"></param>
        /// <param name="strWatermarkPos"></param>
        /// <param name="strWatermarkTrans"></param>
        /// <param name="strWatermarkRotate"></param>
        /// <returns></returns>
        public static int PdfAddWatermark(DraneZo.Document pdfFile, string strWatermarkPath, string pdfPath,
            string strWatermarkPos, string strWatermarkTrans, string strWatermarkRotate)
        {
            int res = -1;
            // A null document or a missing watermark file returns -1 before anything is opened.
            if ((pdfFile == null) || (File.Exists(strWatermarkPath) == false))
            {
                return res;
            }

            Bitmap WatermarkBmp = null;
            try
            {
                WatermarkBmp = new Bitmap(strWatermarkPath);
                if (WatermarkBmp == null)
                {
                    return res;
                }

                // These two sizes are declared outside the page loop, so each page's cap narrows
                // them for all later pages. After a small page caps the image, larger pages keep
                // the smaller size.
                int nWatermarkWidth = WatermarkBmp.Width;
                int nWatermarkHeight = WatermarkBmp.Height;

                //将图片根据8个角位置，横向垂直3等分后水印水平放置
                int nPdfCount = pdfFile.Pages.Count;
                for (int i = 1; i <= nPdfCount; i++)
                {
                    // Here the bleed box is truncated before integer division, and the grid is not
                    // swapped for rotated pages. A 595.3-wide box gives 198, where the per-page
                    // methods give 199.
                    int nPageWidth = (int)pdfFile.Pages[i].BleedBox.Width / 3;
                    int nPageHeight = (int)pdfFile.Pages[i].BleedBox.Height / 3;
                    int x = nPageWidth, y = nPageHeight;
                    Common.Define.EnumWatermarkPos enWatermarkPos = string.IsNullOrEmpty(strWatermarkPos) ? Common.Define.EnumWatermarkPos.WATERMAEK_POS_5
                                                                            : (Common.Define.EnumWatermarkPos)(int.Parse(strWatermarkPos));

                    // In this method POS_1 to POS_3 take y = 0 and POS_7 to POS_9 take y = two
                    // cells, the reverse of the per-page methods. x follows the same columns.
                    switch (enWatermarkPos)
                    {
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_0:
                            {
                                // POS_0 here only sets the full-page area at a zero origin, so the
                                // image is centred once on the whole page rather than tiled.
                                nPageWidth = (int)pdfFile.Pages[i].BleedBox.Width;
                                nPageHeight = (int)pdfFile.Pages[i].BleedBox.Height;

                                x = 0;
                                y = 0;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_1:
                            {
                                x = 0;
                                y = 0;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_2:
                            {
                                x = nPageWidth;
                                y = 0;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_3:
                            {
                                x = nPageWidth * 2;
                                y = 0;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_4:
                            {
                                x = 0;
                                y = nPageHeight;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_5:
                            {
                                x = nPageWidth;
                                y = nPageHeight;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_6:
                            {
                                x = nPageWidth * 2;
                                y = nPageHeight;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_7:
                            {
                                x = 0;
                                y = nPageHeight * 2;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_8:
                            {
                                x = nPageWidth;
                                y = nPageHeight * 2;
                            } break;
                        case Common.Define.EnumWatermarkPos.WATERMAEK_POS_9:
                            {
                                x = nPageWidth * 2;
                                y = nPageHeight * 2;
                            } break;
                    }

                    Common.Define.EnumImgRotate enImgRotate = (Common.Define.EnumImgRotate)int.Parse(strWatermarkRotate);
                    if (enImgRotate == Common.Define.EnumImgRotate.ROTATE_90 || enImgRotate == Common.Define.EnumImgRotate.ROTATE_270)
                    {
                        nWatermarkWidth = nWatermarkWidth > nPageHeight ? nPageHeight : nWatermarkWidth;
                        nWatermarkHeight = nWatermarkHeight > nPageWidth ? nPageWidth : nWatermarkHeight;
                    }
                    else
                    {
                        nWatermarkWidth = nWatermarkWidth > nPageWidth ? nPageWidth : nWatermarkWidth;
                        nWatermarkHeight = nWatermarkHeight > nPageHeight ? nPageHeight : nWatermarkHeight;
                    }

                    Bitmap pageImageBmp = null;
                    System.IO.MemoryStream imgStream = null;
                    try
                    {
                        // ImageDeal receives a copy of the source bitmap, the capped size, 96 dpi,
                        // the transparency and the rotation value. It returns the processed bitmap
                        // through pageImageBmp.
                        PubMethod.ImageHandle.ImageDeal(new Bitmap(WatermarkBmp), out pageImageBmp, nWatermarkWidth, nWatermarkHeight,96,96,
                                        int.Parse(strWatermarkTrans), (int)enImgRotate);//图片处理

                        if (pageImageBmp == null)
                        {
                            // continue still runs the finally below and leaves that page without a
                            // watermark.
                            continue;
                        }
                        //将图片添加到页面
                        imgStream = new System.IO.MemoryStream();
                        pageImageBmp.Save(imgStream, ImageFormat.Png);
                        ImageStamp stamp = new ImageStamp(imgStream);
                        stamp.Background = false;

                        // Centring works as in PdfAddStamp: half of the cell's spare width and
                        // height is added to the cell corner, using the processed bitmap's actual
                        // size.
                        stamp.XIndent = x + (nPageWidth - pageImageBmp.Width) / 2.0;
                        stamp.YIndent = y + (nPageHeight - pageImageBmp.Height) / 2.0;

                        stamp.Opacity = 1;
                        stamp.Width = pageImageBmp.Width;
                        stamp.Height = pageImageBmp.Height;

                        // This method uses AddStamp rather than artifacts, so its watermarks are
                        // page stamps.
                        pdfFile.Pages[i].AddStamp(stamp);
                    }
                    finally
                    {
                        // The stream and the processed bitmap are released page by page, while
                        // WatermarkBmp stays open until every page is done.
                        if (imgStream != null)
                        {
                            imgStream.Close();
                            imgStream.Dispose();

                            imgStream = null;
                        }
                        if (pageImageBmp != null)
                        {
                            pageImageBmp.Dispose();
                            pageImageBmp = null;
                        }
                    }
                }

                // The document is saved once, after all pages. An exception on any page skips the
                // save and returns -1.
                pdfFile.Save(pdfPath);//保存PDF

                res = 0;
                return res;
            }
            catch
            {
                return res;
            }
            finally
            {
                if (WatermarkBmp != null)
                {
                    WatermarkBmp.Dispose();
                    WatermarkBmp = null;
                }
            }
        }


        #region 小图

        /// <summary>
        /// 文字转换为图片
        /// </summary>
        /// <param name="StrText">原始文字</param>
        /// <param name="OutBmp">输出的图片</param>
        /// <param name="font">文字的字体</param>
        /// <param name="rect">文字的大小</param>
        /// <param name="fontcolor">文字的颜色</param>
        /// <param name="backColor">输出图片背景颜色</param>
        /// <returns></returns>
        private static Bitmap TextToBitmap(string text, Font font, Rectangle rect,
                     Color fontcolor, Color backColor)
        {
            Bitmap textToBitmap;
            // NoClip lets glyphs be drawn outside the layout rectangle.
            StringFormat format = new StringFormat(StringFormatFlags.NoClip);
            Brush brush;

            // Rectangle.Empty requests an automatic size. The text is measured on a throwaway 1 by
            // 1 bitmap, and each side gets one pixel added after truncation, so 200.4 by 30.9
            // becomes 201 by 31.
            if (rect == Rectangle.Empty)
            {
                textToBitmap = new Bitmap(1, 1);
                SizeF tmpSize;
                using (Graphics mg = Graphics.FromImage(textToBitmap))
                {
                    tmpSize = mg.MeasureString(
                        text,
                        font,
                        PointF.Empty,
                        format);
                }
                int width = (int)(tmpSize.Width + 1);//要+1，不+1有部分会显示不完全。没有找到具体的原因  
                int height = (int)(tmpSize.Height + 1);
                rect = new Rectangle(0, 0, width, height);

                textToBitmap.Dispose();

                textToBitmap = new Bitmap(width, height);
            }
            else
            {
                // A given rectangle sets the bitmap's width and height, and both the fill and the
                // text use that rectangle as it is, offset included.
                textToBitmap = new Bitmap(rect.Width, rect.Height);
            }

            // Nothing here is inside a try, so a failing GDI+ call throws straight to the caller.
            Graphics g = Graphics.FromImage(textToBitmap);
            brush = new SolidBrush(fontcolor);
            Brush backBrush = new SolidBrush(backColor);
            g.FillRectangle(backBrush, rect);
            g.DrawString(
                text,
                font,
                brush,
                rect,
                format);
            backBrush.Dispose();
            brush.Dispose();
            g.Dispose();

            // The caller owns the returned bitmap and must dispose it.
            return textToBitmap;
        }
        public static Bitmap Rotate(Bitmap srcBmp, int angle)
        {
            // The remainder keeps the sign, so -30 stays -30 and 390 becomes 30.
            angle %= 360; //弧度 

            //原图的宽和高 
            double radian = angle * Math.PI / 180.0;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);
            int w = srcBmp.Width;
            int h = srcBmp.Height;

            // W and H are the rotated image's bounding box, truncated. A 200 by 100 bitmap gives
            // 212 by 212 at 45 degrees and 100 by 200 at 90 degrees.
            int W = (int)(Math.Max(Math.Abs(w * cos - h * sin), Math.Abs(w * cos + h * sin)));

            int H = (int)Math.Max(Math.Abs(w * sin - h * cos), Math.Abs(w * sin + h * cos));

            //目标位图 
            System.Drawing.Bitmap Bmp = new Bitmap(W, H);
            // Bilinear interpolation with high-quality smoothing softens the edges of the rotated
            // pixels.
            Graphics g = Graphics.FromImage(Bmp);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // 计算偏移量 

            Point Offset = new Point((W - w) / 2, (H - h) / 2);

            //构造图像显示区域：让图像的中心与窗口的中心点一致 

            Rectangle rect = new Rectangle(Offset.X, Offset.Y, w, h);

            // The source is placed centred in the new canvas. For 200 by 100 into 212 by 212, the
            // offset is 6, 56 and the centre is 106, 106.
            Point center = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

            g.TranslateTransform(center.X, center.Y);

            // With Y pointing down, GDI+ turns positive angles clockwise, so 360 - angle turns the
            // image counter-clockwise by angle. At 45, a line of text rises to the right.
            g.RotateTransform(360 - angle);

            //恢复图像在水平和垂直方向的平移
            g.TranslateTransform(-center.X, -center.Y); g.DrawImage(srcBmp, rect);

            //重至绘图的所有变换

            g.ResetTransform(); g.Save(); g.Dispose();

            // The caller owns the new bitmap. The source bitmap is left untouched and stays with
            // its own owner.
            return Bmp;
        }

        #endregion
        #region 小图

        /// <summary>
        /// 图片旋转
        /// </summary>
        /// <param name="srcBmp"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Bitmap rotateImage(Bitmap srcBmp, float angle)
        {

            // The output keeps the source size, so corners rotated outside it are cut off, and
            // nearest-neighbour sampling keeps pixel edges hard. Unlike Rotate, a positive angle
            // here turns the image clockwise about its centre.
            Bitmap returnBitmap = new Bitmap(srcBmp.Width, srcBmp.Height);
            Graphics g = Graphics.FromImage(returnBitmap);

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

            //set the rotation point as the center into the matrix
            g.TranslateTransform((float)srcBmp.Width / 2, (float)srcBmp.Height / 2);

            //rotate
            g.RotateTransform(angle);

            //restore rotation point into the matrix
            g.TranslateTransform(-(float)srcBmp.Width / 2, -(float)srcBmp.Height / 2);

            //draw the image on the new bitmap
            g.DrawImage(srcBmp, new Point(0, 0));
            g.Dispose();

            return returnBitmap;
        }
        /// <summary>
        /// 图片旋转（支持去除空白）
        /// </summary>
        /// <param name="image"></param>
        /// <param name="rotateAtX"></param>
        /// <param name="rotateAtY"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Bitmap RotateImage(Bitmap image, float rotateAtX, float rotateAtY, float angle, bool bNoClip)
        {
            int newWidth, newHeight;
            int leftExtent, topExtent;
            // With bNoClip the canvas grows to the rotated bounding box. Without it, the canvas
            // keeps the source size and the corners are clipped.
            if (bNoClip)
            {
                double width = image.Width;
                double height = image.Height;

                double a = Math.Abs(angle);
                if (a <= 90)
                {
                    // 0.0174532925 is π/180, converting degrees to radians. A 200 by 100 image at
                    // 30 degrees gives a 223 by 186 canvas with margins of 11 and 43.
                    double d = 0.0174532925 * a;//弧度值
                    double sin = Math.Sin(d), cos = Math.Cos(d);

                    newWidth = (int)(height * sin + width * cos);
                    newHeight = (int)(width * sin + height * cos);

                    leftExtent = ((newWidth - image.Width) / 2);//四周空白的距离
                    topExtent = ((newHeight - image.Height) / 2);
                }
                else //180度范围
                {
                    // Beyond 90 degrees, the part past 90 is used with the width and height roles
                    // swapped, so 120 degrees on 200 by 100 gives 186 by 223. Sizing uses only the
                    // absolute angle, so -30 sizes like 30.
                    a = a - 90;
                    double d = 0.0174532925 * a;//弧度值
                    double sin = Math.Sin(d), cos = Math.Cos(d);

                    newWidth = (int)(width * sin + height * cos);
                    newHeight = (int)(height * sin + width * cos);

                    leftExtent = ((newWidth - image.Width) / 2);
                    topExtent = ((newHeight - image.Height) / 2);
                }
            }
            else
            {
                newWidth = image.Width;
                newHeight = image.Height;
                leftExtent = 0;
                topExtent = 0;
            }

            //The target bitmap
            Bitmap target = new Bitmap(
              newWidth,
              newHeight);
            // The target copies the source's dpi so it keeps the same physical size when printed.
            target.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            Graphics g = Graphics.FromImage(target);
            //Calculating rotation transition 
            g.TranslateTransform(rotateAtX + leftExtent, rotateAtY + topExtent);
            // The pivot is shifted by the margins, so it stays on the same point of the image
            // after the image moves into the enlarged canvas.
            g.RotateTransform(angle);
            g.TranslateTransform(-rotateAtX - leftExtent, -rotateAtY - topExtent);

            //Draw image
            g.DrawImage(image, new PointF(leftExtent, topExtent));

            // The caller owns the returned bitmap.
            return target;
        }

        #endregion
    }
}
