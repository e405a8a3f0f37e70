/*
 * Collection of ImageResourceBlock items with only the behavior of Collection<T>.
 */
using System.Collections.ObjectModel;

internal sealed class EntityCollection2 : Collection<ImageResourceBlock>
{
}
