/*
 * Reads a markup fragment embedded in a string and applies its settings to the workbook reached
 * through the export context. ExpandIncludes cuts out the fragment, wraps it, rewrites some
 * substrings and parses it into a node tree. ConvertDocument then sends each top-level element to
 * a handler: document properties, cell values, workbook options, defined names, sheet options or
 * anchored styles. Sheet entries map to workbook sheets by position, and new sheets are added when
 * the entries outnumber them. Embedded parts and their streams are recorded on the shared
 * document, and header and footer pictures are loaded from files on disk.
 */
using System;
using System.IO;
using System.Text;

internal sealed class DocumentConverter
{
	/// <summary>
	/// Receives resolved paths, embedded parts and the per-sheet stream map while the fragment is
	/// read.
	/// </summary>
	internal ISheetContext document;
	/// <summary>
	/// Supplies the workbook through aafg() and the sheet that context-level options apply to
	/// through aafe().
	/// </summary>
	internal ExportContext context;

	internal DocumentConverter( ISheetContext document, ExportContext context )
	{
		this.document = document;
		this.context = context;
	}

	/// <summary>
	/// Acts only when the marker occurs and the value ends with the terminator; otherwise it does
	/// nothing. The cut keeps the marker and drops the terminator. Example: length 20, marker at 5,
	/// terminator length 3 gives Substring(5, 12), which is characters 5 to 16.
	/// </summary>
	internal void ExpandIncludes(string value)
	{
		Node2 myNode;
		int num = value.IndexOf(StringPool.Lookup(-187848088));
		string terminator = StringPool.Lookup(-187848492);
		if ( num >= 0 )
		{
			if ( value.EndsWith(terminator) )
			{
				string text = value.Substring(num, value.Length - terminator.Length - num);

				string text2 = WrapFragment(text);
				// When the parsed root carries one particular name, the walk starts at its first
				// child so ConvertDocument sees the expected level.
				myNode = NodeLookup.ParseString(NormalizeMarkup(text2), null, false).upv();
				if ( myNode.bwum == StringPool.Lookup(-187815874) )
				{
					myNode = myNode.bwuv();
				}
				this.ConvertDocument(myNode);
			}
		}
	}

	/// <summary>
	/// Only element children are dispatched, each to at most one handler; unknown names are
	/// skipped. The last two branches target the context's current sheet, not a sheet chosen by
	/// position.
	/// </summary>
	private void ConvertDocument(Node2 root)
	{
		this.context.aafg().bcwg();
		for ( Node2 child = root.bwuv(); child != null; child = child.bwux() )
		{
			if ( child.bwuk != NodeKind2.Element )
			{
				continue;
			}
			string name = child.bwum;
			if ( name == StringPool.Lookup(-187844074) )
			{
				DocumentProperties2 properties = this.context.aafg().bcyc();
				ReportFormatter.ApplyProperties(child, properties);
			}
			else if ( name == StringPool.Lookup(-187843998) )
			{
				CellMap values = this.context.aafg().bcye();
				ReportFormatter.ApplyValues(child, values);
			}
			else if ( name == StringPool.Lookup(-187843863) )
			{
				this.ReadWorkbookOptions(child);
			}
			else if ( name == StringPool.Lookup(-187843899) )
			{
				this.ReadDefinedName(child);
			}
			else if ( name == StringPool.Lookup(-187843883) )
			{
				this.ReadWorksheetOptions(child, this.context.aafe());
			}
			else if ( name == StringPool.Lookup(-187843934) )
			{
				ApplyAnchorStyle(child, this.context.aafe(), (ControlProperties)this.document.bmzh);
			}
		}
	}

	/// <summary>
	/// The six replacements run in a fixed order, and each one sees the output of the one before,
	/// so reordering them can change the result. Two different inputs map to the same replacement.
	/// </summary>
	private string NormalizeMarkup(string src)
	{
		string text = src;
		string text2 = text.Replace(StringPool.Lookup(-187752016), StringPool.Lookup(-187698233)).Replace(StringPool.Lookup(-187797897), StringPool.Lookup(-187880089)).Replace(StringPool.Lookup(-187865054), StringPool.Lookup(-187721542)).Replace(StringPool.Lookup(-187844029), StringPool.Lookup(-187844001)).Replace(StringPool.Lookup(-187844049), StringPool.Lookup(-187844001)).Replace(StringPool.Lookup(-187884189), StringPool.Lookup(-187844089));
		return text2;
	}

	/// <summary>
	/// Puts a fixed prefix and suffix around the fragment so the parser gets a single enclosed
	/// document.
	/// </summary>
	private string WrapFragment(string value)
	{
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187866717));
		string value2 = value;
		string text = stringBuilder.Append(value2).Append(StringPool.Lookup(-187866541)).ToString();
		return text;
	}

	/// <summary>
	/// Three children clear settings flags. One marks the document and passes its reference
	/// attribute to bnbc only when that attribute is present. One hands its subtree to
	/// ReadWorksheets.
	/// </summary>
	private void ReadWorkbookOptions(Node2 node)
	{
		Workbook workbook = this.context.aafg().bcwg();
		for ( Node2 child = node.bwuv(); child != null; child = child.bwux() )
		{
			if ( child.bwuk != NodeKind2.Element )
			{
				continue;
			}
			string name = child.bwum;
			if ( name == StringPool.Lookup(-187843962) )
			{
				workbook.GetSettings().bsmx(false);
			}
			else if ( name == StringPool.Lookup(-187843937) )
			{
				workbook.GetSettings().bsmz(false);
			}
			else if ( name == StringPool.Lookup(-187843203) )
			{
				workbook.GetSettings().bsna(false);
			}
			else if ( name == StringPool.Lookup(-187843247) )
			{
				this.document.bmyo = true;
				string reference = ((ElementNode5)child).bibm(StringPool.Lookup(-187843266));
				if ( reference != null )
				{
					this.document.bnbc(reference, (ElementNode2)null);
				}
			}
			else if ( name == StringPool.Lookup(-187843296) )
			{
				this.ReadWorksheets(child);
			}
		}
	}

	/// <summary>
	/// Entry n is matched to workbook sheet n. When the entries outnumber the sheets, bcws adds a
	/// sheet and its returned index is used. Example: with two sheets, the third entry has index 2,
	/// which equals Count, so a sheet is added.
	/// </summary>
	private void ReadWorksheets(Node2 node)
	{
		string href;
		Worksheet3 sheet;
		string path;
		ElementNode5 element;
		EmbeddedPart part;
		// Holds the visibility of the current entry; it is reset after each entry so that one
		// hidden sheet does not hide the ones after it.
		SheetState state = SheetState.Visible;
		int index = -1;
		for ( Node2 child = node.bwuv(); child != null; child = child.bwux() )
		{
			if ( child.bwuk != NodeKind2.Element )
			{
				continue;
			}
			string name = child.bwum;
			if ( name == StringPool.Lookup(-187843325) || name == StringPool.Lookup(-187843298) )
			{
				index++;
				path = string.Empty;
				Stream stream = null;
				href = null;
				sheet = null;
				if ( index < this.context.aafg().Count )
				{
					sheet = this.context.aafg()[index];
				}
				else
				{
					int added = this.context.aafg().bcws();
					sheet = this.context.aafg()[added];
				}
				// Per-entry state (path, href, stream) is cleared above so that values from an
				// earlier entry never carry over.
				for ( Node2 option = child.bwuv(); option != null; option = option.bwux() )
				{
					if ( option.bwuk != NodeKind2.Element )
					{
						continue;
					}
					element = (ElementNode5)option;
					string optionName = element.bwum;
					if ( optionName == StringPool.Lookup(-187843090) )
					{
						if ( element.kjb().Equals(StringPool.Lookup(-187859022)) )
						{
							state = SheetState.Hidden;
						}
					}
					else if ( optionName == StringPool.Lookup(-187843078) )
					{
						// A reference with a particular prefix is turned into a path by stripping
						// markup. Any other reference is resolved against a base folder.
						href = element.bibm(StringPool.Lookup(-187843266));
						if ( href.StartsWith(StringPool.Lookup(-187804509)) )
						{
							path = StyleParser2.RemoveMarkup(href);
						}
						else
						{
							string folder = string.Empty;
							// folder is the text before the last '/', or before the last '\\' when
							// there is no '/'. Example: "a/b/c.xml" gives "a/b". With both kinds
							// present, the last '/' wins.
							if ( href.IndexOf('/') != -1 || href.IndexOf('\\') != -1 )
							{
								folder = href.Substring(0, (href.LastIndexOf('/') == -1) ? href.LastIndexOf('\\') : href.LastIndexOf('/'));
							}
							if ( this.document.bmyl != null )
							{
								path = string.Concat(Path.GetDirectoryName(this.document.bmyl), StringPool.Lookup(-187744852), StyleParser2.RemoveMarkup(href));
								this.document.bmyp = string.Concat(Path.GetDirectoryName(this.document.bmyl), StringPool.Lookup(-187744852), folder, StringPool.Lookup(-187744852));
							}
							// Checked after bmyl, so when both are set, bmym decides path and
							// bmyp.
							if ( this.document.bmym != null )
							{
								path = string.Concat(this.document.bmym, StringPool.Lookup(-187744852), StyleParser2.RemoveMarkup(href));
								this.document.bmyp = string.Concat(this.document.bmym, StringPool.Lookup(-187744852), folder, StringPool.Lookup(-187744852));
							}
						}
						part = new EmbeddedPart();
						part.bdkk = href;
						// Only the part's stored reference loses its first character; path keeps
						// the full resolved form.
						if ( href.StartsWith(StringPool.Lookup(-187843120)) )
						{
							part.bdkk = part.bdkk.Substring(1);
						}
						part.bdkl = path;
						this.document.bnbe().lpc(part);
						// The stream is registered after the option loop so that its key uses the
						// sheet state after all options, including the one that calls opr.
						stream = part.bdku();
					}
					else if ( optionName == StringPool.Lookup(-187811574) )
					{
						// The value is escaped, passed through sheet.opc, and the returned text is
						// given to opr.
						string code = StyleFormatter.EscapeXmlValue(element.kjb());
						code = sheet.opc(code, false);
						sheet.opr(code);
					}
					else if ( optionName == StringPool.Lookup(-187843883) )
					{
						this.ReadWorksheetOptions(option, sheet);
					}
					else if ( optionName == StringPool.Lookup(-187843934) )
					{
						ApplyAnchorStyle(option, sheet, (ControlProperties)this.document.bmzh);
					}
				}
				sheet.opc(state);
				state = SheetState.Visible;
				if ( stream != null )
				{
					// Uses the resolved path when there is one, otherwise the raw href. stream is
					// non-null only when href was read.
					string source = (path == string.Empty) ? href : path;
					this.document.bmyi.Add(string.Concat(sheet.opo(), StringPool.Lookup(-187843109), source), stream);
				}
				// Selects the first sheet and its opj() value for the first entry, and also for
				// later entries while no stream has been recorded yet.
				if ( index == 0 || this.document.bmyi.Count == 0 )
				{
					this.context.aadj(this.context.aafg()[0]);
					this.context.aadj(this.context.aafe().opj());
				}
			}
		}
		// With no entries and no existing sheets, one sheet is added and selected so that the
		// workbook is never left without a sheet.
		if ( this.context.aafg().Count == 0 )
		{
			this.context.aafg().bcws();
			this.context.aadj(this.context.aafg()[0]);
			this.context.aadj(this.context.aafe().opj());
		}
	}

	/// <summary>
	/// Reads every child, with no element filter. The name is lowercased, and the parsed number is
	/// reduced by one, for example "3" becomes 2. The number stays -1 when absent. btys returns the
	/// slot whose formula is then set.
	/// </summary>
	private void ReadDefinedName(Node2 node)
	{
		string name;
		string item = string.Empty;
		int num = -1;
		string formula = string.Empty;
		for ( Node2 myNode = node.bwuv(); myNode != null; myNode = myNode.bwux() )
		{
			name = myNode.bwum;
			if ( name == StringPool.Lookup(-187811574) )
			{
				item = myNode.kjb().ToLower();
			}
			else if ( name == StringPool.Lookup(-187843165) )
			{
				num = ColorCodec.agrv(myNode.kjb()) - 1;
			}
			else if ( name == StringPool.Lookup(-187843150) )
			{
				formula = myNode.kjb();
			}
		}
		int nameIndex = this.context.aafg().bcvx().btys(num, item);
		this.context.aafg().bcvx()[nameIndex].bjdq(ExportContext.aadp(formula), false, false, false);
	}

	/// <summary>
	/// opq(false) is applied before any child is read. Pane values are collected first and applied
	/// together after the loop, because the freeze needs all of them at once. activePane defaults
	/// to 3.
	/// </summary>
	private void ReadWorksheetOptions(Node2 node, Worksheet3 sheet)
	{
		string text;
		bool freezePanes = false;
		int topRowBottomPane = 0;
		int leftColumnRightPane = 0;
		bool frozenNoSplit = false;
		int splitHorizontal = 0;
		int splitVertical = 0;
		int activePane = 3;
		sheet.opq(false);
		for ( Node2 myNode = node.bwuv(); myNode != null; myNode = myNode.bwux() )
		{
			text = myNode.bwum;
			if ( text == null )
			{
				continue;
			}
			if ( text == StringPool.Lookup(-187843467) )
			{
				sheet.opx(ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187843519) )
			{
				frozenNoSplit = true;
			}
			else if ( text == StringPool.Lookup(-187843491) )
			{
				splitVertical = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187843543) )
			{
				int value = ColorCodec.agrv(myNode.kjb());
				sheet.opz(value);
			}
			else if ( text == StringPool.Lookup(-187843579) )
			{
				// Index 1 of aizz is set here; index 0 is set by a separate child further down.
				sheet.opt().aizz[1] = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187843567) )
			{
				// Negative values are ignored and leave opy untouched.
				int value = ColorCodec.agrv(myNode.kjb());
				if ( value > -1 )
				{
					sheet.opy(value);
				}
			}
			else if ( text == StringPool.Lookup(-187843351) )
			{
				sheet.oqs(true);
			}
			else if ( text == StringPool.Lookup(-187843391) )
			{
				// The parsed value is divided by 15 and then scaled by 72/96. Example: 1500
				// becomes 100, then 75.
				double width = StyleFormatter.ParseDouble(myNode.kjb()) / 15d;
				sheet.opj().aigr(width * 72d / 96d);
			}
			else if ( text == StringPool.Lookup(-187843362) )
			{
				topRowBottomPane = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842732) )
			{
				this.ReadPrintOptions(myNode, sheet);
			}
			else if ( text == StringPool.Lookup(-187843200) )
			{
				sheet.workbook.bcvp(sheet.orp());
			}
			else if ( text == StringPool.Lookup(-187843183) )
			{
				sheet.opp(false);
			}
			else if ( text == StringPool.Lookup(-187843401) )
			{
				freezePanes = true;
			}
			else if ( text == StringPool.Lookup(-187843455) )
			{
				splitHorizontal = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187843425) )
			{
				leftColumnRightPane = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842703) )
			{
				activePane = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842728) )
			{
				sheet.opt().aizz[0] = ColorCodec.agrv(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842771) )
			{
				sheet.opr(false);
			}
			else if ( text == StringPool.Lookup(-187842810) )
			{
				string nodeText = NodeLookup.GetNodeText(myNode);
				// oqr gets false only when the text matches either value and the workbook has more
				// than one sheet; in every other case it gets true.
				if ( (nodeText.Equals(StringPool.Lookup(-187842588)) || nodeText.Equals(StringPool.Lookup(-187842570))) && sheet.workbook.Count > 1 )
				{
					sheet.oqr(false);
				}
				else
				{
					sheet.oqr(true);
				}
			}
			else if ( text == StringPool.Lookup(-187842796) )
			{
				sheet.oqm().bmoa(false);
			}
		}
		// The freeze is applied only when its flag was seen and at least one of the top row or
		// left column is non-zero. Example: flag set, top row 2, left column 0 freezes; both 0
		// does nothing.
		if ( freezePanes )
		{
			if ( topRowBottomPane != 0 || leftColumnRightPane != 0 )
			{
				HeaderInfo paneInfo = sheet.opt();
				sheet.opc(topRowBottomPane, leftColumnRightPane, splitHorizontal, splitVertical);
				BorderSet paneSettings = paneInfo.ajan();
				paneInfo.ajad(freezePanes);
				paneInfo.ajae(frozenNoSplit);
				// Only the low eight bits of activePane survive the byte cast.
				paneSettings.akse((byte)activePane);
			}
		}
	}

	/// <summary>
	/// Sends print-related element children to the sheet's page setup from oqm(). The bmnq
	/// overloads take different value types: a sheet kind, a cast integer, a fixed border style or
	/// a justification.
	/// </summary>
	private void ReadPrintOptions(Node2 node, Worksheet3 sheet)
	{
		for ( Node2 myNode = node.bwuv(); myNode != null; myNode = myNode.bwux() )
		{
			if ( myNode.bwuk != NodeKind2.Element )
			{
				continue;
			}
			string text = myNode.bwum;
			if ( text == null )
			{
				continue;
			}
			if ( text == StringPool.Lookup(-187842595) )
			{
				sheet.oqm().bmnr(ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187842643) )
			{
				sheet.oqm().bmoo(true);
			}
			else if ( text == StringPool.Lookup(-187842965) )
			{
				sheet.oqm().bmnq(ParseSheetKind(myNode));
			}
			else if ( text == StringPool.Lookup(-187842687) )
			{
				// Any integer is cast straight to LineStyle2, with no range check.
				sheet.oqm().bmnq((LineStyle2)ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187842660) )
			{
				sheet.oqm().bmom(true);
			}
			else if ( text == StringPool.Lookup(-187843002) )
			{
				sheet.oqm().bmnq(BorderStyle5.Thin);
			}
			else if ( text == StringPool.Lookup(-187842992) )
			{
				sheet.oqm().bmnq(ParseJustification(myNode));
			}
			else if ( text == StringPool.Lookup(-187843038) )
			{
				sheet.oqm().bmns(true);
			}
			else if ( text == StringPool.Lookup(-187843062) )
			{
				// The boolean selects whether pictures go through bmnq (true) or bmnr (false) on
				// the page setup.
				this.ReadHeaderFooterPicture(myNode, sheet.oqm(), false);
			}
			else if ( text == StringPool.Lookup(-187843010) )
			{
				this.ReadHeaderFooterPicture(myNode, sheet.oqm(), true);
			}
			else if ( text == StringPool.Lookup(-187842612) )
			{
				sheet.oqm().bmny(ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187842627) )
			{
				sheet.oqm().bmnz(ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187708731) )
			{
				sheet.oqm().bmoo(ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187708765) )
			{
				sheet.oqm().bmoo(ColorCodec.agrv(myNode.kjb()));
			}
			else if ( text == StringPool.Lookup(-187842842) )
			{
				sheet.oqm().bmnz(true);
			}
		}
	}

	/// <summary>
	/// Collects picture options first; -1 and null mean not given, and such values are skipped when
	/// applied later. A picture is attached only when a source resolves to an existing file and the
	/// location matches one of three slots.
	/// </summary>
	private void ReadHeaderFooterPicture(Node2 node, PageSetup pageSetup, bool isHeader)
	{
		string source = string.Empty;
		string location = string.Empty;
		double height = -1.0;
		double cropLeft = -1.0;
		double cropTop = -1.0;
		double cropRight = -1.0;
		double cropBottom = -1.0;
		string brightness = null;
		string colorType = null;
		string contrast = null;
		bool lockAspectRatio = false;
		for ( Node2 myNode = node.bwuv(); myNode != null; myNode = myNode.bwux() )
		{
			string text = myNode.bwum;
			if ( text == null )
			{
				continue;
			}
			if ( text == StringPool.Lookup(-187842829) )
			{
				location = myNode.kjb();
			}
			else if ( text == StringPool.Lookup(-187842880) )
			{
				cropLeft = StyleFormatter.ParseDouble(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842863) )
			{
				contrast = myNode.kjb();
			}
			else if ( text == StringPool.Lookup(-187842906) )
			{
				source = myNode.kjb();
			}
			else if ( text == StringPool.Lookup(-187842891) )
			{
				height = StyleFormatter.ParseDouble(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842926) )
			{
				cropRight = StyleFormatter.ParseDouble(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187846302) )
			{
				colorType = myNode.kjb();
			}
			else if ( text == StringPool.Lookup(-187846323) )
			{
				brightness = myNode.kjb();
			}
			else if ( text == StringPool.Lookup(-187846286) )
			{
				cropBottom = StyleFormatter.ParseDouble(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842888) )
			{
				StyleFormatter.ParseDouble(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187842932) )
			{
				cropTop = StyleFormatter.ParseDouble(myNode.kjb());
			}
			else if ( text == StringPool.Lookup(-187846308) )
			{
				lockAspectRatio = true;
			}
		}
		AnnotationField picture = null;
		string sourceName = this.document.bnca();
		// A prefixed source is stripped of markup. A bare file name is resolved next to the
		// document name without its extension plus a suffix. Example: "C:\x\book.xml" and
		// "img.png" give "C:\x\book" plus suffix, separator and "img.png". Anything else is
		// prefixed with bnbz().
		if ( !string.IsNullOrEmpty(source) )
		{
			if ( source.StartsWith(StringPool.Lookup(-187804509)) )
			{
				source = StyleParser2.RemoveMarkup(source);
			}
			else if ( string.IsNullOrEmpty(Path.GetDirectoryName(source)) && sourceName != null )
			{
				string baseName = (sourceName.LastIndexOf('.') < 0) ? sourceName : sourceName.Substring(0, sourceName.LastIndexOf('.'));
				string suffix = StringPool.Lookup(-187875176);
				char separator = Path.DirectorySeparatorChar;
				source = string.Concat(baseName, suffix, separator.ToString(), StyleParser2.RemoveMarkup(source));
			}
			else
			{
				source = this.document.bnbz() + source;
			}
			// Swaps the suffix for an alternative and tries again; if neither file exists, the
			// method returns without adding a picture.
			if ( !File.Exists(source) )
			{
				source = source.Replace(StringPool.Lookup(-187875176), StringPool.Lookup(-187846358));
			}
			if ( !File.Exists(source) )
			{
				return;
			}
			using ( FileStream stream = new FileStream(source, FileMode.Open, FileAccess.Read) )
			{
				// The whole file is read into one array with a single Read call, and the length is
				// cast to int.
				byte[] data = new byte[(int)stream.Length];
				stream.Read(data, 0, (int)stream.Length);
				// The location picks slot 0, 1 or 2. Any other location leaves picture null, so no
				// options are applied.
				if ( location == StringPool.Lookup(-187872060) )
				{
					picture = isHeader ? pageSetup.bmnq(0, data) : pageSetup.bmnr(0, data);
				}
				else if ( location == StringPool.Lookup(-187872055) )
				{
					picture = isHeader ? pageSetup.bmnq(1, data) : pageSetup.bmnr(1, data);
				}
				else if ( location == StringPool.Lookup(-187872036) )
				{
					picture = isHeader ? pageSetup.bmnq(2, data) : pageSetup.bmnr(2, data);
				}
			}
		}
		if ( picture == null )
		{
			return;
		}
		if ( height >= 0.0 )
		{
			// The height is truncated to an int; for example, 12.7 becomes 12.
			picture.akxy((int)height);
		}
		if ( height >= 0.0 )
		{
			picture.akxy((int)height);
		}
		if ( cropTop >= 0.0 )
		{
			picture.akzf().yjd(cropTop);
		}
		if ( cropLeft >= 0.0 )
		{
			picture.akzf().yjg(cropLeft);
		}
		if ( cropRight >= 0.0 )
		{
			picture.akzf().yji(cropRight);
		}
		if ( cropBottom >= 0.0 )
		{
			picture.akzf().yje(cropBottom);
		}
		if ( !string.IsNullOrEmpty(brightness) )
		{
			picture.akzf().yjn(StyleFormatter.ParseDouble(brightness));
		}
		if ( !string.IsNullOrEmpty(contrast) )
		{
			picture.akzf().yjl(StyleFormatter.ParseDouble(contrast));
		}
		// Each of the two recognised values sets yjc and yjf as a pair; other values are ignored.
		if ( !string.IsNullOrEmpty(colorType) )
		{
			if ( colorType == StringPool.Lookup(-187843038) )
			{
				picture.akzf().yjc(true);
				picture.akzf().yjf(true);
			}
			else if ( colorType == StringPool.Lookup(-187846343) )
			{
				picture.akzf().yjf(true);
				picture.akzf().yjc(false);
			}
		}
		if ( lockAspectRatio )
		{
			picture.akye(true);
		}
	}

	/// <summary>
	/// Defaults to Right when the text matches none of the three values.
	/// </summary>
	private static Justification ParseJustification(Node2 node)
	{
		Justification result = Justification.Right;
		string text = node.kjb();
		if ( text == StringPool.Lookup(-187846391) )
		{
			result = Justification.Left;
		}
		else if ( text == StringPool.Lookup(-187702087) )
		{
			result = Justification.Center;
		}
		else if ( text == StringPool.Lookup(-187807660) )
		{
			result = Justification.Justify;
		}
		return result;
	}

	/// <summary>
	/// Defaults to Default when the text matches neither value.
	/// </summary>
	private static SheetKind ParseSheetKind(Node2 node)
	{
		SheetKind result = SheetKind.Default;
		string text = node.kjb();
		if ( text == StringPool.Lookup(-187846371) )
		{
			result = SheetKind.Start;
		}
		else if ( text == StringPool.Lookup(-187846173) )
		{
			result = SheetKind.End;
		}
		return result;
	}

	/// <summary>
	/// Does nothing unless the Anchored flag is set. Otherwise it adds a blank row to the sheet's
	/// rows and applies the node's styles to that new row group.
	/// </summary>
	public static void ApplyAnchorStyle(Node2 node, Worksheet3 sheet, ControlProperties properties)
	{
		if ( (properties.GetCollection().amsg() & RecordFlags.Anchored) == 0 )
		{
			return;
		}
		CellRowCollection rows = sheet.osm();
		RangeGroup group = rows[rows.AddBlankRow()];
		ReportFormatter.ApplyStyles((ElementNode5)node, group, sheet);
	}
}
