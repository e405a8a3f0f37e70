/*
 * Writes the style, list, page layout and master page data of the document held by the OdtWriter
 * into one content entry, which the constructor opens. Export runs in a fixed order: font table,
 * styles, page layouts, then master pages, with odtWriter's save mode switched for each of the
 * last three passes. Header and footer lookups go through a per-type cache that is cleared before
 * each pass over the sections, so a section without content of its own reuses the last non-empty
 * one seen earlier in document order. Output is bracketed by brdo/brdp pairs with the same name.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Settings;

/// <summary>
/// Converts a Word document to an OpenDocument Text and saves it to a stream.
/// </summary>
internal sealed partial class OdtDocumentWriter
{
	/// <summary>
	/// Receives all output. It is obtained from odtWriter.BeginContentEntry in the constructor and
	/// finished by brdm at the end of Export.
	/// </summary>
	private readonly MarkupWriter writer;
	[ZenbeMex.XAttr.xzi]
	private readonly OdtWriter odtWriter;
	private readonly PageWriter pageWriter;
	private readonly RevisionExporter revisionExporter;
	private readonly ShapeImageEmbedder imageEmbedder;
	private readonly AttributeEncoder attributeEncoder;
	private readonly FontTableWriter2 fontTableWriter;
	private readonly ParagraphPropertyWriter paragraphPropertyWriter;
	/// <summary>
	/// Holds the last header or footer with child nodes for each HeaderFooterType, indexed by the
	/// enum's integer value. GetHeaderFooter fills it and ClearHeaderFooters empties it.
	/// </summary>
	private readonly HeaderFooter[] headerFooters;

	/// <summary>
	/// CheckEnumCount is given HeaderFooterType and 6, and its result sizes headerFooters, which is
	/// indexed by casting a HeaderFooterType to int.
	/// </summary>
	private static readonly int HeaderFooterTypeCount = EnumHelper2.CheckEnumCount(typeof(HeaderFooterType), 6);

	/// <summary>
	/// 	<para>Initializes a new instance of this class.</para>
	/// </summary>
	internal OdtDocumentWriter(OdtWriter odtWriter, PageWriter pageWriter, RevisionExporter revisionExporter, ShapeImageEmbedder imageEmbedder, AttributeEncoder attributeEncoder)
	{
		this.odtWriter = odtWriter;
		this.pageWriter = pageWriter;
		this.revisionExporter = revisionExporter;
		this.imageEmbedder = imageEmbedder;
		this.attributeEncoder = attributeEncoder;
		// The entry has to be open before Export runs, because every later write goes to this
		// writer.
		writer = odtWriter.BeginContentEntry(StringTable.cgza(1247755667));
		headerFooters = new HeaderFooter[HeaderFooterTypeCount];
		fontTableWriter = new FontTableWriter2(this.odtWriter);
		paragraphPropertyWriter = new ParagraphPropertyWriter(this.odtWriter);
	}

	/// <summary>
	/// WriteStyles runs PrepareHeaderFooters first, while page layouts and master pages each clear
	/// the header/footer cache themselves. brdm is called only after all passes.
	/// </summary>
	internal void Export()
	{
		writer.ensc(odtWriter);
		fontTableWriter.WriteFontTable();
		WriteStyles();
		WritePageLayouts();
		WriteMasterPages();
		writer.brdm();
	}

	private void WriteStyles()
	{
		// Visits every section's headers and footers under save mode 5 before any style output, so
		// that pass through odtWriter comes ahead of the styles, which are written under mode 2.
		PrepareHeaderFooters();
		odtWriter.SetSaveMode((ExportMode)2);
		writer.brdo(StringTable.cgza(1247343063));
		WriteArrowDescriptors();
		WriteDashSettings();
		WriteArrowSettings();
		WriteDefaultStyles();
		WriteNamedStyles();
		WriteListStyles();
		WriteNoteConfigurations();
		WriteChapterNumberingSettings();
		writer.brdp(StringTable.cgza(1247343063));
	}

	private void PrepareHeaderFooters()
	{
		odtWriter.SetSaveMode((ExportMode)5);
		ClearHeaderFooters();
		for (Section section = (Section)odtWriter.GetDocument().FirstChild; section != null; section = (Section)section.NextSibling)
		{
			WriteHeaderFooters(section);
		}
	}

	private void WriteChapterNumberingSettings()
	{
		PageSetup2 pageSetup = odtWriter.GetDocument().FirstSection.fimt();
		object level = pageSetup.eekw(2120);
		// Nothing is written when the setting under key 2120 is missing or zero; a non-zero value
		// is written below as an integer attribute.
		if (level == null || (int)level == 0)
		{
			return;
		}

		object separator = pageSetup.eekw(2180);
		object style = pageSetup.eekw(2110);

		writer.brdo(StringTable.cgza(1247322410));
		writer.eycp(StringTable.cgza(1247324401), StringTable.cgza(1247031850));
		writer.eyco(StringTable.cgza(1247322371), (int)level);
		writer.eycp(StringTable.cgza(1247322358), odtWriter.FormatTwips(pageSetup.GetNoteCount()));
		// The extra attribute is written when key 2180 or key 2110 has a value, even if the other
		// one is null.
		if (separator != null || style != null)
		{
			writer.eycp(StringTable.cgza(1247322340), StringTable.cgza(1247031850));
		}
		writer.brdp(StringTable.cgza(1247322410));
	}

	private void WriteDashSettings()
	{
		// Each entry of GetNamedStyles is cast to DashSettings, with eyoh giving the count and
		// eyog the entry. Each entry produces one bracketed block, and three of its values pass
		// through WriteDashLength.
		for (int i = 0; i < odtWriter.GetNamedStyles().eyoh(); i++)
		{
			DashSettings dash = (DashSettings)odtWriter.GetNamedStyles().eyog(i);
			writer.brdo(StringTable.cgza(1247327708));
			writer.eycp(StringTable.cgza(1247322305), dash.dvuv());
			writer.eycp(StringTable.cgza(1247322289), dash.dvuw());
			writer.eycp(StringTable.cgza(1247322265), dash.bjku());
			writer.eycp(StringTable.cgza(1247322248), dash.bjkv());
			WriteDashLength(StringTable.cgza(1247322239), dash.bjkw());
			writer.eycp(StringTable.cgza(1247322215), dash.bjkx());
			WriteDashLength(StringTable.cgza(1247322198), dash.bjky());
			WriteDashLength(StringTable.cgza(1247322174), dash.bjkz());
			writer.brdp(StringTable.cgza(1247327708));
		}
	}

	private void WriteDashLength(string name, string value)
	{
		// A value is rewritten only under the strict 1.1 schema option, when dwlf accepts it and
		// it ends with the checked suffix. Any other value is written unchanged.
		if (odtWriter.GetSaveOptions().IsStrictSchema11 && StringHelper.dwlf(value) && value.EndsWith(StringTable.cgza(1247031633), StringComparison.Ordinal))
		{
			// Removes the suffix, parses the rest and divides by 10000. For example, 25000
			// followed by the suffix gives 2.5, which is formatted invariantly and placed into the
			// format string.
			writer.eycp(name, string.Format(StringTable.cgza(1247322146), FormatHelper.FormatDoubleInvariant(FormatHelper.ParseDoubleOrZero(value.Replace(StringTable.cgza(1247031633), string.Empty)) / 10000d)));
			return;
		}
		writer.eycp(name, value);
	}

	private void WriteArrowSettings()
	{
		// Each entry of GetMasterStyles is cast to ArrowSettings and written in one eycm call with
		// eleven name/value pairs.
		for (int i = 0; i < odtWriter.GetMasterStyles().eyoh(); i++)
		{
			ArrowSettings settings = (ArrowSettings)odtWriter.GetMasterStyles().eyog(i);
			writer.eycm(StringTable.cgza(1247342787), new object[]
			{
				StringTable.cgza(1247322305), settings.dvuv(),
				StringTable.cgza(1247322289), settings.dvuw(),
				StringTable.cgza(1247322265), settings.epdr(),
				StringTable.cgza(1247322142), settings.epds(),
				StringTable.cgza(1247322120), settings.epdt(),
				StringTable.cgza(1247324154), settings.epdu(),
				StringTable.cgza(1247324137), settings.epdv(),
				StringTable.cgza(1247324127), settings.epdw(),
				StringTable.cgza(1247324096), settings.epdx(),
				StringTable.cgza(1247324075), settings.epdy(),
				StringTable.cgza(1247324048), settings.epdz()
			});
		}
	}

	private void WriteArrowDescriptors()
	{
		// Each entry of GetAutoStyles is cast to ArrowDescriptor and becomes one eycm call with
		// four name/value pairs. WriteStyles writes these before the dash and arrow settings.
		for (int i = 0; i < odtWriter.GetAutoStyles().eyoh(); i++)
		{
			ArrowDescriptor descriptor = (ArrowDescriptor)odtWriter.GetAutoStyles().eyog(i);
			writer.eycm(StringTable.cgza(1247324031), new object[]
			{
				StringTable.cgza(1247322305), descriptor.dvuv(),
				StringTable.cgza(1247322289), descriptor.dvuw(),
				StringTable.cgza(1247329837), descriptor.ccxp(),
				StringTable.cgza(1247324013), descriptor.ccxq()
			});
		}
	}

	private void WriteNoteConfigurations()
	{
		// The footnote configuration comes before the endnote one. The flag selects the options,
		// the class value and the reference and text style identifiers.
		WriteNoteConfiguration(false);
		WriteNoteConfiguration(true);
	}

	private void WriteNoteConfiguration(bool isEndnote)
	{
		Document document = odtWriter.GetDocument();
		NoteOptions options = isEndnote ? document.EndnoteOptions : document.FootnoteOptions;
		writer.brdo(StringTable.cgza(1247344501));
		writer.eycp(StringTable.cgza(1247328067), isEndnote ? StringTable.cgza(1247652317) : StringTable.cgza(1247652332));
		writer.eycp(StringTable.cgza(1247326297), ElementFactory.dazt(options.NumberStyle));
		// The start number is written zero-based and only when it is positive: StartNumber 1 is
		// written as "0" and 5 as "4", while 0 or less writes no attribute.
		if (options.StartNumber > 0)
		{
			writer.eycp(StringTable.cgza(1247323993), (options.StartNumber - 1).ToString());
		}
		writer.eycp(StringTable.cgza(1247323970), DocumentCodeTables.JurToCode(options.ezag()));
		writer.eycp(StringTable.cgza(1247323948), DocumentCodeTables.FootnoteRuleToCode(options.RestartRule));
		WriteStyleNameAttribute(StringTable.cgza(1247323918), isEndnote ? StyleIdentifier.EndnoteReference : StyleIdentifier.FootnoteReference);
		WriteStyleNameAttribute(StringTable.cgza(1247323887), isEndnote ? StyleIdentifier.EndnoteText : StyleIdentifier.FootnoteText);
		writer.brdp(StringTable.cgza(1247344501));
	}

	private void WriteStyleNameAttribute(string name, StyleIdentifier styleIdentifier)
	{
		StyleCollection styles = odtWriter.GetDocument().Styles;
		// The attribute is written only when styles.fixk returns true for the identifier;
		// otherwise it is left out.
		if (styles.fixk(styleIdentifier))
		{
			writer.eycp(name, DocumentCodeTables.StyleToIdentifier(styles[styleIdentifier]));
		}
	}

	/// <summary>
	/// Writes the list styles.
	/// </summary>
	private void WriteListStyles()
	{
		// Each list first gets its level styles through pageWriter and then its own bracketed
		// element holding per-level attributes.
		foreach (ZenbeMex.Lists.List list in odtWriter.GetDocument().Lists)
		{
			WriteListStyles(list);
			WriteListElement(list);
		}
	}

	private void WriteListStyles(ZenbeMex.Lists.List list)
	{
		// Multi-level lists have 9 levels (indexes 0 to 8), and single-level lists have only level
		// 0.
		Int32 num = list.IsMultiLevel ? 9 : 1;
		for (Int32 i = 0; i < num; i++)
		{
			ListLevel listLevel = list.fgjy(i);
			// A level goes to pageWriter only when fgnw().bedi() is positive and fgnq() is false.
			// Its name combines the list id and the level index, using the same format as the
			// attribute in WriteNormalListElementAndNumberProperties.
			if (listLevel.fgnw().bedi() > 0 && !listLevel.fgnq())
			{
				this.pageWriter.WriteListLevel(listLevel, list, string.Format(StringTable.cgza(1247323843), list.ListId, i));
			}
		}
	}

	private void WriteListElement(ZenbeMex.Lists.List list)
	{
		writer.brdo(StringTable.cgza(1247323829));
		writer.ense(string.Format(StringTable.cgza(1247325842), list.ListId));
		WriteListAttributes(list);
		writer.brdp(StringTable.cgza(1247323829));
	}

	/// <summary>
	/// Writes the attributes of a list in Open Document Text.
	/// </summary>
	private void WriteListAttributes(ZenbeMex.Lists.List list)
	{
		Int32 num = list.IsMultiLevel ? 9 : 1;
		for (Int32 i = 0; i < num; i++)
		{
			WriteListLevelAttributes(list.fgjy(i), list.ListId, i);
		}
	}

	private void WriteListLevelAttributes(ListLevel listLevel, Int32 listId, Int32 listLevelIndex)
	{
		// The helper opens an element with brdo and returns that element's name, which brdp at the
		// end closes. Every branch of the helper therefore has to return the name it opened.
		string elementName = WriteListElementAndNumberProperties(listLevel, listId, listLevelIndex);
		writer.eyco(StringTable.cgza(1247323807), listLevelIndex + 1);
		if (HasLabelAlignment(listLevel))
		{
			WriteListLevelLabelAlignment(listLevel);
		}
		// When ebsh accepts fgnw() with no item store, ebsg(false) is called before the element
		// closes.
		if (this.attributeEncoder.ebsh((IItemStore)null, listLevel.fgnw()))
		{
			this.attributeEncoder.ebsg(false);
		}
		writer.brdp(elementName);
	}

	private string WriteListElementAndNumberProperties(ListLevel listLevel, Int32 listId, Int32 listLevelIndex)
	{
		if (!listLevel.fgnq())
		{
			return this.WriteNormalListElementAndNumberProperties(listLevel, listId, listLevelIndex);
		}
		return WritePictureListElementAndNumberProperties(listLevel);
	}

	private string WriteNormalListElementAndNumberProperties(ListLevel listLevel, Int32 listId, Int32 listLevelIndex)
	{
		string text = listLevel.NumberFormat;
		string elementNameForNumberStyle = this.WriteNumberStyleElementName(listLevel, listLevelIndex, text);
		this.writer.eycp(StringTable.cgza(1247327066), string.Format(StringTable.cgza(1247323843), listId, listLevelIndex));
		this.writer.eycp(StringTable.cgza(1247323790), DocumentCodeTables.SubstringAfterChar(text, listLevelIndex));
		this.writer.eycp(StringTable.cgza(1247323767), DocumentCodeTables.ExtractNumberPrefix(listLevel, listLevelIndex));
		return elementNameForNumberStyle;
	}

	private string WriteNumberStyleElementName(ListLevel listLevel, Int32 listLevelIndex, string numberFormat)
	{
		// Bullet levels get an element holding one character, and every other NumberStyle gets a
		// numbering element with its style code.
		if (listLevel.NumberStyle != NumberStyle.Bullet)
		{
			return this.WriteNumberStyleForRichText(listLevel, listLevelIndex, numberFormat);
		}
		return this.WriteNumberStyleForBullet(listLevel);
	}

	private string WriteNumberStyleForRichText(ListLevel listLevel, Int32 listLevelIndex, string numberFormat)
	{
		this.writer.brdo(StringTable.cgza(1247323736));
		this.writer.brdp(StringTable.cgza(1247326297), ElementFactory.dazt(listLevel.NumberStyle));
		this.writer.eycp(StringTable.cgza(1247323709), DocumentCodeTables.CountMissingChars(numberFormat, listLevelIndex));
		// A StartAt of 1 or less writes no attribute, and a StartAt of 3 writes "3" unchanged.
		// Note start numbers, by contrast, are shifted down by one.
		if (listLevel.StartAt > 1)
		{
			this.writer.eycp(StringTable.cgza(1247323993), listLevel.StartAt.ToString());
		}
		return StringTable.cgza(1247323736);
	}

	private string WriteNumberStyleForBullet(ListLevel listLevel)
	{
		this.writer.brdo(StringTable.cgza(1247346680));
		this.writer.eycp(StringTable.cgza(1247323675), this.GetBulletCharacter(listLevel));
		return StringTable.cgza(1247346680);
	}

	private string WritePictureListElementAndNumberProperties(ListLevel listLevel)
	{
		this.writer.brdo(StringTable.cgza(1247346653));
		this.imageEmbedder.EmbedShapeImage(StringTable.cgza(1247346653), listLevel.fgnu());
		return StringTable.cgza(1247346653);
	}

	private string GetBulletCharacter(ListLevel listLevel)
	{
		string text = this.writer.brdu(listLevel.NumberFormat);
		// When the brdu result fails dwlf, a fixed fallback string is used. Otherwise only its
		// first character is kept, so a two-character result yields one character.
		if (!StringHelper.dwlf(text))
		{
			return StringTable.cgza(1247032340);
		}
		return text.Substring(0, 1);
	}

	private static bool HasLabelAlignment(ListLevel listLevel)
	{
		// Returns true when either position fails adyp, when the alignment is not Left, or when
		// fgnq() is true. A left-aligned level whose two positions both pass adyp and whose fgnq()
		// is false writes no label-alignment block.
		return !MathUtil.adyp(listLevel.TextPosition)
			|| !MathUtil.adyp(listLevel.NumberPosition)
			|| listLevel.Alignment != ListLevelAlignment.Left
			|| listLevel.fgnq();
	}

	private void WriteListLevelLabelAlignment(ListLevel listLevel)
	{
		this.writer.brdo(StringTable.cgza(1247345345));
		// The distance between number and text: a TextPosition of 36 and a NumberPosition of 18
		// give 18, formatted as a dimension.
		string value = this.odtWriter.FormatDimension(listLevel.TextPosition - listLevel.NumberPosition);
		// Right-aligned levels write TextPosition and the distance under two attributes. Other
		// alignments write NumberPosition under a third attribute and put the distance under the
		// attribute that Right uses for TextPosition.
		if (listLevel.Alignment == ListLevelAlignment.Right)
		{
			this.writer.eycp(StringTable.cgza(1247323660), this.odtWriter.FormatDimension(listLevel.TextPosition));
			this.writer.eycp(StringTable.cgza(1247323625), value);
		}
		else
		{
			this.writer.eycp(StringTable.cgza(1247323595), this.odtWriter.FormatDimension(listLevel.NumberPosition));
			this.writer.eycp(StringTable.cgza(1247323660), value);
		}
		this.writer.eycp(StringTable.cgza(1247345319), DocumentCodeTables.ListLevelAlignmentToCode(listLevel.Alignment));
		this.WriteListLevelProperties(listLevel);
		// IsTrailingNothing is true for both Tab and Nothing, and either one adds the nested block
		// with the trailing character code and two twips values from fgnv().
		if (IsTrailingNothing(listLevel))
		{
			this.writer.eycp(StringTable.cgza(1247323571), StringTable.cgza(1247323533));
			this.writer.brdo(StringTable.cgza(1247345177));
			this.writer.eycp(StringTable.cgza(1247323511), DocumentCodeTables.ListTrailingCharacterToCode(listLevel.TrailingCharacter));
			this.writer.eycp(StringTable.cgza(1247323474), this.odtWriter.FormatTwips(listLevel.fgnv().cghu()));
			this.writer.eycp(StringTable.cgza(1247345138), this.odtWriter.FormatTwips(listLevel.fgnv().cghw()));
			this.writer.brdp(StringTable.cgza(1247345177));
		}
		this.writer.brdp(StringTable.cgza(1247345345));
	}

	internal static bool IsTrailingNothing(ListLevel listLevel)
	{
		ListTrailingCharacter trailingCharacter = listLevel.TrailingCharacter;
		if (trailingCharacter == ListTrailingCharacter.Tab || trailingCharacter == ListTrailingCharacter.Nothing)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Outputs the label width and height if this list uses picture bullets.
	/// </summary>
	private void WriteListLevelProperties(ListLevel listLevel)
	{
		// Only levels where fgnq() is true write a size; all other levels return before any
		// attribute.
		if (!listLevel.fgnq())
		{
			return;
		}
		double single = UnitConverter4.dosg(listLevel.fgnw().dhda());
		SizeF sizeInPoints = listLevel.fgnu().SizeInPoints;
		double height = sizeInPoints.Height;
		sizeInPoints = listLevel.fgnu().SizeInPoints;
		double width = sizeInPoints.Width;
		// Shrinks the picture to the limit from fgnw().dhda() while keeping its aspect ratio. A 20
		// by 10 point image with a limit of 5 becomes 10 by 5, and an image no taller than the
		// limit keeps its size.
		if (single < height)
		{
			width *= single / height;
			height = single;
		}

		this.writer.eycp(StringTable.cgza(1247323461), this.odtWriter.FormatDimension(width));
		this.writer.eycp(StringTable.cgza(1247323446), this.odtWriter.FormatDimension(height));
	}

	private void WriteDefaultStyles()
	{
		WriteDefaultParagraphStyle();
		WriteDefaultTableStyles();
	}

	private void WriteDefaultParagraphStyle()
	{
		StyleCollection styles = odtWriter.GetDocument().Styles;
		Style normal = styles[StyleIdentifier.Normal];
		this.pageWriter.WriteTextNode(StringTable.cgza(1247021708));
		// The Normal style supplies the paragraph properties, with styles.fiww() as the border
		// target, and the attributeEncoder output, with styles.fiwv(). The block is closed by the
		// same brdp string that the default table styles use.
		this.paragraphPropertyWriter.WriteParagraphCore((IRevisionAccessor2)normal, (BorderStyleTarget)styles.fiww(), true);
		this.attributeEncoder.ebsg((IItemStore)normal, styles.fiwv(), true);
		this.writer.brdp(StringTable.cgza(1247331312));
	}

	private void WriteDefaultTableStyles()
	{
		// Three blocks follow. Each is opened by WriteTextNode, holds one eycm call with one
		// name/value pair, and is closed by brdp with the shared string.
		this.pageWriter.WriteTextNode(StringTable.cgza(1247037764));
		this.writer.eycm(StringTable.cgza(1247336797), new object[] { StringTable.cgza(1247323430), StringTable.cgza(1247323405) });
		this.writer.brdp(StringTable.cgza(1247331312));
		this.pageWriter.WriteTextNode(StringTable.cgza(1247610059));
		this.writer.eycm(StringTable.cgza(1247338364), new object[] { StringTable.cgza(1247323388), true });
		this.writer.brdp(StringTable.cgza(1247331312));
		this.pageWriter.WriteTextNode(StringTable.cgza(1247610108));
		this.writer.eycm(StringTable.cgza(1247336698), new object[] { StringTable.cgza(1247323351), true });
		this.writer.brdp(StringTable.cgza(1247331312));
	}

	private void WriteNamedStyles()
	{
		StyleCollection styles = this.odtWriter.GetDocument().Styles;
		for (int i = 0; i < styles.Count; i = i + 1)
		{
			Style style = styles[i];
			// A style is written only when CharacterScripts.awec returns true for it, given the
			// warning callback and WarningSource.Odt.
			if (CharacterScripts.awec(style, this.odtWriter.GetWarningCallback(), WarningSource.Odt))
			{
				this.pageWriter.WriteStyle(style);
			}
		}

		this.WriteStyleElement(styles, StyleIdentifier.FootnoteReference, this.odtWriter.GetIsFirstParagraph());
		this.WriteStyleElement(styles, StyleIdentifier.EndnoteReference, this.odtWriter.GetIsBodyStart());
	}

	private void WriteStyleElement(StyleCollection styles, StyleIdentifier styleIdentifier, bool isUsed)
	{
		// Writes the style when fixk returns false for the identifier and isUsed is true.
		if (!styles.fixk(styleIdentifier) & isUsed)
		{
			this.pageWriter.WriteStyle(styles[styleIdentifier]);
		}
	}

	private void WritePageLayouts()
	{
		// Switches to save mode 3, resets the counters and clears the header/footer cache so that
		// the layouts start from a fresh state. The counters are reset again after the block.
		odtWriter.SetSaveMode((ExportMode)3);
		odtWriter.ResetCounters();
		ClearHeaderFooters();
		Section firstSection = (Section)odtWriter.GetDocument().FirstChild;

		writer.brdo(StringTable.cgza(1247342633));
		this.revisionExporter.ProcessDeletions();
		for (Section section = firstSection; section != null; section = (Section)section.NextSibling)
		{
			// Only sections for which StartsNewPage returns true get a layout. Their header/footer
			// visit also fills the cache that later sections may fall back to.
			if (OdtWriter.StartsNewPage(section))
			{
				WritePageLayout(section);
				WriteHeaderFooters(section);
			}
		}
		writer.brdp(StringTable.cgza(1247342633));
		odtWriter.ResetCounters();
	}

	private void WriteHeaderFooters(Section section)
	{
		// When a section uses a different first page, its first-page headers and footers are
		// visited before the primary ones.
		if (section.PageSetup.DifferentFirstPageHeaderFooter)
		{
			WriteHeaderFooters(section, true);
		}
		WriteHeaderFooters(section, false);
	}

	private void WritePageLayout(Section section)
	{
		writer.brdo(StringTable.cgza(1247341183));
		writer.eycp(StringTable.cgza(1247329176), GetPageLayoutName(section));
		WritePageLayoutProperties(section);
		// GetHeaderFooter may return a cached header from an earlier section. A section without a
		// primary header of its own therefore still gets a header style if an earlier section had
		// one.
		if (GetHeaderFooter(section, HeaderFooterType.HeaderPrimary) != null)
		{
			WriteHeaderFooterStyle(section, true);
		}
		if (GetHeaderFooter(section, HeaderFooterType.FooterPrimary) != null)
		{
			WriteHeaderFooterStyle(section, false);
		}
		writer.brdp(StringTable.cgza(1247341183));
	}

	private void WriteMasterPage(Section section, string masterPageName)
	{
		// Sections that do not start a new page produce no master page.
		if (!OdtWriter.StartsNewPage(section))
		{
			return;
		}
		odtWriter.SetSaveMode((ExportMode)4);
		bool differentFirstPageHeaderFooter = section.PageSetup.DifferentFirstPageHeaderFooter;

		// A null name falls back to PageWriter.GetSectionName. The follow-on name uses the
		// zero-based section index, so the first section gives 0.
		string styleName = (masterPageName == null) ? PageWriter.GetSectionName(odtWriter, section) : masterPageName;
		string firstPageStyleName = string.Format(StringTable.cgza(1247323316), odtWriter.GetDocument().Sections.IndexOf(section));
		// With a different first page, two elements are written. The first carries the first-page
		// headers and footers and names the follow-on style as next; the second carries the
		// primary ones and has no next style.
		if (differentFirstPageHeaderFooter)
		{
			WriteMasterPageElement(section, styleName, firstPageStyleName, true);
			WriteMasterPageElement(section, firstPageStyleName, null, false);
			return;
		}
		WriteMasterPageElement(section, styleName, null, false);
	}

	private void WriteMasterPageElement(Section section, string styleName, string nextStyleName, bool isFirstPage)
	{
		writer.brdo(StringTable.cgza(1247346269));
		writer.ense(styleName);
		writer.eycp(StringTable.cgza(1247323292), GetPageLayoutName(section));
		writer.eycp(StringTable.cgza(1247323263), nextStyleName);
		// The fixed name that WriteMasterPages uses for its extra master page skips the header and
		// footer output.
		if (styleName != StringTable.cgza(1246948505))
		{
			WriteHeaderFooters(section, isFirstPage);
		}
		writer.brdp(StringTable.cgza(1247346269));
	}

	private void WriteHeaderFooterStyle(Section section, bool isHeader)
	{
		string elementName = isHeader ? StringTable.cgza(1247323202) : StringTable.cgza(1247323227);
		PageSetup2 pageSetup = section.fimt();
		writer.brdo(elementName);
		writer.brdo(StringTable.cgza(1247740993));
		// Header blocks use the left margin minus the header text width, and footer blocks use the
		// right margin minus the footer text width, both in twips before FormatTwips.
		int height = isHeader
			? pageSetup.GetLeftMarginTwips() - pageSetup.GetHeaderTextWidth()
			: pageSetup.GetRightMarginTwips() - pageSetup.GetFooterTextWidth();
		writer.eycp(StringTable.cgza(1247325881), odtWriter.FormatTwips(height));
		writer.eycp(StringTable.cgza(1247323177), StringTable.cgza(1247031850));
		writer.brdp(StringTable.cgza(1247740993));
		writer.brdp(elementName);
	}

	private void WriteMasterPages()
	{
		Document document = odtWriter.GetDocument();
		ClearHeaderFooters();
		writer.brdo(StringTable.cgza(1247323157));
		for (Section section = (Section)document.FirstChild; section != null; section = (Section)section.NextSibling)
		{
			WriteMasterPage(section);
		}
		// When GetIsBodyStart is true, one extra master page is written for the last section under
		// a fixed name.
		if (odtWriter.GetIsBodyStart())
		{
			WriteMasterPage(document.LastSection, StringTable.cgza(1246948505));
		}
		writer.brdp(StringTable.cgza(1247323157));
	}

	private void WriteMasterPage(Section section)
	{
		WriteMasterPage(section, null);
	}

	private void WriteHeaderFooters(Section section, bool isFirstPage)
	{
		this.WriteHeaderFooter(section, isFirstPage ? HeaderFooterType.HeaderFirst : HeaderFooterType.HeaderPrimary);
		this.WriteHeaderFooter(section, isFirstPage ? HeaderFooterType.FooterFirst : HeaderFooterType.FooterPrimary);
		if (section.PageSetup.OddAndEvenPagesHeaderFooter)
		{
			this.WriteHeaderFooter(section, HeaderFooterType.HeaderEven);
			this.WriteHeaderFooter(section, HeaderFooterType.FooterEven);
		}
	}

	private void WriteHeaderFooter(Section section, HeaderFooterType headerFooterType)
	{
		HeaderFooter headerFooter = this.GetHeaderFooter(section, headerFooterType);
		if (headerFooter != null)
		{
			headerFooter.Accept(this.odtWriter);
		}
	}

	/// <summary>
	/// Returns the specific header/footer if possible or the default one if not.
	/// </summary>
	private HeaderFooter GetHeaderFooter(Section section, HeaderFooterType headerFooterType)
	{
		// A header or footer with child nodes is cached under its own type and returned. An empty
		// or missing one falls back to whatever the cache holds for the requested type, which may
		// be null.
		HeaderFooter headerFooter = section.HeadersFooters[headerFooterType];
		if (headerFooter != null && headerFooter.HasChildNodes)
		{
			this.headerFooters[(int)headerFooter.HeaderFooterType] = headerFooter;
			return headerFooter;
		}
		else
		{
			return this.headerFooters[(int)headerFooterType];
		}
	}

	private void ClearHeaderFooters()
	{
		// Sets every cache slot to null. This runs before each pass over the sections, so
		// fallbacks never carry from one pass into the next.
		Array.Clear(headerFooters, 0, headerFooters.Length);
	}

	private string GetPageLayoutName(Section section)
	{
		// Layout names are one-based, so the first section (index 0) gives 1. Master pages refer
		// to the same name.
		return string.Format(StringTable.cgza(1247321074), this.odtWriter.GetDocument().Sections.IndexOf(section) + 1);
	}

	private void WritePageLayoutProperties(Section section)
	{
		Document document = this.odtWriter.GetDocument();
		SectionColumnsWriter columnsWriter = new SectionColumnsWriter(this.odtWriter);
		ColumnInfo2 columns = columnsWriter.ParseColumnSettings((PropertyCollection)section.fimt());
		this.writer.brdo(StringTable.cgza(1247343930));
		this.WritePageLayoutAttributes(section);
		// Columns are written only when the parsed count is positive, the document has exactly one
		// section and NoColumnBalance is off.
		if (ShouldWriteColumns(columns, section))
		{
			columnsWriter.WriteColumns();
		}
		if (document.BackgroundShape != null && document.ViewOptions.DisplayBackgroundShape)
		{
			this.imageEmbedder.EmbedShapeImage(StringTable.cgza(1247343903), document.BackgroundShape);
		}
		this.writer.brdp(StringTable.cgza(1247343930));
	}

	private static bool ShouldWriteColumns(ColumnInfo2 columns, Section section)
	{
		Document document = section.fhfu();
		return columns.dnbo > 0 && document.Sections.Count == 1 && !document.fdfb().cwkz.NoColumnBalance;
	}

	private void WritePageLayoutAttributes(Section section)
	{
		Document document = odtWriter.GetDocument();
		ViewOptions viewOptions = document.ViewOptions;
		Color pageColor = document.PageColor;

		TextDirectionWriter directionWriter = CreateTextDirectionWriter(section);
		writer.eycp(StringTable.cgza(1247321070), directionWriter.avqy);
		writer.eycp(StringTable.cgza(1247321032), directionWriter.avqw);
		writer.eycp(StringTable.cgza(1247321020), directionWriter.avqx);
		writer.eycp(StringTable.cgza(1247341273), directionWriter.akvd());
		writer.eycp(StringTable.cgza(1247326297), directionWriter.avqz);
		if (ShouldWritePageColor(pageColor, viewOptions))
		{
			// The page color is written from its ARGB value only when it is set and either
			// background shapes are displayed or the view type is Web.
			writer.eycp(StringTable.cgza(1247329142), WordValueConverter.FormatColorValue(new ColorValue(pageColor.ToArgb())));
		}

		directionWriter.avrg();
	}

	private static bool ShouldWritePageColor(Color pageColor, ViewOptions viewOptions)
	{
		if (pageColor.IsEmpty)
		{
			return false;
		}

		return (viewOptions.DisplayBackgroundShape || viewOptions.ViewType == ViewType.Web);
	}

	private static void ApplyTextOrientation(object value, TextDirectionWriter directionWriter)
	{
		ShadingOptions textOrientation = (ShadingOptions)value;
		if (textOrientation == ShadingOptions.Vertical)
		{
			directionWriter.akuv(StringTable.cgza(1247608939));
		}
		if (textOrientation == ShadingOptions.RlTb)
		{
			directionWriter.akuv(StringTable.cgza(1247738540));
		}
	}
}
