/// <summary>
/// Describes a resource by version, location and flags, and verifies it against a document.
/// </summary>
interface IResourceDescriptor
{
    int GetVersion();

    string GetLocation();

    bool Verify(IDrawingDocument document, string location);

    int GetFlags();
}
