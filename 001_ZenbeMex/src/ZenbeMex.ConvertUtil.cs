/*
 * Groups several internal helpers: a codec for a byte-encoded dictionary of operators and numeric
 * operands, a reader that gathers an exact byte count from chunks, a filter that needs two
 * sub-filters to match, a block that writes a tag, a size and nested frames, a builder that
 * combines geometries by draw mode, a resolver that decides whether IF fields depend on dynamic
 * fields, a keyword-overlap similarity metric and an array-backed buffer. In the codec, Parse
 * passes each byte token through ReadToken into a qhd. WriteDict sorts keys by a fixed rank table,
 * then writes each entry's operands before its operator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class DictCodec
{
	/// <summary>
	/// Maps an operator code to its output rank. Ranks come from insertion order in the static
	/// constructor, so moving a Set call changes the key order that WriteDict emits.
	/// </summary>
	private static readonly ChangeList OperatorOrder;

	/// <summary>
	/// Operators whose operands are always written in the 5-byte form (prefix 29), even when a
	/// shorter form would fit.
	/// </summary>
	private static readonly int[] IntegerOnlyOperators;

	/// <summary>
	/// Gives the 52 listed operators ranks 0 to 51 in call order. Note that 1237 ranks before 1236,
	/// and 19 is ranked last (51).
	/// </summary>
	static DictCodec()
	{
		IntegerOnlyOperators = new int[7] { 15, 16, 17, 18, 19, 1236, 1237 };
		OperatorOrder = new ChangeList();
		int num = 0;
		OperatorOrder.Set(1220, num++);
		OperatorOrder.Set(1230, num++);
		OperatorOrder.Set(0, num++);
		OperatorOrder.Set(1, num++);
		OperatorOrder.Set(1200, num++);
		OperatorOrder.Set(2, num++);
		OperatorOrder.Set(3, num++);
		OperatorOrder.Set(4, num++);
		OperatorOrder.Set(1201, num++);
		OperatorOrder.Set(1202, num++);
		OperatorOrder.Set(1203, num++);
		OperatorOrder.Set(1204, num++);
		OperatorOrder.Set(1205, num++);
		OperatorOrder.Set(1206, num++);
		OperatorOrder.Set(1207, num++);
		OperatorOrder.Set(13, num++);
		OperatorOrder.Set(5, num++);
		OperatorOrder.Set(1208, num++);
		OperatorOrder.Set(14, num++);
		OperatorOrder.Set(15, num++);
		OperatorOrder.Set(16, num++);
		OperatorOrder.Set(17, num++);
		OperatorOrder.Set(1221, num++);
		OperatorOrder.Set(1222, num++);
		OperatorOrder.Set(1223, num++);
		OperatorOrder.Set(1231, num++);
		OperatorOrder.Set(1232, num++);
		OperatorOrder.Set(1233, num++);
		OperatorOrder.Set(1234, num++);
		OperatorOrder.Set(1235, num++);
		OperatorOrder.Set(1237, num++);
		OperatorOrder.Set(1236, num++);
		OperatorOrder.Set(1238, num++);
		OperatorOrder.Set(18, num++);
		OperatorOrder.Set(6, num++);
		OperatorOrder.Set(7, num++);
		OperatorOrder.Set(8, num++);
		OperatorOrder.Set(9, num++);
		OperatorOrder.Set(1209, num++);
		OperatorOrder.Set(1210, num++);
		OperatorOrder.Set(1211, num++);
		OperatorOrder.Set(10, num++);
		OperatorOrder.Set(11, num++);
		OperatorOrder.Set(1212, num++);
		OperatorOrder.Set(1213, num++);
		OperatorOrder.Set(1214, num++);
		OperatorOrder.Set(1217, num++);
		OperatorOrder.Set(1218, num++);
		OperatorOrder.Set(1219, num++);
		OperatorOrder.Set(20, num++);
		OperatorOrder.Set(21, num++);
		OperatorOrder.Set(19, num);
	}

	/// <summary>
	/// Consumes tokens until dosk() reports true. Numbers and operators are handed to the qhd as
	/// they are decoded, and the dictionary is built from dosj()'s result.
	/// </summary>
	public static vbk Parse(byte[] P_0)
	{
		qhd qhd = new qhd(P_0);
		while (!qhd.dosk())
		{
			ReadToken(qhd);
		}
		return new vbk(qhd.dosj());
	}

	/// <summary>
	/// Each entry is emitted as its operands followed by its operator code, in rank order.
	/// </summary>
	public static void WriteDict(RecordWriter5 P_0, vbk P_1)
	{
		int[] array = GetOrderedKeys(P_1);
		foreach (int num in array)
		{
			WriteEntry(P_0, num, P_1.elnj()[num]);
		}
	}

	/// <summary>
	/// Copies the keys, then bubble-sorts them by OperatorOrder rank. A pair is swapped only when
	/// IsInOrder is false, so keys with equal rank keep their dictionary order. For example, keys
	/// {19, 1220} become {1220, 19} because their ranks are 51 and 0.
	/// </summary>
	private static int[] GetOrderedKeys(vbk P_0)
	{
		int[] array = new int[P_0.elnj().Count];
		int num = 0;
		foreach (KeyValuePair<int, object[]> item in P_0.elnj())
		{
			array[num++] = item.Key;
		}
		// Passes repeat until a full pass makes no swap. Zero or one key needs no swap.
		bool flag;
		do
		{
			flag = false;
			for (int i = 0; i < array.Length - 1; i++)
			{
				if (!IsInOrder(array[i], array[i + 1]))
				{
					int num2 = array[i];
					array[i] = array[i + 1];
					array[i + 1] = num2;
					flag = true;
				}
			}
		}
		while (flag);
		return array;
	}

	private static bool IsInOrder(int P_0, int P_1)
	{
		int num = OperatorOrder[P_0];
		int num2 = OperatorOrder[P_1];
		// An unknown key (IsMissing) always sorts after known keys. Two unknown keys compare as in
		// order, so they are never swapped with each other.
		if (ChangeList.IsMissing(num) && ChangeList.IsMissing(num2))
		{
			return true;
		}
		if (ChangeList.IsMissing(num))
		{
			return false;
		}
		if (ChangeList.IsMissing(num2))
		{
			return true;
		}
		return num <= num2;
	}

	/// <summary>
	/// Dispatches on the first byte. Bytes 0 to 21 are operators; 32 to 255 and 28, 29 and 30 begin
	/// numbers. Any other byte (22 to 27, 31) is consumed with no effect.
	/// </summary>
	private static void ReadToken(qhd P_0)
	{
		byte b = P_0.dosi();
		if (b >= 0 && b <= 21)
		{
			ReadOperator(b, P_0);
		}
		else if (b >= 32 && b <= 246)
		{
			ReadSmallInteger(b, P_0);
		}
		else if (b >= 247 && b <= 250)
		{
			ReadPositiveInteger(b, P_0);
		}
		else if (b >= 251 && b <= 254)
		{
			ReadNegativeInteger(b, P_0);
		}
		else if (b == 28)
		{
			ReadShortInteger(P_0);
		}
		else if (b == 29)
		{
			ReadLongInteger(P_0);
		}
		else if (b == 30)
		{
			ReadReal(P_0);
		}
	}

	/// <summary>
	/// Rejects codes outside IsValidOperator. For integer-only operators, any operand that is not
	/// an int throws.
	/// </summary>
	private static void WriteEntry(RecordWriter5 P_0, int P_1, object[] P_2)
	{
		if (!IsValidOperator(P_1))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076888510));
		}
		bool num = IsIntegerOnlyOperator(P_1);
		foreach (object operand in P_2)
		{
			if (num)
			{
				if (!(operand is int))
				{
					throw new InvalidOperationException(StringTable2.Lookup(-2076888470));
				}
				WriteLongInteger(P_0, (int)operand);
			}
			else
			{
				WriteOperand(P_0, operand);
			}
		}
		// The operator is written after its operands, which matches the read side: ReadToken
		// delivers numbers before the operator that follows them.
		WriteOperator(P_0, P_1);
	}

	/// <summary>
	/// Accepts 0 to 21 except 12, and 1200 to 1455. The upper range is the two-byte escaped form,
	/// whose second byte is 0 to 255.
	/// </summary>
	private static bool IsValidOperator(int P_0)
	{
		if (P_0 >= 0 && P_0 <= 21 && P_0 != 12)
		{
			return true;
		}
		if (P_0 >= 1200 && P_0 <= 1455)
		{
			return true;
		}
		return false;
	}

	private static bool IsIntegerOnlyOperator(int P_0)
	{
		int[] array = IntegerOnlyOperators;
		foreach (int num in array)
		{
			if (P_0 == num)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Byte 12 is an escape: the next byte is added to 1200, so 12 followed by 7 yields operator
	/// 1207.
	/// </summary>
	private static void ReadOperator(byte P_0, qhd P_1)
	{
		if (P_0 == 12)
		{
			P_1.dosj(1200 + P_1.dosi());
		}
		else
		{
			P_1.dosj(P_0);
		}
	}

	/// <summary>
	/// Inverse of ReadOperator: 1207 is written as bytes 12 and 7, and a code below 1200 is written
	/// as one byte.
	/// </summary>
	private static void WriteOperator(RecordWriter5 P_0, int P_1)
	{
		if (P_1 >= 1200)
		{
			P_0.dtei(12);
			P_0.dtei((byte)(P_1 - 1200));
		}
		else
		{
			P_0.dtei((byte)P_1);
		}
	}

	private static void WriteOperand(RecordWriter5 P_0, object P_1)
	{
		if (P_1 is int)
		{
			WriteInteger(P_0, (int)P_1);
		}
		else
		{
			if (!(P_1 is double))
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076888470));
			}
			WriteReal(P_0, (double)P_1);
		}
	}

	/// <summary>
	/// Picks the shortest form for the value. For example, 50 takes 1 byte, 1000 takes 2 bytes,
	/// 2000 takes 3 bytes (prefix 28), and 40000 takes 5 bytes (prefix 29).
	/// </summary>
	private static void WriteInteger(RecordWriter5 P_0, int P_1)
	{
		if (P_1 >= -107 && P_1 <= 107)
		{
			WriteSmallInteger(P_0, P_1);
		}
		else if (P_1 >= 108 && P_1 <= 1131)
		{
			WritePositiveInteger(P_0, P_1);
		}
		else if (P_1 >= -1131 && P_1 <= -108)
		{
			WriteNegativeInteger(P_0, P_1);
		}
		else if (P_1 >= -32768 && P_1 <= 32767)
		{
			WriteShortInteger(P_0, P_1);
		}
		else
		{
			WriteLongInteger(P_0, P_1);
		}
	}

	private static void ReadSmallInteger(byte P_0, qhd P_1)
	{
		P_1.dosi(DecodeSmallInteger(P_0));
	}

	/// <summary>
	/// Stores the value plus 139 in one byte, so -107 to 107 map to 32 to 246. For example, 0
	/// becomes 139.
	/// </summary>
	private static void WriteSmallInteger(RecordWriter5 P_0, int P_1)
	{
		short value = (short)(P_1 + 139);
		P_0.dtei((byte)value);
	}

	private static int DecodeSmallInteger(int P_0)
	{
		return P_0 - 139;
	}

	private static void ReadPositiveInteger(byte P_0, qhd P_1)
	{
		byte b = P_1.dosi();
		P_1.dosi(DecodePositiveInteger(P_0, b));
	}

	/// <summary>
	/// Works on the offset v-108. For 1000, 892/256 is 3, giving a first byte of 250, and 892%256
	/// is 124, giving a second byte of 124.
	/// </summary>
	private static void WritePositiveInteger(RecordWriter5 P_0, int P_1)
	{
		short value = (short)((P_1 - 108) / 256 + 247);
		short value2 = (short)((P_1 - 108) % 256);
		P_0.dtei((byte)value);
		P_0.dtei((byte)value2);
	}

	/// <summary>
	/// Decodes bytes 250 and 124 as 3*256+124+108 = 1000. The range is 108 (247,0) to 1131
	/// (250,255).
	/// </summary>
	private static int DecodePositiveInteger(int P_0, int P_1)
	{
		return (P_0 - 247) * 256 + P_1 + 108;
	}

	private static void ReadNegativeInteger(byte P_0, qhd P_1)
	{
		byte b = P_1.dosi();
		P_1.dosi(DecodeNegativeInteger(P_0, b));
	}

	/// <summary>
	/// Mirrors the positive form using the magnitude. For -200, 200-108 is 92, which gives bytes
	/// 251 and 92. DecodeNegativeInteger then yields -0*256-92-108 = -200.
	/// </summary>
	private static void WriteNegativeInteger(RecordWriter5 P_0, int P_1)
	{
		short value = (short)((-P_1 - 108) / 256 + 251);
		short value2 = (short)((-P_1 - 108) % 256);
		P_0.dtei((byte)value);
		P_0.dtei((byte)value2);
	}

	private static int DecodeNegativeInteger(int P_0, int P_1)
	{
		return -(P_0 - 251) * 256 - P_1 - 108;
	}

	/// <summary>
	/// Combines two bytes with the first one high. The short cast sign-extends, so 0xFF then 0x38
	/// reads as -200.
	/// </summary>
	private static void ReadShortInteger(qhd P_0)
	{
		byte b = P_0.dosi();
		byte b2 = P_0.dosi();
		P_0.dosi((int)(short)((b << 8) | b2));
	}

	private static void WriteShortInteger(RecordWriter5 P_0, int P_1)
	{
		P_0.dtei(28);
		P_0.dtej((int)(short)P_1);
	}

	/// <summary>
	/// Combines four bytes with the first one most significant.
	/// </summary>
	private static void ReadLongInteger(qhd P_0)
	{
		byte b = P_0.dosi();
		byte b2 = P_0.dosi();
		byte b3 = P_0.dosi();
		byte b4 = P_0.dosi();
		P_0.dosi((b << 24) | (b2 << 16) | (b3 << 8) | b4);
	}

	private static void WriteLongInteger(RecordWriter5 P_0, int P_1)
	{
		P_0.dtei(29);
		P_0.dtei(P_1);
	}

	private static void ReadReal(qhd P_0)
	{
		List<int> table = ReadNibbles(P_0);
		P_0.dosi(ParseReal(table));
	}

	/// <summary>
	/// Splits each byte into its high and then low nibble. It stops at the first nibble equal to
	/// 15, whether high or low, and the terminator is not added to the list.
	/// </summary>
	private static List<int> ReadNibbles(qhd P_0)
	{
		List<int> list = new List<int>();
		while (true)
		{
			byte b = P_0.dosi();
			int num = (b & 0xF0) >> 4;
			int num2 = b & 0xF;
			if (num == 15)
			{
				break;
			}
			list.Add(num);
			if (num2 == 15)
			{
				break;
			}
			list.Add(num2);
		}
		return list;
	}

	/// <summary>
	/// Turns nibbles into text for dxgw. 0 to 9 become digits, 10 becomes '.', 11 becomes 'E', 12
	/// becomes a string-table text, and 14 becomes '-'. Nibble 13 throws.
	/// </summary>
	private static double ParseReal(List<int> P_0)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		foreach (int item in P_0)
		{
			switch (item)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				stringBuilder.Append(NumberFormatter3.dxgn(item));
				break;
			case 10:
				stringBuilder.Append('.');
				break;
			case 11:
				stringBuilder.Append('E');
				break;
			case 12:
				stringBuilder.Append(StringTable2.Lookup(-2076888438));
				break;
			case 14:
				stringBuilder.Append('-');
				break;
			default:
				throw new ArgumentException(StringTable2.Lookup(-2076888447));
			}
		}
		return NumberFormatter3.dxgw(stringBuilder.ToString());
	}

	/// <summary>
	/// Maps the text from dxgm to nibbles, then packs them two per byte after prefix byte 30. If
	/// the text is "-1.5", the nibbles 14,1,10,5,15 are padded to an even count and written as
	/// 0xE1, 0xA5, 0xFF.
	/// </summary>
	private static void WriteReal(RecordWriter5 P_0, double P_1)
	{
		string text = NumberFormatter3.dxgm(P_1);
		List<int> list = new List<int>();
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i++];
			switch (c)
			{
			default:
				throw new ArgumentException(StringTable2.Lookup(-2076888447));
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				list.Add(c - 48);
				break;
			case '.':
				list.Add(10);
				break;
			case '-':
				list.Add(14);
				break;
			// An exponent sign is folded into the nibble: "E-" becomes 12, while "E+" and a bare
			// "E" both become 11.
			case 'E':
				if (text[i] == '-')
				{
					list.Add(12);
					i++;
					break;
				}
				if (text[i] == '+')
				{
					list.Add(11);
					i++;
					break;
				}
				list.Add(11);
				break;
			}
		}
		// The 15 terminator is always added, and a second 15 fills the last byte when the count is
		// odd.
		list.Add(15);
		if (list.Count % 2 == 1)
		{
			list.Add(15);
		}
		P_0.dtei(30);
		for (int j = 0; j < list.Count / 2; j++)
		{
			int num = list[2 * j];
			int num2 = list[2 * j + 1];
			short value = (short)((num << 4) | num2);
			P_0.dtei((byte)value);
		}
	}
}
internal abstract class StreamHelpers
{
	protected StreamHelpers()
	{
	}

	/// <summary>
	/// Calls emtu() repeatedly and copies at most the bytes still needed from each chunk. Bytes
	/// beyond the requested count in the last chunk are dropped. A count of 0 returns an empty
	/// array without reading.
	/// </summary>
	public static byte[] ReadExactBytes(IEncodedPayload P_0, int P_1)
	{
		byte[] array = new byte[P_1];
		int i = 0;
		while (i < P_1)
		{
			byte[] array2 = P_0.emtu();
			int num = Math.Min(array2.Length, P_1 - i);
			Array.Copy(array2, 0, array, i, num);
			i += num;
		}
		return array;
	}
}
internal sealed class AndFilter : ShapeBase2
{
	private readonly ContentBase2 left;

	private readonly ShapeBase2 right;

	internal AndFilter(ContentBase2 P_0, ShapeBase2 P_1)
	{
		left = P_0;
		right = P_1;
	}

	/// <summary>
	/// Short-circuits: right is checked only when left matches.
	/// </summary>
	internal override bool Matches(INode2 P_0, MatchContext P_1)
	{
		if (left.Matches(P_0, P_1))
		{
			return right.Matches(P_0, P_1);
		}
		return false;
	}

	[SpecialName]
	internal override mne Combined()
	{
		return left.Combined().cxbf(right.Combined());
	}

	internal override string Label()
	{
		return left.Label() + right.Label();
	}

	/// <summary>
	/// RightMatches and RightTarget delegate only to right and ignore left.
	/// </summary>
	internal override bool RightMatches()
	{
		return right.RightMatches();
	}

	[SpecialName]
	internal override BitMode RightTarget()
	{
		return right.RightTarget();
	}

	internal ContentBase2 GetLeft()
	{
		return left;
	}

	internal ShapeBase2 GetRight()
	{
		return right;
	}

	protected override string BuildDescription()
	{
		return left.dpxh() + StringTable2.Lookup(-2076928784) + right.dpxh();
	}
}
internal sealed class EncodedBlock : IFrameSink
{
	private readonly int blockKind;

	private readonly int tag;

	private readonly IFrameSink[] children;

	private readonly int childrenSize;

	/// <summary>
	/// Measures the children once here. Later changes inside the children array's elements are not
	/// reflected in childrenSize.
	/// </summary>
	internal EncodedBlock(int P_0, int P_1, IFrameSink[] P_2)
	{
		blockKind = P_0;
		tag = P_1;
		children = P_2;
		childrenSize = BinaryWriter2.SizeOf2(P_2);
	}

	/// <summary>
	/// Writes the kind with bit 32 set together with the tag, then the cached children size, then
	/// the children themselves.
	/// </summary>
	void IFrameSink.ApplyStyle(BinaryWriter2 P_0)
	{
		P_0.bbcz(32 | blockKind, tag);
		P_0.bbcz(childrenSize);
		P_0.bbcz(children);
	}

	/// <summary>
	/// Combines only the tag and the cached children size. The children are not measured again.
	/// </summary>
	int IFrameSink.GetStyleIndex()
	{
		return BinaryWriter2.SizeOf2(tag, childrenSize);
	}
}
internal sealed class PathBuilder : ioy
{
	/// <summary>
	/// Working geometry that ApplyOperation and AddPoint change. It is null after Reset and after
	/// Commit.
	/// </summary>
	private Geometry2 current;

	/// <summary>
	/// Accumulates committed geometry by intersection, and is combined with current in BuildPath.
	/// </summary>
	private Geometry2 committed;

	public PathBuilder(System.Drawing.RectangleF P_0)
		: base(P_0)
	{
	}

	/// <summary>
	/// Clears only the working geometry, leaving committed as it is, then calls cbar and cbat as
	/// after every change.
	/// </summary>
	public void Reset()
	{
		current = null;
		this.cbar();
		this.cbat();
	}

	/// <summary>
	/// Combines the argument with current according to the mode, seeding current first if needed.
	/// Replace discards the previous geometry.
	/// </summary>
	public void ApplyOperation(Geometry2 P_0, DrawMode P_1)
	{
		EnsureInitial(P_1);
		switch (P_1)
		{
		case DrawMode.Union:
		{
			Geometry2 obj3 = current;
			current = obj3.bheu(P_0);
			break;
		}
		case DrawMode.Intersect:
		{
			Geometry2 obj2 = current;
			current = obj2.bhet(P_0);
			break;
		}
		case DrawMode.Xor:
		{
			Geometry2 obj4 = current;
			current = obj4.bhev(P_0);
			break;
		}
		case DrawMode.Exclude:
		{
			Geometry2 obj = current;
			current = obj.bhew(P_0);
			break;
		}
		case DrawMode.Replace:
			current = P_0;
			break;
		}
		// A result whose bhfa() exceeds 15000 throws. The new geometry has already been stored in
		// current when this happens.
		if (current.bhfa() > 15000)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076960957));
		}
		this.cbar();
		this.cbat();
	}

	/// <summary>
	/// Runs only when current is null. Intersect starts from Geometry2.bhfb(). Union, Xor and
	/// Exclude start from a rectangle of base.cbao. Replace and other modes leave it null.
	/// </summary>
	private void EnsureInitial(DrawMode P_0)
	{
		if (current != null)
		{
			return;
		}
		switch (P_0)
		{
		default:
			return;
		case DrawMode.Intersect:
			current = Geometry2.bhfb();
			return;
		case DrawMode.Union:
		case DrawMode.Xor:
		case DrawMode.Exclude:
			break;
		case DrawMode.Replace:
			return;
		}
		current = new RectGeometry(base.cbao);
	}

	/// <summary>
	/// A point at (0,0) counts as empty and is ignored, as is any point while current is null.
	/// </summary>
	public void AddPoint(System.Drawing.PointF P_0)
	{
		if (!P_0.IsEmpty && current != null)
		{
			current = current.ahha(P_0.X, P_0.Y);
			this.cbar();
			this.cbat();
		}
	}

	/// <summary>
	/// Intersects current into committed and clears current. If committed was null, it takes
	/// current. If current is null, committed becomes null too.
	/// </summary>
	public void Commit()
	{
		if (committed == null || current == null)
		{
			committed = current;
		}
		else
		{
			committed = committed.bhet(current);
		}
		current = null;
	}

	/// <summary>
	/// Captures both geometries plus the base context from cbas(). Restore puts back all three and
	/// passes the context to cbar.
	/// </summary>
	public ElementTriple Snapshot()
	{
		return new ElementTriple(current, committed, base.cbas());
	}

	public void Restore(ElementTriple P_0)
	{
		current = P_0.GetPrimary();
		committed = P_0.GetSecondary();
		this.cbar(P_0.GetContext());
		this.cbat();
	}

	/// <summary>
	/// Returns the intersection of committed and current, or whichever one is non-null, or null
	/// when both are null.
	/// </summary>
	protected override Geometry2 BuildPath()
	{
		if (committed == null && current == null)
		{
			return null;
		}
		if (committed == null)
		{
			return current;
		}
		if (current == null)
		{
			return committed;
		}
		return committed.bhet(current);
	}
}
internal static class IfFieldEvaluator
{
	/// <summary>
	/// Returns true at once when the key's own field counts as dynamic. Otherwise, if fewj() is
	/// true, it returns false. If not, it resolves states starting from chja() and reads this key's
	/// state.
	/// </summary>
	internal static bool EvaluatesTrue(FieldKey P_0)
	{
		if (IsDynamicField(P_0.chis()))
		{
			return true;
		}
		if (P_0.chis().fewj())
		{
			return false;
		}
		ResolveNestedIfs(P_0.chja());
		return P_0.chjo() == TriState.True;
	}

	/// <summary>
	/// Uses the narrower IsPlainField list when fewj() is false, and the wider type list when it is
	/// true.
	/// </summary>
	private static bool IsDynamicField(ZenbeMex.Fields.Field P_0)
	{
		if (!P_0.fewj())
		{
			return IsPlainField(P_0);
		}
		return IsDynamicFieldType(P_0.Type);
	}

	/// <summary>
	/// Only an Unknown state is recomputed. The subtree is first reset to False, then every dynamic
	/// descendant and its ancestors are set True. If there are no dynamic descendants, everything
	/// stays False and MarkResolvedIfs is skipped.
	/// </summary>
	private static void ResolveNestedIfs(FieldKey P_0)
	{
		if (P_0.chjo() != TriState.Unknown)
		{
			return;
		}
		ResetState(P_0);
		List<FieldKey> list = CollectDynamicChildren(P_0);
		if (list.Count == 0)
		{
			return;
		}
		foreach (FieldKey item in list)
		{
			MarkWithAncestors(item);
		}
		MarkResolvedIfs(P_0);
	}

	/// <summary>
	/// Collects recursively in post-order, so a node's dynamic descendants appear before the node
	/// itself. The starting key is not tested.
	/// </summary>
	private static List<FieldKey> CollectDynamicChildren(FieldKey P_0)
	{
		List<FieldKey> list = new List<FieldKey>();
		foreach (FieldKey item in P_0)
		{
			list.AddRange(CollectDynamicChildren(item));
			if (IsDynamicField(item.chis()))
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Applies only when the key is an IF field, and looks only at its direct IF children, marking
	/// each one True. Once a resolved child has been seen, the next unresolved one stops the loop
	/// unmarked. With A unresolved, B resolved and C unresolved, A and B are marked and C is not.
	/// </summary>
	private static void MarkResolvedIfs(FieldKey P_0)
	{
		if (P_0.chis().Type != ZenbeMex.Fields.FieldType.FieldIf)
		{
			return;
		}
		bool flag = false;
		foreach (FieldKey item in P_0)
		{
			if (item.chis().Type == ZenbeMex.Fields.FieldType.FieldIf)
			{
				bool flag2 = IsIfConditionResolved(item);
				if (flag && !flag2)
				{
					break;
				}
				if (flag2)
				{
					flag = true;
				}
				item.chie(TriState.True);
			}
		}
	}

	/// <summary>
	/// Returns false if any non-True child's chjg() is the same object as ffdw() or ffdx(). This is
	/// a reference comparison, not equality.
	/// </summary>
	private static bool IsIfConditionResolved(FieldKey P_0)
	{
		ZenbeMex.Fields.FieldIf fieldIf = (ZenbeMex.Fields.FieldIf)P_0.chis();
		FieldResult5 syf = fieldIf.ffdw();
		FieldResult5 syf2 = fieldIf.ffdx();
		foreach (FieldKey item in P_0)
		{
			if (item.chjo() != TriState.True)
			{
				if ((object)item.chjg() == syf)
				{
					return false;
				}
				if ((object)item.chjg() == syf2)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Sets the key and its whole subtree to False.
	/// </summary>
	private static void ResetState(FieldKey P_0)
	{
		P_0.chie(TriState.False);
		foreach (FieldKey item in P_0)
		{
			ResetState(item);
		}
	}

	/// <summary>
	/// Sets True along the chain of chiz() links for as long as chiy() holds.
	/// </summary>
	private static void MarkWithAncestors(FieldKey P_0)
	{
		P_0.chie(TriState.True);
		if (P_0.chiy())
		{
			MarkWithAncestors(P_0.chiz());
		}
	}

	private static bool IsDynamicFieldType(ZenbeMex.Fields.FieldType P_0)
	{
		switch (P_0)
		{
		case ZenbeMex.Fields.FieldType.FieldRef:
		case ZenbeMex.Fields.FieldType.FieldSet:
		case ZenbeMex.Fields.FieldType.FieldIf:
		case ZenbeMex.Fields.FieldType.FieldStyleRef:
		case ZenbeMex.Fields.FieldType.FieldSequence:
		case ZenbeMex.Fields.FieldType.FieldInfo:
		case ZenbeMex.Fields.FieldType.FieldTitle:
		case ZenbeMex.Fields.FieldType.FieldSubject:
		case ZenbeMex.Fields.FieldType.FieldAuthor:
		case ZenbeMex.Fields.FieldType.FieldKeyword:
		case ZenbeMex.Fields.FieldType.FieldComments:
		case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
		case ZenbeMex.Fields.FieldType.FieldCreateDate:
		case ZenbeMex.Fields.FieldType.FieldSaveDate:
		case ZenbeMex.Fields.FieldType.FieldPrintDate:
		case ZenbeMex.Fields.FieldType.FieldRevisionNum:
		case ZenbeMex.Fields.FieldType.FieldEditTime:
		case ZenbeMex.Fields.FieldType.FieldNumPages:
		case ZenbeMex.Fields.FieldType.FieldNumWords:
		case ZenbeMex.Fields.FieldType.FieldNumChars:
		case ZenbeMex.Fields.FieldType.FieldFileName:
		case ZenbeMex.Fields.FieldType.FieldTemplate:
		case ZenbeMex.Fields.FieldType.FieldDate:
		case ZenbeMex.Fields.FieldType.FieldTime:
		case ZenbeMex.Fields.FieldType.FieldPage:
		case ZenbeMex.Fields.FieldType.FieldFormula:
		case ZenbeMex.Fields.FieldType.FieldQuote:
		case ZenbeMex.Fields.FieldType.FieldPageRef:
		case ZenbeMex.Fields.FieldType.FieldAsk:
		case ZenbeMex.Fields.FieldType.FieldFillIn:
		case ZenbeMex.Fields.FieldType.FieldData:
		case ZenbeMex.Fields.FieldType.FieldDDEAuto:
		case ZenbeMex.Fields.FieldType.FieldGlossary:
		case ZenbeMex.Fields.FieldType.FieldEquation:
		case ZenbeMex.Fields.FieldType.FieldUserName:
		case ZenbeMex.Fields.FieldType.FieldUserInitials:
		case ZenbeMex.Fields.FieldType.FieldUserAddress:
		case ZenbeMex.Fields.FieldType.FieldBarcode:
		case ZenbeMex.Fields.FieldType.FieldDocVariable:
		case ZenbeMex.Fields.FieldType.FieldSection:
		case ZenbeMex.Fields.FieldType.FieldSectionPages:
		case ZenbeMex.Fields.FieldType.FieldFormTextInput:
		case ZenbeMex.Fields.FieldType.FieldNoteRef:
		case ZenbeMex.Fields.FieldType.FieldAutoText:
		case ZenbeMex.Fields.FieldType.FieldCompare:
		case ZenbeMex.Fields.FieldType.FieldAddin:
		case ZenbeMex.Fields.FieldType.FieldDocProperty:
		case ZenbeMex.Fields.FieldType.FieldGreetingLine:
		case ZenbeMex.Fields.FieldType.FieldShape:
		case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
		case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// A fixed subset of the dynamic types, plus text form fields whose input type is the current
	/// date or time.
	/// </summary>
	internal static bool IsPlainField(ZenbeMex.Fields.Field P_0)
	{
		switch (P_0.Type)
		{
		case ZenbeMex.Fields.FieldType.FieldRef:
		case ZenbeMex.Fields.FieldType.FieldSet:
		case ZenbeMex.Fields.FieldType.FieldStyleRef:
		case ZenbeMex.Fields.FieldType.FieldSequence:
		case ZenbeMex.Fields.FieldType.FieldSaveDate:
		case ZenbeMex.Fields.FieldType.FieldPrintDate:
		case ZenbeMex.Fields.FieldType.FieldNumPages:
		case ZenbeMex.Fields.FieldType.FieldDate:
		case ZenbeMex.Fields.FieldType.FieldTime:
		case ZenbeMex.Fields.FieldType.FieldPage:
		case ZenbeMex.Fields.FieldType.FieldPageRef:
		case ZenbeMex.Fields.FieldType.FieldAsk:
		case ZenbeMex.Fields.FieldType.FieldData:
		case ZenbeMex.Fields.FieldType.FieldDDEAuto:
		case ZenbeMex.Fields.FieldType.FieldEquation:
		case ZenbeMex.Fields.FieldType.FieldBarcode:
		case ZenbeMex.Fields.FieldType.FieldSection:
		case ZenbeMex.Fields.FieldType.FieldSectionPages:
		case ZenbeMex.Fields.FieldType.FieldNoteRef:
		case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
		case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
			return true;
		// A null value from ffjz() counts as not plain.
		case ZenbeMex.Fields.FieldType.FieldFormTextInput:
		{
			ZenbeMex.Fields.FormField formData = P_0.Start.ffjz();
			if (formData == null)
			{
				return false;
			}
			return IsAutoDateTime(formData.TextInputType);
		}
		default:
			return false;
		}
	}

	private static bool IsAutoDateTime(ZenbeMex.Fields.TextFormFieldType P_0)
	{
		if (P_0 == ZenbeMex.Fields.TextFormFieldType.CurrentDate || P_0 == ZenbeMex.Fields.TextFormFieldType.CurrentTime)
		{
			return true;
		}
		return false;
	}
}
internal sealed class CommonSubsequenceSimilarity : StringMetric
{
	/// <summary>
	/// Scale applied to the product of keyword counts in GetAverage.
	/// </summary>
	private readonly double timingFactor;

	private readonly IKeywordIndex keywordIndex;

	private readonly CollectionMerger<string> merger;

	public CommonSubsequenceSimilarity()
		: this(new DefaultTokenSource())
	{
	}

	public CommonSubsequenceSimilarity(IKeywordIndex P_0)
	{
		timingFactor = 0.00014000000373926014;
		keywordIndex = P_0;
		merger = new CollectionMerger<string>();
	}

	/// <summary>
	/// Computes the share of the union that both keyword sets contain. If the union holds a,b,c,d
	/// and the intersection count is 2, the result is 0.5. Null input or an empty union gives 0.
	/// </summary>
	public override double GetRatio(string P_0, string P_1)
	{
		if (P_0 != null && P_1 != null)
		{
			System.Collections.ObjectModel.Collection<string> collection = merger.Union(keywordIndex.GetKeywords(P_0), keywordIndex.GetKeywords(P_1));
			if (collection.Count > 0)
			{
				// IntersectionCount takes no input, so it reads the merger's state from the Union
				// call just above; these two calls must stay in this order.
				return (double)merger.IntersectionCount() / (double)collection.Count;
			}
		}
		return 0.0;
	}

	/// <summary>
	/// Multiplies the two keyword counts by timingFactor. For example, 10 and 20 keywords give 200
	/// × timingFactor ≈ 0.028.
	/// </summary>
	public override double GetAverage(string P_0, string P_1)
	{
		if (P_0 != null && P_1 != null)
		{
			double num = keywordIndex.GetKeywords(P_0).Count;
			double num2 = keywordIndex.GetKeywords(P_1).Count;
			return num * num2 * timingFactor;
		}
		return 0.0;
	}

	public override double GetTotal(string P_0, string P_1)
	{
		return GetRatio(P_0, P_1);
	}

	[SpecialName]
	public override string GetDefaultRatio()
	{
		return StringTable2.Lookup(-2077841207);
	}

	[SpecialName]
	public override string GetDefaultAverage()
	{
		return StringTable2.Lookup(-2077840596);
	}
}
internal sealed partial class GrowableBuffer<T0>
{
	/// <summary>
	/// Node that holds the initial 32-slot array, shared with the first sequence. Clear returns to
	/// it.
	/// </summary>
	private readonly ArrayTreeNode<T0> rootNode;

	private ki<T0> sequence;

	private ArrayTreeNode<T0> currentNode;

	/// <summary>
	/// Next free slot in currentNode's array.
	/// </summary>
	private int position;

	public GrowableBuffer()
	{
		T0[] source = new T0[32];
		rootNode = new ArrayTreeNode<T0>(source);
		currentNode = rootNode;
		sequence = new ki<T0>(source);
	}

	/// <summary>
	/// Subtracts the unused slots of the current node from the sequence length given by ynm().
	/// </summary>
	public int Count()
	{
		return (int)sequence.ynm() - RemainingCapacity();
	}

	private int RemainingCapacity()
	{
		return currentNode.GetItems().Length - position;
	}

	[IndexerName("Item")]
	public T0 this[int P_0] => sequence.yoa(P_0).ynp().cubc()[0];

	public vbt<T0> Snapshot()
	{
		return new vbt<T0>(sequence.yns(0L, sequence.ynm() - RemainingCapacity()).yob());
	}

	/// <summary>
	/// apqp() runs before the write, and the value is then stored at position, which is advanced.
	/// </summary>
	public void Add(T0 P_0)
	{
		apqp();
		currentNode.GetItems()[position++] = P_0;
	}

	/// <summary>
	/// Resets to the root node with position 0 and builds a new sequence from rootNode.cjnd().
	/// </summary>
	public void Clear()
	{
		currentNode = rootNode;
		position = 0;
		sequence = new ki<T0>(rootNode.cjnd());
	}
}
