using DraneZo;
using DraneZo.Facades;
using DraneZo.Forms;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Pdf digital sign implementation
/// </summary>
sealed class PdfDigitalSigner : SingletonBase<PdfDigitalSigner>, ISignHandler
{
    /// <summary>
    /// Set at the start of ApplySignature and shared by the helper methods below.
    /// </summary>
    private PdfSaveContext pdfState;

    internal PdfSaveContext GetDocument()
    {
        return this.pdfState;
    }

    internal void SetDocument(PdfSaveContext value)
    {
        this.pdfState = value;
    }

    /// <summary>
    /// Signs implementation
    /// </summary>
    /// <param name="state">signing state</param>
    public void ApplySignature(SigningContext state)
    {
        this.SetDocument(state as PdfSaveContext);

        // check if PDF document is protected by password, we will need that info later
        bool isPasswordProtected = !string.IsNullOrEmpty(state.GetLoadOptions().Password);

        List<SignOptions> selectedSignOptionsCollection = state.GetSignatureOptions().GetDigitalOptions();

        // Read before the document can be released below, because the page count is needed for
        // every option.
        int pageCount = this.pdfState.Document().Pages.Count;

        // original stream
        Stream originalStream = null;
        Stream tmStream = null;
        // if there are other signatures, at first we prepare original stream with them
        if (state.GetSignatureOptions().HasNonDigitalOptions())
        {
            originalStream = new MemoryStream();
            SingletonBase<PdfSaver>.Instance().Save(originalStream, this.pdfState, true);
            this.pdfState.Document(null);
        }
        foreach (var option in selectedSignOptionsCollection)
        {
            PdfSignDigitalOptions digitalOptions = option as PdfSignDigitalOptions;
            if (digitalOptions != null)
            {
                try
                {
                    // Each page is a separate pass that reads the previous output and writes a new
                    // stream, so signatures build on each other. The queue must hold at least one
                    // page, since Dequeue runs before Count is checked.
                    Queue<int> pageNumbers = digitalOptions.GetPageQueue(pageCount);
                    do
                    {
                        int pageNumber = pageNumbers.Dequeue();
                        tmStream = new MemoryStream();
                        Sign(originalStream, digitalOptions, pageNumber, tmStream, isPasswordProtected);
                        // Once a pass has consumed the previous stream it is disposed. On the
                        // first pass it can be null, and then the in-memory document is signed
                        // directly.
                        if (originalStream != null)
                        {
                            originalStream.Close();
                            originalStream.Dispose();
                            originalStream = null;
                        }
                        originalStream = tmStream;
                        state.RaiseProgress();
                    }
                    while (pageNumbers.Count > 0);
                }
                finally
                {
                    digitalOptions.ClearResources();
                }
            }
        }
        // The last signed stream is loaded back as the document so it can be finished and saved.
        this.PrepareTargetStream(originalStream);
        this.pdfState.Finish();
        this.pdfState.SetDocument(null);
        this.pdfState.Document(null);
    }

    private bool PrepareTargetStream(Stream targetStream)
    {
        // A load happens only when no document is held and a stream exists; true means it was
        // loaded.
        bool result = this.pdfState.Document() == null && targetStream != null;
        if (result)
        {
            // if we kept target stream from previous sign we should get signing document from this stream
            this.pdfState.SetDocument(SingletonBase<PdfDocumentLoader>.Instance().LoadFromStream(targetStream, this.pdfState));
            this.pdfState.Document((Document)this.pdfState.GetDocument());
        }

        return result;
    }

    /// <summary>
    /// Signs current stream with certificate
    /// </summary>
    /// <param name="targetStream"></param>
    /// <param name="digitalOptions"></param>
    /// <param name="pageNumber"></param>
    /// <param name="s"></param>
    /// <param name="isPasswordProtected"></param>
    private void Sign(Stream targetStream, PdfSignDigitalOptions digitalOptions, int pageNumber, Stream s, bool isPasswordProtected)
    {
        // Signing needs a loaded document. After Sign, the document is disposed and cleared, so
        // each pass must reload it from the previous output.
        this.PrepareTargetStream(targetStream);
        Stream outStream = null;
        // get image stream
        Stream imgStream = digitalOptions.EnsureImageStream();
        if (imgStream != null)
        {
            outStream = new MemoryStream();
            // The image is copied into a stream owned by this method, which is disposed after
            // saving, while the option keeps its own stream.
            StreamUtils.CopyStream(imgStream, outStream);
        }

        // create dedicated signing object on document
        using (var pdfFileSignature = new PdfFileSignature(this.pdfState.Document()))
        {
            // set signature image to handler
            if (outStream != null)
                pdfFileSignature.SignatureAppearanceStream = outStream;

            // get Signature widget
            Signature signField = digitalOptions.GetSign();

            // assign the reason, contact and location values from signature if they are not specified in the options
            string signReason = string.IsNullOrEmpty(digitalOptions.Reason) ? signField.Reason : digitalOptions.Reason;
            string signContact = string.IsNullOrEmpty(digitalOptions.Contact) ? signField.ContactInfo : digitalOptions.Contact;
            string signLocation = string.IsNullOrEmpty(digitalOptions.Location) ? signField.Location : digitalOptions.Location;

            // should we keep a null string value or convert to empty string.
            signReason = string.IsNullOrEmpty(signReason) ? string.Empty : signReason;
            signContact = string.IsNullOrEmpty(signContact) ? string.Empty : signContact;
            signLocation = string.IsNullOrEmpty(signLocation) ? string.Empty : signLocation;

            // get rectangle in document coordinates
            System.Drawing.Rectangle rect = this.ComputeSignatureRectangle(outStream, digitalOptions);

            //Sign PDF file
            pdfFileSignature.Sign(pageNumber, signReason, signContact, signLocation, digitalOptions.Visible, rect, signField);

            //Save PDF file
            pdfFileSignature.Save(s);

            if (outStream != null)
            {
                outStream.Dispose();
            }
        }
        // The document now matches the input of this pass, not the signed output in s, so it is
        // discarded.
        this.pdfState.Document().Dispose();
        this.pdfState.Document(null);
    }

    /// <summary>
    /// Gets rectangle for signature
    /// </summary>
    /// <param name="imgStream">stream with image</param>
    /// <param name="digitalOptions">digital signature options</param>
    /// <returns>rectangle in terms of PDF document</returns>
    internal System.Drawing.Rectangle ComputeSignatureRectangle(Stream imgStream, PdfSignDigitalOptions digitalOptions)
    {
        PlacementLayout place = null;
        if (imgStream != null)
        {
            // got to step back to set correctly image position in the document, coursed by DraneZo's SignatureAppearance
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(imgStream))
            {
                place = new PlacementLayout(digitalOptions, image.Width, image.Height);
            }
        }
        else
        {
            place = new PlacementLayout(digitalOptions, StampFactory.GetDefaultHeight(), StampFactory.GetDefaultWidth());
        }
        place.SetFlipped(true);

        // Converted to System.Drawing.Rectangle because PdfFileSignature.Sign takes one. The page
        // is taken from DocumentPageNumber of the options.
        return StampFactory.ToDrawingRectangle(StampFactory.ComputeStampRect(this.pdfState.Document().Pages[digitalOptions.DocumentPageNumber], place));
    }
}
