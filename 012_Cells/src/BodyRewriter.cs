/*
 * Rewrites sections of a document model held in an ImageContext, using the bounds reported by a
 * CellGrid. RewriteRangeFields first reads the original values in slots 1 and 2 of one named
 * section. It then raises slot values in two sections when the grid bounds pass fixed thresholds.
 * Next, InsertRangeEntries uses the original values as start indices and adds one section per
 * index up to each bound. Finally it calls qlz on the writer.
 */
using System;
using System.Xml.XPath;
using System.Runtime.CompilerServices;

internal sealed class BodyRewriter
{
	/// <summary>
	/// Splits the 16 bytes of a fresh GUID into two Int64 halves, bytes 0–7 and bytes 8–15.
	/// </summary>
	internal static LongPair CreateGuidPair()
	{
		var guid = Guid.NewGuid();
		var hi = BitConverter.ToInt64(guid.ToByteArray(), 0);
		var lo = BitConverter.ToInt64(guid.ToByteArray(), 8);
		return new LongPair(hi, lo);
	}

	/// <summary>
	/// Only children whose layout code is 4 are searched, and the first grandchild with layout code
	/// 22 wins. If there is no match, including when there are no children, a DataTypeException is
	/// thrown.
	/// </summary>
	internal static int FindConstantOperand(ContentNode element)
	{
		ContentNode sec = null;

		foreach (ContentNode section in element.children)
		{
			sec = section;
			if (sec.layout.avko != 4)
				continue;

			foreach (ContentNode query in sec.children)
			{
				if (query.layout.avko == 22)
				{
					return (int)(long)query.bbmy[0].nja;
				}
			}
		}
		throw new DataTypeException(LoadErrorKind.IO, StringTable.buhs(-1669448625));
	}


	internal static void RewriteHeader(ImageContext writer)
	{
		// The returned value is discarded, so this call only checks that the operand exists,
		// throwing if it does not.
		FindConstantOperand(ImageContext.qlu(writer, StringTable.buhs(-1669448578)));
	}

	internal static void RewriteRangeFields(ImageContext writer, ISheetData raw, CellGrid fr)
	{
		var queryTableSection = ImageContext.qlu(writer, StringTable.buhs(-1669448578));

		// These are read before slots 1 and 2 are overwritten, so the insert loops start from the
		// old values.
		var origLHPos = (uint)queryTableSection.bbmy[1].nja;
		var origTLPos = (uint)queryTableSection.bbmy[2].nja;

		// For example, if aclo() is 30, slot 1 becomes 31. Below 22 the slot is left unchanged.
		if (fr.aclo() >= 22) queryTableSection.bbmy[1].nja = (uint)(fr.aclo() + 1);
		if (fr.aclq() >= 7) queryTableSection.bbmy[2].nja = (uint)(fr.aclq() + 1);

		queryTableSection = ImageContext.qlu(writer, StringTable.buhs(-1669448291));
		if (fr.aclq() >= 7) queryTableSection.bbmy[1].nja = (uint)(fr.aclq() + 1);
		if (fr.aclo() >= 22) queryTableSection.bbmy[2].nja = (uint)(fr.aclo() + 1);

		InsertRangeEntries(writer, StringTable.buhs(-1669448259), raw, origLHPos, origTLPos);

		ImageContext.qlz(writer);
	}

	internal static void InsertRangeEntries(ImageContext writer, string type, ISheetData raw, uint lh, uint tl)
	{
		ContentItem val = null;

		ImageContext.qlu(writer, type);

		var fr = raw.aqml();

		// If tl is greater than aclq(), no entries are added.
		for (int i = (int)tl; i <= fr.aclq(); i++)
		{
			var bh = CreateGuidPair();
			var fds = InstructionFactory.boet(StringTable.buhs(-1669448225), bh.ajmh, bh.ajmi, 1);

			var section = ImageContext.qlu(writer, StringTable.buhs(-1669448259), StringTable.buhs(-1669448259), fds, i);

			val = OperandFactory.bcnt((TokenTable)section.owner.arto[2], new IntStorage(2, default(PlaceholderValue)), (uint)i);
			// Each index i inserts at positions i and 2i+1. For i = 7 that is positions 7 and 15.
			section.bbmy.Insert(i, val);

			val = OperandFactory.bcnt((TokenTable)section.owner.arto[3], new IntStorage(3, default(PlaceholderValue)), (uint)i);
			section.bbmy.Insert(i + (i + 1), val);
		}

		// shift reduces to aclq() and shiftby2 to 2·aclq(), so the second loop's sections follow
		// the first loop's.
		int shift = (int)tl + (fr.aclq() - (int)tl);
		int shiftby2 = ((int)tl * 2) + ((fr.aclq() - (int)tl) * 2);

		for (int i = (int)lh; i <= fr.aclo(); i++)
		{
			var bh = CreateGuidPair();
			var fds = InstructionFactory.boet(StringTable.buhs(-1669448225), bh.ajmh, bh.ajmi, 4);

			var section = ImageContext.qlu(writer, StringTable.buhs(-1669448259), StringTable.buhs(-1669448259), fds, i + shift);

			var fld = OperandFactory.bcnt((TokenTable)section.owner.arto[5], new IntStorage(5, default(PlaceholderValue)), (uint)i);
			// With aclq() = 10 and i = 3, the inserts go to positions 23 and 27.
			section.bbmy.Insert(i + shiftby2, fld);

			fld = OperandFactory.bcnt((TokenTable)section.owner.arto[6], new IntStorage(6, default(PlaceholderValue)), (uint)i);
			section.bbmy.Insert(i + shiftby2 + (i + 1), fld);
		}
	}
}
