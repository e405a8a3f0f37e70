/*
 * Defines one style-property reader: its keyword, its MarqueeDirection value type, a non-constant
 * flag, a Forward default, and a lookup table mapping two names to Forward and Reverse.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZenviNor.XmpPacket.Xmp;

internal sealed class MarqueeDirectionHandler : NamedValueReader2 {
    private static Registry2<CodedValue> lookupTable;
    /// <summary>
    /// The static constructor fills the table once before first use, and every instance returns
    /// that same registry.
    /// </summary>
    static MarqueeDirectionHandler() {
        MarqueeDirectionHandler.lookupTable = new Registry2<CodedValue>();
        MarqueeDirectionHandler.lookupTable.Register(ResourceStrings2.GetString(-923331156), StyleCatalog.Primitives2.Forward);
        MarqueeDirectionHandler.lookupTable.Register(ResourceStrings2.GetString(-923311307), StyleCatalog.Primitives2.Reverse);
    }
    [SpecialName]
    public override string Keyword() {
        return ResourceStrings2.GetString(-923511731);
    }
    [SpecialName]
    public override CssProperty GetValueType() {
        return CssProperty.MarqueeDirection;
    }
    [SpecialName]
    public override bool IsConstant() {
        return false;
    }
    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.Forward;
    }
    public override Registry2<CodedValue> GetLookupTable() {
        return lookupTable;
    }
}
