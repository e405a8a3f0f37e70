/// <summary>
/// Options container for one region: the constructor sets the row count to 0, builds the item list
/// with one RectangleBinder, publishes it under BoundsArea and subscribes to list changes.
/// </summary>
internal sealed class RegionModel : OptionsContainer
   { 
    private ObjectList<RectangleBinder> items;
    public RegionModel(Aspose.PSD.Rectangle rectangle)
    { 
    SetCount(0);  
    SetItems(new ObjectList<RectangleBinder>());
    // Moved to the origin, keeping only the size.
    rectangle = new Aspose.PSD.Rectangle(Aspose.PSD.Point.Empty, rectangle.Size);
    GetItems().AddItem(new RectangleBinder(rectangle));
    SetValue("BoundsArea", GetItems().ToObjectList());
    SubscribeToChanges();
    }
		
    public void SetCount(int value)
    {
        SetValue("PSDLayerRowsCount", value);
    }
		
    public ObjectList<RectangleBinder> GetItems()
    {
        return items;
    }
    private void SetItems(ObjectList<RectangleBinder> value)
    {
        items =value;
    }
    private void SubscribeToChanges()
    {
        GetItems().aewg(new System.EventHandler(aewi));
    }
}
