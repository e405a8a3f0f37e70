/// <summary>
/// Rewrites text set in two specific fonts through an Alphabet map, in text runs and in list level
/// number formats, then calls document.Accept(this); VisitSymbolRun calls bedi on a run format
/// whose resolved font CharMapper.eqtx accepts. ConvertDocument must come first because it stores
/// the theme that theme-based font names are resolved against.
/// </summary>
internal sealed class SymbolFontConverter : sjv
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.Themes.Theme theme;

    public SymbolFontConverter()
    {
    }

    internal void ConvertDocument(ZenbeMex.DocumentBase document)
    {
        theme = document.fcrz();
        foreach (ZenbeMex.Run child in document.GetChildNodes(ZenbeMex.NodeType.Run, isDescendantAllowed: true))
        {
            if (TextUtilities.HasContent(child.Text))
            {
                RunFormat runFormat = child.fgfd(AttributeGroup.bdau);
                child.Text = ConvertText(child.Text, runFormat.dhdl());
            }
        }
        foreach (ListDefinition list in document.Lists.fgkn())
        {
            ZenbeMex.Lists.ListLevelCollection listLevelCollection = list.euxe();
            foreach (ZenbeMex.Lists.ListLevel level in (System.Collections.Generic.IEnumerable<ZenbeMex.Lists.ListLevel>)listLevelCollection)
            {
                level.NumberFormat = ConvertText(level.NumberFormat, level.fgnw().dhdl());
            }
        }
        document.Accept(this);
    }

    protected override void VisitSymbolRun(RunFormat format)
    {
        FlagValue fontName = format.dhdl();
        if (CharMapper.eqtx(fontName.dfbr() ? fontName.dfbo(theme) : fontName.dfbo()))
        {
            format.bedi(230);
            format.bedi(240);
            format.bedi(890);
        }
    }

    private string ConvertText(string text, FlagValue fontName)
    {
        // A theme-based font name (dfbr) is resolved against the stored theme; any font other than
        // the two looked up in StringTable returns the text unchanged.
        string name = ((!fontName.dfbr()) ? fontName.dfbo() : fontName.dfbo(theme));
        Alphabet alphabet;
        if (name == StringTable.cgza(1247146819))
        {
            alphabet = Alphabet.cvva;
        }
        else if (name == StringTable.cgza(1247146768))
        {
            alphabet = Alphabet.cvvb;
        }
        else
        {
            alphabet = null;
        }
        if (alphabet == null)
        {
            return text;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(text.Length);
        string text2 = text;
        for (int i = 0; i < text2.Length; i++)
        {
            char wch = text2[i];
            int num = alphabet.cvve(wch);
            // Characters that cvve maps to 0 are dropped and the rest are written through
            // TextEscaper.bnck, so the output length can differ from the input's.
            if (num != 0)
            {
                TextEscaper.bnck(stringBuilder, num);
            }
        }
        return stringBuilder.ToString();
    }
}
