/*
 * Saves a document by rendering it to an in-memory HTML element tree with a cloned, forced set of
 * HTML options. The tree's inline style attributes are then rewritten into element attributes and
 * wrapper elements, and the tree is serialized. The resulting text is split into chunks so that
 * the page writer can register and then rewrite links, and the chunks are joined again. The text,
 * optional index and string-pool blocks and the images are then written as records to the
 * document's output stream, in a fixed order that the record count at the start must match.
 */
using System;

using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class HtmlSaveProcessor2 : ImageExporter2, ISaveOptionsResolver
{
	public HtmlSaveProcessor2()
	{
	}

	ZenbeMex.Saving.SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext args)
	{
		Document(args);
		Document().AssignZOrderWithOffsets();
		// ConfigureOptions below changes the object returned by DeepClone, not
		// Document().saveOptions directly.
		SaveOptions(((ZenbeMex.Saving.HtmlSaveOptions)Document().saveOptions).DeepClone());
		ConfigureOptions(SaveOptions());
		ItemStore2 imageStore = new ItemStore2();
		NavigationMap navigationMap = new NavigationMap(SaveOptions().NavigationMapLevel);
		ElementNode4 root;
		// The memory stream only receives the writer's output; after this block only the element
		// tree in root is used.
		using (System.IO.MemoryStream output = new System.IO.MemoryStream())
		{
			HtmlWriter2 writer = new HtmlWriter2(Document().SourceDocument, output, null, SaveOptions(), Document(), imageStore, navigationMap);
			navigationMap.Attach((ISelectionTarget)writer);
			writer.Write();
			root = writer.Pages[0].GetRootElement();
			// A match on the root's second child aborts the save before any record is written to
			// the output stream.
			if (((ElementNode4)root.GetChildren2()[1]).GetName2() == StringTable2.Lookup(-2076398002))
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076252171));
			}
		}
		// ProcessElement still reads each element's style attribute and removes it afterwards, so
		// it has to run before RemoveStyleElement and before serialization.
		ProcessElement(root);
		RemoveStyleElement(root);
		HtmlPageWriter pageWriter = new HtmlPageWriter(SaveOptions());
		pageWriter.Prepare(root);
		string document = ExportHelpers.SaveToHtmlString(root, SaveOptions());
		System.Collections.Generic.List<HtmlChunk> list = SplitIntoChunks(document, SaveOptions().Encoding);
		// Every chunk is registered before any link is rewritten, so a link in one chunk can
		// resolve against chunks that come after it.
		foreach (HtmlChunk item in list)
		{
			pageWriter.RegisterChunk(item.GetText(), item.GetIndex(), item.GetOffset());
		}
		foreach (HtmlChunk item2 in list)
		{
			item2.SetText(pageWriter.ProcessLinks(item2.GetText()));
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		foreach (HtmlChunk item3 in list)
		{
			stringBuilder.Append(item3.GetText());
		}
		document = stringBuilder.ToString();
		// Byte length of the final text in the output encoding, taken after link rewriting.
		int totalHtmlLength = SaveOptions().Encoding.GetByteCount(document);
		System.Collections.Generic.List<EmbeddedSegment> list2 = ImageExporter2.CollectEmbeddedImages(imageStore);
		System.Collections.Generic.List<EmbeddedSegment> list3 = ImageExporter2.CollectImagesByName(imageStore);
		System.Collections.Generic.List<ByteDataBlock> list4 = ImageExporter2.EncodeChunks(document, SaveOptions().Encoding, 4096, true);
		ItemListAdapter adapter = new ItemListAdapter(list);
		BlockStream2 blockStream = new BlockStream2(adapter.BuildParts(navigationMap.GetEntries(), SaveOptions().Encoding), totalHtmlLength);
		StringPool2 stringPool = null;
		System.Collections.Generic.List<CursorPosition2> list5 = null;
		// Index blocks and the string pool exist only when the block stream has parts; list5 and
		// stringPool stay null otherwise.
		if (blockStream.HasParts())
		{
			stringPool = new StringPool2(SaveOptions().Encoding);
			list5 = CreateBlocks(blockStream.GetParts(), stringPool, SaveOptions().Encoding);
		}
		Writer(new RecordWriter5(Document().outputStream));
		// num counts the records written below, and key keeps the count reached before the image
		// records. Example: 2 text blocks, no index parts, 1 embedded image and no named images
		// give key = 3 and num = 1 + 2 + 1 + 3 = 7. Any change to the write sequence has to change
		// this tally to match.
		int num = 1;
		num += list4.Count;
		num += blockStream.HasParts() ? list5.Count : 0;
		num += blockStream.HasParts() ? stringPool.GetBlocks().Count : 0;
		int key = num;
		num += list2.Count;
		num += list3.Count;
		num++;
		num++;
		num++;
		WriteFileHeader(num);
		WriteDocumentProperties(6, totalHtmlLength, list4.Count, key);
		WriteChunks(list4);
		if (blockStream.HasParts())
		{
			// The index offset is the chunk writer's position just before the index blocks, so it
			// points at the first of them.
			HeaderWriter().WriteIndexOffset(ChunkWriter().GetPosition());
			WriteChunks(list5);
			WriteChunks(stringPool.GetBlocks());
		}
		WriteChunks(list2);
		WriteImageStreams(list3);
		WriteSignature();
		WriteBitmapHeader(totalHtmlLength);
		WriteEndMarker();
		return new ZenbeMex.Saving.SaveOutputParameters(StringTable2.Lookup(-2076895068));
	}

	/// <summary>
	/// ApplyDefaultOptions runs first, so the settings after it override any defaults it sets.
	/// </summary>
	private static void ConfigureOptions(ZenbeMex.Saving.HtmlSaveOptions saveOptions)
	{
		ImageExporter2.ApplyDefaultOptions(saveOptions);
		saveOptions.CssStyleSheetType = ZenbeMex.Saving.CssStyleSheetType.Inline;
		saveOptions.CssStyleSheetFileName = string.Empty;
		saveOptions.DocumentSplitCriteria = ZenbeMex.Saving.DocumentSplitCriteria.None;
		saveOptions.ExportListLabels = ZenbeMex.Saving.ExportListLabels.ByHtmlTags;
		saveOptions.ExportRelativeFontSize = false;
	}

	/// <summary>
	/// Applies at most one name-specific handler, then the font handler, then drops the style
	/// attribute, and finally recurses into child elements. Every handler reads the attribute with
	/// the same lookup key that is removed afterwards.
	/// </summary>
	private static void ProcessElement(ElementNode4 root)
	{
		if (CharMap.IsTableCell(root.GetName2()))
		{
			ApplyCellAttributes(root);
		}
		else if (root.GetName2() == StringTable2.Lookup(-2076441968))
		{
			NumberListItems(root);
		}
		else if (root.GetName2() == StringTable2.Lookup(-2076873820))
		{
			SetTableBorder(root);
		}
		else if (root.GetName2() == StringTable2.Lookup(-2076873776))
		{
			ApplyRowColor(root);
		}
		else if (root.GetName2() == StringTable2.Lookup(-2076940222))
		{
			ApplySpanFormatting(root);
		}
		else if (root.GetName2() == StringTable2.Lookup(-2076802111))
		{
			ReplacePageBreak(root);
		}
		ApplyFontElement(root);
		root.GetAttributes().Remove(StringTable2.Lookup(-2076937115));
		// Count() and the indexed child are read again on each pass, because handlers such as
		// ReplacePageBreak change a parent's child list.
		for (int i = 0; i < root.GetChildren2().Count(); i++)
		{
			TreeNode3 obj = root.GetChildren2()[i];
			if (obj is ElementNode4)
			{
				ProcessElement((ElementNode4)obj);
			}
		}
	}

	/// <summary>
	/// Moves color, face and size from the parsed style into attributes on a wrapper element around
	/// the element's children; nothing changes when the style has none of the three.
	/// </summary>
	private static void ApplyFontElement(ElementNode4 cursegment)
	{
		Attribute3 obj = cursegment.GetAttributes()[StringTable2.Lookup(-2076937115)];
		if (obj == null)
		{
			return;
		}
		PropertyBag5 properties = FieldCodeParser2.ParseBlock(obj.AlternateName(), MatchContext.None);
		ColorValue2 color = properties.GetColor(StringTable2.Lookup(-2076904382));
		PropertyItem2 fontFace = properties[StringTable2.Lookup(-2076939887)];
		PropertyItem2 fontSize = properties[StringTable2.Lookup(-2076936242)];
		if (color == null && fontFace == null && fontSize == null)
		{
			return;
		}
		ElementNode4 fontElement = WrapChildren(cursegment, StringTable2.Lookup(-2076873786));
		if (color != null)
		{
			NamedReference attribute = new NamedReference(StringTable2.Lookup(-2076904382), CharMap.ToColorString(color));
			fontElement.GetAttributes().Add(attribute);
		}
		if (fontFace != null)
		{
			string s = fontFace.GetValue().ToText();
			NamedReference attribute2 = new NamedReference(StringTable2.Lookup(-2076431412), s);
			fontElement.GetAttributes().Add(attribute2);
		}
		if (fontSize != null)
		{
			// The size in points is turned into a 1 to 7 step by counting the thresholds it
			// reaches. Example: 12 reaches 8.5 and 11.5 but not 13.5, so it gives 3; anything
			// below 8.5 gives 1, and 23 or more gives 7.
			double num = FontSizeCalculator.GetSizeInPoints(fontSize.GetValue());
			int num2 = 1;
			double[] array = new double[6] { 8.5, 11.5, 13.5, 17.5, 21.0, 23.0 };
			foreach (double num3 in array)
			{
				if (num < num3)
				{
					break;
				}
				num2++;
			}
			NamedReference attribute3 = new NamedReference(StringTable2.Lookup(-2076726193), NumberFormatter3.FormatInt(num2));
			fontElement.GetAttributes().Add(attribute3);
		}
	}

	/// <summary>
	/// Sets a color attribute from the element's own style and, when that has no color, from its
	/// parent's style, but only if the parent has one specific name. It then maps an alignment
	/// keyword to an attribute.
	/// </summary>
	private static void ApplyCellAttributes(ElementNode4 cursegment)
	{
		Attribute3 obj = cursegment.GetAttributes()[StringTable2.Lookup(-2076937115)];
		if (obj == null)
		{
			return;
		}
		PropertyBag5 properties = FieldCodeParser2.ParseBlock(obj.AlternateName(), MatchContext.None);
		ColorValue2 val = properties.GetColor(StringTable2.Lookup(-2076939467));
		if (val == null)
		{
			ElementNode4 parent = cursegment.Data();
			if (parent.GetName2() == StringTable2.Lookup(-2076874210))
			{
				Attribute3 obj2 = parent.GetAttributes()[StringTable2.Lookup(-2076937115)];
				if (obj2 != null)
				{
					val = FieldCodeParser2.ParseBlock(obj2.AlternateName(), MatchContext.None).GetColor(StringTable2.Lookup(-2076939467));
				}
			}
		}
		if (val != null)
		{
			NamedReference attribute = new NamedReference(StringTable2.Lookup(-2076431457), CharMap.ToColorString(val));
			cursegment.GetAttributes().Add(attribute);
		}
		PropertyItem2 align = properties[StringTable2.Lookup(-2076430212)];
		if (align != null)
		{
			NamedReference attribute2 = null;
			StringArgument[] array = new StringArgument[4]
			{
				ValueKind3.AlignCenter,
				ValueKind3.AlignJustify,
				ValueKind3.AlignStart,
				ValueKind3.AlignEnd
			};
			// The loop does not stop at a match, so the last matching keyword in the array decides
			// the value.
			foreach (StringArgument value in array)
			{
				if (align.GetValue().GetKeyword().Matches((ValueKind3)value))
				{
					attribute2 = new NamedReference(StringTable2.Lookup(-2076325607), value.GetRawValue());
				}
			}
			if (attribute2 != null)
			{
				cursegment.GetAttributes().Add(attribute2);
			}
		}
	}

	/// <summary>
	/// Numbering starts from the list's start attribute, or 1. An item with its own value sets the
	/// counter, and every item advances it.
	/// </summary>
	private static void NumberListItems(ElementNode4 cursegment)
	{
		int num = 1;
		Attribute3 obj = cursegment.GetAttributes()[StringTable2.Lookup(-2077014167)];
		if (obj != null)
		{
			num = NumberFormatter3.ParseInt(obj.AlternateName());
		}
		foreach (TreeNode3 item in cursegment.GetChildren2())
		{
			if (item is ElementNode4)
			{
				ElementNode4 child = (ElementNode4)item;
				if (child.GetName2() == StringTable2.Lookup(-2076441969))
				{
					Attribute3 attribute = child.GetAttributes()[StringTable2.Lookup(-2076847359)];
					if (attribute != null)
					{
						// Example: a start attribute of 3 and items A, B (own value 10) and C give
						// A = 3; B keeps 10 and sets the counter to 11; C gets 11. Children that
						// are not elements, or that have another name, are skipped.
						num = NumberFormatter3.ParseInt(attribute.AlternateName()) + 1;
						continue;
					}
					attribute = new NamedReference(StringTable2.Lookup(-2076847359), NumberFormatter3.FormatInt(num));
					child.GetAttributes().Add(attribute);
					num++;
				}
			}
		}
	}

	private static void SetTableBorder(ElementNode4 cursegment)
	{
		// Adds one fixed attribute and value, with no regard to the element's style.
		NamedReference attribute = new NamedReference(StringTable2.Lookup(-2076936698), StringTable2.Lookup(-2076898735));
		cursegment.GetAttributes().Add(attribute);
	}

	/// <summary>
	/// Same color mapping as in ApplyCellAttributes, but with no fallback to the parent.
	/// </summary>
	private static void ApplyRowColor(ElementNode4 cursegment)
	{
		Attribute3 obj = cursegment.GetAttributes()[StringTable2.Lookup(-2076937115)];
		if (obj != null)
		{
			ColorValue2 val = FieldCodeParser2.ParseBlock(obj.AlternateName(), MatchContext.None).GetColor(StringTable2.Lookup(-2076939467));
			if (val != null)
			{
				NamedReference attribute = new NamedReference(StringTable2.Lookup(-2076431457), CharMap.ToColorString(val));
				cursegment.GetAttributes().Add(attribute);
			}
		}
	}

	/// <summary>
	/// Puts the color attribute on the element itself. Each bold, italic, underline or line-through
	/// wrap goes around the current target's children, and the wrapper it returns becomes the new
	/// target, so later wraps nest inside earlier ones.
	/// </summary>
	private static void ApplySpanFormatting(ElementNode4 cursegment)
	{
		Attribute3 obj = cursegment.GetAttributes()[StringTable2.Lookup(-2076937115)];
		if (obj == null)
		{
			return;
		}
		PropertyBag5 properties = FieldCodeParser2.ParseBlock(obj.AlternateName(), MatchContext.None);
		ColorValue2 val = properties.GetColor(StringTable2.Lookup(-2076939467));
		if (val != null)
		{
			NamedReference attribute = new NamedReference(StringTable2.Lookup(-2076431457), CharMap.ToColorString(val));
			cursegment.GetAttributes().Add(attribute);
		}
		ElementNode4 target = cursegment;
		PropertyItem2 fontWeight = properties[StringTable2.Lookup(-2076939850)];
		if (fontWeight != null && fontWeight.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.Bold))
		{
			target = WrapChildren(target, StringTable2.Lookup(-2076873746));
		}
		PropertyItem2 fontStyle = properties[StringTable2.Lookup(-2076939897)];
		if (fontStyle != null && fontStyle.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.Italic))
		{
			target = WrapChildren(target, StringTable2.Lookup(-2076873754));
		}
		PropertyItem2 decoration = properties[StringTable2.Lookup(-2076432196)];
		if (decoration != null)
		{
			if (decoration.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.Underline))
			{
				target = WrapChildren(target, StringTable2.Lookup(-2076316669));
			}
			if (decoration.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.LineThrough))
			{
				target = WrapChildren(target, StringTable2.Lookup(-2076887466));
			}
		}
		PropertyItem2 verticalAlign = properties[StringTable2.Lookup(-2076432183)];
		if (verticalAlign != null)
		{
			// Superscript and subscript exclude each other, and the target is not updated because
			// no wrap follows them.
			if (verticalAlign.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.Superscript))
			{
				WrapChildren(target, StringTable2.Lookup(-2076358169));
			}
			else if (verticalAlign.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.Subscript))
			{
				WrapChildren(target, StringTable2.Lookup(-2076431338));
			}
		}
	}

	/// <summary>
	/// With no children the parent itself comes back, so later wraps and attributes land on it;
	/// otherwise the element that FindRange returns over all children comes back.
	/// </summary>
	private static ElementNode4 WrapChildren(ElementNode4 parent, string type)
	{
		IItemList children = parent.GetChildren2();
		if (children.Count() > 0)
		{
			return children.FindRange(type, 0, children.Count());
		}
		return parent;
	}

	/// <summary>
	/// When the style asks for an always-break, the element and its children are replaced by a new,
	/// attribute-free element at the same slot in the parent.
	/// </summary>
	private static void ReplacePageBreak(ElementNode4 cursegment)
	{
		Attribute3 obj = cursegment.GetAttributes()[StringTable2.Lookup(-2076937115)];
		if (obj == null)
		{
			return;
		}
		PropertyItem2 pageBreak = FieldCodeParser2.ParseBlock(obj.AlternateName(), MatchContext.None)[StringTable2.Lookup(-2076431889)];
		if (pageBreak != null && pageBreak.GetValue().GetKeyword().Matches((ValueKind3)ValueKind3.PageBreakAlways))
		{
			ElementNode4 parent = cursegment.Data();
			// The position is read before Remove so the replacement goes where the old element
			// stood.
			int index = cursegment.Depth();
			parent.GetChildren2().Remove(cursegment);
			ElementNode4 value = new ElementNode4(StringTable2.Lookup(-2076244832), NodeKind2.Element);
			parent.GetChildren2().Insert(index, value);
		}
	}

	/// <summary>
	/// Expects child 0 of the root to be an element, and removes only its first child whose name
	/// matches the style-attribute key.
	/// </summary>
	private static void RemoveStyleElement(ElementNode4 root)
	{
		ElementNode4 head = (ElementNode4)root.GetChildren2()[0];
		foreach (TreeNode3 item in head.GetChildren2())
		{
			if (item is ElementNode4)
			{
				ElementNode4 child = (ElementNode4)item;
				if (child.GetName2() == StringTable2.Lookup(-2076937115))
				{
					head.GetChildren2().Remove(child);
					// The loop stops right after the removal, because it is enumerating the list
					// it just changed.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Cuts the text only at occurrences of a marker string, found without regard to case, and only
	/// when the text since the last cut is longer than 8192 characters, or at the end of the text.
	/// Each chunk records its index and its byte offset in the given encoding. Example: markers at
	/// 5000, 9000 and 12000 in 15000 characters give chunks [0, 9000) and [9000, 15000), with byte
	/// offsets 0 and the byte count of the first chunk.
	/// </summary>
	private static System.Collections.Generic.List<HtmlChunk> SplitIntoChunks(string document, System.Text.Encoding encoding)
	{
		int num2 = 0;
		System.Collections.Generic.List<HtmlChunk> list = new System.Collections.Generic.List<HtmlChunk>();
		int num = 0;
		int relativeHtmlStart = 0;
		int num3 = 0;
		int num4;
		do
		{
			num4 = document.IndexOf(StringTable2.Lookup(-2076913782), num3, StringComparison.OrdinalIgnoreCase);
			int num5 = ((num4 >= 0) ? num4 : document.Length) - num;
			// Sparse markers can leave a chunk far longer than 8192 characters; text with no
			// marker, even empty text, becomes one chunk.
			if (num4 < 0 || num5 > 8192)
			{
				string text = document.Substring(num, num5);
				HtmlChunk item = new HtmlChunk(text, num2, relativeHtmlStart);
				list.Add(item);
				num = num4;
				num2++;
				relativeHtmlStart += encoding.GetByteCount(text);
			}
			num3 = num4 + 1;
		}
		while (num4 >= 0);
		return list;
	}

	/// <summary>
	/// stringPool is handed in through NoteContext; SaveHtml writes its blocks right after the
	/// blocks returned here.
	/// </summary>
	private static System.Collections.Generic.List<CursorPosition2> CreateBlocks(System.Collections.Generic.List<NameLookupResult> parts, StringPool2 streams, System.Text.Encoding encoding)
	{
		BlockListBuilder builder = new BlockListBuilder(new NoteContext(parts, streams, encoding), encoding);
		return builder.BuildBlocks();
	}
}
