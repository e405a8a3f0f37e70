using System;
using System.Linq;
using System.Xml;

/// <summary>
/// Loads the template DTD from the current assembly and resolves no other external entity.
/// </summary>
internal sealed class EmbeddedDtdResolver : XmlUrlResolver
{
    /// <inheritdoc />
    public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
    {
        // Only the last URI segment is compared, ignoring case, so any path ending in
        // template.v1.dtd gets the bundled resource.
        bool isTemplate = absoluteUri.Segments.Last().ToLowerInvariant() == "template.v1.dtd";
        if (isTemplate)
        {
            return typeof(GalnoRas.Parser.Parser).Assembly.GetManifestResourceStream("GalnoRas.Parser.template.dtd");
        }
        // Every other entity gets null instead of the base resolver's lookup.
        return null;
    }
}
