/*
 * Component that holds an owner value, a style, a list of doubles and child nodes of its own type.
 * Besides the public accessors it has private object-typed pairs: a getter that takes nothing and
 * a setter that takes an object. These match the way DictionaryMapper invokes a descriptor's
 * target and callback. The setters cast their argument, so a value of another type throws
 * InvalidCastException, while null passes through.
 */
using System.Collections.Generic;

internal sealed class SerializableNode : ComponentBase2
{
    private NamedValue2 _owner;
    private DoubleListValue _style;
    private List<double> _values;
    private List<SerializableNode> _children;

    public NamedValue2 GetOwner()
    {
        return _owner;
    }

    public void SetOwner(NamedValue2 value)
    {
        _owner = value;
    }

    public DoubleListValue GetStyle()
    {
        return _style;
    }

    public void SetStyle(DoubleListValue value)
    {
        _style = value;
    }

    public List<double> GetValues()
    {
        return _values;
    }

    public void SetValues(List<double> value)
    {
        _values = value;
    }

    public List<SerializableNode> GetChildren()
    {
        return _children;
    }

    public void SetChildren(List<SerializableNode> value)
    {
        _children = value;
    }

    private object GetOwnerValue()
    {
        return GetOwner();
    }

    private void SetOwnerValue(object value)
    {
        SetOwner((NamedValue2)value);
    }

    private object GetStyleValue()
    {
        return GetStyle();
    }

    private void SetStyleValue(object value)
    {
        SetStyle((DoubleListValue)value);
    }

    private object GetValuesValue()
    {
        return GetValues();
    }

    private void SetValuesValue(object value)
    {
        SetValues((List<double>)value);
    }

    private object GetChildrenValue()
    {
        return GetChildren();
    }

    private void SetChildrenValue(object value)
    {
        SetChildren((List<SerializableNode>)value);
    }
}
