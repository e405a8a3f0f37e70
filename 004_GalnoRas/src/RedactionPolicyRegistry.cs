/*
 * Maps redaction serializers by element name and by redaction type name, and uses these maps to
 * read and write a "redactionPolicy" XML document. Initialize builds both maps together on first
 * access. ParsePolicy looks up each child element's local name in the name map. SerializePolicy
 * looks up each redaction's runtime type name in the type map and writes an element named by that
 * handler's GetName, so parsing the output finds the same handler again.
 */
using System;
using System.Xml;
using System.Collections.Generic;

internal static class RedactionPolicyRegistry
{
    private static object syncRoot = new object();
    private static Dictionary<string, RedactionOptionsSerializer> handlersByName = null;
    private static Dictionary<string, RedactionOptionsSerializer> handlersByType = null;

    public static Dictionary<string, RedactionOptionsSerializer> HandlersByName()
    {
        if (handlersByName == null)
        {
            Initialize();
        }
        return handlersByName;
    }

    public static Dictionary<string, RedactionOptionsSerializer> HandlersByType()
    {
        if (handlersByType == null)
        {
            Initialize();
        }
        return handlersByType;
    }

    /// <summary>
    /// Builds both maps into locals under syncRoot and publishes them only when complete, so the
    /// null checks in the accessors never see a half-filled map. A second call rebuilds and
    /// replaces both maps.
    /// </summary>
    internal static void Initialize()
    {
        lock (syncRoot)
        {
            Dictionary<string, RedactionOptionsSerializer> byType = new Dictionary<string, RedactionOptionsSerializer>();
            Dictionary<string, RedactionOptionsSerializer> byName = new Dictionary<string, RedactionOptionsSerializer>();
            RedactionOptionsSerializer[] array = new RedactionOptionsSerializer[8]
            {
                new AnnotationRedactionLoader(),
                new CellColumnRedactionReader(),
                new PatternRedactionHandler(),
                new RegexRedactionFactory(),
                new EmailRedactionHandler(),
                new ExactPhraseRedactionReader(),
                new ImageAreaRedactionLoader(),
                new MetadataSearchRedactionParser()
            };
            for (int i = 0; i < array.Length; i++)
            {
                RedactionOptionsSerializer handler = array[i];
                // Dictionary.Add throws ArgumentException if two handlers report the same name, so
                // element names stay unique.
                byName.Add(handler.GetName(), handler);
                string name = handler.GetRedactionType().Name;
                // Several handlers may share a redaction type, and only the first in array order
                // is kept for serializing. For example, if the fourth and fifth handlers report
                // one type, SerializePolicy writes the fourth handler's element name.
                if (!byType.ContainsKey(name))
                {
                    byType.Add(name, handler);
                }
            }
            handlersByType = byType;
            handlersByName = byName;
        }
    }

    internal static GalnoRas.Redaction.Redaction[] ParsePolicy(XmlDocument document)
    {
        XmlElement xmlElement = default;
        // LocalName ignores any namespace prefix, and any other root element name throws below.
        if (document.DocumentElement.LocalName == "redactionPolicy")
        {
            List<GalnoRas.Redaction.Redaction> list = new List<GalnoRas.Redaction.Redaction>();
            foreach (object childNode in document.DocumentElement.ChildNodes)
            {
                // Text, whitespace and comment nodes are skipped, and only elements become
                // redactions, kept in document order. A root with no child elements yields an
                // empty array.
                if (!(childNode is XmlElement xmlElement2))
                {
                    continue;
                }
                xmlElement = xmlElement2;
                if (xmlElement != null)
                {
                    if (HandlersByName().ContainsKey(xmlElement.LocalName))
                    {
                        RedactionOptionsSerializer handler = HandlersByName()[xmlElement.LocalName];
                        list.Add(handler.ReadRedaction(xmlElement));
                        continue;
                    }
                    throw new InvalidOperationException($"{xmlElement.Name} - invalid configuration node");
                }
            }
            return list.ToArray();
        }
        throw new InvalidOperationException($"{document.DocumentElement.Name} - invalid configuration node");
    }

    internal static XmlDocument SerializePolicy(GalnoRas.Redaction.Redaction[] redactions)
    {
        XmlDocument xmlDocument = new XmlDocument();
        XmlElement xmlElement = xmlDocument.CreateElement("redactionPolicy");
        xmlDocument.AppendChild(xmlElement);
        // The declaration has no encoding or standalone attribute and is inserted before the root
        // so it comes first.
        XmlDeclaration newChild = xmlDocument.CreateXmlDeclaration("1.0", null, null);
        xmlDocument.InsertBefore(newChild, xmlElement);
        foreach (GalnoRas.Redaction.Redaction obj in redactions)
        {
            // Matching uses the simple type name only, so a derived redaction type with a
            // different name is not found and throws.
            string name = obj.GetType().Name;
            if (HandlersByType().ContainsKey(name))
            {
                RedactionOptionsSerializer handler = HandlersByType()[name];
                XmlElement xmlElement2 = xmlDocument.CreateElement(handler.GetName());
                handler.WriteRedaction(xmlElement2, obj);
                xmlElement.AppendChild(xmlElement2);
                continue;
            }
            throw new InvalidOperationException($"{name} - unsupported redaction type");
        }
        return xmlDocument;
    }
}
