/*
 * Refers to one formula cell on a given sheet by sheet index. Before that cell's value is
 * resolved, the cell can be calculated on its own sheet when iteration is enabled. The evaluation
 * methods all route through PrepareTarget and forward the call to the result cell it returns. The
 * reference can also be encoded as a formula operand, or written as text with or without sheet
 * names.
 */
using System.Text;

internal class CellReference : Calculator
{
    private readonly FormulaCell2 cell;

    private readonly int sheetIndex;

    public CellReference(int sheetIndex, FormulaCell2 cell)
    {
        this.cell = cell;
        this.sheetIndex = sheetIndex;
    }

    /// <summary>
    /// Reference is the flag set this type already reports, so the same instance is returned for
    /// it. Any other flags produce a FlaggedCell over the same sheet and cell.
    /// </summary>
    public CellReference WithFlags(CellFlags flags)
    {
        if (flags == CellFlags.Reference)
        {
            return this;
        }
        return new FlaggedCell(sheetIndex, cell, flags);
    }

    public FormulaCell2 GetTarget()
    {
        return cell;
    }

    public int GetIndex()
    {
        return sheetIndex;
    }

    public override bool IsCell()
    {
        return true;
    }

    public override ValueKind4 GetKind()
    {
        return ValueKind4.Cell;
    }

    public override object GetValue()
    {
        return cell;
    }

    public override CellFlags GetFlags()
    {
        return CellFlags.Reference;
    }

    public override byte GetMaxValue()
    {
        return 255;
    }

    public override object Resolve(EvalContext context)
    {
        return PrepareTarget(context).Resolve(context);
    }

    public override Expression2 ToOutput(EvalContext2 context)
    {
        // A cell on the current sheet is encoded as a plain row/column operand with both relative
        // markers false. A cell on another sheet also carries a sheet-range descriptor whose first
        // and last sheet are both sheetIndex.
        if (sheetIndex == context.CurrentSheet.GetIndex())
        {
            return OperandEncoder.CreateImmediateOperand(OperandEncoder.EncodeIndexedOperand(cell.Row, false, (int)cell.Column, false));
        }
        Workbook3 workbook = context.GetWorkbook();
        return OperandEncoder.CreateBaseOffsetOperand(
            CalendarInfo.Create(workbook[sheetIndex].GetName(), workbook.GetInfo(), sheetIndex, sheetIndex),
            OperandEncoder.EncodeIndexedOperand(cell.Row, false, (int)cell.Column, false));
    }

    public override NumberValue ResolveWithContext(EvalContext context, ArgFlags flags)
    {
        return PrepareTarget(context).ResolveWithContext(context, flags);
    }

    public override SortKey GetPrecedent(EvalContext context)
    {
        return PrepareTarget(context).GetPrecedent(context);
    }

    public override BoolValue GetDependents(EvalContext context)
    {
        return PrepareTarget(context).GetDependents(context);
    }

    public override Cell2 PrepareTarget(EvalContext context)
    {
        // The cell is calculated here only when iteration is enabled and the cell reports that it
        // needs calculation. In every case the cell's result cell is returned.
        if (context.Engine.Options.IterationEnabled && cell.NeedsCalculation(context, sheetIndex))
        {
            // A copy of the context is switched to the target's sheet, so the caller's context
            // keeps its own sheet index.
            EvalContext sheetContext = new EvalContext(context);
            if (sheetContext.SheetIndex != sheetIndex)
            {
                sheetContext.SetSheet(context.Engine.Sheets[sheetIndex]);
            }
            cell.Calculate(sheetContext);
            // After the calculation, the calling formula cell is registered with the engine only
            // when no recalculation is in progress, the target's state is 4, and the caller is
            // itself a formula cell.
            if (!context.Engine.IsRecalculating && cell.GetState() == 4 && context.Kind == Context2.FormulaCell)
            {
                context.Engine.RegisterCell(context.SheetIndex, (FormulaCell2)context.Target);
            }
        }
        return cell.GetResultCell();
    }

    public override Cell2 GetTargetFor(EvalContext context)
    {
        return PrepareTarget(context);
    }

    public override bool IsVolatile()
    {
        return false;
    }

    public override bool IsReference()
    {
        return true;
    }

    public override Cell2 ResolveArray(int[] dimensions, EvalContext context, bool expand)
    {
        // A single cell always reports a 1-by-1 shape, written into the caller's dimensions array.
        dimensions[0] = 1;
        dimensions[1] = 1;
        return PrepareTarget(context);
    }

    public override ICursor CreateReference(EvalContext context, CellFlags flags)
    {
        return new ScalarTensorWrapper(PrepareTarget(context));
    }

    public override bool CheckFlag(EvalContext context, bool flag)
    {
        return cell.Calculate(context, sheetIndex);
    }

    public override void AppendTo(StringBuilder builder, FormatOptions2 options)
    {
        // With format options the text is the sheet's name, '!', then the cell name. Without
        // options the raw sheet index is placed between two pooled strings before the cell name.
        if (options != null)
        {
            builder.Append(options.Sheets[sheetIndex].GetName());
            builder.Append('!');
            DateConverter3.AppendCellName(builder, cell.Row, (int)cell.Column);
            return;
        }
        builder.Append(StringPool.Lookup(-187802502));
        builder.Append(StringConverter.IntToText(sheetIndex));
        builder.Append(StringPool.Lookup(-187802551));
        DateConverter3.AppendCellName(builder, cell.Row, (int)cell.Column);
    }

    private sealed class FlaggedCell : CellReference
    {
        private readonly CellFlags flags;

        internal FlaggedCell(int sheetIndex, FormulaCell2 cell, CellFlags flags) : base(sheetIndex, cell)
        {
            this.flags = flags;
        }
    }
}
