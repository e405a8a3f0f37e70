/*
 * Carries a fixed set of font, resource, output and service settings from whoever builds it to the
 * code that reads them, with one getter per field and no other behavior. Every field is set once
 * in the constructor and never reassigned afterward. The objects it references are shared with the
 * caller, not copied, so the instance is only as fixed as those objects are.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class TextFormatOptions
{
    private readonly IEntryProvider installedFontCollection;
    private readonly string fontsDirectory;
    private readonly string resourcesDirectory;
    /// <summary>
    /// These collections are stored by reference, so readonly only stops the field from being
    /// reassigned; a caller that still holds either collection can add or remove entries, and the
    /// change shows through GetFontResources and GetOtherResources.
    /// </summary>
    private readonly ICollection<string> fontResources;
    private readonly ICollection<string> otherResources;
    private readonly FontStyle fontStyle;
    private readonly bool convertTextToHtml;
    private readonly bool saveAsZip;
    /// <summary>
    /// Stored exactly as given; nothing here checks that the value falls in any range.
    /// </summary>
    private readonly int jpegQuality;
    private readonly string metaFilePath;
    private readonly ByteSignature tempFileService;
    private readonly FontBounds garbageCollector;
    private readonly FlagSet resourceCache;

    /// <summary>
    /// Accepts any values without checks, including nulls and empty directory strings, so a bad
    /// argument only surfaces where a getter's result is later used.
    /// </summary>
    public TextFormatOptions(
      IEntryProvider installedFontCollection,
      string fontsDirectory,
      string resourcesDirectory,
      ICollection<string> fontResources,
      ICollection<string> otherResources,
      FontStyle fontStyle,
      bool convertTextToHtml,
      bool saveAsZip,
      int jpegQuality,
      string metaFilePath,
      ByteSignature tempFileService,
      FontBounds garbageCollector,
      FlagSet resourceCache)
    {
        this.installedFontCollection = installedFontCollection;
        this.fontsDirectory = fontsDirectory;
        this.resourcesDirectory = resourcesDirectory;
        this.fontResources = fontResources;
        this.otherResources = otherResources;
        this.fontStyle = fontStyle;
        this.convertTextToHtml = convertTextToHtml;
        this.saveAsZip = saveAsZip;
        this.jpegQuality = jpegQuality;
        this.metaFilePath = metaFilePath;
        this.tempFileService = tempFileService;
        this.garbageCollector = garbageCollector;
        this.resourceCache = resourceCache;
    }

    public IEntryProvider GetInstalledFontCollection() => this.installedFontCollection;

    public ICollection<string> GetFontResources() => this.fontResources;

    public ICollection<string> GetOtherResources() => this.otherResources;

    public bool GetConvertTextToHtml() => this.convertTextToHtml;

    public bool GetSaveAsZip() => this.saveAsZip;

    public FontStyle GetFontStyle() => this.fontStyle;

    public string GetFontsDirectory() => this.fontsDirectory;

    public string GetResourcesDirectory() => this.resourcesDirectory;

    public int GetJpegQuality() => this.jpegQuality;

    public string GetMetaFilePath() => this.metaFilePath;

    public ByteSignature GetTempFileService() => this.tempFileService;

    public FontBounds GetGarbageCollector() => this.garbageCollector;

    public FlagSet GetResourceCache() => this.resourceCache;
}
