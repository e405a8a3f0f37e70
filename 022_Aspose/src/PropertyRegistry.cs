internal sealed partial class PropertyRegistry : ResourceContainer
{
    string name;
    ExtendedPropertyBag properties;
    int index;
    /// <summary>
    /// Each construction adds three descriptors to the inherited items list, typed string,
    /// ExtendedPropertyBag and int in that order, matching the types of the name, properties and
    /// index fields.
    /// </summary>
    public PropertyRegistry()
    {
        items.Add(new PropertyDescriptor(advv, lom, typeof(string), new string[]{StringTable.szd(1625568384), StringTable.szd(1625566840)}));
        items.Add(new PropertyDescriptor(lon, lon, typeof(ExtendedPropertyBag), new string[]{StringTable.szd(1625633931), StringTable.szd(1625626937)}));
        items.Add(new PropertyDescriptor(loo, loo, typeof(int), new string[]{StringTable.szd(1625568349), StringTable.szd(1625626929)}));
    }
}
