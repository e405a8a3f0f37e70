/*
 * Renders spreadsheet workbooks with Aspose.Cells in two ways: ToPng writes a set of PNGs for each
 * worksheet, and GetThumb writes one image of the first worksheet. Both copy a sheet's displayed
 * range into a scratch workbook with zero margins and give that copy to a SheetRender, so the
 * image comes from the copy and not from the source sheet. ToPng reports the sheet count and each
 * written file through Message, and sends an empty path when a sheet or page fails. Both dispose
 * the two workbooks on success and on failure.
 */
using Aspose.Cells.Rendering;
using System;
using System.IO;

namespace File2Png
{
    class ExcelConvert
    {
        /// <summary>
        /// Returns false instead of throwing, so each caller can return its own failure value.
        /// </summary>
        private static bool License()
        {
            try
            {
                new Aspose.Cells.License().SetLicense(line.LineKey());

                return true;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                return false;
            }
        }
        /// <summary>
        /// Returns the workbook's total sheet count even when nPage limits how many sheets are
        /// rendered, and returns 0 if licensing or loading fails.
        /// </summary>
        public static int ToPng(string sourceFile, string outPath, int nPage)
        {
            if (!License())
                return 0;
            Aspose.Cells.Workbook workbook = null;
            Aspose.Cells.Workbook sheetcopy = null;
            try
            {
                workbook = new Aspose.Cells.Workbook(sourceFile);
                int nSheetCount = workbook.Worksheets.Count;
                // The count is sent with paging set to true because each sheet can split into
                // several images.
                Message.SendPageCount(nSheetCount, true);
                // Any nPage outside 1..count means all sheets. With 3 sheets, an nPage of 0 or 5
                // becomes 3, while an nPage of 2 renders only sheets 0 and 1.
                if (nPage <= 0 || nPage > nSheetCount)
                    nPage = nSheetCount;
                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);

                }
                // All of a sheet's columns are fitted onto one page width. IgnoreBlank skips blank
                // pages, and with OutputBlankPageWhenNothingToPrint set to false an empty sheet
                // yields no image.
                Aspose.Cells.Rendering.ImageOrPrintOptions options = new Aspose.Cells.Rendering.ImageOrPrintOptions()
                {
                    ImageType = Aspose.Cells.Drawing.ImageType.Png,
                    AllColumnsInOnePagePerSheet = true,
                    GridlineType = Aspose.Cells.GridlineType.Hair,
                    PrintingPage = PrintingPageType.IgnoreBlank,
                    CheckWorkbookDefaultFont = true,
                    Quality = 100,
                    OutputBlankPageWhenNothingToPrint = false,
                    Transparent = false,
                };
                // One scratch workbook is reused for every sheet. Each iteration clears it and
                // adds a fresh worksheet, so the previous sheet's cells do not carry over.
                sheetcopy = new Aspose.Cells.Workbook();
                Aspose.Cells.PasteOptions pasteoption = new Aspose.Cells.PasteOptions()
                {
                    PasteType = Aspose.Cells.PasteType.Default,
                    SkipBlanks = true,
                    OnlyVisibleCells = true
                };
                for (int i = 0; i < nPage; i++)
                {
                    // Declared outside the try so the failure report below can still name the
                    // sheet if its name was read before the error.
                    string pageName = "";
                    try
                    {
                        Aspose.Cells.Worksheet sheet = workbook.Worksheets[i];
                        pageName = sheet.Name;
                        Aspose.Cells.Range range = sheet.Cells.MaxDisplayRange;
                        sheetcopy.Worksheets.Clear();
                        sheetcopy.Worksheets.Add();

                        Aspose.Cells.Worksheet sheet2 = sheetcopy.Worksheets[0];
                        // The copy starts at the same first row and column as the source range, so
                        // cell positions are kept. The paste options skip blank cells and copy
                        // only visible cells, so hidden rows and columns are left out of the
                        // image.
                        sheet2.Cells.CreateRange(range.FirstRow, range.FirstColumn, range.RowCount, range.ColumnCount).Copy(range, pasteoption);
                        // Zero margins keep page-border whitespace out of the rendered images.
                        sheet2.PageSetup.LeftMargin = 0;
                        sheet2.PageSetup.RightMargin = 0;
                        sheet2.PageSetup.BottomMargin = 0;
                        sheet2.PageSetup.TopMargin = 0;

                        Aspose.Cells.Rendering.SheetRender sheetRender = new Aspose.Cells.Rendering.SheetRender(sheet2, options);
                        // Gives the number of images this one sheet splits into. Each image is
                        // reported with its own 1-based index.
                        int nSheetSplCount = sheetRender.PageCount;
                        for (int j = 0; j < nSheetSplCount; j++)
                        {
                            try
                            {
                                // Files are named by 0-based sheet and image index, so the third
                                // image of the second sheet is "1-2.png". FileMode.CreateNew
                                // throws if that file already exists, and the page is then
                                // reported as failed and is not overwritten.
                                string file = System.IO.Path.Combine(outPath, string.Format("{0}-{1}.png", i, j));

                                using (FileStream fs = new FileStream(file, FileMode.CreateNew))
                                {
                                    sheetRender.ToImage(j, fs);
                                }
                                // The page numbers sent to Message are 1-based, while the file
                                // name uses 0-based indexes.
                                Message.SendPngFile(file, i + 1, nSheetSplCount, j + 1, pageName);
                            }
                            catch (Exception ex)
                            {
                                Message.SendPngFile("", i + 1, nSheetSplCount, j + 1, pageName);
                            }
                        }
                    } catch (Exception ex)
                    {
                        // A failure before the sheet's images are rendered reports the whole sheet
                        // as one failed page (1 of 1) with an empty path.
                        Message.SendPngFile("", i + 1, 1, 1, pageName);
                    }
                }

                sheetcopy.Dispose();
                workbook.Dispose();

                return nSheetCount;
            } catch (Exception e)
            {
                Console.WriteLine(string.Format("{0}：{1}", e.Message, e.StackTrace));
                if (sheetcopy != null)
                    sheetcopy.Dispose();
                if (workbook != null)
                    workbook.Dispose();
                return 0;
            }
         }
        /// <summary>
        /// Renders only the first page of the first worksheet, as a JPEG. If w or h is below 1, the
        /// image is written straight to img at its rendered size; otherwise Utile.ImageScale fits
        /// it inside a w by h box.
        /// </summary>
        public static bool GetThumb(string sourceFile, string img, int w, int h)
        {
            if (!License())
                return false;
           
            Aspose.Cells.Workbook workbook = null;
            Aspose.Cells.Workbook sheetcopy = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                workbook = new Aspose.Cells.Workbook(sourceFile);
                Aspose.Cells.Range range =  workbook.Worksheets[0].Cells.MaxDisplayRange;
                sheetcopy = new Aspose.Cells.Workbook();
                Aspose.Cells.PasteOptions pasteoption = new Aspose.Cells.PasteOptions()
                {
                    PasteType = Aspose.Cells.PasteType.Default,
                    SkipBlanks = true,
                    OnlyVisibleCells = true
                };
                sheetcopy.Worksheets.Clear();
                sheetcopy.Worksheets.Add();
       
                Aspose.Cells.Worksheet sheet2 = sheetcopy.Worksheets[0];
                sheet2.Cells.CreateRange(range.FirstRow, range.FirstColumn, range.RowCount, range.ColumnCount).Copy(range, pasteoption);
                sheet2.PageSetup.LeftMargin = 0;
                sheet2.PageSetup.RightMargin = 0;
                sheet2.PageSetup.BottomMargin = 0;
                sheet2.PageSetup.TopMargin = 0;

                Aspose.Cells.Rendering.ImageOrPrintOptions options = new Aspose.Cells.Rendering.ImageOrPrintOptions()
                {
                    ImageType = Aspose.Cells.Drawing.ImageType.Jpeg,
                    AllColumnsInOnePagePerSheet = true,
                    GridlineType = Aspose.Cells.GridlineType.Hair,
                    PrintingPage = PrintingPageType.IgnoreBlank,
                    CheckWorkbookDefaultFont = true,
                    Quality = 100,
                    OutputBlankPageWhenNothingToPrint = false,
                    Transparent = false,
                };
                Aspose.Cells.Rendering.SheetRender sheetRender = new Aspose.Cells.Rendering.SheetRender(sheet2, options);
                if (w < 1 || h < 1)
                {
                    sheetRender.ToImage(0, img);
                }
                else
                {
                    memoryStream = new System.IO.MemoryStream();
                    sheetRender.ToImage(0, memoryStream);
                    // Rewinds the stream so ImageScale reads the image from its first byte.
                    memoryStream.Position = 0;

                    using (var thumb = Utile.ImageScale(memoryStream, w, h))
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
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }

                if (workbook != null)
                {
                    workbook.Dispose();
                }

                if (sheetcopy != null)
                {
                    sheetcopy.Dispose();
                }

            }
        }
    }
}
