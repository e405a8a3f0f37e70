namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a text signature is put in a word-processing document.
    /// </summary>
    public enum WordsTextSignatureImplementation
    {
        TextStamp,
        TextAsImage,
        TextToFormField,
        Watermark
    }
}
