/*
 * Pairs a payload with a tag byte set at construction; the final flag, buffer, position, length
 * and context start at defaults.
 */
using Aspose.Cells.GridDesktop;

internal sealed class PendingEntry
{
	internal object payload;

	internal byte tag;

	internal bool isFinal;

	internal byte[] buffer;

	internal int position;

	internal int length;

	internal LegendEntryItem context;

	internal PendingEntry(object value, byte entryTag)
	{
		payload = value;
		tag = entryTag;
	}
}
