/// <summary>
/// Handles the border image slice property, which is inherited. Its value is a list of every
/// sibling value read from the first node.
/// </summary>
internal sealed class BorderImageSliceHandler : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    /// <summary>
    /// The keyword table is built once and shared by all instances.
    /// </summary>
    static BorderImageSliceHandler()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Add(StringDecoder.DecodeString(312696391), ValueCatalog.StandardProperties.SliceKeyword);
    }

    /// <summary>
    /// For internal use Only
    /// </summary>
    public override string GetPropertyName()
    {
        return StringDecoder.DecodeString(312674371);
    }

    /// <summary>
    /// For internal use Only
    /// </summary>
    public override CssProperty GetTargetAttribute()
    {
        return CssProperty.BorderImageSlice;
    }

    /// <summary>
    /// For internal use Only
    /// </summary>
    public override bool IsInheritable()
    {
        return true;
    }

    /// <summary>
    /// For internal use Only
    /// </summary>
    public override ValueBase GetDefaultValue() 
    {
        // A new list is returned on each call, so callers may change it.
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.DefaultSlice });
    }

    /// <summary>
    /// For internal use Only
    /// </summary>
    public override Registry<ValueBase> GetKnownTypes() 
    {
        return knownTypes;
    }

    /// <summary>
    /// For internal use Only
    /// </summary>
    public override ValueBase ReadValue(Context2 node, ParseContext context)
    {
        // A null node yields an empty list. Each node is read by the base reader in order.
        OptionList result = new OptionList();
        while (node != null)
        {
            result.Add(base.ReadValue(node, context));
            node = node.Next();
        }
        return result;
    }
}
