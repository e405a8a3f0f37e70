/*
 * Reads one element from a TokenReader into a CellData: its attributes give pixel geometry, a
 * style name and a font name, and its child content becomes a list of TextRun4 runs. ReadElement
 * stores the reader in a field, so ReadItems and ReadRun, which it calls for nested elements,
 * advance the same stream. ApplyRuns then joins the run texts and formats each range on a text
 * box. Style and font lookups use tables held by the Document2 given to the constructor.
 */
using System;
using System.Collections;
using System.Text;

/// <exclude />
sealed class ElementReader
{
	/// <summary>
	/// Set by ReadElement and shared with ReadItems and ReadRun, which rely on it being set first.
	/// </summary>
	TokenReader reader;

	Document2 document;

	internal ElementReader(Document2 a)
	{
		this.document = a;
	}

	[ToggleAttribute(true)]
	internal void ReadElement(CellData a, TokenReader b)
	{
		this.reader = b;
		bool isContinue = b.ajif();
		string string1 = null;
		string string2 = null;
		FontSpec borderCollection = null;
		TextRun4 cssAttr;
		// Offsets stay 0 when their attribute is missing, and SetRawGeometry runs even when there
		// are no attributes.
		int left = 0;
		int top = 0;
		int leftIndent = 0;
		int topIndent = 0;
		if (isContinue)
		{
			while (b.ajie())
			{
				string string5 = b.ajii();
				if (string5 == null)
				{
					continue;
				}
				if (string5 == "x")
				{
					// Each length attribute is converted to pixels with the document's alxe
					// setting.
					left = FormatConverter.ConvertLengthToPixels(this.document.alxe, b.ajil());
				}
				else if (string5 == "y")
				{
					top = FormatConverter.ConvertLengthToPixels(this.document.alxe, b.ajil());
				}
				else if (string5 == StringPool.Lookup(-187870036))
				{
					leftIndent = FormatConverter.ConvertLengthToPixels(this.document.alxe, b.ajil());
				}
				else if (string5 == StringPool.Lookup(-187869850))
				{
					topIndent = FormatConverter.ConvertLengthToPixels(this.document.alxe, b.ajil());
				}
				else if (string5 == StringPool.Lookup(-187870512))
				{
					((SpreadsheetRange)a).GetBounds2().azxp(b.ajhr(true));
				}
				else if (string5 == StringPool.Lookup(-187950673))
				{
					string1 = b.ajiq();
				}
				else if (string5 == StringPool.Lookup(-187931129))
				{
					string2 = b.ajiq();
				}
			}
			b.ajid();
		}
		a.SetRawGeometry(Anchor.Absolute, false, left, top, leftIndent, topIndent);
		if (string1 != null)
		{
			PipelineStages varBorder = (PipelineStages)this.document.alxm[string1];
			if (a != null && varBorder != null)
			{
				ShapeLoader.ApplyStyle(a, this.document, varBorder);
			}
		}
		// When ajig reports true, ajhx skips the element and no text is read, so geometry and
		// style are all that get set.
		if (b.ajig())
		{
			b.ajhx();
			return;
		}
		b.ajhq();
		if (string2 != null)
		{
			StyleEntry styleEntry = (StyleEntry)this.document.alxl[string2];
			// A missing style, or a style without a font, falls back to bgfc(0), the same font
			// used when there is no font attribute at all.
			if (styleEntry == null || styleEntry.mcf == null)
			{
				borderCollection = this.document.alxf.GetWorksheets().bcxb().bgfc(0);
			}
			else
			{
				borderCollection = styleEntry.mcf;
			}
		}
		else
		{
			borderCollection = this.document.alxf.GetWorksheets().bcxb().bgfc(0);
		}
		// Whitespace is kept while child text is read and is reset to Default after the end tag,
		// so spaces at the edges of runs survive.
		b.ajhn(ParseMode.PreserveWhitespace);
		ArrayList arrayList = new ArrayList();
		while (b.ajik() != NodeKind2.EndElement)
		{
			b.ajic();
			if (b.ajik() == NodeKind2.EndElement)
			{
				break;
			}
			if (b.ajik() != NodeKind2.Element)
			{
				if (b.ajik() == NodeKind2.Text)
				{
					// Loose text gets no font here, so ApplyRuns gives it the element font.
					cssAttr = new TextRun4();
					cssAttr.Name = b.ajiq();
					arrayList.Add(cssAttr);
				}
				b.ajhx();
			}
			else
			{
				// Child names are compared in lower case, and ajhx skips unknown elements whole.
				string elementName = b.ajii().ToLower();
				if (elementName == StringPool.Lookup(-187791466))
				{
					ReadItems(arrayList);
				}
				else if (elementName == StringPool.Lookup(-187746102))
				{
					ReadRun(arrayList, borderCollection);
				}
				else
				{
					b.ajhx();
				}
			}
		}
		b.ajhy();
		b.ajhn(ParseMode.Default);
		// Runs are applied only to text boxes, and for any other kind the parsed text is dropped.
		if (arrayList.Count != 0 && a.GetKind() == ShapeKind4.TextBox)
		{
			ApplyRuns(arrayList, ((SpreadsheetRange)a).GetBounds2().azxs(), borderCollection);
		}
	}

	internal void ReadItems(ArrayList runs)
	{
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		string text = null;
		TextRun4 cssAttr;
		// The preceding run gets the pooled string appended, so that string sits between its text
		// and this paragraph's text in the joined result.
		if (runs.Count != 0)
		{
			cssAttr = (TextRun4)runs[runs.Count - 1];
			cssAttr.Name = cssAttr.Name + StringPool.Lookup(-187721542);
			runs[runs.Count - 1] = cssAttr;
		}
		if (this.reader.ajif())
		{
			while (this.reader.ajie())
			{
				if (this.reader.ajii() == StringPool.Lookup(-187950673))
				{
					text = this.reader.ajiq();
				}
			}
		}
		FontSpec borderCollection = null;
		if (!string.IsNullOrEmpty(text))
		{
			// A style name that is not in the table leaves the paragraph without its own font.
			StyleEntry styleEntry = (StyleEntry)this.document.alxl[text];
			if (styleEntry != null)
			{
				borderCollection = styleEntry.mcf;
			}
		}
		this.reader.ajhq();
		while (this.reader.ajik() != NodeKind2.EndElement)
		{
			this.reader.ajic();
			if (this.reader.ajik() == NodeKind2.EndElement)
			{
				break;
			}
			if (this.reader.ajik() != NodeKind2.Element)
			{
				if (this.reader.ajik() == NodeKind2.Text)
				{
					cssAttr = new TextRun4();
					cssAttr.Name = this.reader.ajiq();
					// Loose text and nested runs without their own font inherit the paragraph
					// font, which may be null.
					cssAttr.Target = borderCollection;
					runs.Add(cssAttr);
				}
				this.reader.ajhx();
			}
			else
			{
				if (this.reader.ajii().ToLower() == StringPool.Lookup(-187746102))
				{
					this.ReadRun(runs, borderCollection);
				}
				else
				{
					this.reader.ajhx();
				}
			}
		}
		this.reader.ajhy();
	}

	internal void ReadRun(ArrayList runs, FontSpec font)
	{
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		TextRun4 cssAttr = new TextRun4();
		// The caller's font is the default, and a font attribute replaces it with the alxk entry;
		// a null result leaves ApplyRuns to use the element font.
		cssAttr.Target = font;
		if (this.reader.ajif())
		{
			while (this.reader.ajie())
			{
				if (this.reader.ajii() == StringPool.Lookup(-187950673))
				{
					cssAttr.Target = (FontSpec)this.document.alxk[this.reader.ajiq()];
				}
			}
			this.reader.ajid();
		}
		if (this.reader.ajig())
		{
			this.reader.ajhx();
			return;
		}
		this.reader.ajhq();
		while (this.reader.ajik() != NodeKind2.EndElement)
		{
			this.reader.ajic();
			// Text pieces are concatenated, so "ab" followed by "c" gives "abc", and every node is
			// stepped past with ajhx.
			if (this.reader.ajik() == NodeKind2.Text)
			{
				if (cssAttr.Name == null)
				{
					cssAttr.Name = this.reader.ajil();
				}
				else
				{
					cssAttr.Name += this.reader.ajil();
				}
			}
			this.reader.ajhx();
		}
		this.reader.ajhy();
		// A run that saw no text is dropped.
		if (cssAttr.Name != null)
		{
			runs.Add(cssAttr);
		}
	}

	internal static void ApplyRuns(ArrayList runs, StyledText text, FontSpec font)
	{
		StringBuilder stringBuilder = new StringBuilder();
		int num = 0;
		while (num < runs.Count)
		{
			TextRun4 cssText = (TextRun4)runs[num];
			LayoutCell varRow = text.bicc(stringBuilder.Length, cssText.Name.Length);
			stringBuilder.Append(cssText.Name);
			if (cssText.Target == null)
			{
				varRow.GetFormatter().CopyFrom(font, null);
			}
			else
			{
				varRow.GetFormatter().CopyFrom(cssText.Target, null);
			}
			num++;
		}
		text.bibt = stringBuilder.ToString();
		// The element font also becomes the presenter of bicq().
		text.bicq().presenter = font;
	}
}
