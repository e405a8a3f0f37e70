/*
 * A plain collection of CollectionItem objects adding nothing to Collection.
 */
using System.Collections.ObjectModel;

internal sealed class ItemCollection7 : Collection<CollectionItem>
{
}
