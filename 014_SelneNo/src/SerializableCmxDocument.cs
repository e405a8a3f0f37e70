/*
 * Exposes a supplied page list as a CMX document whose opt-in JSON form holds only the pages
 * field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SelneNo.FileFormats.Cmx.ObjectModel;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SerializableCmxDocument : CmxDocument, IElementContainer
{
    [JsonProperty]
    private IList<CmxPage> pages;

    public SerializableCmxDocument(IList<CmxPage> pages)
    {
        this.pages = pages;
    }

    /// <summary>
    /// Returns the same list reference given to the constructor.
    /// </summary>
    public override IList<CmxPage> Pages
    {
        get
        {
            return this.pages;
        }
    }

    public void ApplySetting(string name, long value, System.Type type)
    {
    }
}
