/// <summary>
/// Writes a document's list numbering through the DocumentWriter held by the WriteContext.
/// WriteLists returns early when there are no definitions and no lists. Otherwise it opens a lists
/// element and writes, in this order, picture bullets, list definitions with their levels, list
/// overrides that refer back to definitions by position, and a stored count, then closes the
/// element. WriteLevel is shared by definitions and by override levels that carry a full level.
/// Each named brdo call is matched by a later unnamed brdo or a brdp call, so any added write must
/// keep that pairing.
/// </summary>
internal static class ListExporter
{
    internal static void WriteLists(WriteContext context)
    {
        ZenbeMex.DocumentBase doc = context.blue();

        // Both counts must be zero to skip; a document that has lists but no definitions still
        // gets an element.
        if (doc.Lists.fgkj() == 0 && doc.Lists.Count == 0)
            return;

        // The tag opened here stays open across all section writers and is closed by brdm,
        // followed by fazj.
        DocumentWriter listsTag = context.fazh(StringTable.cgza(1247635071), StringTable.cgza(1247635043), context.fbac().crcs());
        context.fazh(listsTag);

        listsTag.WriteSection(StringTable.cgza(1247634960));

        WritePictureBullets(doc, context);

        WriteListDefinitions(doc, context);

        WriteListOverrides(doc, context);

        WriteDefinitionCount(doc, context);

        listsTag.brdm();
        context.fazj();
    }

    private static void WriteDefinitionCount(ZenbeMex.DocumentBase doc, WriteContext context)
    {
        object obj = doc.Lists.fgkm();

        if (obj != null)
            context.fazw().eycm(StringTable.cgza(1247634950), (int)obj);
    }

    private static void WritePictureBullets(ZenbeMex.DocumentBase doc, WriteContext context)
    {
        DocumentWriter writer = context.fazw();

        // Pictures are numbered by their position, 0 through fgkl() - 1.
        for (int count = 0; count < doc.Lists.fgkl(); count++)
        {
            ZenbeMex.Drawing.Shape shape = doc.Lists.fgkp(count);

            writer.brdo(StringTable.cgza(1247634924));
            writer.eyco(StringTable.cgza(1247634903), count);

            // fazj(shape) and fazk(shape) run under the same fewu() test, so they always come as a
            // pair around the shape's output.
            if (shape.fewu() != null)
                context.fazj(shape);

            // VML shapes go through ShapeWriter3 inside an extra element; other markup is written
            // by the two bqv calls.
            if (shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml)
            {
                writer.brdo(StringTable.cgza(1247639334));
                ShapeWriter3.WriteShape(shape, writer, context);
                writer.brdo();
                writer.brdo();
            }
            else
            {
                bqv.akyn(shape, context);
                bqv.akyo(shape, context);
            }

            if (shape.fewu() != null)
                context.fazk(shape);

            writer.brdo();
        }
    }

    private static void WriteListDefinitions(ZenbeMex.DocumentBase doc, WriteContext context)
    {
        ListDefinition list;
        DocumentWriter writer = context.fazw();

        ZenbeMex.Document document = doc as ZenbeMex.Document;
        // The trailing-character flag is written only for a Document whose fdcp() is non-null and
        // whose mode is Wordml2007 or later; other DocumentBase types never get it.
        bool isTrailingCharSupported = document != null && document.fdcp() != null
            && document.fdcp().ceto() >= ExportMode3.Wordml2007;

        for (int count = 0; count < doc.Lists.fgkj(); count++)
        {
            list = doc.Lists.fgkk(count);

            writer.brdo(StringTable.cgza(1247634872));
            // A definition's number is its loop position, and the overrides write that same
            // position from fgkm as listdefIndex.
            writer.eyco(StringTable.cgza(1247634860), count);

            if (isTrailingCharSupported)
                writer.WriteFlag(StringTable.cgza(1247634838), list.euxd());

            writer.eycm(StringTable.cgza(1247634793), ContentFormatter.bphk(list.euwy()));
            writer.eycm(StringTable.cgza(1247634788), cau.aobh(list.euxa()));
            writer.eycm(StringTable.cgza(1247634765), ContentFormatter.bphk(list.euxb()));
            writer.eycm(StringTable.cgza(1247640607), list.euxc());

            // Both branches take the value from euxh() through context.blue. When euxg() is true,
            // that value replaces the level elements, so no levels are written.
            if (list.euxf())
                writer.eycm(StringTable.cgza(1247634744), context.blue(list.euxh()));

            if (list.euxg())
                writer.eycm(StringTable.cgza(1247634734), context.blue(list.euxh()));
            else
            {
                for (int i = 0; i < list.euxe().Count; i++)
                    WriteLevel(list.euxe()[i], context);
            }

            writer.brdo();
        }
    }

    private static void WriteListOverrides(ZenbeMex.DocumentBase doc, WriteContext context)
    {
        DocumentWriter writer = context.fazw();

        foreach (ZenbeMex.Lists.List list in doc.Lists)
        {
            // A list whose definition lookup returns a negative index gets no override element at
            // all.
            int listdefIndex = doc.Lists.fgkm(list.fgjr());
            if (listdefIndex >= 0)
            {
                writer.brdo(StringTable.cgza(1247634705));
                writer.eyco(StringTable.cgza(1247634701), list.ListId);

                // fgjv() is written only when it is non-zero and the target is Word2010 or later.
                if (list.fgjv() != 0 && context.fbag() >= ExportMode3.Word2010)
                    writer.eyco(StringTable.cgza(1247640424), list.fgjv());

                writer.eycm(StringTable.cgza(1247634860), listdefIndex);

                foreach (Item level in list.fgjs())
                {
                    writer.brdo(StringTable.cgza(1247634687));
                    writer.eyco(StringTable.cgza(1247634659), level.citq().fgnm());

                    if (level.citk)
                        writer.eycm(StringTable.cgza(1247634654), level.citj, 0);

                    // Only levels flagged with citl carry a full level; others write just the
                    // level number and, when citk is set, citj.
                    if (level.citl)
                        WriteLevel(level.citq(), context);

                    writer.brdo();
                }

                writer.brdo();
            }
        }
    }

    private static void WriteLevel(ZenbeMex.Lists.ListLevel level, WriteContext context)
    {
        DocumentWriter writer = context.fazw();

        writer.brdo(StringTable.cgza(1247634624));
        writer.eyco(StringTable.cgza(1247634659), level.fgnm());
        writer.eycp(StringTable.cgza(1247634620), level.fgmk ? StringTable.cgza(1247029289) : string.Empty);

        if (level.fgmm)
            writer.eycm(StringTable.cgza(1247634594), level.StartAt);

        WriteNumberStyle(level, context);

        // RestartAfterLevel is zero-based but written plus one, so 0 is written as 1.
        if (level.fgnr())
            writer.eycm(StringTable.cgza(1247634588), level.RestartAfterLevel + 1);

        if (level.fgnk() != 12287)
            writer.eycm(StringTable.cgza(1247634561), context.blue(level.fgnk()));

        writer.eyco(StringTable.cgza(1247634546), level.IsLegal);

        // Tab is never written; any other trailing character is converted by cau.aobh.
        if (level.TrailingCharacter != ZenbeMex.Lists.ListTrailingCharacter.Tab)
            writer.eycm(StringTable.cgza(1247634540), cau.aobh(level.TrailingCharacter));

        // The format text is written when NumberFormat passes dwlf or when fgml is set, so fgml
        // can force out a format that fails that check.
        if (StringHelper.dwlf(level.NumberFormat) || level.fgml)
        {
            writer.brdo(StringTable.cgza(1247634527));
            writer.brdp(StringTable.cgza(1247635672), ContentFormatter.bphj(level.NumberFormat));
            writer.brdo();
        }

        if (level.fgnq())
            writer.eycm(StringTable.cgza(1247634511), level.fgnl());

        if (level.fgns())
        {
            writer.eycm(StringTable.cgza(1247634480), new object[] { StringTable.cgza(1247634480), level.fgns(), StringTable.cgza(1247634465), level.fgnn(), StringTable.cgza(1247634453), level.fgny() });
        }

        // The conversion flag is true only when the export mode is Doc.
        writer.eycm(StringTable.cgza(1247632376), cau.aobh(level.Alignment, context.bluh() == ExportMode3.Doc));

        ValueWriter.WriteContainer(level.fgnv(), context);

        FormatWriter.esmr(level.fgnw(), level.fgnw(), context);

        writer.brdo();
    }

    private static void WriteNumberStyle(ZenbeMex.Lists.ListLevel level, WriteContext context)
    {
        DocumentWriter writer = context.fazw();

        // A custom style is written as two branches: the first holds the custom style name and
        // fgnp() when it passes dwlf, and the second holds the Arabic style. Any other style is
        // written as one value.
        if (level.NumberStyle == ZenbeMex.NumberStyle.Custom)
        {
            writer.brdo(StringTable.cgza(1247594015));
            writer.brdo(StringTable.cgza(1247593974));
            writer.eycp(StringTable.cgza(1247593958), StringTable.cgza(1247252396));
            writer.eycm(StringTable.cgza(1247632362), new object[] { StringTable.cgza(1247635672), EnumTextMaps.FormatNumberStyle(level.NumberStyle), StringTable.cgza(1247635901), StringHelper.dwlf(level.fgnp()) ? level.fgnp() : null });
            writer.brdp(StringTable.cgza(1247593974));
            writer.brdo(StringTable.cgza(1247593905));
            writer.eycm(StringTable.cgza(1247632362), EnumTextMaps.FormatNumberStyle(ZenbeMex.NumberStyle.Arabic));
            writer.brdp(StringTable.cgza(1247593905));
            writer.brdp(StringTable.cgza(1247594015));
        }
        else
        {
            writer.eycm(StringTable.cgza(1247632362), EnumTextMaps.FormatNumberStyle(level.NumberStyle));
        }
    }
}
