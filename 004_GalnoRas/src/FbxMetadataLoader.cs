/*
 * Reports the FBX format and builds an FbxRootPackage from the stream with the given load options.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.ThreeD.Fbx;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class FbxMetadataLoader : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Fbx;
    }

    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        // A zero-length stream returns null instead of a package.
        if (stream.Length > 0L)
        {
            return new FbxRootPackage(stream, loadOptions);
        }
        return null;
    }
}
