/*
 * Turns formula bytes into a cell inside an evaluation context placed at a given row and column,
 * then resolves references in it. FindSegments collects area tokens; FindFirst and FindAll map
 * them to ranges on workbook sheets. ExecuteQuery either evaluates a single reference or returns
 * its token. ReadBytes chooses between two encoders. Each path disposes the context it created
 * before returning.
 */
using System;
using System.Collections.Generic;

internal sealed class GlyphLookup
{
	internal static EvalContext CreateSession(Context2 owner, object state, Workbook3 workbook, int sheetIndex, int row, int column)
	{
		CalculationOptions options = new CalculationOptions();
		options.caqg = true;
		options.caqh = false;
		int index = 0;
		// An index of 0, a negative index or one past the last sheet falls back to sheet 0.
		if (sheetIndex > 0 && sheetIndex < workbook.Count)
		{
			index = sheetIndex;
		}
		EvalContext context = new EvalContext(workbook[index], ContextKind.Formula, options);
		context.aisw(owner, state);
		context.bkye = row;
		// The column is narrowed to a short to fit the context field.
		context.bkyf = (short)column;
		return context;
	}

	internal static AreaToken[] FindSegments(Context2 owner, object state, bool flag, byte[] data, int offset, int length, int row, int column, Workbook3 workbook, int sheetIndex)
	{
		EvalContext context = CreateSession(owner, state, workbook, sheetIndex, row, column);
		Cell2 cell = ControlLookup.CreateFromBytes((EvalContext2)context, data, offset, length);
		if (cell == null)
		{
			context.Dispose();
			return null;
		}

		cell = ValueFactory2.ResolveFinalReference(cell, context);
		// A single reference gives a one-element array.
		if (cell.pvj())
		{
			context.Dispose();
			return new AreaToken[] { ((ReferenceOperand2)cell).bmhx().brjd() };
		}

		if (cell.peg())
		{
			Container2 container = (Container2)cell;
			// For a container whose mkl is 16, only the leaf operands that resolve to references
			// are kept. If none do, execution falls through to the null return.
			if (container.mkl() == 16)
			{
				Cell2[] operands = ValueFactory2.CollectLeafOperands((ResultFactory)container);
				List<AreaToken> tokens = new List<AreaToken>(operands.Length);
				foreach (Cell2 operand in operands)
				{
					Cell2 resolved = ValueFactory2.ResolveFinalReference(operand, context);
					if (resolved.pvj())
					{
						tokens.Add(((ReferenceOperand2)resolved).bmhx().brjd());
					}
				}
				if (tokens.Count > 0)
				{
					context.Dispose();
					return tokens.ToArray();
				}
			}
		}

		// The context is disposed on every exit from this method.
		context.Dispose();
		return null;
	}

	internal static CellRange4 FindFirst(Context2 owner, object state, bool flag, byte[] data, int offset, int length, int row, int column, Workbook3 workbook, int sheetIndex)
	{
		AreaToken[] tokens = FindSegments(owner, state, flag, data, offset, length, row, column, workbook, sheetIndex);
		if (tokens == null)
		{
			return null;
		}
		// FindSegments returns either null or a non-empty array, so index 0 exists here.
		return ResolveItem(workbook, tokens[0], sheetIndex);
	}

	internal static CellRange4[] FindAll(Context2 owner, object state, bool flag, byte[] data, int offset, int length, int row, int column, Workbook3 workbook, int sheetIndex)
	{
		AreaToken[] tokens = FindSegments(owner, state, flag, data, offset, length, row, column, workbook, sheetIndex);
		if (tokens == null || tokens.Length == 0)
		{
			return null;
		}

		List<CellRange4> ranges = new List<CellRange4>(tokens.Length);
		foreach (AreaToken token in tokens)
		{
			CellRange4 range = ResolveItem(workbook, token, sheetIndex);
			if (range != null)
			{
				ranges.Add(range);
			}
		}
		// Returns null rather than an empty array when no token resolves to a range.
		if (ranges.Count > 0)
		{
			return ranges.ToArray();
		}
		return null;
	}

	internal static CellRange4 ResolveItem(Workbook3 workbook, AreaToken token, int sheetIndex)
	{
		// A token with an external part must name this workbook through bcwr. Its sheet bpbd then
		// replaces the caller's index, and a token where bpbd differs from bpbe yields null.
		if (token.brjh() != null)
		{
			if (token.brjh().bpbc != workbook.bcwr())
			{
				return null;
			}
			sheetIndex = token.brjh().bpbd;
			if (sheetIndex != token.brjh().bpbe)
			{
				return null;
			}
		}
		// This bounds check applies both to the caller's index and to a sheet taken from the
		// token.
		if (sheetIndex < 0 || sheetIndex >= workbook.Count)
		{
			return null;
		}
		return workbook[sheetIndex].opj().aifr(token.brjj(), token.brjk(), token.brka(), token.brjz());
	}

	internal static object ExecuteQuery(Worksheet3 sheet, Context2 owner, object state, byte[] data, int offset, int length, int row, int column, bool evaluate)
	{
		CalculationOptions options = new CalculationOptions();
		options.caqh = false;
		options.caqg = true;
		EvalContext context = new EvalContext(sheet, ContextKind.Formula, options);
		context.bkye = row;
		context.bkyf = (short)column;
		context.aisw(owner, state);
		Cell2 cell = ControlLookup.CreateFromBytes((EvalContext2)context, data, offset, length);
		if (cell == null)
		{
			context.Dispose();
			return null;
		}

		// Uses ResolveCycleReference, not ResolveFinalReference as FindSegments does.
		cell = ValueFactory2.ResolveCycleReference(cell, context);
		object result = null;
		if (cell.pvj())
		{
			AreaToken token = ((ReferenceOperand2)cell).bmhx();
			// With evaluate set and a token present, the evaluated result is returned; otherwise
			// the token itself is returned, which may be null.
			if (evaluate && token != null)
			{
				result = token.brjf((EvalContext2)context);
			}
			else
			{
				result = token;
			}
		}
		// The context is also disposed on the early null return above, as in FindSegments.
		context.Dispose();
		return result;
	}

	internal static byte[] ReadBytes(Workbook3 workbook, int index, CellRange6 range)
	{
		// The apos flag on bcwg chooses between the bounds encoder and the record builder.
		if (workbook.bcwg().apos())
		{
			return BoundsEncoder.EncodeBounds(workbook, index, range);
		}
		return RecordBuilder.BuildRecord(workbook, index, range);
	}
}
