/*
 * Loads a PDF from a stream and turns each page, rendered to PNG, into a page request from the
 * image loader. Pages with form fields are loaded as sheets carrying their fields in tab order;
 * other pages are loaded as plain pages. LoadDocument must come first, and Dispose releases the
 * document.
 */
using Aspose.OMR.Buffers;
using System;
using System.Collections.Generic;
using System.IO;
using DraneZo;

internal sealed class PdfFormReader : ImageSourceBase, IDisposable
{
    private bool disposed;
    private string formName;
    private Document document;
    private PoolFactory poolFactory;
    private bool developerMode;

    internal PdfFormReader(PoolFactory poolFactory, bool developerMode)
    {
        this.poolFactory = poolFactory;
        this.developerMode = developerMode;
    }

    /// <summary>
    /// Returns true whenever it completes; a failure in either call surfaces as an exception rather
    /// than false.
    /// </summary>
    public bool LoadDocument(Stream stream, string name)
    {
        document = new Document(stream);
        AssemblyProbe.Dispatch(document, true, StringResolver.Lookup(-1098460048));
        formName = name;

        return true;
    }

    public bool HasFormFields()
    {
        // False before LoadDocument, or when the form has no fields.
        if (document == null
            || document.Form == null
            || document.Form.Fields == null
            || document.Form.Count == 0)
            return false;

        return true;
    }

    public string GetSourceName()
    {
        return formName;
    }

    /// <summary>
    /// Deferred: each page is rendered only when the enumeration reaches it. Page numbers are
    /// 1-based, from 1 to Pages.Count.
    /// </summary>
    public IEnumerable<PageRequest> EnumerateFieldPages()
    {
        var formFieldLoader = new ImageLoader(poolFactory, developerMode);

        for (int numberPage = 1; numberPage < document.Pages.Count + 1; ++numberPage)
        {
            DraneZo.Page currentPage = document.Pages[numberPage];
            var pageStream = PdfConverter.RenderPageToPng(document, currentPage);
            if (currentPage.FieldsInTabOrder.Count == 0)
            {
                yield return formFieldLoader.LoadPage(pageStream);
            }
            else
            {
                var pdf = formFieldLoader.LoadSheet(pageStream);
                pdf.formFields = currentPage.FieldsInTabOrder;

                yield return pdf;
            }
        }
    }

    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                document?.Dispose();
            }

            disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
