/// <summary>
/// Three static routines each build a base format and a wider list format from a paragraph, a style
/// or a list level, call x on the list format with the base, and pass the result to the d method of
/// the r() object, but only when that r() object is non-null. For linked levels, the level routine
/// instead copies only the keys in CopiedKeys.
/// </summary>
internal static class DGa
{
    /// <summary>
    /// Keys that d copies one at a time for linked levels; any other key is skipped in that loop.
    /// </summary>
    private static readonly int[] CopiedKeys = new int[] {
            12,
            13,
            14,
            15,
            30,
            40,
            10010
        };

    internal static void b(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph.P().r() != null)
        {
            jbb baseFormat = paragraph.T(kbb.Paragraph);
            
            jbb listFormat = paragraph.T(kbb.Paragraph | kbb.ListLevel);
            
            listFormat.x(baseFormat);
            
            paragraph.P().r().d(listFormat);
        }

        if (((bwa)paragraph.K()).r() != null)
        {
            cwa paragraphFormat = null;
            cwa listFormat = null;

            dwa paragraphFlags = 0;
            // ListItemRightIndent is always in the list flags; Paragraph is added to both flag
            // sets only when the paragraph is not in a table cell.
            dwa listFlags = dwa.ListItemRightIndent;
            if (!paragraph.IsInCell)
            {
                paragraphFlags |= dwa.Paragraph;
                listFlags |= dwa.Paragraph;
            }

            paragraphFormat = paragraph.R(paragraphFlags);
            listFormat = paragraph.R(listFlags);
            cwa baseFormat = (cwa) ((bwa) paragraph.K()).r().c();

            // When K() reports key 1000 but the base format does not, h(1000, 0) is applied to the
            // base before the j() comparison below.
            if (paragraph.K().Df1RIA(1000) && !baseFormat.Df1RIA(1000))
                ((qY) baseFormat).h(1000, 0);

            if (paragraph.K().j() == baseFormat.j())
            {
                int paragraphIndent =  (int) ((qY) paragraphFormat).f(1120);
                
                int listIndent =    (int) ((qY) listFormat).f(1120);

                // savedValues is filled from listFormat before x runs and applied back with v
                // afterwards, so 1120 and 1110 keep their earlier values. With indents 720 and
                // 360, 1160 and 1170 are kept as well; equal indents leave those two to x.
                cwa savedValues  = new cwa();
                
                listFormat.p(savedValues, 1120);
                listFormat.p(savedValues, 1110);
                
                if (paragraphIndent != listIndent) { listFormat.p(savedValues, 1160); listFormat.p(savedValues, 1170); }

                listFormat.x(paragraphFormat);

                savedValues.v(listFormat);

                ((bwa) paragraph.K()).r().d(listFormat);
            }
        }
    }

    internal static void c(ZenbeMex.Style style)
    {
        if (((bwa)style.Ha()).r() != null)
        {
            cwa baseFormat = style.cb(dwa.Paragraph);
            cwa listFormat = style.cb(dwa.Paragraph | dwa.ListItemRightIndent);

            // Df1RIo is called on both formats with the same key before x: 1000 for the cwa pair
            // here, and 50 for the jbb pair below.
            baseFormat.Df1RIo(1000);
            listFormat.Df1RIo(1000);

            listFormat.x(baseFormat);
            ((bwa)style.Ha()).r().d(listFormat);
        }

        if (style.Ja().r() != null)
        {
            jbb baseFormat = style.fb(kbb.Paragraph);
            jbb listFormat = style.fb(kbb.Paragraph | kbb.ListLevel);

            baseFormat.Df1RIo(50);
            listFormat.Df1RIo(50);

            listFormat.x(baseFormat);
            style.Ja().r().d(listFormat);
        }    
    }

    internal static void d(iP level)
    {
        if (level.iP1RId().r() == null)
            return;
        kbb baseFlags = kbb.Paragraph;
        kbb listFlags = kbb.Paragraph | kbb.ListLevel;
        
        if (level.iP1RIa().K().Aa())
            baseFlags |= kbb.Linked;
        
        jbb baseFormat = level.iP1RIc(baseFlags);
        jbb listFormat  = level.iP1RIc(listFlags);
        
        // If Df1RIB(50) is true for the list format, the routine ends without writing anything.
        if (listFormat.Df1RIB(50))
            return;

        listFormat.x(baseFormat);

        if (level.iP1RIa().K().Aa())
        {
            for (int index = 0; index < level.iP1RId().Df1RIr(); index++)
            {
                int key = level.iP1RId().Df1RIG(index);

                // A key is handled only when Nc.t over all of CopiedKeys returns nonzero. A null
                // entry in listFormat leads to Df1RIo on that key instead of assigning null.
                if (Nc.t(DGa.CopiedKeys, 0, DGa.CopiedKeys.Length, key) != 0)
                {
                    if (listFormat[key] != null)
                        level.iP1RId().r().c()[key] = listFormat[key];
                    else
                        ((cwa) level.iP1RId().r().c()).Df1RIo(key);
                }
            }
        }
        else
        {
            level.iP1RId().r().d(listFormat);
        }
    }
}
