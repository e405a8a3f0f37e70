/*
 * Reads a named part of the document through a PathDataStream and lets a dedicated reader handle
 * each known child element. It then writes the current list's id and level value onto every style
 * whose list level is numbered. NormalizeLists drives the pass; ApplyListToStyles runs only when
 * the context's eofb().bfvf() is a ListContext2.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

internal static class ListStyleNormalizer
{
    internal static void NormalizeLists(DocumentContext9 context)
    {
        context.eoev(false);
        DocumentSource source = context.eoez().eqce(new string[] { StringTable2.Lookup(-2076285203) });
        if (source == null)
        {
            // When there is no such part, the method returns before eofc().bgcw() runs.
            return;
        }

        PathDataStream reader = new PathDataStream(source.GetBuffer());
        // The reader is registered on the context before any handler in the loop is called.
        context.eoeu(reader);
        DocumentContext9.eoes(context, StringTable2.Lookup(-2076589125));
        while (reader.bcub(StringTable2.Lookup(-2076589125)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076305107))
            {
                FontTableReader.ReadFontTable(context, null);
            }
            else if (name == StringTable2.Lookup(-2076395897))
            {
                ContentGuard.coou(context);
            }
            else if (name == StringTable2.Lookup(-2076305148))
            {
                WatermarkCleaner.RemoveWatermarkShapes(context, null);
            }
            else if (name == StringTable2.Lookup(-2076583589))
            {
                CompatibilityFixer.expx(context);
            }
            else
            {
                // Unknown elements are skipped whole, so the loop keeps advancing over sibling
                // elements.
                reader.SkipToEnd();
            }
        }

        if (context.eofb().bfvf() is ListContext2 listContext)
        {
            ApplyListToStyles(context, listContext);
        }

        context.eofc().bgcw();
    }

    private static void ApplyListToStyles(DocumentContext9 context, ListContext2 listContext)
    {
        ZenbeMex.Lists.List list = listContext.GetCurrentList();
        UniqueSet<int> updatedStyles = new UniqueSet<int>();
        foreach (Style style in context.eofb().bfvh())
        {
            int level = (int)style.finy().emlq();
            // Levels beyond the list's level count are skipped; for a three-level list, a style at
            // level 5 is left untouched.
            if (level >= list.ListLevels.Count)
            {
                continue;
            }

            ZenbeMex.Lists.ListLevel listLevel = list.ListLevels[level];
            if (listLevel.NumberStyle != ZenbeMex.NumberStyle.None)
            {
                style.finy().emks(list.ListId);
                style.finy().emkq(listLevel.fggq());
                // The finn() values of changed styles are collected; the second loop matches them
                // against fino() of the eoey() styles.
                updatedStyles.Add(style.finn());
            }
        }

        if (updatedStyles.ehtu() == 0)
        {
            return;
        }

        foreach (Style documentStyle in context.eoey().Styles)
        {
            if (updatedStyles.ehts(documentStyle.fino()))
            {
                // Matching document styles get both values reset to 0.
                documentStyle.finy().emks(0);
                documentStyle.finy().emkq(0);
            }
        }
    }
}
