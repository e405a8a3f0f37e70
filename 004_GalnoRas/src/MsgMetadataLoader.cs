/// <summary>
/// Loads metadata for MSG mail messages: LoadPackage builds an MsgRootPackage only when
/// Aspose.Email's MapiMessage.IsMsgFormat accepts the stream and returns null for any other stream.
/// </summary>
internal sealed class MsgMetadataLoader : MetadataPackageLoader
{
    internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat()
    {
        return GalnoRas.Metadata.Common.FileFormat.Msg;
    }

    protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(
        global::System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions loadOptions)
    {
        if (Aspose.Email.Mapi.MapiMessage.IsMsgFormat(stream))
        {
            return new GalnoRas.Metadata.Formats.Email.MsgRootPackage(stream);
        }

        return null;
    }
}
