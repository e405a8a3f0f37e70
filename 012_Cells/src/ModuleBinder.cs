/// <summary>
/// Parses a sheet part from a TokenReader into the workbook model in recursive-descent style. The
/// constructor adds a ChartItem to the target sheet, sets SheetState.Chart and keeps that chart's
/// PageSetup. ReadContent then checks the root element and dispatches each child to a reader chosen
/// by its local name, skipping anything it does not recognize. Results land on the sheet, its
/// protection and custom views, and on ConversionContext fields such as tooltip, description,
/// location, title and reference. The static ReadHeaderFooter, ReadElement and ReadMeasure take the
/// target PageSetup as a parameter, so custom views reuse them on their own filter.
/// </summary>
internal sealed class ModuleBinder
{
	[Tracked]
	private ParserContext2 parserContext;
	/// <summary>
	/// The sheet being filled, taken from context.context.
	/// </summary>
	[Tracked]
	private Worksheet3 sheet;
	[Tracked]
	private ConversionContext context;
	/// <summary>
	/// Page setup of the chart added in the constructor; top-level margin, page setup and
	/// header/footer elements write here.
	/// </summary>
	[Tracked]
	private PageSetup pageSetup;

	internal ModuleBinder(ParserContext2 parserContext, ConversionContext context)
	{
		this.parserContext = parserContext;
		this.context = context;
		this.sheet = context.context;
		// Both pageSetup below and ReadView use the chart at index 0, which is this new item when
		// the list starts empty.
		this.sheet.GetCharts().Add(new ChartItem(this.sheet));
		this.sheet.SetState(SheetState.Chart);
		this.pageSetup = this.sheet.GetCharts()[0].GetPageSetup();
	}

	///<summary>Reads the sheet part and its child elements.</summary>
	[Toggle(true)]
	internal void ReadContent(TokenReader reader)
	{
		// Throws FormulaException with InvalidData before anything is read if the first content
		// node is not the expected root element.
		ValidateRoot(reader);
		if(reader.IsEmptyElement())
			return;

		reader.ReadStartElement();
		// Each branch consumes its whole element, so the loop advances until the root's end tag;
		// non-element nodes such as text are skipped.
		while(reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.MoveToContent();
			if(reader.GetNodeType() != NodeKind2.Element)
				reader.Skip();
			else if(reader.GetLocalName() == StringPool.Lookup(-188006912))
				ReadViews(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-188006759))
				ReadProperties(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-188007928))
				ReadMeasure(reader, pageSetup);
			else if(reader.GetLocalName() == StringPool.Lookup(-188007910))
				ReadElement(reader, pageSetup, context);
			else if(reader.GetLocalName() == StringPool.Lookup(-188006583))
				ReadHeaderFooter(reader, pageSetup);
			else if(reader.GetLocalName() == StringPool.Lookup(-188007081))
				ReadTitle(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-187706712))
				ReadLocation(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-187988758))
				ReadProtection(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-188007111))
				ReadDescription(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-188007153))
				ReadCustomViews(reader);
			else if(reader.GetLocalName() == StringPool.Lookup(-188007133))
				ReadTooltip(reader);
			else
				reader.Skip();
		}
	}

	private void ReadTooltip(TokenReader reader)
	{
		// The attribute must be read before Skip, because Skip moves past the element. A missing
		// attribute still consumes the element and then throws InvalidData.
		context.tooltip = reader.GetAttribute(StringPool.Lookup(-187707662), null);
		reader.Skip();
		if(context.tooltip == null)
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187961612));
	}

	/// <summary>
	/// An empty container is skipped whole; otherwise only children with the matching name become
	/// custom views.
	/// </summary>
	private void ReadCustomViews(TokenReader reader)
	{
		if(reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.ReadStartElement();
		while(NodeLookup.ReadToElement(reader))
		{
			if(reader.GetLocalName() == StringPool.Lookup(-188006940))
				ReadCustomView(reader);
			else
				reader.Skip();
		}
	}

	/// <summary>
	/// The EntryItem is added to the sheet before anything is read, so a view with no attributes or
	/// children is still kept with its defaults.
	/// </summary>
	private void ReadCustomView(TokenReader reader)
	{
		string name;
		EntryItem view = new EntryItem(sheet);
		sheet.GetCustomViews().Add(view);
		if(reader.HasAttributes())
		{
			while(reader.MoveToNextAttribute())
			{
				name = reader.GetLocalName();
				// Attributes without a local name are ignored.
				if(name == null)
					continue;

				// Boolean attributes default to false when read. One of them is stored inverted as
				// the filter's scale mode, and the item count defaults to 100.
				if(name == StringPool.Lookup(-188006926))
					view.SetColorRgb(reader.ReadValueAsInt32(0));
				else if(name == StringPool.Lookup(-188006976))
					view.Identifier = reader.ReadIdentifier();
				else if(name == StringPool.Lookup(-187951022))
					view.SetCollapsed(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188006955))
					view.SetWrapped(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007002))
					view.GetFilter().SetScaleMode(!reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188006986))
					view.SetSelected(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007038))
					view.SetEnabled(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007011))
					view.SetFooterRow(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007320))
					view.SetMerged(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-187938571))
					view.SetItemCount(reader.ReadValueAsInt32(100));
				else if(name == StringPool.Lookup(-188007304))
					view.SetExpanded(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007337))
					view.SetAutoFit(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007392))
					view.SetWatermarked(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007364))
					view.SetLocked(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007398))
					view.SetPinned(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007413))
					view.SetCompact(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007252))
					view.SetPrintable(reader.ReadValueAsBool(false));
				else if(name == StringPool.Lookup(-188007205))
				{
					string value = reader.GetValue();
					// Only two values are mapped; any other value leaves the current style
					// unchanged.
					if(value == StringPool.Lookup(-187961633))
						view.SetCurrentStyle(PrintMode.Layout);
					else if(value == StringPool.Lookup(-188006752))
						view.SetCurrentStyle(PrintMode.Preview);
				}
				else if(name == StringPool.Lookup(-188007223))
				{
					int row, column;
					// The cell reference is split into row and column, which are stored as the
					// view's level and priority.
					DateConverter3.SplitReference(reader.GetValue(), out row, out column);
					view.SetLevel(row);
					view.SetPriority(column);
				}
				else if(name == StringPool.Lookup(-188007227))
				{
					string value = reader.GetValue();
					// Any value other than the two mapped ones leaves the kind as it was.
					if(value == StringPool.Lookup(-187748330))
						view.SetKind(FillStyle2.Hidden);
					else if(value == StringPool.Lookup(-188007190))
						view.SetKind(FillStyle2.VeryHidden);
				}
			}
			// Returns from the attributes to the element, so the IsEmptyElement test below checks
			// the element itself.
			reader.MoveToElement();
		}

		if(reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.ReadStartElement();
		while(NodeLookup.ReadToElement(reader))
		{
			name = reader.GetLocalName();
			// Inside a custom view, header/footer, margins and page setup go to the view's filter.
			// The extension element is kept as raw outer XML
			// without parsing.
			if(name == StringPool.Lookup(-188006583))
				ReadHeaderFooter(reader, view.GetFilter());
			else if(name == StringPool.Lookup(-188007928))
				ReadMeasure(reader, view.GetFilter());
			else if(name == StringPool.Lookup(-188007910))
				ReadElement(reader, view.GetFilter(), context);
			else if(name == StringPool.Lookup(-188009671))
				view.Extension = reader.ReadOuterXml();
			else
				reader.Skip();
		}
	}

	[Toggle(true)]
	private void ReadDescription(TokenReader reader)
	{
		// Same read-then-skip order and attribute name as ReadTooltip; a missing value throws
		// InvalidData with its own message.
		context.description = reader.GetAttribute(StringPool.Lookup(-187707662), null);
		reader.Skip();
		if(context.description == null)
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187961682));
	}

	/// <summary>
	/// Sets both editing permissions to allowed, so any permission attribute absent from the
	/// element stays allowed.
	/// </summary>
	private void UnlockProtection()
	{
		SheetProtection protection = sheet.GetProtection();
		protection.SetAllowEditingContent(true);
		protection.SetAllowEditingObject(true);
	}

	[Toggle(true)]
	private void ReadProtection(TokenReader reader)
	{
		// An element without attributes leaves protection untouched; only when attributes exist
		// are the permissions reset first.
		if(reader.HasAttributes())
		{
			this.UnlockProtection();
			SheetProtection protection = sheet.GetProtection();
			while(reader.MoveToNextAttribute())
			{
				// The password number is cast to ushort, keeping its low 16 bits. Each permission
				// attribute stores the inverse of its boolean, so a true value denies that kind of
				// editing.
				if(reader.GetLocalName() == StringPool.Lookup(-187988990))
					protection.SetPasswordHash((ushort)reader.ReadValueAsNumber(0, 4));
				else if(reader.GetLocalName() == StringPool.Lookup(-187882661))
					protection.SetAllowEditingContent(!reader.ReadValueAsBool(true));
				else if(reader.GetLocalName() == StringPool.Lookup(-187956578))
					protection.SetAllowEditingObject(!reader.ReadValueAsBool(true));
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	[Toggle(true)]
	private void ReadLocation(TokenReader reader)
	{
		// Same read-then-skip order and attribute name as ReadTooltip; a missing value throws
		// InvalidData.
		context.location = reader.GetAttribute(StringPool.Lookup(-187707662), null);
		reader.Skip();
		if(context.location == null)
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187961717));
	}

	[Toggle(true)]
	private void ReadProperties(TokenReader reader)
	{
		// The name is assigned even when its attribute is missing, leaving it null; the code name
		// is replaced only when present.
		sheet.printSettings.Name = reader.GetAttribute(StringPool.Lookup(-188010116), null);
		string codeName = reader.GetAttribute(StringPool.Lookup(-188010129), null);
		if(codeName != null)
			sheet.codeName = codeName;
		if(reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.ReadStartElement();
		while(reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.MoveToContent();
			// Only the matching child is descended into, and its scale-mode attribute defaults to
			// the current value, so a missing attribute keeps it.
			if(reader.GetLocalName() == StringPool.Lookup(-188006759))
			{
				if(reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				reader.ReadStartElement();
				while(reader.GetNodeType() != NodeKind2.EndElement)
				{
					reader.MoveToContent();
					if(reader.GetLocalName() == StringPool.Lookup(-188010164))
					{
						pageSetup.SetScaleMode(reader.GetAttributeAsBool(StringPool.Lookup(-188007002), null, pageSetup.GetScaleMode()));
						reader.Skip();
					}
					else
						reader.Skip();
				}
				reader.ReadEndElement();
			}
			else if(reader.GetLocalName() == StringPool.Lookup(-188010146))
				sheet.tabColor = ColorParser2.Parse(reader);
			else
				reader.Skip();
		}
		reader.ReadEndElement();
	}

	[Toggle(true)]
	private void ReadTitle(TokenReader reader)
	{
		// Unlike the tooltip, description and location readers, a missing attribute here stores
		// null without throwing.
		context.title = reader.GetAttribute(StringPool.Lookup(-187707662), null);
		reader.Skip();
	}

	///<summary>Reads the header and footer texts.</summary>
	[Toggle(true)]
	internal static void ReadHeaderFooter(TokenReader reader, PageSetup setup)
	{
		// Static, so custom views can pass their own filter as setup.
		if(reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.ReadStartElement();
		while(reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.MoveToContent();
			if(reader.GetNodeType() != NodeKind2.Element)
				reader.Skip();
			else if(reader.GetLocalName() == StringPool.Lookup(-188006416))
			{
				string[] sections = SplitSections(reader.ReadElementString());
				for(int i = 0; i < 3; i++)
				{
					// A null section, meaning that part was absent from the text, leaves the
					// existing section in setup unchanged.
					if(sections[i] != null)
						setup.SetHeaderSection(i, sections[i]);
				}
			}
			else if(reader.GetLocalName() == StringPool.Lookup(-188006464))
			{
				string[] sections = SplitSections(reader.ReadElementString());
				for(int i = 0; i < 3; i++)
				{
					if(sections[i] != null)
						setup.SetFooterSection(i, sections[i]);
				}
			}
			else
				reader.Skip();
		}
		reader.ReadEndElement();
	}

	///<summary>Splits a header or footer text into its left, center and right sections.</summary>
	private static string[] SplitSections(string text)
	{
		// Text before the first section code goes to the center section, index 1. For example,
		// with "&LLeft&CMid&RRight", i=0 switches to section 0 with start 2. Then i=6 stores
		// "Left" in section 0, i=11 stores "Mid" in section 1, and after the loop "Right" goes to
		// section 2.
		string[] sections = new string[3];
		int section = 1;
		int start = 0;
		for(int i = 0; i < text.Length; i++)
		{
			// A trailing '&' has no following character and stays as text. Codes other than L, C
			// or R continue the scan and remain inside the section text.
			if(text[i] == '&' && i + 1 < text.Length)
			{
				int next;
				switch(text[i + 1])
				{
					case 'L':
					case 'l':
						next = 0;
						break;
					case 'C':
					case 'c':
						next = 1;
						break;
					case 'R':
					case 'r':
						next = 2;
						break;
					default:
						continue;
				}
				// Empty runs are not stored, so back-to-back codes leave that section null; a
				// repeated code for the same section overwrites its earlier text.
				if(i - start > 0)
					sections[section] = text.Substring(start, i - start);
				section = next;
				start = i + 2;
			}
		}
		if(start < text.Length)
			sections[section] = text.Substring(start);
		return sections;
	}

	///<summary>Reads the page setup attributes.</summary>
	[Toggle(true)]
	internal static void ReadElement(TokenReader reader, PageSetup setup, ConversionContext context)
	{
		// Without attributes the element is skipped and nothing changes, including the print
		// resolution.
		if(!reader.HasAttributes())
		{
			reader.Skip();
			return;
		}

		// The resolution is reset to 600 first, so an element with attributes but no resolution
		// attribute ends with 600.
		ResetResolution(setup);
		while(reader.MoveToNextAttribute())
		{
			if(reader.GetLocalName() == StringPool.Lookup(-188007765))
				setup.SetBlackAndWhite(reader.ReadValueAsBool(false));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007236))
				setup.SetOrientation(ColorCodec.ParseMode(reader.GetValue()));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007801))
				setup.SetDraft(reader.ReadValueAsBool(false));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007287))
				setup.SetPageOrder(ColorCodec.ParsePriority(reader.GetValue()));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007686))
				setup.SetPaperSize(reader.ReadValueAsInt32(0));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007268))
				setup.SetFirstPageNumber(reader.ReadValueAsInt32(0));
			else if(reader.GetLocalName() == StringPool.Lookup(-188006546))
				setup.SetCopies(reader.ReadValueAsInt32(0));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007797) || reader.GetLocalName() == StringPool.Lookup(-188007065))
			{
				// Two attribute names share this branch, and the value read defaults to 96. Values
				// of 2147483647 or more are ignored so the int cast cannot overflow, and fractions
				// are truncated, so 300.7 becomes 300.
				double resolution = reader.ReadValueAsDouble(96d);
				if(resolution < 2147483647d)
					setup.SetPrintResolution((int)resolution);
			}
			else if(reader.GetLocalName() == StringPool.Lookup(-187855183))
				setup.SetCommentsMode(ColorCodec.ParseSwitch(reader.GetValue()));
			else if(reader.GetLocalName() == StringPool.Lookup(-188006535))
				setup.SetErrorsMode(ColorCodec.ParseToggle(reader.GetValue()));
			else if(reader.GetLocalName() == StringPool.Lookup(-188007702))
				setup.SetLineStyle((LineStyle2)reader.ReadValueAsInt32(0));
			else if(reader.GetLocalName() == StringPool.Lookup(-187938571))
			{
				// The value read defaults to 100. Values outside 10 to 400 are ignored, so 5 or
				// 500 keeps the previous zoom.
				int zoom = reader.ReadValueAsInt32(100);
				if(zoom >= 10 && zoom <= 400)
					setup.SetZoom(zoom);
			}
			else if(reader.GetLocalName() == StringPool.Lookup(-187707662))
				context.reference = reader.ReadReference();
		}
		// MoveToElement leaves the attributes, so Skip consumes the whole element.
		reader.MoveToElement();
		reader.Skip();
	}

	private static void ResetResolution(PageSetup setup)
	{
		setup.SetPrintResolution(600);
	}

	///<summary>Reads the page margins.</summary>
	[Toggle(true)]
	internal static void ReadMeasure(TokenReader reader, PageSetup setup)
	{
		// Margins come only from attributes. Each side accepts either a single letter or its
		// pooled long name, and every value read defaults to 0.25.
		if(!reader.HasAttributes())
		{
			reader.Skip();
			return;
		}

		while(reader.MoveToNextAttribute())
		{
			string name = reader.GetLocalName();
			if(name == "l" || name == StringPool.Lookup(-187748166))
				setup.SetLeftMargin(reader.ReadValueAsDouble(0.25));
			else if(name == "r" || name == StringPool.Lookup(-187748207))
				setup.SetRightMargin(reader.ReadValueAsDouble(0.25));
			else if(name == "t" || name == StringPool.Lookup(-187748209))
				setup.SetTopMargin(reader.ReadValueAsDouble(0.25));
			else if(name == "b" || name == StringPool.Lookup(-187747483))
				setup.SetBottomMargin(reader.ReadValueAsDouble(0.25));
			else if(name == StringPool.Lookup(-187846505))
				setup.SetHeaderMargin(reader.ReadValueAsDouble(0.25));
			else if(name == StringPool.Lookup(-187846482))
				setup.SetFooterMargin(reader.ReadValueAsDouble(0.25));
		}
		reader.MoveToElement();
		reader.Skip();
	}

	[Toggle(true)]
	private void ReadViews(TokenReader reader)
	{
		// An empty views element is skipped; otherwise only children with the matching name are
		// read as views, and the end tag is consumed afterwards.
		if(reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.ReadStartElement();
		while(reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.MoveToContent();
			if(reader.GetNodeType() != NodeKind2.Element)
				reader.Skip();
			else if(reader.GetLocalName() == StringPool.Lookup(-188006893))
				ReadView(reader);
			else
				reader.Skip();
		}
		reader.ReadEndElement();
	}

	[Toggle(true)]
	private void ReadView(TokenReader reader)
	{
		// The chart is marked inactive first, so it becomes active only through the matching
		// attribute.
		sheet.GetCharts()[0].SetActive(false);
		if(reader.HasAttributes())
		{
			while(reader.MoveToNextAttribute())
			{
				// Boolean view attributes default to true when read. Preview mode is on only when
				// the value equals one pooled string.
				if(reader.GetLocalName() == StringPool.Lookup(-188007392))
					sheet.SetSelected(reader.ReadValueAsBool(true));
				else if(reader.GetLocalName() == StringPool.Lookup(-188006685))
					sheet.SetRightToLeft(reader.ReadValueAsBool(true));
				else if(reader.GetLocalName() == StringPool.Lookup(-188006661))
					sheet.SetZoomToFit(reader.ReadValueAsBool(true));
				else if(reader.GetLocalName() == StringPool.Lookup(-188007205))
					sheet.SetPreviewMode(reader.ValueEquals(StringPool.Lookup(-188006752)));
				else if(reader.GetLocalName() == StringPool.Lookup(-188006727))
					sheet.SetZoom(reader.ReadValueAsInt32(100));
				else if(reader.GetLocalName() == StringPool.Lookup(-188007223))
				{
					// The reference is split into the first visible row and column.
					string reference = reader.GetValue();
					int row, column;
					DateConverter3.SplitReference(reference, out row, out column);
					sheet.SetFirstVisibleRow(row);
					sheet.SetFirstVisibleColumn(column);
				}
				else if(reader.GetLocalName() == StringPool.Lookup(-188006775))
					sheet.GetCharts()[0].SetActive(reader.ReadValueAsBool(true));
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	private void ValidateRoot(TokenReader reader)
	{
		// MoveToContent skips leading non-content nodes before the root name is checked.
		reader.MoveToContent();
		if(reader.GetNodeType() != NodeKind2.Element || reader.GetLocalName() != StringPool.Lookup(-188007100))
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187965065));
	}
}
