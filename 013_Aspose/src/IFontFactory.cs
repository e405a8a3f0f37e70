/*
 * Creates font families and fonts by name and Aspose.Drawing style; only CreateFont also takes a
 * size.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IFontFactory
{
    FontDescriptor3 CreateFontFamily(string name, Aspose.Drawing.FontStyle style);
    Aspose.Drawing.Font CreateFont(string name, float size, Aspose.Drawing.FontStyle style);
}
