/*
 * Collects footnote and endnote separators and section headers and footers found in property bags,
 * indexed by the name each source reports through brka(), and later compares headers and footers
 * of consecutive sections. RegisterSeparators fills three maps and the name set, and the lookup
 * methods filter by name and by brkb(). RegisterDocument only sees sections already recorded in
 * sectionHeaderFooters, so it must come after registration.
 */
using System.Collections.Generic;

internal sealed class HeaderFooterRegistry
{
	/// <summary>
	/// Distinct names seen so far, fed by AddName and returned by GetNames.
	/// </summary>
	private readonly CellBucket names = new CellBucket();

	/// <summary>
	/// Separator entries per source name; several entries may share a name.
	/// </summary>
	private readonly Dictionary<string, List<vqc>> separators = new Dictionary<string, List<vqc>>();

	private readonly Dictionary<string, List<pxo>> headerFooters = new Dictionary<string, List<pxo>>();

	/// <summary>
	/// The same header and footer entries as headerFooters, grouped by the section they were
	/// registered for, which MarkLinked uses to pair sections.
	/// </summary>
	private readonly Dictionary<ZenbeMex.Section, List<pxo>> sectionHeaderFooters = new Dictionary<ZenbeMex.Section, List<pxo>>();

	public HeaderFooterRegistry()
	{
	}

	internal void RegisterSeparators(PropertyBag2 properties, ZenbeMex.Section section)
	{
		// A null bag registers nothing. Otherwise each call appends entries, so registering the
		// same bag and section twice yields duplicates in every list.
		if (properties == null)
		{
			return;
		}
		// Each line looks up one kind by three keys through hin.brjz and skips that kind when it
		// returns null.
		AddSeparator(properties, StringTable.cgza(1247805411), StringTable.cgza(1247805390), StringTable.cgza(1247805357), ZenbeMex.Notes.FootnoteSeparatorType.FootnoteSeparator);
		AddSeparator(properties, StringTable.cgza(1247805325), StringTable.cgza(1247805275), StringTable.cgza(1247805237), ZenbeMex.Notes.FootnoteSeparatorType.FootnoteContinuationSeparator);
		AddSeparator(properties, StringTable.cgza(1247805184), StringTable.cgza(1247805145), StringTable.cgza(1247805110), ZenbeMex.Notes.FootnoteSeparatorType.FootnoteContinuationNotice);
		AddSeparator(properties, StringTable.cgza(1247805068), StringTable.cgza(1247805032), StringTable.cgza(1247805000), ZenbeMex.Notes.FootnoteSeparatorType.EndnoteSeparator);
		AddSeparator(properties, StringTable.cgza(1247804969), StringTable.cgza(1247804928), StringTable.cgza(1247804883), ZenbeMex.Notes.FootnoteSeparatorType.EndnoteContinuationSeparator);
		AddSeparator(properties, StringTable.cgza(1247804847), StringTable.cgza(1247804801), StringTable.cgza(1247804767), ZenbeMex.Notes.FootnoteSeparatorType.EndnoteContinuationNotice);
		AddHeaderFooter(properties, StringTable.cgza(1247804726), StringTable.cgza(1247804709), StringTable.cgza(1247804680), ZenbeMex.HeaderFooterType.HeaderPrimary, section);
		AddHeaderFooter(properties, StringTable.cgza(1247804668), StringTable.cgza(1247804645), StringTable.cgza(1247804610), ZenbeMex.HeaderFooterType.HeaderFirst, section);
		AddHeaderFooter(properties, StringTable.cgza(1247804584), StringTable.cgza(1247804562), StringTable.cgza(1247804536), ZenbeMex.HeaderFooterType.HeaderEven, section);
		AddHeaderFooter(properties, StringTable.cgza(1247804519), StringTable.cgza(1247804502), StringTable.cgza(1247804473), ZenbeMex.HeaderFooterType.FooterPrimary, section);
		AddHeaderFooter(properties, StringTable.cgza(1247804461), StringTable.cgza(1247804438), StringTable.cgza(1247802355), ZenbeMex.HeaderFooterType.FooterFirst, section);
		AddHeaderFooter(properties, StringTable.cgza(1247802329), StringTable.cgza(1247802307), StringTable.cgza(1247802281), ZenbeMex.HeaderFooterType.FooterEven, section);
	}

	internal string[] GetNames()
	{
		return names.efap();
	}

	internal bool IsRegistered(string name)
	{
		if (!separators.ContainsKey(name))
		{
			return headerFooters.ContainsKey(name);
		}
		return true;
	}

	/// <summary>
	/// Returns only separators registered under the source's name whose own source reports the same
	/// brkb() as this one; an unknown name gives an empty array.
	/// </summary>
	internal vqc[] GetFootnoteSeparators(hin source)
	{
		List<vqc> list = new List<vqc>();
		if (separators.TryGetValue(source.brka(), out var value))
		{
			foreach (vqc item in value)
			{
				if (item.epli().brkb() == source.brkb())
				{
					list.Add(item);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Same filtering as GetFootnoteSeparators, applied to header and footer entries.
	/// </summary>
	internal pxo[] GetHeaderFooters(hin source)
	{
		List<pxo> list = new List<pxo>();
		if (headerFooters.TryGetValue(source.brka(), out var value))
		{
			foreach (pxo item in value)
			{
				if (item.dmyp().brkb() == source.brkb())
				{
					list.Add(item);
				}
			}
		}
		return list.ToArray();
	}

	internal void RegisterDocument(ZenbeMex.Document document)
	{
		// Steps from FirstSection through fhfs until null, comparing each section with the one
		// fhft finds before it.
		for (ZenbeMex.Section section = document.FirstSection; section != null; section = (ZenbeMex.Section)section.fhfs(ZenbeMex.NodeType.Section))
		{
			MarkLinkedHeaderFooters(section);
		}
	}

	private void MarkLinkedHeaderFooters(ZenbeMex.Section section)
	{
		// Sections for which fhft finds no earlier section are skipped; even-page headers and
		// footers are not compared.
		ZenbeMex.Section previous = (ZenbeMex.Section)section.fhft(ZenbeMex.NodeType.Section);
		if (previous != null)
		{
			MarkLinked(section, previous, ZenbeMex.HeaderFooterType.HeaderPrimary);
			MarkLinked(section, previous, ZenbeMex.HeaderFooterType.HeaderFirst);
			MarkLinked(section, previous, ZenbeMex.HeaderFooterType.FooterPrimary);
			MarkLinked(section, previous, ZenbeMex.HeaderFooterType.FooterFirst);
		}
	}

	private void MarkLinked(ZenbeMex.Section section, ZenbeMex.Section previous, ZenbeMex.HeaderFooterType type)
	{
		pxo current = FindHeaderFooter(section, type);
		if (current != null)
		{
			pxo earlier = FindHeaderFooter(previous, type);
			// dmyo() is called on the later item only when both sections registered that type and
			// their sources compare equal through dmyp().
			if (earlier != null && current.dmyp().Equals(earlier.dmyp()))
			{
				current.dmyo();
			}
		}
	}

	private pxo FindHeaderFooter(ZenbeMex.Section section, ZenbeMex.HeaderFooterType type)
	{
		if (!sectionHeaderFooters.TryGetValue(section, out var value))
		{
			return null;
		}
		// Returns the first match, so a second registration of the same type for a section is
		// never seen here.
		foreach (pxo item in value)
		{
			if (item.dmyq() == type)
			{
				return item;
			}
		}
		return null;
	}

	private void AddName(string name)
	{
		// Adds the name only when names.efak(name) is false.
		if (!names.efak(name))
		{
			names.efal(name);
		}
	}

	private void AddSeparator(PropertyBag2 properties, string first, string second, string third, ZenbeMex.Notes.FootnoteSeparatorType type)
	{
		hin source = hin.brjz(properties, first, second, third);
		if (source != null)
		{
			AddName(source.brka());
			AddSeparator(source, type);
		}
	}

	private void AddSeparator(hin source, ZenbeMex.Notes.FootnoteSeparatorType type)
	{
		vqc item = new vqc(source, type);
		if (!separators.TryGetValue(source.brka(), out var value))
		{
			value = new List<vqc>();
			separators.Add(source.brka(), value);
		}
		value.Add(item);
	}

	private void AddHeaderFooter(PropertyBag2 properties, string first, string second, string third, ZenbeMex.HeaderFooterType type, ZenbeMex.Section section)
	{
		hin source = hin.brjz(properties, first, second, third);
		if (source != null)
		{
			AddName(source.brka());
			AddHeaderFooter(source, type, section);
		}
	}

	private void AddHeaderFooter(hin source, ZenbeMex.HeaderFooterType type, ZenbeMex.Section section)
	{
		pxo item = new pxo(source, type, section);
		if (!headerFooters.TryGetValue(source.brka(), out var value))
		{
			value = new List<pxo>();
			headerFooters.Add(source.brka(), value);
		}
		value.Add(item);
		// Each item goes into both the name index and the section index, so the two maps always
		// hold the same item objects.
		if (!sectionHeaderFooters.TryGetValue(section, out value))
		{
			value = new List<pxo>();
			sectionHeaderFooters.Add(section, value);
		}
		value.Add(item);
	}
}
