/// <summary>
/// Writes a mail-merge settings block through the export context's writer, with derived classes
/// supplying how data and header sources are written, both as strings and from an Odso object.
/// WriteMailMerge stores the settings and context in fields that WriteOdso and WriteFieldMapData
/// read, so those helpers only work after it has run. The Odso block, with one entry per field map,
/// is written only when Odso is non-null.
/// </summary>
internal abstract class MailMergeWriterBase
{
    private ZenbeMex.Settings.MailMergeSettings mailMergeSettings;

    private ExportContext2 exportContext;

    protected abstract void WriteDataSource(string value);
    protected abstract void WriteHeaderSource(string value);
    protected abstract void WriteOdsoDataSource(string value);
    protected abstract void WriteDataSource(ZenbeMex.Settings.Odso value);
    protected abstract void WriteHeaderSource(ZenbeMex.Settings.Odso value);

    protected MailMergeWriterBase()
    {
    }

    protected void WriteMailMerge(ZenbeMex.Settings.MailMergeSettings settings, ExportContext2 context)
    {
        // When fipa() returns true nothing is written and the fields are not updated, so they keep
        // any values from an earlier call.
        if (settings.fipa())
            return;

        // These fields must be set before WriteOdso is called, because it reads them instead of
        // taking parameters.
        mailMergeSettings = settings;
        exportContext = context;

        ElementWriter4 writer = exportContext.bluf();

        writer.brdo(StringTable.cgza(1247776650));

        writer.eyco(StringTable.cgza(1247776632), EnumValueConverter.ejgu(mailMergeSettings.MainDocumentType, context.blug()));
        writer.eyco(StringTable.cgza(1247776615), mailMergeSettings.LinkToQuery);
        writer.eyco(StringTable.cgza(1247776587), EnumValueConverter.ejgu(mailMergeSettings.DataType, context.blug()));
        writer.eycn(StringTable.cgza(1247776570), mailMergeSettings.ConnectString);
        writer.eycm(StringTable.cgza(1247776556), mailMergeSettings.Query);
        // The abstract string hooks run at this point, so whatever they write falls between the
        // query and the blank-lines flag.
        WriteDataSource(mailMergeSettings.DataSource);
        WriteHeaderSource(mailMergeSettings.HeaderSource);
        writer.eyco(StringTable.cgza(1247776542), mailMergeSettings.DoNotSupressBlankLines);
        writer.eycm(StringTable.cgza(1247776510), EnumValueConverter.ejgu(mailMergeSettings.Destination, context.blug()));
        writer.eycm(StringTable.cgza(1247776482), mailMergeSettings.AddressFieldName);
        writer.eycm(StringTable.cgza(1247776457), mailMergeSettings.MailSubject);
        writer.eyco(StringTable.cgza(1247776445), mailMergeSettings.MailAsAttachment);
        writer.eyco(StringTable.cgza(1247776420), mailMergeSettings.ViewMergedData);
        writer.eycm(StringTable.cgza(1247776397), mailMergeSettings.ActiveRecord, 0);
        writer.eycm(StringTable.cgza(1247776368), (int)mailMergeSettings.CheckErrors, 2);

        // The Odso block is written before the closing call below, which places it inside the
        // mail-merge block.
        if (mailMergeSettings.Odso != null)
            WriteOdso();

        writer.brdo();
    }

    private void WriteOdso()
    {
        ElementWriter4 writer = exportContext.bluf();

        writer.brdo(StringTable.cgza(1247776356));

        ZenbeMex.Settings.Odso odso = mailMergeSettings.Odso;

        writer.eycm(StringTable.cgza(1247776343), odso.UdlConnectString);
        writer.eycm(StringTable.cgza(1247776323), odso.TableName);
        WriteOdsoDataSource(odso.DataSource);

        int columnDelimiter = odso.ColumnDelimiter;
        writer.eycm(StringTable.cgza(1247776317), columnDelimiter, 0);

        // The Odso overloads are split around the field maps: the header source is written before
        // them and the data source after them.
        WriteHeaderSource(odso);

        // An empty FieldMapDatas writes no entries.
        foreach (ZenbeMex.Settings.OdsoFieldMapData fieldMapData in odso.FieldMapDatas)
            WriteFieldMapData(fieldMapData, writer);

        WriteDataSource(odso);

        writer.brdo();
    }

    private void WriteFieldMapData(ZenbeMex.Settings.OdsoFieldMapData fieldMapData, ElementWriter4 writer)
    {
        writer.brdo(StringTable.cgza(1247776300));

        writer.eycm(StringTable.cgza(1247638805), EnumValueConverter.ejgu(fieldMapData.Type, exportContext.blug()));
        writer.eycm(StringTable.cgza(1247640607), fieldMapData.Name);
        writer.eycm(StringTable.cgza(1247776279), fieldMapData.MappedName);

        // Column is written whenever blug() is false; when blug() is true, it is written only if
        // dwlf(Name) returns true.
        if (!exportContext.blug() || StringHelper.dwlf(fieldMapData.Name))
            writer.eycm(StringTable.cgza(1247634231), fieldMapData.Column);

        // The same blug() flag that drives the enum conversions also chooses which CodeFallback
        // conversion produces this string.
        string str = exportContext.blug() ? CodeFallback.exwh((int)fieldMapData.fipu()) : CodeFallback.exwi((int)fieldMapData.fipu());
        writer.eycm(StringTable.cgza(1247632800), str);

        writer.eyco(StringTable.cgza(1247776260), fieldMapData.fipt());
        writer.brdo();
    }
}
