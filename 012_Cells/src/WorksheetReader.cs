/*
 * Reads settings from a tokenized document into the workbook held by the document, such as
 * calculation mode and page orientation, plus per-sheet zoom, split and cursor values.
 * ReadDocument moves down two element levels and hands over to ReadBody. ReadBody passes elements
 * with one name to ReadSection, which accepts one section type. That section's body holds options
 * and item sets; item sets hold entries, and entries hold options and sheet sets. Options go to
 * ReadOption, and each sheet entry goes to ReadSheetEntry. Unmatched elements are passed to ajhx.
 */
using System.Runtime.CompilerServices;
internal sealed class WorksheetReader
{
	/// <summary>
	/// reader is replaced on every ReadDocument or ReadBody call. The private Read methods all use
	/// this field, so they can only run after one of those two has set it.
	/// </summary>
	[TrackedAttribute]
	private Document2 document;
	[TrackedAttribute]
	private Workbook workbook;
	[TrackedAttribute]
	private TokenReader reader;

	internal WorksheetReader(Document2 document)
	{
		this.document = document;
		this.workbook = this.document.alxf;
	}

	internal void ReadDocument(TokenReader reader)
	{
		this.reader = reader;
		if (reader.ajig())
		{
			reader.ajhx();
		}
		else
		{
			// Two rounds of ajhq and ReadToElement move down two levels before the body. If either
			// round finds no element, the method stops without reading anything.
			for (int i = 0; i < 2; i++)
			{
				reader.ajhq();
				if (!NodeLookup.ReadToElement(reader))
				{
					return;
				}
			}
			this.ReadBody(reader);
		}
	}

	internal void ReadBody(TokenReader reader)
	{
		this.reader = reader;
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			// The element name is lowercased before the comparison, so any capitalization of the
			// expected name reaches ReadSection.
			if (reader.ajii().ToLower() != StringPool.Lookup(-187937090))
			{
				reader.ajhx();
			}
			else
			{
				this.ReadSection();
			}
		}
	}

	private void ReadSection()
	{
		// Only the attribute whose name matches the pooled key is kept. If it appears more than
		// once the last value wins; if it is missing, the element is skipped.
		string text = null;
		if (this.reader.ajif())
		{
			while (this.reader.ajie())
			{
				if (this.reader.ajii() == StringPool.Lookup(-187747854))
				{
					text = this.reader.ajiq();
				}
			}
			this.reader.ajid();
		}
		if (text == null)
		{
			this.reader.ajhx();
			return;
		}
		// When the name starts with the pooled prefix, its first four characters are dropped
		// before the comparison below.
		if (text.StartsWith(StringPool.Lookup(-187937132)))
		{
			text = text.Substring(4);
		}
		if (text == StringPool.Lookup(-187937127))
		{
			this.ReadSectionBody();
		}
		else
		{
			this.reader.ajhx();
		}
	}

	private void ReadSectionBody()
	{
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		this.reader.ajhq();
		while (NodeLookup.ReadToElement(this.reader))
		{
			string text;
			if ((text = this.reader.ajii()) == StringPool.Lookup(-187940491))
			{
				this.ReadOption();
				continue;
			}
			if (text == StringPool.Lookup(-187940537))
			{
				this.ReadItemSet();
				continue;
			}
			this.reader.ajhx();
		}
	}

	private void ReadItemSet()
	{
		bool flag = false;
		if (this.reader.ajif())
		{
			while (this.reader.ajie())
			{
				if (this.reader.ajii() == StringPool.Lookup(-187747854))
				{
					// flag keeps the result of ajho for the last matching attribute. If that
					// attribute is missing, or the element is empty, the whole item set is
					// skipped.
					flag = this.reader.ajho(StringPool.Lookup(-187940571));
				}
			}
			this.reader.ajid();
		}
		if (!flag || this.reader.ajig())
		{
			this.reader.ajhx();
		}
		else
		{
			this.reader.ajhq();
			while (NodeLookup.ReadToElement(this.reader))
			{
				if (this.reader.ajii() == StringPool.Lookup(-187940567))
				{
					this.ReadItemEntry();
				}
				else
				{
					this.reader.ajhx();
				}
			}
		}
	}

	private void ReadItemEntry()
	{
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		this.reader.ajhq();
		while (NodeLookup.ReadToElement(this.reader))
		{
			string text;
			if ((text = this.reader.ajii()) == StringPool.Lookup(-187940491))
			{
				this.ReadOption();
				continue;
			}
			if (text == StringPool.Lookup(-187940595))
			{
				this.ReadSheetSet();
				continue;
			}
			this.reader.ajhx();
		}
	}

	private void ReadSheetSet()
	{
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		this.reader.ajhq();
		while (NodeLookup.ReadToElement(this.reader))
		{
			if (this.reader.ajii() == StringPool.Lookup(-187940567))
			{
				this.ReadSheetEntry();
			}
			else
			{
				this.reader.ajhx();
			}
		}
	}

	[ToggleAttribute(true)]
	private void ReadSheetEntry()
	{
		// The attribute name is lowercased here, unlike in ReadSection. If no sheet matches the
		// value, or the element is empty, the entry and all its options are skipped.
		Worksheet3 worksheet = null;
		if (this.reader.ajif())
		{
			while (this.reader.ajie())
			{
				if (this.reader.ajii().ToLower() == StringPool.Lookup(-187747854))
				{
					worksheet = this.workbook.GetWorksheets().bcwi(this.reader.ajiq());
				}
			}
			this.reader.ajid();
		}
		if (worksheet == null || this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		// Defaults used when an option is absent: zoom 100, preview zoom 60 and active pane 2.
		// showFlag starts at -1, meaning no value was read, in which case opp is not called.
		string name = null;
		string value = null;
		int cursorColumn = 0;
		int cursorRow = 0;
		int horizontalMode = 0;
		int verticalMode = 0;
		int horizontalSplit = 0;
		int verticalSplit = 0;
		int activePane = 2;
		int previewMode = 0;
		int zoom = 100;
		int previewZoom = 60;
		int horizontalOffset = 0;
		int verticalCell = 0;
		int verticalOffset = 0;
		int horizontalCell = 0;
		int showFlag = -1;
		this.reader.ajhq();
		while (NodeLookup.ReadToElement(this.reader))
		{
			// An empty option element carries nothing, so it is skipped.
			if (this.reader.ajig())
			{
				this.reader.ajhx();
				continue;
			}
			if (this.reader.ajii() == StringPool.Lookup(-187940491))
			{
				if (this.reader.ajif())
				{
					while (this.reader.ajie())
					{
						string attribute = this.reader.ajii().ToLower();
						if (attribute == StringPool.Lookup(-187747854))
						{
							name = this.reader.ajiq();
						}
						else if (attribute == StringPool.Lookup(-187747941))
						{
							this.reader.ajiq();
						}
					}
					this.reader.ajid();
				}
				value = this.reader.ajia();
				if (name != null)
				{
					if (name == StringPool.Lookup(-187940357))
					{
						// Each recognised name parses its value with StringConverter.ParseInt; a
						// name that matches none of them leaves every setting at its default.
						horizontalMode = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940397))
					{
						// The preview zoom takes its own stored value.
						previewZoom = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940437))
					{
						cursorColumn = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940479))
					{
						cursorRow = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940612))
					{
						previewMode = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940659))
					{
						// Three states: 1 when the value equals the shared pooled token, 0 for any
						// other value, and -1 if the option never appeared.
						showFlag = ((value == StringPool.Lookup(-187809282)) ? 1 : 0);
					}
					else if (name == StringPool.Lookup(-187940383))
					{
						verticalMode = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940449))
					{
						activePane = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940748))
					{
						verticalSplit = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940790))
					{
						horizontalSplit = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940818))
					{
						horizontalOffset = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940805))
					{
						verticalCell = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940841))
					{
						verticalCell = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940639))
					{
						horizontalCell = StringConverter.ParseInt(value);
					}
					else if (name == StringPool.Lookup(-187940654))
					{
						zoom = StringConverter.ParseInt(value);
					}
				}
			}
			else
			{
				this.reader.ajhx();
			}
		}
		if (showFlag != -1)
		{
			worksheet.opp(showFlag == 1);
		}
		// Any nonzero preview mode calls oqs(true) and applies previewZoom instead of zoom. For
		// example, preview mode 1 with no preview zoom option gives the sheet 60.
		if (previewMode != 0)
		{
			worksheet.oqs(true);
			worksheet.opq(previewZoom);
		}
		else
		{
			worksheet.opq(zoom);
		}
		// When both modes are 0, the sheet gets DateConverter3.bbyy of the cursor, then
		// horizontalCell and horizontalOffset, and the method returns before any pane work.
		if (horizontalMode == 0 && verticalMode == 0)
		{
			worksheet.opy(DateConverter3.bbyy(cursorRow, cursorColumn));
			worksheet.opx(horizontalCell);
			worksheet.opy(horizontalOffset);
			return;
		}
		// Mode 1 on either axis selects the scaled form below. Other nonzero modes, such as 2,
		// take the count form, and opu receives the inverse of this choice.
		bool absolute = verticalMode == 1 || horizontalMode == 1;
		worksheet.opu(!absolute);
		BorderSet panes = worksheet.opt().ajan();
		// Three cases follow: vertical mode 0, horizontal mode 0, and both nonzero. Each case sets
		// the panes, calls aksm, then maps activePane to an akse argument.
		if (verticalMode == 0)
		{
			if (absolute)
			{
				// The split is multiplied by 15, so a split of 40 passes 600, with horizontalCell
				// as the third argument.
				panes.akse(horizontalSplit * 15, 0, horizontalCell, 0);
			}
			else
			{
				// Example: a split of 5 with horizontalOffset 2 gives a count of 3.
				int columnCount = horizontalSplit - horizontalOffset;
				panes.aksf(horizontalSplit, 0, columnCount, 0);
			}
			panes.aksm();
			if (activePane == 2)
			{
				panes.akse(3);
			}
			else if (activePane == 3)
			{
				panes.akse(1);
			}
		}
		else if (horizontalMode == 0)
		{
			if (absolute)
			{
				panes.akse(0, verticalSplit * 15, 0, verticalCell);
			}
			else
			{
				int rowCount = verticalSplit - verticalOffset + 1;
				panes.aksf(0, verticalSplit, 0, rowCount);
			}
			panes.aksm();
			// In this case activePane 0 maps to 3 and 2 maps to 2; any other value makes no call.
			if (activePane == 0)
			{
				panes.akse(3);
			}
			else if (activePane == 2)
			{
				panes.akse(2);
			}
		}
		else
		{
			if (absolute)
			{
				panes.akse(horizontalSplit * 15, verticalSplit * 15, horizontalCell, verticalCell);
			}
			else
			{
				int columnCount = horizontalSplit - horizontalOffset;
				int rowCount = verticalSplit - verticalOffset;
				panes.aksf(horizontalSplit, verticalSplit, columnCount, rowCount);
			}
			panes.aksm();
			// With both axes set, all four pane values are mapped: 0 to 3, 1 to 1, 2 to 2 and 3 to
			// 0. Values outside 0 to 3 make no call.
			switch (activePane)
			{
			case 0:
				panes.akse(3);
				break;
			case 1:
				panes.akse(1);
				break;
			case 2:
				panes.akse(2);
				break;
			case 3:
				panes.akse(0);
				break;
			}
		}
		// Reached only when a mode is nonzero, because the no-split case returned earlier; the
		// cursor goes through bbyy here too.
		worksheet.opt().aizt.aida(DateConverter3.bbyy(cursorRow, cursorColumn));
	}

	[ToggleAttribute(true)]
	private void ReadOption()
	{
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		string name = null;
		if (this.reader.ajif())
		{
			while (this.reader.ajie())
			{
				string attribute = this.reader.ajii().ToLower();
				if (attribute == StringPool.Lookup(-187747854))
				{
					name = this.reader.ajiq();
				}
				else if (attribute == StringPool.Lookup(-187747941))
				{
					this.reader.ajiq();
				}
			}
			this.reader.ajid();
		}
		string value = this.reader.ajia();
		if (name == null)
		{
			return;
		}
		if (name == StringPool.Lookup(-187940702))
		{
			// Several options below act only when the value differs from the shared pooled token;
			// they then pass false to the same member on every worksheet. A matching value changes
			// nothing.
			if (value != StringPool.Lookup(-187809282))
			{
				for (int k = 0; k < this.workbook.GetWorksheets().Count; k++)
				{
					this.workbook.GetWorksheets()[k].opw(false);
				}
			}
		}
		else if (name == StringPool.Lookup(-187940679))
		{
			// The pooled token selects CalcMode.Automatic; any other value selects Manual.
			this.workbook.GetSettings().bslc.cahm((value == StringPool.Lookup(-187809282)) ? CalcMode.Automatic : CalcMode.Manual);
		}
		else if (name == StringPool.Lookup(-187940715))
		{
			// The value names a sheet. bcvp is called with that sheet's orp() only when the lookup
			// finds it, so an unknown name is ignored.
			Worksheet3 worksheet = this.workbook.GetWorksheets().bcwi(value);
			if (worksheet != null)
			{
				this.workbook.GetWorksheets().bcvp(worksheet.orp());
			}
		}
		else if (name == StringPool.Lookup(-187939993))
		{
			if (value == StringPool.Lookup(-187721598))
			{
				this.workbook.GetSettings().bsna(false);
			}
		}
		else if (name == StringPool.Lookup(-187939974))
		{
			if (value == StringPool.Lookup(-187721598))
			{
				this.workbook.GetSettings().bsmz(false);
			}
			else
			{
				// The value is clamped from above only: 1500 becomes 1000, 250 stays 250, and
				// small or negative values pass through unchanged.
				int val = StringConverter.ParseInt(value);
				val = ((val <= 1000) ? val : 1000);
				this.workbook.GetSettings().bsmv(val);
			}
		}
		else if (name == StringPool.Lookup(-187940005))
		{
			int num = StringConverter.ParseInt(value);
			// Zero and the other listed constant leave the sheets unchanged. Any other value goes
			// to Color.FromArgb, whose top byte becomes the alpha, and the same color is applied
			// to every sheet.
			if (num != 0 && num != 12632256)
			{
				System.Drawing.Color color = System.Drawing.Color.FromArgb(num);
				for (int i = 0; i < this.workbook.GetWorksheets().Count; i++)
				{
					this.workbook.GetWorksheets()[i].opp(color);
				}
			}
		}
		else if (name == StringPool.Lookup(-187940053))
		{
			if (value != StringPool.Lookup(-187809282))
			{
				this.workbook.GetSettings().bsmx(false);
			}
		}
		else if (name == StringPool.Lookup(-187940092))
		{
			if (value != StringPool.Lookup(-187809282))
			{
				for (int l = 0; l < this.workbook.GetWorksheets().Count; l++)
				{
					this.workbook.GetWorksheets()[l].opr(false);
				}
			}
		}
		else if (name == StringPool.Lookup(-187940066))
		{
			if (value != StringPool.Lookup(-187809282))
			{
				for (int m = 0; m < this.workbook.GetWorksheets().Count; m++)
				{
					this.workbook.GetWorksheets()[m].opy(false);
				}
			}
		}
		else if (name == StringPool.Lookup(-187940659))
		{
			if (value != StringPool.Lookup(-187809282))
			{
				for (int n = 0; n < this.workbook.GetWorksheets().Count; n++)
				{
					this.workbook.GetWorksheets()[n].opp(false);
				}
			}
		}
		else if (name == StringPool.Lookup(-187939856))
		{
			// Unlike the options above, this one acts on a match: the pooled token sets every
			// worksheet to PrintMode.Landscape, and any other value leaves print mode alone.
			if (value == StringPool.Lookup(-187809282))
			{
				for (int j = 0; j < this.workbook.GetWorksheets().Count; j++)
				{
					this.workbook.GetWorksheets()[j].opc(PrintMode.Landscape);
				}
			}
		}
	}
}
