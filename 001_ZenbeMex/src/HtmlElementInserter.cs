/*
 * Registers numbered link targets from a source document and turns source elements into shapes
 * inserted through a document builder. RegisterLinkTargets fills two maps, number to type and type
 * to number. Every ElementBuilder that InsertElement creates receives the same fTypesByName and
 * fBackgrounds instances, and LookupNameById reads the reverse map.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Inserts shapes built from source elements into a document.
/// </summary>
internal sealed class HtmlElementInserter
{
    private readonly DocumentBuilder fBuilder;
    private readonly LinkOptions fContext;
    private readonly bool fVml;
    private readonly Dictionary<string, string> fTypesByName;
    private readonly Dictionary<string, string> fNamesByType;
    private readonly Dictionary<string, ShapeAttributes> fBackgrounds;

    internal HtmlElementInserter(DocumentBuilder builder, LinkOptions context, bool vml)
    {
        fBuilder = builder;
        fContext = context;
        fVml = vml;
        fTypesByName = new Dictionary<string, string>();
        fNamesByType = new Dictionary<string, string>();
        fBackgrounds = new Dictionary<string, ShapeAttributes>();
    }

    internal void RegisterLinkTargets(SourceDocument source)
    {
        foreach (NameKey name in source.GetNameKeys())
        {
            // A name qualifies only when its second part equals one of three values and its first
            // part starts with the prefix; the number is whatever follows the first six characters
            // of the first part.
            if (name.GetSecond() == StringTable.Get(1246923731) || name.GetSecond() == StringTable.Get(1246923703) || name.GetSecond() == StringTable.Get(1246923649))
                if (name.GetFirst().StartsWith(StringTable.Get(1247190173), StringComparison.Ordinal))
                {
                    var value = name.GetFirst().Substring(6);
                    // Keeps only suffixes that StringHelper.IsNumber accepts and that contain no
                    // colon.
                    if (StringHelper.IsNumber(value) && value.IndexOf(':') < 0)
                    {
                        // Dictionary.Add throws on a duplicate key, so a repeated number stops
                        // registration; a repeated type maps to the last number seen.
                        fTypesByName.Add(value, name.GetSecond());
                        fNamesByType[name.GetSecond()] = value;
                    }
                }
        }
    }

    internal InsertResult InsertElement(SourceDocument source)
    {
        ShapeBase result;
        try
        {
            var value = source.ToShapeValue();
            result = NodeFactory.CreateShape(new ElementBuilder(fBuilder, fTypesByName, fBackgrounds, fContext, value));
        }
        catch
        {
            if (fBuilder.Document.WarningCallback != null)
            {
                var warningInfo = new WarningInfo(WarningType.DataLoss, WarningSource.Html, StringTable.Get(1247803475));
                fBuilder.Document.WarningCallback.Warning(warningInfo);
            }
            return InsertResult.Handled;
        }

        // A null result, or one that already has a parent, is not inserted again.
        if (result != null && result.ParentNode == null)
        {
            if (fVml)
            {
                // In VML mode the shape is wrapped, the wrapper's container gets a paragraph
                // marker and the shape as its child, and the wrapper is what gets inserted.
                var shape = ShapeWrapper.Wrap(result, false, null);
                shape.GetContainer().SetMarker(new ParagraphMarker());
                shape.GetContainer().GetNodes().Add(result);
                fBuilder.InsertNode(shape);
            }
            else
            {
                fBuilder.InsertNode(result);
            }
        }
        return InsertResult.Handled;
    }

    internal string LookupNameById(string key)
    {
        string value;
        // The key is a type; an unregistered one gives an empty string, never null.
        if (!fNamesByType.TryGetValue(key, out value))
            value = string.Empty;
        return value;
    }
}
