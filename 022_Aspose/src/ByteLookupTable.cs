/*
 * Maps each byte to a ushort entry of a 256-slot table.
 */
using System;

internal abstract class ByteLookupTable
{
	protected ushort[] lookupTable;
	public ByteLookupTable()
	{
		lookupTable=new ushort[256];
	}
	public ushort Lookup(Byte value)
	{
		return lookupTable[value];
	}
}
