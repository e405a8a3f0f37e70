/*
 * Resolves a table-reference token, whose fields sit in the byte array anme starting at anmf, into
 * a ReferenceOperand2 over a cell area. If any lookup fails, it returns
 * ErrorValue.InvalidReference instead. pef resolves through the workbook's reference table and
 * table lookup, and caches the result in anmd.afmf when anmd exists. Nearly every evaluation
 * override calls ped(false) and then forwards to that resolved operand. MarkExternal and SetRange
 * rewrite the same bytes that Resolve reads, and AppendTo formats the token as text.
 */
using System;
using System.Text;

internal sealed class MemberReference : ResolverBase
{
	public override bool agqb()
	{
		return true;
	}

	public override CellFlags ValueType()
	{
		// Bits 0x0C of byte +5 pick the value type: 4 gives 64, 8 gives 96, and 0 or 12 give 32.
		int num = anme[anmf + 5] & 0xC;
		if (num != 0)
		{
			switch (num)
			{
			case 4:
				return (CellFlags)64;
			case 8:
				return (CellFlags)96;
			default:
				return (CellFlags)32;
			}
		}
		return (CellFlags)32;
	}

	public override Cell2 pvj(EvalContext context)
	{
		return pef(context).pvj(context);
	}

	public override Cell2 pef(EvalContext context)
	{
		// Without anmd, every call resolves again. With anmd, the first result is kept in
		// anmd.afmf and reused, so later byte changes from SetRange or MarkExternal are not seen
		// through this path.
		if (anmd != null)
		{
			if (anmd.afmf == null)
			{
				anmd.afmf = Resolve((EvalContext2)context);
			}
			return anmd.afmf;
		}
		return Resolve((EvalContext2)context);
	}

	internal int ReadUShortOperand()
	{
		return BitConverter.ToUInt16(anme, anmf + 2);
	}

	internal int ReadIntOperand()
	{
		return BitConverter.ToInt32(anme, anmf + 6);
	}

	internal Cell2 Resolve(EvalContext2 context)
	{
		// Either 0x30 bit in byte +5, as set by MarkExternal, turns the token into #REF before any
		// lookup.
		if ((anme[anmf + 5] & 0x30) != 0)
		{
			return ErrorValue.InvalidReference;
		}
		int num = BitConverter.ToUInt16(anme, anmf + 2);
		Workbook3 workbook = context.mnj();
		RefTable refTable = workbook.bcwl();
		// An index at or past Count gives #REF before the indexer is reached.
		if (num >= refTable.Count)
		{
			return ErrorValue.InvalidReference;
		}
		CellRef cellRef = refTable[num];
		// The entry picked by bpbc must pass aofx(), and the reference must name a single sheet
		// (bpbd equal to bpbe) other than ushort.MaxValue.
		if (!workbook.bcwu()[cellRef.bpbc].aofx())
		{
			return ErrorValue.InvalidReference;
		}
		if (cellRef.bpbd != cellRef.bpbe || cellRef.bpbd == ushort.MaxValue)
		{
			return ErrorValue.InvalidReference;
		}
		// The table is looked up on that sheet by the 32-bit id at offset +6; a null result gives
		// #REF.
		Table table = workbook[cellRef.bpbd].oqe().swy(BitConverter.ToInt32(anme, anmf + 6));
		if (table == null)
		{
			return ErrorValue.InvalidReference;
		}
		// The low two bits of byte +4 give the column form: 0 takes every column, 1 takes one
		// column at offset +10, and 2 takes the columns from +10 to +12. Offsets are relative to
		// the table: with first column 3 and four columns, offset 2 maps to column 5 and offset 4
		// is #REF.
		int num2 = anme[anmf + 4] & 3;
		int num3;
		int num4;
		if (num2 > 0)
		{
			num3 = BitConverter.ToUInt16(anme, anmf + 10);
			if (num3 >= table.GetColumns().Count)
			{
				return ErrorValue.InvalidReference;
			}
			num3 += table.GetFirstColumn();
			if (num2 > 1)
			{
				num4 = BitConverter.ToUInt16(anme, anmf + 12);
				if (num4 >= table.GetColumns().Count)
				{
					return ErrorValue.InvalidReference;
				}
				num4 += table.GetFirstColumn();
			}
			else
			{
				num4 = num3;
			}
		}
		else
		{
			num3 = table.GetFirstColumn();
			num4 = table.GetLastColumn();
		}
		bool flag = false;
		Cell2 cachedValue = null;
		// Bits 2 to 6 of byte +4 choose the rows. 1 selects all rows, 2 the header row, 8 the
		// totals row, 6 all but totals, 12 all but the header, and 16 the current row bkye. Any
		// other value selects the rows between header and totals, but keeps the header when
		// context.bkyb is 12. Asking for a header or totals row the table lacks gives #REF.
		int num5 = (anme[anmf + 4] >> 2) & 0x1F;
		int num6;
		int num7;
		switch (num5)
		{
		case 1:
			num6 = table.GetFirstRow();
			num7 = table.GetLastRow();
			break;
		case 2:
			if (!table.HasHeaderRow())
			{
				return ErrorValue.InvalidReference;
			}
			num6 = table.GetFirstRow();
			num7 = num6;
			break;
		case 8:
			if (!table.HasTotalsRow())
			{
				return ErrorValue.InvalidReference;
			}
			num6 = table.GetLastRow();
			num7 = num6;
			break;
		case 6:
			num6 = table.GetFirstRow();
			num7 = table.GetLastRow();
			if (table.HasTotalsRow())
			{
				num7--;
			}
			break;
		case 12:
			num6 = table.GetFirstRow();
			num7 = table.GetLastRow();
			if (table.HasHeaderRow())
			{
				num6++;
			}
			break;
		default:
		{
			num6 = table.GetFirstRow();
			num7 = table.GetLastRow();
			if (table.HasHeaderRow() && context.bkyb != (Context2)12)
			{
				num6++;
			}
			if (table.HasTotalsRow())
			{
				num7--;
			}
			break;
		}
		// Only this case sets flag, which is passed to AreaToken.brjc for both columns. Under
		// aisx() equal to 3, a single column also has its value computed now through akqh.yvj.
		case 16:
		{
			flag = true;
			num6 = context.bkye;
			num7 = num6;
			if (num3 == num4 && context.aisx() == (ValueKind10)3)
			{
				EvalContext evalContext = context;
				cachedValue = evalContext.akqh.yvj(evalContext, table, num6, num3, cellRef);
			}
			break;
		}
		}
		num3 = AreaToken.brjc(num3, flag, false);
		num4 = AreaToken.brjc(num4, flag, false);
		// Under aisx() equal to 3 the area keeps the CellRef itself; otherwise it keeps only the
		// table index num.
		AreaToken area = (context.aisx() == (ValueKind10)3) ? AreaToken.brjc(cellRef, num6, num3, num7, num4) : AreaToken.brjc(num, num6, num3, num7, num4);
		if (cachedValue != null)
		{
			ReferenceOperand2 operand = new ReferenceOperand2(ValueType(), area);
			operand.ped(false);
			operand.agqc().afmf = cachedValue;
			return operand;
		}
		return new ReferenceOperand2(ValueType(), area);
	}

	internal void MarkExternal()
	{
		anme[anmf + 5] = (byte)(anme[anmf + 5] | 0x30);
	}

	internal void SetRange(int first, int last)
	{
		// The column-form bits are cleared before 1 is set for a single column or 2 for a span.
		// Both offsets are written even when first equals last, and Resolve adds the table's first
		// column to them.
		anme[anmf + 4] &= byte.MaxValue ^ 3;
		if (first == last)
		{
			anme[anmf + 4] |= 1;
		}
		else
		{
			anme[anmf + 4] |= 2;
		}
		ValueConverter.WriteInt16(anme, anmf + 10, (short)first);
		ValueConverter.WriteInt16(anme, anmf + 12, (short)last);
	}

	public override CellFlags3 ped(EvalContext context, bool flag)
	{
		ped(false);
		return pef(context).ped(context, flag);
	}

	public override bool ped(EvalContext context, int row, int column, bool flag)
	{
		ped(false);
		return pef(context).ped(context, row, column, flag);
	}

	public override bool she(EvalContext context)
	{
		ped(false);
		return pef(context).she(context);
	}

	public override bool shf(EvalContext context)
	{
		ped(false);
		return pef(context).shf(context);
	}

	public override bool shg(EvalContext context)
	{
		ped(false);
		return pef(context).shg(context);
	}

	public override long ped(EvalContext context, CellFlags flags)
	{
		// With akpy set and flags equal to 96, a fixed value is returned without resolving the
		// reference or calling ped(false).
		if (context.akpy && flags == (CellFlags)96)
		{
			return 4294967297L;
		}
		ped(false);
		return pef(context).ped(context, flags);
	}

	public override Cell2 ped(int[] indices, EvalContext context, bool flag)
	{
		ped(false);
		return pef(context).ped(indices, context, flag);
	}

	public override Cell2 ped(int[] indices, EvalContext context)
	{
		ped(false);
		return pef(context).ped(indices, context);
	}

	public override Cell2 pee(int[] indices, EvalContext context)
	{
		ped(false);
		return pef(context).pee(indices, context);
	}

	public override ICursor pee(EvalContext context, CellFlags flags)
	{
		// This is the same shortcut as the long-valued overload: the token itself is wrapped
		// instead of being resolved.
		if (context.akpy && flags == (CellFlags)96)
		{
			return new ScalarTensorWrapper(this);
		}
		ped(false);
		return pef(context).pee(context, flags);
	}

	public override void AppendTo(StringBuilder builder, FormatOptions2 options)
	{
		if (options == null)
		{
			builder.Append("#REF!");
			return;
		}
		Workbook3 workbook = options.mmr;
		// The index from bzov must lie between 0 and workbook.Count, both inclusive. Outside that
		// range the text is #NAME?; inside it, bbfj formats the anmg bytes starting at anmf.
		int num = workbook.bcwl().bzov(BitConverter.ToUInt16(anme, anmf + 2), workbook.bcwr());
		if (num < 0 || num > workbook.Count)
		{
			builder.Append("#NAME?");
		}
		else
		{
			options.bbfj(anme, anmf, anmf + anmg, builder);
		}
	}
}
