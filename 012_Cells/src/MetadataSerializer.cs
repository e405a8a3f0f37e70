/*
 * Serializes one workbook item (a BaseItem) and, through WriteBody, its paired ListLink into
 * binary packets through a BinaryPacketWriter. Each record opens with WriteHeader and closes with
 * FinishPacket, and in between fixed-width integers, bytes, padding and strings are written in a
 * set order. WriteElement writes one packet for the item on its own. WriteBody writes a chain of
 * packets: list header, text records with their continuation records, list options, item record,
 * an optional description, attribute packets and chart entries. All methods read the shared item,
 * list, writer and version fields, so WriteBody needs the four-argument constructor, which sets
 * list and item. EntryList2 and the enums that follow support these values.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class MetadataSerializer
{
	[Tracked]
	private ListLink list;
	[Tracked]
	private BaseItem item;
	[Tracked]
	private BinaryPacketWriter writer;
	[Tracked]
	private Workbook workbook;
	/// <summary>
	/// Format level; WriteChartEntries adds a field when it is at least 3, and WriteChartEntry adds
	/// one when it is at least 4.
	/// </summary>
	private byte version = 3;
	/// <summary>
	/// Chunk length passed to every WriteChunkedString and WriteOptionalString call in this class.
	/// </summary>
	private int chunkSize = 512;

	internal MetadataSerializer(Workbook a, ListLink b, BinaryPacketWriter e, byte g)
	{
		this.list = b;
		this.workbook = a;
		this.writer = e;
		// The item is resolved from the workbook's drawings using the list's awgx() value, so the
		// item and list fields stay paired for WriteBody.
		this.item = a.GetDrawings().also(b.awgx());
		// Overrides the default version of 3.
		this.version = g;
	}

	internal MetadataSerializer(Workbook a, BinaryPacketWriter ms)
	{
		this.workbook = a;
		this.writer = ms;
	}

	/// <summary>
	/// Character length of one continuation segment, shared by CountSegments, WriteContinuedText
	/// and WriteContinuedDescription; for example, 450 characters split into 203 + 203 + 44.
	/// </summary>
	private static int segmentSize = 203;

	/// <summary>
	/// Sets the item field first, because every helper called below reads this.item rather than the
	/// argument. The whole element, including any embedded class definition, goes into one packet
	/// that is closed only at the end.
	/// </summary>
	internal void WriteElement(BaseItem a)
	{
		this.item = a;

		int attr5;
		object value = a.aika;
		// True only when aika is a non-empty string; this choice decides several flags and which
		// strings are written later.
		bool hasText = false;

		if (value != null)
		{
			if (value is String)
			{
				hasText = !string.IsNullOrEmpty((String)value);
			}
		}

		// The record id is written both as the header and again as a 4-byte field at the start of
		// the body.
		this.writer.WriteHeader(2166);
		this.writer.WriteIntBytes(2166, 4);
		this.writer.WriteIntBytes(this.item.aikn, 2);
		attr5 = 0x0000;
		if (a.aikx())
		{
			attr5 |= 1;
		}

		bool hasName = false;
		if (a.aikn == 4)
		{
			NodeState m4 = (NodeState)a;
			if (m4.IsPinned())
			{
				attr5 |= 2;
			}

			hasName = !string.IsNullOrEmpty(m4.biza);
			if (hasName)
			{
				attr5 |= 4;
			}
		}

		if (a.ailo())
		{
			attr5 |= 0x8;
		}
		// Bit 0x10 is set either by aiky() or when there is no text value, so it cannot show which
		// of the two caused it.
		if (a.aiky() || !hasText)
		{
			attr5 |= 0x10;
		}
		if (a.ailf())
		{
			attr5 |= 0x20;
		}
		if (a.ailr())
		{
			attr5 |= 0x40;
		}
		if (a.aila())
		{
			attr5 |= 0x80;
		}

		if (a.aikz())
		{
			attr5 |= 0x100;
		}

		this.writer.WriteIntBytes(attr5, 2);

		// The argument count is forced to 0 unless aiky() holds, and the same value later limits
		// the argument loop, so the count field always matches the arguments written.
		int cnt3 = this.item.aijt != null ? this.item.aijt.Count : 0;
		if (!this.item.aiky())
		{
			cnt3 = 0;
		}

		this.writer.WriteIntBytes(cnt3, 4);
		attr5 = 0x0;
		if (a.ailm())
		{
			attr5 |= 0x1;
		}
		if (a.aili())
		{
			attr5 |= 0x2;
		}
		if (a.aikn == 4)
		{
			NodeState node = (NodeState)a;
			if (node.IsExpanded())
			{
				attr5 |= 0x4;
			}
			if (node.IsEnabled())
			{
				attr5 |= 0x80;
			}
		}
		if (a.aikg)
		{
			attr5 |= 0x10;
		}
		this.writer.WriteIntBytes(attr5, 2);

		this.WriteKindFlags();
		this.writer.WriteByte(this.item.aike);
		this.writer.WriteByte(this.item.aiki);
		this.writer.WriteByte(this.item.aikd);
		this.writer.WriteIntBytes(this.item.aikc, 2);
		this.WriteAccessor(false);
		this.WriteAccessLevel();

		this.WritePlatform();

		this.writer.WritePadding(1);

		string miscf = this.item.aikl;

		this.WriteChunkedString(miscf, this.chunkSize);

		string alignf = this.item.aikm;

		this.WriteChunkedString(alignf, this.chunkSize);

		string wf = this.item.aikf;

		this.WriteChunkedString(wf, this.chunkSize);

		string bf = this.item.ailn();

		this.WriteChunkedString(bf, this.chunkSize);

		this.WriteChunkedString(this.item.aikw(), this.chunkSize);

		// The name string is present only when bit 4 of the first flag word was set, which
		// requires kind 4 and a non-empty biza.
		if (hasName)
		{
			string nodeName = null;
			if (this.item.aikn == 4)
			{
				nodeName = ((NodeState)this.item).biza;
			}
			this.WriteChunkedString(nodeName, this.chunkSize);
		}

		if (cnt3 > 0 && this.item.aiky())
		{
			ChartSeriesList ccc = this.item.ails();
			for (int cnt5 = 0; cnt5 < cnt3; cnt5++)
			{
				this.WriteArgument(ccc[cnt5]);
			}
		}

		// Each kind adds its own trailing fields; kinds not listed here add nothing.
		switch (this.item.aikn)
		{
			case 1:
				PropertyRecord attr = (PropertyRecord)this.item;
				this.WriteChunkedString(hasText ? null : attr.atfy, this.chunkSize);
				break;

			case 4:
				NodeState attrExt = (NodeState)this.item;
				this.WriteOptionalString(attrExt.Notes(), this.chunkSize);
				this.WriteOptionalString(attrExt.DisplayName(), this.chunkSize);
				break;

			case 5:
				PropertyRecord attrSmw = (PropertyRecord)this.item;
				this.writer.WriteIntBytes(this.item.aikq().aejr, 4);
				// irCol is 1 only when there is no text value and atfy is non-empty.
				int irCol = (hasText || String.IsNullOrEmpty(attrSmw.atfy)) ? 0 : 1;
				this.writer.WriteIntBytes(irCol, 2);
				if (irCol != 0)
				{
					this.writer.WriteIntBytes(0, 2);
				}

				// Keeps this block a fixed size: with irCol 0 it is 2 + 8 + 2 bytes, and with
				// irCol 1 it is 2 + 2 + 6 + 2 bytes, 12 in both cases.
				this.writer.WritePadding(2 * (4 - irCol));
				this.writer.WritePadding(2);
				if (irCol != 0)
				{
					this.WriteChunkedString(attrSmw.atfy, this.chunkSize);
				}
				break;

			case 6:
				this.WriteClassDefinition(true);
				break;
		}

		// The atgb() string is included only for kinds 1 and 5 that have no text value; otherwise
		// an empty segment count is written.
		String conStr = null;
		if ((this.item.aikn == 1) || (this.item.aikn == 5))
		{
			if (!hasText)
			{
				conStr = ((PropertyRecord)this.item).atgb();
			}
		}
		this.WriteSegmentedString(conStr, this.chunkSize);

		String gaga = null;
		if (this.item.aikn == 1 && !hasText)
		{
			gaga = ((PropertyRecord)this.item).atfy;
		}
		this.WriteOptionalString(gaga, this.chunkSize);

		String aif = null;
		if (this.item.aikn == 4)
		{
			aif = ((NodeState)this.item).EditPageUrl();
		}
		this.WriteOptionalString(aif, this.chunkSize);

		// Value tag byte: 1 is followed by a chunked string, 2 by a 2-byte integer, and 0 covers
		// both null and any other value type, with no payload.
		if (value == null)
		{
			this.writer.WriteByte((byte)0);
		}
		else if (value is String)
		{
			this.writer.WriteByte((byte)0x01);
			this.WriteChunkedString((String)value, this.chunkSize);
		}
		else if (value is int)
		{
			this.writer.WriteByte((byte)0x02);
			this.writer.WriteIntBytes((int)value, 2);
		}
		else
		{
			this.writer.WriteByte((byte)0);
		}
		this.writer.FinishPacket();
	}

	/// <summary>
	/// Writes the full length as a 4-byte field, then the text in pieces of at most b characters;
	/// null and empty both produce only a zero length. For 1100 characters with b = 512, the pieces
	/// are 512, 512 and 76. b must be positive, or the loop does not advance.
	/// </summary>
	private void WriteChunkedString(String a, int b)
	{
		if (string.IsNullOrEmpty(a))
		{
			this.writer.WriteIntBytes(0x0000, 4);
		}
		else
		{
			this.writer.WriteIntBytes(a.Length, 4);

			for (int i = 0; i < a.Length; i += b)
			{
				if ((i) + b < a.Length)
				{
					this.writer.WriteString(a.Substring(i, b));
				}
				else
				{
					this.writer.WriteString(a.Substring(i));
					break;
				}
			}
		}
	}

	/// <summary>
	/// A 2-byte presence flag (0 or 1), followed by the chunked string only when it is 1.
	/// </summary>
	private void WriteOptionalString(String a, int b)
	{
		if (string.IsNullOrEmpty(a))
		{
			this.writer.WriteIntBytes(0x0000, 2);
			return;
		}

		this.writer.WriteIntBytes(1, 2);

		this.WriteChunkedString(a, b);
	}

	/// <summary>
	/// Writes a 2-byte segment count, then each segment as its own chunked string.
	/// </summary>
	private void WriteSegmentedString(String a, int b)
	{
		if (string.IsNullOrEmpty(a))
		{
			this.writer.WriteIntBytes(0x0000, 2);
			return;
		}

		// Text longer than b is cut into 115-character segments instead; for example, 600
		// characters give ceil(600/115) = 6 segments, the last one 25 characters long.
		if (a.Length > b)
		{
			b = 0x0073;
		}
		int totalCnt = (int)Math.Ceiling(a.Length * 1.0 / b);

		this.writer.WriteIntBytes(totalCnt, 2);

		for (int i = 0; i < a.Length; i += b)
		{
			if ((i) + b < a.Length)
			{
				this.WriteChunkedString(a.Substring(i, b), b);
			}
			else
			{
				this.WriteChunkedString(a.Substring(i), b);
				break;
			}
		}
	}

	/// <summary>
	/// The byte comes from this switch, not from the enum's numeric value. Unix is written as 2 and
	/// Mac as 3, and any value not listed is written as 0.
	/// </summary>
	private void WritePlatform()
	{
		byte val = (byte)0x00;

		switch (this.item.ailp())
		{
			case PlatformKind.None:
				val = (byte)0x00;
				break;

			case PlatformKind.Windows:
				val = (byte)0x01;
				break;

			case PlatformKind.Unix:
				val = (byte)0x02;
				break;

			case PlatformKind.Mac:
				val = (byte)0x03;
				break;
		}

		this.writer.WriteByte(val);
	}

	/// <summary>
	/// Writes a 2-byte word that depends on the kind: node and element bits from the helpers below,
	/// bit 1 for kind 7 when aikp is set, 0x0002 for kind 1, and 0 for the rest. WriteElement and
	/// WriteItemRecord both call it.
	/// </summary>
	private void WriteKindFlags()
	{
		int attrb = 0x0000;

		switch (this.item.aikn)
		{
			case 4:
				attrb = this.GetNodeFlags();
				break;

			case 5:
				attrb = this.GetElementFlags();
				break;

			case 7:

				if (!this.item.aikp)
				{
					break;
				}

				attrb |= 1;

				break;

			case 1:
				attrb = 0x0002;
				break;

			case 2:
				break;

			case 3:
				break;

			case 6:
				break;
		}

		this.writer.WriteIntBytes(attrb, 2);
	}

	/// <summary>
	/// Writes a 4-byte field: Public, Internal and Private become 0, 1 and 2, and any other value
	/// becomes 0.
	/// </summary>
	private void WriteAccessLevel()
	{
		int attrb = 0x00000000;

		switch (this.item.aikh)
		{
			case AccessLevel3.Public:
				attrb = 0x00000000;
				break;

			case AccessLevel3.Internal:
				attrb = 0x00000001;
				break;

			case AccessLevel3.Private:
				attrb = 0x00000002;
				break;
		}

		this.writer.WriteIntBytes(attrb, 4);
	}

	/// <summary>
	/// The packets are written in this order. The raw awgw bytes, when present, go between the text
	/// records and the list options.
	/// </summary>
	internal void WriteBody()
	{
		this.WriteListHeader();
		this.WriteTextRecords();
		if (this.list.awgw != null)
		{
			this.writer.FlushBytes(this.list.awgw);
		}

		this.WriteListOptions();
		this.WriteItemRecord();

		// The description record is written only for kind 5 with a non-null atfz().
		// WriteItemRecord sets its gg field under the same condition.
		if (this.item.aikn == 5)
		{
			if (((PropertyRecord)this.item).atfz() != null)
			{
				this.WriteDescriptionRecord();
			}
		}

		this.WriteAttributes();

		this.WriteChartEntries();
	}

	/// <summary>
	/// Attribute packet 2148: a group level byte and an attribute code byte, a 4-byte length, 2
	/// bytes of padding, then the string itself. val must not be null.
	/// </summary>
	private void WriteAttribute(byte totalLen, byte attr, String val)
	{
		this.writer.WriteHeader(2148);
		this.writer.WriteIntBytes(2148, 4);
		this.writer.WriteByte(totalLen);
		this.writer.WriteByte(attr);
		this.writer.WriteIntBytes(val.Length, 4);
		this.writer.WritePadding(2);
		this.writer.WriteString(val);

		this.writer.FinishPacket();
	}

	/// <summary>
	/// Same layout as the string overload, but the 4-byte field carries len and no string follows.
	/// </summary>
	private void WriteAttribute(byte totalLen, byte attr, int len)
	{
		this.writer.WriteHeader(2148);
		this.writer.WriteIntBytes(2148, 4);
		this.writer.WriteByte(totalLen);
		this.writer.WriteByte(attr);
		this.writer.WriteIntBytes(len, 4);
		this.writer.WritePadding(2);
		this.writer.FinishPacket();
	}

	/// <summary>
	/// Writes a level-5 opening attribute, then level-6 attributes for the values present, closed
	/// by (6, 0xFF) only if at least one was written, and finally the level-5 close (5, 0xFF).
	/// </summary>
	private void WriteAttributes()
	{
		this.WriteAttribute(5, 0x00, this.list.awgj);
		bool boo = false;
		if (this.list.awga != null)
		{
			boo = true;
			this.WriteAttribute(6, 4, this.list.awga);
		}

		if (!string.IsNullOrEmpty(this.item.aikl))
		{
			boo = true;
			this.WriteAttribute(6, 5, this.item.aikl);
		}

		if (this.list.awgb != null)
		{
			boo = true;
			this.WriteAttribute(6, 6, this.list.awgb);
		}

		// A value of -1 marks awgc as absent.
		if (this.list.awgc != -1)
		{
			boo = true;
			this.WriteAttribute(6, 7, this.list.awgc);
		}

		if (boo)
		{
			this.WriteAttribute(6, 0xFF, 0);
		}

		this.WriteAttribute(5, 0xFF, 0);
	}

	/// <summary>
	/// Record 429 does not repeat its id in the body, unlike most records here.
	/// </summary>
	private void WriteListHeader()
	{
		this.writer.WriteHeader(429);
		Int16 at2 = 0;
		if (this.list.awhp())
		{
			at2 |= 0x1;
		}
		if (this.list.awhq())
		{
			at2 |= 0x2;
		}
		if (this.list.awhr())
		{
			at2 |= 0x4;
		}
		if (this.list.awhs())
		{
			at2 |= 0x8;
		}
		if (this.list.awht())
		{
			at2 |= 0x10;
		}
		if (this.list.awhu())
		{
			at2 |= 0x20;
		}
		// Bit 0x40 is set for Instance and 0x1000 for Static; any other method kind sets neither
		// bit.
		if (this.list.awhv() == MethodKind.Instance)
		{
			at2 |= 0x40;
		}
		if (this.list.awhw())
		{
			at2 |= 0x80;
		}
		if (this.list.awgv)
		{
			at2 |= 0x100;
		}
		if (this.list.awhx())
		{
			at2 |= 0x200;
		}
		if (this.list.awhy())
		{
			at2 |= 0x400;
		}
		if (this.list.awhv() == MethodKind.Static)
		{
			at2 |= 0x1000;
		}
		this.writer.WriteIntBytes((int)at2, 2);

		this.writer.WriteIntBytes(this.list.awgh, 2);

		at2 = 0;
		if (this.list.awic())
		{
			at2 |= 0x1;
		}
		if (this.list.awid())
		{
			at2 |= 0x2;
		}
		if (this.list.awie())
		{
			at2 |= 0x4;
		}
		if (this.list.awif())
		{
			at2 |= 0x8;
		}
		if (this.list.awig())
		{
			at2 |= 0x10;
		}
		if (this.list.awih())
		{
			at2 |= 0x20;
		}
		this.writer.WriteIntBytes((int)at2, 2);

		this.writer.WritePadding(4);

		// By default the name comes from awgz(). A string aika replaces it, with everything up to
		// and including the first '!' removed, so "Sheet1!A1" is written as "A1".
		String val = this.list.awgz();
		if (this.item.aika != null && this.item.aika is String)
		{
			val = (String)this.item.aika;
			int index = val.IndexOf('!');
			if (index != -1)
			{
				val = val.Substring(index + 1);
			}
		}
		this.writer.WriteString(val);
		this.writer.WritePadding(2);

		this.writer.FinishPacket();
	}

	/// <summary>
	/// Record 2050: fixed zero fields around one option word and one 4-byte flag word, then the
	/// list's awgz() name, which, unlike in the header, is never replaced by the item value.
	/// </summary>
	private void WriteListOptions()
	{
		this.writer.WriteHeader(2050);

		this.writer.WriteIntBytes(2050, 4);

		this.writer.WriteIntBytes(0, 2);

		Int16 cn11 = 0;
		if (this.list.awgu)
		{
			cn11 |= 0x01;
		}
		this.writer.WriteIntBytes((int)cn11, 2);

		int attrc = 0;
		if (this.list.awhz())
		{
			attrc |= 0x01;
		}
		if (this.list.awia())
		{
			attrc |= 0x02;
		}
		if (this.list.awij())
		{
			attrc |= 0x10;
		}
		if (this.list.awik())
		{
			attrc |= 0x40;
		}
		if (this.list.awib())
		{
			attrc |= 0x80;
		}
		this.writer.WriteIntBytes(attrc, 4);

		this.writer.WriteIntBytes(0, 2);

		this.writer.WriteByte((byte)0x10);

		this.writer.WriteByte((byte)0);

		this.writer.WriteString(this.list.awgz());
		this.writer.WritePadding(2);

		this.writer.FinishPacket();
	}

	/// <summary>
	/// Number of segmentSize pieces, rounded up: 406 characters give 2, 407 give 3, and an empty
	/// string gives 0. A null string throws.
	/// </summary>
	private static int CountSegments(String a)
	{
		int nn = a.Length;
		return nn / segmentSize + (nn % segmentSize != 0 ? 1 : 0);
	}

	/// <summary>
	/// Writes record 220 with a flag word and six 2-byte counts, then the continuation records
	/// those counts announce, in a fixed order: atgb, atfy, notes, edit URL, one name and argument
	/// record per argument, and atfw.
	/// </summary>
	private void WriteTextRecords()
	{
		this.writer.WriteHeader(220);
		short attrb = 0;
		int fonCnt = 0;
		int Hbslen = 0, hyperLen = 0, hxLen = 0, valueLen = 0;
		bool hasHeaderF = false, hasHeaderH = false, hasHeaderX = false, haObjected = false;

		// The low bits of the flag word start as the item kind; the bits ORed in below start at
		// 0x08.
		attrb = (short)this.item.aikn;

		TokenKind3 kind = this.item.aiku();
		// Hbslen holds the notes count for nodes and the atgb count for other records. The
		// branches exclude each other, so it never holds both.
		if (kind == TokenKind3.Node)
		{
			NodeState attr5 = (NodeState)this.item;
			haObjected = true;

			Hbslen = MetadataSerializer.CountSegments(attr5.Notes());

			if (!(String.IsNullOrEmpty(attr5.EditPageUrl())))
			{
				hyperLen = MetadataSerializer.CountSegments(attr5.EditPageUrl());
			}
		}
		else if (kind != TokenKind3.Group && kind != TokenKind3.Custom)
		{
			PropertyRecord attr4 = (PropertyRecord)this.item;

			if (!(String.IsNullOrEmpty(attr4.atgb())))
			{
				hasHeaderH = true;
				Hbslen = MetadataSerializer.CountSegments(attr4.atgb());
			}
			// Kind 1 writes its atfy value, and any other kind writes atfw, so at most one of the
			// two is ever present.
			if (this.item.aikn == 1)
			{
				hasHeaderF = true;
				if (!(String.IsNullOrEmpty(attr4.atfy)))
				{
					valueLen = MetadataSerializer.CountSegments(attr4.atfy);
				}
			}
			else if (!(String.IsNullOrEmpty(attr4.atfw)))
			{
				hasHeaderX = true;
				hxLen = MetadataSerializer.CountSegments(attr4.atfw);
			}
		}

		if (hasHeaderF)
		{
			attrb |= 0x08;
		}

		if (hasHeaderH)
		{
			attrb |= 0x10;
		}

		if (hasHeaderX)
		{
			attrb |= 0x20;
		}

		if (haObjected)
		{
			attrb |= 0x40;
		}

		if (this.item.aikx())
		{
			attrb |= 0x80;
		}
		if ((this.item.aikn == 4) && ((NodeState)this.item).IsPinned())
		{
			attrb |= 0x100;
		}

		this.writer.WriteIntBytes((int)attrb, 2);
		if (this.item.aijt != null)
		{
			fonCnt = this.item.aijt.Count;
		}
		this.writer.WriteIntBytes(fonCnt, 2);
		this.writer.WriteIntBytes(Hbslen, 2);
		this.writer.WriteIntBytes(hyperLen, 2);
		this.writer.WriteIntBytes(hxLen, 2);
		this.writer.WriteIntBytes(valueLen, 2);

		this.writer.FinishPacket();

		if (hasHeaderH)
		{
			PropertyRecord attr4 = (PropertyRecord)this.item;
			this.WriteContinuedText(attr4.atgb(), Hbslen);
		}

		if (hasHeaderF && (valueLen != 0))
		{
			PropertyRecord attr4 = (PropertyRecord)this.item;
			this.WriteContinuedText(attr4.atfy, valueLen);
		}

		if (haObjected)
		{
			NodeState attr5 = (NodeState)this.item;
			if (Hbslen != 0)
			{
				this.WriteContinuedText(attr5.Notes(), Hbslen);
			}
			if (hyperLen != 0)
			{
				this.WriteContinuedText(attr5.EditPageUrl(), hyperLen);
			}
		}

		// The argument count here comes from aijt.Count without the aiky() check that WriteElement
		// applies.
		if (fonCnt > 0)
		{
			ChartSeriesList wn3 = this.item.ails();
			ArgumentRecord2 attr8 = null;
			for (int j = 0; j < fonCnt; j++)
			{
				attr8 = wn3[j];
				// Each argument name is passed with a segment count of 1, and its argument record
				// follows right after it.
				this.WriteContinuedText(attr8.bsdh, 1);
				this.WriteArgumentRecord(attr8);
			}
		}

		if (hasHeaderX && (hxLen != 0))
		{
			PropertyRecord attr4 = (PropertyRecord)this.item;
			this.WriteContinuedText(attr4.atfw, hxLen);
		}
	}

	/// <summary>
	/// Writes the inline form of one argument: the chunked name, then a byte that is 0 for text and
	/// 1 otherwise, one padding byte, bsdl and bsdk as 2-byte fields, and then the value.
	/// </summary>
	private void WriteArgument(ArgumentRecord2 att)
	{
		this.WriteChunkedString(att.bsdh, this.chunkSize);

		int valueKind = 0;
		int underline = 0;
		bool italic = false;

		if (att.bsdq() == DataType2.Text)
		{
			underline = 0;
		}
		else
		{
			underline = 1;
			if (att.bsdt() != null)
			{
				// The value code is chosen from the runtime type: bool 4, double 1, int 2048, and
				// anything else, or a null value, 2.
				switch (Type.GetTypeCode(att.bsdt().GetType()))
				{
					case System.TypeCode.Boolean:
						italic = ((bool)att.bsdt());
						valueKind = 0x00000004;
						break;

					case System.TypeCode.Double:
						valueKind = 0x00000001;
						break;

					case System.TypeCode.Int32:
						valueKind = 0x00000800;
						break;

					default:
						valueKind = 0x00000002;
						break;
				}
			}
			else
			{
				valueKind = 0x00000002;
			}
		}

		this.writer.WriteByte((byte)underline);
		this.writer.WritePadding(1);
		this.writer.WriteIntBytes((int)att.bsdl, 2);
		this.writer.WriteIntBytes(att.bsdk != false ? 1 : 0, 2);

		// For doubles, ints and bools the value slot is 8 bytes: a double, an int plus 4 padding
		// bytes, or one byte plus 7 padding bytes. Other values get 8 padding bytes followed by
		// their string form.
		if (att.bsdi == DataType2.Text)
		{
			this.WriteChunkedString(att.bsdp(), this.chunkSize);
		}
		else if (valueKind == 0x00000001)
		{
			this.writer.WriteDouble((double)att.bsdg);
		}
		else if (valueKind == 0x00000800)
		{
			this.writer.WriteIntBytes((int)att.bsdg, 4);
			this.writer.WritePadding(4);
		}
		else if (valueKind == 0x00000004)
		{
			this.writer.WriteByte((byte)(!italic ? 1 : 0));
			this.writer.WritePadding(7);
		}
		else
		{
			this.writer.WritePadding(8);
			this.writer.WriteString((att.bsdg == null) ? String.Empty : att.bsdt().ToString());
		}
	}

	/// <summary>
	/// Writes a standalone record 220 for one argument. The flag word holds the storage code (0
	/// text, 1 value, 2 binary) plus bit 8 when bsdk is set. The value code and a 0/1 boolean
	/// follow, then the payload.
	/// </summary>
	private void WriteArgumentRecord(ArgumentRecord2 att)
	{
		this.writer.WriteHeader(220);
		this.writer.WriteIntBytes((int)att.bsdl, 2);

		int flags = 0;
		int storage = 0;
		int valueKind = 0;
		bool boolValue = false;
		if (att.bsdk)
		{
			flags |= 8;
		}

		DataType2 type = att.bsdq();
		if (type == DataType2.Binary)
		{
			storage = 2;
		}
		else if (type == DataType2.Text)
		{
			storage = 0;
		}
		else
		{
			storage = 1;
			if (att.bsdt() != null)
			{
				switch (Type.GetTypeCode(att.bsdt().GetType()))
				{
					case System.TypeCode.Boolean:
						boolValue = (bool)att.bsdt();
						valueKind = 4;
						break;

					case System.TypeCode.Double:
						valueKind = 1;
						break;

					case System.TypeCode.Int32:
						valueKind = 2048;
						break;

					default:
						valueKind = 2;
						break;
				}
			}
			else
			{
				valueKind = 2;
			}
		}

		flags |= storage;
		this.writer.WriteIntBytes(flags, 2);
		this.writer.WriteIntBytes(valueKind, 2);
		this.writer.WriteIntBytes(boolValue ? 1 : 0, 2);

		// Text values are written as a string; values as a double, as a string, or as 4 integer
		// bytes; binary values as raw bytes. A bool adds nothing, since its value is already in
		// the boolean field.
		if (storage == 0)
		{
			this.writer.WriteString(att.bsdg == null ? String.Empty : att.bsdt().ToString());
		}
		else if (storage == 1)
		{
			if (valueKind == 1)
			{
				this.writer.WriteDouble((double)att.bsdg);
			}
			else if (valueKind == 2)
			{
				// An extra zero byte is written when WriteString's return value is even.
				if (this.writer.WriteString(att.bsdg == null ? String.Empty : att.bsdt().ToString()) % 2 == 0)
				{
					this.writer.WriteByte((byte)0);
				}
			}
			else if (valueKind != 4)
			{
				this.writer.WriteIntBytes((int)att.bsdg, 4);
			}
		}
		else
		{
			this.writer.WriteBytes((byte[])att.bsdt());
		}
		this.writer.FinishPacket();
	}

	/// <summary>
	/// One bit per node state: 1 dirty, 2 flagged, 4 loaded, 8 locked, 16 selected, 32 visible.
	/// </summary>
	private int GetNodeFlags()
	{
		int flags = 0;
		NodeState node = (NodeState)this.item;
		if (node.IsDirty())
		{
			flags |= 1;
		}
		if (node.IsFlagged())
		{
			flags |= 2;
		}
		if (node.IsLoaded())
		{
			flags |= 4;
		}
		if (node.IsLocked())
		{
			flags |= 8;
		}
		if (node.IsSelected())
		{
			flags |= 16;
		}
		if (node.IsVisible())
		{
			flags |= 32;
		}
		return flags;
	}

	/// <summary>
	/// The low three bits carry the element kind (0 to 5). Shape bits are added only when aiju is
	/// non-null, and bit 16 is set when aejx() is false.
	/// </summary>
	private int GetElementFlags()
	{
		int flags = 0;
		ElementKind5 kind = ((PropertyRecord)this.item).atga();
		switch (kind)
		{
			case ElementKind5.Text:
				flags = 1;
				break;
			case ElementKind5.Number:
				flags = 2;
				break;
			case ElementKind5.Date:
				flags = 3;
				break;
			case ElementKind5.Boolean:
				flags = 4;
				break;
			case ElementKind5.Error:
				flags = 5;
				break;
			case ElementKind5.None:
				break;
		}

		ArrayShape shape = this.item.aiju;
		if (shape == null)
		{
			return flags;
		}
		if (shape.aejt)
		{
			flags |= 8;
		}
		if (!shape.aejx())
		{
			flags |= 16;
		}
		if (shape.aeju)
		{
			flags |= 32;
		}
		if (shape.aejw())
		{
			flags |= 2048;
		}
		return flags;
	}

	/// <summary>
	/// Maps Get, Set and None to 1, 2 and 3, so 0 means the field does not apply. With a false
	/// every item is mapped; with a true only kind 4 is, and all other kinds write 0.
	/// </summary>
	private void WriteAccessor(bool a)
	{
		int val = 0;
		bool attr = false;
		if (a)
		{
			if (this.item.aikn == 4)
			{
				attr = true;
			}
		}
		else
		{
			attr = true;
		}

		if (attr)
		{
			switch (this.item.aijq)
			{
				case AccessorKind.Get:
					val = 1;
					break;

				case AccessorKind.Set:
					val = 2;
					break;

				case AccessorKind.None:
					val = 3;
					break;
			}
		}

		this.writer.WriteIntBytes(val, 2);
	}

	/// <summary>
	/// Record 2051. The class definition for group items is written after this packet is closed, as
	/// a separate packet.
	/// </summary>
	private void WriteItemRecord()
	{
		this.writer.WriteHeader(2051);

		this.writer.WriteIntBytes(2051, 4);

		this.writer.WriteIntBytes(this.item.aikn, 2);

		Int16 attrc = 0x0000;
		if (this.item.ailm())
		{
			attrc |= 0x01;
		}
		// Bit 0x02 is set when aikz() is false, the opposite sense of bit 0x100 in WriteElement.
		if (!this.item.aikz())
		{
			attrc |= 0x02;
		}
		if (this.item.aikn == 4)
		{
			NodeState m19 = (NodeState)this.item;
			if (m19.IsExpanded())
			{
				attrc |= 0x04;
			}
			if (m19.IsEnabled())
			{
				attrc |= 0x80;
			}
		}
		this.writer.WriteIntBytes((int)attrc, 2);
		this.WriteKindFlags();

		Int16 attrd = 0;
		if (this.item.aiku() == TokenKind3.Group)
		{
			attrd |= 0x0001;
		}
		this.writer.WriteIntBytes((int)attrd, 2);
		this.writer.WriteByte(this.item.aike);
		this.writer.WriteByte(this.item.aiki);
		this.writer.WriteByte(this.item.aikd);
		this.writer.WritePadding(3);

		int gg = 0;
		if ((this.item.aikn == 5) && (((PropertyRecord)this.item).atfz() != null))
		{
			gg = 1;
		}
		this.writer.WriteIntBytes(gg, 2);

		this.writer.WriteIntBytes(0, 2);

		this.writer.WriteIntBytes(this.item.aikc, 2);

		this.WriteAccessor(true);

		// One 2-byte storage code per argument (0 text, 1 value, 2 binary), with bit 0x08 set when
		// bsdj is set.
		int attre = this.item.aijt != null ? this.item.aijt.Count : 0;
		this.writer.WriteIntBytes(attre, 2);
		if (attre > 0)
		{
			ArgumentRecord2 att = null;
			for (int i = 0; i < attre; i++)
			{
				att = this.item.aijt[i];
				int attrf = 0;
				switch (att.bsdq())
				{
					case DataType2.Text:
						attrf = 0x0000;
						break;
					case DataType2.Value:
						attrf = 0x0001;
						break;
					case DataType2.Binary:
						attrf = 0x0002;
						break;
				}

				if (att.bsdj)
				{
					attrf |= 0x08;
				}

				this.writer.WriteIntBytes(attrf, 2);
			}
		}
		this.writer.FinishPacket();

		if (this.item.aiku() == TokenKind3.Group)
		{
			this.WriteClassDefinition(false);
		}
	}

	private void WriteDescriptionRecord()
	{
		this.writer.WriteHeader(2058);
		this.writer.WriteIntBytes(2058, 4);
		int attrb = 0;
		if (this.item.aikx())
		{
			attrb |= 0x0001;
		}

		this.writer.WriteIntBytes(attrb, 2);

		int attrc = CountSegments(((PropertyRecord)this.item).atfz());
		this.writer.WriteIntBytes(attrc, 2);
		this.writer.WritePadding(4);
		this.writer.FinishPacket();

		if (attrc != 0)
		{
			this.WriteContinuedDescription(((PropertyRecord)this.item).atfz(), attrc);
		}
	}

	/// <summary>
	/// Nothing is written unless awgm is present with awmu set, or at least one of awgl and awgk is
	/// non-null.
	/// </summary>
	private void WriteChartEntries()
	{
		if (this.list.awgm == null || !this.list.awgm.awmu)
		{
			if (this.list.awgl == null && this.list.awgk == null)
			{
				return;
			}
		}

		this.writer.WriteHeader(2054);
		// The id is repeated here as a 2-byte field, not 4 bytes as in the other records.
		this.writer.WriteIntBytes(2054, 2);

		this.writer.WriteByte((byte)0x01);
		this.writer.WriteByte((byte)0x00);

		// When awgm is null the range comes from awhm(); otherwise it comes from awhl().awna().
		CellRange6 fmlaRng = this.list.awgm == null ?
			this.list.awhm() : this.list.awhl().awna();

		this.writer.WriteBounds(fmlaRng);

		int thisLayer = 28;

		int fegc = this.list.awgl == null ? 0 : this.list.awgl.Count;
		this.writer.WriteIntBytes(thisLayer, 2);

		this.writer.WriteIntBytes(12, 2);

		int attrc = 0;

		if (this.list.awhe())
		{
			attrc |= 0x01;
		}
		if (this.list.awhf())
		{
			attrc |= 0x02;
		}

		if (this.list.awhg())
		{
			attrc |= 0x04;
		}

		int attrd = 0;
		if (this.list.awgm != null)
		{
			if (this.list.awhl().awmu)
			{
				attrd |= 0x10;
			}

			if (this.list.awhl().awnl())
			{
				attrd |= 0x20;
			}

			if (this.list.awhl().awnd())
			{
				attrd |= 0x40;
			}
		}

		if (this.list.awhi())
		{
			attrd |= 0x80;
		}

		if (this.list.awhk())
		{
			attrd |= 0x200;
		}

		// awhh() fills the bits from bit 10 upward; for example, 3 adds 0xC00.
		attrd |= this.list.awhh() << 10;

		this.writer.WriteIntBytes(attrc, 2);
		this.writer.WriteIntBytes(attrd, 2);

		int eqCount = this.list.awhl().awmt;

		this.writer.WriteIntBytes(eqCount, 4);

		int irCount = this.list.awgk == null ? 0 : this.list.awgk.Count;
		this.writer.WriteIntBytes(irCount, 4);

		this.writer.WriteIntBytes(fegc, 4);

		this.writer.WriteIntBytes(this.list.awgo, 4);
		this.writer.WriteIntBytes(this.list.awgq, 2);

		this.writer.WriteIntBytes(this.list.awgr, 2);

		if (this.version >= 3)
		{
			this.writer.WriteIntBytes(this.list.awhd(), 4);
		}

		// Only the bounds of the awgl entries go inside this packet. The awgk entries follow as
		// separate 2055 packets after it is closed.
		if (fegc > 0)
		{
			for (int i = 0; i < fegc; i++)
			{
				ChartEntry dvfe = this.list.awgl[i];
				this.writer.WriteBounds(dvfe.bpdw);
			}
		}

		this.writer.FinishPacket();

		if (irCount > 0)
		{
			for (int i = 0; i < irCount; i++)
			{
				ChartEntry m29 = this.list.awgk[i];
				this.WriteChartEntry(m29);
			}
		}
	}

	/// <summary>
	/// Record 2055. bpef() is shifted into the bits from bit 3 upward, and the single flag bits sit
	/// at 0x01, 0x02, 0x04, 0x800, 0x2000 and 0x8000.
	/// </summary>
	private void WriteChartEntry(ChartEntry us)
	{
		this.writer.WriteHeader(2055);
		this.writer.WriteIntBytes(2055, 4);

		int attrc = 0;

		if (us.bpdz())
		{
			attrc |= 0x01;
		}
		if (us.bpea())
		{
			attrc |= 0x02;
		}

		if (us.bped())
		{
			attrc |= 0x04;
		}

		attrc |= us.bpef() << 3;
		if (us.bpeb())
		{
			attrc |= 0x800;
		}
		if (us.bpee())
		{
			attrc |= 0x2000;
		}
		if (us.bpec())
		{
			attrc |= 0x8000;
		}
		this.writer.WriteIntBytes(attrc, 4);

		this.writer.WriteIntBytes(us.bpdv, 4);
		if (this.version >= 4)
		{
			// From version 4, a second 4-byte value follows; a bpdx of -1 falls back to bpdv.
			this.writer.WriteIntBytes(us.bpdx == -1 ? us.bpdv : us.bpdx, 4);
		}

		this.writer.WriteBounds(us.bpdw);
		this.writer.FinishPacket();
	}

	/// <summary>
	/// With a true the fields are written into a packet that is already open, the embedded case
	/// used by WriteElement, so header and FinishPacket are skipped; with a false it is a
	/// standalone 2053 packet.
	/// </summary>
	private void WriteClassDefinition(bool a)
	{
		ClassDefinition definition = (ClassDefinition)this.item;
		if (!a)
		{
			this.writer.WriteHeader(2053);
		}
		this.writer.WriteIntBytes(2053, 4);

		// Bits 0x1 and 0x8000 are always set. Alignment adds 0x4 for Left and 0x8 for Right, and
		// General adds nothing.
		int attrc = 1;
		if (definition.aqri())
		{
			attrc |= 0x2;
		}

		switch (definition.aqrh())
		{
			case HorizontalAlignment.Left:
				attrc |= 0x4;
				break;

			case HorizontalAlignment.Right:
				attrc |= 0x8;
				definition.aqrh(HorizontalAlignment.Right);
				break;
		}

		if (definition.aqrp())
		{
			attrc |= 0x10;
		}

		attrc |= 0x8000;
		int shift = ClassDefinition.aqrh(definition.aqrb);
		// The value from the static ClassDefinition.aqrh overload goes into the bits from bit 5
		// upward.
		attrc |= shift << 5;

		this.writer.WriteIntBytes(attrc, 4);

		this.writer.WriteIntBytes(definition.aqrf, 4);

		int attrd = 0;
		if (definition.aqrj())
		{
			attrd |= 0x01;
		}

		if (definition.aqrk())
		{
			attrd |= 0x02;
		}

		if (definition.aqrl())
		{
			attrd |= 0x04;
		}

		if (definition.aqrm())
		{
			attrd |= 0x08;
		}

		if (definition.aqrq())
		{
			attrd |= 0x10;
		}

		if (definition.aqrn())
		{
			attrd |= 0x20;
		}
		this.writer.WriteIntBytes(attrd, 4);

		int attre = definition.aqrg == null ? 0 : definition.aqrg.Count;
		this.writer.WriteIntBytes(attre, 4);
		char attrf = definition.aqqy;
		// The cast keeps only the low 8 bits of each char.
		this.writer.WriteByte((byte)attrf);

		char attrc0 = definition.aqqz;
		this.writer.WriteByte((byte)attrc0);

		// The count comes from aqrg, but the entries are read from aqrs(); each is written as its
		// owner and index, 4 bytes each.
		if (attre > 0)
		{
			for (int i = 0; i < attre; i++)
			{
				ContainerSlot slot = definition.aqrs()[i];
				this.writer.WriteIntBytes((int)slot.Owner, 4);
				this.writer.WriteIntBytes(slot.Index, 4);
			}
		}
		this.writer.WriteHeader(definition.aqrc);

		if (!a)
		{
			this.writer.FinishPacket();
		}
	}

	/// <summary>
	/// Writes a up to b pieces of segmentSize characters, each as its own 205 record, and returns
	/// after the piece that reaches the end; 450 characters with b = 3 become 203, 203 and 44. a
	/// must not be null.
	/// </summary>
	private void WriteContinuedText(String a, int b)
	{
		int i = 0, j = 0;
		for (j = 0; j < b; j++)
		{
			if ((i) + segmentSize >= a.Length)
			{
				this.WriteTextRecord(a.Substring(i));
				return;
			}
			else
			{
				this.WriteTextRecord(a.Substring(i, segmentSize));
				i += segmentSize;
			}
		}

		this.writer.WriteHeader(205);

		this.writer.WriteString(a);

		this.writer.FinishPacket();
	}

	/// <summary>
	/// A single 205 packet holding the string.
	/// </summary>
	private void WriteTextRecord(String a)
	{
		this.writer.WriteHeader(205);

		this.writer.WriteString(a);
		this.writer.FinishPacket();
	}

	/// <summary>
	/// Same splitting as WriteContinuedText, but each piece becomes a 2052 packet that repeats its
	/// id as a 4-byte field.
	/// </summary>
	private void WriteContinuedDescription(String a, int b)
	{
		int i = 0;
		int j = 0;
		for (j = 0; j < b; j++)
		{
			if (i + segmentSize >= a.Length)
			{
				this.WriteDescriptionChunk(a.Substring(i));
				return;
			}
			else
			{
				this.WriteDescriptionChunk(a.Substring(i, segmentSize));
				i += segmentSize;
			}
		}

		this.writer.WriteHeader(2052);
		this.writer.WriteIntBytes(2052, 4);
		this.writer.WriteString(a);

		this.writer.FinishPacket();
	}

	private void WriteDescriptionChunk(String a)
	{
		this.writer.WriteHeader(2052);

		this.writer.WriteIntBytes(2052, 4);
		this.writer.WriteString(a);

		this.writer.FinishPacket();
	}
}

/// <summary>
/// A CollectionBase list of PercentValue entries, searched linearly by key.
/// </summary>
internal sealed class EntryList2 : CollectionBase
{
	/// <summary>
	/// Returns the index of the entry just appended.
	/// </summary>
	internal int Add(PercentValue a)
	{
		InnerList.Add(a);
		return InnerList.Count - 1;
	}

	/// <summary>
	/// The first entry whose GetKey() equals a has its value updated through argg and keeps its
	/// index. Otherwise a new entry is appended and its index is returned, so repeated keys never
	/// create duplicates through this method.
	/// </summary>
	public int AddOrUpdate(String a, Double b)
	{
		int val;
		PercentValue ztext;
		for (val = 0; val < InnerList.Count; val++)
		{
			ztext = (PercentValue)InnerList[val];
			if (ztext.GetKey().Equals(a))
			{
				ztext.argg(b);
				return val;
			}
		}

		// The new entry's second argument is a pooled string followed by b times 100000, truncated
		// to a long; for example, 0.25 gives "25000".
		String wtextv6 = StringPool.Lookup(-187703619) + ((long)(b * 100000d)).ToString();
		PercentValue attr = new PercentValue(a, wtextv6);
		this.InnerList.Add(attr);

		return this.InnerList.Count - 1;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public PercentValue this[int index]
	{
		get
		{
			return (PercentValue)InnerList[index];
		}
	}

	/// <summary>
	/// Returns argi() of the first entry whose key equals csrc, or 0 when none matches, including
	/// when the list is empty.
	/// </summary>
	internal Double Lookup(Object csrc)
	{
		PercentValue attr = null;

		foreach (PercentValue at in this.InnerList)
		{
			attr = at;
			if (attr.GetKey().Equals(csrc))
			{
				return attr.argi();
			}
		}
		return 0d;
	}
}

/// <summary>
/// WritePlatform writes its own byte codes, which differ from these values for Mac and Unix.
/// </summary>
internal enum PlatformKind
{
	None = 0,
	Windows = 1,
	Mac = 2,
	Unix = 3
}

/// <summary>
/// WriteAccessLevel writes each of these as its value minus one.
/// </summary>
internal enum AccessLevel3
{
	Public = 1,
	Internal = 2,
	Private = 3
}

internal enum MethodKind
{
	Instance = 1,
	Static = 2
}

/// <summary>
/// Compared with the item's aiku() result. Only these three values are named.
/// </summary>
internal enum TokenKind3
{
	Node = 4,
	Group = 6,
	Custom = 103
}

internal enum DataType2
{
	Binary = 0,
	Text = 1,
	Value = 2
}

internal enum ElementKind5
{
	None = 0,
	Text = 1,
	Number = 2,
	Date = 3,
	Boolean = 4,
	Error = 5
}

internal enum AccessorKind
{
	None = 0,
	Get = 1,
	Set = 2
}

internal enum HorizontalAlignment
{
	General = 0,
	Left = 1,
	Right = 2
}
