internal sealed class BackgroundSizeStyle : TypeNameReader {
    
    private static Registry<ValueBase> knownValues;
    
    static BackgroundSizeStyle() {
        BackgroundSizeStyle.knownValues = new Registry<ValueBase>();
        BackgroundSizeStyle.knownValues.ceqf(StringDecoder.DecodeString(312699292), ValueCatalog.StandardProperties.bvjv);
        BackgroundSizeStyle.knownValues.ceqf(StringDecoder.DecodeString(312699274), ValueCatalog.StandardProperties.bvjw);
        BackgroundSizeStyle.knownValues.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public override string GetDisplayName() {
        return StringDecoder.DecodeString(312674580);
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public override CssProperty GetDefaultValue() {
        return CssProperty.BackgroundSize;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    public override bool IsEnabled() {
        return true;
    }
    
    /// <summary>
    /// Only bvjg is listed here, although three names are registered.
    /// </summary>
    public override ValueBase GetSupportedValues() {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvjg });
    }
    
    public override Registry<ValueBase> GetKnownTypes() {
        return BackgroundSizeStyle.knownValues;
    }
    
    /// <summary>
    /// Reads every value along the chain into a list. A bvjv or bvjw value is returned alone, and
    /// values read before it are dropped. A null context yields an empty list.
    /// </summary>
    public override ValueBase ReadValue(Context2 context, ParseContext parseContext) {
        OptionList c = new OptionList();
        for (; (context != null); context = context.__n3e50055970a61cd72dff2346()) {
            ValueBase d = base.ReadValue(context, parseContext);
            if (((object)ValueCatalog.StandardProperties.bvjv == (object)d) 
                        || ((object)ValueCatalog.StandardProperties.bvjw == (object)d)) {
                return d;
            }
            c.Add(d);
        }
        return c;
    }
}
