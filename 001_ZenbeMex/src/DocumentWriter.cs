/*
 * Writes document markup through ElementWriter4 as UTF-8 without a byte-order mark, choosing
 * declarations and revision entries by ExportMode3 and LayoutMode3. Mode 0 is the plain case: the
 * base writer gets true for its last flag and no extended declarations are written. Any other mode
 * adds the extended declarations, with more unlocked when layoutMode reaches 16 and 17. Mode bnz
 * also switches the block writers to alternate values, configures the NamespaceRegistry, and drops
 * paragraph and field revision data with a warning instead of writing it. Each root writer opens
 * with brdm and then emits declarations through brdp in output order.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class DocumentWriter : ElementWriter4 {

		/// <summary>
		/// Stays null until the first GetNames call creates it.
		/// </summary>
		private List<string> names;

		private string currentLabel;

		private readonly DocumentSource3 source;

		private readonly NamespaceRegistry namespaces;

		private readonly IWarningCallback warningCallback;

		private readonly ExportMode3 mode;

		private readonly LayoutMode3 layoutMode;

		/// <summary>
		/// The base receives the source's dlms() output, a UTF8Encoding that emits no byte-order
		/// mark, and whether mode is 0. The namespace registry is told whether mode is bnz.
		/// </summary>
		internal DocumentWriter(DocumentSource3 source, bool prettyFormat, ExportMode3 mode, LayoutMode3 layoutMode, IWarningCallback warningCallback) : base(source.dlms(), new UTF8Encoding(false), prettyFormat, mode == 0)
		{
			this.source = source;
			this.mode = mode;
			this.layoutMode = layoutMode;
			namespaces = new NamespaceRegistry(this.mode == ExportMode3.bnz);
			this.warningCallback = warningCallback;
		}

		/// <summary>
		/// This is the fullest declaration set, and the only caller of WriteIgnorable with true; it
		/// is also the only place the canvas, chart-ex, group, ink and shape entries are emitted.
		/// Extended and base entries are interleaved, so a new entry must be placed where it should
		/// appear in the output.
		/// </summary>
		internal void WriteSection(string name)
		{
			brdm(name);
			if (HasExtendedMode())
			{
				brdp(StringTable.cgza(1247777217), namespaces.WordprocessingCanvasName());
				WriteChartExNamespaces();
				WriteMarkupCompatibilityNamespace();
			}
			else
			{
				brdp(StringTable.cgza(1247777201), namespaces.MarkupCompatibilityName());
			}
			brdp(StringTable.cgza(1247800451), StringTable.cgza(1246923703));
			brdp(StringTable.cgza(1247591340), namespaces.RelationshipsName());
			brdp(StringTable.cgza(1247584526), namespaces.MathName());
			brdp(StringTable.cgza(1247777186), StringTable.cgza(1246923731));
			if (HasExtendedMode())
			{
				brdp(StringTable.cgza(1247777180), namespaces.DrawingMLIso29500Name());
			}
			brdp(StringTable.cgza(1247777155), namespaces.DrawingMLName());
			brdp(StringTable.cgza(1247777148), StringTable.cgza(1246923649));
			brdp(StringTable.cgza(1247777132), namespaces.MainName());
			if (HasExtendedMode())
			{
				WriteW14W15Namespaces();
			}
			brdp(StringTable.cgza(1247639679), namespaces.WmlBetaName());
			if (HasExtendedMode())
			{
				WriteW16Namespaces();
				brdp(StringTable.cgza(1247588237), namespaces.WordprocessingGroupName());
				brdp(StringTable.cgza(1247777118), namespaces.WordprocessingInkName());
				brdp(StringTable.cgza(1247584825), namespaces.WordrocessingShapeName());
				WriteIgnorable(true);
			}
		}

		/// <summary>
		/// The thresholds are cumulative: a layoutMode of 16 writes two entries, and 17 or more
		/// writes all five. WriteIgnorable uses the same cutoffs.
		/// </summary>
		private void WriteW16Namespaces()
		{
			if ((int)layoutMode >= 16)
			{
				brdp(StringTable.cgza(1247777102), namespaces.W16CidName());
				brdp(StringTable.cgza(1247777075), namespaces.W16SymexName());
			}
			if ((int)layoutMode >= 17)
			{
				brdp(StringTable.cgza(1247777057), namespaces.W16MarkupName());
				brdp(StringTable.cgza(1247777041), namespaces.W16CexName());
				brdp(StringTable.cgza(1247777030), namespaces.W16SdtdhName());
			}
		}

		/// <summary>
		/// Shares the common set with WriteBodyStart and WriteBodyEnd; only the root name differs.
		/// </summary>
		internal void WriteFooter()
		{
			brdm(StringTable.cgza(1247777001));
			WriteCommonNamespaces();
		}

		/// <summary>
		/// Both block writers use the same root name. In bnz mode both values change, and in each
		/// mode the second value is the same for start and end.
		/// </summary>
		internal void WriteStartBlock()
		{
			brdm(StringTable.cgza(1246933650));
			if (IsAlternateMode())
			{
				brdp(StringTable.cgza(1247149411), StringTable.cgza(1247776987));
				brdp(StringTable.cgza(1246933553), StringTable.cgza(1247776920));
			}
			else
			{
				brdp(StringTable.cgza(1247149411), StringTable.cgza(1246933633));
				brdp(StringTable.cgza(1246933553), StringTable.cgza(1246933538));
			}
		}

		internal void WriteEndBlock()
		{
			brdm(StringTable.cgza(1246933650));
			if (IsAlternateMode())
			{
				brdp(StringTable.cgza(1247149411), StringTable.cgza(1247776857));
				brdp(StringTable.cgza(1246933553), StringTable.cgza(1247776920));
			}
			else
			{
				brdp(StringTable.cgza(1247149411), StringTable.cgza(1247776792));
				brdp(StringTable.cgza(1246933553), StringTable.cgza(1246933538));
			}
		}

		/// <summary>
		/// Writes a shorter form of WriteSection's list without the drawing entries, ending with
		/// the schema library entry and, in extended modes, WriteIgnorable(false).
		/// </summary>
		internal void WriteSectionRestart()
		{
			brdm(StringTable.cgza(1247778762));
			if (HasExtendedMode())
			{
				WriteMarkupCompatibilityNamespace();
			}
			brdp(StringTable.cgza(1247800451), StringTable.cgza(1246923703));
			brdp(StringTable.cgza(1247591340), namespaces.RelationshipsName());
			brdp(StringTable.cgza(1247584526), namespaces.MathName());
			brdp(StringTable.cgza(1247777186), StringTable.cgza(1246923731));
			brdp(StringTable.cgza(1247777148), StringTable.cgza(1246923649));
			brdp(StringTable.cgza(1247777132), namespaces.MainName());
			if (HasExtendedMode())
			{
				WriteW14W15Namespaces();
				WriteW16Namespaces();
			}
			brdp(StringTable.cgza(1247778745), namespaces.SchemaLibraryName());
			if (HasExtendedMode())
			{
				WriteIgnorable(false);
			}
		}

		internal void WriteBodyStart()
		{
			brdm(StringTable.cgza(1247778730));
			WriteCommonNamespaces();
		}

		internal void WriteBodyEnd()
		{
			brdm(StringTable.cgza(1247778718));
			WriteCommonNamespaces();
		}

		/// <summary>
		/// In extended modes the markup-compatibility entry comes first, and the ignorable value
		/// comes last, after the W14/W15 and W16 entries.
		/// </summary>
		private void WriteCommonNamespaces()
		{
			if (HasExtendedMode())
			{
				WriteMarkupCompatibilityNamespace();
			}
			brdp(StringTable.cgza(1247591340), namespaces.RelationshipsName());
			brdp(StringTable.cgza(1247777132), namespaces.MainName());
			if (HasExtendedMode())
			{
				WriteW14W15Namespaces();
				WriteW16Namespaces();
				WriteIgnorable(false);
			}
		}

		private void WriteMarkupCompatibilityNamespace()
		{
			brdp(StringTable.cgza(1247593989), namespaces.MarkupCompatibilityName());
		}

		private void WriteW14W15Namespaces()
		{
			brdp(StringTable.cgza(1247592031), namespaces.W14MarkupName());
			brdp(StringTable.cgza(1247778703), namespaces.W15MarkupName());
		}

		private void WriteChartExNamespaces()
		{
			brdp(StringTable.cgza(1247778687), namespaces.DrawingMLChartEx0Name());
			brdp(StringTable.cgza(1247778664), namespaces.DrawingMLChartEx1Name());
			brdp(StringTable.cgza(1247778648), namespaces.DrawingMLChartEx2Name());
			brdp(StringTable.cgza(1247778632), namespaces.DrawingMLChartEx3Name());
			brdp(StringTable.cgza(1247778616), namespaces.DrawingMLChartEx4Name());
			brdp(StringTable.cgza(1247778600), namespaces.DrawingMLChartEx5Name());
		}

		/// <summary>
		/// Builds one value by appending optional parts to a fixed start: one part when extended is
		/// true, one at a layoutMode of 16 or more, and one at 17 or more. For example, extended
		/// false with a layoutMode of 16 gives the start plus the 16 part only.
		/// </summary>
		private void WriteIgnorable(bool extended)
		{
			string value = StringTable.cgza(1247778584) + (extended ? StringTable.cgza(1247778570) : string.Empty) + (((int)layoutMode >= 16) ? StringTable.cgza(1247778566) : string.Empty) + (((int)layoutMode >= 17) ? StringTable.cgza(1247778538) : string.Empty);
			brdp(StringTable.cgza(1247592239), value);
		}

		/// <summary>
		/// Writes the whole border in one eycm call: the name, then alternating StringTable keys
		/// and border values. The line style goes through EnumTextMaps, and Shadow and fcqh() go
		/// through the one-argument eycm.
		/// </summary>
		protected override void WriteBorder(string name, Border border)
		{
			eycm(name, StringTable.cgza(1247635672), EnumTextMaps.FormatLineStyle(border.LineStyle), StringTable.cgza(1247778519), border.fcqm(), StringTable.cgza(1247778508), border.fcqn(), StringTable.cgza(1247643217), border.fcqg(), StringTable.cgza(1247631609), border.fcqi(), StringTable.cgza(1247631598), border.fcqj(), StringTable.cgza(1247631571), border.fcql(), StringTable.cgza(1247778494), eycm(border.Shadow), StringTable.cgza(1247778479), eycm(border.fcqh()));
		}

		/// <summary>
		/// Nothing is written for a null shading or when fire() returns true.
		/// </summary>
		internal override void WriteShading(Shading shading)
		{
			if (shading != null && !shading.fire())
			{
				eycm(StringTable.cgza(1247778457), StringTable.cgza(1247635672), WordEnumConverter.FormatTextureIndex(shading.Texture, true), StringTable.cgza(1247643217), shading.firg(), StringTable.cgza(1247778453), shading.firf(), StringTable.cgza(1247631609), shading.firi(), StringTable.cgza(1247631598), shading.firj(), StringTable.cgza(1247631571), shading.firk(), StringTable.cgza(1247778432), shading.firl(), StringTable.cgza(1247778422), shading.firn(), StringTable.cgza(1247778399), shading.firp());
			}
		}

		internal override void WriteBooleanValue(string name, bool value)
		{
			eycm(name, value ? StringTable.cgza(1247029289) : StringTable.cgza(1247081335));
		}

		/// <summary>
		/// For true this writes a bare brds(name). Only the false case spells out a value, the same
		/// string WriteBooleanValue uses for false.
		/// </summary>
		internal override void WriteToggle(string name, bool value)
		{
			if (value)
			{
				brds(name);
			}
			else
			{
				eycm(name, StringTable.cgza(1247081335));
			}
		}

		internal override void WriteFlag(string name, bool value)
		{
			brdp(name, value ? StringTable.cgza(1247029289) : StringTable.cgza(1247081335));
		}

		/// <summary>
		/// Unlike WriteFlag, false leaves the entry out entirely.
		/// </summary>
		internal override void WriteFlagIfSet(string name, bool value)
		{
			if (value)
			{
				brdp(name, StringTable.cgza(1247029289));
			}
		}

		/// <summary>
		/// The three Entry writers only start the entry, without the trailing brdp(name) call that
		/// WriteRevisionMarker adds.
		/// </summary>
		internal override void WriteFieldEntry(ColumnBalance entry, string name, int id)
		{
			WriteRevisionStart(name, id, entry.erfb(), entry.erfc());
		}

		/// <summary>
		/// A GetSource() of 0 selects the first string, and any other value selects the second.
		/// </summary>
		internal override void WriteRunEntry(CloneableEntry entry, int id)
		{
			string text = ((entry.GetSource() == 0) ? StringTable.cgza(1247778365) : StringTable.cgza(1247778369));
			WriteRevisionStart(text, id, entry.erfb(), entry.erfc());
		}

		internal override void WriteTableEntry(TrackedRevision revision, int id)
		{
			// Here the test is against djo, whereas the table start, prefix and marker writers
			// test against 0 and skip djs.
			string text = ((revision.GetFrameset() == BindingState.djo) ? StringTable.cgza(1247778328) : StringTable.cgza(1247778345));
			WriteRevisionStart(text, id, revision.erfb(), revision.erfc());
		}

		internal override void FlushPending()
		{
			brdo();
		}

		/// <summary>
		/// When the second string is chosen in bnz mode, a MinorFormattingLoss warning replaces all
		/// output for the entry. Otherwise the start is written, an extra value from
		/// ContentFormatter.bphj follows when epva() is true, and brdp(text) ends it.
		/// </summary>
		internal override void WriteParagraphEntry(ListFormat2 entry, int id)
		{
			string text = (entry.epvb() ? StringTable.cgza(1247778365) : StringTable.cgza(1247778313));
			if (text == StringTable.cgza(1247778313) && GetMode() == ExportMode3.bnz)
			{
				RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable.cgza(1247635668), StringTable.cgza(1247653196)));
				return;
			}
			WriteRevisionStart(text, id, entry.erfb(), entry.erfc());
			if (entry.epva())
			{
				brdp(StringTable.cgza(1247778289), ContentFormatter.bphj(entry));
			}
			brdp(text);
		}

		/// <summary>
		/// In bnz mode field results are never written, and only the warning is raised. Otherwise
		/// the field name sits between the start and brdp.
		/// </summary>
		internal override void WriteFieldResult(TimestampedName field, int id)
		{
			if (GetMode() == ExportMode3.bnz)
			{
				RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable.cgza(1247635668), StringTable.cgza(1247653196)));
				return;
			}
			WriteRevisionStart(StringTable.cgza(1247778313), id, field.erfb(), field.erfc());
			brdp(StringTable.cgza(1247778289), field.GetName());
			brdp(StringTable.cgza(1247778313));
		}

		internal override void WriteRunStart(CloneableEntry entry, int id)
		{
			string text = ((entry.GetSource() == 0) ? StringTable.cgza(1247778365) : StringTable.cgza(1247778369));
			WriteRevisionMarker(text, entry, id);
		}

		/// <summary>
		/// A frameset of djs writes nothing; 0 picks the first string and anything else the second,
		/// as in WriteTablePrefix and WriteTableMarker.
		/// </summary>
		internal override void WriteTableStart(TrackedRevision revision, int id)
		{
			if (revision.GetFrameset() != BindingState.djs)
			{
				string text = ((revision.GetFrameset() == 0) ? StringTable.cgza(1247778345) : StringTable.cgza(1247778328));
				WriteRevisionMarker(text, revision, id);
			}
		}

		internal override void WriteRunPrefix(CloneableEntry entry, int id)
		{
			string text = ((entry.GetSource() == 0) ? StringTable.cgza(1247778256) : StringTable.cgza(1247778272));
			WriteRevisionMarker(text, entry, id);
		}

		internal override void WriteRunSuffix(CloneableEntry entry, int id)
		{
			string text = ((entry.GetSource() == 0) ? StringTable.cgza(1247778209) : StringTable.cgza(1247778240));
			WriteRevisionMarker(text, entry, id);
		}

		internal override void WriteTablePrefix(TrackedRevision revision, int id)
		{
			if (revision.GetFrameset() != BindingState.djs)
			{
				string text = ((revision.GetFrameset() == 0) ? StringTable.cgza(1247778144) : StringTable.cgza(1247778178));
				WriteRevisionMarker(text, revision, id);
			}
		}

		internal override void WriteRunMarker(CloneableEntry entry, int id)
		{
			string text = ((entry.GetSource() == 0) ? StringTable.cgza(1247778087) : StringTable.cgza(1247778116));
			// The author is empty, and DateTime.MinValue makes WriteRevisionStart leave out the
			// date.
			WriteRevisionStart(text, id, string.Empty, DateTime.MinValue);
			brdp(text);
		}

		internal override void WriteTableMarker(TrackedRevision revision, int id)
		{
			if (revision.GetFrameset() != BindingState.djs)
			{
				string text = ((revision.GetFrameset() == 0) ? StringTable.cgza(1247778018) : StringTable.cgza(1247778050));
				WriteRevisionStart(text, id, string.Empty, DateTime.MinValue);
				brdp(text);
			}
		}

		/// <summary>
		/// Without a callback, warnings are dropped; every warning raised is tagged
		/// WarningSource.Docx.
		/// </summary>
		internal void RaiseWarning(WarningType type, string description)
		{
			if (warningCallback != null)
			{
				warningCallback.Warning(new WarningInfo(type, WarningSource.Docx, description));
			}
		}

		private void WriteRevisionMarker(string name, BorderEntry entry, int id)
		{
			WriteRevisionStart(name, id, entry.erfb(), entry.erfc());
			brdp(name);
		}

		/// <summary>
		/// Writes the id and author after brdo(name). DateTime.MinValue means no date, so the date
		/// is left out rather than formatted.
		/// </summary>
		private void WriteRevisionStart(string name, int id, string author, DateTime date)
		{
			brdo(name);
			eyco(StringTable.cgza(1247642654), id);
			eycp(StringTable.cgza(1247642635), author);
			if (date != DateTime.MinValue)
			{
				eycp(StringTable.cgza(1247642628), FormatHelper.FormatDateLong(date));
			}
		}

		/// <summary>
		/// True only when the source's dlmr() equals one fixed string.
		/// </summary>
		internal override bool HasSourceTag()
		{
			return source.dlmr() == StringTable.cgza(1247626878);
		}

		internal void WriteNamedValue(string name, string value)
		{
			brdo(name);
			brdp(StringTable.cgza(1247590912), value);
			brdo();
		}

		/// <summary>
		/// Formats the three ColorValue parts azgz, azha and azhb, in that order, into one
		/// StringTable format string.
		/// </summary>
		internal static string FormatMargins(ColorValue value)
		{
			return string.Format(StringTable.cgza(1247179131), FormatHelper.FormatIntWidthC(value.azgz()), FormatHelper.FormatIntWidthC(value.azha()), FormatHelper.FormatIntWidthC(value.azhb()));
		}

		internal DocumentSource3 GetSourceDocument()
		{
			return source;
		}

		internal IList<string> GetNames()
		{
			if (names == null)
			{
				names = new List<string>();
			}
			return names;
		}

		internal string GetCurrentLabel()
		{
			return currentLabel;
		}

		internal void SetCurrentLabel(string label)
		{
			currentLabel = label;
		}

		internal ExportMode3 GetMode()
		{
			return mode;
		}

		/// <summary>
		/// Any mode other than 0 counts as extended, so bnz is both extended and alternate.
		/// </summary>
		private bool HasExtendedMode()
		{
			return mode != 0;
		}

		private bool IsAlternateMode()
		{
			return mode == ExportMode3.bnz;
		}
	}
