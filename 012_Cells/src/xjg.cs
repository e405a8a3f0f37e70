/*
 * Reads a stream of typed binary records into a workbook model and then turns what was collected
 * into workbook styles. ReadRecords reads one record type code at a time and hands the record to a
 * reader for fonts, fills, borders, cell format records, font-name entries, drawing properties or
 * nested tables; it skips any unknown record by its 32-bit length. Two marker records decide which
 * list later cell format records join and how their flag bits are read. When the end record
 * arrives, FlushRecords builds style objects and index maps from the lists, with fonts, fills and
 * borders looked up by position, and then sets one width scale on every sheet. The second class
 * picks a block stream object and bit count for an algorithm identifier.
 */
using System;
using System.Drawing;
using System.Collections;

internal sealed class RecordParser
{
	/// <summary>
	/// Keeps the loader's host workbook, its worksheet collection and the loader's bwar context,
	/// and creates the empty lists the record readers fill in record order.
	/// </summary>
	internal RecordParser(PageLoader3 loader)
	{
		this.loader = loader;
		this.workbook = loader.host;
		this.worksheets = this.workbook.GetWorksheets();
		this.fonts = new ArrayList();
		this.fills = new ArrayList();
		this.attributeEntries = new Hashtable();
		this.cellRecords = new ArrayList();
		this.formatRecords = new ArrayList();
		this.borders = new ArrayList();
		this.context = loader.bwar;
	}
	/// <summary>
	/// Each reader reads its own record body through ReadRemaining. Unknown types are skipped by
	/// reading a 32-bit length and passing it to Skip. The loop ends only on type 279.
	/// </summary>
	internal void ReadRecords(ByteSource a)
	{
		this.stream = a;
		// Stays null until record 617 or 626 sets it, so a cell format record (type 47) needs one
		// of those markers before it.
		ArrayList list = null;
		// Chooses the bit sense ReadCellRecord uses for the group flags in the final byte.
		bool isDXF = false;
		while (true)
		{
			this.recordType = this.stream.Fill();
			switch (this.recordType)
			{
			// Consumes one more byte, builds all styles from the collected lists and ends the
			// read.
			case 279:
				this.stream.Skip(1);
				FlushRecords();
				return;
			case 43:
				ReadSheetRecord();
				break;
			case 44:
				ReadSharedString();
				break;
			case 45:
				ReadShapeRecord();
				break;
			case 46:
				ReadBorderRecord();
				break;
			case 47:
				ReadCellRecord(list, isDXF);
				break;
			case 48:
				ReadNameEntry();
				break;
			// Parses the body from offset 0, while the table and column records start at offset 4.
			case 507:
				this.buffer = a.ReadRemaining();
				PlotState temp = ParseDrawingObject(this.buffer, 0, this.worksheets);
				this.worksheets.bcxd().qeu(temp.provider);
				break;
			case 508:
				ReadConditionMarks();
				break;
			case 510:
				ReadTableStyle();
				break;
			// Skips the marker's own body and sends the following cell format records to
			// formatRecords, with flag bits read as set-means-present.
			case 617:
				this.recordLength = this.stream.ReadInt32();
				this.stream.Skip(this.recordLength);
				list = this.formatRecords;
				isDXF = true;
				break;
			// Sends the following cell format records to cellRecords, with the flag bits read in
			// the inverted sense.
			case 626:
				this.recordLength = this.stream.ReadInt32();
				this.stream.Skip(this.recordLength);
				list = this.cellRecords;
				isDXF = false;
				break;
			case 1128:
				ReadSpanRecord();
				break;
			case 1171:
				ReadColumnRecord();
				break;
			case 2093:
				ReadMapTable();
				break;
			case 2102:
				ReadTableRecord();
				break;
			default:
				this.recordLength = this.stream.ReadInt32();
				this.stream.Skip(this.recordLength);
				break;
			}
		}
	}
	/// <summary>
	/// Adds the parsed provider to bcyn. ReadMapEntry indexes that list by position, so these
	/// records must come before the map entries that point at them.
	/// </summary>
	private void ReadTableRecord()
	{
		this.buffer = this.stream.ReadRemaining();
		PlotState temp = ParseDrawingObject(this.buffer, 4, this.worksheets);
		this.worksheets.bcyn().qeu(temp.provider);
	}
	/// <summary>
	/// Registers a named binding from the string at offset 4, then reads nested records until type
	/// 2094. Each 2095 becomes an entry of this binding, and other types are skipped by length.
	/// </summary>
	private void ReadMapTable()
	{
		this.buffer = this.stream.ReadRemaining();
		SheetBinding pivotMapTable = new SheetBinding(BinaryCodec.ReadBoundedString(this.buffer, 4), this.worksheets.bcxo());
		this.worksheets.bcxo().awer(pivotMapTable);
		while (true)
		{
			this.recordType = this.stream.Fill();
			switch (this.recordType)
			{
				case 2094:
					this.stream.Skip(1);
					return;
				case 2095:
					ReadMapEntry(pivotMapTable);
					break;
				default:
					this.recordLength = this.stream.ReadInt32();
					this.stream.Skip(this.recordLength);
					break;
			}
		}
	}

	/// <summary>
	/// Reads two 32-bit values at offsets 4 and 8. The first picks the entry kind, and the second
	/// is a position in bcyn or -1.
	/// </summary>
	private void ReadMapEntry(SheetBinding pivotMapTable)
	{
		this.buffer = this.stream.ReadRemaining();
		ElementCollection4 row = pivotMapTable.Bindings();
		int rowSourceIndex = BitConverter.ToInt32(this.buffer, 4);
		int columnPivotIndex = BitConverter.ToInt32(this.buffer, 8);
		LinkRecord column = new LinkRecord(row, EnumCodec.bzot(rowSourceIndex));
		// -1 leaves the entry unlinked. Any other value indexes bcyn directly, so it must be a
		// position of an already-read table record.
		if (columnPivotIndex != -1)
		{
			column.acbh = columnPivotIndex;
			column.acbj = this.worksheets.bcyn()[columnPivotIndex];
		}
		row.bpbb(column);
	}
	/// <summary>
	/// Adds the parsed provider to bcyl, the list ReadSpanEntry indexes by position.
	/// </summary>
	private void ReadColumnRecord()
	{
		this.buffer = this.stream.ReadRemaining();
		PlotState resultGetter = ParseDrawingObject(this.buffer, 4, this.worksheets);
		this.worksheets.bcyl().qeu(resultGetter.provider);
	}
	/// <summary>
	/// Follows the same pattern as ReadMapTable: a name at offset 4, then nested records until type
	/// 1129, with each 1130 added to this block.
	/// </summary>
	private void ReadSpanRecord()
	{
		this.buffer = this.stream.ReadRemaining();
		Block area = new Block(BinaryCodec.ReadBoundedString(this.buffer, 4), this.worksheets.bcxs());
		this.worksheets.bcxs().amsm(area);
		while (true)
		{
			this.recordType = this.stream.Fill();
			switch (this.recordType)
			{
			case 1129:
				this.stream.Skip(1);
				return;
			case 1130:
				ReadSpanEntry(area);
				break;
			default:
				this.recordLength = this.stream.ReadInt32();
				this.stream.Skip(this.recordLength);
				break;
			}
		}
	}

	/// <summary>
	/// Links the entry to bcyl at the position read from offset 8 unless that value is -1. Records
	/// read before this one must fill that position.
	/// </summary>
	private void ReadSpanEntry(Block area)
	{
		this.buffer = this.stream.ReadRemaining();
		ElementList r = area.bfgs();
		int t = BitConverter.ToInt32(this.buffer, 4);
		int distributeArea = BitConverter.ToInt32(this.buffer, 8);
		TextRun g = new TextRun(r, FontCodec.bovr(t));
		if (distributeArea != -1)
		{
			g.awbl = distributeArea;
			g.awbn = this.worksheets.bcyl()[distributeArea];
		}
		r.abxx(g);
	}
	/// <summary>
	/// Builds the workbook objects in a fixed order: fonts first, then base styles from
	/// cellRecords, then format records from formatRecords. The format records look up their base
	/// style through styleMap, so the loops cannot be reordered.
	/// </summary>
	internal void FlushRecords()
	{
		// Installs a fresh table, then adds each font to the workbook's font collection and maps
		// its list position i to the value tjo returns.
		this.context.bdiy(new Hashtable());
		for (int i = 0; i < this.fonts.Count; i++)
		{
			FontSpec style = (FontSpec)this.fonts[i];
			this.worksheets.bcxb().bgfc(style);
			this.context.bdja().Add(i, style.tjo());
		}
		DefinedNameCollection2 styles = (DefinedNameCollection2)this.worksheets.bcxe();
		// Maps each position in cellRecords to the index its built style gets in the workbook's
		// style collection.
		Hashtable styleMap = new Hashtable(this.cellRecords.Count);
		for (int i = 0; i < this.cellRecords.Count; i++)
		{
			CellRecord xf = (CellRecord)this.cellRecords[i];
			CellFormat7 style = new CellFormat7(this.worksheets);
			style.bmjm((byte)0);
			WriteCellFormat(xf, style, false);
			style.bmjm(false);
			style.bmix = -1;
			// Font-name entries are keyed by the integer ReadNameEntry read at offset 0, which is
			// matched here against the record's position.
			AttributeEntry @cfont = (AttributeEntry)this.attributeEntries[i];
			if (@cfont != null)
				style.bmir = @cfont.afti;
			string fontName = null;
			// Position 0 always uses "Arial". Later positions use their entry's name, with "Times
			// New Roman" replaced by "Arial". Positions without an entry get no name.
			if (i == 0)
				fontName = 
 "Arial";
			else
				if (@cfont != null)
			{
				fontName = @cfont.aftg;
				if (fontName.Equals(
 "Times New Roman"))
					fontName = 
 "Arial";
			}
			if (fontName != null)
			{
				style.bmjl(fontName);
				// Every Arial style overwrites slot 0 and maps to 0, so when several records
				// resolve to Arial the last one written stays in slot 0.
				if (fontName.Equals(
 "Arial"))
				{
					style.bmjm((byte)252);
					styles.SetAt(0, style);
					styleMap[i] = 0;
				}
				else
					styleMap[i] = styles.AppendNew(style);
				continue;
			}
			// Reached only for records with no font name. For example, positions 0, 1 ("Calibri")
			// and 2 (no entry) map to slot 0, the AppendNew index and the bcvn result.
			styleMap[i]=this.worksheets.bcvn(style);
		}
		this.loader.bwar.bdiy(this.formatRecords.Count);
		// Each format record is built on the base style its butn points at. The first format
		// record takes fixed slot 15, and the others are appended and mapped position to index.
		for (int i = 0; i < this.formatRecords.Count; i++)
		{
			CellRecord xf = (CellRecord)this.formatRecords[i];
			int styleIndex;
			styleIndex = 0;
			// The key is cast to int because styleMap holds boxed int keys, and a boxed short
			// would not match. butn must be a position present in cellRecords.
			if (xf.butn > 0)
			{
				styleIndex = (int)styleMap[(int)xf.butn];
			}
			CellFormat7 dxf = new CellFormat7(this.worksheets);
			dxf.bmjm((byte)0);
			dxf.bmjm(true);
			dxf.bmix = styleIndex;
			WriteCellFormat(xf, dxf, true);
			
			// The first format record replaces slot 15. It is passed to bcvo, its bmiz and bmix
			// are reset to 0, and position 0 is mapped to 15.
			if(i<1)
			{
				styles.SetAt(15, dxf);
				this.worksheets.bcvo(dxf);
				dxf.bmiz = 0;
				dxf.bmix = 0;
				this.loader.bwar.bdix(0, 15);
			}
			else
			{
				int index=styles.AppendEntry(dxf);					
				this.loader.bwar.bdix(i, index);
			}
		}
		UpdateScale();
	}
	/// <summary>
	/// Sets the same scale value on every sheet after bcyg has run on the workbook's sheet
	/// collection.
	/// </summary>
	private void UpdateScale()
	{
		Workbook3 styles = this.workbook.GetWorksheets();
		styles.bcyg();

		// If bcvb and bcva are integers, bcvb 7 and bcva 5 give (56+5)/8 = 7, then 8, 64 and 64-5
		// = 59, and finally 59/7 ≈ 8.43.
		double css=((styles.bcvb*8+styles.bcva)/8+1)*8-styles.bcva;

		css/=(double)styles.bcvb;
		for(int si=0;si<styles.Count;si++)
		{
			styles[si].opj().aihl().bxnm=css;
		}
	}
	/// <summary>
	/// A null side is never applied, and a side with a non-zero Context always is. A zero-Context
	/// side is applied only for cell records, because callers pass isStyle as isAllSign.
	/// </summary>
	private static bool IsBorderApplicable(bool isAllSign, bool bOleName, SessionState side)
	{
		if (side == null)
		{
			return false;
		}
		if (side.Context != 0)
		{
			return true;
		}
		if (!isAllSign)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Works in groups: alignment, border, fill, font, number format and protection. A group's
	/// values are copied when building a format record or when the record's flag for that group is
	/// set. The flag itself is then always written to the style.
	/// </summary>
	internal void WriteCellFormat(CellRecord xf, CellFormat7 style, bool isStyle)
	{			
		// butd is applied only when positive, so 0 leaves the style's current value.
		if (isStyle || xf.butu)
		{
			if (xf.butd > 0)
			{
				style.bmjo(xf.butd);
			}					
			style.bmjm(xf.busz);
			style.bmjl(xf.buta);					
			style.bmjz(xf.butb);
			style.bmkn(xf.butc);
			style.bmkw(xf.bute);	
			style.bmjm(xf.butp);					

			// Turns the alignment flag on in the record itself for a format record on base style 0
			// with butc set. This relies on FlushRecords setting bmix before the call.
			if (!xf.butu && isStyle && style.bmix == 0 && xf.butc)
			{
				xf.butu = true;
			}
		}
		style.bmjp(xf.butu);
		if (isStyle || xf.butt)
		{
			// butm indexes the border list, so the border records must already have been read. By
			// byte position in ReadBorderRecord, the nodes at offsets 1, 11, 21 and 31 become the
			// top, bottom, left and right sides, whatever the property names say.
			BorderSet3 border = (BorderSet3)this.borders[xf.butm];
			if (IsBorderApplicable(isStyle, xf.butt, border.Bottom))
			{
				ApplyBorder(style.bmju()[BorderSide.LeftBorder], border.Bottom);
			}
			if (IsBorderApplicable(isStyle, xf.butt, border.Right))
			{
				ApplyBorder(style.bmju()[BorderSide.RightBorder], border.Right);
			}
			if (IsBorderApplicable(isStyle, xf.butt, border.bgly))
			{
				ApplyBorder(style.bmju()[BorderSide.TopBorder], border.bgly);
			}
			if (IsBorderApplicable(isStyle, xf.butt, border.Left))
			{
				ApplyBorder(style.bmju()[BorderSide.BottomBorder], border.Left);
			}
			// One shared diagonal node can feed both diagonals, each chosen by its own bit from
			// byte 0 of the border record.
			if (IsBorderApplicable(isStyle, xf.butt, border.Header))
			{
				if (border.IsLandscape)
				{
					ApplyBorder(style.bmju()[BorderSide.DiagonalDown], border.Header);
				}
				if (border.bgme)
				{
					ApplyBorder(style.bmju()[BorderSide.DiagonalUp], border.Header);
				}
			}
		}
		style.bmjz(xf.butt);
		if (isStyle || xf.buts)
		{
			// A fill with gradient data from pattern byte 40 replaces the pattern. Otherwise the
			// pattern and its two colors are copied. butl must be a valid fill position.
			ShapeRecord fill = (ShapeRecord)this.fills[xf.butl];
			if (fill.anqi != null)
			{
				GradientFill.ApplyTo(fill.anqi, style);
			}
			else
			{
				style.bmjm(fill.anqh);
				style.bmip.anis(fill.anqf);
				style.bmio.anis(fill.anqg);
			}
		}
		style.bmkb(xf.buts);
		if (isStyle || xf.butr)
		{
			// butk indexes the font list built from the type 43 records.
			style.bmkp().tij((FontSpec)this.fonts[xf.butk], null);
		}
		style.bmjn(xf.butr);
		if (isStyle || xf.butq)
		{
			// Sets both the value bcwt returns for butj and the raw index butj.
			style.bmjn(this.workbook.GetWorksheets().bcwt(xf.butj));
			style.bmkm(xf.butj);
		}
		style.bmjo( xf.butq);
		if (isStyle || xf.butv)
		{
			style.bmkv(xf.butg);
			style.bmkq(xf.butf);
		}
		style.bmkm(xf.butv);
		// Copied on every call, independent of the group flags.
		style.bmkz(xf.buti);
	}

	/// <summary>
	/// Copies the source color into the line's color object and sets the line style from Context.
	/// </summary>
	private void ApplyBorder(BorderLine border, SessionState source)
	{
		border.uvt.anis(source.Cache);
		border.uvw(source.Context);
	}
	/// <summary>
	/// Reads two consecutive strings, the first at offset 4 and the second right after it.
	/// </summary>
	private void ReadConditionMarks()
	{
		StyleCollection conditionMarks = this.worksheets.bcyq();
		this.buffer = this.stream.ReadRemaining();
		int ps = 4;
		conditionMarks.SetStyleName(BinaryCodec.ReadBoundedString(this.buffer,ps));
		if (conditionMarks.ResolveStyleName() != null)
		{
			// The offset moves past a 4-byte field plus two bytes per character. For example, a
			// two-character name moves ps from 4 to 12, and a null name moves it only past the
			// 4-byte field.
			ps += 4 + conditionMarks.ResolveStyleName().Length * 2;
		}
		else
		{
			ps += 4;
		}
		conditionMarks.SetCustomName(BinaryCodec.ReadBoundedString(this.buffer,ps));
	}
	/// <summary>
	/// Adds a named table style from the string at offset 6 and sets two options from bits 0x02 and
	/// 0x04 of byte 0. It then reads nested elements until type 511.
	/// </summary>
	private void ReadTableStyle()
	{
		this.buffer=this.stream.ReadRemaining();
		CellStyle3 tableStyle = null;
		string name = BinaryCodec.ReadBoundedString(this.buffer, 6);
		int tsi=this.worksheets.bcyq().AddEntry(name);
		tableStyle = this.worksheets.bcyq()[tsi];
		tableStyle.bqzm((this.buffer[0] & 0x02)!=0);
		tableStyle.bqzn((this.buffer[0] & 0x04)!=0);
		while (true)
		{
			this.recordType=this.stream.Fill();
			switch(this.recordType)
			{
			case 511:
				this.stream.Skip(1);
				return;
			case 512:
				ReadTableStyleElement(tableStyle);
				break;
			default:
				this.recordLength=this.stream.ReadInt32();
				this.stream.Skip(this.recordLength);
				break;
			}
		}
	}
	private void ReadTableStyleElement(CellStyle3 style)
	{
		this.buffer = this.stream.ReadRemaining();
		// The element collection is created on the first element only, and later elements reuse
		// it.
		if (style.bqzo() == null)
		{
			style.bqzm(new Document5(style));
		}
		int type = BitConverter.ToInt32(this.buffer, 0);
		int size = BitConverter.ToInt32(this.buffer, 4);
		int note = BitConverter.ToInt32(this.buffer, 8);
		// Any exception while building the element is discarded. The element is left out, and
		// reading goes on with the next record.
		try
		{
			SelectionState format = new SelectionState(style.bqzo(), BitCodec.camz(type));
			format.SetLevel(size);
			format.selectedIndex=note;
			style.bqzo().bhnf(format);
		}
		catch
		{
		}
	}
	/// <summary>
	/// Reads a property list: a flag byte at s+1, a 16-bit count at s+4, then that many properties,
	/// each with a 16-bit type, a 16-bit length and a payload at +4. Gradient stops are collected
	/// and applied only at the end, and unknown types are skipped by their length.
	/// </summary>
	internal static PlotState ParseDrawingObject(byte[] b, int s, Workbook3 styles)
	{
		PlotState rs = new PlotState(styles);
		GradientFill fillAndEffect = null;
		ArrayList posiList = null;
		ArrayList colorList = null;
		bool isNewPattern = false;
		bool diaUltra = false;
		bool isFlag = false;
		// Bit 0x80 of the second byte marks the result as pending and sets biij on the provider's
		// border set.
		rs.hasPending = (b[s+1] & ((byte)0x80)) != 0;
		if (rs.hasPending)
		{
			rs.provider.bmju().biij = true;
		}
		s += 4;
		int count = BitConverter.ToInt16(b, s);
		s += 2;
		fillAndEffect = new GradientFill();
		posiList = new ArrayList(4);
		colorList = new ArrayList(4);
		int length;
		// length covers the 4-byte header as well as the payload, because the payload is read at
		// s+4 and the next property starts at s+length.
		for (int i = 0; i < count; s += length, i++)
		{
			int propType = BitConverter.ToInt16(b, s);
			length = BitConverter.ToInt16(b, s + 2);

			switch (propType)
			{
				case 0:
					rs.provider.bmjm(BitCodec.camq(b[s + 4]));
					break;
				case 1:
					rs.provider.bmip = ReadColorValueSimple(b, s + 4, out isNewPattern);
					rs.provider.bmjl((BorderFlags3)0x800000);
					break;
				case 2:
					rs.provider.bmio = ReadColorValueSimple(b, s + 4, out isNewPattern);
					rs.provider.bmjl((BorderFlags3)0x1000000);
					break;
				case 3:
				{
					// Only 0 and 1 set the gradient kind, so any other value leaves badk
					// unchanged. The first double is truncated to int.
					int effect=BitConverter.ToInt32(b,s+4);
					if(effect==0)
					{
						fillAndEffect.badk="linear";
					}
					else if(effect==1)
					{
						fillAndEffect.badk="radial";
					}
					fillAndEffect.badl=(int)BitConverter.ToDouble(b,s+8);
					fillAndEffect.badg=BitConverter.ToDouble(b,s+16);
					fillAndEffect.badh=BitConverter.ToDouble(b,s+24);
					fillAndEffect.badi=BitConverter.ToDouble(b, s + 32);
					fillAndEffect.badj=BitConverter.ToDouble(b, s + 40);
					rs.provider.bmjl((BorderFlags3)0x1000000);
					break;
				}
				case 4:
					// A gradient stop has its position at s+6 and its color at s+14. The two lists
					// stay parallel, one entry per stop.
					double cnumber = BitConverter.ToDouble(b, s + 6);
					CellColor cobj = ReadColorValueSimple(b, s + 14, out isNewPattern);
					posiList.Add(cnumber);
					colorList.Add(cobj);
					break;
				case 5:
					rs.GetSnapshot().tij(ReadColorValueSimple(b, s + 4, out isNewPattern));
					rs.provider.bmjl((BorderFlags3)0x03);
					break;
				case 6://Top Border
					ReadColorTarget(rs.provider.bmju()[BorderSide.TopBorder], b, s + 4);
					break;
				case 7://Bottom Border
					ReadColorTarget(rs.provider.bmju()[BorderSide.BottomBorder], b, s + 4);
					break;
				case 8://Left Border
					ReadColorTarget(rs.provider.bmju()[BorderSide.LeftBorder], b, s + 4);
					break;
				case 9://Right Border
					ReadColorTarget(rs.provider.bmju()[BorderSide.RightBorder], b, s + 4);
					break;
				// The diagonal flags are read when type 10 is met, so properties 13 and 14 must
				// come before it in the list to have any effect.
				case 10://Diagonal Border
					if (diaUltra)
					{
						ReadColorTarget(rs.provider.bmju()[BorderSide.DiagonalUp], b, s + 4);
					}
					if (isFlag)
					{
						ReadColorTarget(rs.provider.bmju()[BorderSide.DiagonalDown], b, s + 4);
					}
					break;
				case 11://Vertical Border
					ReadColorTarget(rs.provider.bmju()[BorderSide.Vertical], b, s + 4);
					break;
				case 12://Horizontal Border
					ReadColorTarget(rs.provider.bmju()[BorderSide.Horizontal], b, s + 4);
					break;
				case 13://Diagonal Up flag
					diaUltra = (b[s + 4] == 1);
					break;
				case 14://Diagonal Down flag
					isFlag = (b[s + 4] == 1);
					break;
				case 15:
					rs.provider.bmjm(BitCodec.camm(b[s + 4]));
					break;
				case 16:
					rs.provider.bmjl(BitCodec.caml((int)b[s + 4]));
					break;
				case 17:
					rs.provider.bmjz((int)b[s + 4]);
					break;
				case 18:
					rs.provider.bmjn((int)BitConverter.ToInt16(b, s + 4));
					break;
				case 19:
					switch (b[s + 4])
					{
						case 1:
							rs.provider.bmjm(TextDirection2.LeftToRight);
							break;
						case 2:
							rs.provider.bmjm(TextDirection2.RightToLeft);
							break;
						default:
							rs.provider.bmjm(TextDirection2.Context);
							break;
					}

					break;
				case 20:
					rs.provider.bmkn(b[s + 4] != 0);
					break;
				case 22:
					rs.provider.bmkw(b[s + 4] != 0);
					break;
				case 24:
					rs.GetSnapshot().tij(BinaryCodec.ReadShortString(b, s + 4), true, default(LinkTarget));
					break;
				case 25:
					rs.GetSnapshot().tih((int)BitConverter.ToInt16(b, s + 4));
					break;
				case 26:
					rs.GetSnapshot().tig(BitCodec.camk((int)BitConverter.ToInt16(b, s + 4)));
					break;
				case 27:
					switch(b[s+4])
					{
						case 1:
							rs.GetSnapshot().tix(true);
							break;
						case 2:
							rs.GetSnapshot().tiz(true);
							break;
					}
					break;
				case 28:
					rs.GetSnapshot().tig(b[s + 4] != 0);
					break;
				case 29:
					rs.GetSnapshot().tit(b[s + 4] != 0);
					break;
				case 34:
					rs.GetSnapshot().tig((int)b[s + 4]);
					break;
				case 35:
					rs.GetSnapshot().tig(b[s + 4]);
					break;
				case 36:
					rs.GetSnapshot().tix((int)BitConverter.ToInt16(b, s + 4));
					break;
				case 37:
					rs.GetSnapshot().tig(BitCodec.caml(b[s + 4]));
					break;
				case 38:
					int pos = s + 4;
					rs.provider.bmjn(BinaryCodec.ReadShortString(b, pos));
					break;
				case 41:
					rs.provider.bmkm((int)BitConverter.ToInt16(b, s + 4));
					break;
				case 43:
					rs.provider.bmkv(b[s + 4] != 0);
					break;
				case 44:
					rs.provider.bmkq(b[s + 4] != 0);
					break;
			}
		}

		// Type 3 parameters alone do not apply a gradient, which needs at least one type 4 stop.
		int numOfColor = posiList.Count;
		if (numOfColor != 0)
		{
			fillAndEffect.badm = new double[numOfColor];
			fillAndEffect.badn = new CellColor[numOfColor];
			for (int i = 0; i < numOfColor; i++)
			{
				fillAndEffect.badm[i] = (double)posiList[i];
				fillAndEffect.badn[i] = (CellColor)colorList[i];
			}

			GradientFill.ApplyTo(fillAndEffect, rs.provider);
		}
		return rs;
	}
	/// <summary>
	/// Layout: five 16-bit values at 0–9, the butb byte at 10, the butd byte at 11, bit fields in
	/// bytes 12 and 13, and group flags in byte 14.
	/// </summary>
	internal void ReadCellRecord(ArrayList list, bool isDXF)
	{
		CellRecord xf = new CellRecord();
		// Added before parsing, so a record's position in the list equals its order in the stream,
		// which butn and styleMap rely on.
		list.Add(xf);
		this.buffer = this.stream.ReadRemaining();
		xf.butn = BitConverter.ToInt16(this.buffer, 0);
		int idx = 2;
		xf.butj = BitConverter.ToInt16(this.buffer, idx); 
		idx += 2;
		xf.butk = BitConverter.ToInt16(this.buffer, idx); 
		idx += 2;
		xf.butl = BitConverter.ToInt16(this.buffer, idx);
		idx += 2;
		xf.butm = BitConverter.ToInt16(this.buffer, idx);
		idx += 2;
		xf.butb = this.buffer[idx++];
		// Values above 90 are stored as 90 minus the value, so 135 becomes -45.
		if (xf.butb > 90)
		{
			xf.butb = 90 - xf.butb;
		}
		xf.butd = this.buffer[idx++];
		// Byte 12 holds bits 0–2 for busz, bits 3–5 for buta and bit 6 for butc.
		byte at = (byte)(this.buffer[idx] & 0x07);
		xf.busz = BitCodec.camm(at);
		at = (byte)((this.buffer[idx] & 0x38) >> 3);
		xf.buta = BitCodec.caml((int)at);
		xf.butc = (this.buffer[idx] & 0x40) != 0;
		idx++;
		xf.bute = (this.buffer[idx] & 0x01) != 0;
		// Bits 2–3 of byte 13: 1 is left-to-right, 2 is right-to-left, and 0 or 3 become Context.
		at = (byte)((this.buffer[idx] & 0x0C) >> 2);
		switch (at)
		{
			case 1:
				xf.butp = TextDirection2.LeftToRight;
				break;
			case 2:
				xf.butp = TextDirection2.RightToLeft;
				break;
			default:
				xf.butp = TextDirection2.Context;
				break;
		}
		xf.butf = (this.buffer[idx] & 0x010)!=0;
		xf.butg = (this.buffer[idx] & 0x020) != 0;
		xf.buth = (this.buffer[idx] & 0x040) != 0;
		xf.buti = (this.buffer[idx] & 0x080) != 0;

		idx++;
		// Format records treat a set bit as "group present". Cell records invert each bit, so a
		// zero byte turns all six groups on.
		if (isDXF)
		{
			xf.butq = (this.buffer[idx] & 0x01) != 0;
			xf.butr = (this.buffer[idx] & 0x02) != 0;
			xf.butu = (this.buffer[idx] & 0x04) != 0;
			xf.butt = (this.buffer[idx] & 0x08) != 0;
			xf.buts = (this.buffer[idx] & 0x010) != 0;
			xf.butv = (this.buffer[idx] & 0x020) != 0;
		}
		else
		{
			//属性没有设置就设置为true
			xf.butq = (this.buffer[idx] & 0x01) == 0;
			xf.butr = (this.buffer[idx] & 0x02) == 0;
			xf.butu = (this.buffer[idx] & 0x04) == 0;
			xf.butt = (this.buffer[idx] & 0x08) == 0;
			xf.buts = (this.buffer[idx] & 0x010) == 0;
			xf.butv = (this.buffer[idx] & 0x020) == 0;
		}
	}
	/// <summary>
	/// The 32-bit key at offset 0 stores the entry. FlushRecords matches that key against the
	/// position in cellRecords, and a repeated key replaces the earlier entry.
	/// </summary>
	internal void ReadNameEntry()
	{
		AttributeEntry flag = new AttributeEntry();
		this.buffer=this.stream.ReadRemaining();
		flag.afth=BitConverter.ToInt32(this.buffer,0);
		this.attributeEntries[flag.afth]=flag;
		// When bit 0 of byte 4 is set, the name comes from bytes 6 and 7. If that yields null or
		// empty, or the bit is clear, the string at offset 8 is used.
		if((this.buffer[4]&0x01)!=0)
		{
			flag.aftg=BitCodec.camj((int)this.buffer[6],(int)this.buffer[7]);
		}
		if(flag.aftg==null||flag.aftg==string.Empty)
			flag.aftg=BinaryCodec.ReadBoundedString(this.buffer,8);
	}
	/// <summary>
	/// Reads byte 0 for the diagonal bits, then four 10-byte side nodes starting at offset 1. The
	/// record is appended, so its list position is what butm refers to.
	/// </summary>
	internal void ReadBorderRecord()
	{
		this.buffer=this.stream.ReadRemaining();
		BorderSet3 border=new BorderSet3();
		border.IsLandscape=(this.buffer[0]&0x01)!=0;//diagonal down
		border.bgme=(this.buffer[0]&2)!=0;//diagonal up
		int sj=1;
		border.bgly = this.ReadColorNode(this.buffer,sj);
		sj+=10;
		border.Left = this.ReadColorNode(this.buffer,sj);
		sj+=10;
		border.Bottom = this.ReadColorNode(this.buffer,sj);
		sj+=10;
		border.Right = this.ReadColorNode(this.buffer,sj);
		sj+=10;
		// The fifth node is present only when a diagonal bit is set, so without one the record
		// ends after offset 40.
		if(border.bgme||border.IsLandscape)
		{
			border.Header = this.ReadColorNode(this.buffer,sj);
			sj+=10;
		}
		this.borders.Add(border);
	}

	/// <summary>
	/// The line style comes from byte s and the color from s+2, read with isFg true. The style byte
	/// is taken from this.buffer, which is the array the only caller passes as b.
	/// </summary>
	internal SessionState ReadColorNode(byte[] b,int s)
	{
		SessionState border = new SessionState();
		border.Context = BitCodec.camp(this.buffer[s]);
		int pos=s+2;
		bool u=false;
		border.Cache = ReadColorValue(b,pos,true,out u);
		return border;
	}
	/// <summary>
	/// Byte 0 holds the pattern, with colors at offsets 4 and 12. The fill is appended so butl
	/// positions match record order.
	/// </summary>
	internal void ReadShapeRecord()
	{
		this.buffer=this.stream.ReadRemaining();
		ShapeRecord fill = new ShapeRecord();
		this.fills.Add(fill);
		fill.anqh = BitCodec.camq(this.buffer[0]);
		bool isNewPattern = false;
		fill.anqf = ReadColorValue(this.buffer, 4, false, out isNewPattern);
		fill.anqg = ReadColorValue(this.buffer, 12, false, out isNewPattern);
		// Pattern byte 40 adds gradient data at offset 20: a 32-bit kind, five doubles, a 32-bit
		// stop count, then 16-byte stops.
		if(this.buffer[0]==40)
		{
			GradientFill fah=new GradientFill();
			int s=20;
			int effect=BitConverter.ToInt32(this.buffer,s);
			if(effect==0)
			{
				fah.badk="linear";
			}
			else if(effect==1)
			{
				fah.badk="radial";
			}
			s+=4;
			fah.badl=(int)BitConverter.ToDouble(this.buffer,s);
			s+=8;
			fah.badg=BitConverter.ToDouble(this.buffer,s);
			s+=8;
			fah.badh=BitConverter.ToDouble(this.buffer,s);
			s+=8;
			fah.badi=BitConverter.ToDouble(this.buffer,s);
			s+=8;
			fah.badj=BitConverter.ToDouble(this.buffer,s);
			s+=8;
			int caCount=BitConverter.ToInt32(this.buffer,s);
			// At this point s is 64, so a 100-byte buffer allows (100-64-4)/16 = 2 stops. A
			// negative count or one that would run past the buffer throws.
			if(caCount<0||caCount>(this.buffer.Length-s-4)/16)
			{
				throw new ArgumentOutOfRangeException("caCount");
			}
			fah.badn=new CellColor[caCount];
			fah.badm=new double[caCount];
			s+=4;
			for(int i=0;i<caCount;i++)
			{
				// Each stop has its 8-byte color first and its position second, the reverse of the
				// order in ParseDrawingObject.
				CellColor col=ReadColorValueSimple(this.buffer,s,out isNewPattern);

				s+=8;
				double inter=BitConverter.ToDouble(this.buffer,s);
				s+=8;

				fah.badn[i]=col;
				fah.badm[i]=inter;
			}
			fill.anqi=fah;
		}
	}
	/// <summary>
	/// Builds one font from fixed offsets: 16-bit values at 0 and 4, style bits in byte 2, an
	/// option at byte 6, single bytes at 8–10, a color at 12, a byte at 20 and a string from 21.
	/// Appending keeps butk positions in record order.
	/// </summary>
	internal void ReadSheetRecord()
	{
		this.buffer=this.stream.ReadRemaining();
		FontSpec fname = new FontSpec(this.worksheets, null, false);
		fonts.Add(fname);
		int u = 0;
		fname.tix((int)BitConverter.ToInt16(this.buffer, u));
		u += 2;
		fname.tig((this.buffer[u] & 0x02) != 0);
		fname.tit((this.buffer[u] & 8) != 0);
		u += 2;
		fname.tih((int)BitConverter.ToInt16(this.buffer, u));
		u += 2;
		switch (this.buffer[u])
		{
			case 1:
				fname.tix(true);
				break;
			case 2:
				fname.tiz(true);
				break;
		}
		u += 2;
		fname.tig(BitCodec.camk((int)this.buffer[u]));
		u++;
		// The first argument is a byte and the second is cast to int, so the two tig calls bind to
		// different overloads.
		fname.tig(buffer[u++]);
		fname.tig((int)buffer[u++]);
		u++;
		bool islll=false;
		fname.tij(ReadColorValue(this.buffer, u,false,out islll));
		u += 8;
		LinkTarget bbb = BitCodec.camk(this.buffer[u]);
		u++;
		fname.tij(
		 BinaryCodec.ReadString(this.buffer,ref u),true ,bbb);
	}
	/// <summary>
	/// Reads an unsigned 16-bit id at offset 0 and a string from offset 2, and adds them to the
	/// workbook's bcxc collection.
	/// </summary>
	internal void ReadSharedString()
	{
		this.buffer=this.stream.ReadRemaining();
		ushort fid = BitConverter.ToUInt16(this.buffer, 0);
		int hh = 2;
		string name = BinaryCodec.ReadString(this.buffer, ref hh);
		CellResult fdesc = new CellResult();
		fdesc.xzu(name,fid);
		// bcvn is given the id when bcwv returns less than it, before the entry is added.
		if(this.worksheets.bcwv()<fid)
		{
			this.worksheets.bcvn(fid);
		}
		this.worksheets.bcxc().Add(fdesc);
	}

	/// <summary>
	/// Reads palette entries until type 279 or 474.
	/// </summary>
	internal void ReadPaletteRecords()
	{
		int palIdx=0;
		while (true)
		{
			this.recordType=this.stream.Fill();
			switch(this.recordType)
			{
			case 279:
			case 474:
				this.stream.Skip(1);
				return;
			case 475:
				this.buffer = this.stream.ReadRemaining();
				uint size = BitConverter.ToUInt32(buffer, 0);
				// The first eight entries only advance the counter. For example, the tenth entry
				// (palIdx 9) sets palette slot 1.
				if (palIdx >= 8)
				{
					// Alpha comes from byte 3, and red, green and blue from bytes 0–2.
					this.workbook.SetPaletteColor(Color.FromArgb(buffer[3], buffer[0], buffer[1], buffer[2]), palIdx - 8);
				}
				palIdx++;
				break;
			default:
				// Other types go through Flush rather than the length-and-skip path used by the
				// other loops.
				this.stream.Flush();
				break;
			}
		}
	}
	/// <summary>
	/// Decodes an 8-byte color: a type in the upper seven bits of byte s, an index at s+1, a 16-bit
	/// tint at s+2 and RGB bytes at s+4.
	/// </summary>
	internal static CellColor ReadColorValue(byte[] ba, int s, bool isFg, out bool isNewPattern)
	{
		isNewPattern = false;
		CellColor res = new CellColor(false);
		// The tint is scaled by 32767, so 16384 gives about 0.5 and the range is about -1 to 1.
		res.anii(BitConverter.ToInt16(ba, s + 2) / ((double)0x7FFF));
		switch ((ba[s] & 0xFE) >> 1)
		{
			case 0://auto
				res.anij(true);
				break;
			case 1://index
				// Indexes of 64 and above become automatic, except that 65 is kept when isFg is
				// true.
				if (ba[s + 1] >= 64)
				{
					if (ba[s + 1] == 65 && isFg)
					{
						res.anii((ColorModel)3, 65);
					}
					else
					{
						res.anij(true);//auto
					}
				}
				else
				{
					res.anii((ColorModel)3, ba[s + 1]);//index
				}
				break;
			case 2://rgb
			{
				s += 4;
				// For example, bytes 0x12, 0x34, 0x56 give 0x123456.
				res.anii((ColorModel)2, ba[s] * 0x10000 + ba[s + 1] * 0x100 + ba[s + 2]);
				break;
			}
			case 3://listindex
				if (ba[s + 1] >= 64)
				{
					res.anij(true);//auto
				}
				else
				{
					res.anii((ColorModel)4, ba[s + 1]);     //listindex
				}
				break;
			// Type codes above 3 give an automatic color and set isNewPattern.
			default:			//auto
				res.anij(true);
				isNewPattern = true;
				break;
		}
		return res;
	}

	/// <summary>
	/// Reads an 8-byte color at s and the line style byte at s+8.
	/// </summary>
	internal static void ReadColorTarget(BorderLine cb, byte[] ba, int s)
	{
		bool isNewPattern = false;
		cb.uvt = ReadColorValueSimple(ba, s, out isNewPattern);
		s+=8;
		cb.uvw(BitCodec.camp(ba[s]));//lineType
	}

	/// <summary>
	/// Same layout as ReadColorValue, but index 65 gets no exception, and types above 4 become
	/// automatic without setting isNewPattern.
	/// </summary>
	internal static CellColor ReadColorValueSimple(byte[] ba, int s, out bool isNewPattern)
	{
		isNewPattern = false;
		CellColor res = new CellColor(false);
		res.anii(BitConverter.ToInt16(ba, s + 2) / ((double)0x7FFF));
		switch (ba[s] >> 1)
		{
			case 0://auto
				res.anij(true);
				break;
			case 1://index
				if (ba[s + 1] >= 64)
				{
					res.anij(true);//auto
				}
				else
				{
					res.anii((ColorModel)3, ba[s + 1]);//index
				}
				break;
			case 2://rgb
				s += 4;
				res.anii((ColorModel)2, ba[s] * 0x10000 + ba[s + 1] * 0x100 + ba[s + 2]);
				break;
			case 3://listindex
				if (ba[s + 1] >= 64)
				{
					res.anij(true);//auto
				}
				else
				{
					res.anii((ColorModel)4, ba[s + 1]);     //listindex
				}
				break;
			// Type 4 sets isNewPattern but leaves the color not marked automatic.
			case 4://new pattern
				isNewPattern=true;
				break;
			default:			//auto				
				res.anij(true);
				break;
		}
		return res;
	}
	/// <summary>
	/// Fonts, fills and borders are kept in record order, because cell format records refer to them
	/// by position (butk, butl, butm).
	/// </summary>
	private ArrayList fonts;
	private ArrayList fills;
	private ArrayList borders;
	private ArrayList cellRecords;
	private ArrayList formatRecords;
	/// <summary>
	/// Font-name entries keyed by the integer read at offset 0 of each type 48 record.
	/// </summary>
	private Hashtable attributeEntries;
	private int recordType;
	private int recordLength;
	/// <summary>
	/// Holds the body of the record being read, and each reader replaces it.
	/// </summary>
	private byte[] buffer;
	[TrackedAttribute]
	private Workbook3 worksheets;
	[TrackedAttribute]
	private ParserContext2 context;
	[TrackedAttribute]
	private Workbook workbook;
	[TrackedAttribute]
	internal ByteSource stream;
	[TrackedAttribute]
	private PageLoader3 loader;
}

/// <summary>
/// Compares the identifier against each known constant in turn, and the first match decides the
/// result. Most matches bind a BlockStreamBase2 with 0x80, 0xc0 or 0x100 (128, 192 or 256) as the
/// bit count. Two matches use separate generator types with 0xc0 and 0x40. An unmatched identifier
/// throws InvalidOperationException with the identifier appended to the message.
/// </summary>
internal sealed class CipherResolver
{
	public static BlockStreamBase2 ResolveCipher(ObjectIdentifier format,RandomSource3 fm)
	{
		if(AesAlgorithms.axch.Equals(format))
		{
			return CreateStream(fm, 0x80);
		}
		else if(AesAlgorithms.axco.Equals(format))
		{
			return CreateStream(fm, 0xc0);
		}
		else if(AesAlgorithms.axcv.Equals(format))
		{
			return CreateStream(fm, 0x100);
		}
		else if(ResourceKeys.ainm.Equals(format))
		{
			RandomKeyGenerator cryptionStream=new RandomKeyGenerator();
			cryptionStream.Bind(new BitLayout(fm,0xc0));
			return cryptionStream;
		}
		else if(KeyDefinitions2.PrimaryKey.Equals(format))
		{
			return CreateStream(fm, 0x80);
		}
		else if(KeyDefinitions2.acsw.Equals(format))
		{
			return CreateStream(fm, 0xc0);
		}
		else if(KeyDefinitions2.TertiaryKey.Equals(format))
		{
			return CreateStream(fm, 0x100);
		}
		else if(EncodingTokens.xxe.Equals(format))
		{
			return CreateStream(fm, 0x80);
		}
		else if(HashOids.bidr.Equals(format))
		{
			return CreateStream(fm, 0x80);
		}
		else if(StringTags.tagFive.Equals(format))
		{
			RandomKeyGenerator2 res = new RandomKeyGenerator2();
			res.Bind(new BitLayout(fm, 0x40));
			return res;
		}
		else if(ResourceKeys.aino.Equals(format))
		{
			return CreateStream(fm, 0x80);
		}
		else if(ResourceKeys.ainn.Equals(format))
		{
			return CreateStream(fm, 0x80);
		}
		throw new System.InvalidOperationException(
			"暂不支持的加密流！" + format);
	}
	/// <summary>
	/// Creates a new stream and binds it to a BitLayout over fm with the given bit count.
	/// </summary>
	private static BlockStreamBase2 CreateStream(RandomSource3 fm, int bits)
	{
		BlockStreamBase2 res = new BlockStreamBase2();
		res.Bind(new BitLayout(fm, bits));
		return res;
	}
}
