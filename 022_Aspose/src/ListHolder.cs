/*
 * Holds two lists, one of ValueBinding2<T> and one of ValueBinding2<int>, each reachable through
 * plain get and set methods and through a BindingDescriptor registered in the inherited adhe
 * collection. The descriptors reach the fields through object-typed adapter methods, so code
 * working only with adhe can read and replace both lists without knowing T.
 */
using System;
using System.Collections.Generic;

internal sealed class ListHolder<T> : SettingsBase
{
    private System.Collections.Generic.List<ValueBinding2<T>> layers;

    private System.Collections.Generic.List<ValueBinding2<int>> indices;

    /// <summary>
    /// Registration order is fixed: the T list first, then the int list, each paired with its
    /// declared list type and its name array.
    /// </summary>
    public ListHolder()
    {
        this.adhe.Add(
            new BindingDescriptor(
                new Provider<object>(this.GetLayersValue),
                new System.Action<object>(this.SetLayersValue),
                typeof(System.Collections.Generic.List<ValueBinding2<T>>),
                new string[] { "ThePublicListOfTypeT", "IQ" }));
        this.adhe.Add(
            new BindingDescriptor(
                new Provider<object>(this.GetIndicesValue),
                new System.Action<object>(this.SetIndicesValue),
                typeof(System.Collections.Generic.List<ValueBinding2<int>>),
                new string[] { "aspose", "IQ" }));
    }

    public System.Collections.Generic.List<ValueBinding2<T>> GetLayers()
    {
        return this.layers;
    }

    public void SetLayers(System.Collections.Generic.List<ValueBinding2<T>> value)
    {
        this.layers = value;
    }

    public System.Collections.Generic.List<ValueBinding2<int>> GetIndices()
    {
        return this.indices;
    }

    public void SetIndices(System.Collections.Generic.List<ValueBinding2<int>> value)
    {
        this.indices = value;
    }

    private object GetLayersValue()
    {
        return this.GetLayers();
    }

    /// <summary>
    /// The cast throws InvalidCastException for a value of any other type; null is stored as is.
    /// </summary>
    private void SetLayersValue(object value)
    {
        this.SetLayers((System.Collections.Generic.List<ValueBinding2<T>>) value);
    }

    private object GetIndicesValue()
    {
        return this.GetIndices();
    }

    private void SetIndicesValue(object value)
    {
        this.SetIndices((System.Collections.Generic.List<ValueBinding2<int>>) value);
    }
}
