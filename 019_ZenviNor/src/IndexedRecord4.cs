/*
 * A handle-based record that exposes a GlyphIndexMap owner and a list of 16-bit indices.
 * GetIndices builds a new array on each call, so changes to that array do not reach the list.
 */
using System.Collections.Generic;

#nullable disable
internal sealed class IndexedRecord4 : HandleBase2
{
	private GlyphIndexMap owner;
	private List<ushort> indices = new List<ushort>();

	internal IndexedRecord4(long handle, int typeCode)
		: base(handle, typeCode)
	{
	}

	public GlyphIndexMap GetOwner()
	{
		return owner;
	}

	public int GetIndexCount()
	{
		return indices.Count;
	}

	public ushort[] GetIndices()
	{
		return indices.ToArray();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923715805);
	}
}
