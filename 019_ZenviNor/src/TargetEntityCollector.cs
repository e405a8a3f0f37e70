/*
 * Sorts the child values of an entity into three groups and hands each group to the base writer.
 * The three groups are looked up through the resolver's target name, target new and target
 * position properties. Each property must be a NamedValueReader2, or the cast throws. Children
 * with code 35 are matched by name against each property's lookup table. Children with code 36
 * always join the first group.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Writes the target entity values.
/// </summary>
internal sealed class TargetEntityCollector : PropertyWriterBase
{
    /// <summary>
    /// Gets the keyword for the entity.
    /// </summary>
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923354145);
    }

    /// <summary>
    /// Gets the keyword type.
    /// </summary>
    public override CssProperty GetValueType()
    {
        return CssProperty.Target;
    }

    /// <summary>
    /// Returning false marks this property as one whose output depends on the input.
    /// </summary>
    public override bool IsConstant()
    {
        return false;
    }

    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor inputEntities, bool flag)
    {
        Registry2<CodedValue> insertContent = ((NamedValueReader2)resolver.GetProperty(CssProperty.TargetName)).GetLookupTable();
        Registry2<CodedValue> insertNewContent = ((NamedValueReader2)resolver.GetProperty(CssProperty.TargetNew)).GetLookupTable();
        Registry2<CodedValue> insertPositionContent = ((NamedValueReader2)resolver.GetProperty(CssProperty.TargetPosition)).GetLookupTable();
        List<IValueAccessor> insertDxf = new List<IValueAccessor>();
        List<IValueAccessor> insertNewDxf = new List<IValueAccessor>();
        List<IValueAccessor> insertPositionDxf = new List<IValueAccessor>();

        foreach (IValueAccessor dxfValue in ChildCollector.GetChildren(inputEntities))
        {
            // Only codes 35 and 36 are looked at; a child with any other code joins no group.
            switch (dxfValue.GetShortValue())
            {
                case 35:
                    // The name is lowercased with the invariant culture before each lookup, so
                    // "Foo" is searched as "foo". A single name can match several tables and then
                    // joins each of those groups.
                    string nameValue = dxfValue.GetDescription().ToLowerInvariant();
                    if (insertContent.Find(nameValue) != null)
                    {
                        insertDxf.Add(dxfValue);
                    }

                    if (insertNewContent.Find(nameValue) != null)
                    {
                        insertNewDxf.Add(dxfValue);
                    }

                    if (insertPositionContent.Find(nameValue) != null)
                    {
                        insertPositionDxf.Add(dxfValue);
                    }

                    continue;
                // A code-36 child goes into the first group with no table check.
                case 36:
                    insertDxf.Add(dxfValue);
                    break;
            }
        }

        // All three groups are passed on even when they are empty, in the fixed order name, new,
        // position.
        ApplyBorder(sink, ResourceStrings2.GetString(-923511052), insertDxf, flag);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511102), insertNewDxf, flag);
        ApplyBorder(sink, ResourceStrings2.GetString(-923511087), insertPositionDxf, flag);
    }
}
