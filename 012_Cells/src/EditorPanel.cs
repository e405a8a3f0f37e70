/*
 * Presents editable text bound to a DocumentSource, configured from the source's akdb object. Text
 * set through SetText takes priority. Otherwise the text is resolved from the source, and it is
 * empty whenever akep is false. The FontSpec returned by GetSelection is built on first use and
 * cached in kfc. It comes either from the font at index kfd or from the bwqt element's selection.
 * SetSelected keeps the selection region in step with the kfe flag.
 */
using System.Runtime.CompilerServices;

internal sealed class EditorPanel : ShapeTextFormat
{
    [Tracked]
    private DocumentSource source;

    internal EditorPanel(DocumentSource source) : base(source.akdb())
    {
        this.source = source;
        this.kfw().auzd(false);
        this.kfy().bntk(AccessKind.bmxb);
        if (!CheckHelper.tff(source.akdb().bwqk()))
        {
            this.SetRotation(90);
        }
        if (source.akdb().bwqt() != null)
        {
            // kfe keeps its default when there is no bwqt element.
            this.kfe = source.akdb().bwqt().IsSelected();
        }
        // kfe must be set before this call, because building the cached FontSpec checks IsSelected
        // to decide whether to attach a region. Calling it here builds the cache during
        // construction.
        this.GetSelection().tip(true);
        this.kfm(ChartKind.bmmi);
    }

    internal DocumentSource GetSource()
    {
        return this.source;
    }

    public override string GetText()
    {
        return this.ResolveText();
    }

    public override void SetText(string value)
    {
        this.ApplyText(value);
    }

    internal override string ResolveText()
    {
        if(this.source.akep())
        {
            // An explicit text wins, and the null check means an empty string still counts as set.
            // Only null falls through to the value derived from akek.
            return (null != this.text) ? this.text : kft().bwqf().opi().GetSettings().bsns().aueh().tcy(this.source.akek());
        }
        return string.Empty;
    }

    internal override void ApplyText(string value)
    {
        this.text = value;
    }

    public override FontSpec GetSelection()
    {
        // The cache is built once. Later changes to kfd, kfe or the bwqt element do not rebuild
        // it. SetSelected edits its region directly instead.
        if (this.kfc == null)
        {
            this.kfc = new FormattedItem(kft().bwqe(), kft());
            FontSpec font = null;
            // A kfd of -1 selects the other branch, which copies from the bwqt element's selection
            // when one exists.
            if (this.kfd != -1)
            {
                font = kft().bwqe().bcxb().bgfc(this.kfd);
                this.kfc.CopyFrom(font, null);
                this.kfc.tjk(true);
                ChartRegion region = kft().bwpa(this.kfd);
                if (region != null)
                {
                    // A new ChartRegion is filled from the found one, so the cached FontSpec does
                    // not share that region object.
                    ChartRegion copy = new ChartRegion(region.bdod, 0, false);
                    copy.bdoe(region);
                    this.kfc.tig(copy);
                }
            }
            else
            {
                if (this.source.akdb().bwqt() != null)
                {
                    this.kfc.CopyFrom(this.source.akdb().bwqt().GetSelection(), null);
                    this.kfc.tjr();
                }
                if (this.IsSelected())
                {
                    this.kfc.tig(new ChartRegion(kft(), 10, true));
                }
            }
        }
        return this.kfc;
    }

    public override bool IsSelected()
    {
        return this.kfe;
    }

    /// <summary>
    /// Nothing happens when the value is unchanged. Selecting adds a region sized from tiz only if
    /// the cache already exists. Deselecting goes through GetSelection, which may build the cache
    /// before clearing its region.
    /// </summary>
    public override void SetSelected(bool value)
    {
        if (this.kfe != value)
        {
            if (value)
            {
                if (this.kfc != null)
                {
                    ChartRegion region = new ChartRegion(kft(), this.kfc.tiz(), true);
                    this.kfc.tig(region);
                }
            }
            else
            {
                this.GetSelection().tig(null);
            }
            this.kfe = value;
        }
    }

    /// <summary>
    /// Always returns true when avai is true. Otherwise the panel is read-only unless the access
    /// kind is still bmxb, the value the constructor sets.
    /// </summary>
    internal bool IsReadOnly()
    {
        if (!this.kfw().avai())
        {
            return this.kfy().bntt() != AccessKind.bmxb;
        }
        return true;
    }
}
