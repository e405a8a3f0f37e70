/*
 * Name-table accessors that return one string per name field, plus two lookups keyed by a kind
 * value.
 */
using System;

internal interface IFontNameTable {
    String GetFontName();
    String GetFamilyName();
    String GetStyleName();
    String GetPostScriptName();
    String GetFullName();
    String GetCopyright();
    String GetTrademark();
    String GetLicense();
    String GetManufacturer();
    String GetLicenseUrl();
    String GetDesignerUrl();
    String GetReserved();
    String GetDesigner();
    String GetDescription();
    String GetVendorUrl();
    String GetPreferredFamily();
    String GetPreferredStyle();
    String GetCompatibleFullName();
    String GetSampleText();
    String GetPostScriptCidName();
    String GetWwsFamily();
    /// <summary>
    /// Selects a name by an ElementKind value instead of through one of the fixed accessors above.
    /// </summary>
    String GetNameByPlatform(ElementKind kind);
    /// <summary>
    /// Selects a name by a ChannelKind value.
    /// </summary>
    String GetNameByLanguage(ChannelKind kind);
}
