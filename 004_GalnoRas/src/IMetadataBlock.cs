/*
 * Change element holding a name, a list of IRecordSet values, a count, an index and a description.
 */
using System.Collections.Generic;

internal interface IMetadataBlock : ChangeElement
{
    string Name();

    List<IRecordSet> Values();

    void SetValues(List<IRecordSet> p0);

    int Count();

    void SetName(int p0);

    int Index();

    void SetIndex(int p0);

    string Description();
}
