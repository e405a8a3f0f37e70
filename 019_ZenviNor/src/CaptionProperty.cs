/*
 * Holds a single text value that IndexOf sets and ToString reports. ToString formats it with a
 * resource template and uses the resource string GetName returns when the value is null or empty.
 * Accept leaves the document state unchanged.
 */
using ZenviNor;
using ZenviNor.Sources;
using ZenviNor.CacheHelpers;
using ZenviNor.Common;
using ZenviNor.ExceptionHelpers;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Bmp.BitWiseStructure.InfoHeader;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Misc;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Variables;
using ZenviNor.FileFormats.Cad.CadObjects.Interfaces;
using ZenviNor.FileFormats.Cad.CadTables;
internal sealed class CaptionProperty : NumericFormatBase
{
    private string value;
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801606);
    }
    /// <summary>
    /// Nothing is searched. The text is stored and 0 is returned every time, and each call replaces
    /// the previous value, so ToString shows only the latest text.
    /// </summary>
    public override int IndexOf(string text)
    {
        value = text;
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
    }
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922801591), string.IsNullOrEmpty(value) ? ResourceStrings2.GetString(-922801606) : value);
    }
}
