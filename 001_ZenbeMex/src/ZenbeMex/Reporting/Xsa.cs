/*
 * Runs an XPath query over an XML document supplied as bytes, with optional namespace prefixes. It
 * retries with reformatted expressions when the first query finds nothing, or when the matches
 * come from one particular namespace. A Dta cache, when given, holds both the parsed document and
 * each query result, keyed by xmlData. b turns a result list into text, and c decides whether b
 * joins all nodes or takes only the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ZenbeMex.Reporting;

internal static class Xsa
{
	internal static IList<XmlNode> a(byte[] documentData, string xpath, string namespaceData, string xmlData, Dta cache)
	{
		IList<XmlNode> list = new List<XmlNode>();
		try
		{
			// The document lookup runs before the result-cache check, so even a cached result
			// needs the document to load or be cached first.
			XmlDocument xmlDocument = Xsa.LoadDocument(documentData, xmlData, cache);
			if (cache != null && cache.j(xmlData, xpath))
			{
				return cache.g(xmlData, xpath);
			}
			IDictionary<string, string> dictionary = Xsa.ParseNamespaces(namespaceData);
			list = Leb.x(xmlDocument.DocumentElement, xpath, dictionary);
			// An empty result gets one retry with the expression wrapped by a format string,
			// unless the expression already starts with a given prefix.
			if (list.Count == 0 && !xpath.StartsWith(iEb.i(-612900202), StringComparison.Ordinal))
			{
				list = Leb.x(xmlDocument.DocumentElement, string.Format(iEb.i(-612922053), xpath), dictionary);
			}
			if (Xsa.c(list))
			{
				// The key stays empty when no prefix maps to that namespace or when no namespaces
				// were given.
				string key = string.Empty;
				foreach (KeyValuePair<string, string> keyValuePair in dictionary ?? new Dictionary<string, string>())
				{
					if (iEb.i(-613172923) == keyValuePair.Value)
					{
						key = keyValuePair.Key;
						break;
					}
				}
				string xpath2 = string.Format(iEb.i(-613172995), xpath, key);
				list = Leb.x(xmlDocument.DocumentElement, xpath2, dictionary);
			}
			if (cache != null)
			{
				cache.k(xmlData, xpath, list);
			}
			return list;
		}
		catch
		{
		}
		// Any failure, including a duplicate prefix in ParseNamespaces, ends here and returns the
		// list as it stood: empty, or the result of an earlier query step.
		return list;
	}

	internal static string b(IList<XmlNode> nodes)
	{
		if (nodes.Count == 0)
		{
			return string.Empty;
		}
		// Only nodes from that one namespace are joined with a separator; otherwise the first
		// node's text alone is returned.
		if (!c(nodes))
		{
			return nodes[0].InnerText;
		}
		StringBuilder builder = new StringBuilder();
		int count = nodes.Count;
		for (int index = 0; index < count; index++)
		{
			builder.Append(nodes[index].InnerText);
			if (index != count - 1)
			{
				builder.Append(iEb.i(-613076570));
			}
		}
		return builder.ToString();
	}

	internal static bool c(IList<XmlNode> nodes)
	{
		return nodes.Count > 0 && nodes[0].NamespaceURI == iEb.i(-613172923);
	}

	private static IDictionary<string, string> ParseNamespaces(string namespaceData)
	{
		if (!VO.d(namespaceData))
		{
			return null;
		}
		Lua lua = new Lua(iEb.i(-613173039) + namespaceData + iEb.i(-613173230), (IDictionary<string, string>)null);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		lua.q();
		while (lua.v(false))
		{
			dictionary.Add(lua.z(), lua.B());
		}
		return dictionary;
	}

	private static XmlDocument LoadDocument(byte[] documentData, string xmlData, Dta cache)
	{
		// The document cache is keyed by xmlData alone, so documentData is ignored on a hit.
		if (cache != null && cache.i(xmlData))
		{
			return cache.f(xmlData);
		}
		XmlDocument xmlDocument = Leb.h(new MemoryStream(documentData), true);
		if (cache != null)
		{
			cache.l(xmlData, xmlDocument);
		}
		return xmlDocument;
	}
}
