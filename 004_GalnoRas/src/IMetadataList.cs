/*
 * Change element holding IRecordSet entries and an owning DocumentSection, both of them settable.
 */
using System.Collections.Generic;

internal interface IMetadataList : ChangeElement
{
    List<IRecordSet> Entries();

    void SetEntries(List<IRecordSet> p0);

    DocumentSection Owner();

    void SetOwner(DocumentSection p0);
}
