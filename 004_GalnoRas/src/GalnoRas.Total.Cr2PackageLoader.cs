/*
 * Opens a CR2 root package when the load options name that format or, failing that, when the
 * stream is a file whose extension is .cr2 or .CR2. Other inputs, and any exception thrown while
 * building the package, yield null.
 */
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Cr2;
using GalnoRas.Metadata.Options;

internal sealed class Cr2PackageLoader : MetadataPackageLoader
{
    [SpecialName]
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Cr2;
    }

    protected override RootMetadataPackage LoadPackage(Stream data, LoadOptions options)
    {
        try
        {
            if (options?.FileFormat == FileFormat.Cr2)
            {
                return new Cr2RootPackage(data);
            }

            FileStream fileStream = data as FileStream;
            string b = ((fileStream == null) ? null : Path.GetExtension(fileStream.Name));
            // Mixed-case extensions such as .Cr2 do not match.
            if (b == ".cr2" || b == ".CR2")
            {
                return new Cr2RootPackage(data);
            }
            return null;
        }
        catch
        {
            return null;
        }
    }
}
