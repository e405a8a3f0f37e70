/*
 * Resolves style inheritance over a StyleCollection. ApplyInheritance visits every style by index,
 * and InheritStyle handles a style's base before the style itself, then merges values from a clone
 * of that base into it. processedStyles records finished styles, so each is merged at most once,
 * whether it is reached from the loop or as another style's base. Table styles also merge cell
 * formatting, layered over defaultTableFormatting, which the static constructor builds once for
 * all instances.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class StyleInheritor
{
    private readonly StyleCollection styles;

    /// <summary>
    /// A style is added here only after its merges are done.
    /// </summary>
    private readonly UniqueSet<Style> processedStyles = new UniqueSet<Style>();

    /// <summary>
    /// Used as the bottom layer of table formatting in CloneStyle, and merged into table styles
    /// that take the 12287 path in InheritStyle.
    /// </summary>
    private static readonly CellFormatting defaultTableFormatting;

    internal StyleInheritor(StyleCollection styles)
    {
        this.styles = styles;
    }

    static StyleInheritor()
    {
        defaultTableFormatting = new CellFormatting();
        // Sets the vertical alignment to Top and a fresh Border under each of eight numeric keys.
        defaultTableFormatting.bedf(3060, CellVerticalAlignment.Top);
        defaultTableFormatting.bedf(3110, new Border());
        defaultTableFormatting.bedf(3130, new Border());
        defaultTableFormatting.bedf(3120, new Border());
        defaultTableFormatting.bedf(3140, new Border());
        defaultTableFormatting.bedf(3200, new Border());
        defaultTableFormatting.bedf(3210, new Border());
        defaultTableFormatting.bedf(3150, new Border());
        defaultTableFormatting.bedf(3160, new Border());
    }

    internal void ApplyInheritance()
    {
        for (int i = 0; i < styles.Count; i++)
        {
            Style style = styles[i];
            InheritStyle(style);
        }
    }

    internal static Style CloneStyle(Style source)
    {
        // Creates a new style of the source's type and copies the values source.fiuf returns for
        // the ContentKey and MeasureUnit2 overloads.
        Style style = Style.fiuf(source.Type);
        style.fiuf(source.fiuf(default(ContentKey)));
        style.fiuf(source.fiuf(default(MeasureUnit2)));
        if (source.Type == StyleType.Table)
        {
            TableStyle tableStyle = (TableStyle)style;
            TableStyle sourceTableStyle = (TableStyle)source;
            // The new formatting is filled with the defaults first and then with the source's
            // fiyw() formatting, so the source is applied on top.
            CellFormatting formatting = new CellFormatting();
            defaultTableFormatting.eeky(formatting);
            sourceTableStyle.fiyw().eeky(formatting);
            tableStyle.fiyu(formatting);
            tableStyle.fizi(sourceTableStyle.fiyt());
        }
        return style;
    }

    private void InheritStyle(Style style)
    {
        if (IsProcessed(style))
        {
            return;
        }
        // When fiuk() equals fiuj(), nothing is merged and the style is not recorded as processed.
        int baseIndex = style.fiuk();
        if (baseIndex != style.fiuj())
        {
            // On the 12287 path only table styles change: the defaults are merged into fizl()
            // unless fiuj() is 11 and fizl().bedi() is 0.
            if (baseIndex == 12287)
            {
                if (style.Type == StyleType.Table)
                {
                    TableStyle tableStyle = (TableStyle)style;
                    if (tableStyle.fiuj() != 11 || tableStyle.fizl().bedi() != 0)
                    {
                        tableStyle.fizl().eekz(defaultTableFormatting);
                    }
                }
                processedStyles.eidy(style);
                return;
            }
            // The base is looked up with 12287 as the second argument and finished first, so the
            // values merged below already include its own ancestors.
            Style baseStyle = styles.fixn(baseIndex, 12287);
            if (!IsProcessed(baseStyle))
            {
                InheritStyle(baseStyle);
            }
            // Merging reads from a clone of the base rather than from the base style itself.
            Style baseClone = CloneStyle(baseStyle);
            DocumentFormatConverter.ResetRevisionMarks(baseClone.fiuu(), style.fiuu());
            // ResetRevisionMarks runs on the fiuu() pair before the two eekz merges, which pass 50
            // and 1000 as their extra arguments.
            style.fiuv().eekz(baseClone.fiuv(), 50);
            style.fiuu().eekz(baseClone.fiuu(), 1000);
            if (style.Type == StyleType.Table)
            {
                TableStyle tableStyle = (TableStyle)style;
                TableStyle baseTableStyle = (TableStyle)baseClone;
                tableStyle.fizl().eekz(baseTableStyle.fizl());
                tableStyle.fizh().eekz(baseTableStyle.fizh());
            }
            processedStyles.eidy(style);
        }
    }

    private bool IsProcessed(Style style)
    {
        return processedStyles.eiea(style);
    }
}
