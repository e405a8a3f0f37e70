/*
 * Builds a type-500 record body with Cursor and Revision as 2-byte values, then the bounds list
 * from offset 4. A null list gives an 8-byte body.
 */
using System;
using System.Security;

internal sealed class PackedBufferBuilder:RecordBase3
{
	internal PackedBufferBuilder(EntryCollection12 menu)
	{
		typeCode =500 ;
		int len = 8 + (menu.BackingList == null ? 0 : menu.BackingList.Count * 16);
		bodyBytes = new byte[len];
		// Only the first 2 bytes of the converted value are copied; these are the low-order bytes
		// on a little-endian machine.
		System.Array.Copy(BitConverter.GetBytes(menu.Cursor), 0, bodyBytes, 0, 2);
		System.Array.Copy(BitConverter.GetBytes(menu.Revision), 0, bodyBytes, 2, 2);
		BinaryCodec.WriteBoundsList(menu.BackingList , bodyBytes , 4);
	}
}
