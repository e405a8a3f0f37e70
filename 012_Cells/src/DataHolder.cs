/*
 * Plain container pairing one value with an untyped list of items.
 */
using System.Collections;

internal sealed class DataHolder
{
	internal object Value;

	internal ArrayList Items = new ArrayList();
}
