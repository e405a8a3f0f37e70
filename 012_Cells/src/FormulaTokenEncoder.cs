/*
 * Re-encodes one formula segment read from the token bytes in aqfz and decides, per segment,
 * whether those bytes can be copied through or the formula must be rebuilt and compiled again.
 * BeginSegment records where the segment's tokens and extra data start and clears needsRecompile.
 * The Read* overrides then turn tokens into expressions on the aqga stack, clamping or remapping
 * row and column values between the limits 65535/255 and 1048575/16383, and set needsRecompile for
 * the tokens they rebuild. EncodeBytes runs last, after the segment has been read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class FormulaTokenEncoder : FunctionBase
{
	/// <summary>
	/// Consulted only by CheckArgumentCount, which trims argument lists just when this context
	/// reports ChangeKind.Formula.
	/// </summary>
	private readonly CopyContext copyContext;

	/// <summary>
	/// Reset by BeginSegment and set by any token the raw bytes cannot carry unchanged; EncodeBytes
	/// reads it to choose between compiling and copying.
	/// </summary>
	private bool needsRecompile;

	/// <summary>
	/// Offset in aqfz where the segment's tokens start; EncodeBytes copies from here up to the
	/// current aqfy.btxr() position.
	/// </summary>
	private int tokenStart;

	/// <summary>
	/// Offset in aqfz where the segment's extra data starts, paired with aqfy.btxs() the same way
	/// tokenStart is paired with btxr().
	/// </summary>
	private int extraStart;

	internal FormulaTokenEncoder(BinaryReader2 reader, FormulaParser parser, CopyContext context)
		: base(reader, parser)
	{
		copyContext = context;
	}

	public override void BeginSegment()
	{
		// The base class runs first, and only then are the flag and the two start offsets reset,
		// so every read that follows is measured from the new segment.
		base.BeginSegment();
		needsRecompile = false;
		tokenStart = aqfy.btxr();
		extraStart = aqfy.btxs();
	}

	public override byte[] EncodeBytes(bool onlyIfRecompiled)
	{
		// Compiles the expression from aqgf(); when compiling gives null, an InvalidReference
		// error is compiled in its place.
		if (needsRecompile)
		{
			byte[] compiled = Resolver.CompileToBytes(aqgf(), null, onlyIfRecompiled);
			if (compiled == null)
			{
				return Resolver.CompileToBytes(ErrorValue.InvalidReference, null, onlyIfRecompiled);
			}
			return compiled;
		}
		// Nothing was rebuilt, so a caller that only wants recompiled output gets null.
		if (onlyIfRecompiled)
		{
			return null;
		}
		int tokenLength = aqfy.btxr() - tokenStart;
		byte[] result;
		// With QuotedOutput, the layout is a 2-byte token length, then the tokens, then the extra
		// bytes directly after them. Example: 10 token bytes and 3 extra bytes give a 15-byte
		// array.
		if (Resolver.QuotedOutput)
		{
			result = new byte[2 + tokenLength + aqfy.btxs() - extraStart];
			Array.Copy(aqfz, tokenStart, result, 2, tokenLength);
			if (aqfy.btxs() > extraStart)
			{
				Array.Copy(aqfz, extraStart, result, 2 + tokenLength, aqfy.btxs() - extraStart);
			}
		}
		else
		{
			// Otherwise the tokens start at offset 4, and 8 bytes of header room are always
			// allocated. Example: 10 token bytes and 3 extra bytes give 21 bytes: tokens at 4..13,
			// the Int32 value 3 at 14..17, extra bytes at 18..20. With no extra data the last 4
			// bytes stay zero.
			result = new byte[8 + aqfy.btxr() - tokenStart + aqfy.btxs() - extraStart];
			Array.Copy(aqfz, tokenStart, result, 4, tokenLength);
			if (aqfy.btxs() > extraStart)
			{
				int extraLength = aqfy.btxs() - extraStart;
				// The tokenStart field is reused here as the offset of the extra-length Int32, so
				// the extra bytes begin 4 bytes after it.
				tokenStart = 4 + tokenLength;
				ValueConverter.WriteInt32(result, tokenStart, extraLength);
				Array.Copy(aqfz, extraStart, result, 4 + tokenStart, extraLength);
			}
		}
		// Offset 0 always holds the token length as an Int16; in the longer layout, bytes 2 and 3
		// are left at zero.
		ValueConverter.WriteInt16(result, 0, (short)tokenLength);
		return result;
	}

	public override bool ReadReference()
	{
		int position = aqfy.btxr();
		// Only a byte value of 25 at position + 1 sends the token through MemberReference
		// resolution. Every other value is pushed as a fixed 6-byte operand and skipped by exactly
		// 6 bytes.
		if (aqfz[position + 1] == 25)
		{
			needsRecompile = true;
			MemberReference reference = new MemberReference(aqfz, position);
			Cell2 cell = reference.Resolve((EvalContext2)Resolver);
			if (cell.pvj())
			{
				// When cell.pvj() is true, the cell's pee() value is used as an area operand;
				// otherwise an InvalidReference error stands in.
				aqga.Push(OperandEncoder.CreateOperandFromReader((AreaToken)cell.pee()));
			}
			else
			{
				aqga.Push(ErrorValue.InvalidReference);
			}
			aqfy.qpb();
		}
		else
		{
			aqga.Push(hxm.bpdr(aqfz, position, 6));
			aqfy.btxu(6);
		}
		return false;
	}

	public override bool ReadArrayConstant()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		aqfy.rqv();
		// The size packs rows into the high 32 bits and columns into the low 32 bits. Example:
		// 0x0000000200000003 gives 2 rows and 3 columns.
		long size = aqfy.rqz();
		int rows = (int)((size >> 32) & 4294967295L);
		int cols = (int)(size & 4294967295L);
		Expression2[][] array = new Expression2[rows][];
		// The ArrayConstant is pushed before its rows are filled; the loop below fills that same
		// array object.
		syh(tokenClass, new ArrayConstant(array));
		for (int i = 0; i < rows; i++)
		{
			Expression2[] row = (array[i] = new Expression2[cols]);
			for (int j = 0; j < cols; j++)
			{
				Cell2 cell = aqfy.rra();
				switch (cell.ped())
				{
				case ValueKind4.Double:
					row[j] = NumericValue.FromDouble(((NumberValue)cell).axdv());
					break;
				case ValueKind4.Error:
					row[j] = (ErrorValue)cell;
					break;
				case ValueKind4.Boolean:
					row[j] = (((BoolValue)cell).ayra() ? BoolValue.ayqx : BoolValue.ayqy);
					break;
				case ValueKind4.String:
					row[j] = LengthNode.arlm(((SortKey)cell).Text());
					break;
				case ValueKind4.Null:
					row[j] = EmptyArgument.bvat;
					break;
				// For a value kind it cannot convert, it reports the kind through Resolver.bkym
				// and returns true at once. Any rows not reached yet stay null, and this is the
				// only true result of this method.
				default:
				{
					StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187802904));
					stringBuilder.Append(cell.ped());
					stringBuilder.Append(']');
					Resolver.bkym(stringBuilder);
					needsRecompile = true;
					return true;
				}
				}
			}
		}
		return false;
	}

	[SpecialName]
	internal override string Label()
	{
		// The text returned here is put at the start of the argument-count message in
		// CheckArgumentCount.
		return StringPool.Lookup(-187805143);
	}

	internal override void MarkFallback()
	{
		needsRecompile = true;
	}

	/// <summary>
	/// Rebuilds a function call from the stack. argumentCount expressions are popped in reverse, so
	/// args[0] is the one pushed first.
	/// </summary>
	internal override void ApplyFunction(int argumentCount, int offset)
	{
		Expression2[] args;
		if (Resolver.QuotedOutput)
		{
			args = new Expression2[argumentCount];
			argumentCount--;
			for (; argumentCount > -1; argumentCount--)
			{
				args[argumentCount] = (Expression2)aqga.Pop();
			}
		}
		else
		{
			// Without QuotedOutput, argumentCount includes the callee, which was pushed below its
			// arguments. Example: argumentCount 3 pops two arguments into args[1] and args[0],
			// then pops the callee.
			args = new Expression2[argumentCount - 1];
			if (argumentCount > 1)
			{
				argumentCount -= 2;
				for (; argumentCount > -1; argumentCount--)
				{
					args[argumentCount] = (Expression2)aqga.Pop();
				}
			}
			Expression2 callee = (Expression2)aqga.Pop();
			switch (callee.ValueKind())
			{
			case 35:
			case 57:
			case 67:
			case 89:
			case 99:
			case 121:
			case 248:
			{
				CalendarInfo info = OperandEncoder.ExtractBase(callee);
				// A callee with no base info counts as Internal. For Internal or AddIn links, the
				// callee's text is looked up by name, and a match is rebuilt as a built-in call
				// through base.uzp.
				LinkKind kind = ((info != null) ? info.aedr(Resolver) : LinkKind.Internal);
				if (kind == LinkKind.Internal || kind == LinkKind.AddIn)
				{
					StringBuilder stringBuilder = new StringBuilder();
					callee.AppendToWithContext(null, Resolver, stringBuilder);
					FunctionInfo4 function = FunctionInfo4.bupa(stringBuilder.ToString());
					if (function != null)
					{
						needsRecompile = true;
						base.uzp(function, args);
						return;
					}
				}
				break;
			}
			}
			// Otherwise the callee goes in front of the arguments. Example: [a, b] becomes
			// [callee, a, b].
			if (args.Length != 0)
			{
				Expression2[] withCallee = new Expression2[args.Length + 1];
				Array.Copy(args, 0, withCallee, 1, args.Length);
				withCallee[0] = callee;
				args = withCallee;
			}
			else
			{
				args = new Expression2[1] { callee };
			}
		}
		aqga.Push(syh(FunctionToken.CreateArray(aqfz, offset, 4, args)));
	}

	/// <summary>
	/// Trimming and flagging happen only for QuotedOutput when copyContext reports
	/// ChangeKind.Formula; the base check always runs afterwards with the possibly reduced count.
	/// </summary>
	internal override void CheckArgumentCount(FunctionInfo4 function, int argumentCount)
	{
		if (Resolver.QuotedOutput && copyContext.beux() == ChangeKind.Formula)
		{
			// The limit is the smaller of 30 and the function's own pbi() value.
			int supported = Math.Min(30, function.bupc().pbi());
			if (argumentCount > supported)
			{
				needsRecompile = true;
				if (ErrorLogger.bxtg())
				{
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append('[');
					stringBuilder.Append(Label());
					stringBuilder.Append(StringPool.Lookup(-187805125));
					stringBuilder.Append(function.bupa());
					stringBuilder.Append(StringPool.Lookup(-187804939));
					stringBuilder.Append(supported);
					stringBuilder.Append(StringPool.Lookup(-187802259));
					stringBuilder.Append(argumentCount);
					stringBuilder.Append(StringPool.Lookup(-187804985));
					Resolver.bkyk(stringBuilder);
					ErrorLogger.bxtg(stringBuilder.ToString());
				}
				// Surplus arguments are popped from the top of the stack, so the last ones are
				// dropped. Example: 32 arguments against a limit of 30 pops 2, and base gets 30.
				while (argumentCount > supported)
				{
					aqga.Pop();
					argumentCount--;
				}
			}
			// A function whose bupb() value is 384 or more also forces a recompile, even when its
			// argument count fits.
			if (!needsRecompile && (int)function.bupb() >= 384)
			{
				needsRecompile = true;
			}
		}
		base.CheckArgumentCount(function, argumentCount);
	}

	public override bool ReadRowRef()
	{
		// Reads the UInt16 just after the token byte and applies the same 384 threshold as
		// CheckArgumentCount.
		if (!needsRecompile && BitConverter.ToUInt16(aqfz, aqfy.btxr() + 1) >= 384)
		{
			needsRecompile = true;
		}
		return base.ReadRowRef();
	}

	public override bool ReadNameToken()
	{
		// When Resolver.airs is set, the token's start offsets are kept and handed to syh after
		// btxj advances the reader. Otherwise a number operand is built from btyh().
		if (Resolver.airs)
		{
			int position = aqfy.btxr();
			int extraPosition = aqfy.btxs();
			aqfy.btxj();
			syh(position, extraPosition);
		}
		else
		{
			byte tokenClass = aqfy.btya();
			aqfy.btxt();
			syh(tokenClass, OperandEncoder.CreateNumberOperand(aqfy.btyh()));
		}
		return false;
	}

	public override bool ReadNameXToken()
	{
		if (Resolver.airs)
		{
			int position = aqfy.btxr();
			int extraPosition = aqfy.btxs();
			aqfy.btxk();
			syh(position, extraPosition);
		}
		else
		{
			byte tokenClass = aqfy.btya();
			aqfy.btxt();
			// The sheet index from btyg() is narrowed to short for CalendarInfo.aedp.
			int sheetIndex = aqfy.btyg();
			int nameIndex = aqfy.btyh();
			syh(tokenClass, OperandEncoder.CreateSegmentOffsetOperand(CalendarInfo.aedp((short)sheetIndex), nameIndex));
		}
		return false;
	}

	public override bool ReadRefToken()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		AreaToken range = aqfy.rqr();
		if (Resolver.QuotedOutput)
		{
			// For QuotedOutput, a reference whose brjj() is above 65535 or whose brjk() is above
			// 255 becomes InvalidReference.
			if (range.brjj() > 65535 || range.brjk() > 255)
			{
				syh(ErrorValue.InvalidReference);
				return false;
			}
		}
		syh(tokenClass, OperandEncoder.CreateOperandFromReader(range));
		return false;
	}

	public override bool ReadAreaToken()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		AreaToken area = aqfy.rqu();
		if (Resolver.QuotedOutput)
		{
			if (area.brjj() > 65535 || area.brjk() > 255)
			{
				syh(ErrorValue.InvalidReference);
				return false;
			}
			// A second coordinate above the limit is accepted only for the full span 0..1048575,
			// which shrinks to 0..65535. Any other value becomes InvalidReference. Columns follow
			// the same rule with 16383 and 255.
			if (area.brjo() > 65535)
			{
				if (area.brjj() == 0 && area.brjo() == 1048575)
				{
					area = area.brjf(0, area.brjk(), 65535, area.brjp());
				}
				else
				{
					syh(ErrorValue.InvalidReference);
					return false;
				}
			}
			if (area.brjp() > 255)
			{
				if (area.brjk() == 0 && area.brjp() == 16383)
				{
					area = area.brjf(area.brjj(), 0, area.brjo(), 255);
				}
				else
				{
					syh(ErrorValue.InvalidReference);
					return false;
				}
			}
		}
		else
		{
			// Without QuotedOutput the direction is reversed: full spans 0..65535 and 0..255 widen
			// to 1048575 and 16383.
			if (area.brjj() == 0 && area.brjo() == 65535)
			{
				area = area.brjf(0, area.brjk(), 1048575, area.brjp());
			}
			if (area.brjk() == 0 && area.brjp() == 255)
			{
				area = area.brjf(area.brjj(), 0, area.brjo(), 16383);
			}
		}
		syh(tokenClass, OperandEncoder.CreateOperandFromReader(area));
		return false;
	}

	public override bool ReadRelativeRef()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		AreaToken area = aqfy.rqh(Resolver.bkye, (int)Resolver.bkyf);
		if (Resolver.QuotedOutput)
		{
			if (area.brjj() > 65535 || area.brjk() > 255)
			{
				syh(ErrorValue.InvalidReference);
				return false;
			}
		}
		else if (Resolver.bkyb == Context2.R1C1)
		{
			// In R1C1 mode, a coordinate whose brjm() flag is false and which lies more than 32767
			// above the anchor keeps its distance from the top of the range. Example: brjj 65530
			// with anchor 10 becomes 1048575 - 5 = 1048570.
			if (!area.brjm() && area.brjj() - Resolver.bkye > 32767)
			{
				area = area.brjf(1048575 - (65535 - area.brjj()), area.brjk());
			}
			if (!area.brjn() && area.brjk() - Resolver.bkyf > 127)
			{
				area = area.brjf(area.brjj(), 16383 - (255 - area.brjk()));
			}
		}
		syh(tokenClass, OperandEncoder.CreateOperandFromReader(area));
		return false;
	}

	public override bool ReadRelativeArea()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		AreaToken area = aqfy.rqm(Resolver.bkye, (int)Resolver.bkyf);
		if (Resolver.QuotedOutput)
		{
			// Full spans shrink first, so only ranges that are still too large after shrinking are
			// turned into errors.
			if (area.brjj() == 0 && area.brjo() == 1048575)
			{
				area = area.brjf(0, area.brjk(), 65535, area.brjp());
			}
			if (area.brjk() == 0 && area.brjp() == 16383)
			{
				area = area.brjf(area.brjj(), 0, area.brjo(), 255);
			}
			if (area.brjj() > 65535 || area.brjo() > 65535 || area.brjk() > 255 || area.brjp() > 255)
			{
				syh(ErrorValue.InvalidReference);
				return false;
			}
		}
		else
		{
			area = AdaptAreaToLargeGrid(area);
		}
		syh(tokenClass, OperandEncoder.CreateOperandFromReader(area));
		return false;
	}

	public override bool ReadRef3dToken()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		AreaToken area = aqfy.rqh((EvalContext2)Resolver);
		if (Resolver.QuotedOutput)
		{
			if (area.brjj() > 65535)
			{
				// A coordinate that is too large can be folded only when its flag is false and
				// Resolver.bkyg is set; otherwise the reference is pushed unmapped.
				if (area.brjm() || !Resolver.bkyg)
				{
					PushUnmappedReference(area);
					return false;
				}
				area = area.brjf(FoldRow(area.brjj(), Resolver.bkye), area.brjk());
			}
			if (area.brjk() > 255)
			{
				if (area.brjn() || !Resolver.bkyg)
				{
					PushUnmappedReference(area);
					return false;
				}
				area = area.brjf(area.brjj(), FoldColumn(area.brjk(), (int)Resolver.bkyf));
			}
		}
		else if (Resolver.bkyb == Context2.R1C1)
		{
			if (!area.brjm() && area.brjj() - Resolver.bkye > 32767)
			{
				area = area.brjf(1048575 - (65535 - area.brjj()), area.brjk());
			}
			if (!area.brjn() && area.brjk() - Resolver.bkyf > 127)
			{
				area = area.brjf(area.brjj(), 16383 - (255 - area.brjk()));
			}
		}
		PushReference3d(tokenClass, area);
		return false;
	}

	public override bool ReadArea3dToken()
	{
		needsRecompile = true;
		byte tokenClass = aqfy.btya();
		AreaToken area = aqfy.rqm((EvalContext2)Resolver);
		if (Resolver.QuotedOutput)
		{
			if (area.brjj() > 65535)
			{
				if (area.brjm() || !Resolver.bkyg)
				{
					PushUnmappedReference(area);
					return false;
				}
				area = area.brjf(FoldRow(area.brjj(), Resolver.bkye), area.brjk(), area.brjo(), area.brjp());
			}
			if (area.brjo() > 65535)
			{
				// A full-height span is clamped to 65535 before folding is considered.
				if (area.brjj() == 0 && area.brjo() == 1048575)
				{
					area = area.brjf(0, area.brjk(), 65535, area.brjp());
				}
				else
				{
					if (area.brjr() || !Resolver.bkyg)
					{
						PushUnmappedReference(area);
						return false;
					}
					area = area.brjf(area.brjj(), area.brjk(), FoldRow(area.brjo(), Resolver.bkye), area.brjp());
				}
			}
			if (area.brjk() > 255)
			{
				if (area.brjn() || !Resolver.bkyg)
				{
					PushUnmappedReference(area);
					return false;
				}
				area = area.brjf(area.brjj(), FoldColumn(area.brjk(), (int)Resolver.bkyf), area.brjo(), area.brjp());
			}
			if (area.brjp() > 255)
			{
				if (area.brjk() == 0 && area.brjp() == 16383)
				{
					area = area.brjf(area.brjj(), 0, area.brjo(), 255);
				}
				else
				{
					if (area.brjs() || !Resolver.bkyg)
					{
						PushUnmappedReference(area);
						return false;
					}
					area = area.brjf(area.brjj(), area.brjk(), area.brjo(), FoldColumn(area.brjp(), (int)Resolver.bkyf));
				}
			}
		}
		else
		{
			area = AdaptAreaToLargeGrid(area);
		}
		PushReference3d(tokenClass, area);
		return false;
	}

	public override bool ReadDeletedRef()
	{
		needsRecompile = true;
		syh(ErrorValue.InvalidReference);
		aqfy.qpp();
		return false;
	}

	public override bool ReadDeletedArea()
	{
		needsRecompile = true;
		syh(ErrorValue.InvalidReference);
		aqfy.qpq();
		return false;
	}

	public override bool ReadIntegerToken()
	{
		needsRecompile = true;
		if (Resolver.airs)
		{
			syh(ReadRawReference());
		}
		else
		{
			// Reads the Int16 just after the token byte as the value given to CalendarInfo.aedp.
			// qpr or qps then moves past the token.
			syh(OperandEncoder.CreateBaseOperand(CalendarInfo.aedp(BitConverter.ToInt16(aqfz, aqfy.btxr() + 1))));
		}
		aqfy.qpr();
		return false;
	}

	public override bool ReadWordToken()
	{
		needsRecompile = true;
		if (Resolver.airs)
		{
			syh(ReadRawReference());
		}
		else
		{
			syh(OperandEncoder.CreateBaseOperand(CalendarInfo.aedp(BitConverter.ToInt16(aqfz, aqfy.btxr() + 1))));
		}
		aqfy.qps();
		return false;
	}

	public override bool ReadUnknownToken()
	{
		// Logs the token byte when ErrorLogger.bxtg() allows it and returns true, the same result
		// ReadArrayConstant gives for an unconvertible value.
		needsRecompile = true;
		if (ErrorLogger.bxtg())
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187805007));
			stringBuilder.Append(aqfy.btya());
			stringBuilder.Append(']');
			Resolver.bkyk(stringBuilder);
			ErrorLogger.bxtg(stringBuilder.ToString());
		}
		return true;
	}

	/// <summary>
	/// Maps a row into the 0..65535 range. A row more than 32767 above the anchor is counted down
	/// from the top: row 1048570 with anchor 0 gives 65535 - 5 = 65530. Any other row is taken
	/// modulo 65535: row 70000 with anchor 50000 gives 4465.
	/// </summary>
	private static int FoldRow(int row, int anchorRow)
	{
		if (row - anchorRow > 32767)
		{
			return 65535 - (1048575 - row) % 65535;
		}
		return row % 65535;
	}

	/// <summary>
	/// Column counterpart of FoldRow using 127, 255 and 16383. Example: column 16380 with anchor 0
	/// gives 252, and column 300 with anchor 250 gives 45.
	/// </summary>
	private static int FoldColumn(int column, int anchorColumn)
	{
		if (column - anchorColumn > 127)
		{
			return 255 - (16383 - column) % 255;
		}
		return column % 255;
	}

	/// <summary>
	/// Widens full spans to the larger limits, then in R1C1 mode moves each of the four coordinates
	/// whose flag is false and which lies beyond 32767 rows or 127 columns from the anchor.
	/// </summary>
	private AreaToken AdaptAreaToLargeGrid(AreaToken area)
	{
		if (area.brjj() == 0 && area.brjo() == 65535)
		{
			area = area.brjf(0, area.brjk(), 1048575, area.brjp());
		}
		if (area.brjk() == 0 && area.brjp() == 255)
		{
			area = area.brjf(area.brjj(), 0, area.brjo(), 16383);
		}
		if (Resolver.bkyb == Context2.R1C1)
		{
			if (!area.brjm() && area.brjj() - Resolver.bkye > 32767)
			{
				area = area.brjf(1048575 - (65535 - area.brjj()), area.brjk(), area.brjo(), area.brjp());
			}
			if (!area.brjr() && area.brjo() - Resolver.bkye > 32767)
			{
				area = area.brjf(area.brjj(), area.brjk(), 1048575 - (65535 - area.brjo()), area.brjp());
			}
			if (!area.brjn() && area.brjk() - Resolver.bkyf > 127)
			{
				area = area.brjf(area.brjj(), 16383 - (255 - area.brjk()), area.brjo(), area.brjp());
			}
			if (!area.brjs() && area.brjp() - Resolver.bkyf > 127)
			{
				area = area.brjf(area.brjj(), area.brjk(), area.brjo(), 16383 - (255 - area.brjp()));
			}
		}
		return area;
	}

	private void PushUnmappedReference(AreaToken area)
	{
		// With Resolver.airs the raw bytes are read; otherwise only brji(), narrowed to short, is
		// kept.
		if (Resolver.airs)
		{
			syh(ReadRawReference());
		}
		else
		{
			syh(OperandEncoder.CreateBaseOperand(CalendarInfo.aedp((short)area.brji())));
		}
	}

	private void PushReference3d(byte tokenClass, AreaToken area)
	{
		if (Resolver.airs)
		{
			syh(ReadRawReference(area));
		}
		else
		{
			syh(tokenClass, OperandEncoder.CreateOperandFromReader(area));
		}
	}

	/// <summary>
	/// Captures the extra-data position, lets btxl advance past the reference, and passes the bytes
	/// between the two positions to CalendarInfo.aedp.
	/// </summary>
	private Expression2 ReadRawReference()
	{
		int index = aqfy.btxs();
		aqfy.btxl();
		return OperandEncoder.CreateBaseOperand(CalendarInfo.aedp(aqfy.btxz(), index, aqfy.btxs() - index));
	}

	private Expression2 ReadRawReference(AreaToken area)
	{
		int index = aqfy.btxs();
		aqfy.btxl();
		return OperandEncoder.CreateMemoryOperand(CalendarInfo.aedp(aqfy.btxz(), index, aqfy.btxs() - index), area);
	}
}
