/// <summary>
/// Supplies its items as an array of entry lookups, with no arguments.
/// </summary>
internal interface IDescriptorProvider
{
    EntryLookup[] GetItems();
}
