/*
 * Connects an ID3v1 tag to the PackageHolder lifecycle through an IId3Source. The tag is loaded
 * from the source only when the source reports one, and a new empty tag is the fallback. Changes
 * are validated before use, and applying changes calls Clear on the source.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Audio;

internal sealed class Id3V1Handler : PackageHolder<ID3V1Tag>
{

    private readonly IId3Source source;

    public Id3V1Handler(IId3Source source) : base(MetadataType.ID3V1, source)
    {
        this.source = source;
    }

    protected override ID3V1Tag InitializePackage(ID3V1Tag package)
    {
        return package;
    }

    protected override ID3V1Tag CreateDefaultPackage()
    {
        return new ID3V1Tag();
    }

    protected override bool CanLoadPackage()
    {
        return source.GetHasId3();
    }

    protected override ID3V1Tag LoadPackage()
    {
        return (ID3V1Tag)source.GetId3Tag();
    }

    protected override void ApplyPackageChanges()
    {
        source.Clear();
    }

    protected override void UpdatePackage(ID3V1Tag package)
    {
        ValidationResult2 result = source.ValidateTag(package);
        if (!result.IsValid())
        {
            // An invalid tag throws MetadataValidationException carrying the source's errors; a
            // valid tag is left unchanged.
            throw new MetadataValidationException(result.GetErrors());
        }
    }
}
