/*
 * Verifies QR code signatures in a Words document: for each WordsVerifyQRCodeOptions it checks
 * image shapes on the selected pages with BarcodeHelper.VerifyQRCode and sets that option valid or
 * not. The method returns holder.VerifyOptions.IsValid. A document of another type leaves every
 * option untouched.
 */
using System;
using GalnoRas.Signature.Options;
using ZenbeMex;
using System.Collections.Generic;
using System.IO;

internal sealed class WordsQRCodeVerifier : SingletonBase<WordsQRCodeVerifier>, IVerifier
{
    public WordsQRCodeVerifier()
    {
    }

    #region Public methods
    public bool Verify(VerifyOptionsHolder holder)
    {
        var document = holder.GetDocument() as Document;
        if (document != null)
        {
            foreach (var option in holder.VerifyOptions.VerifyOptionsCollection)
            {
                var verifyOptions = option as WordsVerifyQRCodeOptions;
                if (verifyOptions != null)
                {
                    // Starting invalid means an option with no pages to check stays invalid.
                    verifyOptions.SetValid(false);
                    var targetPages = verifyOptions.GetPageNumbers(document.PageCount);
                    var pagesCount = targetPages.Count;
                    if (targetPages != null && targetPages.Count > 0)
                    {
                        var layoutCollector = new ZenbeMex.Layout.LayoutCollector(document);
                        var shapes = document.GetChildNodes(NodeType.Shape, true);
                        foreach (ZenbeMex.Drawing.Shape shape in shapes)
                        {
                            var pageNumber = layoutCollector.GetStartPageIndex(shape); // indexing starts with 1            
                            if (targetPages.Contains(pageNumber) && shape.ShapeType == ZenbeMex.Drawing.ShapeType.Image)
                            {
                                if (shape.ImageData != null && shape.ImageData.ImageBytes != null)
                                {
                                    var stream = new MemoryStream(shape.ImageData.ImageBytes);
                                    try
                                    {
                                        if (BarcodeHelper.VerifyQRCode(stream, verifyOptions))
                                        {
                                            // A page is removed on its first verified QR code, so
                                            // later images on that page are skipped and each page
                                            // counts once.
                                            targetPages.Remove(pageNumber);
                                        }
                                    }
                                    finally
                                    {
                                        if (stream != null)
                                            ((IDisposable)stream).Dispose();
                                    }
                                }
                            }
                            // Progress is raised for every shape, including those skipped.
                            holder.RaiseProgress();
                        }
                        // With explicit pages, every page must be verified; otherwise one is
                        // enough. Selection {1,2} matched only on page 1 leaves one page, so the
                        // option is invalid; with no selection over 5 pages, one match leaves 4 <
                        // 5, so it is valid.
                        verifyOptions.SetValid(verifyOptions.HasPageSelection() ? targetPages.Count == 0 : targetPages.Count < pagesCount);
                    }
                }
            }
        }
        return holder.VerifyOptions.IsValid;
    }
    #endregion
}
