/// <summary>
/// Reads list-level and page-layout settings from a Mua reader, where each method loops while
/// reader.d reports another child of a given element, reads the child's name with z, and then
/// either stores a value or skips the child with Lua1RIg. ReadLevels starts at depth 0,
/// ReadLevelList creates one kka per matching child and hands it to ReadLevel, and ReadLevel fills
/// that level and may recurse into ReadLevelList for a nested list.
/// </summary>
internal static class SettingsReader
{
    internal static void ReadValues(Mua reader, Mbb settings)
    {
        while (reader.d(iEb.i(-613302060)))
        {
            string name = reader.z();
            if (name == iEb.i(-612427568))
            {
                string text = reader.t();
                // Text failing VO.d is ignored; the first name replaces settings.Da each time,
                // while the second appends to settings.Ea.
                if (VO.d(text))
                {
                    settings.Da = Nua.k(text);
                }
            }
            else if (name == iEb.i(-613305546))
            {
                string text = reader.t();
                if (VO.d(text))
                {
                    settings.Ea.c(Nua.k(text));
                }
            }
        }
    }

    internal static void ReadLevels(BEa context)
    {
        SettingsReader.ReadLevelList(context, 0);
    }

    internal static void ReadMultiplePages(BEa context, Mbb settings)
    {
        Mua reader = context.AEa1RIb();
        string name = reader.z();
        ZenbeMex.Settings.MultiplePagesType type;
        // Any unrecognised name is skipped and settings.w stays unchanged; a recognised type is
        // stored only when reader.r() is true.
        if (name == iEb.i(-613300511))
        {
            type = ZenbeMex.Settings.MultiplePagesType.BookFoldPrinting;
        }
        else if (name == iEb.i(-613300645))
        {
            type = ZenbeMex.Settings.MultiplePagesType.BookFoldPrintingReverse;
        }
        else if (name == iEb.i(-613300855))
        {
            type = ZenbeMex.Settings.MultiplePagesType.MirrorMargins;
        }
        else if (name == iEb.i(-613300739))
        {
            type = ZenbeMex.Settings.MultiplePagesType.TwoPagesPerSheet;
        }
        else
        {
            reader.Lua1RIg();
            return;
        }
        if (reader.r())
        {
            settings.w = type;
        }
    }

    private static void ReadLevelList(BEa context, int depth)
    {
        Mua reader = context.AEa1RIb();
        // When context.jb().x() holds, reader.k() is called instead and no levels are read.
        if (context.jb().x())
        {
            reader.k();
            return;
        }
        // The current element's name ends the loop, so the same code serves top-level and nested
        // lists.
        string text = reader.z();
        while (reader.d(text))
        {
            if (reader.z() == iEb.i(-612903187))
            {
                kka level = new kka(reader.j(iEb.i(-612939285), -1));
                level.h(depth);
                SettingsReader.ReadLevel(context, level);
                // q is called only after ReadLevel has filled the level, and because nested lists
                // add their levels inside ReadLevel, child levels reach the collection before
                // their parent.
                level.q();
                context.AEa1RIa().U().b(level);
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }

    private static void ReadSpacing(BEa context, kka level)
    {
        Mua reader = context.AEa1RIb();
        while (reader.d(iEb.i(-612427583)))
        {
            string text = reader.z();
            // Each of the four recognised names stores reader.D() on level.m() under its own
            // integer key.
            if (text == iEb.i(-612903643))
            {
                ((qY)level.m()).h(1350, reader.D());
            }
            else if (text == iEb.i(-613115768))
            {
                ((qY)level.m()).h(1370, reader.D());
            }
            else if (text == iEb.i(-612903640))
            {
                ((qY)level.m()).h(1360, reader.D());
            }
            else if (text == iEb.i(-613115748))
            {
                ((qY)level.m()).h(1380, reader.D());
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }

    private static void ReadLevel(BEa context, kka level)
    {
        Mua reader = context.AEa1RIb();
        // The converter is used by reader.H for the four properties stored under keys 1592 to
        // 1595.
        Rva converter = context.kb();
        while (reader.d(iEb.i(-612903187)))
        {
            string text = reader.z();
            if (text == iEb.i(-612427716))
            {
                level.n(mka.Numbered);
            }
            else if (text == iEb.i(-612427729))
            {
                level.n(mka.Bulleted);
            }
            else if (text == iEb.i(-612427765))
            {
                // The nested list takes level.j() as its depth.
                SettingsReader.ReadLevelList(context, level.j());
            }
            else if (text == iEb.i(-612427583))
            {
                SettingsReader.ReadSpacing(context, level);
            }
            else if (text == iEb.i(-612427747))
            {
                ((qY)level.m()).h(1592, reader.H(converter));
            }
            else if (text == iEb.i(-612427674))
            {
                ((qY)level.m()).h(1593, reader.H(converter));
            }
            else if (text == iEb.i(-612427669))
            {
                ((qY)level.m()).h(1594, reader.H(converter));
            }
            else if (text == iEb.i(-612427653))
            {
                ((qY)level.m()).h(1595, reader.H(converter));
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }
}
