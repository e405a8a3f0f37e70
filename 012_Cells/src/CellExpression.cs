/*
 * Represents a reference to one cell on a sheet picked by index, with the cell held in a cwy
 * reference. Evaluate, EvaluateWith, Resolve, Dereference and the read, write, array and holder
 * accessors all go through ResolveTarget. ResolveTarget may first recompute the reference in a
 * context switched to the cell's sheet, and then returns the reference's current value. Compile
 * and AppendTo turn the same sheet index and row/column pair into compiled form or text.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

internal class CellExpression : cle
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Exclude]
	private readonly cwy reference;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int sheetIndex;

	public CellExpression(int sheetIndex, cwy reference)
	{
		this.reference = reference;
		this.sheetIndex = sheetIndex;
	}

	/// <summary>
	/// The default flag GlobalDefinedName keeps this instance. Any other flag yields a nested
	/// subclass that shares the same sheet index and reference and also stores the flag.
	/// </summary>
	public CellExpression WithFlag(ModuleHandle flag)
	{
		if (flag != ModuleHandle.GlobalDefinedName)
		{
			return new TypedCellExpression(sheetIndex, reference, flag);
		}
		return this;
	}

	public cwy GetSheet()
	{
		return reference;
	}

	public int GetIndex()
	{
		return sheetIndex;
	}

	[SpecialName]
	public override bool IsReference()
	{
		return true;
	}

	[SpecialName]
	public override ValueKind GetValueKind()
	{
		return ValueKind.Cell;
	}

	[SpecialName]
	public override object GetSheetObject()
	{
		return reference;
	}

	[SpecialName]
	public override ModuleHandle GetDefaultFlag()
	{
		return ModuleHandle.GlobalDefinedName;
	}

	[SpecialName]
	public override byte GetMaxValue()
	{
		return byte.MaxValue;
	}

	public override object Evaluate(EvalContext context)
	{
		return ResolveTarget(context).Evaluate(context);
	}

	public override aom Compile(boe compiler)
	{
		// When the cell is on the sheet the compiler is working on, only the row/column pair is
		// emitted. Otherwise that pair is wrapped with the sheet's name, the sheet count, and a
		// sheet range whose two ends are both sheetIndex.
		if (sheetIndex == compiler.aatd.aqoq())
		{
			return faf.awdw(faf.awdw(reference.ajdz, false, (int)reference.ajea, false));
		}
		CacheKey sheets = compiler.aatk();
		return faf.awdw(eyd.avtx(sheets[sheetIndex].aqmq(), sheets.wny(), sheetIndex, sheetIndex), faf.awdw(reference.ajdz, false, (int)reference.ajea, false));
	}

	public override dpa EvaluateWith(EvalContext context, asb options)
	{
		return ResolveTarget(context).EvaluateWith(context, options);
	}

	public override TextValue Resolve(EvalContext context)
	{
		return ResolveTarget(context).Resolve(context);
	}

	public override ezl Dereference(EvalContext context)
	{
		return ResolveTarget(context).Dereference(context);
	}

	public override IPdfValue ResolveTarget(EvalContext context)
	{
		// Recomputation happens only when the evaluation settings flag bdos is set and the
		// reference reports, through ajec for this sheet, that it needs it. Otherwise the stored
		// value is returned as is.
		if (context.bbza.yqx.bdos && reference.ajec(context, sheetIndex))
		{
			// The switch to the cell's sheet is made on a new context built from the caller's, not
			// on the caller's context itself.
			EvalContext localContext = new EvalContext(context);
			if (localContext.bbyy != sheetIndex)
			{
				localContext.aatm(context.bbza.ypr[sheetIndex]);
			}
			reference.ajer(localContext);
			// After recomputation, when yqj is off, ajeh() returns 4 and the caller's context is
			// at NamedSheetName, the caller's current sheet and its aatc value, cast to cwy, are
			// passed to yrr.
			if (!context.bbza.yqj && reference.ajeh() == 4 && context.aatb == fnb.NamedSheetName)
			{
				context.bbza.yrr(context.bbyy, (cwy)context.aatc);
			}
		}
		return reference.ajex();
	}

	public override IPdfValue TargetForRead(EvalContext context)
	{
		return ResolveTarget(context);
	}

	public override IPdfValue TargetForWrite(EvalContext context)
	{
		return ResolveTarget(context);
	}

	[SpecialName]
	public override bool IsMultiCell()
	{
		return false;
	}

	[SpecialName]
	public override bool IsSingleCell()
	{
		return true;
	}

	public override IPdfValue EvaluateArray(int[] dimensions, EvalContext context, int mode)
	{
		// A single cell always reports a 1 by 1 shape, so dimensions must have room for at least
		// two entries.
		dimensions[0] = 1;
		dimensions[1] = 1;
		return ResolveTarget(context);
	}

	public override IPdfArray CreateHolder(EvalContext context, int mode)
	{
		return new hln(ResolveTarget(context), ModuleHandle.GlobalDefinedName, ValueKind.Reference, false);
	}

	public override bool Assign(EvalContext context, bool value)
	{
		return reference.ajer(context, sheetIndex);
	}

	/// <summary>
	/// With a workbook, the sheet's name, '!' and the cell name are written. Without one, the
	/// numeric sheet index is placed between two table strings, followed by the cell name.
	/// </summary>
	public override void AppendTo(StringBuilder builder, fw workbook)
	{
		if (workbook != null)
		{
			builder.Append(workbook.bzdx[sheetIndex].aqmq());
			builder.Append('!');
			CellNameParser.axcc(builder, reference.ajdz, (int)reference.ajea);
			return;
		}
		builder.Append(StringTable.buhs(-1669562247));
		builder.Append(Converter.aulj(sheetIndex));
		builder.Append(StringTable.buhs(-1669561980));
		CellNameParser.axcc(builder, reference.ajdz, (int)reference.ajea);
	}

	/// <summary>
	/// Adds only the stored flag; every other member is inherited unchanged.
	/// </summary>
	private sealed class TypedCellExpression : CellExpression
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ModuleHandle flag;

		internal TypedCellExpression(int sheetIndex, cwy reference, ModuleHandle flag)
			: base(sheetIndex, reference)
		{
			this.flag = flag;
		}
	}
}
