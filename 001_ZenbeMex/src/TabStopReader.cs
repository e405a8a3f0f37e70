/*
 * Reads a versioned block holding a value table and up to two index maps, then uses them to adjust
 * both values of each cell in a RowSource. The maps turn a cell index into outer and inner table
 * keys. Without a primary map, the index itself is the outer key; without a secondary map, the
 * second delta is zero.
 */
using ZenbeMex.Drawing;

internal sealed class TabStopReader
{
    private fmj table;
    private vqd primaryMap;
    private vqd secondaryMap;

    private TabStopReader()
    {
    }

    public static TabStopReader ReadFrom(BinaryDataReader reader)
    {
        TabStopReader result = new TabStopReader();
        long start = reader.fkqg.Position;
        ushort majorVersion = reader.emrf();
        ushort minorVersion = reader.emrf();
        // Only version 1.0 is accepted; any other version returns null, with four bytes already
        // consumed.
        if ((majorVersion != 1) || (minorVersion != 0))
        {
            return null;
        }
        uint tableOffset = reader.emrd();
        uint primaryOffset = reader.emrd();
        uint secondaryOffset = reader.emrd();
        // The fourth offset is read only to step past it.
        reader.emrd();
        // Offsets are relative to the block start: start 200 with table offset 20 reads the table
        // at 220. An offset of 0 means that map is absent.
        reader.fkqg.Position = start + tableOffset;
        result.table = fmj.bjtg(reader);
        if (primaryOffset > 0)
        {
            reader.fkqg.Position = start + primaryOffset;
            result.primaryMap = vqd.epll(reader);
        }
        if (secondaryOffset > 0)
        {
            reader.fkqg.Position = start + secondaryOffset;
            result.secondaryMap = vqd.epll(reader);
        }
        return result;
    }

    public void UpdateTabStops(RowSource source, fgr header, EvalContext context)
    {
        // One result for each entry of exok() plus exol(); the loop reads exok(index) up to that
        // total.
        CellResult[] results = new CellResult[source.exok().Length + source.exol().Length];
        for (int index = 0; index < results.Length; index++)
        {
            double primaryDelta = this.GetPrimaryValue(index, context);
            double secondaryDelta = this.GetSecondaryValue(index, context);
            CellResult cell = source.exok(index);
            short first = NumberConverter.bxzy(cell.efru(), primaryDelta);
            cell = source.exok(index);
            short second = NumberConverter.bxzy(cell.efrv(), secondaryDelta);
            results[index] = new CellResult(first, second);
        }
        source.exol(results);
        // The header count is results.Length narrowed to ushort.
        header.bihk = (ushort) results.Length;
    }

    private double GetPrimaryValue(int index, EvalContext context)
    {
        ushort outer;
        ushort inner;
        if (this.primaryMap != null)
        {
            outer = this.primaryMap.eplm(index);
            inner = this.primaryMap.epll(index);
        }
        else
        {
            // Identity mapping: index 5 reads table.bjtg(5, 0); indexes above 65535 wrap in the
            // cast.
            outer = (ushort) index;
            inner = 0;
        }
        return this.table.bjtg(outer, inner, context);
    }

    private double GetSecondaryValue(int index, EvalContext context)
    {
        if (this.secondaryMap == null)
        {
            return 0.0;
        }
        ushort outer = this.secondaryMap.eplm(index);
        ushort inner = this.secondaryMap.epll(index);
        return this.table.bjtg(outer, inner, context);
    }

    internal bool HasSecondaryTable()
    {
        return (this.secondaryMap != null);
    }
}
