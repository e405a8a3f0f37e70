/*
 * Stores namespace declarations for an rdf:RDF element as attributes, keyed by prefix after
 * XmlText2.StripXmlnsPrefix; the constructor registers the RDF namespace. Lookups work both ways,
 * from prefix to URI and from URI to name. GetXmpRepresentation renders the opening tag with one
 * xmlns attribute per property, a literal {0} placeholder and the closing tag, leaving inner
 * content to be formatted in later.
 */
using System.Text;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class RdfNamespaceElement : XmpElementBase, IXmpType
{
    public RdfNamespaceElement()
    {
        this.AddNamespace("xmlns:rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#");
    }

    /// <summary>
    /// Both arguments must be non-empty. The prefix goes through the same stripping as in
    /// GetNamespaceUri, so adding and reading use the same key.
    /// </summary>
    public void AddNamespace(string prefix, string namespaceUri)
    {
        Guard.ThrowIfNullOrEmpty(prefix, "prefix");
        Guard.ThrowIfNullOrEmpty(namespaceUri, "namespaceUri");
        string name = XmlText2.StripXmlnsPrefix(prefix);
        this.SetAttribute(name, namespaceUri);
    }

    public string GetNamespaceUri(string prefix)
    {
        Guard.ThrowIfNullOrEmpty(prefix, "prefix");
        var name = XmlText2.StripXmlnsPrefix(prefix);
        return this.GetAttribute(name);
    }

    /// <summary>
    /// Linear scan that returns the name of the first property whose value string equals the URI
    /// ordinally, or null when none does.
    /// </summary>
    public string FindPropertyName(string namespaceUri)
    {
        Guard.ThrowIfNullOrEmpty(namespaceUri, "namespaceUri");
        foreach (var property in this.GetProperties().Values)
        {
            if (object.Equals(namespaceUri, property.Value.ToString()))
            {
                return property.Name;
            }
        }

        return null;
    }

    public string GetXmpRepresentation()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat("<{0}", "rdf:RDF");
        foreach (var property in GetProperties().Values)
        {
            stringBuilder.AppendFormat(" xmlns:{0}=\"{1}\"", property.Name, property.Value);
        }
        stringBuilder.Append('>');
        // Appended as literal text, not formatted here, so a later string.Format call can insert
        // the body.
        stringBuilder.Append("{0}");
        stringBuilder.AppendFormat("</{0}>", "rdf:RDF");
        return stringBuilder.ToString();
    }
}
