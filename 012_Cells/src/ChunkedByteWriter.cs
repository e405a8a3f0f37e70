using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml.XPath;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class ChunkedByteWriter : PackerBase
{
	private System.Collections.ArrayList continuationRecords;

	internal ChunkedByteWriter()
	{
		bqil((short)181);
	}


	/// <summary>
	/// Every entry must have the same length as the first, and that length must be nonzero. Each
	/// record carries at most 8224 data bytes.
	/// </summary>
	internal void WriteEntries(List<ItemTuple> list)
	{
		// Cleared first so that a later call with fewer entries writes no stale continuation
		// records.
		continuationRecords = null;

		if (list == null || list.Count == 0)
		{
			// An empty or null list still yields an 8-byte zero body.
			bqij((short)8);
			bqig = new byte[bqij()];
			return;
		}

		int len = list[0].busw.Length * 2;

		// For example, 32-character names give len 64, so 128 fit with 32 bytes left over.
		// 16-character names give len 32, so 257 fit with nothing left over.
		int maxFontsPerRec = 8224 / len;
		int remainder = 8224 % len;

		int pos = 0;

		// Here len times Count is at most 8224, so the short cast cannot overflow.
		if (maxFontsPerRec >= list.Count)
		{
			bqij((short)(len * list.Count));
			bqig = new byte[bqij()];

			foreach (ItemTuple item in list)
			{
				WriteUshortArray(item.busw, bqig, pos);
				pos += len;
			}

			return;
		}

		//Fit the data in multiple records
		if (remainder == 0)
		{
			continuationRecords = new System.Collections.ArrayList();

			byte[] rec = null;

			for (int _i = 0; _i < list.Count; _i++)
			{
				if (_i == 0)
				{
					bqij((short)(maxFontsPerRec * len));
					bqig = new byte[bqij()];

					rec = bqig;
				}
				else
				{
					// Every maxFontsPerRec entries a continuation record starts, sized for the
					// entries left but never more than maxFontsPerRec.
					if (((_i % maxFontsPerRec)) == 0)
					{
						ChunkBlock hfnr = new ChunkBlock();

						int on_right = list.Count - _i;

						rec = new byte[((on_right > maxFontsPerRec) ? maxFontsPerRec : on_right) * len];

						hfnr.bqij(rec);
						this.continuationRecords.Add(hfnr);

						pos = 0;
					}
				}

				WriteUshortArray(list[_i].busw, rec, pos);

				pos += len;
			}
			return;
		}

		//The data of a record end in the middle of an entry
		continuationRecords = new System.Collections.ArrayList();

		byte[] r = null;

		int on_left = 0;

		for (int _i = 0; _i < list.Count; _i++, on_left++)
		{
			if (_i == 0)
			{
				bqij((short)8224);
				bqig = new byte[bqij()];

				r = bqig;
			}
			else if (on_left == maxFontsPerRec) //We need to put a piece of the entry in the new record
			{
				var bts = list[_i].busw;

				int i = 0;
				// The leftover bytes of the full record take the start of this entry and the rest
				// opens the next record. With len 64, that is 16 values on each side.
				for (; i < remainder / 2; i++)
				{
					Array.Copy(BitConverter.GetBytes(((ushort)bts[i])), 0, r, pos, 2);
					pos += 2;
				}

				ChunkBlock hfnr = new ChunkBlock();
				var onRight = len - remainder;

				on_left = -1; //It's a trick, it if were 0, on the next iteration, it would be thought as a new record without an entry.

				// For example, onRight 32 and len 64 give capacity 128 and remainder 0.
				maxFontsPerRec = (8224 - onRight) / len; //The size to know the capacity of a record

				remainder = (8224 - onRight) % len; //The remaining size to know the size of the last entry

				var onRightRecord = list.Count - _i - 1; //The entries in the new record

				r = new byte[onRightRecord > maxFontsPerRec ? 8224 : (onRightRecord * len) + onRight];
				hfnr.bqij(r);

				this.continuationRecords.Add(hfnr);

				pos = 0;

				for (; i < bts.Length; i++)
				{
					Array.Copy(BitConverter.GetBytes(((ushort)bts[i])), 0, r, pos, 2);
					pos += 2;
				}

				continue;
			}

			WriteUshortArray(list[_i].busw, r, pos);

			pos += len;
		}
	}

	/// <summary>
	/// Zero values are skipped because the buffer is freshly zeroed, but pos still advances 2 bytes
	/// for each. Values keep only their low 16 bits.
	/// </summary>
	internal static void WriteUshortArray(int[] args, byte[] data, int pos)
	{
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] != 0)
				Array.Copy(BitConverter.GetBytes(((ushort)args[i])), 0, data, pos, 2);

			pos += 2;
		}
	}


	/// <summary>
	/// Continuation records are written after the main record, in the order they were added.
	/// </summary>
	internal override void WriteTo(OutputStream writer)
	{
		base.WriteTo(writer);

		if (continuationRecords != null)
		{
			foreach (ChunkBlock fntrec in continuationRecords)
			{
				fntrec.lwj(writer);
			}
		}
	}

}
