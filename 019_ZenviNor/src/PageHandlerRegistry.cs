/*
 * Defines three style and stream handlers. PageHandlerRegistry maps four keyword strings to repeat
 * primitives for the background-repeat property and defaults to Repeat. BorderStyleWriter2 expands
 * one border value into four ApplyBorder calls that share a single collected list of child values.
 * ObjectStreamWriter3 pops a boolean and a string key from a document reader and, when the boolean
 * is true, writes the key into a new stream and loads that stream back into the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class PageHandlerRegistry : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// The table is built once and is shared by every instance through GetLookupTable.
    /// </summary>
    static PageHandlerRegistry()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923437499), StyleCatalog.Primitives2.Repeat);
        lookupTable.Add(ResourceStrings2.GetString(-923520402), StyleCatalog.Primitives2.RepeatX);
        lookupTable.Add(ResourceStrings2.GetString(-923520385), StyleCatalog.Primitives2.RepeatY);
        lookupTable.Add(ResourceStrings2.GetString(-923520448), StyleCatalog.Primitives2.NoRepeat);
    }

    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514424);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BackgroundRepeat;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Repeat;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}

internal sealed class BorderStyleWriter2 : PropertyWriterBase
{
    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514464);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Border;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver a, IFileSink b, IValueAccessor c, bool g)
    {
        // All four calls receive the same collected list and flag; only the resource-string name
        // differs between them.
        IList<IValueAccessor> graphicsStates = ChildCollector.Collect(c);
        ApplyBorder(b, ResourceStrings2.GetString(-923514558), graphicsStates, g);
        ApplyBorder(b, ResourceStrings2.GetString(-923514543), graphicsStates, g);
        ApplyBorder(b, ResourceStrings2.GetString(-923514578), graphicsStates, g);
        ApplyBorder(b, ResourceStrings2.GetString(-923514566), graphicsStates, g);
    }
}

internal sealed class ObjectStreamWriter3 : NamedReference
{
    internal override void Accept(DocumentReader3 a)
    {
        if (a == null)
        {
            return;
        }
        // With fewer than two items the reader is left untouched.
        if (a.GetItemCount() < 2)
        {
            return;
        }
        // The top item must be the string key and the item beneath it the boolean.
        TypedValue result = a.PopItem();
        TypedValue lastResult = a.PopItem();

        if (lastResult is BooleanValue)
        {
            if (result is StringKey)
            {
                // A false boolean consumes both items and loads nothing.
                if (((BooleanValue)lastResult).GetValue())
                {
                    // The key is tagged Rasterized before it is formatted into the stream.
                    result.SetTypeInfo(BlockFlags.Rasterized);
                    MemoryStream ms = new MemoryStream();
                    StreamWriter writer = new StreamWriter(ms);
                    writer.Write(ResourceStrings2.GetString(-923309554), result);
                    writer.Write(ResourceStrings2.GetString(-923334665));
                    writer.Flush();
                    // Rewinding to the start lets LoadStream read what was just written.
                    ms.Seek(0, SeekOrigin.Begin);
                    a.LoadStream(ms);
                }

                return;
            }
        }
        // Any other pair raises this exception, after both items have already been popped.
        throw new Exception(ResourceStrings2.GetString(-923435197));
    }
}
