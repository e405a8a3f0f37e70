/// <summary>
/// Writes a document listing the host's sheets. Pooled text fragments go through a CodeWriter that
/// host.awwg supplies for a new EmbeddedPart, and the finished part is passed to host.awvz.lpd.
/// GenerateSource writes the head, then WritePreamble and WriteMembers between fixed fragments.
/// Flags on host.awvy decide which sections appear, and WriteMembers writes one item per sheet in
/// host.awvn, as tabs when bywm is set or as plain entries otherwise.
/// </summary>
internal sealed class SheetIndexWriter
{
	private Host host;

	internal SheetIndexWriter(Host owner)
	{
		host = owner;
	}

	internal void GenerateSource()
	{
		// Receives a value only when bywm is set: the selected index from host.awvj.apnn().bcwn(),
		// which is written into the output.
		int activeIndex = 0;
		EmbeddedPart part = new EmbeddedPart();
		CodeWriter writer = host.awwg(part);
		writer.biey(StringPool.Lookup(-187866717));
		writer.biez(StringPool.Lookup(-187866698));
		writer.biey(false);
		if (host.awvk != null)
		{
			writer.biez(StringPool.Lookup(-187866747) + host.awvk + StringPool.Lookup(-187697730));
		}
		writer.biez(string.Empty);
		writer.biez(StringPool.Lookup(-187867024));
		if (host.awvy.bywl())
		{
			writer.biez(StringPool.Lookup(-187889873));
		}
		writer.biez(StringPool.Lookup(-187867041));
		writer.biez(StringPool.Lookup(-187867074));
		// This extra block appears only with bywm. CodeEmitter.anhd is then given the same writer,
		// so whatever it writes follows these fragments.
		if (host.awvy.bywm())
		{
			CodeWriter scriptWriter = writer;
			string prefix = StringPool.Lookup(-187866939);
			int selectedIndex = host.awvj.apnn().bcwn();
			activeIndex = selectedIndex;
			scriptWriter.biez(prefix + activeIndex.ToString() + StringPool.Lookup(-187745842));
			writer.biez(StringPool.Lookup(-187891000));
			writer.biez(StringPool.Lookup(-187699798));
			writer.biez(StringPool.Lookup(-187866917));
			writer.biez(StringPool.Lookup(-187866995));
			writer.biez(StringPool.Lookup(-187866269));
			writer.biez(StringPool.Lookup(-187866333));
			writer.biez(StringPool.Lookup(-187866348));
			writer.biez(StringPool.Lookup(-187866139));
			writer.biez(StringPool.Lookup(-187866164));
			writer.biez(StringPool.Lookup(-187866193));
			writer.biez(StringPool.Lookup(-187866217));
			writer.biez(StringPool.Lookup(-187866216));
			writer.biez(StringPool.Lookup(-187720493));
			CodeEmitter.anhd(writer);
		}
		if (host.awvy.bywl())
		{
			writer.biez(StringPool.Lookup(-187890226));
		}
		writer.biez(StringPool.Lookup(-187884909));
		WritePreamble(writer);
		writer.biez(StringPool.Lookup(-187866547));
		WriteMembers(writer);
		writer.biez(StringPool.Lookup(-187866541));
		// The part reaches host.awvz only after bifd and bife have been called on the writer.
		writer.bifd();
		writer.bife();
		host.awvz.lpd(part);
	}

	internal void WritePreamble(CodeWriter writer)
	{
		writer.biez(StringPool.Lookup(-187889831));
		writer.biez(StringPool.Lookup(-187889873));
		writer.biez(StringPool.Lookup(-187866591));
		writer.biez(StringPool.Lookup(-187866581));
		writer.biez(StringPool.Lookup(-187866613));
		writer.biez(StringPool.Lookup(-187866398));
		writer.biez(StringPool.Lookup(-187720493));
		writer.biez(StringPool.Lookup(-187889872));
		if (host.awvy.bywm())
		{
			AttributeWriter.bjzk(writer);
		}
		writer.biez(StringPool.Lookup(-187889862));
	}

	internal void WriteMembers(CodeWriter writer)
	{
		writer.biez(StringPool.Lookup(-187866427));
		if (host.awvy.bywm())
		{
			writer.biez(StringPool.Lookup(-187866439));
			// With bywm each sheet becomes a tab. The other branch writes plain entries and calls
			// bifd before its closing fragments.
			for (int i = 0; i < host.awvn.Length; i++)
			{
				WriteSheetTab(i, writer);
			}
			writer.biez(StringPool.Lookup(-187864847));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187865740));
			writer.biez(StringPool.Lookup(-187865761));
			for (int j = 0; j < host.awvn.Length; j++)
			{
				WriteSheetEntry(j, writer);
			}
			writer.bifd();
			writer.biez(StringPool.Lookup(-187864305));
			writer.biez(StringPool.Lookup(-187864730));
		}
		writer.biez(StringPool.Lookup(-187889705));
	}

	private void WriteSheetEntry(int sheetIndex, CodeWriter writer)
	{
		Worksheet3 sheet = host.awvn[sheetIndex];
		// A sheet for which oqv is false is skipped unless byvk is set. Written items keep their
		// sheet's position in awvn, so indexes in the output can have gaps.
		if (!sheet.oqv())
		{
			if (!host.awvy.byvk())
			{
				return;
			}
		}
		writer.biey(StringPool.Lookup(-187865821));
		writer.biey(StringPool.Lookup(-187865834));
		// bysx chooses whether a sheet is referred to by its index or by a file name.
		if (host.awvy.bysx)
		{
			writer.biey(StringPool.Lookup(-187865609) + sheetIndex.ToString() + StringPool.Lookup(-187865688));
		}
		else
		{
			// The file name is a pooled prefix, then sheetIndex plus one passed to PadNumber with
			// width 3, then a pooled suffix; sheetIndex 4 passes 5. A name mapped to it in
			// host.awwa replaces it only when byvo is set.
			string fileName = StringPool.Lookup(-187882661) + StyleFormatter.PadNumber(sheetIndex + 1, 3) + StringPool.Lookup(-187815463);
			string mappedName = (string)host.awwa[(object)fileName];
			string linkName = ((mappedName != null && host.awvy.byvo()) ? mappedName : fileName);
			writer.biey(StringPool.Lookup(-187865667) + linkName + StringPool.Lookup(-187865715));
		}
		writer.biey(StringPool.Lookup(-187866009) + sheet.opo() + StringPool.Lookup(-187866039));
	}

	private void WriteSheetTab(int sheetIndex, CodeWriter writer)
	{
		Worksheet3 sheet = host.awvn[sheetIndex];
		if (!sheet.oqv())
		{
			if (!host.awvy.byvk())
			{
				return;
			}
		}
		string marker = string.Empty;
		// Only the sheet whose index equals the selected index gets the non-empty marker; the
		// selected index is read again for each sheet.
		if (sheetIndex == host.awvj.apnn().bcwn())
		{
			marker = StringPool.Lookup(-187866056);
		}
		if (host.awvy.bysx)
		{
			writer.biez(StringPool.Lookup(-187865887) + marker + StringPool.Lookup(-187865912));
			writer.biey(StringPool.Lookup(-187865895) + sheetIndex.ToString() + StringPool.Lookup(-187865688));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187865966) + marker + StringPool.Lookup(-187865222) + sheetIndex.ToString() + StringPool.Lookup(-187865308));
			string fileName = StringPool.Lookup(-187882661) + StyleFormatter.PadNumber(sheetIndex + 1, 3) + StringPool.Lookup(-187815463);
			string mappedName = (string)host.awwa[(object)fileName];
			string linkName = ((mappedName != null && host.awvy.byvo()) ? mappedName : fileName);
			writer.biey(StringPool.Lookup(-187865667) + linkName + StringPool.Lookup(-187865715));
		}
		writer.biey(StringPool.Lookup(-187866009) + sheet.opo() + StringPool.Lookup(-187865289));
	}
}
