/*
 * Reads list levels from the table that the descriptor at stream.ka.b points to and appends each
 * to list; the table is a 16-bit count followed by that many records.
 */
using System.IO;

internal static class UBa
{
	internal static void a(YAa stream, BinaryReader br, lka list)
	{
		WAa tablePieceDescriptor = stream.ka.b;
		// When b is zero, nothing is read and br's position is left as it was.
		if (tablePieceDescriptor.b == 0)
		{
			return;
		}
		br.BaseStream.Position = (long)tablePieceDescriptor.a;
		int count = (int)br.ReadInt16();
		for (int i = 0; i < count; i++)
		{
			list.b(UBa.ReadListLevel(br));
		}
	}

	/// <summary>
	///             Reads ListLevel from the stream.
	///             </summary>
	private static kka ReadListLevel(BinaryReader br)
	{
		int num = br.ReadInt32();
		kka listLevel = new kka(num);
		listLevel.h(br.ReadInt32());
		listLevel.i(br.ReadInt32());
		int cProps = (int)br.ReadInt16();
		// Each set bit of cProps adds one field, read in bit order; for example, cProps 0x11 reads
		// an Int32 stored under 1592, then a qya.d value under 1360. The Int16 after cProps is
		// skipped.
		if (cProps != 0)
		{
			br.ReadInt16();
			if ((cProps & 1) != 0)
			{
				listLevel.m().h(1592, br.ReadInt32());
			}
			if ((cProps & 2) != 0)
			{
				listLevel.m().h(1593, br.ReadInt32());
			}
			if ((cProps & 4) != 0)
			{
				listLevel.m().h(1594, br.ReadInt32());
			}
			if ((cProps & 8) != 0)
			{
				listLevel.m().h(1595, br.ReadInt32());
			}
			if ((cProps & 16) != 0)
			{
				listLevel.m().h(1360, qya.d(br, null));
			}
			if ((cProps & 32) != 0)
			{
				listLevel.m().h(1380, qya.d(br, null));
			}
			if ((cProps & 64) != 0)
			{
				listLevel.m().h(1350, qya.d(br, null));
			}
			if ((cProps & 128) != 0)
			{
				listLevel.m().h(1370, qya.d(br, null));
			}
			if ((cProps & 256) != 0)
			{
				listLevel.n((mka)br.ReadInt16());
			}
			if (listLevel.o() == mka.Legal)
			{
				listLevel.n(mka.Arabic);
			}
		}
		return listLevel;
	}
}
