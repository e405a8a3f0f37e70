/*
 * Moves document properties between two property-set streams in a CompoundStorage and the built-in
 * and custom property collections. Reading runs ReadFromStorage, then ReadFromStreams, then
 * LoadSummaryInformation and LoadDocumentSummaryInformation, which route each entry by its number
 * or name into the collections and warn through the callback on entries they cannot map. Writing
 * builds fresh sections in WriteToStorage, fills them from the built-in collection and then the
 * custom one, and stores both streams under the same two names the reader opens. The two static
 * SymbolTables pair entry numbers with property names in both directions. The m_ fields hold the
 * collections and sections for the length of one read or write, so calls on one instance must not
 * overlap.
 */
using ZenbeMex.Properties;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class PropertySetCodec
{
	internal PropertySetCodec()
	{
	}

	internal PropertySetCodec(IWarningCallback callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// Fills both lookup tables once per type. The names registered here are the same names
	/// BuildBuiltInProperties tests, so a name written under one number is read back under that
	/// number. The document table also holds 11, 19 and 22, which the writer skips by name or
	/// writes directly.
	/// </summary>
	static PropertySetCodec()
	{
		m_doclookup.AddReversed(23, StringTable.cgza(1247146974));
		m_doclookup.AddReversed(17, StringTable.cgza(1247608440));
		m_doclookup.AddReversed(2, StringTable.cgza(1247273323));
		m_doclookup.AddReversed(4, StringTable.cgza(1247608675));
		m_doclookup.AddReversed(5, StringTable.cgza(1247608641));
		m_doclookup.AddReversed(6, StringTable.cgza(1247608602));
		m_doclookup.AddReversed(12, StringTable.cgza(1247608555));
		m_doclookup.AddReversed(13, StringTable.cgza(1247608536));
		m_doclookup.AddReversed(14, StringTable.cgza(1246933471));
		m_doclookup.AddReversed(15, StringTable.cgza(1247273316));
		m_doclookup.AddReversed(16, StringTable.cgza(1247608524));
		m_doclookup.AddReversed(11, StringTable.cgza(1247608496));
		m_doclookup.AddReversed(19, StringTable.cgza(1247608480));
		m_doclookup.AddReversed(22, StringTable.cgza(1247608464));
		m_doclookup.AddReversed(27, StringTable.cgza(1247273302));
		m_doclookup.AddReversed(26, StringTable.cgza(1247107888));
		m_doclookup.AddReversed(28, StringTable.cgza(1247608371));
		m_doclookup.AddReversed(29, StringTable.cgza(1247608393));

		m_summarylookup.AddReversed(2, StringTable.cgza(1247084814));
		m_summarylookup.AddReversed(3, StringTable.cgza(1247084789));
		m_summarylookup.AddReversed(4, StringTable.cgza(1247084794));
		m_summarylookup.AddReversed(5, StringTable.cgza(1247084775));
		m_summarylookup.AddReversed(6, StringTable.cgza(1247279074));
		m_summarylookup.AddReversed(7, StringTable.cgza(1247608585));
		m_summarylookup.AddReversed(8, StringTable.cgza(1247607031));
		m_summarylookup.AddReversed(11, StringTable.cgza(1247606900));
		m_summarylookup.AddReversed(12, StringTable.cgza(1247606862));
		m_summarylookup.AddReversed(13, StringTable.cgza(1247606816));
		m_summarylookup.AddReversed(14, StringTable.cgza(1247278993));
		m_summarylookup.AddReversed(15, StringTable.cgza(1247608800));
		m_summarylookup.AddReversed(16, StringTable.cgza(1247608761));
		m_summarylookup.AddReversed(19, StringTable.cgza(1247608570));
		m_summarylookup.AddReversed(18, StringTable.cgza(1247608721));
	}

	internal void ReadFromStorage(CompoundStorage storage, ZenbeMex.Properties.BuiltInDocumentProperties opbuiltin, ZenbeMex.Properties.CustomDocumentProperties opCustom)
	{
		// The two names opened here match the two that WriteToStorage assigns. A missing stream
		// arrives as null, and the loaders then skip it.
		ReadFromStreams((Stream)storage.exmz(StringTable.cgza(1247582513)), (Stream)storage.exmz(StringTable.cgza(1247582495)), opbuiltin, opCustom);
	}

	internal void ReadFromStreams(Stream stmSummaryInfo, Stream stmDocumentSummaryInfo, ZenbeMex.Properties.BuiltInDocumentProperties opbuiltin, ZenbeMex.Properties.CustomDocumentProperties opCustom)
	{
		this.m_opbuiltin = opbuiltin;
		this.m_opCustom = opCustom;
		// Reset before loading, so a hyperlink flag left over from an earlier read cannot keep
		// fhoq alive.
		this.m_hyperlinksChanged = false;
		LoadSummaryInformation(stmSummaryInfo);
		LoadDocumentSummaryInformation(stmDocumentSummaryInfo);
	}

	private void LoadSummaryInformation(Stream streamToLoad)
	{
		if (streamToLoad == null || streamToLoad.Length == 0)
		{
			return;
		}
		PropertySetStream pps = new PropertySetStream(streamToLoad, 1);
		// A stream with no sections adds nothing. Otherwise only the first section is read.
		if (pps.dxwc().Count == 0)
		{
			return;
		}
		ItemCollection2 section = pps.dxwc()[0].erdy();
		for (int i = 0; i < section.GetCount(); i++)
		{
			PropertyEntry2 prop = section[i];
			switch (prop.cnck())
			{
				// Entries numbered 1 are skipped without a warning.
				case 1:
					continue;
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 18:
					// The number from cnck() is turned back into a name through the summary table.
					// LoadPropertyToC then drops the value if it is not the expected type.
					LoadPropertyToC(GetPropertyName(prop.cnck()), prop.cncm(), PropertyType.String);
					break;
				case 11:
				case 12:
				case 13:
					LoadPropertyToC(GetPropertyName(prop.cnck()), prop.cncm(), PropertyType.DateTime);
					break;
				case 14:
				case 15:
				case 16:
				case 19:
					LoadPropertyToC(GetPropertyName(prop.cnck()), prop.cncm(), PropertyType.Number);
					break;
				case 9:
					if (prop.cncm() is string)
					{
						// int.MinValue is the failure result checked just below. A value that does
						// not parse raises a warning instead of being stored.
						int revision = FormatHelper.ParseIntOrMin((string)prop.cncm());
						if (revision != int.MinValue)
						{
							LoadPropertyToC(StringTable.cgza(1247606991), revision, PropertyType.Number);
						}
						else
						{
							Warning(StringTable.cgza(1247582461));
						}
					}
					break;
				case 10:
					if (prop.cncm() is DateTime)
					{
						// The DateTime is stored as a count of whole minutes; ToOleDate shows the
						// conversion.
						LoadPropertyToC(StringTable.cgza(1247606937), ToOleDate((DateTime)prop.cncm()), PropertyType.Number);
					}
					else
					{
						Warning(StringTable.cgza(1247582430));
					}
					break;
				case 17:
				// Entry 17 is treated like any unknown number: it only produces a warning.
				default:
					Warning(StringTable.cgza(1247582388), prop.cnck());
					break;
			}
		}
	}

	private void LoadDocumentSummaryInformation(Stream streamToLoad)
	{
		if (streamToLoad == null || streamToLoad.Length == 0)
		{
			return;
		}
		PropertySetStream pps = new PropertySetStream(streamToLoad, 2);
		foreach (PropertySetSection section in pps.dxwc())
		{
			// Only the section whose erdz() equals erdu is read as built-in document data. Every
			// other section, whatever its marker, goes through the user-defined path.
			if (section.erdz().Equals(PropertySetSection.erdu))
			{
				LoadDocumentSummarySection(section.erdy());
			}
			else
			{
				LoadUserDefinedSection(section.erdy());
			}
		}
		// Runs after all sections are loaded. When that name is present and Title still equals
		// erdw, Title falls back to the first TitlesOfParts entry. The Length check keeps index 0
		// valid.
		if (this.m_opbuiltin.Contains(StringTable.cgza(1247084814)) && this.m_opbuiltin.Title == PropertySetSection.erdw && this.m_opbuiltin.TitlesOfParts.Length != 0)
		{
			this.m_opbuiltin.Title = this.m_opbuiltin.TitlesOfParts[0];
		}
		// Whatever LoadUserDefinedSection put into fhoq is kept only if a true Boolean was read
		// for entry 22; otherwise it is cleared. Because this runs after the loop, section order
		// does not matter.
		if (!m_hyperlinksChanged)
		{
			this.m_opbuiltin.fhoq = null;
		}
	}

	private void LoadDocumentSummarySection(ItemCollection2 section)
	{
		for (int i = 0; i < section.GetCount(); i++)
		{
			PropertyEntry2 prop = section[i];
			switch (prop.cnck())
			{
				// Entries 1 and 20 are skipped without a warning.
				case 1:
					continue;
				case 20:
					continue;
				case 2:
				case 14:
				case 15:
				case 26:
				case 27:
				case 28:
				case 29:
					LoadPropertyToC(GetDocPropertyName(prop.cnck()), prop.cncm(), PropertyType.String);
					break;
				case 4:
				case 5:
				case 6:
				case 17:
				case 23:
					LoadPropertyToC(GetDocPropertyName(prop.cnck()), prop.cncm(), PropertyType.Number);
					break;
				case 3:
				case 7:
				case 8:
				case 9:
					// Entries 3, 7, 8 and 9 are recognised but not loaded; each one produces a
					// warning carrying its number.
					Warning(StringTable.cgza(1247582333), prop.cnck());
					break;
				case 12:
					LoadPropertyToC(StringTable.cgza(1247608555), prop.cncm(), PropertyType.ObjectArray);
					break;
				case 13:
					LoadPropertyToC(StringTable.cgza(1247608536), prop.cncm(), PropertyType.StringArray);
					break;
				case 11:
					LoadPropertyToC(StringTable.cgza(1247608496), prop.cncm(), PropertyType.Boolean);
					break;
				case 16:
					LoadPropertyToC(StringTable.cgza(1247608524), prop.cncm(), PropertyType.Boolean);
					break;
				case 19:
					LoadPropertyToC(StringTable.cgza(1247608480), prop.cncm(), PropertyType.Boolean);
					break;
				case 22:
					LoadPropertyToC(StringTable.cgza(1247608464), prop.cncm(), PropertyType.Boolean);
					// Only a boxed true sets the flag. A missing entry or a non-bool value leaves
					// it false.
					m_hyperlinksChanged = prop.cncm() is bool && (bool)prop.cncm();
					break;
				case 21:
				default:
					Warning(StringTable.cgza(1247582388), prop.cnck());
					break;
			}
		}
	}

	private void LoadPropertyToC(string name, object value, PropertyType type)
	{
		// A value whose detected type differs from the expected one is dropped silently, with no
		// warning.
		if (DocumentProperty.fhpe(value) == type)
		{
			this.m_opbuiltin.fhph(name, value);
		}
	}

	private void LoadUserDefinedSection(ItemCollection2 section)
	{
		// Custom properties created so far, keyed by their cnck() number, so link sources can be
		// attached after the loop.
		NodeList2<DocumentProperty> loaded = new NodeList2<DocumentProperty>();
		Dictionary<int, string> linkSources = new Dictionary<int, string>();
		for (int i = 0; i < section.GetCount(); i++)
		{
			PropertyEntry2 prop = section[i];
			// This named entry sets HyperlinkBase rather than creating a custom property.
			if (prop.cncl() == StringTable.cgza(1247582276))
			{
				if (prop.cncm() is byte[])
				{
					byte[] b = (byte[])prop.cncm();
					// The byte form is UTF-16 with a two-byte terminator, which is dropped. For
					// example, 6 bytes decode to 2 characters. Math.Max keeps arrays shorter than
					// 2 bytes from giving a negative count.
					m_opbuiltin.HyperlinkBase = Encoding.Unicode.GetString(b, 0, Math.Max(0, b.Length - 2));
				}
				else if (prop.cncm() is string)
				{
					m_opbuiltin.HyperlinkBase = (string)prop.cncm();
				}
			}
			else if ((prop.cnck() & LinkSourceFlag) != 0)
			{
				// Clearing the flag bit gives the number of the property this link source belongs
				// to. For example, 0x1000003 becomes 3.
				int id = prop.cnck() & ~LinkSourceFlag;
				if (prop.cncm() is string)
				{
					linkSources[id] = (string)prop.cncm();
				}
			}
			else if (!StringHelper.dwlf(prop.cncl()))
			{
				// Entries whose name fails StringHelper.dwlf only produce a warning.
				Warning(StringTable.cgza(1247582248));
			}
			else if (prop.cncl() == StringTable.cgza(1247584243))
			{
				byte[] data = prop.cncm() as byte[];
				if (data != null)
				{
					m_opbuiltin.fhoq = new ResourceStringTable(data);
				}
				else
				{
					Warning(StringTable.cgza(1247584225));
				}
			}
			else
			{
				DocumentProperty cus = m_opCustom.fhph(prop.cncl(), prop.cncm());
				// The entry is added to the custom collection first and then recorded under its
				// number for the link-source pass.
				loaded[prop.cnck()] = cus;
			}
		}
		// Link sources are applied only after every entry is loaded, so a link entry may come
		// before its property in the section. A number with no loaded property is skipped.
		foreach (KeyValuePair<int, string> pair in linkSources)
		{
			DocumentProperty cus = loaded[pair.Key];
			if (cus != null)
			{
				cus.fhpd(pair.Value);
			}
		}
	}

	internal void WriteToStorage(ZenbeMex.Properties.BuiltInDocumentProperties opbuiltin, ZenbeMex.Properties.CustomDocumentProperties opCustom, CompoundStorage storage)
	{
		this.m_opbuiltin = opbuiltin;
		this.m_opCustom = opCustom;
		PropertySetStream summaryInfo = new PropertySetStream();
		// New sections are built on each call, so nothing is carried over from an earlier write.
		m_SummaryInfoSection = new PropertySetSection(PropertySetSection.erdt, 1200);
		summaryInfo.dxwc().Add(m_SummaryInfoSection);

		PropertySetStream documentSummaryInfo = new PropertySetStream();
		m_DocumentSummaryInfoSection = new PropertySetSection(PropertySetSection.erdu, 1200);
		documentSummaryInfo.dxwc().Add(m_DocumentSummaryInfoSection);
		m_UserDefinitedSection = new PropertySetSection(PropertySetSection.erdv, 1200);
		documentSummaryInfo.dxwc().Add(m_UserDefinitedSection);

		// Reset on every write, so custom numbering restarts each time.
		m_idCounter = 2;

		BuildBuiltInProperties();
		AddCustomProperties();
		// BuildBuiltInProperties can also add an entry here, so the section is dropped only when
		// neither built-in nor custom data used it.
		if (m_UserDefinitedSection.erdy().GetCount() == 0)
			documentSummaryInfo.dxwc().Remove(m_UserDefinitedSection);//no props so remove the section

		MemoryStream mstr = new MemoryStream();
		summaryInfo.dxwc(mstr);
		storage[StringTable.cgza(1247582513)] = mstr;
		MemoryStream mstr1 = new MemoryStream();
		documentSummaryInfo.dxwc(mstr1);
		storage[StringTable.cgza(1247582495)] = mstr1;
	}

	private void BuildBuiltInProperties()
	{
		// Entry 11 is always written, as false, before any collection value.
		AddDocumentSummaryProperty(11, false);
		foreach (DocumentProperty pc in m_opbuiltin)
		{
			string name = pc.Name;
			if (name == StringTable.cgza(1247084814) ||
				name == StringTable.cgza(1247278993) ||
				name == StringTable.cgza(1247608800) ||
				name == StringTable.cgza(1247084789) ||
				name == StringTable.cgza(1247084775) ||
				name == StringTable.cgza(1247279074) ||
				name == StringTable.cgza(1247608585) ||
				name == StringTable.cgza(1247608570) ||
				name == StringTable.cgza(1247607031) ||
				name == StringTable.cgza(1247606900) ||
				name == StringTable.cgza(1247606862) ||
				name == StringTable.cgza(1247608761) ||
				name == StringTable.cgza(1247606816) ||
				name == StringTable.cgza(1247608721) ||
				name == StringTable.cgza(1247084794))
			{
				AddSummaryProperty(GetPropertyIndex(pc.Name), pc.fhpe());
			}
			else if (name == StringTable.cgza(1247606991))
			{
				// The revision is written as text, matching the string parse on read.
				AddSummaryProperty(9, pc.fhpe().ToString());
			}
			else if (name == StringTable.cgza(1247606937))
			{
				// The stored minute count is turned back into a DateTime, mirroring read case 10.
				AddSummaryProperty(10, FromOleDate((int)pc.fhpe()));
			}
			else if (name == StringTable.cgza(1247608675) ||
				name == StringTable.cgza(1247608641) ||
				name == StringTable.cgza(1246933471) ||
				name == StringTable.cgza(1247273316) ||
				name == StringTable.cgza(1247146974) ||
				name == StringTable.cgza(1247273323) ||
				name == StringTable.cgza(1247608371) ||
				name == StringTable.cgza(1247107888) ||
				name == StringTable.cgza(1247608602) ||
				name == StringTable.cgza(1247608536) ||
				name == StringTable.cgza(1247608524) ||
				name == StringTable.cgza(1247273302) ||
				name == StringTable.cgza(1247608555) ||
				name == StringTable.cgza(1247608440) ||
				name == StringTable.cgza(1247608393))
			{
				// When fhpc() returns non-null, the stored value is replaced by
				// DocumentProperty.fhpd of the property's Type.
				object value = pc.fhpc() == null ? pc.fhpe() : DocumentProperty.fhpd(pc.Type);
				AddDocumentSummaryProperty(GetDocPropertyIndex(pc.Name), value);
			}
			else if (name == StringTable.cgza(1247608421))
			{
				string val = pc.fhpe().ToString();
				// Values that fail StringHelper.dwlf are not written.
				if (!StringHelper.dwlf(val))
				{
					continue;
				}
				// The two extra bytes stay zero and act as the terminator that the reader strips.
				// For example, "ab" becomes 6 bytes.
				byte[] strbytes = new byte[val.Length * 2 + 2];
				Encoding.Unicode.GetBytes(val, 0, val.Length, strbytes, 0);
				AddUserDefinedProperty(StringTable.cgza(1247582276), strbytes);
			}
			else if (name == StringTable.cgza(1247608364))
			{
				WarningDispatcher.dcsv(m_callback, WarningSource.Doc, StringTable.cgza(1247584188), new object[0]);
			}
			else if (name == StringTable.cgza(1247608464) ||
				name == StringTable.cgza(1247608496) ||
				name == StringTable.cgza(1247608480))
			{
				// These three are not written from the collection; entry 11 was already written
				// above.
				continue;
			}
			else
			{
				// Any name not listed above throws, aborting the write before either stream is
				// stored.
				throw new InvalidOperationException(StringTable.cgza(1247584107));
			}
		}
	}

	private void AddCustomProperties()
	{
		foreach (DocumentProperty p in m_opCustom)
		{
			int id = AddUserDefinedProperty(p.Name, p.fhpe());
			if (StringHelper.dwlf(p.fhpd()))
			{
				// The link source is written as a separate nameless entry whose number carries
				// LinkSourceFlag. The reader detects this bit and reattaches the value to property
				// id.
				m_UserDefinitedSection.erdy().Add(new PropertyEntry2(LinkSourceFlag | id, null, p.fhpd()));
			}
		}
	}

	#region [helpers]
	private static string GetPropertyName(int idx)
	{
		return m_summarylookup.GetName(idx);
	}

	private static string GetDocPropertyName(int idx)
	{
		return m_doclookup.GetName(idx);
	}

	private static int GetPropertyIndex(string name)
	{
		return m_summarylookup.GetId(name);
	}

	private static int GetDocPropertyIndex(string name)
	{
		return m_doclookup.GetId(name);
	}

	private void AddSummaryProperty(int id, object value)
	{
		m_SummaryInfoSection.erdy().Add(new PropertyEntry2(id, null, value));
	}

	private void AddDocumentSummaryProperty(int id, object value)
	{
		m_DocumentSummaryInfoSection.erdy().Add(new PropertyEntry2(id, null, value));
	}

	private int AddUserDefinedProperty(string name, object value)
	{
		// Numbers are handed out in call order, starting from the value WriteToStorage set.
		int id = m_idCounter++;
		m_UserDefinitedSection.erdy().Add(new PropertyEntry2(id, name, value));
		return id;
	}
	#endregion

	private static int ToOleDate(System.DateTime d)
	{
		// Dates are counted in minutes from m_baseDate, with any fractional minute cut off. For
		// example, 1601-01-02 12:00 gives 2160. DateTime.MinValue, dates at or before the base,
		// and counts of Int32.MaxValue or more all give 0.
		if (d == System.DateTime.MinValue)
		{
			return 0;
		}
		System.TimeSpan dif = d - m_baseDate;
		double dVal = dif.TotalMinutes;
		if ((dVal > 0) && (dVal < Int32.MaxValue))
		{
			return (int)dVal;
		}
		else
			return 0;
	}

	private static System.DateTime FromOleDate(int l)
	{
		// 0 maps back to DateTime.MinValue, matching the 0 that ToOleDate returns for it.
		if (l == 0)
			return DateTime.MinValue;
		TimeSpan ts = TimeSpan.FromMinutes(l);
		return m_baseDate + ts;
	}

	internal ItemCollection2 GetCustomEntries()
	{
		// m_UserDefinitedSection is set only by WriteToStorage, so this must be called after a
		// write.
		return m_UserDefinitedSection.erdy();
	}

	private void Warning(string v, params object[] args)
	{
		WarningDispatcher.dcsu(m_callback, WarningSource.Doc, v, args);
	}

	/// <summary>
	/// Bit that marks a user-defined entry as a link source rather than a value. The low bits hold
	/// the number of the property it belongs to.
	/// </summary>
	private const int LinkSourceFlag = 0x1000000;

	private ZenbeMex.Properties.BuiltInDocumentProperties m_opbuiltin;
	private ZenbeMex.Properties.CustomDocumentProperties m_opCustom;
	private PropertySetSection m_SummaryInfoSection;
	private PropertySetSection m_DocumentSummaryInfoSection;
	private PropertySetSection m_UserDefinitedSection;
	private int m_idCounter;//user defined property ids start at 2
	private bool m_hyperlinksChanged;
	/// <summary>
	/// Zero point for the minute counts in ToOleDate and FromOleDate.
	/// </summary>
	private static readonly DateTime m_baseDate = new DateTime(1601, 1, 1);

	private readonly IWarningCallback m_callback;

	/// <summary>
	/// Maps numbers and names for the document summary section. m_summarylookup does the same for
	/// the summary section.
	/// </summary>
	private static readonly SymbolTable m_doclookup = new SymbolTable();
	private static readonly SymbolTable m_summarylookup = new SymbolTable();
}
