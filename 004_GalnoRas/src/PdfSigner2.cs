/*
 * Applies the digital signature options of a processor to a PDF as a chain of streams. The current
 * document is first captured in memory. Then each page of each DigitalSignOptions entry is signed
 * in turn, and each signed result becomes the input of the next. Only the final page of the last
 * digital option is written to the document's output stream; earlier results go to memory streams,
 * and each input is closed once it has been used. Options that are not digital are skipped, and
 * progress is reported after each page.
 */
using System.Collections.Generic;
using System.IO;
using DraneZo.Facades;
using DraneZo.Forms;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class PdfSigner2 : TypeCache<PdfSigner2>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        var document = processor as SignableDocument;
        List<SignOptions> optionList = processor.GetSignOptions().GetOptionList();
        int pageCount = document.PdfDocument().Pages.Count;

        Stream current;
        // A loaded document is saved into memory and released so that SignPage can reload it from
        // that stream; otherwise the raw input stream is copied.
        if (processor.HasLoadedDocument())
        {
            current = new MemoryStream();
            TypeCache<PdfDocumentSaver>.GetOrCreate().ExportToStream(current, (SignatureOperation)document, true);
            document.PdfDocument(null);
        }
        else
        {
            current = new MemoryStream();
            StreamHelper.Copy(processor.GetProcessInput().GetStream(), current);
        }

        foreach (SignOptions options in optionList)
        {
            var digitalOptions = options as DigitalSignOptions;
            if (digitalOptions == null)
            {
                continue;
            }

            try
            {
                Queue<int> pages = digitalOptions.GetPageQueue(pageCount);
                // The loop body runs before the count is checked, so each digital option dequeues
                // at least one page.
                do
                {
                    int pageNumber = pages.Dequeue();
                    // The dequeue has already reduced pages.Count, so zero here means this is the
                    // option's final page.
                    bool isLast = this.IsLastSignature(document, options, pages.Count);
                    Stream output = isLast
                        ? document.GetDocument3().CreateOutputStream("pdf")
                        : new MemoryStream();

                    this.SignPage(document, current, digitalOptions, pageNumber, output);

                    // The previous stage's stream is released because output now holds the signed
                    // copy that follows it.
                    if (current != null)
                    {
                        current.Close();
                        current.Dispose();
                        current = null;
                    }

                    current = output;
                    processor.GetProgressTracker().Advance(output.Length);
                    // A false result ends only this option's pages; the outer loop moves on to the
                    // next option, and the finally block still runs.
                    if (!processor.RaiseProcessProgress())
                    {
                        break;
                    }
                }
                while (pages.Count > 0);
            }
            finally
            {
                // This runs even when signing throws, so the option is logged and reset before the
                // exception leaves.
                processor.LogSignatureAdded(options, 0);
                digitalOptions.Reset();
            }
        }

        ((SignatureOperation)document).SetDocument(null);
        document.PdfDocument(null);
        document.NotifyObserver();
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
    {
    }

    private bool IsLastSignature(SignableDocument document, SignOptions options, int remainingPages)
    {
        if (remainingPages != 0)
        {
            return false;
        }

        // Example: with options A (digital), B (not digital) and C (digital), FindLastIndex gives
        // 2, so only the final page of C writes to the output stream.
        List<SignOptions> optionList = document.GetSignOptions().GetOptionList();
        // Last means no pages remain and these options are the final digital entry of the option list.
        return optionList.IndexOf(options) == optionList.FindLastIndex(o => o is DigitalSignOptions);
    }

    private void SignPage(SignableDocument document, Stream input, DigitalSignOptions options, int pageNumber, Stream output)
    {
        // The document is reloaded from the previous stage's stream, so each new signature is
        // added on top of the earlier ones.
        document.TryLoad(input);

        Stream appearance = null;
        Stream appearanceSource = options.GetOrCreateStream();
        if (appearanceSource != null)
        {
            // The appearance is copied into a separate memory stream, which is disposed after
            // Save.
            appearance = new MemoryStream();
            StreamHelper.Copy(appearanceSource, appearance);
        }

        using (var pdfSignature = new PdfFileSignature(document.PdfDocument()))
        {
            if (appearance != null)
            {
                pdfSignature.SignatureAppearanceStream = appearance;
            }

            DigitalSignatureSettings settings = options.CreateSignatureContext();
            DraneZo.Forms.Signature signature = options.CreatePdfFormSignature(settings);
            string reason = settings.GetReason();
            string contact = settings.GetContact();
            string location = settings.GetLocation();
            System.Drawing.Rectangle rectangle = GetSignatureRectangle(document, options);

            // Signature adds a plain signature, and Certificate certifies the document while
            // allowing form filling; any other type signs nothing but is still saved.
            switch (settings.GetSignatureType())
            {
                case PdfDigitalSignatureType.Signature:
                    pdfSignature.Sign(pageNumber, reason, contact, location, options.Visible, rectangle, signature);
                    break;
                case PdfDigitalSignatureType.Certificate:
                    var certification = new DocMDPSignature(signature, DocMDPAccessPermissions.FillingInForms);
                    pdfSignature.Certify(pageNumber, reason, contact, location, options.Visible, rectangle, certification);
                    break;
            }

            pdfSignature.Save(output);
            if (appearance != null)
            {
                appearance.Dispose();
            }
        }

        document.ApplyContentHandler();
    }

    internal static System.Drawing.Rectangle GetSignatureRectangle(SignableDocument document, DigitalSignOptions options)
    {
        DraneZo.Page page = document.PdfDocument().Pages[options.PageNumber];
        // The renderer is bound to the page before the rectangle is computed from the default
        // stamp height and width.
        options.GetOrCreateRenderer().SetPage(page);
        return options.GetOrCreateRenderer().GetRectangle(SignatureStampHelper.DefaultHeight(), SignatureStampHelper.DefaultWidth());
    }
}
