using System.Collections.Generic;
using GalnoRas.Viewer;

/// <summary>
/// Registry of source code languages.
/// </summary>
internal static class SourceLanguageRegistry
{
    #region static fields
    
    /// <summary>
    /// The format to language map.
    /// </summary>
    private static readonly Dictionary<FileType, LanguageDefinition> FormatToNameMap = new Dictionary<FileType, LanguageDefinition>
    {
        {FileType.CPP, LanguageDefinitions.jya()},
        {FileType.CS, LanguageDefinitions.jxq()},
        {FileType.CSS, LanguageDefinitions.jxz()},
        {FileType.HTM, LanguageDefinitions.jxr()},
        {FileType.HTML, LanguageDefinitions.jxr()},
        {FileType.JAVA, LanguageDefinitions.jxs()},
        {FileType.JS, LanguageDefinitions.jxt()},
        {FileType.JSON, LanguageDefinitions.jxt()},
        {FileType.PHP, LanguageDefinitions.jxy()},
        {FileType.PS1, LanguageDefinitions.jxu()},
        {FileType.PSM1, LanguageDefinitions.jxu()},
        {FileType.PSD1, LanguageDefinitions.jxu()},
        {FileType.SQL, LanguageDefinitions.jxv()},
        {FileType.VB, LanguageDefinitions.jxw()},
        {FileType.XML, LanguageDefinitions.jxx()}
    };
    #endregion
    
    /// <summary>
    /// Indicates whether file type has a known source language.
    /// </summary>
    /// <param name="format">Document format.</param>
    /// <returns>True if file type has a known source language.</returns>
    public static bool IsSupported(FileType format)
    {
        return GetLanguage(format) != null;
    }

    /// <summary>
    /// Gets the source language definition.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <returns>Language definition or null.</returns>
    public static LanguageDefinition GetLanguage(FileType format)
    {
        return FormatToNameMap.ContainsKey(format) ? FormatToNameMap[format] : null;
    }
}
