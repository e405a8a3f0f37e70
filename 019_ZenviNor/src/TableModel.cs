/*
 * Gathers five child collections, a stream, and title, description and hint strings, and walks
 * them with two kinds of visitor. Add15 stops early if the visitor declines the model, its title
 * or its hint; otherwise it passes the visitor to every collection in turn and adds a PageItem
 * when the CAD items are empty. Add14 registers the model with the visitor and then visits each
 * collection only when that collection's state allows it.
 */
using System;
using System.Linq;
using System.IO;

sealed class TableModel : IEditableStream, ITitledItem, IHintHolder
{
    private readonly dpz cadItems;
    private readonly IItemCollection items;
    private readonly IItemList itemList;
    private readonly ITextRunCollection textRuns;
    private readonly IErpCollection erpItems;
    private Stream stream;
    private string title;
    private string description;
    private string hint;

    /// <summary>
    /// Only the text-run collection receives the stream store; the other four collections start
    /// with no arguments.
    /// </summary>
    internal TableModel(IStreamStore _graphicsPath)
    {
        this.cadItems = new CadItemCollection();
        this.items = new ShapeList();
        this.itemList = new MtkCollection();
        this.textRuns = new EntityCollection3(_graphicsPath);
        this.erpItems = new ElementList2();
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public bool CanWrite()
    {
        // With no CAD items writing is always allowed; otherwise it depends on whether any text
        // runs exist.
        if (this.cadItems.IsEmpty())
            return true;

        return this.textRuns.HasRuns();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public Stream GetStream()
    {
        return this.stream;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetStream(Stream value)
    {
        this.stream = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetTitle()
    {
        return this.title;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetTitle3(string value)
    {
        this.title = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        return this.description;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetDescription(string value)
    {
        this.description = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string GetHint()
    {
        return this.hint;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetHint(string value)
    {
        this.hint = value;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public dpz GetHeader()
    {
        return this.cadItems;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IItemCollection GetFooter()
    {
        return this.items;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IItemList __nace2852bfad73dfa220b46cb()
    {
        return this.itemList;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public string[] GetNames()
    {
        if (this.cadItems == null)
            return null;

        return this.cadItems.GetDistinctNames();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public IDrawingSurface2[] GetSegments()
    {
        return this.textRuns.ToRunArray();
    }

    public void Add15(IEntityVisitor2 visitor)
    {
        // Each of these three checks ends the walk when the visitor returns false, so no
        // collection is visited for a declined model.
        if (!visitor.ReadChildren(this))
            return;

        if (!((IVisitor2)visitor).Visit((ITitledItem)this))
            return;

        if (((IVisitor2)visitor).Visit((IHintHolder)this) == false)
            return;

        cadItems.Accept(visitor);

        // The PageItem is added after cadItems.Accept has run, so it is not part of that call.
        if (cadItems.IsEmpty())
            cadItems.Add((IMixedVisitor)new PageItem());

        itemList.AcceptVisitor((IVisitor2)visitor);
        items.AddItem(visitor);

        textRuns.AddRun(visitor);
        // ERP items are visited only when AddRun has left no text runs.
        if (textRuns.HasRuns() == false)
            erpItems.Add17(visitor);
    }

    public void AddSegment(IDrawingSurface2 item)
    {
        // When the collection is empty, the result of GetLastRun is added first so that index 0
        // exists. The item then always goes into the first run, never the last.
        if (textRuns.Count <= 0)
            textRuns.Add(textRuns.GetLastRun());

        textRuns[0].Add(item);
    }

    public void Add14(IVisitor5 visitor)
    {
        // Return values are not checked here. CAD items and the item list are visited only when
        // non-empty, while items, text runs and ERP items are visited only when empty or not
        // read-only.
        visitor.Add(this);
        ((IEntityVisitor3)visitor).Visit14(this);
        ((IEntityVisitor3)visitor).Visit10(this);

        if (cadItems.IsEmpty() == false)
            cadItems.Accept(visitor);

        if (items.HasItems() == false)
            items.AddItem(visitor);

        if (itemList.IsEmpty() == false)
            itemList.VisitEach((IEntityVisitor3)visitor);

        if (textRuns.HasRuns() == false)
            textRuns.AddRun(visitor);

        if (erpItems.IsReadOnly5() == false)
            erpItems.Add16(visitor);
    }
}
