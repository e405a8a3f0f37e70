/*
 * Stores one XmlSettingsElement2, built from a and b, in a ResourceBundle store, where it serves
 * as both the type matcher and the stream source. TryRegister and ReadEntries each add that
 * element to the same store on every call.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class ExportSession2 : IStreamPackage
{
    private IItemStore store;
    private ITypeMatcher matcher;
    private IEntityStreamVisitor streamSource;

    internal ExportSession2(string a, IStreamStore b)
    {
        store = new ResourceBundle();
        XmlSettingsElement2 element = new XmlSettingsElement2(a, b);
        matcher = element;
        streamSource = element;
    }

    public IItemStore GetManifest()
    {
        return this.store;
    }

    public bool TryRegister()
    {
        store.Add(matcher);
        if (store.IsReadOnly()) return false;
        return true;
    }

    public System.Collections.Generic.Dictionary<string, System.IO.Stream> ReadEntries(System.Collections.Generic.Dictionary<string, System.IO.Stream> a)
    {
        store.Add(this.streamSource);
        Stream stream = streamSource.GetStream();
        if (stream == null) throw new System.Exception(ResourceStrings2.GetString(-923394727));
        string name = streamSource.GetName();
        // An existing stream under the same name is closed and disposed before it is replaced, so
        // the dictionary keeps one open stream per name.
        if (a.ContainsKey(name))
        {
            a[name].Close();
            a[name].Dispose();
        }
        a[name] = stream;
        return a;
    }
}
