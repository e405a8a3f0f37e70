/// <summary>
/// Signing session for word-processing documents that picks its page counter and save handler and
/// reports the document size once signing finishes. When finalized, the session uses the words
/// loader for page counting and the words saver for output. Image export save options switch output
/// to the image saver. Finish saves only when a document is set. It always reports the save size
/// and zeroes the recorded sizes afterward.
/// </summary>
internal sealed class WordsSignSession : SigningContext {
    private bool isDraft;
    private ZenbeMex.Document document;
    public WordsSignSession() {
    }
    internal bool IsDraft() {
        return this.isDraft;
    }
    internal void IsDraft(bool value) {
        this.isDraft = value;
    }
    internal ZenbeMex.Document Document() {
        return this.document;
    }
    internal void Document(ZenbeMex.Document value) {
        this.document = value;
    }
    internal override void OnFinalizeState() {
        this.SetPageCounter((ISaveHandler)SingletonBase<WordsDocumentLoader>.Instance());
        this.SetSaveHandler((ISaveHandler)SingletonBase<WordsDocumentSaver>.Instance());
        // This check runs after the default saver is set, so it overrides that saver for image
        // output.
        if (this.GetSaveOptions() is GalnoRas.Signature.Options.ExportImageSaveOptions) {
            this.SetSaveHandler((ISaveHandler)SingletonBase<WordsToImageSaver>.Instance());
        }
    }
    /// <summary>
    /// Records the stream's size in megabytes on the save options, for reporting later in Finish.
    /// </summary>
    internal void AssignStream(System.IO.Stream stream) {
        this.GetSaveOptions().SetSizeMb(this.GetSaveOptions().MeasureStreamSizeMb(stream));
    }
    internal override void Finish() {
        try {
            if (this.Document() != null) {
                this.GetSaveHandler().Save((SignatureOperation)this);
            }
        } finally {
            this.GetSaveOptions().ReportSize(this.GetSaveOptions().GetSizeMb());
            this.GetLoadOptions().SetSizeMb(0d);
            this.GetSaveOptions().SetSizeMb(0d);
        }
    }
}
