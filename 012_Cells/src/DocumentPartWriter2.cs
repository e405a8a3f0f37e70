/*
 * Writes one worksheet, picked by Index from host.awvn, into an embedded part and returns that
 * part's name, or null if the work is cancelled or Index is -1. WriteElement opens the part
 * through host.awwe. When the handler's bywg() is fjj.All, it first writes the outer wrapper: head
 * links, sheet name, body header and, if asked, the settings and column-group block. It then calls
 * WriteRecordBody. That method may write a separate background-image part, then either a
 * layout-driven body (ixg) or a chart render, then the query and filter sections. The sheet
 * objects it changes during writing are restored in a finally block. Each part goes to
 * host.awvz.lpc before it is written and to host.awvz.lpd once its content is done.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Each instance is bound to one sheet. Options and Node are read from the host in the constructor
/// and are not read again.
/// </summary>
internal sealed class DocumentPartWriter2
{
	/// <summary>
	/// The workbook taken from host.awvj. Here it is only used for the cancellation check at the
	/// start of WriteElement.
	/// </summary>
	[TrackedAttribute]
	internal Workbook Options;

	/// <summary>
	/// The sheet at host.awvn[Index]. Every helper reads its sheet data from this object.
	/// </summary>
	[TrackedAttribute]
	internal Worksheet3 Node;

	/// <summary>
	/// Zero-based sheet position. Part names use Index + 1, and WriteElement returns null at once
	/// when this is -1.
	/// </summary>
	internal int Index;

	/// <summary>
	/// Replaced by WriteElement on every call, so helpers that read Element see the handler passed
	/// to the latest WriteElement call.
	/// </summary>
	[TrackedAttribute]
	internal HtmlHandler Element;

	[TrackedAttribute]
	private Host host;

	internal DocumentPartWriter2(Host owner, int index, HtmlHandler handler)
	{
		Element = handler;
		host = owner;
		Index = index;
		Options = owner.awvj;
		Node = owner.awvn[index];
	}

	/// <summary>
	/// Returns the part name, or null when cancelled or when Index is -1; in those cases no part is
	/// created. The outer wrapper is written only in fjj.All mode; the record body is written in
	/// every mode.
	/// </summary>
	internal string WriteElement(HtmlHandler handler)
	{
		Element = handler;
		if (Options.CancellationChecker.zne())
		{
			return null;
		}
		if (Index == -1)
		{
			return null;
		}
		// FormatPartName passes Index + 1 to the padding call, so index 0 gives the number 1 at
		// width 3.
		string text = FormatPartName(Index);
		EmbeddedPart part = new EmbeddedPart();
		// The part's name is set before handler.byve().lpc sees the part, so that observer can
		// read bdkk.
		part.bdkk = host.awwe(text);
		if (handler.byve() != null)
		{
			handler.byve().lpc(part);
		}
		CodeWriter writer = host.awwe(text, part);
		// In any other mode only the record body is written, with no wrapper around it.
		if (Element.bywg() == fjj.All)
		{
			writer.biey(StringPool.Lookup(-187890619));
			writer.bifd();
			writer.biey(true, Node.opy());
			writer.bifd();
			writer.bifa();
			writer.biey(false);
			WriteHeadLinks(writer);
			WriteSheetName(writer);
			// Stays empty unless handler.byvp() is true. In that case the separate tab part is
			// written first, and its name is passed to WriteBodyHeader.
			string src = string.Empty;
			if (handler.byvp())
			{
				src = WriteTabFile(handler);
			}
			WriteBodyHeader(writer, src, part.bdkk);
			// The settings block, made of page settings then column groups, is written only when
			// handler.bywd() is true.
			if (handler.bywd())
			{
				writer.biez(StringPool.Lookup(-187889946));
				WritePageSettings(writer);
				WriteColumns(writer);
				writer.biez(StringPool.Lookup(-187884660));
			}
			writer.bifb();
			writer.bifd();
		}
		WriteRecordBody(writer, handler);
		// These closing lines match the opening lines written under the same fjj.All condition
		// above.
		if (Element.bywg() == fjj.All)
		{
			writer.bifd();
			writer.biez();
			writer.bifd();
		}
		// The writer is closed with bife before the part goes to host.awvz.lpd.
		writer.bife();
		host.awvz.lpd(part);
		return text;
	}

	/// <summary>
	/// Builds prefix + padded (index + 1) + suffix. WriteBodyHeader builds the same key inline to
	/// look it up in host.awwa, so the two must stay in step.
	/// </summary>
	internal static string FormatPartName(int index)
	{
		return StringPool.Lookup(-187882661) + StyleFormatter.PadNumber(index + 1, 3) + StringPool.Lookup(-187815463);
	}

	/// <summary>
	/// Joins bhma() of items[start] up to items[end - 1] with commas and no trailing comma. For
	/// example, start 0 and end 3 give "a,b,c". When start &gt;= end the result is an empty string.
	/// </summary>
	internal string JoinItemNames(RectangleSet items, int start, int end)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = start; i < end; i++)
		{
			if (i > start)
			{
				stringBuilder.Append(',');
			}
			CellRange6 range = items[i];
			stringBuilder.Append(range.bhma());
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Walks the groups from Node.osm(). The loop breaks at the first group with no entries, so any
	/// later groups are skipped even if they hold entries. Each group writes an opening line, an
	/// optional spans line and one block per cell, then a closing line.
	/// </summary>
	internal void WriteColumns(CodeWriter writer)
	{
		CellRowCollection rows = Node.osm();
		for (int i = 0; i < rows.Count; i++)
		{
			RangeGroup group = rows[i];
			if (group.EntryCount() == 0)
			{
				break;
			}
			writer.biez(StringPool.Lookup(-187865324));
			// The spans line is written only when spans is present and holds at least one item.
			if (group.spans != null && group.spans.Size() > 0)
			{
				string value = JoinItemNames(group.spans, 0, group.spans.Size());
				writer.biez(StringPool.Lookup(-187865103) + value + StringPool.Lookup(-187865139));
			}
			for (int j = 0; j < group.EntryCount(); j++)
			{
				Cell4 cell = group[j];
				writer.biez(StringPool.Lookup(-187865124));
				// A border name is looked up only for cells whose arqz() is bypm and whose arpt is
				// not byvj. A null name writes nothing.
				if (cell.arqz() == CellKind7.bypm && cell.arpt != ArgumentKind.byvj)
				{
					string text = StyleFormatter.GetCellBorderName(cell);
					if (text != null)
					{
						writer.biez(StringPool.Lookup(-187865164) + text + StringPool.Lookup(-187865201));
					}
				}
				// Every cell writes its arqr() value. Cells whose arpt is byst or bysw also write
				// arqs().
				writer.biez(StringPool.Lookup(-187865190) + StyleFormatter.FormatFormulaValue(cell.arqr()) + StringPool.Lookup(-187865488));
				if (cell.arpt == ArgumentKind.byst || cell.arpt == ArgumentKind.bysw)
				{
					writer.biez(StringPool.Lookup(-187865534) + StyleFormatter.FormatFormulaValue(cell.arqs()) + StringPool.Lookup(-187865512));
				}
				string text2 = StyleFormatter.GetCellStyleCss(cell);
				string value2 = StringPool.Lookup(-187865558) + text2 + StringPool.Lookup(-187863485);
				writer.biez(StringPool.Lookup(-187865544) + value2);
				writer.biez(StringPool.Lookup(-187865578));
			}
			writer.biez(StringPool.Lookup(-187865367));
		}
	}

	/// <summary>
	/// Takes text from Node.oph().apmm.ptc(8192). It writes the text, framed by two pooled lines,
	/// only when the text is non-null and Node.opo() differs from one pooled string.
	/// </summary>
	internal void WriteEmbeddedData(CodeWriter writer)
	{
		string text = Node.oph().apmm.ptc(8192);
		if (text != null && !StringPool.Lookup(-187813344).Equals(Node.opo()))
		{
			writer.biez(StringPool.Lookup(-187865387));
			writer.biey(text);
			writer.biey(StringPool.Lookup(-187864847));
		}
	}

	/// <summary>
	/// Writes the sheet name only when host.awwe() is true. WriteBodyHeader runs its awvk block
	/// only when this is false, so the two never both run.
	/// </summary>
	private void WriteSheetName(CodeWriter writer)
	{
		if (host.awwe())
		{
			writer.biez(StringPool.Lookup(-187889755) + Node.opo() + StringPool.Lookup(-187889749));
		}
	}

	/// <summary>
	/// Installs per-call sheet state: a new LayoutMarker, a new zt with 16383, pivotTables.swx(),
	/// and bigi(Auto) when shapes exist. The finally block undoes each of these. On success the
	/// writer then gets bifd and bife again after the finally.
	/// </summary>
	internal void WriteRecordBody(CodeWriter writer, HtmlHandler handler)
	{
		// True only when the sheet has at least one shape. The same flag decides whether
		// aify().bigj() is called in the finally block, so bigi and bigj stay paired.
		bool flag = Node.orl() != null && Node.orl().Count > 0;
		Worksheet2 sheet = Node.opj();
		sheet.aiet = new LayoutMarker(sheet, -1, -1);
		sheet.aies = new zt(sheet, 16383);
		if (Node.pivotTables != null)
		{
			Node.pivotTables.swx();
		}
		if (flag)
		{
			sheet.aify().bigi(ColorValue.Auto);
		}
		try
		{
			if (Element.bywg() == fjj.All)
			{
				// Builds one line, ending with '>', out of a pooled start plus optional image,
				// color and zoom parts.
				StringBuilder stringBuilder2 = new StringBuilder(100);
				stringBuilder2.Append(StringPool.Lookup(-187865462));
				// When osk() returns image bytes, they are written as a separate image part and
				// referenced from this line.
				if (Node.osk() != null)
				{
					EmbeddedPart imagePart = new EmbeddedPart();
					int imageNumber;
					ShapeCollection2 shapes = Node.orl();
					if (shapes != null)
					{
						// The image number is one past the shape count. With two shapes it is 3;
						// with no shape collection it is 1.
						imageNumber = shapes.Count + 1;
					}
					else
					{
						imageNumber = 1;
					}
					string text = StringPool.Lookup(-187860622) + Node.orp().ToString() + StringPool.Lookup(-187701736) + ColorCodec.agrl(imageNumber) + StringPool.Lookup(-187749589) + StyleFormatter.GetFormatKey(handler.byvf());
					imagePart.bdkk = host.awwe(text);
					host.awvz.lpc(imagePart);
					// The BMP test comes first, so a BMP source is saved as PNG even when the
					// target format is SVG. The SVG path passes the image size and the raw bytes
					// to an AnnotationField instead of saving the image.
					Image image = Image.FromStream(new MemoryStream(Node.osk()));
					try
					{
						if (image.RawFormat.Equals(ImageFormat.Bmp))
						{
							image.Save(imagePart.bdkm, ImageFormat.Png);
						}
						else if (Element.byvf().bneq() == ImageFormatCode.Svg)
						{
							AnnotationField field = new AnnotationField(Node.ork());
							field.albr(image.Width);
							field.akxy(image.Height);
							field.btrc(Node.osk());
							field.akxx(imagePart.bdkm, Element.byvf());
						}
						else
						{
							image.Save(imagePart.bdkm, ImageFormat.Png);
						}
					}
					finally
					{
						if (image != null)
						{
							image.Dispose();
						}
					}
					host.awvz.lpd(imagePart);
					// When the workbook has exactly one sheet, the reference uses bdkl, or bdkr()
					// if bdkl is null, in place of the built name.
					if (host.awvn.Length == 1)
					{
						text = ((imagePart.bdkl != null) ? imagePart.bdkl : imagePart.bdkr());
					}
					stringBuilder2.Append(StringPool.Lookup(-187860672)).Append(text).Append(StringPool.Lookup(-187864205));
				}
				ColumnInfo2 columnInfo;
				// Color is skipped when handler.byug(Node) is true. colorIndex becomes -1 when
				// there is no column info, and both -1 and 15 write nothing.
				if (!handler.byug(Node))
				{
					columnInfo = Node.opj().aihl().bxnj;
					int colorIndex = (columnInfo != null) ? columnInfo.aark() : (-1);
					if (colorIndex != 15 && colorIndex != -1)
					{
						stringBuilder2.Append(StringPool.Lookup(-187860643)).Append(ColorCodec.agrl(colorIndex)).Append('\'');
					}
				}
				if (handler.byuk())
				{
					stringBuilder2.Append(StringPool.Lookup(-187860702));
					// orx() is divided by 100, so 150 becomes 1.5 before agrk formats it.
					double zoom = Node.orx() / 100.0;
					stringBuilder2.Append(ColorCodec.agrk(zoom));
					stringBuilder2.Append(StringPool.Lookup(-187860723));
				}
				stringBuilder2.Append('>');
				writer.biez(stringBuilder2.ToString());
				stringBuilder2 = null;
				writer.bifd();
				// The extra line needs both awvy.byuu() and a non-null host.awvi.
				if (host.awvy.byuu() && host.awvi != null)
				{
					string value = StringPool.Lookup(-187860500) + host.awvi + StringPool.Lookup(-187860600);
					writer.biez(value);
				}
			}
			// The embedded data is written in both modes, after the opening line but before the
			// sheet body.
			WriteEmbeddedData(writer);
			LayoutInfo layout = null;
			// State bzbm renders through LayoutInfo and ixg, and state byzs renders the chart. Any
			// other state writes no body, and layout stays null, so the query and filter sections
			// below are skipped.
			if (Node.opn() == SheetState.bzbm)
			{
				layout = new LayoutInfo(host, Node, handler);
				new ixg(host, layout, writer, handler).buhq();
			}
			else if (Node.opn() == SheetState.byzs)
			{
				WritePivotTable(writer);
			}
			writer.bifd();
			// The query section comes before the filter section, and both read the layout created
			// above.
			WriteQuerySection(writer, layout);
			WriteFilterSection(writer, layout);
			if (Element.bywg() == fjj.All)
			{
				writer.biez(StringPool.Lookup(-187889705));
			}
		}
		finally
		{
			// These run even when writing throws, so the sheet never keeps the temporary marker,
			// zt, color or pivot state.
			sheet.aigf();
			sheet.aige();
			if (flag)
			{
				sheet.aify().bigj();
			}
			if (Node.pivotTables != null)
			{
				Node.pivotTables.swy();
			}
			writer.bife();
		}
		writer.bifd();
		writer.bife();
	}

	/// <summary>
	/// Runs only when a layout exists and awvy.byun() is 0. When awvy.bywl() is true, the fixed
	/// lines are framed by one extra line before and one after.
	/// </summary>
	private void WriteFilterSection(CodeWriter writer, LayoutInfo layout)
	{
		if (layout != null && host.awvy.byun() == 0)
		{
			writer.biez(StringPool.Lookup(-187860580));
			if (host.awvy.bywl())
			{
				writer.biez(StringPool.Lookup(-187889873));
			}
			writer.biez(StringPool.Lookup(-187860910));
			writer.biez(StringPool.Lookup(-187699798));
			writer.biez(StringPool.Lookup(-187860991));
			writer.biez(StringPool.Lookup(-187860739));
			writer.biez(StringPool.Lookup(-187860856));
			writer.biez(StringPool.Lookup(-187860192));
			writer.biez(StringPool.Lookup(-187860201));
			writer.biez(StringPool.Lookup(-187860001));
			writer.biez(StringPool.Lookup(-187720493));
			writer.biez(StringPool.Lookup(-187860380));
			writer.biez(StringPool.Lookup(-187699798));
			writer.biez(StringPool.Lookup(-187860991));
			writer.biez(StringPool.Lookup(-187860416));
			writer.biez(StringPool.Lookup(-187720493));
			if (host.awvy.bywl())
			{
				writer.biez(StringPool.Lookup(-187890226));
			}
			writer.biez(StringPool.Lookup(-187884909));
		}
	}

	/// <summary>
	/// Runs when the layout has a non-zero extraCount or a non-empty ajme. A negative extraCount
	/// passes this test but not the &gt; 0 test below.
	/// </summary>
	private void WriteQuerySection(CodeWriter writer, LayoutInfo layout)
	{
		if (layout != null && (layout.extraCount != 0 || layout.ajme.bmrm() != 0))
		{
			writer.biez(StringPool.Lookup(-187860580));
			if (layout.Context.awvy.bywl())
			{
				writer.biez(StringPool.Lookup(-187889873));
			}
			writer.biez(StringPool.Lookup(-187860437));
			writer.biez(StringPool.Lookup(-187886931));
			writer.biez(StringPool.Lookup(-187860451));
			if (layout.extraCount > 0)
			{
				// extraCount is written in decimal between two pooled strings.
				writer.biez(StringPool.Lookup(-187860242) + layout.extraCount.ToString() + StringPool.Lookup(-187860275));
				writer.biez(StringPool.Lookup(-187860272));
				writer.biez(StringPool.Lookup(-187860315));
				writer.biez(StringPool.Lookup(-187860335));
				writer.biez(StringPool.Lookup(-187859594));
				writer.biez(StringPool.Lookup(-187859641));
				writer.biez(StringPool.Lookup(-187888110));
				writer.biez(StringPool.Lookup(-187877615));
			}
			if (layout.ajme.bmrm() > 0)
			{
				// Joins every ajme entry with commas between a pooled prefix and suffix; three
				// entries give "a,b,c".
				StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187859659));
				for (int i = 0; i < layout.ajme.bmrm(); i++)
				{
					if (i != 0)
					{
						stringBuilder.Append(',');
					}
					stringBuilder.Append(layout.ajme[i]);
				}
				stringBuilder.Append(StringPool.Lookup(-187859705));
				writer.biez(stringBuilder.ToString());
				writer.biez(StringPool.Lookup(-187859698));
				writer.biez(StringPool.Lookup(-187860272));
				writer.biez(StringPool.Lookup(-187859460));
				writer.biez(StringPool.Lookup(-187860335));
				writer.biez(StringPool.Lookup(-187859594));
				writer.biez(StringPool.Lookup(-187859543));
				writer.biez(StringPool.Lookup(-187888110));
				writer.biez(StringPool.Lookup(-187877615));
			}
			writer.biez(StringPool.Lookup(-187881822));
			writer.biez(StringPool.Lookup(-187859567));
			if (layout.Context.awvy.bywl())
			{
				writer.biez(StringPool.Lookup(-187890226));
			}
			writer.biez(StringPool.Lookup(-187884909));
		}
	}

	/// <summary>
	/// Renders only the first item of Node.orc() and returns when the list is empty or that item is
	/// null. If awvy.byut() is true, the render goes inline as base64. Otherwise it goes to its own
	/// part in ImageFormatCode.Html.
	/// </summary>
	private void WritePivotTable(CodeWriter writer)
	{
		if (Node.orc().Count == 0)
		{
			return;
		}
		ChartItem item = Node.orc()[0];
		if (item != null)
		{
			if (host.awvy.byut())
			{
				StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187786725));
				stringBuilder.Append(StringPool.Lookup(-187858995));
				MemoryStream memoryStream = new MemoryStream();
				try
				{
					item.bwou(memoryStream, Element.byvf());
					// GetBuffer can be longer than the written data, so Length limits the encoded
					// bytes to what bwou wrote.
					string str = Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
					stringBuilder.Append(str);
					stringBuilder.Append('"');
					stringBuilder.Append(StringPool.Lookup(-187859040));
				}
				finally
				{
					memoryStream.Dispose();
				}
				writer.biez(stringBuilder.ToString());
				return;
			}
			bool flag = false;
			try
			{
				// The access mode is switched temporarily, with a white color, for the HTML
				// render. It is switched back only if it was changed, also when an exception
				// is thrown, and the exception is passed on to the caller.
				if (item.bwqt().kfy().bntt() == AccessKind.bput)
				{
					item.bwqt().kfy().bntk(AccessKind.bpuw);
					item.bwqt().kfy().bntl(Color.White);
					flag = true;
				}
				// The name comes from Node.opo() between two pooled strings, is URL-encoded, and
				// is then passed to host.awwe to get the part name.
				string text = StringPool.Lookup(-187859022) + Node.opo() + StringPool.Lookup(-187704887);
				text = StyleFormatter.UrlEncode(text);
				string text2 = host.awwe(text);
				EmbeddedPart part = new EmbeddedPart();
				part.bdko = true;
				part.bdkk = text2;
				host.awvz.lpc(part);
				item.bwou(part.bdkm, ImageFormatCode.Html);
				host.awvz.lpd(part);
				// The reference line uses host.awwe(part), which is called after the part has been
				// handed to lpd.
				text = host.awwe(part);
				string value = StringPool.Lookup(-187786725) + text + StringPool.Lookup(-187859040);
				writer.biez(value);
			}
			finally
			{
				if (flag)
				{
					item.bwqt().kfy().bntk(AccessKind.bput);
				}
			}
		}
	}

	/// <summary>
	/// Writes the awvk line if it is set. Then it writes a link line built from the host.awwa entry
	/// when that entry exists and awvy.byvo() is true, or a fixed fallback line otherwise. A final
	/// fixed line always follows.
	/// </summary>
	private void WriteHeadLinks(CodeWriter writer)
	{
		if (host.awvk != null)
		{
			writer.biez(StringPool.Lookup(-187866747) + host.awvk + StringPool.Lookup(-187883294));
		}
		string text = (string)host.awwa[StringPool.Lookup(-187883309)];
		if (text != null && host.awvy.byvo())
		{
			writer.biez(StringPool.Lookup(-187889777) + text + StringPool.Lookup(-187883294));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187859066));
		}
		writer.biez(StringPool.Lookup(-187859344));
	}

	/// <summary>
	/// Writes three lines, with location placed between two pooled strings in the middle one.
	/// </summary>
	internal void WriteSection(CodeWriter writer, string location)
	{
		writer.biez(StringPool.Lookup(-187859415));
		writer.biez(StringPool.Lookup(-187859400) + location + StringPool.Lookup(-187697730));
		writer.biez(StringPool.Lookup(-187884189));
	}

	/// <summary>
	/// tabFile is the tab part name, or empty when none was written. pageFile is this sheet's part
	/// name, used only for MHtml output.
	/// </summary>
	private void WriteBodyHeader(CodeWriter writer, string tabFile, string pageFile)
	{
		writer.biez(StringPool.Lookup(-187859435));
		writer.biez(StringPool.Lookup(-187859232));
		writer.biez(StringPool.Lookup(-187859263));
		writer.biez(StringPool.Lookup(-187859285));
		writer.biez(StringPool.Lookup(-187859299));
		writer.biez(StringPool.Lookup(-187862713));
		writer.biez(StringPool.Lookup(-187889862));
		writer.biez(StringPool.Lookup(-187862744));
		if (host.awvy.basg() == DocumentFormat.MHtml)
		{
			WriteSection(writer, host.awvb.atbf + pageFile);
		}
		// This key matches FormatPartName(Index). When awwa maps it, the mapped text must contain
		// the key; otherwise Substring gets -1 and throws ArgumentOutOfRangeException.
		string key = StringPool.Lookup(-187882661) + StyleFormatter.PadNumber(Index + 1, 3) + StringPool.Lookup(-187815463);
		string text = (string)host.awwa[key];
		if (text != null && host.awvy.byvo())
		{
			// Keeps the mapped text up to the key and appends a pooled suffix. For example,
			// "dir/KEY" becomes "dir/" plus the suffix.
			string text2 = text.Substring(0, text.IndexOf(key)) + StringPool.Lookup(-187814314);
			writer.biez(StringPool.Lookup(-187889795) + text2 + StringPool.Lookup(-187883294));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187862779));
		}
		// When awvy.byvp() is true, the tab part is only referenced here; its path is remapped the
		// same way when the awwa entry applies. Otherwise the header is written inline through
		// WriteTitle.
		if (host.awvy.byvp())
		{
			if (text != null && host.awvy.byvo())
			{
				tabFile = ReplaceFileName(tabFile, key, text);
			}
			writer.biez(StringPool.Lookup(-187889795) + tabFile + StringPool.Lookup(-187883294));
		}
		else
		{
			WriteTitle(writer);
		}
		if (host.awvk != null && !host.awwe())
		{
			// When awvy.byuo() is false, the block is framed by the lines at 522 and 557.
			if (!host.awvy.byuo())
			{
				writer.biez(StringPool.Lookup(-187884953));
			}
			writer.biez(StringPool.Lookup(-187884993));
			if (host.awvy.bywl())
			{
				writer.biez(StringPool.Lookup(-187889873));
			}
			if (host.awvy.bywi())
			{
				writer.biez(StringPool.Lookup(-187862544));
				writer.biez(StringPool.Lookup(-187886931));
				writer.biez(StringPool.Lookup(-187862570));
				writer.biez(StringPool.Lookup(-187862599));
				writer.biez(StringPool.Lookup(-187862923));
				// This uses Index as it is, not Index + 1 as in the part names.
				writer.biez(StringPool.Lookup(-187862989) + ColorCodec.agrl(Index) + StringPool.Lookup(-187863011));
				writer.biez(StringPool.Lookup(-187862812));
				writer.biez(StringPool.Lookup(-187862805));
				writer.biez(StringPool.Lookup(-187881822));
				writer.biez(StringPool.Lookup(-187720493));
			}
			writer.biez(string.Empty);
			writer.biez(StringPool.Lookup(-187862876));
			writer.biez(StringPool.Lookup(-187862906) + host.awvk + StringPool.Lookup(-187862174));
			if (host.awvy.bywi())
			{
				writer.biez(StringPool.Lookup(-187866217));
				writer.biez(StringPool.Lookup(-187862156));
			}
			if (host.awvy.bywl())
			{
				writer.biez(StringPool.Lookup(-187890226));
			}
			writer.biez(StringPool.Lookup(-187884909));
			if (!host.awvy.byuo())
			{
				writer.biez(StringPool.Lookup(-187884189));
			}
		}
	}

	/// <summary>
	/// Keeps path up to the first occurrence of key and appends fileName. For example, path "a/b/K"
	/// with key "K" and fileName "t" gives "a/b/t". The key must occur in path.
	/// </summary>
	private static string ReplaceFileName(string fileName, string key, string path)
	{
		return path.Substring(0, path.IndexOf(key)) + fileName;
	}

	/// <summary>
	/// Frames WriteSheetHeader with fixed lines so the header appears inline when there is no
	/// separate tab part.
	/// </summary>
	private void WriteTitle(CodeWriter writer)
	{
		writer.biez(StringPool.Lookup(-187862195));
		writer.biez(StringPool.Lookup(-187889873));
		WriteSheetHeader(writer);
		writer.biez(StringPool.Lookup(-187889872));
		writer.biez(StringPool.Lookup(-187889862));
	}

	/// <summary>
	/// Shared by WriteTitle and WriteTabFile, so the inline header and the tab part carry the same
	/// content. Page margins always follow. The AttributeWriter output is added only when Node is
	/// set, Node.opr() is true and awvy.byvz() is true.
	/// </summary>
	private void WriteSheetHeader(CodeWriter writer)
	{
		if (string.IsNullOrEmpty(host.awvy.byvn()))
		{
			// A null or empty byvn() writes a pooled default; otherwise byvn() is appended to a
			// pooled prefix.
			writer.biey(StringPool.Lookup(-187890222));
		}
		else
		{
			writer.biey(StringPool.Lookup(-187889736) + host.awvy.byvn());
		}
		writer.biez(StringPool.Lookup(-187890266));
		writer.biez(StringPool.Lookup(-187890284));
		WritePageMargins(writer);
		if (Node != null && Node.opr() && host.awvy.byvz())
		{
			new AttributeWriter(host).bjzj(writer, Node);
		}
	}

	/// <summary>
	/// Writes only the sheet header into a part whose name shares FormatPartName's prefix and
	/// padded number but ends in a different suffix. It then closes the writer and returns the
	/// name.
	/// </summary>
	private string WriteTabFile(HtmlHandler handler)
	{
		string text = StringPool.Lookup(-187882661) + StyleFormatter.PadNumber(Index + 1, 3) + StringPool.Lookup(-187882705);
		EmbeddedPart part = new EmbeddedPart();
		CodeWriter writer = host.awwe(text, part);
		WriteSheetHeader(writer);
		writer.bife();
		host.awvz.lpd(part);
		return text;
	}

	/// <summary>
	/// Returns an empty string for null or empty input. Otherwise it drops '\r' and replaces '\n'
	/// and '"' with pooled strings, so "a\r\nb" becomes 'a', the newline replacement, then 'b'.
	/// </summary>
	private string EscapeBreakText(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}
		char[] array = value.ToCharArray();
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < array.Length; i++)
		{
			switch (array[i])
			{
			case '\r':
				continue;
			case '\n':
				stringBuilder.Append(StringPool.Lookup(-187862237));
				continue;
			case '"':
				stringBuilder.Append(StringPool.Lookup(-187862217));
				continue;
			}
			stringBuilder.Append(array[i]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The two header and footer strings come from setup.bmnq(true or false, bana). Each is
	/// escaped, wrapped in a pooled delimiter and trimmed, and written only if the trimmed result
	/// is non-empty.
	/// </summary>
	internal void WritePageMargins(CodeWriter writer)
	{
		PageSetup setup = Node.oqm();
		writer.biez(StringPool.Lookup(-187862213));
		writer.biez(StringPool.Lookup(-187886931));
		string text = StringPool.Lookup(-187751795) + EscapeBreakText(setup.bmnq(true, StringKind.bana)) + StringPool.Lookup(-187751795);
		string text2 = StringPool.Lookup(-187751795) + EscapeBreakText(setup.bmnq(false, StringKind.bana)) + StringPool.Lookup(-187751795);
		text = text.Trim();
		text2 = text2.Trim();
		if (text.Length > 0)
		{
			writer.biez(StringPool.Lookup(-187862257) + text + StringPool.Lookup(-187745842));
		}
		if (text2.Length > 0)
		{
			writer.biez(StringPool.Lookup(-187862041) + text2 + StringPool.Lookup(-187745842));
		}
		// Four setup values are joined by the same pooled separator into one line. bmoe and bmoc
		// follow on lines of their own.
		string value = ColorCodec.agrk(setup.bmon()) + StringPool.Lookup(-187862017) + ColorCodec.agrk(setup.bmoj()) + StringPool.Lookup(-187862017) + ColorCodec.agrk(setup.bmor()) + StringPool.Lookup(-187862017) + ColorCodec.agrk(setup.bmoh()) + StringPool.Lookup(-187862079);
		writer.biez(StringPool.Lookup(-187862069) + value);
		writer.biez(StringPool.Lookup(-187862056) + ColorCodec.agrk(setup.bmoe()) + StringPool.Lookup(-187862079));
		writer.biez(StringPool.Lookup(-187862094) + ColorCodec.agrk(setup.bmoc()) + StringPool.Lookup(-187862079));
		// bmot is written only when bmph() is false.
		if (!setup.bmph())
		{
			writer.biez(StringPool.Lookup(-187862124) + ColorCodec.agrl(setup.bmot()) + StringPool.Lookup(-187745842));
		}
		// One of two pooled values is chosen by whether bmpc() is 0.
		string value2 = ((setup.bmpc() == 0) ? StringPool.Lookup(-187862406) : StringPool.Lookup(-187862411));
		writer.biez(StringPool.Lookup(-187862454) + value2 + StringPool.Lookup(-187745842));
		if (setup.bmny())
		{
			writer.biez(StringPool.Lookup(-187862487));
		}
		if (setup.bmnz())
		{
			writer.biez(StringPool.Lookup(-187862512));
		}
		writer.biez(StringPool.Lookup(-187881822));
	}

	/// <summary>
	/// The settings block has a fixed order: width, optional page line, layout view, zoom, sheet
	/// flags, two counters, extra settings, protection, then a closing line. The width comes from
	/// ToColumnWidthUnits applied to aigq().
	/// </summary>
	internal void WritePageSettings(CodeWriter writer)
	{
		long num = StyleFormatter.ToColumnWidthUnits(Node.opj().aigq());
		writer.biez(StringPool.Lookup(-187862279));
		writer.biez(StringPool.Lookup(-187862318) + num.ToString() + StringPool.Lookup(-187862347));
		if (!Node.oqm().bmok())
		{
			writer.biez(StringPool.Lookup(-187862388));
		}
		WritePageLayoutView(writer);
		WriteZoom(writer);
		if (Node.opz())
		{
			writer.biez(StringPool.Lookup(-187862374));
		}
		// oqv, opr and opu each write a line only when they are false.
		if (!Node.oqv())
		{
			writer.biez(StringPool.Lookup(-187861647));
		}
		if (!Node.opr())
		{
			writer.biez(StringPool.Lookup(-187861669));
		}
		if (!Node.opu())
		{
			writer.biez(StringPool.Lookup(-187861755));
		}
		// orw and orv are written only when they are non-zero.
		if (Node.orw() != 0)
		{
			writer.biez(StringPool.Lookup(-187861532) + ColorCodec.agrl(Node.orw()) + StringPool.Lookup(-187861509));
		}
		if (Node.orv() != 0)
		{
			writer.biez(StringPool.Lookup(-187861538) + ColorCodec.agrl(Node.orv()) + StringPool.Lookup(-187861583));
		}
		WriteExtraSettings(writer);
		// Protection lines are written only when the sheet has a protection object.
		if (Node.protection != null)
		{
			WriteProtection(writer);
		}
		writer.biez(StringPool.Lookup(-187861624));
	}

	/// <summary>
	/// The first three options each write one of two lines. Cell selection writes one line when
	/// both locked and unlocked selection are disallowed, another when only one is disallowed, and
	/// nothing when both are allowed. Each remaining option writes a line only when it is allowed.
	/// </summary>
	private void WriteProtection(CodeWriter writer)
	{
		SheetProtection protection = Node.protection;
		if (!protection.GetAllowEditingContent())
		{
			writer.biez(StringPool.Lookup(-187861908));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187861927));
		}
		if (!protection.GetAllowEditingObject())
		{
			writer.biez(StringPool.Lookup(-187861995));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187861820));
		}
		if (!protection.GetAllowEditingScenario())
		{
			writer.biez(StringPool.Lookup(-187861834));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187861139));
		}
		if (!protection.GetAllowSelectingLockedCell() || !protection.GetAllowSelectingUnlockedCell())
		{
			if (!protection.GetAllowSelectingLockedCell() && !protection.GetAllowSelectingUnlockedCell())
			{
				writer.biez(StringPool.Lookup(-187861157));
			}
			else
			{
				writer.biez(StringPool.Lookup(-187861219));
			}
		}
		if (protection.GetAllowFormattingCell())
		{
			writer.biez(StringPool.Lookup(-187861039));
		}
		if (protection.GetAllowFormattingColumn())
		{
			writer.biez(StringPool.Lookup(-187861068));
		}
		if (protection.GetAllowFormattingRow())
		{
			writer.biez(StringPool.Lookup(-187861106));
		}
		if (protection.GetAllowInsertingColumn())
		{
			writer.biez(StringPool.Lookup(-187861408));
		}
		if (protection.GetAllowInsertingRow())
		{
			writer.biez(StringPool.Lookup(-187861436));
		}
		if (protection.GetAllowInsertingHyperlink())
		{
			writer.biez(StringPool.Lookup(-187861416));
		}
		if (protection.GetAllowDeletingColumn())
		{
			writer.biez(StringPool.Lookup(-187861446));
		}
		if (protection.GetAllowDeletingRow())
		{
			writer.biez(StringPool.Lookup(-187861474));
		}
		if (protection.GetAllowSorting())
		{
			writer.biez(StringPool.Lookup(-187861262));
		}
		if (protection.GetAllowFiltering())
		{
			writer.biez(StringPool.Lookup(-187861304));
		}
		if (protection.GetAllowUsingPivotTable())
		{
			writer.biez(StringPool.Lookup(-187861344));
		}
	}

	private void WriteExtraSettings(CodeWriter writer)
	{
	}

	/// <summary>
	/// bmov and bmou are written only when they are not 1, and bmpf only when it is not 100. bmpm
	/// is written twice with different wrappers. bmpd and bmpe write a line only for the listed
	/// values and nothing for any other value.
	/// </summary>
	private void WritePageLayoutView(CodeWriter writer)
	{
		writer.biez(StringPool.Lookup(-187861376));
		PageSetup setup = Node.oqm();
		if (setup.bmov() != 1)
		{
			writer.biez(StringPool.Lookup(-187861357) + ColorCodec.agrl(setup.bmov()) + StringPool.Lookup(-187872914));
		}
		if (setup.bmou() != 1)
		{
			writer.biez(StringPool.Lookup(-187872902) + ColorCodec.agrl(setup.bmou()) + StringPool.Lookup(-187872944));
		}
		if (setup.bmow() == BorderStyle5.Thin)
		{
			writer.biez(StringPool.Lookup(-187872977));
		}
		if (setup.bmnx())
		{
			writer.biez(StringPool.Lookup(-187873018));
		}
		if (setup.bmoa())
		{
			writer.biez(StringPool.Lookup(-187872997));
		}
		writer.biez(StringPool.Lookup(-187872771));
		writer.biez(StringPool.Lookup(-187872813) + ColorCodec.agrl((int)setup.bmox()) + StringPool.Lookup(-187872844));
		if (setup.bmpf() != 100)
		{
			writer.biez(StringPool.Lookup(-187872882) + ColorCodec.agrl(setup.bmpf()) + StringPool.Lookup(-187872872));
		}
		writer.biez(StringPool.Lookup(-187873173) + ColorCodec.agrl(setup.bmpm()) + StringPool.Lookup(-187873206));
		writer.biez(StringPool.Lookup(-187873238) + ColorCodec.agrl(setup.bmpm()) + StringPool.Lookup(-187873269));
		if (setup.bmoq())
		{
			writer.biez(StringPool.Lookup(-187873047));
		}
		if (setup.bmpd() == SheetKind.bqjv)
		{
			writer.biez(StringPool.Lookup(-187873075));
		}
		else if (setup.bmpd() == 0)
		{
			writer.biez(StringPool.Lookup(-187873093));
		}
		if (setup.bmpe() == Justification.bpnp)
		{
			writer.biez(StringPool.Lookup(-187872394));
		}
		else if (setup.bmpe() == Justification.bpnn)
		{
			writer.biez(StringPool.Lookup(-187872424));
		}
		else if (setup.bmpe() == 0)
		{
			writer.biez(StringPool.Lookup(-187872500));
		}
		if (setup.bmos())
		{
			writer.biez(StringPool.Lookup(-187872269));
		}
		// Header and footer images are skipped when awvy.byut() is true, the same flag that
		// selects inline base64 chart output in WritePivotTable.
		if (!host.awvy.byut())
		{
			WriteHeaderFooterImages(writer, setup, true);
			WriteHeaderFooterImages(writer, setup, false);
		}
		writer.biez(StringPool.Lookup(-187872312));
	}

	/// <summary>
	/// Checks sections 0 to 2. A section gets its own part and a description only when its field
	/// has image bytes from btrk() and Element.basg() is not MHtml.
	/// </summary>
	private void WriteHeaderFooterImages(CodeWriter writer, PageSetup setup, bool isHeader)
	{
		AnnotationField field = null;
		EmbeddedPart part = null;
		byte[] array;
		string text = string.Empty;
		array = null;
		for (int i = 0; i < 3; i++)
		{
			field = setup.bmnq(isHeader, i);
			array = ((field != null) ? field.btrk() : null);
			if (array != null && Element.basg() != DocumentFormat.MHtml)
			{
				// The part name is built from orp(), the formatted akyf(), akyj() and
				// adlr(btsg()), placed between pooled strings.
				text = StringPool.Lookup(-187860622) + Node.orp().ToString() + StringPool.Lookup(-187701736) + ColorCodec.agrl(field.akyf()) + field.akyj() + BiffStreamReader.adlr(field.btsg());
				part = new EmbeddedPart();
				part.bdkk = host.awwe(text);
				host.awvz.lpc(part);
				// The raw bytes are copied as they are, with no re-encoding, between lpc and lpd.
				part.bdkm.Write(array, 0, array.Length);
				host.awvz.lpd(part);
				WriteHeaderFooterImage(writer, field, i, text, isHeader);
			}
		}
	}

	/// <summary>
	/// Opening and closing lines depend on isHeader. Position and size values are written only when
	/// IsNonZero holds.
	/// </summary>
	private void WriteHeaderFooterImage(CodeWriter writer, AnnotationField field, int section, string fileName, bool isHeader)
	{
		if (isHeader)
		{
			writer.biez(StringPool.Lookup(-187872294));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187872324));
		}
		writer.biez(StringPool.Lookup(-187872362) + GetSectionCode(section) + StringPool.Lookup(-187872660));
		if (!string.IsNullOrEmpty(fileName))
		{
			writer.biez(StringPool.Lookup(-187872648) + fileName + StringPool.Lookup(-187872684));
		}
		if (IsNonZero(field.albv()))
		{
			int left = field.albv();
			writer.biez(StringPool.Lookup(-187872730) + left.ToString() + StringPool.Lookup(-187872718));
		}
		if (IsNonZero(field.albq()))
		{
			int top = field.albq();
			writer.biez(StringPool.Lookup(-187872756) + top.ToString() + StringPool.Lookup(-187872743));
		}
		if (field.akzi())
		{
			writer.biez(StringPool.Lookup(-187872536));
		}
		if (IsNonZero(field.akzf().yjt()))
		{
			double value = field.akzf().yjt();
			writer.biez(StringPool.Lookup(-187872562) + value.ToString() + StringPool.Lookup(-187872602));
		}
		if (IsNonZero(field.akzf().yjq()))
		{
			double value = field.akzf().yjq();
			writer.biez(StringPool.Lookup(-187872580) + value.ToString() + StringPool.Lookup(-187872630));
		}
		// yjh alone picks the first line and yjh with yjf picks the second. Neither flag, with
		// both yjt and yjq non-zero, picks the third. Every other case, such as yjf alone, falls
		// to the last line.
		if (field.akzf().yjh() && !field.akzf().yjf())
		{
			writer.biez(StringPool.Lookup(-187871898));
		}
		else if (field.akzf().yjf() && field.akzf().yjh())
		{
			writer.biez(StringPool.Lookup(-187871916));
		}
		else if (!field.akzf().yjh() && !field.akzf().yjf() && IsNonZero(field.akzf().yjt()) && IsNonZero(field.akzf().yjq()))
		{
			writer.biez(StringPool.Lookup(-187871994));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187871756));
		}
		if (IsNonZero(field.akzf().yjl()))
		{
			double value = field.akzf().yjl();
			writer.biez(StringPool.Lookup(-187871782) + value.ToString() + StringPool.Lookup(-187871822));
		}
		if (IsNonZero(field.akzf().yjm()))
		{
			double value = field.akzf().yjm();
			writer.biez(StringPool.Lookup(-187871864) + value.ToString() + StringPool.Lookup(-187872154));
		}
		if (IsNonZero(field.akzf().yjk()))
		{
			double value = field.akzf().yjk();
			writer.biez(StringPool.Lookup(-187872142) + value.ToString() + StringPool.Lookup(-187872183));
		}
		if (IsNonZero(field.akzf().yjn()))
		{
			double value = field.akzf().yjn();
			writer.biez(StringPool.Lookup(-187872166) + value.ToString() + StringPool.Lookup(-187872205));
		}
		if (isHeader)
		{
			writer.biez(StringPool.Lookup(-187872242));
		}
		else
		{
			writer.biez(StringPool.Lookup(-187872029));
		}
	}

	/// <summary>
	/// Maps sections 0, 1 and 2 to pooled codes; any other value gives an empty string.
	/// </summary>
	private string GetSectionCode(int section)
	{
		string empty = string.Empty;
		switch (section)
		{
		case 0:
			return StringPool.Lookup(-187872060);
		case 1:
			return StringPool.Lookup(-187872055);
		case 2:
			return StringPool.Lookup(-187872036);
		}
		return empty;
	}

	/// <summary>
	/// True for any positive or negative value. It is false for 0, -0 and NaN, because every
	/// comparison with NaN is false.
	/// </summary>
	private bool IsNonZero(double value)
	{
		if (value > 0.0)
		{
			return true;
		}
		return value < 0.0;
	}

	/// <summary>
	/// The orz() line is written whenever that flag is set, and the zoom line only when zoom is not
	/// 100.
	/// </summary>
	private void WriteZoom(CodeWriter writer)
	{
		int zoom = Node.orx();
		if (Node.orz())
		{
			writer.biez(StringPool.Lookup(-187872096));
		}
		if (zoom != 100)
		{
			writer.biez(StringPool.Lookup(-187872122) + ColorCodec.agrl(zoom) + StringPool.Lookup(-187872106));
		}
	}
}
