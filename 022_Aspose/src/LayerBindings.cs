/*
 * Holds four bindable layer values and registers each as a BindingDescriptor, so generic code can
 * read and write them as plain objects by name and expected type. The children list of
 * LayerBindings lets bindings nest.
 */
using System;
using System.Collections.Generic;

internal sealed class LayerBindings : SettingsBase
{

    private NameWrapper firstItem;

    private BindableProperties secondItem;

    private List<double> values;

    private List<LayerBindings> children;

    public LayerBindings()
    {
        // Each descriptor joins a getter delegate, a setter delegate, the expected value type and
        // two names, and the four go into adhe in this order.
        adhe.Add(new BindingDescriptor(new Provider<object>(GetFirstItemObject), new Action<object>(SetFirstItemObject), typeof (NameWrapper), new string[] { "NodeObject", "NodeObject" }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetSecondItemObject), new Action<object>(SetSecondItemObject), typeof (BindableProperties), new string[] { "BlendModes", "BlendModes" }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetValuesObject), new Action<object>(SetValuesObject), typeof (List<double>), new string[] { "Opacity", "Opacity" }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetChildrenObject), new Action<object>(SetChildrenObject), typeof (List<LayerBindings>), new string[] { "BlendRanges", "BlendRanges" }));
    }

    public NameWrapper GetFirstItem()
    {
        return firstItem;
    }

    public void SetFirstItem(NameWrapper value)
    {
        firstItem = value;
    }

    public BindableProperties GetSecondItem()
    {
        return secondItem;
    }

    public void SetSecondItem(BindableProperties value)
    {
        secondItem = value;
    }

    public List<double> GetValues()
    {
        return values;
    }

    public void SetValues(List<double> value)
    {
        values = value;
    }

    public List<LayerBindings> GetChildren()
    {
        return children;
    }

    public void SetChildren(List<LayerBindings> value)
    {
        children = value;
    }

    /// <summary>
    /// The object-typed wrappers exist only to fit the Provider&lt;object&gt; and
    /// Action&lt;object&gt; delegates the descriptors need.
    /// </summary>
    private object GetFirstItemObject()
    {
        return this.GetFirstItem();
    }

    private void SetFirstItemObject(object a)
    {
        // A value of another type throws InvalidCastException here, while null passes through and
        // clears the field.
        this.SetFirstItem((NameWrapper) a);
    }

    private object GetSecondItemObject()
    {
        return this.GetSecondItem();
    }

    private void SetSecondItemObject(object a)
    {
        this.SetSecondItem((BindableProperties) a);
    }

    private object GetValuesObject()
    {
        return this.GetValues();
    }

    private void SetValuesObject(object a)
    {
        // The list is stored as given, not copied, so later changes by the caller show up in this
        // object.
        this.SetValues((List<double>) a);
    }

    private object GetChildrenObject()
    {
        return this.GetChildren();
    }

    private void SetChildrenObject(object a)
    {
        this.SetChildren((List<LayerBindings>) a);
    }
}
