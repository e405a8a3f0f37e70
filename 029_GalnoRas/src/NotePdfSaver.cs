/*
 * Writes selected pages of a OneNote document to a PDF stream using the Aspose.Note saving API.
 * Page numbers arrive 1-based. A consecutive run is saved in a single call with a page window. A
 * scattered selection is saved one page at a time into memory, and each result is opened with
 * PdfViewHandler and appended to a blank document that is then saved to the output. Both paths
 * call NoteDocumentLoader.Validate before the final save, and CreateSaveOptions builds the options
 * for every save.
 */
using Aspose.Note;
using Aspose.Note.Saving;
using Aspose.Note.Saving.Pdf;
using System;
using System.IO;
using System.Collections.Generic;
internal sealed class NotePdfSaver:PdfViewRenderer
{readonly OneNotePageSource source;OneNotePageSource GetSource()
                    {
                        return source;
                    }
                    protected internal override void RenderPages(int[] a, Stream x)
                    {
                        if (PageSelection2.IsConsecutive(a))
                        {
                            PageSelection2 y = new PageSelection2(a);
                            RenderRange(y, x);
                        }
                        else
                        {
                            RenderSeparately(a, x);
                        }
                    }
                    
                    void RenderSeparately(int[] a, Stream x)
                    {
                        // Every disposable created here is tracked and disposed together in the
                        // finally block: the blank target document, each memory stream and each
                        // reopened page document. They all stay open until the combined document
                        // is saved, and they are still disposed if a save fails.
                        var by = new List<IDisposable>();
                        DraneZo.Document @do = PdfViewHandler.CreateBlankDocument();
                        by.Add(@do);
                        try
                        {
                        foreach (int c in a)
                        {
                            // Converts the 1-based page number to the 0-based index the save
                            // options take. For example, page 3 becomes PageIndex 2 with PageCount
                            // 1.
                            int k = c - 1;
                            PdfSaveOptions @is = CreateSaveOptions(k, 1);
                            var m = new MemoryStream();
                            by.Add(m);
                            GetSource().Payload().Save(m, @is);
                            DraneZo.Document y = PdfViewHandler.OpenDocument(m);
                            by.Add(y);
                            @do.Pages.Add(y.Pages);
                        }
                        NoteDocumentLoader.Validate(GetSource().Payload(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
                        @do.Save(x);
                        }
                        finally
                        {
                        foreach (var @item in by)
                        {
                            @item.Dispose();
                        }
                        }
                    }
                    
                    void RenderRange(PageSelection2 a, Stream x)
                    {
                        // The selection's offset and length become the page window of one single
                        // save.
                        PdfSaveOptions y = CreateSaveOptions(a.GetOffset(), a.GetLength());
                        NoteDocumentLoader.Validate(GetSource().Payload(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
                        GetSource().Payload().Save(x, y);
                    }
                    
                    PdfSaveOptions CreateSaveOptions(int a, int x)
                    {
                        PdfSaveOptions y = new PdfSaveOptions();
                        y.ImageCompression = PdfImageCompression.Flate;
                        y.PageIndex = a;
                        y.PageCount = x;
                        // A default font is used only when the configured name is non-empty and
                        // the resolver also returns a non-empty name. Otherwise no fonts subsystem
                        // is set.
                        if (!string.IsNullOrEmpty(pdfOptions.DefaultFontName))
                        {
                            string @as = FontResolver.ResolveFontName(pdfOptions.DefaultFontName);
                            if (!string.IsNullOrEmpty(@as))
                            {
                                y.FontsSubsystem = new Aspose.Note.Fonts.DocumentFontsSubsystem(@as, null);
                            }
                        }
                        const float by = 150;
                        // The constant 150 is passed unchanged to the page splitting algorithm.
                        y.PageSplittingAlgorithm = new KeepSolidObjectsAlgorithm(by);
                        return y;
                    }
                }
