/*
 * Turns an "exactPhraseRedaction" XML element into an ExactPhraseRedaction that uses the phrase,
 * case flag and replacement options parsed from it.
 */
using System.Xml;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Redactions;

internal sealed class ExactPhraseRedactionReader : RedactionOptionsSerializer
{
    public override string GetName()
    {
        return "exactPhraseRedaction";
    }

    public override System.Type GetRedactionType()
    {
        return typeof(ExactPhraseRedaction);
    }

    /// <summary>
    /// Returns only when the replacement options parse to a non-null value and searchPhrase is
    /// non-empty; otherwise it throws. A missing or empty caseSensitive counts as false. Any other
    /// text goes to bool.Parse, which throws unless the text is "true" or "false" in some letter
    /// case.
    /// </summary>
    public override GalnoRas.Redaction.Redaction ReadRedaction(XmlElement element)
    {
        ReplacementOptions options = ParseReplacementOptions(element);
        if (options != null)
        {
            string searchPhrase = element.GetAttribute("searchPhrase");
            string caseSensitive = element.GetAttribute("caseSensitive");
            if (!string.IsNullOrEmpty(searchPhrase))
            {
                return new ExactPhraseRedaction(searchPhrase, bool.Parse(string.IsNullOrEmpty(caseSensitive) ? "false" : caseSensitive), options);
            }
        }
        throw new GalnoRasRedactionException("ExactPhraseRedaction is missing one of its mandatory attributes: search phrase or replacement options.");
    }
}
