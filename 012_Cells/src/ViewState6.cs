/*
 * Table-kind node holding a section, settings, a label style, column and item lists, and several
 * string fields. `Initialize` runs once, guarded by `acmd`. It initializes `Section`, and when the
 * section supplies `aujt` it builds a companion `ViewState6` in `options.auju` whose items are
 * refilled with copies of this node's items. `Link` copies from another Table node: nested objects
 * are created when missing and then linked, and `Items` is replaced with copies.
 */
using System.Collections;

internal sealed class ViewState6 : ObjectNode
{
    internal Section4 Section;

    internal NamedOptions Settings;

    internal LabelStyle3 LabelStyle;

    internal ArrayList Columns = new ArrayList();

    internal ArrayList Items = new ArrayList();

    internal string Content = string.Empty;

    internal string Name = "";
    internal string Html = "";
    internal string HtmlWithHeader = "";

    internal string Xml = "";
    internal string Header = "";

    internal ViewState6() : base(ComponentKind.Table)
    {

    }

    internal ViewState6(ComponentParent sheet) : base(ComponentKind.Table, sheet)
    {

    }

    internal override void Initialize()
    {
        // `acmd` is set only at the end, so a second call returns at once.
        if (this.acmd)
        {
            return;
        }
        Section4 condition = null;
        if (this.Section != null)
        {
            this.Section.Initialize();
            condition = this.Section.options.aujt;
        }
        // A companion is created only when none exists yet; an existing one is kept, though its
        // items are still refreshed below.
        if (condition != null && this.options.auju == null)
        {
            this.options.auju = new ViewState6();
            this.options.auju.Section = new Section4();
            this.options.auju.Section.Link(condition);
        }

        if (this.options.auju != null)
        {
            // Cleared first, so repeated refreshes do not duplicate items.
            this.options.auju.Items.Clear();
            for (int i = 0; i < this.Items.Count; i++)
            {
                TextStyleState item = new TextStyleState();
                item.Link((TextStyleState)this.Items[i]);
                this.options.auju.Items.Add(item);
            }
        }

        this.acmd = true;
    }

    internal override void Link(ObjectNode node)
    {
        //Check the input ods object.
        if (node == null || node.acme != ComponentKind.Table)
        {
            return;
        }
        ViewState6 source = (ViewState6)node;

        //Copy the values.
        if (source.Section != null)
        {
            if (this.Section == null)
            {
                this.Section = new Section4();
            }
            this.Section.Link(source.Section);
        }
        // When the source has no settings, this node keeps its own rather than clearing them, and
        // the same holds for `LabelStyle`.
        if (source.Settings != null)
        {
            if (this.Settings == null)
            {
                this.Settings = new NamedOptions();
            }
            this.Settings.Link(source.Settings);
        }
        if (source.LabelStyle != null)
        {
            if (this.LabelStyle == null)
            {
                this.LabelStyle = new LabelStyle3();
            }
            this.LabelStyle.Link(source.LabelStyle);
        }
        // `Items` is replaced with linked copies. `Columns` and the string fields are not copied.
        this.Items.Clear();
        for (int i = 0; i < source.Items.Count; i++)
        {
            TextStyleState item = new TextStyleState();
            item.Link((TextStyleState)source.Items[i]);
            this.Items.Add(item);
        }
    }
}
