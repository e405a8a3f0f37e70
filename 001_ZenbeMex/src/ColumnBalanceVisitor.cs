/*
 * Writes per-section output through the state's writer when a document has several sections or has
 * NoColumnBalance set. ProcessSection records the section on the state and may call cjnk. If ailn
 * holds, it either writes one brds value or starts a brdo entry with attributes.
 * ProcessDocumentEnd later ends that entry with brdp, under the same condition and table key, so
 * the two conditions must stay in step.
 */
using ZenbeMex;
using ZenbeMex.Layout;

internal sealed class ColumnBalanceVisitor
{
    [ZenbeMex.XAttr.xzi]
    private readonly Document2 state;
    private readonly Context2 context;
    private readonly bai options;

    internal ColumnBalanceVisitor(Document2 state, Context2 context, bai options)
    {
        this.state = state;
        this.context = context;
        this.options = options;
    }

    internal VisitorAction ProcessSection(Section section)
    {
        Document document = this.state.aili();
        this.state.ailc(section);
        if ((document.Sections.Count > 1) || document.fdfb().cwkz.NoColumnBalance)
        {
            if (this.state.ailm())
            {
                this.context.cjnk(section);
            }
            if (this.state.ailn())
            {
                IWriter writer = this.state.ailk();
                if (this.state.aimy())
                {
                    // Under aimy, only this value is written and no attributes follow;
                    // ProcessDocumentEnd then skips brdp as well.
                    writer.brds(StringTable.cgza(1247325604));
                    return VisitorAction.Continue;
                }
                writer.brdo(StringTable.cgza(1247338780));
                writer.eycp(StringTable.cgza(1247327066), this.options.ahcb());
                writer.eycp(StringTable.cgza(1247330850), this.options.ahcb());
                if (document.fdfb().cwiz.bltg() == ProtectionType.AllowOnlyFormFields)
                {
                    // Only for form-field protection; the section's fimt().enjm() picks which of
                    // two table entries is written.
                    writer.eycp(StringTable.cgza(1247325569), section.fimt().enjm() ? StringTable.cgza(1247031870) : StringTable.cgza(1247031850));
                }
            }
        }
        return VisitorAction.Continue;
    }

    internal VisitorAction ProcessDocumentEnd()
    {
        if (this.state.ailn() && ((this.state.aili().Sections.Count > 1) || this.state.aili().fdfb().cwkz.NoColumnBalance))
        {
            if (!this.state.aimy())
            {
                this.state.ailk().brdp(StringTable.cgza(1247338780));
            }
        }
        return VisitorAction.Continue;
    }
}
