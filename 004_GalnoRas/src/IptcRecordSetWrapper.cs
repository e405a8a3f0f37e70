/*
 * Adapts an IIptcSource to the PackageHolder hooks for IPTC metadata. Loading is possible when the
 * source has an IPTC entry, and updates write the record set's data set list back to the source.
 * ApplyPackageChanges removes the entry. A package counts as empty when that list has no data
 * sets.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Iptc;

sealed class IptcRecordSetWrapper : PackageHolder<IptcRecordSet>
{
    private readonly IIptcSource iptcPackage;

    internal IptcRecordSetWrapper(IIptcSource iptcPackage)
        : base(MetadataType.Iptc, iptcPackage)
    {
        this.iptcPackage = iptcPackage;
    }

    protected override bool CanLoadPackage()
    {
        return this.iptcPackage.HasIptcEntry();
    }

    protected override void ApplyPackageChanges()
    {
        this.iptcPackage.RemoveIptcEntry();
    }

    protected override void UpdatePackage(IptcRecordSet valueToPackage)
    {
        this.iptcPackage.WriteIptc(valueToPackage.ToDataSetList());
    }

    protected override IptcRecordSet CreateDefaultPackage()
    {
        return new IptcRecordSet();
    }

    protected override IptcRecordSet InitializePackage(IptcRecordSet originalValue)
    {
        return originalValue;
    }

    protected override bool IsEmptyPackage(IptcRecordSet value)
    {
        return value.ToDataSetList().Count == 0;
    }
}
