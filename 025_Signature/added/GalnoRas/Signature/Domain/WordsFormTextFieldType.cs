namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kinds of form text field a text signature may fill.
    /// </summary>
    public enum WordsFormTextFieldType
    {
        All,
        AllTextTypes,
        PlainText,
        RichText
    }
}
