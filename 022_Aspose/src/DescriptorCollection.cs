using System.Collections.ObjectModel;

/// <summary>
/// A plain collection of ResourceRecord items with no added behavior.
/// </summary>
internal sealed class DescriptorCollection : Collection<ResourceRecord>
{
}
