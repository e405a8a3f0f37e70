/*
 * Builds a kind-180 record whose payload holds two bytes for each column item's brvp() value in a
 * CacheItemStore.
 */
using System;

internal sealed class ShortArrayBlob : PayloadRecord
{
	internal ShortArrayBlob()
	{
		SetKind(180);
	}

	internal void WriteShorts(CacheItemStore store)
	{
		// The size is cbmm() times two, so store.cbmh must yield no more than cbmm() items or
		// Array.Copy throws; each short uses BitConverter's byte order.
		SetSize((short)((int)store.cbmm() * 2));
		payload = new byte[GetSize()];
		int num = 0;
		foreach (ColumnInfo5 item in store.cbmh)
		{
			Array.Copy(BitConverter.GetBytes((short)item.brvp()), 0, payload, num, 2);
			num += 2;
		}
	}
}
