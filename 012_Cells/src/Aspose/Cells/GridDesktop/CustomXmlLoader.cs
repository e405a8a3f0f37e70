/*
 * Reads one worksheet's property records from a Biff record stream and applies them to the
 * worksheet held by a ConversionContext. Parse is the entry point: it marks the sheet as Loading,
 * then pulls record ids with Fill and hands each one to a private reader until record 130 ends the
 * block. Each reader loads the record body into the shared data field and decodes fixed byte
 * offsets into the worksheet, its protection or its page setup. Record types with no handler are
 * skipped by their 32-bit length prefix. ReadSheetList runs its own nested loop over the same
 * stream until record 142, so it consumes those inner records before Parse resumes.
 */
using System;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// 工作表属性记录的读取。
	/// </summary>
	internal sealed class CustomXmlLoader
	{
		/// <summary>
		/// 工作簿对象。
		/// </summary>
		[Tracked]
		private Workbook book;

		/// <summary>
		/// The page loader passed to the constructor; book and tempProperty are taken from it.
		/// </summary>
		[Tracked]
		private PageLoader3 puroperties;

		/// <summary>
		/// 要读取的记录流。
		/// </summary>
		[Tracked]
		private ByteSource reader;

		/// <summary>
		/// 当前的工作表。
		/// </summary>
		[Tracked]
		private Worksheet3 custom;

		[Tracked]
		private ConversionContext codeName;

		/// <summary>
		/// 存储数据用的临时变量。
		/// </summary>
		[Tracked]
		private ParserContext2 tempProperty;

		/// <summary>
		/// 当前的Biff记录类型。
		/// </summary>
		private int id;

		/// <summary>
		/// Body of the most recent record; every reader overwrites it, so its contents hold only
		/// inside the handler that just filled it.
		/// </summary>
		private byte[] data;

		/// <summary>
		/// Bif记录长度。
		/// </summary>
		private int length;

		[Tracked]
		private Worksheet2 chainMgr;

		/// <summary>
		/// 创建一个新的读取对象。
		/// </summary>
		/// <param name="prop">页面加载器。</param>
		internal CustomXmlLoader(PageLoader3 prop)
		{
			// book and tempProperty are read from the loader's bwaq and bwar once, here, and are
			// not refreshed later.
			puroperties = prop;
			book = prop.bwaq;
			tempProperty = prop.bwar;
		}

		/// <summary>
		/// 读取属性记录。
		/// </summary>
		/// <param name="prop">转换上下文。</param>
		/// <param name="reader">要读取的bif记录流。</param>
		internal void Parse(ConversionContext prop, ByteSource reader)
		{
			// Must run before any Read* method, since they all use custom, and ReadHeaderFooter
			// uses codeName, set here.
			codeName = prop;
			custom = codeName.context;
			chainMgr = custom.opj();
			custom.opc(SheetState.Loading);
			custom.orc().apvg(new ChartItem(custom));

			this.reader = reader;
			while (true)
			{
				// The only return from this loop is through case 130.
				id = this.reader.Fill();
				switch (id)
				{
					case 130:
						// The byte after the end marker is skipped so the stream sits past this
						// block when Parse returns.
						this.reader.Skip(1);
						return;
					case 651:
						ReadCodeName();
						continue;
					case 139:
						ReadSheetList();
						continue;
					case 669:
						ReadProtection();
						continue;
					case 476:
						ReadMargins();
						continue;
					case 652:
						ReadPageSetup();
						continue;
					case 479:
						ReadHeaderFooter();
						continue;
					case 550:
						// These four records each carry one string, read from offset 0 of the body
						// and stored on the ConversionContext rather than on the worksheet.
						data = this.reader.ReadRemaining();
						prop.location = BinaryCodec.ReadBoundedString(data, 0);
						continue;
					case 551:
						data = this.reader.ReadRemaining();
						prop.title = BinaryCodec.ReadBoundedString(data, 0);
						continue;
					case 552:
						data = this.reader.ReadRemaining();
						prop.tooltip = BinaryCodec.ReadBoundedString(data, 0);
						continue;
					case 562:
						data = this.reader.ReadRemaining();
						prop.description = BinaryCodec.ReadBoundedString(data, 0);
						continue;
					default:
						// Unhandled record: an Int32 length followed by that many bytes, skipped
						// whole so the next Fill lands on a record id.
						length = this.reader.ReadInt32();
						this.reader.Skip(length);
						continue;
				}
			}
		}

		/// <summary>
		/// 读取CodeName记录。
		/// </summary>
		private void ReadCodeName()
		{
			data = this.reader.ReadRemaining();

			bool isCompatible = false;
			// The color value starts at offset 2; it is applied only when isCompatible comes back
			// false and anij() is false, otherwise the sheet keeps its current value.
			CellColor color = RecordParser.ReadColorValue(data, 2, false, out isCompatible);
			if (!isCompatible)
				if (!color.anij())
					custom.opc(color.anii(book));

			// The code name string starts at offset 10 of the body.
			custom.codeName = BinaryCodec.ReadBoundedString(data, 10);
		}

		/// <summary>
		/// 读取工作表列表记录。
		/// </summary>
		private void ReadSheetList()
		{
			// One byte is skipped, then a new SheetList replaces whatever opt() held in aizt.
			this.reader.Skip(1);
			SheetList sheets = new SheetList(custom.opt());
			custom.opt().aizt = sheets;
			while (true)
			{
				// Reuses the id field; Parse reads a fresh id after this method returns, so
				// overwriting it is harmless.
				id = this.reader.Fill();
				if (id == 141)
				{
					data = this.reader.ReadRemaining();
					// Record 141: bit 0 of byte 0 goes to one opq overload and the Int32 at bytes
					// 2–5 to the other; a body shorter than 6 bytes makes BitConverter throw.
					custom.opq((data[0] & 1) != 0);
					custom.opq(BitConverter.ToInt32(data, 2));
					continue;
				}
				if (id == 142)
				{
					this.reader.Skip(1);
					return;
				}
				length = this.reader.ReadInt32();
				this.reader.Skip(length);
			}
		}

		/// <summary>
		/// 读取保护记录。
		/// </summary>
		private void ReadProtection()
		{
			data = this.reader.ReadRemaining();
			SheetProtection protection = custom.ope();
			// Bytes 0–1 are the password hash; bytes 2 and 6 are flags where zero means editing is
			// allowed, e.g. byte 2 = 1 denies content editing.
			protection.SetPasswordHash(BitConverter.ToUInt16(data, 0));
			protection.SetAllowEditingContent(data[2] == 0);
			protection.SetAllowEditingObject(data[6] == 0);
		}

		/// <summary>
		/// 读取页边距记录。
		/// </summary>
		private void ReadMargins()
		{
			data = this.reader.ReadRemaining();
			PageSetup pageSetup = custom.oqm();
			// Six consecutive 8-byte doubles at offsets 0 to 40, so the body needs at least 48
			// bytes.
			pageSetup.bmnz(BitConverter.ToDouble(data, 0));
			pageSetup.bmok(BitConverter.ToDouble(data, 8));
			pageSetup.bmoo(BitConverter.ToDouble(data, 16));
			pageSetup.bmos(BitConverter.ToDouble(data, 24));
			pageSetup.bmnx(BitConverter.ToDouble(data, 32));
			pageSetup.bmnr(BitConverter.ToDouble(data, 40));
		}

		/// <summary>
		/// 读取页面设置记录。
		/// </summary>
		private void ReadPageSetup()
		{
			data = this.reader.ReadRemaining();
			PageSetup pageSetup = custom.oqm();
			// Byte 18 is a flag byte. With 0x02 clear, the Int32 values at offsets 0, 4 and 8 are
			// used. If 0x08 is also clear, the ElementKind2 value is 0 when bit 0x01 is set and 1
			// otherwise.
			if ((data[18] & 0x02) == 0)
			{
				pageSetup.bmnq((LineStyle2)BitConverter.ToInt32(data, 0));
				pageSetup.bmok(BitConverter.ToInt32(data, 4));
				pageSetup.bmom(BitConverter.ToInt32(data, 8));
				if ((data[18] & 0x08) == 0)
				{
					pageSetup.bmnq((ElementKind2)((data[18] & 0x01) != 0x00 ? 0 : 1));
				}
			}

			// With 0x10 set, the Int16 at offset 16 goes to bmnq and bmoq is set false. Example:
			// flags 0x12 skip the block above, read offset 16, and leave bmns and bmnz false.
			if ((data[18] & 0x10) != 0x00)
			{
				pageSetup.bmnq((int)BitConverter.ToInt16(data, 16));
				pageSetup.bmoq(false);
			}
			// These two flags are written on every call, so a clear bit resets the setting to
			// false.
			pageSetup.bmns((data[18] & 0x04) != 0x00);
			pageSetup.bmnz((data[18] & 0x20) != 0x00);
		}

		/// <summary>
		/// 读取页眉页脚记录。
		/// </summary>
		private void ReadHeaderFooter()
		{
			data = this.reader.ReadRemaining();

			PageSetup _CustomProperty = codeName.context.oqm();
			// Byte 0 goes to bmnq; the strings start at offset 2.
			_CustomProperty.bmnq((int) data[0]);

			// Shared offset passed by ref to every ReadString, so the six strings must be read in
			// this order, one setter each: bmnq, bmnr, bmns, bmnx, bmny, bmnz.
			int _Double = 2;
			string[] array;
			string str2 = BinaryCodec.ReadString(data, ref _Double);
			if (!string.IsNullOrEmpty(str2))
			{
				// Parts are applied by index; null parts are skipped so those slots keep their
				// earlier values, and an empty string skips its setter entirely.
				array = FormulaConverter.SplitAlignmentParts(str2);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != null)
					{
						_CustomProperty.bmnq(i, array[i]);
					}
				}
			}
			str2 = BinaryCodec.ReadString(data, ref _Double);
			if (!string.IsNullOrEmpty(str2))
			{
				array = FormulaConverter.SplitAlignmentParts(str2);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != null)
					{
						_CustomProperty.bmnr(i, array[i]);
					}
				}
			}
			str2 = BinaryCodec.ReadString(data, ref _Double);
			if (!string.IsNullOrEmpty(str2))
			{
				array = FormulaConverter.SplitAlignmentParts(str2);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != null)
					{
						_CustomProperty.bmns(i, array[i]);
					}
				}
			}
			str2 = BinaryCodec.ReadString(data, ref _Double);
			if (!string.IsNullOrEmpty(str2))
			{
				array = FormulaConverter.SplitAlignmentParts(str2);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != null)
					{
						_CustomProperty.bmnx(i, array[i]);
					}
				}
			}
			str2 = BinaryCodec.ReadString(data, ref _Double);
			if (!string.IsNullOrEmpty(str2))
			{
				array = FormulaConverter.SplitAlignmentParts(str2);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != null)
					{
						_CustomProperty.bmny(i, array[i]);
					}
				}
			}
			str2 = BinaryCodec.ReadString(data, ref _Double);
			if (!string.IsNullOrEmpty(str2))
			{
				array = FormulaConverter.SplitAlignmentParts(str2);
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != null)
					{
						_CustomProperty.bmnz(i, array[i]);
					}
				}
			}
		}
	}
}
