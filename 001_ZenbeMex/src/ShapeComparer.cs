/// <summary>
/// Decides whether two shapes are equal by rendering each one to a package archive through the
/// OOXML export path and comparing the two archives entry by entry and byte by byte. Rendering
/// builds a fresh holder and exporter for the shape's document and prepares a compatibility state.
/// It then opens an XML writer configured from that state, writes the shape markup, and returns the
/// holder's archive.
/// </summary>
internal static class ShapeComparer
{
	internal static bool ShapesEqual(ZenbeMex.Drawing.Shape first, ZenbeMex.Drawing.Shape second)
	{
		ArchiveBase firstArchive = ShapeComparer.RenderShape(first);
		ArchiveBase secondArchive = ShapeComparer.RenderShape(second);
		return ShapeComparer.ArchivesEqual(firstArchive, secondArchive);
	}

	private static ArchiveBase RenderShape(ZenbeMex.Drawing.Shape shape)
	{
		ZenbeMex.Document currentDoc = (ZenbeMex.Document)shape.Document;
		DocumentHolder holder = new DocumentHolder();
		holder.dmac(new SaveContext(currentDoc, null, null, new ZenbeMex.Saving.OoxmlSaveOptions()));
		ExportOptions2 writeInfo = new ExportOptions2(null);
		PackageExporter exporter = new PackageExporter(holder, writeInfo);
		exporter.clmr(exporter.clnm().cmmh(null, StringTable2.Lookup(-2076783817), StringTable2.Lookup(-2076783839), exporter.clno().aifx()));
		ParseState3 state = currentDoc.fcvt();
		// A document with no stored state gets a newly initialized one.
		if (state == null)
		{
			state = new ParseState3();
			state.evfu();
		}
		// The state is raised to ThemeOverride2 before the writer is created, because the writer
		// takes two of its settings from the state.
		if (shape.Chart != null && shape.Chart.fdem().cgkh())
		{
			state.evfu(CompatVersion.ThemeOverride2);
		}
		XmlWriter writer = new XmlWriter(exporter.clmw(), true, state.evfx(), state.evfy(), null);
		exporter.clmr(writer);
		ShapeMarkupWriter.WriteShapeMarkup(shape, exporter);
		return holder.dmah();
	}

	private static bool ArchivesEqual(ArchiveBase first, ArchiveBase second)
	{
		// The entry counts must match first. Each entry of the first archive is then looked up by
		// key in the second, so equal counts with every entry found means both archives hold the
		// same set.
		if (first.cmmi().annb() != second.cmmi().annb())
		{
			return false;
		}
		foreach (ArchiveEntry entry in first.cmmi())
		{
			ArchiveEntry otherEntry = second.cmmi()[entry.enhk()];
			if (otherEntry == null)
			{
				return false;
			}
			if (!ShapeComparer.StreamsEqual(entry.enhm(), otherEntry.enhm()))
			{
				return false;
			}
		}
		return true;
	}

	private static bool StreamsEqual(System.IO.Stream first, System.IO.Stream second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		// Both streams are rewound so the comparison starts at the first byte, whatever earlier
		// reads did.
		first.Position = 0L;
		second.Position = 0L;
		byte[] array = new byte[2048];
		byte[] array2 = new byte[2048];
		for (;;)
		{
			// Compares in 2048-byte blocks and stops when the first stream returns no bytes; the
			// lengths were already checked to be equal.
			int count = first.Read(array, 0, 2048);
			second.Read(array2, 0, 2048);
			if (count == 0)
			{
				break;
			}
			for (int i = 0; i < count; i++)
			{
				if (array[i] != array2[i])
				{
					return false;
				}
			}
		}
		return true;
	}
}
