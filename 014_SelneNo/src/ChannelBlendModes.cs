/*
 * Supplies a CSS-style property with a fixed name, timing and a static four-entry table mapping
 * looked-up names to value constants that every instance shares. Its default is a one-item list
 * holding Auto. ResolveChain resolves the given node and then each first child below it, and
 * gathers the results into one ValueList.
 */
using System;
using System.Collections.Generic;

internal sealed class ChannelBlendModes : BlendModeBase
{
    static NamedDictionary<ValueCodeBase> blendModes;
    static ChannelBlendModes()
    {
        blendModes = new NamedDictionary<ValueCodeBase>();
        blendModes.Set(StringTable.GetString(1522939089), CssValues.CssValueSet.None);
        blendModes.Set(StringTable.GetString(1522927377), CssValues.CssValueSet.Mix);
        blendModes.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        blendModes.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.Repeat);
    }
    public ChannelBlendModes()
        : base()
    {
    }
    public override String Name
    {
        get
        {
            return StringTable.GetString(1522936542);
        }
    }
    public override CssProperty2 Timing
    {
        get
        {
            return CssProperty2.PlayDuring;
        }
    }
    public override Boolean IsPassThrough
    {
        get
        {
            return false;
        }
    }
    public override ValueCodeBase DefaultValue()
    {
        // A new list is built on each call, so callers may change it without affecting later
        // defaults.
        return new ValueList(new ValueCodeBase[] {
            CssValues.CssValueSet.Auto
        });
    }
    public override NamedDictionary<ValueCodeBase> BlendModes()
    {
        return blendModes;
    }
    public override ValueCodeBase ResolveChain(INodeTree _data, StyleResolver _document)
    {
        var _values = new System.Collections.Generic.List<ValueCodeBase>();
        // The do-while always resolves the starting node, then follows GetFirstChild until null; a
        // node with a child that has one child yields three values.
        do
        {
            _values.Add(
                base.ResolveChain(_data, _document)
            );
        }
        while ((_data = _data.GetFirstChild()) != null);
        return new ValueList(_values);
    }
}
