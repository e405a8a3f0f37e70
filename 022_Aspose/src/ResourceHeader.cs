/*
 * Holds a tag byte, five uint values and a byte list as private fields.
 */
using System.Collections.Generic;

internal sealed class ResourceHeader
{
	public ResourceHeader()
	{
	}

	private byte tag;

	private uint firstValue;

	private uint secondValue;

	private uint thirdValue;

	private uint fourthValue;

	private IList<byte> bytes;

	private uint lastValue;
}
