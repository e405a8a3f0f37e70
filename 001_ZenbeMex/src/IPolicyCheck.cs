/// <summary>
/// Checks an ImageInfo and returns a bool; IDocumentRecord.Validator returns this type.
/// </summary>
internal interface IPolicyCheck
{
    bool Check(ImageInfo image);
}
