/*
 * Writes one formula cell's summary entry through a MarkupWriter as a fixed sequence of calls. The
 * calls emit the entry's pooled name and a text built around context.bbck.nvq(), then key-value
 * pairs for the cell's date from auqm and auqn, the index as text and one constant flag, then the
 * closing calls.
 */
using System.Diagnostics;

internal sealed class SummaryWriter2 : WriterBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FormulaCell2 cell;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private BuildContext context;

    internal SummaryWriter2(int index, FormulaCell2 cell, BuildContext context)
    {
        this.index = index;
        this.cell = cell;
        this.context = context;
    }

    internal override void WriteOutput(MarkupWriter writer)
    {
        writer.thi();
        writer.thl(StringPool.Lookup(-187917841) + context.bbck.nvq() + StringPool.Lookup(-187697730));
        writer.thj(StringPool.Lookup(-187942291));
        writer.thh(StringPool.Lookup(-187705481), DateConverter3.bbyy(cell.auqm, cell.auqn));
        writer.thh(StringPool.Lookup(-187799910), ColorCodec.ToIntText(index));
        writer.thh(StringPool.Lookup(-187705489), StringPool.Lookup(-187720485));
        // This extra pair is written only when cell.auqt() is true.
        if (cell.auqt())
            writer.thh(StringPool.Lookup(-187829861), StringPool.Lookup(-187720485));
        writer.thh();
        writer.thl(StringPool.Lookup(-187917882));
        writer.thj();
    }
}
