/*
 * A collection of SourceInfo items with no added behaviour.
 */
using System.Collections.ObjectModel;

internal sealed class KpCollection : Collection<SourceInfo>
{
}
