/*
 * Implements IDocumentShapes around a token reader built over the given source text, using a
 * shared two-entry substitution map. Only the count is stored. Lookups return null or false, add
 * and clear calls do nothing, and setting or getting a shape name throws NotImplementedException.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.Collections.Generic;

internal sealed class StubLayoutHost : IDocumentShapes {
    private readonly TokenReader3 reader;
    private int count;

    internal StubLayoutHost(string source)
    {
        // The static constructor fills the substitution map before any instance is built, so the
        // reader always sees both entries.
        reader = new TokenReader3(source, substitutions);
    }

    /// <summary>
    /// All instances share one map, filled once in the static constructor.
    /// </summary>
    private static readonly Dictionary<string, string> substitutions;
    static StubLayoutHost()
    {
        substitutions = new Dictionary<string, string>();
        substitutions.Add(StringTable.GetString(1247024129), StringTable.GetString(1246923731));
        substitutions.Add(StringTable.GetString(1247024185), StringTable.GetString(1246923703));
    }

    /// <summary>
    /// The count is only stored and returned; nothing else in this class reads or changes it.
    /// </summary>
    int IDocumentShapes.GetCount()
    {
        return count;
    }

    void IDocumentShapes.SetCount(int value)
    {
        count = value;
    }

    DocumentBase IDocumentShapes.GetDocument()
    {
        return null;
    }

    TokenReader3 IDocumentShapes.GetRoot()
    {
        return reader;
    }

    ITextFormatter IDocumentShapes.FindNode(string name)
    {
        return null;
    }

    byte[] IDocumentShapes.ReadData(string name)
    {
        return null;
    }

    string IDocumentShapes.ReadText(string name)
    {
        return null;
    }

    bool IDocumentShapes.Exists(string name)
    {
        return false;
    }

    void IDocumentShapes.AddShape(ShapeBase shape)
    {
    }

    void IDocumentShapes.AddNamedShape(string name, ShapeBase shape)
    {
    }

    ShapeBase IDocumentShapes.GetShape(string name)
    {
        return null;
    }

    void IDocumentShapes.ClearShapes()
    {
    }

    bool IDocumentShapes.RemoveShape(ShapeBase shape)
    {
        return false;
    }

    void IDocumentShapes.AddNamedNode(string name, ShapeAttributes attributes)
    {
    }

    ShapeAttributes IDocumentShapes.GetNode(string name)
    {
        return null;
    }

    /// <summary>
    /// Shape naming is not supported, so both naming methods throw.
    /// </summary>
    void IDocumentShapes.SetShapeName(Shape shape, string name)
    {
        throw new NotImplementedException(StringTable.GetString(1247803425));
    }

    string IDocumentShapes.GetShapeName(Shape shape)
    {
        throw new NotImplementedException(StringTable.GetString(1247803425));
    }
}
