/*
 * Adds nothing to Collection<ItemBase>. It only gives a list of items its own type name.
 */
using System.Collections.ObjectModel;

internal sealed class ItemCollection6 : Collection<ItemBase>
{
}
