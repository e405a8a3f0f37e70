/*
 * Reads a metadataSearchRedaction XML element into a MetadataSearchRedaction, using its
 * replacement, valueExpression and keyExpression attributes and the metadata filters read from the
 * same element.
 */
using System;
using System.Xml;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Redactions;
using GalnoRas.Redaction;

internal sealed class MetadataSearchRedactionParser : RedactionOptionsSerializer
{
    /// <summary>
    /// Gets the Redaction node name in the XML configuration.
    /// </summary>
    public override string GetName()
    {
        return "metadataSearchRedaction";
    }
    /// <summary>
    /// Gets the associated Redaction type that the factory produces.
    /// </summary>
    public override Type GetRedactionType()
    {
        return typeof(MetadataSearchRedaction);
    }

    public override Redaction ReadRedaction(XmlElement redactionNode)
    {
        // A missing replacement attribute is passed on as an empty string.
        string replacement = redactionNode.GetAttribute("replacement");
        string valueExpression = redactionNode.GetAttribute("valueExpression");
        string keyExpression = redactionNode.GetAttribute("keyExpression");
        GalnoRas.Redaction.Redactions.MetadataFilters filters = EmailRedactionHandler.ReadMetadataFilters(redactionNode);
        // Only one of the two expressions is required. XmlElement.GetAttribute returns an empty
        // string for a missing attribute, so an element with neither attribute reaches the
        // exception below. For example, valueExpression present and keyExpression absent gives a
        // redaction with an empty key expression.
        if (!string.IsNullOrEmpty(valueExpression) || !string.IsNullOrEmpty(keyExpression))
        {
            return new MetadataSearchRedaction(valueExpression, replacement, keyExpression)
            {
                Filter = filters
            };
        }
        throw new GalnoRasRedactionException("MetadataSearchRedaction is missing one of its mandatory attributes: metadata item name or value regular expression.");
    }
}
