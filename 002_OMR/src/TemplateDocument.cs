using System.Collections.Generic;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;

/// <summary>
/// JSON form template. Order fixes the field order in the written file, with Version first.
/// </summary>
internal sealed class TemplateDocument
{
    [JsonProperty("Version", Order = 1)]
    internal readonly string Version = "2.3";

    private string _name;
    private List<OmrPage> _omrPages;
    private string _templateId;
    private bool _finalizationComplete;
    private bool _isGenerated;

    internal TemplateDocument()
    {
        // Starts with an empty page list so AddPage never meets null, though deserialising may
        // still assign null.
        Pages = new List<OmrPage>();
    }

    [JsonProperty("Name", Order = 2)]
    internal string Name
    {
        get => _name;
        set => _name = value;
    }

    [JsonProperty("Pages", Order = 3)]
    internal List<OmrPage> Pages
    {
        get => _omrPages;
        set => _omrPages = value;
    }

    [JsonProperty("TemplateId", Order = 4)]
    internal string TemplateId
    {
        get => _templateId;
        set => _templateId = value;
    }

    [JsonProperty("FinalizationComplete", Order = 5)]
    internal bool FinalizationComplete
    {
        get => _finalizationComplete;
        set => _finalizationComplete = value;
    }

    [JsonProperty("IsGenerated", Order = 6)]
    internal bool IsGenerated
    {
        get => _isGenerated;
        set => _isGenerated = value;
    }

    /// <summary>
    /// Pages are added in call order, and the page number follows the position in the list.
    /// </summary>
    internal OmrPage AddPage(int width, int height)
    {
        var page = new OmrPage();
        page.Width = width;
        page.Height = height;
        page.ImageFormat = StringResolver.Lookup(-1098457334);
        Pages.Add(page);
        return page;
    }
}
