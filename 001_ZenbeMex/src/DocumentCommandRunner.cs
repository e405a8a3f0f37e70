/// <summary>
/// Builds one PageSettings from the context's current token reader and hands it to the styles
/// through eyog, along with cziw and true. ReadOptions runs first: it records one keyed value
/// through dvuv and raises a major formatting-loss warning for another key. ReadProperties then
/// walks the entries under a fixed key. It applies the page layout, sets names resolved by
/// NameResolver3, or skips unknown keys with aauy. Both passes read the same reader, so this order
/// decides which tokens each pass sees.
/// </summary>
internal static class DocumentCommandRunner
{
    internal static void RunCommands(DocumentContext3 context)
    {
        PageSettings settings = new PageSettings();

        ReadOptions(context, settings);
        ReadProperties(context, settings);

        context.GetStyles().eyog(settings, context.cziw(), true);
    }

    private static void ReadOptions(DocumentContext3 context, PageSettings settings)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.aavb())
        {
            if (reader.aavj() == StringTable.cgza(1247144043))
                settings.dvuv(reader.aavm());
            else if (reader.aavj() == StringTable.cgza(1247341192))
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.cgza(1247341183));
        }
    }

    private static void ReadProperties(DocumentContext3 context, PageSettings settings)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.aaux(StringTable.cgza(1247751164)))
        {
            string key = reader.aavj();
            if (key == StringTable.cgza(1247343035))
                SectionImporter.ApplyPageLayout(context, settings);
            else if (key == StringTable.cgza(1247341238))
                settings.ahrd(NameResolver3.eqjo(context, key));
            else if (key == StringTable.cgza(1247341211))
                settings.ahre(NameResolver3.eqjo(context, key));
            else
                reader.aauy();
        }
    }
}
