/*
 * Reads a metadata package and returns a ValidationResult2.
 */
using GalnoRas.Metadata.Common;

internal interface IPackageReader
{
    ValidationResult2 ReadPackage(MetadataPackage package);
}
