/*
 * Rewrites a property bag so attribute values are evaluated into appliers, then may fill in four
 * entries from one source entry. Normalize sorts the bag's named attributes into inherited and
 * evaluated ones, works out a font size from the bag's size entry, and evaluates each
 * non-inherited attribute against a context built with that size. AddMissingEntries then copies
 * one entry's value into whichever of four other entries are missing. With preserveInput set, the
 * font size stays 12 and no entries are added.
 */
using System;
using System.Collections.Generic;

internal sealed class SeriesNormalizer
{
    private readonly bool preserveInput;

    internal SeriesNormalizer(bool preserveInput)
    {
        this.preserveInput = preserveInput;
    }

    internal PropertyBag5 Run(PropertyBag5 bag)
    {
        return RunWithBounds(bag, null, null, false);
    }

    /// <summary>
    /// Parent and root feed the render context, and strict is passed through to it.
    /// </summary>
    internal PropertyBag5 RunWithBounds(PropertyBag5 bag, PropertyBag5 parent, PropertyBag5 root, bool strict)
    {
        PropertyBag5 z = Normalize(bag, parent, root, strict);
        return AddMissingEntries(z);
    }

    private PropertyBag5 Normalize(PropertyBag5 bag, PropertyBag5 parent, PropertyBag5 root, bool strict)
    {
        // An empty bag returns the shared default bag, not the input.
        if (bag.GetCount() == 0)
        {
            return PropertyBag5.Default2;
        }
        double fontSize;
        List<NamedAttribute> evaluated = new List<NamedAttribute>();
        List<PropertyItem2> inherited = new List<PropertyItem2>();
        PropertyItem2 sizeItem;
        RuleSink sink;
        foreach (PropertyItem2 item in bag)
        {
            // Items that are not named attributes go into neither list.
            NamedAttribute attribute = item as NamedAttribute;
            if (attribute != null)
            {
                if (attribute.GetValue().IsInherited())
                {
                    inherited.Add(item);
                }
                else
                {
                    evaluated.Add(attribute);
                }
            }
        }

        // With nothing to evaluate, the bag is returned as it is.
        if (evaluated.Count == 0 && inherited.Count == 0)
        {
            return bag;
        }
        {
            fontSize = 12;
            if (!preserveInput)
            {
                sizeItem = bag[StringTable2.Lookup(-2076936242)];
                if (sizeItem != null)
                {
                    NamedAttribute sizeAttribute = sizeItem as NamedAttribute;
                    PropertyItem2 resolved;
                    if (sizeAttribute != null)
                    {
                        // The size entry is evaluated against a context with font size 0.0 and
                        // then converted; a NaN result falls back to 12.
                        RenderContext baseContext = new RenderContext(root, parent, 0.0, strict);
                        resolved = CreateApplier(sizeAttribute, baseContext);
                    }
                    else
                    {
                        resolved = sizeItem;
                    }
                    fontSize = FontSizeCalculator.Compute(resolved.GetValue().GetRawValue());
                    if (MathUtil.IsNaN(fontSize))
                    {
                        fontSize = 12;
                    }
                }
            }
            {
                {
                    RenderContext renderContext = new RenderContext(root, parent, fontSize, strict);
                    sink = new RuleSink(bag);
                    // Inherited items are added by name only; evaluated ones replace their entries
                    // with appliers built under the computed font size.
                    foreach (PropertyItem2 item in inherited)
                    {
                        sink.Add(item.GetName());
                    }
                    foreach (NamedAttribute attribute in evaluated)
                    {
                        sink.Replace(CreateApplier(attribute, renderContext));
                    }
                    return sink.Build();
                }
            }
        }
    }

    /// <summary>
    /// The visitor registered for the attribute's name evaluates the value; the applier keeps the
    /// visitor, the result, the importance flag and the original value.
    /// </summary>
    private static IFormatApplier CreateApplier(NamedAttribute attribute, RenderContext renderContext)
    {
        DocumentVisitor7 y = ParserRegistry.GetVisitor(attribute.GetName());
        EvalResult x = y.Evaluate(attribute.GetValue(), renderContext);
        return new IFormatApplier(y, x, attribute.IsImportant(), attribute.GetValue());
    }

    private PropertyBag5 AddMissingEntries(PropertyBag5 bag)
    {
        if (preserveInput)
        {
            return bag;
        }
        // One source entry and four target entries are looked up by key; nothing is added when the
        // source is absent or all four targets already exist.
        PropertyItem2 e = bag[StringTable2.Lookup(-2076904382)];
        bool x = bag[StringTable2.Lookup(-2076438551)] != null
                 && bag[StringTable2.Lookup(-2076438909)] != null
                 && bag[StringTable2.Lookup(-2076442285)] != null
                 && bag[StringTable2.Lookup(-2076442141)] != null;
        if (e == null || x)
        {
            return bag;
        }
        RuleSink sink = new RuleSink(bag);
        // Each missing target gets the source's value; targets already present are kept.
        AddDefault(sink, e.GetValue(), StringTable2.Lookup(-2076438551));
        AddDefault(sink, e.GetValue(), StringTable2.Lookup(-2076438909));
        AddDefault(sink, e.GetValue(), StringTable2.Lookup(-2076442285));
        AddDefault(sink, e.GetValue(), StringTable2.Lookup(-2076442141));
        return sink.Build();
    }

    /// <summary>
    /// The value serves as both the evaluated result and the original value, and the entry is never
    /// marked important; MarkAdded records the name.
    /// </summary>
    private static void AddDefault(RuleSink sink, EvalResult value, string name)
    {
        if (sink[name] != null)
        {
            return;
        }
        DocumentVisitor7 y = ParserRegistry.GetVisitor(name);
        sink.Add(new IFormatApplier(y, value, false, value));
        sink.MarkAdded(name);
    }
}
