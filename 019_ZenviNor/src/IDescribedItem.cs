/*
 * Item that exposes a description, a list of reader options, an owner and metadata.
 */
using System.Collections.Generic;

internal interface IDescribedItem
{
    string GetDescription();
    IList<ReaderOptions> GetOptions();
    uqj GetOwner();
    ValueWrapper5 GetMetadata();
}
