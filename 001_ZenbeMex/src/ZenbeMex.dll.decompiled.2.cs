/*
 * Serializes a keyed collection of document extension entries to XML and reads paragraph children
 * into a document model. For each entry, WriteItemsInScope matches the entry's name to a
 * specialized writer and falls back to writing the entry's stored markup. Many of those writers
 * wrap their content in an extension element carrying the entry name, opened by
 * WriteExtensionStart and closed by WriteExtensionEnd, so the two calls must stay paired.
 * ParagraphFieldProcessor2 loops over a paragraph's child tokens, routes each recognized one to a
 * command router, editable-range builder, run builder or nested-block handler, and skips the rest.
 * ItemDescriptor stores a text, count and flag given once to its constructor.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Data;
using global::System.Diagnostics;
using global::System.IO;
using global::System.Reflection;
using global::System.Runtime.InteropServices;
using global::System.Text;
using global::Microsoft.Win32;
using global::ZenbeMex;
using global::ZenbeMex.Drawing;
using global::ZenbeMex.Drawing.Charts;
using global::ZenbeMex.Fields;
using global::ZenbeMex.Saving;
using global::ZenbeMex.Tables;
using global::System.Threading;
using global::Microsoft.Win32.SafeHandles;
using global::System.Diagnostics.CodeAnalysis;
using global::ZenbeMex.Layout;
using global::ZenbeMex.Markup;
using global::ZenbeMex.Math;
using global::Aspose;
using global::System.Drawing;
using global::System.Drawing.Design;
using global::System.Drawing.Imaging;
using global::System.Drawing.Printing;
using global::System.Drawing.Text;
using global::System.Security.Cryptography;
using global::System.Security.Cryptography.X509Certificates;
using global::System.Globalization;
using global::System.Resources;
using global::System.Web.UI;
using global::System.Runtime.CompilerServices;
using global::System.Xml;
using global::System.Xml.Schema;
using global::System.Xml.XPath;
using global::System.Xml.Serialization;

/// <summary>
/// Stateless writer; every method fetches the shared ElementWriter4 from writer.GetSettings(), so
/// all output goes into one XML stream in call order.
/// </summary>
internal static class DrawingWriter
{
	/// <summary>
	/// Uses a fixed prefix from the string table and no namespace URI.
	/// </summary>
	internal static void WriteItems(StringKeyedDictionary<DocumentEntry> items, AttributeWriter2 writer)
	{
		WriteItemsNamed(StringTable.cgza(1247024265), items, writer);
	}

	internal static void WriteItemsNamed(string prefix, StringKeyedDictionary<DocumentEntry> items, AttributeWriter2 writer)
	{
		WriteItemsInScope(prefix, null, items, writer);
	}

	/// <summary>
	/// Returns before opening anything when items is null or empty, so an empty collection leaves
	/// no list element at all.
	/// </summary>
	internal static void WriteItemsInScope(string prefix, string namespaceUri, StringKeyedDictionary<DocumentEntry> items, AttributeWriter2 writer)
	{
		if (items == null || items.Count == 0)
		{
			return;
		}
		string uri;
		string listElement = prefix + StringTable.cgza(1247032332) + StringTable.cgza(1247603485);
		ElementWriter4 xml = writer.GetSettings();
		xml.brdo(listElement);
		// The prefix's namespace declaration is added to the list element only when
		// StringHelper.dwlf accepts namespaceUri; WriteItemsNamed always passes null here.
		if (StringHelper.dwlf(namespaceUri))
		{
			xml.eycp(StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + prefix, namespaceUri);
		}
		foreach (DocumentEntry entry in items.Values)
		{
			// Null entries produce no output, not even the raw fallback.
			if (entry == null)
			{
				continue;
			}
			uri = entry.Name;
			if (uri != null)
			{
				// Dispatch first narrows by name length and, for 38-character names, by the
				// character at index 21, then confirms with a full string comparison. A name that
				// passes the narrowing but fails the comparison breaks out to the raw fallback, as
				// does a null name.
				switch (uri.Length)
				{
				case 38:
					switch (uri[21])
					{
					case '1':
						if (uri == StringTable.cgza(1247595465))
						{
							WriteBookmarksExtension(writer, entry);
							// Each matched handler uses continue so the raw fallback below is
							// skipped for that entry.
							continue;
						}
						break;
					case 'F':
						if (uri == StringTable.cgza(1247595428))
						{
							WriteStyleExtension(writer, entry);
							continue;
						}
						break;
					case '9':
						if (uri == StringTable.cgza(1247595383))
						{
							WriteDirtyExtension(writer, entry);
							continue;
						}
						break;
					case '7':
						if (uri == StringTable.cgza(1247595293))
						{
							WriteNumberingExtension(writer, entry);
							continue;
						}
						break;
					case 'D':
						if (uri == StringTable.cgza(1247262356))
						{
							WriteShadingExtension(entry, writer, prefix);
							continue;
						}
						break;
					case '2':
						if (uri == StringTable.cgza(1247265310))
						{
							WriteOptionsExtension(entry, writer, prefix);
							continue;
						}
						break;
					case 'E':
						if (uri == StringTable.cgza(1247262311))
						{
							WriteIdExtension(entry, writer, prefix);
							continue;
						}
						break;
					case '5':
						if (uri == StringTable.cgza(1247595330))
						{
							WritePageSetupExtension(entry, writer);
							continue;
						}
						break;
					case 'B':
						if (uri == StringTable.cgza(1247153422))
						{
							WriteMetadataExtension(entry, writer, prefix);
							continue;
						}
						break;
					case '4':
						if (uri == StringTable.cgza(1247251358))
						{
							WriteFlaggedExtension(writer, entry);
							continue;
						}
						break;
					case '6':
						if (uri == StringTable.cgza(1247265347))
						{
							WriteLayoutExtension(writer, entry, prefix);
							continue;
						}
						break;
					}
					break;
				// Only one 56-character name has a dedicated writer.
				case 56:
					if (uri == StringTable.cgza(1246924128))
					{
						WriteDiagramExtension(entry, writer);
						continue;
					}
					break;
				}
			}
			// Fallback for entries with a null, unmatched or unrecognized name: their stored
			// markup is written as is.
			WriteRawExtension(entry, writer);
		}
		// Closes the list element opened above; every path through the loop leaves the element
		// stack balanced.
		xml.brdp(listElement);
	}

	/// <summary>
	/// Writes the extension element with the entry name, then a data element holding a namespace
	/// part name and entry.Label. Elements are closed in reverse order of opening. The part names
	/// are looked up with the flat flag fixed to false, unlike WriteExtensionStart.
	/// </summary>
	private static void WriteDiagramExtension(DocumentEntry entry, AttributeWriter2 writer)
	{
		ElementWriter4 xml = writer.GetSettings();
		string dataElement = StringTable.cgza(1247589275) + StringTable.cgza(1247032332) + StringTable.cgza(1247595240);
		string mainNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247024265);
		string extensionElement = StringTable.cgza(1247024265) + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		string diagramNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247589275);
		xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
		xml.eycp(mainNamespace, NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, false));
		xml.brdo(dataElement);
		xml.brdp(StringTable.cgza(1247600230), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram, false));
		xml.brdp(StringTable.cgza(1247595229), entry.Label);
		xml.eycp(diagramNamespace, NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram2008, false));
		xml.brdp(dataElement);
		xml.brdp(extensionElement);
	}

	private static void WritePageSetupExtension(DocumentEntry entry, AttributeWriter2 writer)
	{
		ElementWriter4 xml = writer.GetSettings();
		// Without a PageSetup object the entry's raw markup is written instead, so the entry is
		// never dropped.
		if (entry.PageSetup != null)
		{
			lmq pageSetup;
			string setupElement = StringTable.cgza(1247595192) + StringTable.cgza(1247032332) + StringTable.cgza(1247595209);
			string extensionElement;
			string setupNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247595192);
			extensionElement = StringTable.cgza(1247024265) + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
			xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
			xml.eyco(setupElement, setupNamespace, StringTable.cgza(1247587198));
			pageSetup = entry.PageSetup;
			// Writes three child values read from the lmq object; the two integers go through
			// FormatHelper.FormatInt.
			xml.brdp(StringTable.cgza(1247595189), pageSetup.cptr());
			xml.brdp(StringTable.cgza(1247024233), FormatHelper.FormatInt(pageSetup.cptt()));
			xml.brdp(StringTable.cgza(1247022073), FormatHelper.FormatInt(pageSetup.cpts()));
			xml.brdp(setupElement);
			xml.brdp(extensionElement);
		}
		else
		{
			WriteRawExtension(entry, writer);
		}
	}

	private static void WriteOptionsExtension(DocumentEntry entry, AttributeWriter2 writer, string prefix)
	{
		ElementWriter4 xml = writer.GetSettings();
		// When bbsd() yields null, raw markup is written only if entry.Path is non-empty;
		// otherwise the entry is left out of the output entirely.
		if (entry.Options.bbsd() == null)
		{
			if (!string.IsNullOrEmpty(entry.Path))
			{
				WriteRawExtension(entry, writer);
			}
			return;
		}
		string optionsElement = StringTable.cgza(1247587124) + StringTable.cgza(1247032332) + StringTable.cgza(1247603809);
		string optionsNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247587124);
		string extensionElement = prefix + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		string kindElement = StringTable.cgza(1247587124) + StringTable.cgza(1247032332) + StringTable.cgza(1247024241);
		string valueElement = StringTable.cgza(1247587124) + StringTable.cgza(1247032332) + StringTable.cgza(1247603723);
		xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
		xml.eycp(optionsNamespace, StringTable.cgza(1247587106));
		xml.brdo(optionsElement);
		// The options element gets two children: a kind value from ctmo().domc() and a value
		// written by ChartXmlWriter2.
		xml.brdm(kindElement, entry.Options.bbsd().ctmo().domc());
		ChartXmlWriter2.dyqs(valueElement, entry.Options.bbsd().ctmr(), writer, false);
		xml.brdp(optionsElement);
		xml.brdp(extensionElement);
	}

	private static void WriteIdExtension(DocumentEntry entry, AttributeWriter2 writer, string prefix)
	{
		ElementWriter4 xml = writer.GetSettings();
		// Guid.Empty means no id is set; the same Path rule as WriteOptionsExtension decides
		// between raw output and writing nothing.
		if (entry.Id == Guid.Empty)
		{
			if (!string.IsNullOrEmpty(entry.Path))
			{
				WriteRawExtension(entry, writer);
			}
			return;
		}
		string idElement = StringTable.cgza(1247587053) + StringTable.cgza(1247032332) + StringTable.cgza(1247603777);
		string idNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247587053);
		string extensionElement = prefix + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
		xml.eycp(idNamespace, StringTable.cgza(1247587035));
		Guid entryId = entry.Id;
		// The Guid is formatted with a format string from the string table and upper-cased with
		// the invariant culture, so the output does not depend on the current culture.
		string idText = entryId.ToString(StringTable.cgza(1247024545)).ToUpperInvariant();
		xml.eycm(idElement, StringTable.cgza(1247260259), idText);
		xml.brdp(extensionElement);
	}

	/// <summary>
	/// Builds output from the entry's stored markup for the current export mode, swapping each
	/// cached placeholder for a reference to the writer's image.
	/// </summary>
	private static void WriteRawExtension(DocumentEntry entry, AttributeWriter2 writer)
	{
		string markup = entry.ResolveOutputPath(writer.GetWarningInfo());
		foreach (KeyValuePair<string, byte[]> cached in entry.Cache)
		{
			string replacement;
			// Placeholder and replacement use the same format string, so only the inner value
			// changes, from the cache key to the image reference. A null byte array removes the
			// placeholder by replacing it with an empty string.
			string placeholder = string.Format(StringTable.cgza(1247586982), cached.Key);
			replacement = ((cached.Value != null) ? string.Format(StringTable.cgza(1247586982), writer.GetImageReference(cached.Value)) : string.Empty);
			// Replacements are applied one after another in Cache enumeration order, so text
			// inserted by one replacement is visible to the later ones.
			markup = markup.Replace(placeholder, replacement);
		}
		// The final string is handed to brdr in one piece rather than built element by element.
		writer.GetSettings().brdr(markup);
	}

	/// <summary>
	/// Wraps the relationship attributes of entry.Metadata in a metadata element inside the
	/// prefixed extension element.
	/// </summary>
	private static void WriteMetadataExtension(DocumentEntry entry, AttributeWriter2 writer, string prefix)
	{
		ElementWriter4 xml = writer.GetSettings();
		string metadataElement = StringTable.cgza(1247586953) + StringTable.cgza(1247032332) + StringTable.cgza(1247595073);
		string metadataNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247586953);
		string extensionElement = prefix + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
		xml.brdo(metadataElement);
		xml.eycp(metadataNamespace, StringTable.cgza(1247586950));
		DocumentXmlWriter2.WriteRelationshipAttributes(entry.Metadata, writer);
		xml.brdp(metadataElement);
		xml.brdp(extensionElement);
	}

	/// <summary>
	/// Declares the namespace on the extension element, then ChartXmlWriter2 writes entry.Shading
	/// under that prefix. There is no raw fallback here.
	/// </summary>
	private static void WriteShadingExtension(DocumentEntry entry, AttributeWriter2 writer, string prefix)
	{
		ElementWriter4 xml = writer.GetSettings();
		string extensionElement = prefix + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		string shadingNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247587124);
		xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
		xml.eycp(shadingNamespace, StringTable.cgza(1247587106));
		ChartXmlWriter2.dyqs(StringTable.cgza(1247587124), entry.Shading, writer);
		xml.brdp(extensionElement);
	}

	/// <summary>
	/// Uses the shared start/end pair, so the extension element always carries the main-namespace
	/// declaration.
	/// </summary>
	private static void WriteNumberingExtension(AttributeWriter2 writer, DocumentEntry entry)
	{
		string numberingElement = StringTable.cgza(1246957978) + StringTable.cgza(1247032332) + StringTable.cgza(1247595162);
		WriteExtensionStart(writer, entry);
		AttributeWriter.axko(numberingElement, entry.Numbering, writer);
		WriteExtensionEnd(writer);
	}

	/// <summary>
	/// The chart namespace is declared on the extension element before the layout element is
	/// opened, so ChartXmlWriter2 can write entry.Layout under that prefix.
	/// </summary>
	private static void WriteLayoutExtension(AttributeWriter2 writer, DocumentEntry entry, string prefix)
	{
		string chartNamespaceUri = NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLChart2007, false);
		string chartNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247591168);
		string layoutElement = StringTable.cgza(1247591168) + StringTable.cgza(1247032332) + StringTable.cgza(1247595098);
		string extensionElement = prefix + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		ElementWriter4 xml = writer.GetSettings();
		xml.eyco(extensionElement, StringTable.cgza(1247170406), entry.Name);
		xml.eycp(chartNamespace, chartNamespaceUri);
		xml.brdo(layoutElement);
		ChartXmlWriter2.dyqs(entry.Layout, writer, false, StringTable.cgza(1247591168));
		xml.brdp(layoutElement);
		xml.brdp(extensionElement);
	}

	/// <summary>
	/// WriteDirtyExtension and WriteFlaggedExtension differ only in element prefix, local name,
	/// boolean source and namespace URI.
	/// </summary>
	private static void WriteDirtyExtension(AttributeWriter2 writer, DocumentEntry entry)
	{
		WriteBoolExtension(writer, entry, StringTable.cgza(1246957978), StringTable.cgza(1247595145), entry.IsDirty, StringTable.cgza(1247592204));
	}

	private static void WriteFlaggedExtension(AttributeWriter2 writer, DocumentEntry entry)
	{
		WriteBoolExtension(writer, entry, StringTable.cgza(1247586886), StringTable.cgza(1246928316), entry.IsFlagged, StringTable.cgza(1247586867));
	}

	/// <summary>
	/// Sequence: open the extension element, write an inner element that declares its own prefix,
	/// write a single boolean attribute, close the inner element, close the extension element.
	/// </summary>
	private static void WriteBoolExtension(AttributeWriter2 writer, DocumentEntry entry, string elementPrefix, string localName, bool value, string namespaceUri)
	{
		ElementWriter4 xml = writer.GetSettings();
		WriteExtensionStart(writer, entry);
		string element = elementPrefix + StringTable.cgza(1247032332) + localName;
		string namespaceAttribute = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + elementPrefix;
		xml.eyco(element, namespaceAttribute, namespaceUri);
		xml.akox(StringTable.cgza(1247260259), value);
		xml.brdp(element);
		WriteExtensionEnd(writer);
	}

	private static void WriteExtensionStart(AttributeWriter2 writer, DocumentEntry entry)
	{
		string extensionElement = StringTable.cgza(1247024265) + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		string mainNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247024265);
		// In ExportMode3.Flat the main namespace part name is resolved with flat set to true, so
		// flat output and package output declare different URIs.
		bool flat = writer.GetWarningInfo() == ExportMode3.Flat;
		string mainNamespaceUri = NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, flat);
		// A single call opens the extension element with its name attribute and the namespace
		// declaration; WriteExtensionEnd rebuilds the same element name to close it.
		writer.GetSettings().eyco(extensionElement, StringTable.cgza(1247170406), entry.Name, mainNamespace, mainNamespaceUri);
	}

	private static void WriteExtensionEnd(AttributeWriter2 writer)
	{
		string extensionElement = StringTable.cgza(1247024265) + StringTable.cgza(1247032332) + StringTable.cgza(1247603787);
		writer.GetSettings().brdp(extensionElement);
	}

	private static void WriteStyleExtension(AttributeWriter2 writer, DocumentEntry entry)
	{
		// A null Style writes nothing at all, unlike PageSetup, which falls back to raw markup.
		if (entry.Style != null)
		{
			string styleElement = StringTable.cgza(1246957978) + StringTable.cgza(1247032332) + StringTable.cgza(1247595115);
			string styleNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1246957978);
			FillFormat2 style = entry.Style;
			ElementWriter4 xml = writer.GetSettings();
			WriteExtensionStart(writer, entry);
			xml.eyco(styleElement, styleNamespace, StringTable.cgza(1247592204));
			DocumentXmlWriter2.WriteNode(style, writer, false);
			xml.brdp(styleElement);
			WriteExtensionEnd(writer);
		}
	}

	/// <summary>
	/// Writes two scalar children from the kkk object, then up to two relationship parts from the
	/// optional label sets. A null set simply omits its part.
	/// </summary>
	private static void WriteBookmarksExtension(AttributeWriter2 writer, DocumentEntry entry)
	{
		if (entry.Bookmarks != null)
		{
			string bookmarksElement = StringTable.cgza(1247595135) + StringTable.cgza(1247032332) + StringTable.cgza(1247600393);
			string bookmarksNamespace = StringTable.cgza(1247149411) + StringTable.cgza(1247032332) + StringTable.cgza(1247595135);
			kkk bookmarks = entry.Bookmarks;
			WriteExtensionStart(writer, entry);
			ElementWriter4 xml = writer.GetSettings();
			xml.eyco(bookmarksElement, bookmarksNamespace, StringTable.cgza(1247586801));
			xml.brdp(StringTable.cgza(1247139446), bookmarks.cixz().ToString());
			xml.brdp(StringTable.cgza(1247144043), bookmarks.cixw());
			LabelSet primary = bookmarks.ciya();
			if (primary != null)
			{
				DrawingRelationshipWriter.WriteRelationshipPart(StringTable.cgza(1247589718), primary.GetPrimaryText(), primary.GetSecondaryText(), primary.GetTertiaryText(), primary.aybg(), writer);
			}
			LabelSet secondary = bookmarks.ciyb();
			if (secondary != null)
			{
				DrawingRelationshipWriter.WriteRelationshipPart(StringTable.cgza(1247586738), secondary.GetPrimaryText(), secondary.GetSecondaryText(), secondary.GetTertiaryText(), secondary.aybg(), writer);
			}
			xml.brdp(bookmarksElement);
			WriteExtensionEnd(writer);
		}
	}
}
/// <summary>
/// Reads the child tokens of one paragraph into a new Paragraph node, using commandRouter for the
/// recognized commands and elementSkipper for anything it does not handle.
/// </summary>
internal sealed class ParagraphFieldProcessor2 : ParagraphVisitor
{
	private readonly CommandRouter commandRouter;

	private readonly dqr elementSkipper;

	internal ParagraphFieldProcessor2(CommandRouter router, dqr skipper)
	{
		commandRouter = router;
		elementSkipper = skipper;
	}

	/// <summary>
	/// Creates and pushes the paragraph, then consumes children while the reader keeps matching the
	/// paragraph tag. The result is true if any child returned true, and later children are still
	/// processed after that. After the loop, layout is updated on the current node and the
	/// paragraph style and node type are popped.
	/// </summary>
	internal override bool ProcessParagraph(DocumentBuilder3 builder)
	{
		bool result = false;
		Paragraph paragraph = new Paragraph(builder.abfp());
		builder.davz(paragraph);
		builder.dawg();
		builder.dawf();
		TokenReader3 reader = builder.abfq();
		while (reader.aaux(StringTable.cgza(1247024177)))
		{
			if (ProcessChild(builder, paragraph))
			{
				result = true;
			}
		}
		LayoutUpdater.dviz((Paragraph)builder.dawm());
		builder.davz(paragraph.fhlu(), StyleType.Paragraph);
		builder.davz(NodeType.Paragraph);
		return result;
	}

	/// <summary>
	/// Returns false when atwi() is false; otherwise returns true only if the current token text
	/// equals one of two names.
	/// </summary>
	private static bool IsSupportedElement(DocumentBuilder3 builder)
	{
		if (builder.atwi())
		{
			string text = builder.abfq().aavj();
			if (!(text == StringTable.cgza(1247595877)))
			{
				return text == StringTable.cgza(1247595881);
			}
			return true;
		}
		return false;
	}

	private bool ProcessChild(DocumentBuilder3 builder, Paragraph paragraph)
	{
		bool result = false;
		TokenReader3 reader = builder.abfq();
		// When cjja() holds and the element is not one of the two supported names, a DataLoss
		// warning is logged and false is returned without calling the skipper.
		if (builder.cjja() && !IsSupportedElement(builder))
		{
			builder.davz(WarningType.DataLoss, WarningSource.WordML, StringTable.cgza(1247577117));
			return result;
		}
		string text = reader.aavj();
		if (text != null)
		{
			// Names are narrowed by length, and for length 3 by first character, before the full
			// comparison. Only the router's dcri call can make this method return true.
			switch (text.Length)
			{
			case 3:
				switch (text[0])
				{
				case 'p':
					if (text == StringTable.cgza(1247593286))
					{
						result = commandRouter.dcri(builder, paragraph.fhlu(), paragraph.fhlv());
						return result;
					}
					break;
				case 't':
					if (text == StringTable.cgza(1247643736))
					{
						ProcessNestedBlock(builder);
						return result;
					}
					break;
				}
				break;
			case 6:
				if (text == StringTable.cgza(1247783041))
				{
					commandRouter.dcrj(reader, paragraph.fhlu());
					return result;
				}
				break;
			case 9:
				if (text == StringTable.cgza(1247652016))
				{
					EditableRangeBuilder.WriteEditableRangeStart(builder);
					return result;
				}
				break;
			case 7:
				if (text == StringTable.cgza(1247652000))
				{
					EditableRangeBuilder.WriteEditableRangeEnd(builder);
					return result;
				}
				break;
			case 2:
				if (text == StringTable.cgza(1247258081))
				{
					Run run = new Run(builder.abfp());
					// The run's text is read from the reader through ElementVisitor4.ehvh and
					// attached with dawb.
					run.Text = ElementVisitor4.ehvh(reader, run.fgfg()).ToString();
					builder.dawb(run);
					return result;
				}
				break;
			case 1:
				if (text == StringTable.cgza(1247024177))
				{
					ProcessNestedBlock(builder);
					return result;
				}
				break;
			}
		}
		// Every unmatched or null name goes to the skipper, and the result stays false.
		elementSkipper.deau(builder);
		return result;
	}

	/// <summary>
	/// Parses a paragraph or table into a temporary Body, then moves that body's first child next
	/// to the saved node's parent. Any other token throws InvalidOperationException. The recursive
	/// ProcessParagraph result is discarded.
	/// </summary>
	private void ProcessNestedBlock(DocumentBuilder3 builder)
	{
		CompositeNode compositeNode = builder.dawm();
		builder.dawb(new Body(builder.abfp()));
		string text = builder.abfq().aavj();
		if (!(text == StringTable.cgza(1247024177)))
		{
			if (!(text == StringTable.cgza(1247643736)))
			{
				throw new InvalidOperationException(StringTable.cgza(1247380281));
			}
			WordMlConverter.ProcessTable(builder);
		}
		else
		{
			ProcessParagraph(builder);
		}
		// Only FirstChild is moved out of the temporary body, and the saved node is then made
		// current again so parsing continues where it stopped.
		builder.davz(builder.dawm().FirstChild, compositeNode.ParentNode);
		builder.dawb(compositeNode);
	}
}
/// <summary>
/// Holds three values assigned once through private setters called only by the constructor, so the
/// getters always return the constructor's arguments.
/// </summary>
internal sealed class ItemDescriptor
{
	private string text;

	private int count;

	private bool enabled;

	public ItemDescriptor(string text, int count, bool enabled)
	{
		SetText(text);
		SetCount(count);
		SetEnabled(enabled);
	}

	public string GetText()
	{
		return text;
	}

	private void SetText(string value)
	{
		text = value;
	}

	public int GetCount()
	{
		return count;
	}

	private void SetCount(int value)
	{
		count = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	private void SetEnabled(bool value)
	{
		enabled = value;
	}
}
