/*
 * Writes WordprocessingML XML into one package entry as UTF-8 without a byte-order mark. The
 * root-opening methods start a part's root element and declare namespaces chosen by compatMode and
 * compatVersion. Ecma376 omits the extension namespaces and the ignorable list, while Strict swaps
 * some literal values and drops certain revision elements with a warning. The revision methods
 * open an element with an id, author and optional date: start methods leave it open for
 * WriteFlush, and marker methods close it at once. Warnings go to the optional callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;

internal sealed class XmlWriter : ElementWriter3
{
	/// <summary>
	/// The base receives the entry's stream, the pretty-format flag and whether the mode is
	/// Ecma376. The namespace registry is built in strict form only for Strict mode.
	/// </summary>
	internal XmlWriter(ArchiveEntry entry, bool prettyFormat, CompatMode compatMode, CompatVersion compatVersion, IWarningCallback warningCallback)
		: base(entry.GetStream(), new UTF8Encoding(false), prettyFormat, compatMode == CompatMode.Ecma376)
	{
		this.entry = entry;
		this.compatMode = compatMode;
		this.compatVersion = compatVersion;
		this.namespaces = new NamespaceRegistry(this.compatMode == CompatMode.Strict);
		this.warningCallback = warningCallback;
	}

	internal void WriteDocument(string rootName)
	{
		// Attribute order is fixed. With extensions, the canvas, chartex and compatibility
		// declarations come first, the extension blocks are interleaved with the core ones, and
		// the ignorable list, including the drawing entry, is written last. Without extensions
		// only the compatibility namespace is declared, under a different attribute name.
		WriteStartRoot(rootName);
		if (this.HasExtensions())
		{
			WriteAttribute(StringTable2.Lookup(-2076263089), this.namespaces.GetWordprocessingCanvasNamespace());
			this.WriteChartExNamespaces();
			this.WriteCompatibilityNamespace();
		}
		else
		{
			WriteAttribute(StringTable2.Lookup(-2076263041), this.namespaces.GetMarkupCompatibilityNamespace());
		}
		WriteAttribute(StringTable2.Lookup(-2076260293), StringTable2.Lookup(-2076986356));
		WriteAttribute(StringTable2.Lookup(-2076318448), this.namespaces.GetRelationshipsNamespace());
		WriteAttribute(StringTable2.Lookup(-2076340302), this.namespaces.GetMathNamespace());
		WriteAttribute(StringTable2.Lookup(-2076263064), StringTable2.Lookup(-2076985880));
		if (this.HasExtensions())
		{
			WriteAttribute(StringTable2.Lookup(-2076263014), this.namespaces.GetDrawingMlIso29500Namespace());
		}
		WriteAttribute(StringTable2.Lookup(-2076263031), this.namespaces.GetDrawingMlNamespace());
		WriteAttribute(StringTable2.Lookup(-2076262982), StringTable2.Lookup(-2076986274));
		WriteAttribute(StringTable2.Lookup(-2076262998), this.namespaces.GetMainNamespace());
		if (this.HasExtensions())
		{
			this.WriteWordExtensionNamespaces();
		}
		WriteAttribute(StringTable2.Lookup(-2076400093), this.namespaces.GetWmlBetaNamespace());
		if (this.HasExtensions())
		{
			this.WriteVersionNamespaces();
			WriteAttribute(StringTable2.Lookup(-2076341967), this.namespaces.GetWordprocessingGroupNamespace());
			WriteAttribute(StringTable2.Lookup(-2076263004), this.namespaces.GetWordprocessingInkNamespace());
			WriteAttribute(StringTable2.Lookup(-2076341139), this.namespaces.GetWordprocessingShapeNamespace());
			this.WriteIgnorable(true);
		}
	}

	private void WriteVersionNamespaces()
	{
		// Below version 16 nothing is declared; 16 adds two namespaces, and 17 or above adds all
		// five.
		if ((int)this.compatVersion >= 16)
		{
			WriteAttribute(StringTable2.Lookup(-2076262956), this.namespaces.GetW16CidNamespace());
			WriteAttribute(StringTable2.Lookup(-2076262919), this.namespaces.GetW16SymexNamespace());
		}
		if ((int)this.compatVersion >= 17)
		{
			WriteAttribute(StringTable2.Lookup(-2076262929), this.namespaces.GetW16MarkupNamespace());
			WriteAttribute(StringTable2.Lookup(-2076263393), this.namespaces.GetW16CexNamespace());
			WriteAttribute(StringTable2.Lookup(-2076263412), this.namespaces.GetW16SdtdhNamespace());
		}
	}

	internal void WriteEnd()
	{
		// Shares WriteBasicNamespaces with the footer and note roots: relationships and main
		// namespaces always, plus compatibility, word-extension, version and ignorable attributes
		// when extensions apply.
		WriteStartRoot(StringTable2.Lookup(-2076263369));
		this.WriteBasicNamespaces();
	}

	internal void WriteStyleOpen()
	{
		WriteStartRoot(StringTable2.Lookup(-2076991697));
		// Style roots carry two attributes whose values depend on Strict mode. The open and close
		// variants differ only in the first value.
		if (IsStrict())
		{
			WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076263391));
			WriteAttribute(StringTable2.Lookup(-2076991602), StringTable2.Lookup(-2076263322));
		}
		else
		{
			WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076991650));
			WriteAttribute(StringTable2.Lookup(-2076991602), StringTable2.Lookup(-2076991553));
		}
	}

	internal void WriteStyleClose()
	{
		WriteStartRoot(StringTable2.Lookup(-2076991697));
		if (IsStrict())
		{
			WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076263257));
			WriteAttribute(StringTable2.Lookup(-2076991602), StringTable2.Lookup(-2076263322));
		}
		else
		{
			WriteAttribute(StringTable2.Lookup(-2076910360), StringTable2.Lookup(-2076263194));
			WriteAttribute(StringTable2.Lookup(-2076991602), StringTable2.Lookup(-2076991553));
		}
	}

	internal void WriteHeaderBlock()
	{
		// Unlike the document root this declares no canvas, chartex or drawing namespaces. It adds
		// the schema-library namespace and passes false, so the ignorable list leaves out the
		// drawing entry.
		WriteStartRoot(StringTable2.Lookup(-2076262576));
		if (this.HasExtensions())
		{
			this.WriteCompatibilityNamespace();
		}
		WriteAttribute(StringTable2.Lookup(-2076260293), StringTable2.Lookup(-2076986356));
		WriteAttribute(StringTable2.Lookup(-2076318448), this.namespaces.GetRelationshipsNamespace());
		WriteAttribute(StringTable2.Lookup(-2076340302), this.namespaces.GetMathNamespace());
		WriteAttribute(StringTable2.Lookup(-2076263064), StringTable2.Lookup(-2076985880));
		WriteAttribute(StringTable2.Lookup(-2076262982), StringTable2.Lookup(-2076986274));
		WriteAttribute(StringTable2.Lookup(-2076262998), this.namespaces.GetMainNamespace());
		if (this.HasExtensions())
		{
			this.WriteWordExtensionNamespaces();
			this.WriteVersionNamespaces();
		}
		WriteAttribute(StringTable2.Lookup(-2076262585), this.namespaces.GetSchemaLibraryNamespace());
		if (this.HasExtensions())
		{
			this.WriteIgnorable(false);
		}
	}

	internal void WriteFooterBlock()
	{
		WriteStartRoot(StringTable2.Lookup(-2076262544));
		this.WriteBasicNamespaces();
	}

	internal void WriteNoteBlock()
	{
		WriteStartRoot(StringTable2.Lookup(-2076262556));
		this.WriteBasicNamespaces();
	}

	private void WriteBasicNamespaces()
	{
		if (this.HasExtensions())
		{
			this.WriteCompatibilityNamespace();
		}
		WriteAttribute(StringTable2.Lookup(-2076318448), this.namespaces.GetRelationshipsNamespace());
		WriteAttribute(StringTable2.Lookup(-2076262998), this.namespaces.GetMainNamespace());
		if (this.HasExtensions())
		{
			this.WriteWordExtensionNamespaces();
			this.WriteVersionNamespaces();
			this.WriteIgnorable(false);
		}
	}

	private void WriteCompatibilityNamespace()
	{
		WriteAttribute(StringTable2.Lookup(-2076319575), this.namespaces.GetMarkupCompatibilityNamespace());
	}

	private void WriteWordExtensionNamespaces()
	{
		WriteAttribute(StringTable2.Lookup(-2076338109), this.namespaces.GetW14MarkupNamespace());
		WriteAttribute(StringTable2.Lookup(-2076262507), this.namespaces.GetW15MarkupNamespace());
	}

	private void WriteChartExNamespaces()
	{
		WriteAttribute(StringTable2.Lookup(-2076262523), this.namespaces.GetDrawingMlChartExNamespace());
		WriteAttribute(StringTable2.Lookup(-2076262474), this.namespaces.GetDrawingMlChartEx1Namespace());
		WriteAttribute(StringTable2.Lookup(-2076262490), this.namespaces.GetDrawingMlChartEx2Namespace());
		WriteAttribute(StringTable2.Lookup(-2076262442), this.namespaces.GetDrawingMlChartEx3Namespace());
		WriteAttribute(StringTable2.Lookup(-2076262458), this.namespaces.GetDrawingMlChartEx4Namespace());
		WriteAttribute(StringTable2.Lookup(-2076262410), this.namespaces.GetDrawingMlChartEx5Namespace());
	}

	private void WriteIgnorable(bool includeDrawing)
	{
		// Built from a base list plus optional pieces. compatVersion 17 with includeDrawing false
		// gives base, then the version-16 piece, then the version-17 piece; version 15 with true
		// gives base plus the drawing piece.
		string value = StringTable2.Lookup(-2076262426) + (includeDrawing ? StringTable2.Lookup(-2076262896) : string.Empty) + (((int)this.compatVersion >= 16) ? StringTable2.Lookup(-2076262900) : string.Empty) + (((int)this.compatVersion >= 17) ? StringTable2.Lookup(-2076262864) : string.Empty);
		WriteAttribute(StringTable2.Lookup(-2076337773), value);
	}

	protected override void WriteBorder(string name, Border border)
	{
		// Passes alternating attribute-name and value pairs to WriteElement; the shadow and frame
		// flags both go through FormatOnOff.
		this.WriteElement(name, new object[] { StringTable2.Lookup(-2076420148), EnumStringConverter.FormatLineStyle(border.LineStyle), StringTable2.Lookup(-2076262819), border.GetSizeValue(), StringTable2.Lookup(-2076262838), border.GetSpaceValue(), StringTable2.Lookup(-2076401595), border.GetColorValue(), StringTable2.Lookup(-2076424275), border.GetThemeColorValue(), StringTable2.Lookup(-2076424238), border.GetThemeTintValue(), StringTable2.Lookup(-2076424249), border.GetThemeShadeValue(), StringTable2.Lookup(-2076262844), FormatOnOff(border.Shadow), StringTable2.Lookup(-2076262795), FormatOnOff(border.HasFrame()) });
	}

	internal override void WriteShading(Shading shading)
	{
		// A null or default shading writes nothing, so the element only appears when some property
		// differs from the default.
		if (shading == null || shading.IsDefault())
		{
			return;
		}
		this.WriteElement(StringTable2.Lookup(-2076262809), new object[] { StringTable2.Lookup(-2076420148), WordEnumMappings.FormatTextureIndex(shading.Texture, true), StringTable2.Lookup(-2076401595), shading.GetColorValue(), StringTable2.Lookup(-2076262765), shading.GetFillValue(), StringTable2.Lookup(-2076424275), shading.GetThemeColorValue(), StringTable2.Lookup(-2076424238), shading.GetThemeTintValue(), StringTable2.Lookup(-2076424249), shading.GetThemeShadeValue(), StringTable2.Lookup(-2076262770), shading.GetThemeFillValue(), StringTable2.Lookup(-2076262724), shading.GetThemeFillTintValue(), StringTable2.Lookup(-2076262747), shading.GetThemeFillShadeValue() });
	}

	internal override void WriteBoolAttribute(string name, bool value)
	{
		// Writes an element carrying one of two literal values; WriteBoolValue below writes the
		// same pair as an attribute instead.
		this.WriteElement(name, value ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
	}

	internal override void WriteBoolOrTag(string name, bool value)
	{
		// True becomes a bare empty element, false an element carrying the false literal.
		if (value)
		{
			WriteEmptyElement(name);
		}
		else
		{
			this.WriteElement(name, StringTable2.Lookup(-2076847721));
		}
	}

	internal override void WriteBoolValue(string name, bool value)
	{
		WriteAttribute(name, value ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
	}

	internal override void WriteTrueFlag(string name, bool value)
	{
		// False writes nothing at all, unlike WriteBoolValue.
		if (value)
		{
			WriteAttribute(name, StringTable2.Lookup(-2076898735));
		}
	}

	internal override void WriteLocation(CellStyleInfo info, string name, int id)
	{
		this.WriteRevisionStart(name, id, info.GetAuthor(), info.GetDate());
	}

	internal override void WriteCellStart(BorderDescriptor cell, int id)
	{
		// Cell kind 0 selects one element name and any other kind the second. The same rule picks
		// names in WriteCellEnd, WriteCellOpen, WriteCellClose and WriteCellMarker.
		string name = (((int)cell.GetKind() != 0) ? StringTable2.Lookup(-2076262705) : StringTable2.Lookup(-2076262661));
		this.WriteRevisionStart(name, id, cell.GetAuthor(), cell.GetDate());
	}

	internal override void WriteParagraphStart(CopyableNode node, int id)
	{
		// Deleted selects one name, and every other ChangeKind, None included, selects the other.
		// The element is left open for WriteFlush.
		string name = ((node.GetSource() == ChangeKind.Deleted) ? StringTable2.Lookup(-2076262682) : StringTable2.Lookup(-2076262665));
		this.WriteRevisionStart(name, id, node.GetAuthor(), node.GetDate());
	}

	internal override void WriteFlush()
	{
		// Closes whatever element a start method left open, so each start call must be paired with
		// one WriteFlush.
		WriteEndElement();
	}

	internal override void WriteRun(FontBuilder run, int id)
	{
		string name = (run.IsTracked() ? StringTable2.Lookup(-2076262661) : StringTable2.Lookup(-2076266217));
		// In Strict mode an untracked run is not written at all; only the warning is raised.
		// Tracked runs are written in every mode.
		if (name == StringTable2.Lookup(-2076266217) && this.GetLevel() == CompatMode.Strict)
		{
			this.RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable2.Lookup(-2076420104), StringTable2.Lookup(-2076406928)));
			return;
		}
		this.WriteRevisionStart(name, id, run.GetAuthor(), run.GetDate());
		// The extra attribute is only written when the run has runs to encode.
		if (run.HasRuns())
		{
			WriteAttribute(StringTable2.Lookup(-2076266177), ValueConverter8.EncodeTextRuns(run));
		}
		WriteEndElement(name);
	}

	internal override void WriteSection(DatedNamedItem item, int id)
	{
		// Strict mode skips the whole element, with the same warning as WriteRun.
		if (this.GetLevel() == CompatMode.Strict)
		{
			this.RaiseWarning(WarningType.MinorFormattingLoss, string.Format(StringTable2.Lookup(-2076420104), StringTable2.Lookup(-2076406928)));
			return;
		}
		this.WriteRevisionStart(StringTable2.Lookup(-2076266217), id, item.GetAuthor(), item.GetDate());
		WriteAttribute(StringTable2.Lookup(-2076266177), item.Tag());
		WriteEndElement(StringTable2.Lookup(-2076266217));
	}

	internal override void WriteCellEnd(BorderDescriptor cell, int id)
	{
		string name = (((int)cell.GetKind() != 0) ? StringTable2.Lookup(-2076262705) : StringTable2.Lookup(-2076262661));
		// Closes immediately, unlike WriteCellStart, which leaves its element open.
		this.WriteMarker(name, cell, id);
	}

	internal override void WriteParagraphEnd(CopyableNode node, int id)
	{
		// Nothing is written for ChangeKind.None; Inserted picks one name and any other change
		// kind the other.
		if (node.GetSource() != ChangeKind.None)
		{
			string name = ((node.GetSource() == ChangeKind.Inserted) ? StringTable2.Lookup(-2076262665) : StringTable2.Lookup(-2076262682));
			this.WriteMarker(name, node, id);
		}
	}

	internal override void WriteCellOpen(BorderDescriptor cell, int id)
	{
		string name = (((int)cell.GetKind() != 0) ? StringTable2.Lookup(-2076266194) : StringTable2.Lookup(-2076266146));
		this.WriteMarker(name, cell, id);
	}

	internal override void WriteCellClose(BorderDescriptor cell, int id)
	{
		string name = (((int)cell.GetKind() != 0) ? StringTable2.Lookup(-2076266162) : StringTable2.Lookup(-2076266129));
		this.WriteMarker(name, cell, id);
	}

	internal override void WriteParagraphOpen(CopyableNode node, int id)
	{
		if (node.GetSource() != ChangeKind.None)
		{
			string name = ((node.GetSource() == ChangeKind.Inserted) ? StringTable2.Lookup(-2076266066) : StringTable2.Lookup(-2076266104));
			this.WriteMarker(name, node, id);
		}
	}

	internal override void WriteCellMarker(BorderDescriptor cell, int id)
	{
		string name = (((int)cell.GetKind() != 0) ? StringTable2.Lookup(-2076266046) : StringTable2.Lookup(-2076266003));
		// Markers carry only the id in practice: the author is passed empty and the MinValue date
		// suppresses the date attribute.
		this.WriteRevisionStart(name, id, string.Empty, DateTime.MinValue);
		WriteEndElement(name);
	}

	internal override void WriteParagraphMarker(CopyableNode node, int id)
	{
		if (node.GetSource() != ChangeKind.None)
		{
			string name = ((node.GetSource() == ChangeKind.Inserted) ? StringTable2.Lookup(-2076266456) : StringTable2.Lookup(-2076266488));
			this.WriteRevisionStart(name, id, string.Empty, DateTime.MinValue);
			WriteEndElement(name);
		}
	}

	internal void RaiseWarning(WarningType type, string description)
	{
		// Without a callback, warnings are dropped silently.
		if (this.warningCallback != null)
		{
			this.warningCallback.Warning(new WarningInfo(type, WarningSource.Docx, description));
		}
	}

	private void WriteMarker(string name, DocumentNode2 node, int id)
	{
		this.WriteRevisionStart(name, id, node.GetAuthor(), node.GetDate());
		WriteEndElement(name);
	}

	private void WriteRevisionStart(string name, int id, string author, DateTime date)
	{
		WriteStartElement(name);
		WriteIntAttribute(StringTable2.Lookup(-2076401022), id);
		WriteOptionalAttribute(StringTable2.Lookup(-2076400961), author);
		// DateTime.MinValue stands for no date, so the date attribute is omitted; the author goes
		// through WriteOptionalAttribute.
		if (date != DateTime.MinValue)
		{
			WriteOptionalAttribute(StringTable2.Lookup(-2076400984), NumberFormatter3.FormatDateTime(date));
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsMainDocumentPart()
	{
		// True only when the entry's content type equals one specific looked-up string.
		return entry.GetContentType() == StringTable2.Lookup(-2076418014);
	}

	internal void WriteNamedValue(string name, string value)
	{
		WriteStartElement(name);
		// Writes an element holding a single attribute with the value, then closes it immediately.
		WriteAttribute(StringTable2.Lookup(-2076318540), value);
		WriteEndElement();
	}

	internal static string FormatColor(ColorValue2 color)
	{
		// Each channel becomes a hex byte placed into the looked-up format string, in red, green,
		// blue order.
		return string.Format(StringTable2.Lookup(-2076746066), NumberFormatter3.ToHexByte(color.GetRed()), NumberFormatter3.ToHexByte(color.GetGreen()), NumberFormatter3.ToHexByte(color.GetBlue()));
	}

	internal ArchiveEntry GetDocument()
	{
		return this.entry;
	}

	internal IList<string> GetMessages()
	{
		// Created on first request, so every caller receives the same list instance.
		if (this.messages == null)
		{
			this.messages = new List<string>();
		}
		return this.messages;
	}

	/// <summary>
	/// Returns whatever the last SetLastValue call stored; it is null until then.
	/// </summary>
	internal string GetLastValue()
	{
		return this.lastValue;
	}

	internal void SetLastValue(string value)
	{
		this.lastValue = value;
	}

	internal CompatMode GetLevel()
	{
		return this.compatMode;
	}

	private bool HasExtensions()
	{
		// True for every mode except Ecma376, so Strict also gets the extension namespaces.
		return this.compatMode != CompatMode.Ecma376;
	}

	private bool IsStrict()
	{
		return this.compatMode == CompatMode.Strict;
	}

	private List<string> messages;

	private string lastValue;

	private readonly ArchiveEntry entry;

	private readonly NamespaceRegistry namespaces;

	private readonly IWarningCallback warningCallback;

	private readonly CompatMode compatMode;

	private readonly CompatVersion compatVersion;
}
