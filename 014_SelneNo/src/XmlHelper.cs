/*
 * Static XML helpers for metadata. They cut an XML span out of raw bytes, and load and save
 * XmlDocument instances with fixed settings. They also parse arbitrary text by wrapping it in a
 * generated root and import the result into another document. Other helpers walk element trees
 * depth first and read or write ordinary attributes and name="value" pseudo-attributes inside
 * processing instructions.
 */
using System.Xml;

using SelneNo.Xmp.Types;

#pragma warning disable 1591

[Api]
internal static class XmlHelper
{
    // Neutralize Xml reading settings
    private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings
    {
        IgnoreWhitespace = true,
        IgnoreComments = true
    };

    [Api]
    public static System.IO.MemoryStream ExtractXmlSegment( byte[] data)
    {
        // The segment runs from the first '<' to the last '>' inclusive: for bytes "ab<x/>c" the
        // start is 2, the end is 5 and the count is 4. A '>' that comes before every '<' gives a
        // count below 2, and the method returns null.
        var startIndex = System.Array.IndexOf( data, ( byte)'<');
        var lastRChevronIndex = System.Array.LastIndexOf( data, ( byte)'>');
        var count = lastRChevronIndex + 1 - startIndex;
        if ( startIndex < 0 ||
            lastRChevronIndex < 0 ||
            count < 2)
        {
            return null;
        }

        // The stream wraps the caller's array without copying, so later changes to data show
        // through it.
        return new System.IO.MemoryStream( data, startIndex, count);
    }

    [Api]
    public static void SaveXmlDocument( XmlDocument document, System.IO.Stream outStream)
    {
        // The output has no indentation, no line breaks, no XML declaration and no byte order
        // mark. CloseOutput false leaves the caller's stream open after the writer is disposed.
        using ( var writer = XmlWriter.Create( outStream, new XmlWriterSettings
        {
            Indent = false,
            NewLineChars = string.Empty,
            CloseOutput = false,
            OmitXmlDeclaration = true,
            Encoding = new System.Text.UTF8Encoding( false),
        }))
        {
            document.Save( writer);
        }
    }

    [Api]
    public static XmlDocument LoadDocument( byte[] payload)
    {
        return XmlHelper.LoadDocument( new System.IO.MemoryStream( payload));
    }

    [Api]
    public static XmlDocument LoadDocument( System.IO.Stream stream)
    {
        var xmlDocument = CreateDocument();
        // ReaderSettings drops whitespace and comment nodes here. The string overload below uses
        // LoadXml and does not apply these settings.
        xmlDocument.Load( XmlReader.Create( stream, ReaderSettings));
        return xmlDocument;
    }

    [Api]
    public static XmlDocument LoadDocument( string xml)
    {
        var xmlDocument = CreateDocument();
        xmlDocument.LoadXml( xml);
        return xmlDocument;
    }

    public static XmlDocument CreateDocument()
    {
        return new XmlDocument
        {
            XmlResolver = null,
            PreserveWhitespace = false,
        };
    }

    [Api]
    public static bool TryImportElement( object payload, string rootTag, string rootNs, XmlDocument targetXmlDocument,
        out XmlElement outElement)
    {
        outElement = null;

        if ( XmlHelper.TryParseXmlDocument( payload, rootTag, rootNs, out var resultSourceDocument))
        {
            // DocumentElement is the generated wrapper element, so the imported deep copy holds
            // the rootTag element with the payload beneath it.
            outElement = ( XmlElement)targetXmlDocument.ImportNode( resultSourceDocument.DocumentElement, true);
        }

        return outElement != null;
    }

    [Api]
    public static bool TryParseXmlDocument( object payload, string rootTag, string rootNs, out XmlDocument resultDocument)
    {
        resultDocument = null;

        // Any object is turned into text through ToString. A null payload, or text that fails to
        // parse as XML, leaves resultDocument null and returns false.
        var text = payload?.ToString();
        if ( text != null)
        {
            text = XmlHelper.WrapInRoot( text, rootTag, rootNs);
            try
            {
                var xmlDocument = new XmlDocument
                {
                    XmlResolver = null,
                    PreserveWhitespace = false,
                };

                xmlDocument.LoadXml( text);
                resultDocument = xmlDocument;
            }
            catch ( XmlException)
            {
                // Not important
            }
        }

        return resultDocument != null;
    }

    [Api]
    public static XmpValue ToXmpValue( XmlNode node)
    {
        switch ( node.NodeType)
        {
            case XmlNodeType.Attribute:
            case XmlNodeType.Text:
                // Attributes and text nodes yield their plain value. Every other node type yields
                // its inner XML, marked as an element value.
                return node.Value;
            default:
                return new XmpValue( node.InnerXml, XmpValueType.Element);
        }
    }

    [Api]
    public static XmlAttribute GetOrCreateAttribute( XmlElement element, string propName, string nsUri)
    {
        // The lookup is by name only; nsUri is used only when a new attribute has to be created
        // and appended.
        var attr = element.Attributes[propName];
        if ( attr == null)
        {
            if ( nsUri == null)
            {
                attr = element.OwnerDocument.CreateAttribute( propName);
            }
            else
            {
                attr = element.OwnerDocument.CreateAttribute( propName, nsUri);
            }

            element.Attributes.Append( attr);
        }

        return attr;
    }

    [Api]
    public static void SetPseudoAttribute( XmlNode root, string name, string value, string nsUri)
    {
        if ( root is XmlProcessingInstruction processingInstruction)
        {
            if ( XmlHelper.TryGetPseudoAttribute( processingInstruction, name, out var _, out var valueBegin, out var valueLength))
            {
                // The removed span is the whole name="value" text, not just the value, so a null
                // value ends up deleting the pseudo-attribute.
                processingInstruction.Data = processingInstruction.Data.Remove( valueBegin, valueLength);
            }

            if ( value != null)
            {
                // The value is escaped and appended at the end with a leading space, so a replaced
                // attribute moves to the end of Data.
                processingInstruction.Data += $" {name}=\"{System.Security.SecurityElement.Escape( value)}\"";
            }

            return;
        }

        GetOrCreateAttribute( ( XmlElement)root, name, nsUri).Value = value;
    }


    [Api]
    public static string GetPseudoAttributeValue(
        XmlProcessingInstruction processingInstruction,
        string name)
    {
        return XmlHelper.TryGetPseudoAttribute( processingInstruction, name, out var value, out var _, out var _) ? value : null;
    }


    [Api]
    public static System.Collections.Generic.IEnumerable<XmlNode> EnumerateElements( XmlNode root, bool includeRoot)
    {
        // A non-element root yields nothing, even when includeRoot is true.
        if ( root.NodeType != XmlNodeType.Element)
        {
            yield break;
        }

        if ( includeRoot)
        {
            yield return root;
        }

        foreach ( var node in XmlHelper.EnumerateDescendantElements( root))
        {
            yield return node;
        }
    }

    private static System.Collections.Generic.IEnumerable<XmlNode> EnumerateDescendantElements( XmlNode parent)
    {
        if ( parent.ChildNodes == null)
        {
            yield break;
        }

        // Walks depth first in pre-order: each element is yielded before its own descendants, and
        // non-element nodes are skipped.
        foreach ( XmlNode childNode in parent.ChildNodes)
        {
            if ( childNode.NodeType == XmlNodeType.Element)
            {
                yield return childNode;

                foreach ( var node in XmlHelper.EnumerateDescendantElements( childNode))
                {
                    yield return node;
                }
            }
        }
    }

    private static string WrapInRoot( string text, string root, string rootNs)
    {
        var trimmed = text.Trim();
        // Text is returned unchanged only when it neither starts with '<' nor ends with '>'.
        // Otherwise it is placed inside a wrapper that binds root's prefix to rootNs, around an
        // element named root.
        if ( !trimmed.StartsWith( "<") && !trimmed.EndsWith( ">"))
        {
            return text;
        }

        return new System.Text.StringBuilder("<?xml version='1.0'?>").AppendLine()
           .AppendLine( "<!DOCTYPE some_name [<!ENTITY WhatEverYouUse 'copyright'>]>")
           .AppendLine( "<some_name")
           .AppendLine( $" xmlns:{XmlHelper.GetPrefix( root)}=\"{rootNs}\"")
           .AppendLine( ">")
           .AppendLine( $"<{root}>")
           .AppendLine( text)
           .AppendLine( $"</{root}>")
           .AppendLine( "</some_name>").ToString();
    }

    [Api]
    private static string GetPrefix( string txt)
    {
        // "x:foo" gives "x"; text with no colon, or with a colon at index 0, comes back whole.
        var endIndex = txt.IndexOf( ':');
        if ( endIndex > 0)
        {
            return txt.Substring( 0, endIndex);
        }
        else
        {
            return txt;
        }
    }

    [Api]
    private static bool TryGetPseudoAttribute(
        XmlProcessingInstruction processingInstruction,
        string name,
        out string value,
        out int valueBegin,
        out int valueLength)
    {
        if ( processingInstruction == null)
        {
            throw new System.ArgumentNullException( nameof( processingInstruction));
        }

        if ( string.IsNullOrEmpty( name?.Trim()))
        {
            throw new System.ArgumentNullException( nameof( name));
        }

        value = null;
        valueBegin = 0;
        valueLength = 0;

        // Swapping single quotes for double quotes keeps the length, so offsets found in this copy
        // also index the original Data.
        string dataStr = processingInstruction.Data.Replace( '\'', '"');
        if ( string.IsNullOrEmpty( dataStr))
        {
            return false;
        }

        var searchString = name + @"=""";
        var indexOfAttributeName = dataStr.IndexOf( searchString, System.StringComparison.Ordinal);
        if ( indexOfAttributeName < 0)
        {
            return false;
        }

        valueBegin = indexOfAttributeName;

        indexOfAttributeName = indexOfAttributeName + searchString.Length;

        var endIndex = dataStr.IndexOf( '"', indexOfAttributeName);
        if ( endIndex < 0)
        {
            return false;
        }

        // For Data a="1" b="x" and name b, the match is at 6, the value starts at 9 and the
        // closing quote is at 10. So valueBegin is 6, valueLength is 5 (covering b="x") and value
        // is "x".
        valueLength = endIndex - valueBegin + 1;
        var valueLen = endIndex - indexOfAttributeName;
        value = valueLen == 0 ? string.Empty : dataStr.Substring( indexOfAttributeName, valueLen);

        return true;
    }
}
