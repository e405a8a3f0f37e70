/*
 * A minimal IShapeHost that supplies a ReaderBase2 built over an XML string with a fixed two-entry
 * namespace map, plus a stored integer level. Lookup members return null or false, and
 * registration members do nothing. The two members that take a Shape throw
 * NotImplementedException.
 */
using System.Collections.Generic;

internal sealed class StubReaderContext : IShapeHost
{
    private readonly ReaderBase2 reader;

    private int level;

    /// <summary>
    /// Shared by all instances and filled once in the static constructor, before any instance is
    /// created.
    /// </summary>
    private static readonly Dictionary<string, string> namespaceMap;

    internal StubReaderContext(string xml)
    {
        reader = new ReaderBase2(xml, namespaceMap);
    }

    static StubReaderContext()
    {
        namespaceMap = new Dictionary<string, string>();
        namespaceMap.Add(StringTable2.Lookup(-2076887474), StringTable2.Lookup(-2076985880));
        namespaceMap.Add(StringTable2.Lookup(-2076887546), StringTable2.Lookup(-2076986356));
    }

    /// <summary>
    /// This getter and the setter below only hold the value; nothing else in the class reads it.
    /// </summary>
    int IShapeHost.akht()
    {
        return level;
    }

    void IShapeHost.akhs(int value)
    {
        level = value;
    }

    ZenbeMex.DocumentBase IShapeHost.akhs()
    {
        return null;
    }

    ReaderBase2 IShapeHost.akhr()
    {
        return reader;
    }

    IDocumentWriter2 IShapeHost.akhs(string name)
    {
        return null;
    }

    byte[] IShapeHost.akhr(string name)
    {
        return null;
    }

    string IShapeHost.akht(string name)
    {
        return null;
    }

    bool IShapeHost.akhu(string name)
    {
        return false;
    }

    void IShapeHost.akhs(ZenbeMex.Drawing.ShapeBase shape)
    {
    }

    void IShapeHost.akhs(string name, ZenbeMex.Drawing.ShapeBase shape)
    {
    }

    ZenbeMex.Drawing.ShapeBase IShapeHost.FindShape(string name)
    {
        return null;
    }

    void IShapeHost.akhu()
    {
    }

    bool IShapeHost.akhr(ZenbeMex.Drawing.ShapeBase shape)
    {
        return false;
    }

    void IShapeHost.akhs(string name, DrawingDefaults defaults)
    {
    }

    DrawingDefaults IShapeHost.FindGroup(string name)
    {
        return null;
    }

    /// <summary>
    /// Both members that take a Shape throw NotImplementedException instead of returning a default
    /// value.
    /// </summary>
    void IShapeHost.akhs(ZenbeMex.Drawing.Shape shape, string name)
    {
        throw new System.NotImplementedException(StringTable2.Lookup(-2076236647));
    }

    string IShapeHost.akhs(ZenbeMex.Drawing.Shape shape)
    {
        throw new System.NotImplementedException(StringTable2.Lookup(-2076236647));
    }
}
