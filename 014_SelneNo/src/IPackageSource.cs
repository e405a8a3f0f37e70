/// <summary>
/// Package reader that opens parts by ushort id and name, and supplies relations, content types and
/// the manifest.
/// </summary>
internal interface IPackageSource
{
    IResourceLoader OpenPart(ushort id, string name);
    IDocumentSettings2 GetRelations();
    IDocumentWriter GetContentTypes();
    PackageManifest GetManifest();
}
