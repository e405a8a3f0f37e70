/// <summary>
/// Adds WriteAttribute overloads that format numbers, colors, points, rectangles and transforms as
/// text and pass the string to the inherited string overload. Doubles use FormatDoubleAltC and
/// floats FormatFloatClamped, and composite values format each component the same way before a
/// format string from ResourceStrings2 joins them.
/// </summary>
internal sealed class AttributeWriter2 : XmlEmitter
{
    [Portable(true)]
    public void WriteAttribute(string name, double value)
    {
        this.WriteAttribute(name, TextConversion.FormatDoubleAltC(value));
    }
    [Portable(true)]
    public void WriteAttribute(string name, float value)
    {
        this.WriteAttribute(name, TextConversion.FormatFloatClamped(value));
    }
    [Portable(true)]
    public void WriteAttribute(string name, ArgbColor3 color)
    {
        // A color is written as its ToArgb integer, formatted by FormatIntUndenary and placed into
        // a resource template.
        this.WriteAttribute(name, string.Format(ResourceStrings2.GetString(-923325517), TextConversion.FormatIntUndenary(color.ToArgb())));
    }
    [Portable(true)]
    public void WriteAttribute(string name, float x, float y)
    {
        string val = string.Format(ResourceStrings2.GetString(-923399146), TextConversion.FormatFloatClamped(x), TextConversion.FormatFloatClamped(y));
        this.WriteAttribute(name, val);
    }
    [Portable(true)]
    public void WriteAttribute(string name, FloatRect rect)
    {
        // Components go in as x, y, width, height, filling placeholders 0 to 3 of the template.
        string val = string.Format(ResourceStrings2.GetString(-922771546), new object[]
        {
            TextConversion.FormatFloatClamped(rect.GetX()),
            TextConversion.FormatFloatClamped(rect.GetY()),
            TextConversion.FormatFloatClamped(rect.GetWidth()),
            TextConversion.FormatFloatClamped(rect.GetHeight())
        });
        this.WriteAttribute(name, val);
    }
    [Portable(true)]
    public void WriteAttribute(string name, Transform2 transform)
    {
        // The six transform values fill placeholders 0 to 5 in the order of their accessors.
        string val = string.Format(ResourceStrings2.GetString(-922771536), new object[]
        {
            TextConversion.FormatDoubleAltC(transform.ayou()),
            TextConversion.FormatDoubleAltC(transform.ayov()),
            TextConversion.FormatDoubleAltC(transform.ayow()),
            TextConversion.FormatDoubleAltC(transform.ayox()),
            TextConversion.FormatDoubleAltC(transform.ayoy()),
            TextConversion.FormatDoubleAltC(transform.ayoz())
        });
        this.WriteAttribute(name, val);
    }
}
