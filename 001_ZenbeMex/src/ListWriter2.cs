/// <summary>
/// Writes two lists through the emitter from GetRtfWriter: the color-table entries and the values
/// of an IntCounter taken from the document. Each list is framed by cbsl calls and closed with
/// cbss, and each is skipped entirely when there is nothing to write.
/// </summary>
internal static class ListWriter2
{
    internal static void WriteItemList(RtfDocumentWriter4 xmlSaver)
    {
        RtfColorTable variables = xmlSaver.GetColorTable();
        Emitter xw = xmlSaver.GetRtfWriter();

        int count = variables.bojv();
        // With fewer than two entries nothing is written, so a one-entry table is skipped just
        // like an empty one.
        if (count < 2)
            return;

        xw.cbsl();
        xw.cbsl(StringTable2.Lookup(-2076639270));

        for (int i = 0; i < count; i++)
        {
            xw.cbsq();
            xw.cbso(variables[i]);
            xw.cbso();
            xw.cbsr();
        }

        xw.cbss();
        xw.cbsl();
    }

    internal static void WriteMapEntries(RtfDocumentWriter4 xmlSaver)
    {
        IntCounter arrays = xmlSaver.GetDocument().fcyf().bydn;
        Emitter xw = xmlSaver.GetRtfWriter();

        int count = arrays.Count();
        // Unlike the color list, only an empty counter is skipped here; a single value is still
        // written.
        if (0 == count)
            return;

        xw.cbsl();
        xw.cbsm(StringTable2.Lookup(-2076609876));

        for (int i = 0; i < count; i++)
            xw.cbsk(StringTable2.Lookup(-2076633596), arrays[i]);

        xw.cbss();
        xw.cbsl();
    }
}
