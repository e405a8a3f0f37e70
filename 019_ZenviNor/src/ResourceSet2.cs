/// <summary>
/// Groups five ItemListHolder fields, each with a different element type, behind plain get/set
/// pairs that store and return values without checks. Nothing here assigns the fields, so each
/// getter returns the field's default until its setter runs. The private object-typed accessors
/// forward to the typed pairs; their getters return the stored holder as object, and their setters
/// cast first, so passing a holder of another element type or any other object throws
/// InvalidCastException before the field changes.
/// </summary>
internal sealed class ResourceSet2 : ComponentBase2
{
    private ItemListHolder<BindingHolder> primaryList;

    private ItemListHolder<NamedResource2> secondaryList;

    private ItemListHolder<TextValueRecord> tertiaryList;

    private ItemListHolder<LabelSettings> quaternaryList;

    private ItemListHolder<ObjectLayerBinding> quinaryList;

    public ItemListHolder<BindingHolder> GetPrimaryList()
    {
        return this.primaryList;
    }

    public void SetPrimaryList(ItemListHolder<BindingHolder> value)
    {
        this.primaryList = value;
    }

    public ItemListHolder<NamedResource2> GetSecondaryList()
    {
        return this.secondaryList;
    }

    public void SetSecondaryList(ItemListHolder<NamedResource2> value)
    {
        this.secondaryList = value;
    }

    public ItemListHolder<TextValueRecord> GetTertiaryList()
    {
        return this.tertiaryList;
    }

    public void SetTertiaryList(ItemListHolder<TextValueRecord> value)
    {
        this.tertiaryList = value;
    }

    public ItemListHolder<LabelSettings> GetQuaternaryList()
    {
        return this.quaternaryList;
    }

    public void SetQuaternaryList(ItemListHolder<LabelSettings> value)
    {
        this.quaternaryList = value;
    }

    public ItemListHolder<ObjectLayerBinding> GetQuinaryList()
    {
        return this.quinaryList;
    }

    public void SetQuinaryList(ItemListHolder<ObjectLayerBinding> value)
    {
        this.quinaryList = value;
    }

    private object GetPrimaryListObject()
    {
        return this.GetPrimaryList();
    }

    private void SetPrimaryListObject(object value)
    {
        this.SetPrimaryList((ItemListHolder<BindingHolder>)value);
    }

    private object GetSecondaryListObject()
    {
        return this.GetSecondaryList();
    }

    private void SetSecondaryListObject(object value)
    {
        this.SetSecondaryList((ItemListHolder<NamedResource2>)value);
    }

    private object GetTertiaryListObject()
    {
        return this.GetTertiaryList();
    }

    private void SetTertiaryListObject(object value)
    {
        this.SetTertiaryList((ItemListHolder<TextValueRecord>)value);
    }

    private object GetQuaternaryListObject()
    {
        return this.GetQuaternaryList();
    }

    private void SetQuaternaryListObject(object value)
    {
        this.SetQuaternaryList((ItemListHolder<LabelSettings>)value);
    }

    private object GetQuinaryListObject()
    {
        return this.GetQuinaryList();
    }

    private void SetQuinaryListObject(object value)
    {
        this.SetQuinaryList((ItemListHolder<ObjectLayerBinding>)value);
    }
}
