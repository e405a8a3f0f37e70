internal sealed partial class DoubleListRegistry : ResourceContainer
{
    System.Collections.Generic.List<double> values;
    System.Nullable<int> optionalValue;
    /// <summary>
    /// Each construction adds two property descriptors to the inherited items list, first one typed
    /// List&lt;double&gt;, then one typed nullable int.
    /// </summary>
    public DoubleListRegistry()
    {
        items.Add(new PropertyDescriptor(adws, lvp, typeof(System.Collections.Generic.List<double>), new string[]{StringTable.szd(1625626672), string.Empty}));
        items.Add(new PropertyDescriptor(lvq, lvq, typeof(System.Nullable<int>), new string[]{StringTable.szd(1625626669), StringTable.szd(1625566215)}));
    }
}
