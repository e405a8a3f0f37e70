/// <summary>
/// Declares three calls: opening with warning and loading callbacks, opening with three string
/// paths, and setting a double scale.
/// </summary>
internal interface IDocumentOpener
{
    void OpenDocument(ZenbeMex.IWarningCallback warningCallback, ZenbeMex.Loading.IDocumentLoadingCallback loadingCallback);
    void OpenWithPaths(string first, string second, string third);
    void SetScale(double scale);
}
