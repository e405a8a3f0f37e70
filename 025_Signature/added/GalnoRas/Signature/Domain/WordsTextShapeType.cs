namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Shape that holds a text signature in a word-processing document.
    /// </summary>
    public enum WordsTextShapeType
    {
        Rectangle
    }
}
