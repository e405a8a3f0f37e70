/// <summary>
/// Writes two optional groups through the RtfFormatter taken from the RtfFontTableWriter: one from
/// the shape writer's entries and one from the document's collected names. Each group is skipped
/// when it has too few entries.
/// </summary>
internal static class ListWriter
{
    internal static void WriteListLevels(RtfFontTableWriter d)
    {
        ShapeWriter sourceSources = d.GetShapeWriter();
        RtfFormatter jsonWriter = d.GetFormatter();
        // Fewer than two entries writes nothing, so a single entry gets no group.
        if (sourceSources.avvo() < 2)
        {
            return;
        }
        jsonWriter.bjzb();
        jsonWriter.bjzb(StringTable.cgza(1247401488));
        int num = 0;
        while (num < sourceSources.avvo())
        {
            // Each entry is wrapped in its own bjzg and bjzh pair inside the outer group.
            jsonWriter.bjzg();
            jsonWriter.bjze(sourceSources[num]);
            jsonWriter.bjze();
            jsonWriter.bjzh();
            num += 1;
        }
        jsonWriter.bjzi();
        jsonWriter.bjzb();
    }

    internal static void WriteNameList(RtfFontTableWriter d)
    {
        ReferenceCollector systemFonts = d.GetDocument().fdfb().cwkw;
        RtfFormatter jsonWriter = d.GetFormatter();
        if (systemFonts.cgkm() == 0)
        {
            return;
        }
        jsonWriter.bjzb();
        jsonWriter.bjzc(StringTable.cgza(1247299866));
        int num = 0;
        while (num < systemFonts.cgkm())
        {
            jsonWriter.bjza(StringTable.cgza(1247292850), systemFonts[num]);
            num += 1;
        }
        jsonWriter.bjzi();
        jsonWriter.bjzb();
    }
}
