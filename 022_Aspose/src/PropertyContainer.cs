/*
 * Exposes a version integer and a list of doubles as properties by adding one descriptor for each
 * to the inherited items list.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PropertyContainer : ResourceContainer, IPropertyHolder
{
    #region Fields

    private int m_version;
    private List<double> m_os;

    #endregion

    public PropertyContainer()
    {
        // Each descriptor pairs a getter and a setter with the value type; version is registered
        // first, then the values list.
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(VersionProperty), new Action<object>(VersionProperty), typeof(int), new string[] { "", "" }));
        items.Add(new PropertyDescriptor(new PropertyGetter<object>(ValuesProperty), new Action<object>(ValuesProperty), typeof(List<double>), new string[] { "", "" }));
    }
}
