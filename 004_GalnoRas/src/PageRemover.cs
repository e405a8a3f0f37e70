/// <summary>
/// Rejects every remove-pages request by throwing FileTypeNotSupportedException, whose message
/// includes the value of input.ayxm().
/// </summary>
internal sealed class PageRemover : FormatHandler
{
    public System.IO.Stream RemoveWorksheets(System.IO.Stream document, MergeInput input)
    {
        string message = "Requested remove pages operation for '{0}' document type is not supported";
        throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format(message, input.ayxm()));
    }
}
