/// <summary>
/// Declares a one-method conversion from a DocumentSource to a FieldValueBase.
/// </summary>
internal interface IConverter
{
    FieldValueBase Convert(DocumentSource pageSetup);
}
