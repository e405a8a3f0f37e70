/*
 * Builds a font typeface from a descriptor's segments. Parse sorts the segments into font-program
 * and metrics sources by extension and picks FontTypeface or StreamDocument from what it found. It
 * then reads a font program whole into the shared CodecOptions and runs it through an
 * EmptyGlyphTable pass and a RootCollectingNode pass, and runs a metrics file through a
 * PropertyPass. Each pass has this loader as owner only while it runs, and Handle routes each of
 * these pass objects to a handler that copies labelled values into the typeface. Labels are
 * matched against StringTable strings, and the Read helpers return sentinel values instead of
 * throwing on mistyped input.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class ContentLoader : FontProgram, IDisposableHandler
{
	/// <summary>
	/// Filled by CollectSources; primarySource and secondarySource are font-program sources, and
	/// LoadSources reads only one of them, chosen by the flag in options.
	/// </summary>
	private FontSource primarySource;

	private FontSource secondarySource;

	/// <summary>
	/// metricsSource and alternateMetricsSource feed the PropertyPass; when both are set,
	/// alternateMetricsSource is the one used.
	/// </summary>
	private FontSource metricsSource;

	private FontSource alternateMetricsSource;

	/// <summary>
	/// Every handler writes into this object, and in every call shown it is also the target passed
	/// to ApplyValue, so branches that use typeface directly act on the same object.
	/// </summary>
	private FontTypeface typeface;

	/// <summary>
	/// Shared codec state: it holds the flag that chooses between the font-program sources, the
	/// bytes given to each pass, and the compression level taken from font data.
	/// </summary>
	private CodecOptions options;

	/// <summary>
	/// Built once in the static constructor and shared by all instances; bitmapFillRegex is used
	/// with Matches and postScriptFillRegex with a single Match.
	/// </summary>
	private static Regex bitmapFillRegex;

	private static Regex postScriptFillRegex;

	public ContentLoader()
	{
		options = new CodecOptions();
	}

	static ContentLoader()
	{
		bitmapFillRegex = new Regex(StringTable.GetString(1522877461), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
		postScriptFillRegex = new Regex(StringTable.GetString(1522877615), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
	}

	public override DocumentBase Parse(FontDescriptor2 descriptor)
	{
		// Any exception other than ProcessingException3 is wrapped in a StreamException that
		// carries the original as its inner exception; ProcessingException3 is rethrown unchanged.
		try
		{
			CollectSources(descriptor);
			// Font-program sources take precedence: StreamDocument is chosen only when neither of
			// them was found but a metrics source was.
			if (secondarySource != null || primarySource != null)
			{
				typeface = new FontTypeface(descriptor);
			}
			else if (alternateMetricsSource != null || metricsSource != null)
			{
				typeface = new StreamDocument(descriptor);
			}
			LoadSources();
			return typeface;
		}
		catch (ProcessingException3)
		{
			throw;
		}
		catch (System.Exception ex)
		{
			throw new StreamException(StringTable.GetString(1523046877), ex);
		}
	}

	private void CollectSources(FontDescriptor2 descriptor)
	{
		if (descriptor == null)
		{
			throw new LoaderException2(StringTable.GetString(1522884379));
		}
		// A lone segment with no extension is taken as the primary font program without any
		// extension matching.
		if (descriptor.GetSegments().Length == 1 && descriptor.GetSegments()[0].GetExtension() == null)
		{
			primarySource = descriptor.GetSegments()[0];
			options.SetFlag(false);
		}
		else
		{
			// The loop runs from the last segment to the first, so the lowest-indexed segment with
			// a given extension is assigned last and wins. The flag ends up set by whichever
			// font-program extension occurs first: secondary at index 0 and primary at index 1
			// leave it true.
			for (int num = descriptor.GetSegments().Length - 1; num >= 0; num--)
			{
				// This test stands apart from the else-if chain below, so a segment that matches
				// it is still compared against the other three extensions.
				if (descriptor.GetSegments()[num].GetExtension() == StringResources.GetRegistryKey())
				{
					primarySource = descriptor.GetSegments()[num];
					options.SetFlag(false);
				}
				if (descriptor.GetSegments()[num].GetExtension() == StringResources.GetRegistryValue())
				{
					secondarySource = descriptor.GetSegments()[num];
					options.SetFlag(true);
				}
				else if (descriptor.GetSegments()[num].GetExtension() == StringResources.GetFilePath())
				{
					metricsSource = descriptor.GetSegments()[num];
				}
				else if (descriptor.GetSegments()[num].GetExtension() == StringResources.GetDefaultName())
				{
					alternateMetricsSource = descriptor.GetSegments()[num];
				}
			}
		}
		// Reset here; LoadSources sets it to the font program's byte length after both passes over
		// that program have run.
		tableOffset = 0L;
	}

	private void LoadSources()
	{
		// A StreamDocument has no font program to read, so it goes straight to the metrics source.
		if (typeface != null && !(typeface is StreamDocument))
		{
			StreamSource2 source = (options.IsFlagSet() ? secondarySource.GetSource() : primarySource.GetSource());
			Stream stream = source.OpenStream();
			try
			{
				stream.Position = 0L;
				byte[] array = new byte[(int)stream.Length];
				stream.Read(array, 0, (int)stream.Length);
				// EmptyGlyphTable sees the raw program bytes; before the RootCollectingNode scan
				// they are replaced by dbsz() from the typeface's font data, so the two passes
				// work on different data.
				options.SetData(array);
				EmptyGlyphTable glyphTable = new EmptyGlyphTable(options);
				// The owner is cleared in finally, so the pass keeps no link to this loader after
				// it returns or throws.
				glyphTable.SetOwner(this);
				try
				{
					glyphTable.Flush();
				}
				finally
				{
					glyphTable.SetOwner(null);
				}
				options.SetData(typeface.GetFontData().dbsz());
				RootCollectingNode root = new RootCollectingNode(options);
				root.SetOwner(this);
				try
				{
					root.Scan(0, out var _);
				}
				finally
				{
					root.SetOwner(null);
				}
				tableOffset = array.Length;
			}
			finally
			{
				// The stream is closed only when the source's wiw() returns true; otherwise it is
				// left open.
				if (source != null && source.wiw())
				{
					stream.Close();
				}
			}
		}
		// alternateMetricsSource is preferred over metricsSource; when neither is set, no property
		// pass runs.
		StreamSource2 metricsStreamSource = ((alternateMetricsSource == null) ? ((metricsSource != null) ? metricsSource.GetSource() : null) : alternateMetricsSource.GetSource());
		if (metricsStreamSource != null)
		{
			Stream stream2 = metricsStreamSource.OpenStream();
			try
			{
				stream2.Position = 0L;
				byte[] array2 = new byte[(int)stream2.Length];
				stream2.Read(array2, 0, (int)stream2.Length);
				options.SetData(array2);
				PropertyPass propertyPass = new PropertyPass(options);
				propertyPass.SetOwner(this);
				try
				{
					propertyPass.apcm();
				}
				finally
				{
					propertyPass.SetOwner(null);
				}
			}
			finally
			{
				if (metricsStreamSource.wiw())
				{
					stream2.Close();
				}
			}
		}
		// This runs for both typeface kinds after loading; a header equal to this StringTable
		// entry gets FlagSet's instance as the character map's default table.
		if (typeface.GetHeader() == StringTable.GetString(1522799631))
		{
			((CharacterMap)typeface.GetCreator()).SetDefaultTable(FlagSet.GetInstance());
		}
	}

	public void Handle(object a)
	{
		// Dispatches on the runtime type of the argument; any object other than these three types
		// is ignored.
		if (a is PropertyPass propertyPass)
		{
			HandleProperties(propertyPass);
		}
		else if (a is RootCollectingNode root)
		{
			HandleRoot(root);
		}
		else if (a is EmptyGlyphTable glyphTable)
		{
			HandleGlyphTable(glyphTable);
		}
	}

	private void HandleProperties(object a)
	{
		PropertyPass propertyPass = (PropertyPass)a;
		// Each top-level property is matched by label, and unmatched labels are skipped. Numeric
		// metrics go through ReadDoubleOrParse, so an unusable value is stored as double.MinValue
		// rather than raising an error.
		foreach (ValueHolder3 item in propertyPass.apck().GetResource())
		{
			string text = item.GetLabel();
			if (text == StringTable.GetString(1523041205))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetFamilyName((string)item.GetPayload());
			}
			else if (text == StringTable.GetString(1523040894))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetStyleName((string)item.GetPayload());
			}
			else if (text == StringTable.GetString(1523041248))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetFullName((string)item.GetPayload());
			}
			else if (text == StringTable.GetString(1523040814))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetMinX(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1523040930))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetMinY(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1523040922))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetMaxX(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1522878263))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetMaxY(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1522878231))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetAdvance(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1522878278))
			{
				((GlyphMetricsSource)typeface.GetStyle()).ascent = ReadDoubleOrParse(item);
			}
			else if (text == StringTable.GetString(1522878247))
			{
				((GlyphMetricsSource)typeface.GetStyle()).descent = ReadDoubleOrParse(item);
			}
			else if (text == StringTable.GetString(1523056059))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetLeftBearing(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1523056047))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetRightBearing(ReadDoubleOrParse(item));
			}
			else if (text == StringTable.GetString(1522878213))
			{
				((GlyphMetricsSource)typeface.GetStyle()).SetCollapsed(ReadBool(item));
			}
			else if (text == StringTable.GetString(1523041220))
			{
				// The text is split on single spaces and tabs, and repeated separators leave empty
				// parts. "0 0  10 10" therefore yields five parts and is ignored, just like a
				// wrong count.
				string[] array = ((string)item.GetPayload()).Split(new char[2] { ' ', '\t' });
				if (array.Length == 4)
				{
					// A FormatException from any coordinate leaves the default format unset.
					try
					{
						((GlyphMetricsSource)typeface.GetStyle()).SetDefaultFormat(new BoundsBox(NumberParser.aehz(array[0]), NumberParser.aehz(array[1]), NumberParser.aehz(array[2]), NumberParser.aehz(array[3])));
					}
					catch (System.FormatException)
					{
					}
				}
			}
			else if (text == StringTable.GetString(1522880027))
			{
				ResourceHolder2 bitmapEntries = (ResourceHolder2)item.GetPayload();
				foreach (ValueHolder3 item2 in bitmapEntries.GetResource())
				{
					// Only ASCII entries are parsed; entries from any other source are skipped.
					if (item2.GetSource() != CompressionMode4.Ascii)
					{
						continue;
					}
					MatchCollection matchCollection = bitmapFillRegex.Matches((string)item2.GetPayload());
					string indexText = string.Empty;
					string labelText = string.Empty;
					string boundsText = string.Empty;
					BoundsBox bounds = null;
					// When several matches fill the same group, the last successful one wins; a
					// group that never matched keeps its empty-string default.
					foreach (Match item3 in matchCollection)
					{
						if (item3.Groups[StringTable.GetString(1522878393)].Success)
						{
							indexText = item3.Groups[StringTable.GetString(1522878393)].Value;
						}
						if (item3.Groups[StringTable.GetString(1522989334)].Success)
						{
							labelText = item3.Groups[StringTable.GetString(1522989334)].Value;
						}
						if (item3.Groups[StringTable.GetString(1523047182)].Success)
						{
							boundsText = item3.Groups[StringTable.GetString(1523047182)].Value.Trim();
						}
					}
					// bounds stays null unless the trimmed text splits into exactly four parsable
					// numbers.
					if (!string.IsNullOrEmpty(boundsText))
					{
						string[] array2 = boundsText.Split(new char[2] { ' ', '\t' });
						if (array2.Length == 4)
						{
							try
							{
								bounds = new BoundsBox(NumberParser.aehz(array2[0]), NumberParser.aehz(array2[1]), NumberParser.aehz(array2[2]), NumberParser.aehz(array2[3]));
							}
							catch (System.FormatException)
							{
							}
						}
					}
					// An empty or non-numeric index makes int.Parse throw FormatException; the
					// entry is then reported with its label and not stored.
					try
					{
						((GlyphMetricsSource)typeface.GetStyle()).StoreEntry(new Label(labelText), int.Parse(indexText), bounds);
					}
					catch (System.FormatException)
					{
						ErrorReporter.apdz(string.Format(StringTable.GetString(1522878368), labelText));
					}
				}
			}
			else if (text == StringTable.GetString(1522880238))
			{
				ResourceHolder2 postScriptEntries = (ResourceHolder2)item.GetPayload();
				foreach (ValueHolder3 item4 in postScriptEntries.GetResource())
				{
					if (item4.GetSource() != CompressionMode4.Ascii)
					{
						continue;
					}
					Match match = postScriptFillRegex.Match((string)item4.GetPayload());
					// A non-matching entry is skipped without a report; only a number that fails
					// NumberParser.aehz is reported, together with the first two group values.
					if (match.Success)
					{
						string value = match.Groups[StringTable.GetString(1522878078)].Value;
						string value2 = match.Groups[StringTable.GetString(1522878049)].Value;
						string value3 = match.Groups[StringTable.GetString(1522930929)].Value;
						try
						{
							((GlyphMetricsSource)typeface.GetStyle()).SetCellValue(new Label(value), new Label(value2), NumberParser.aehz(value3));
						}
						catch (System.FormatException)
						{
							ErrorReporter.apdz(string.Format(StringTable.GetString(1522878056), value, value2));
						}
					}
				}
			}
			else if (text == StringTable.GetString(1522878315))
			{
				// This property applies only to a StreamDocument typeface; for other typefaces it
				// is skipped.
				if (!(typeface is StreamDocument))
				{
					continue;
				}
				string value4 = (string)item.GetPayload();
				// The first StringTable value loads the default code-to-name entries. The second
				// clears the map and refills it from the code table registered for the typeface
				// header, leaving it empty if none is registered. Any other value changes nothing.
				if (!(value4 == StringTable.GetString(1522878454)))
				{
					if (value4 == StringTable.GetString(1522878442))
					{
						((CharacterMap)typeface.GetCreator()).GetCodeToNameMap().Clear();
						CodeTable codeTable = LocalizationHub.Current().GetTableRegistry().cybd(typeface.GetHeader());
						if (codeTable != null)
						{
							foreach (int key in codeTable.Keys)
							{
								((CharacterMap)typeface.GetCreator()).GetCodeToNameMap().SetEntry(key, codeTable[key]);
							}
						}
					}
				}
				else
				{
					((CharacterMap)typeface.GetCreator()).GetCodeToNameMap().LoadDefaultEntries();
				}
			}
		}
	}

	private void HandleRoot(object a)
	{
		RootCollectingNode root = (RootCollectingNode)a;
		// Top-level entries with this label are removed before applying, so they never reach
		// ApplyValue from this pass; entries nested inside a Struct value are still applied.
		RemoveMarkers(root);
		foreach (ValueHolder3 item in root.GetChildList())
		{
			ApplyValue(typeface, item);
		}
	}

	private void HandleGlyphTable(object a)
	{
		EmptyGlyphTable glyphTable = (EmptyGlyphTable)a;
		foreach (ValueHolder3 item in glyphTable.GetCollector())
		{
			ApplyValue(typeface, item);
		}
		// The glyph table's payload goes to the font data only after all of its values have been
		// applied.
		typeface.GetFontData().dbta(glyphTable.GetPayload());
	}

	private void RemoveMarkers(RootCollectingNode root)
	{
		root.GetChildList().RemoveAll((ValueHolder3 entry) => entry.GetLabel() == StringTable.GetString(1523041205));
	}

	private static void ReadNamedBlobs(FontTypeface target, ResourceHolder2 entries)
	{
		// Both the blob array and the name index are replaced rather than merged. With duplicate
		// names, both blobs stay in the array but the dictionary keeps the later index. Entries
		// that are not BinaryArray become named blobs with no data.
		target.GetFontData().dbtz().bdiy = new NamedBlob[entries.GetResource().Count];
		target.GetFontData().dbtz().bdiz = new Dictionary<string, int>();
		for (int i = 0; i < entries.GetResource().Count; i++)
		{
			ValueHolder3 obj = entries.GetResource()[i];
			NamedBlob namedBlob = new NamedBlob();
			namedBlob.SetName(obj.GetLabel());
			if (obj.GetSource() == CompressionMode4.BinaryArray)
			{
				namedBlob.SetData((byte[])obj.GetPayload());
			}
			target.GetFontData().dbtz().bdiy[i] = namedBlob;
			target.GetFontData().dbtz().bdiz[namedBlob.GetName()] = i;
		}
	}

	private static void ReadPatterns(FontTypeface target, StateHolder3 states)
	{
		// A fresh ItemList2 replaces any earlier patterns.
		target.GetFontData().dbtx().qzq(new ItemList2());
		// The slot count comes from GetRevision() + 1, not from the number of states: revision 4
		// gives 5 slots, and an empty model gives none.
		int num = ((states.GetModel().Count == 0) ? 0 : (states.GetRevision() + 1));
		target.GetFontData().dbtx().qzp().Items = new PatternEntry[num];
		for (int i = 0; i < states.GetModel().Count; i++)
		{
			CompressionState state = states.GetModel()[i];
			PatternEntry patternEntry = new PatternEntry();
			if (state.GetBuffer() != null)
			{
				patternEntry.SetData(state.GetBuffer());
			}
			// Each state goes into the slot named by its GetLastValue(). Values outside the array
			// are dropped, and a later state with the same slot overwrites an earlier one; with 5
			// slots, a value of 7 is discarded.
			if (state.GetLastValue() >= 0 && state.GetLastValue() < target.GetFontData().dbtx().qzp().Items.Length)
			{
				target.GetFontData().dbtx().qzp().Items[state.GetLastValue()] = patternEntry;
			}
		}
	}

	private void ApplyValue(FontTypeface target, ValueHolder3 value)
	{
		// Struct values are containers. One label becomes the named-blob table, and every other
		// Struct label has its children applied under the same label rules, however deeply they
		// are nested.
		if (value.GetSource() == CompressionMode4.Struct)
		{
			string label = value.GetLabel();
			if (label == StringTable.GetString(1523040828))
			{
				ReadNamedBlobs(typeface, (ResourceHolder2)value.GetPayload());
			}
			else
			{
				ApplyValues(target, (ResourceHolder2)value.GetPayload());
			}
			return;
		}
		// Scalar values are dispatched by label. When the source kind does not fit, the Read
		// helpers substitute an empty string, int.MinValue, double.MinValue or false, so even a
		// mistyped value is still stored.
		string name = value.GetLabel();
		if (name == StringTable.GetString(1523041079))
		{
			target.GetFontData().dbtd().abqu(ReadString(value));
		}
		else if (name == StringTable.GetString(1523041277))
		{
			target.GetFontData().dbtd().abqw(ReadString(value));
		}
		else if (name == StringTable.GetString(1523041239))
		{
			target.GetFontData().dbtd().abqy(ReadString(value));
		}
		else if (name == StringTable.GetString(1523040894))
		{
			target.GetFontData().dbtd().abra(ReadString(value));
		}
		else if (name == StringTable.GetString(1523041248))
		{
			target.GetFontData().dbtd().abrc(ReadString(value));
		}
		else if (name == StringTable.GetString(1523040814))
		{
			target.GetFontData().dbtd().abre(ReadDouble(value));
		}
		else if (name == StringTable.GetString(1523040964))
		{
			target.GetFontData().dbtd().abrg(ReadBool(value));
		}
		else if (name == StringTable.GetString(1523040930))
		{
			target.GetFontData().dbtd().abri(ReadDouble(value));
		}
		else if (name == StringTable.GetString(1523040922))
		{
			target.GetFontData().dbtd().abrk(ReadDouble(value));
		}
		else if (name == StringTable.GetString(1523041205))
		{
			target.GetFontData().dbtg(ReadString(value));
		}
		else if (name == StringTable.GetString(1523041195))
		{
			// An ASCII value must equal this StringTable entry, which loads the default code
			// names; any other text throws NotSupportedException naming that text. Sources other
			// than ASCII and StructArray are ignored.
			if (value.GetSource() == CompressionMode4.Ascii)
			{
				string text = ReadString(value);
				if (text == StringTable.GetString(1522878114))
				{
					((CharacterMap)target.GetCreator()).GetCodeToNameMap().LoadDefaultEntries();
					return;
				}
				throw new System.NotSupportedException(string.Format(StringTable.GetString(1522878107), text));
			}
			if (value.GetSource() != CompressionMode4.StructArray)
			{
				return;
			}
			StateHolder3 stateHolder = (StateHolder3)value.GetPayload();
			foreach (CompressionState item in stateHolder.GetModel())
			{
				// A dynamic entry is ASCII text holding a start, a step and an end. Every code
				// from start to end inclusive, in steps of step, maps to the same StringTable
				// name; start 32, step 2, end 38 sets 32, 34, 36 and 38.
				if (item.GetSource() == ValueKind.DynamicEntry)
				{
					Regex regex = new Regex(StringTable.GetString(1522876779));
					string input = System.Text.Encoding.ASCII.GetString(item.GetBuffer());
					Match match = regex.Match(input);
					if (match.Groups[StringTable.GetString(1522974877)].Success && match.Groups[StringTable.GetString(1522876734)].Success && match.Groups[StringTable.GetString(1522974854)].Success)
					{
						int num = int.Parse(match.Groups[StringTable.GetString(1522974877)].Value);
						int num2 = int.Parse(match.Groups[StringTable.GetString(1522876734)].Value);
						int num3 = int.Parse(match.Groups[StringTable.GetString(1522974854)].Value);
						// A step of zero or less is skipped because the loop would never advance.
						// The counter is a long, so adding the step near int.MaxValue cannot wrap
						// around.
						if (num2 > 0)
						{
							for (long i = num; i <= num3; i += num2)
							{
								((CharacterMap)target.GetCreator()).GetCodeToNameMap().SetEntry((int)i, StringTable.GetString(1523046821));
							}
						}
					}
				}
				else if (item.GetSource() == ValueKind.StaticEntry)
				{
					((CharacterMap)target.GetCreator()).GetCodeToNameMap()[item.GetLastValue()] = System.Text.Encoding.ASCII.GetString(item.GetBuffer());
				}
			}
		}
		else if (name == StringTable.GetString(1523040980))
		{
			target.GetFontData().dbtk(ReadInt(value));
		}
		else if (name == StringTable.GetString(1522877952))
		{
			target.GetFontData().dbtm(ReadInt(value));
		}
		else if (name == StringTable.GetString(1523040873))
		{
			target.GetFontData().dbtn().ahfw(ReadDoubleArray(value));
		}
		else if (name == StringTable.GetString(1523041220))
		{
			target.GetFontData().dbtp().cjko(ReadDoubleArray(value));
		}
		else if (name == StringTable.GetString(1523041210))
		{
			target.GetFontData().dbts(ReadInt(value));
		}
		else if (name == StringTable.GetString(1522877970))
		{
			target.GetFontData().dbtt().bqio(ReadString(value));
		}
		else if (name == StringTable.GetString(1523040792))
		{
			target.GetFontData().dbtw(ReadInt(value));
		}
		else if (name == StringTable.GetString(1522883036))
		{
			target.GetFontData().dbtx().qzu(ReadString(value));
		}
		else if (name == StringTable.GetString(1522878128))
		{
			target.GetFontData().dbtx().qzw(ReadString(value));
		}
		else if (name == StringTable.GetString(1522878139))
		{
			target.GetFontData().dbtx().qzy(ReadString(value));
		}
		else if (name == StringTable.GetString(1523056019))
		{
			ReadPatterns(typeface, ReadStateHolder(value));
		}
		else if (name == StringTable.GetString(1522878182))
		{
			// Unlike the earlier branch that also calls qzy, this one uses the payload's
			// ToString() whatever its source kind; whichever of the two values is applied later
			// wins.
			target.GetFontData().dbtx().qzy(value.GetPayload().ToString());
		}
		else if (name == StringTable.GetString(1523056118))
		{
			target.GetFontData().dbtx().rac(ReadDoubleArray(value));
		}
		else if (name == StringTable.GetString(1523056097))
		{
			target.GetFontData().dbtx().rae(ReadDoubleArray(value));
		}
		else if (name == StringTable.GetString(1523056080))
		{
			target.GetFontData().dbtx().rag(ReadDoubleArray(value));
		}
		else if (name == StringTable.GetString(1523056066))
		{
			target.GetFontData().dbtx().rai(ReadDoubleArray(value));
		}
		else if (name == StringTable.GetString(1523055707))
		{
			target.GetFontData().dbtx().rak(ReadDouble(value));
		}
		else if (name == StringTable.GetString(1523055691))
		{
			target.GetFontData().dbtx().ram(ReadInt(value));
		}
		else if (name == StringTable.GetString(1523055627))
		{
			target.GetFontData().dbtx().rao(ReadInt(value));
		}
		else if (name == StringTable.GetString(1523056059))
		{
			target.GetFontData().dbtx().raq(ReadString(value));
		}
		else if (name == StringTable.GetString(1523056047))
		{
			target.GetFontData().dbtx().ras(ReadString(value));
		}
		else if (name == StringTable.GetString(1523055675))
		{
			target.GetFontData().dbtx().rau(ReadString(value));
		}
		else if (name == StringTable.GetString(1523055659))
		{
			target.GetFontData().dbtx().raw(ReadString(value));
		}
		else if (name == StringTable.GetString(1523055643))
		{
			// This label and the last one below both write ray, so the later of the two values in
			// the input decides.
			target.GetFontData().dbtx().ray(ReadBool(value));
		}
		else if (name == StringTable.GetString(1523055727))
		{
			target.GetFontData().dbtx().rba(ReadInt(value));
		}
		else if (name == StringTable.GetString(1522878193))
		{
			target.GetFontData().dbtx().rbc(ReadInt(value));
		}
		else if (name == StringTable.GetString(1522879287))
		{
			// rbe is set first so that rbd(), read afterwards, supplies the codec options'
			// compression level from the font data.
			target.GetFontData().dbtx().rbe(ReadInt(value));
			options.SetCompressionLevel(target.GetFontData().dbtx().rbd());
		}
		else if (name == StringTable.GetString(1522878161))
		{
			target.GetFontData().dbtx().rbg(ReadString(value));
		}
		else if (name == StringTable.GetString(1522878144))
		{
			target.GetFontData().dbtx().ray(ReadBool(value));
		}
	}

	/// <summary>
	/// Only a non-empty NumberList string yields numbers. Empty pieces from repeated separators are
	/// counted out and then skipped, so "1  2\t3" gives [1, 2, 3]. Any other source, empty text or
	/// a parse failure gives an empty array, and a parse failure is also reported.
	/// </summary>
	private static double[] ReadDoubleArray(ValueHolder3 value)
	{
		try
		{
			if (value.GetSource() == CompressionMode4.NumberList)
			{
				string text = (string)value.GetPayload();
				if (text.Length > 0)
				{
					string[] array = text.Trim().Split(new char[2] { ' ', '\t' });
					int num = 0;
					string[] array2 = array;
					foreach (string text2 in array2)
					{
						if (!string.IsNullOrEmpty(text2))
						{
							num++;
						}
					}
					double[] array3 = new double[num];
					int num2 = 0;
					array2 = array;
					foreach (string s in array2)
					{
						if (!string.IsNullOrEmpty(s))
						{
							array3[num2++] = NumberParser.aehz(s);
						}
					}
					return array3;
				}
			}
		}
		catch (System.FormatException)
		{
			ErrorReporter.apdz(string.Format(StringTable.GetString(1522876707), (string)value.GetPayload()));
		}
		return new double[0];
	}

	/// <summary>
	/// A non-ASCII value reads as an empty string, so the string setters receive "" instead of
	/// failing.
	/// </summary>
	private static string ReadString(ValueHolder3 value)
	{
		if (value.GetSource() == CompressionMode4.Ascii)
		{
			return (string)value.GetPayload();
		}
		return string.Empty;
	}

	private static int ReadInt(ValueHolder3 value)
	{
		// Accepts Integer or Float sources whose payload is a boxed double or int. A double is
		// truncated toward zero, so 2.9 gives 2 and -2.9 gives -2; anything else returns
		// int.MinValue.
		if (value.GetSource() == CompressionMode4.Integer || value.GetSource() == CompressionMode4.Float)
		{
			if (value.GetPayload() is double)
			{
				return (int)(double)value.GetPayload();
			}
			if (value.GetPayload() is int)
			{
				return (int)value.GetPayload();
			}
		}
		return int.MinValue;
	}

	private static double ReadDouble(ValueHolder3 value)
	{
		// Only an Integer source carrying a double is read; a Float source or an int payload
		// returns double.MinValue, unlike ReadInt.
		if (value.GetSource() == CompressionMode4.Integer && value.GetPayload() is double)
		{
			return (double)value.GetPayload();
		}
		return double.MinValue;
	}

	private static double ReadDoubleOrParse(ValueHolder3 value)
	{
		if (value.GetSource() == CompressionMode4.Integer && value.GetPayload() is double)
		{
			return (double)value.GetPayload();
		}
		// ASCII text first goes through NumberParser.aehy and is then parsed with the invariant
		// culture, so a decimal point is expected whatever the current culture is.
		if (value.GetSource() == CompressionMode4.Ascii && value.GetPayload() is string)
		{
			double result = double.MinValue;
			// Unreadable text falls through to MinValue below, not the 0 that TryParse leaves.
			if (double.TryParse(NumberParser.aehy((string)value.GetPayload()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
		}
		return double.MinValue;
	}

	private static bool ReadBool(ValueHolder3 value)
	{
		// bool.Parse ignores case and surrounding whitespace; any other text, or a value that is
		// not ASCII, reads as false.
		if (value.GetSource() == CompressionMode4.Ascii && value.GetPayload() is string)
		{
			try
			{
				return bool.Parse((string)value.GetPayload());
			}
			catch (System.FormatException)
			{
			}
		}
		return false;
	}

	private static StateHolder3 ReadStateHolder(ValueHolder3 value)
	{
		if (value.GetSource() == CompressionMode4.StructArray)
		{
			return (StateHolder3)value.GetPayload();
		}
		return null;
	}

	/// <summary>
	/// Children are applied in order, so a later child with the same label overwrites an earlier
	/// one.
	/// </summary>
	private void ApplyValues(FontTypeface target, ResourceHolder2 entries)
	{
		foreach (ValueHolder3 item in entries.GetResource())
		{
			ApplyValue(target, item);
		}
	}
}
