/*
 * Describes the Pause property, with a resource keyword and a shared default, as not constant. Its
 * shorthand of one or two values is expanded into two writes, each under its own resource-named
 * property.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PauseStepDescriptor : PropertyWriterBase
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513239);
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.Pause;
    }
    public override bool IsConstant()
    {
        return false;
    }
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.DefaultValue;
    }
    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        IList<IValueAccessor> values = ChildCollector.Collect(value);
        // A third child value is reported as the error, so more than two values are never applied.
        if (values.Count > 2)
        {
            throw FromIdentifier(values[2]);
        }
        // A single value is reused for both writes, so "a" gives a and a, while "a b" gives a then
        // b.
        if (values.Count == 1)
        {
            values.Add(values[0]);
        }
        ApplyBorder(sink, ResourceStrings2.GetString(-923513269), values[0], important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923513219), values[1], important);
    }
}
