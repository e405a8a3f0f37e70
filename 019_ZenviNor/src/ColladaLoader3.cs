/// <summary>
/// Deserializes a COLLADA document from a stream with XmlSerializer and keeps the result for
/// GetCollada. The reader runs without namespace processing and without an XML resolver. Elements
/// and attributes that the serializer does not map do not cause failure; the two handlers record
/// each one as a formatted string. TryLoad returns false when the root cannot be deserialized, when
/// the result is not the expected type, or when any exception is thrown.
/// </summary>
internal sealed class ColladaLoader3
{
    private System.Collections.Generic.List<string> unknownNodes;
    private System.Collections.Generic.List<string> unknownAttributes;
    private ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada;
    internal ColladaLoader3()
    {
        this.unknownAttributes = new System.Collections.Generic.List<string>();
        this.unknownNodes = new System.Collections.Generic.List<string>();
    }
    /// <summary>
    /// Returns null until a TryLoad call has deserialized a document.
    /// </summary>
    internal ZenviNor.FileFormats.Collada.FileParser.Elements.Collada GetCollada()
    {
        ColladaLoader3 local = this;
        return local.collada;
    }
    internal bool TryLoad(System.IO.Stream a)
    {
        System.Xml.XmlTextReader xmlTextReader;
        System.Xml.Serialization.XmlSerializer xmlSerializer;
        bool result;
        try
        {
            xmlTextReader = new System.Xml.XmlTextReader(a);
            xmlTextReader.Namespaces = false;
            xmlTextReader.XmlResolver = null;
            xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ZenviNor.FileFormats.Collada.FileParser.Elements.Collada));
            xmlSerializer.UnknownNode += new System.Xml.Serialization.XmlNodeEventHandler(this.OnUnknownNode);
            xmlSerializer.UnknownAttribute += new System.Xml.Serialization.XmlAttributeEventHandler(this.OnUnknownAttribute);
            // CanDeserialize checks whether the reader sits on a root element this serializer
            // accepts; when it does not, collada keeps whatever value it had before.
            if (xmlSerializer.CanDeserialize(xmlTextReader))
            {
                this.collada = (xmlSerializer.Deserialize(xmlTextReader) as ZenviNor.FileFormats.Collada.FileParser.Elements.Collada);
                // The as cast yields null for an unexpected type, which makes the result false.
                return this.collada != null;
            }
            result = false;
        }
        catch (System.Exception)
        {
            // Parse errors are not rethrown; false is returned.
            return false;
        }
        return result;
    }
    private void OnUnknownNode(object a, System.Xml.Serialization.XmlNodeEventArgs b)
    {
        ColladaLoader3 local = this;
        // Each entry joins resource-string separators with the node name and its text.
        local.unknownNodes.Add(ResourceStrings2.GetString(-923277283) + b.Name + ResourceStrings2.GetString(-923330448) + b.Text);
    }
    private void OnUnknownAttribute(object a, System.Xml.Serialization.XmlAttributeEventArgs b)
    {
        System.Xml.XmlAttribute attr = b.Attr;
        // Each entry wraps the attribute name and value in resource-string separators.
        this.unknownAttributes.Add(ResourceStrings2.GetString(-923276831) + attr.Name + ResourceStrings2.GetString(-923329880) + attr.Value + ResourceStrings2.GetString(-923333390));
    }
}
