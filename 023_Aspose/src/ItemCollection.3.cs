/*
 * Names a Collection of Item4 that adds no members of its own.
 */
using System.Collections.ObjectModel;

internal sealed class ItemCollection : Collection<Item4>
{
}
