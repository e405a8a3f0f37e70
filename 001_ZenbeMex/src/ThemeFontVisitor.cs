using System.Diagnostics;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Themes;

/// <summary>
/// Replaces characters of runs and list number formats using a character table chosen by the resolved font name.
/// </summary>
internal sealed class ThemeFontVisitor : DocumentVisitor5
{
    public ThemeFontVisitor()
    {
    }

    /// <summary>
    /// Converts the text of all runs and the number formats of all list levels of a document.
    /// </summary>
    /// <param name="doc">The document to convert. May not be <c>null</c>. </param>
    internal void ApplyThemeFonts(DocumentBase doc)
    {
        // The theme is read before any label is converted, because ConvertLabel resolves
        // theme-based font names against it.
        mTheme = doc.GetTheme();

        foreach (Run run in doc.GetChildNodes(NodeType.Run, true))
        {
            // Runs whose text fails StringHelper.IsValid are left untouched.
            if (StringHelper.IsValid(run.Text))
            {
                FontProperties font = run.GetFontProperties(FontSlot.Default);
                run.Text = ConvertLabel(run.Text, font.GetFontInfo());
            }
        }

        foreach (ListDefinition3 list in doc.Lists.GetDefinitions())
        {
            foreach (ListLevel level in list.GetLevels())
            {
                // List levels are converted with the font of the level itself, not the font of the
                // paragraph that uses the list.
                level.NumberFormat = ConvertLabel(level.NumberFormat, level.GetFontProperties().GetFontInfo());
            }
        }

        // Visiting runs last, after all text is converted, so removing font attributes cannot
        // change which table a label was mapped with.
        doc.Accept(this);
    }

    protected override void VisitFontProperties(FontProperties font)
    {
        FontInfo4 fontInfo = font.GetFontInfo();
        // Attributes are removed only when the resolved name passes ShouldKeepFontName; every
        // other font keeps them.
        if (!FontUtilities.ShouldKeepFontName(fontInfo.IsThemeBased() ? fontInfo.ResolveName(mTheme) : fontInfo.GetName()))
            return;

        font.RemoveAttribute(230);
        font.RemoveAttribute(240);
        font.RemoveAttribute(890);
    }

    /// <summary>
    /// Maps every character of a label through the character table of the resolved font.
    /// </summary>
    /// <param name="label">Text to convert.</param>
    /// <param name="fontInfo">Font of the text. May not be <c>null</c>.</param>
    /// <returns>The converted text, or the label itself when the font has no character table.</returns>
    private string ConvertLabel(string label, FontInfo4 fontInfo)
    {
        string fontName = fontInfo.IsThemeBased() ? fontInfo.ResolveName(mTheme) : fontInfo.GetName();

        CaseMode table;
        if (fontName == StringTable2.Lookup(-2076913400))
            table = CaseMode.PrimaryTable;
        else if (fontName == StringTable2.Lookup(-2076913315))
            table = CaseMode.SecondaryTable;
        else
            table = null;

        // Other fonts do not have a character table.
        if (table == null)
            return label;

        StringBuilder buff = new StringBuilder(label.Length);

        // Each UTF-16 unit is mapped on its own, so a surrogate pair is looked up as two separate
        // characters.
        foreach (char id in label)
        {
            int p = table.MapChar(id);
            // A mapped value of zero drops the character, so the result can be shorter than the
            // label.
            if (p != 0)
                UnicodeHelper2.AppendCodePoint(buff, p);
        }

        return buff.ToString();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Theme mTheme;
}
