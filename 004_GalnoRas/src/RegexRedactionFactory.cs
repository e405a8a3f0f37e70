/*
 * Builds a RegexRedaction from an XML element registered as "regexRedaction". Both the replacement
 * options parsed by the base and a non-empty regularExpression attribute are required.
 */
using System.Text.RegularExpressions;
using System.Xml;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Redactions;

internal sealed class RegexRedactionFactory : RedactionOptionsSerializer
{
	public override string GetName()
	{
		return "regexRedaction";
	}

	public override System.Type GetRedactionType()
	{
		return typeof(RegexRedaction);
	}

	public override Redaction ReadRedaction(XmlElement element)
	{
		ReplacementOptions options = ParseReplacementOptions(element);
		if (options != null)
		{
			string attribute = element.GetAttribute("regularExpression");
			// GetAttribute returns an empty string for a missing attribute, so this one check
			// covers both the absent and the blank case.
			if (!string.IsNullOrEmpty(attribute))
			{
				// The pattern uses default Regex options; an invalid pattern throws
				// ArgumentException here, not the redaction exception below.
				return new RegexRedaction(new Regex(attribute), options);
			}
		}
		throw new GalnoRasRedactionException("RegexRedaction is missing one of its mandatory attributes: regular expression or replacement options.");
	}
}
