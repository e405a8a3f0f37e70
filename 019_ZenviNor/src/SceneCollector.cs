/*
 * Holds a document's metadata strings together with an item list, a footer node and a shape list.
 * The shape list is built on the store given to the constructor. One Save overload walks the parts
 * through a visitor and a stream, stopping early when the visitor rejects the document or its
 * name. The other adds them to an element container, skipping an incomplete footer and an empty
 * item list.
 */
using System;
using System.IO;

internal sealed class SceneCollector : IEntityDocument, ITitled2, INamed2, IHintHolder, ITitledItem
{
    private IItemList items;

    private DimensionEntity footer;

    private IShapeList shapes;

    private string title2;

    private string name;

    private string hint;

    private string title;

    private string description;

    internal SceneCollector(IStreamStore store)
    {
        // All three collections are created here, so the getters never return null for a
        // constructed instance.
        this.items = new MtkCollection();
        this.footer = new XmlSettingsNode();
        this.shapes = new EntryCollection2(store);
    }

    public string GetTitle2()
    {
        return this.title2;
    }

    public void SetTitle2(string value)
    {
        this.title2 = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public string GetHint()
    {
        return this.hint;
    }

    public void SetHint(string value)
    {
        this.hint = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle3(string value)
    {
        this.title = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public bool IsLoaded()
    {
        // Returns true when the name is null or empty.
        return string.IsNullOrEmpty(GetName());
    }

    public IShapeList __n6022ef158fbea37dd0d5e8c0()
    {
        return this.shapes;
    }

    public DimensionEntity GetFooter()
    {
        return this.footer;
    }

    public IItemList __nace2852bfad73dfa220b46cb()
    {
        return this.items;
    }

    public void SetHeader(IMultiVisitor visitor)
    {
        // The first item is created on demand, so the visitor always goes to index 0.
        if (this.items.Count <= 0)
        {
            this.items.Add(this.items.CreateItem());
        }
        this.items[0].Add(visitor);
    }

    public void Save(IVisitor3 visitor, Stream stream)
    {
        // A null visitor or stream, or a false result from the document visit, ends the save
        // before anything else is visited.
        if (visitor == null || stream == null || !visitor.Visit((IEntityDocument)this, stream))
        {
            return;
        }
        // A rejected name visit also stops the save, so titles, items, footer and shapes are not
        // visited.
        if (!((IVisitor2)visitor).Visit((INamed2)this))
        {
            return;
        }
        // From here on, the visit results are not checked.
        visitor.Visit((ITitled2)this);
        ((IVisitor2)visitor).Visit((IHintHolder)this);
        ((IVisitor2)visitor).Visit((ITitledItem)this);
        items.AcceptVisitor((IVisitor2)visitor);
        footer.AttachTo(visitor);
        shapes.RebuildFrom(visitor);
    }

    public void Save(IElementContainer container)
    {
        if (container == null)
        {
            return;
        }
        container.Add((IEntityDocument)this);
        ((IEntityVisitor3)container).Visit30((INamed2)this);
        container.Add((ITitled2)this);
        ((IEntityVisitor3)container).Visit14((ITitledItem)this);
        ((IEntityVisitor3)container).Visit10((IHintHolder)this);
        // In this overload, an incomplete footer and an empty item list are skipped. The stream
        // overload visits both regardless.
        if (!footer.IsIncomplete())
        {
            footer.AttachTo(container);
        }
        if (!items.IsEmpty())
        {
            items.VisitEach((IEntityVisitor3)container);
        }
        // Shapes are always visited last, whatever state the footer and items are in.
        shapes.VisitAll(container);
    }
}
