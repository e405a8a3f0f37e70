/// <summary>
/// Pairs a character map with a sink chosen in the constructor from the run properties: when
/// GetVisible is false, an lhg map and udw sink; when visible and not hidden, an lhg map and xqa
/// sink whose builder flag and sink string follow the theme's dfex result; otherwise a CharIndexMap
/// and xqa sink. Whichever map is built then gets dfoc and dfny with 65 and 32. The cfye overloads
/// pass positions to that map; ComputeRange scans its forward mapping and keeps the smallest and
/// largest ikw.cacf paragraph of nodes passing ikw.cach; cfye(writer) hands the sink to the writer.
/// </summary>
internal sealed class ColorStreamWriter : qml
{
	private readonly CharMapBase charMap;
	private readonly ColorWriterSink sink;

	internal ColorStreamWriter(TextRunProperties bookmarkStart, ExportContext6 docInfo)
		: base(bookmarkStart)
	{
		if (!bookmarkStart.GetVisible())
		{
			charMap = new lhg(CreateBuilder(bookmarkStart, docInfo, false));
			sink = new udw(docInfo, charMap);
		}
		else if (!bookmarkStart.GetHidden())
		{
			bool numbered = docInfo.GetTheme().dfex();

			charMap = new lhg(CreateBuilder(bookmarkStart, docInfo, !numbered));
			sink = new xqa(docInfo, numbered
				? StringTable.cgza(1247091173)
				: StringTable.cgza(1247091186),
				charMap);
		}
		else
		{
			charMap = new CharIndexMap(CreateBuilder(bookmarkStart, docInfo, true));
			sink = new xqa(docInfo, StringTable.cgza(1247091186), charMap);
		}

		charMap.dfoc();
		charMap.dfny(65);
		charMap.dfny(32);
	}

	private static Builder CreateBuilder(TextRunProperties bookmarkStart, ExportContext6 docInfo, bool isNoPos)
	{
		Builder bc = bookmarkStart.CreateWriter(docInfo.GetExportOptions().clod(), isNoPos, false);
		return bc;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsSpecialEncoding()
	{
		return true;
	}

	internal ColorWriterSink GetWriter()
	{
		return sink;
	}

	internal override void cfye(int paraIndex, int charIndex)
	{
		GetEncoder().dfny(paraIndex, charIndex);
	}

	internal override void cfye(int paraIndex, int[] nodePath)
	{
		GetEncoder().dfny(paraIndex, nodePath);
	}

	internal override kjc ComputeRange()
	{
		int no = ikw.cacg();
		int ge = ikw.cacf();

		IndexedList<int> poss = GetEncoder().ForwardMapping();
		for (int i = 0; i < poss.afbu(); i++)
		{
			int node = poss.afbn(i);
			if (ikw.cach(node))
			{
				int para = ikw.cacf(node);

				no = no > para ? para : no;
				ge = ge < para ? para : ge;
			}
		}

		return new kjc(no, ge, dqkk(no, ge));
	}

	protected override bool ContainsValue(int nodeId)
	{
		return GetEncoder().ForwardMapping().afbj(nodeId);
	}

	internal override void cfye(ElementWriter2 writer)
	{
		writer.ayfz(GetWriter().bmuw(), GetWriter());
	}

	internal CharMapBase GetEncoder()
	{
		return charMap;
	}
}
