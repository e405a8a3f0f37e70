/*
 * Turns a JSON string into a DataTable, or into a result resolved from a DataSet, by going through
 * XML. ConvertJson detects a top-level array and wraps it under a generated element name, then
 * converts the text to an XmlDocument. It marks or removes empty elements, loads the XML into a
 * DataSet, drops rows flagged as empty arrays and converts column types according to the mode.
 * Arrays, and uniform repeated roots when values are not trimmed, return the first table; other
 * input goes to DataSetXmlMapper.ResolveXmlResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

internal sealed class JsonDataSetConverter
{
	internal object ConvertJson(string src, SimpleValueParseOptions options)
	{
		bool flag = IsArray(src);
		XmlDocument xmlDocument = ParseJson(src, flag, options);
		XmlDocument xmlDocument_ = xmlDocument;
		MarkEmptyNodes(xmlDocument_, "_32FBD34A-2E27-495C-96FE-CC48EC4F120C");
		DataSet src2 = ToDataSet(xmlDocument);
		ConvertColumns(src2, options);
		if (flag || !options.GetTrimValues() && IsUniformArray(xmlDocument))
		{
			return src2.Tables[0];
		}
		return DataSetXmlMapper.ResolveXmlResult(src2, xmlDocument, options.GetTrimValues(), false);
	}

	private static void ConvertColumns(DataSet src, SimpleValueParseOptions options)
	{
		// The option values travel to the type conversion inside ColumnNameSet; InferTypes first
		// infers column types and then runs the converter limited to the DateTime type.
		ColumnNameSet odataUnlockerFinder = new ColumnNameSet(options.GetValues());
		switch (options.GetMode())
		{
		case JsonSimpleValueBehavior.Default:
			DataSetTypeConverter.ConvertColumnTypes(src, odataUnlockerFinder);
			break;
		case JsonSimpleValueBehavior.InferTypes:
			DataTypeInferrer.ConvertColumnTypes(src);
			DataSetTypeConverter.ConvertColumnTypes(src, new Type[1] { DateTimeTypes.DateTimeType }, odataUnlockerFinder);
			break;
		default:
			throw new InvalidOperationException();
		}
	}

	private static XmlDocument ParseJson(string src, bool isArray, SimpleValueParseOptions options)
	{
		Guid guid = Guid.NewGuid();
		// A random name cannot clash with JSON keys; '[1,2]' becomes '{ _<32 hex digits>: [1,2] }'
		// so the converter gets an object with a single property.
		string elemName = "_" + guid.ToString("N");
		if (isArray)
		{
			src = $"{{ {elemName}: {src} }}";
		}
		try
		{
			RenderOptions4 settings = new RenderOptions4();
			settings.SetText(elemName);
			settings.SetEnabled(true);
			// Verbose output is requested only when types are to be inferred.
			settings.SetVerbose(options.GetMode() == JsonSimpleValueBehavior.InferTypes);
			settings.SetNumberHandling(DateFormatMode.Default);
			return JsonXmlConverter.ParseXmlWithSettings(src, settings);
		}
		catch (InvalidStateException ex)
		{
			// Parser failures are rethrown as InvalidOperationException with the parser's message
			// appended.
			throw new InvalidOperationException("There is an error on reading the JSON. " + ex.Message, ex);
		}
	}

	private static DataSet ToDataSet(XmlDocument xmlDoc)
	{
		MemoryStream memoryStream = new MemoryStream();
		// The XML is serialized to memory and rewound so that DataSet.ReadXml reads it from the
		// start.
		XmlReaderFactory.Save(xmlDoc, memoryStream);
		memoryStream.Position = 0L;
		DataSet dataSet = new DataSet();
		dataSet.ReadXml(memoryStream);
		DataSet dataSet_ = dataSet;
		RemoveEmptyArrayRows(dataSet_);
		return dataSet;
	}

	private static void RemoveEmptyArrayRows(DataSet ds)
	{
		foreach (DataTable table in ds.Tables)
		{
			int i = table.Rows.Count - 1;
			if (table.Columns["_3CEA27C9-DD7D-4935-9FD9-79B0CE397135"] == null)
			{
				continue;
			}
			// Walks backwards so deleting rows does not shift the ones not yet visited; tables
			// without the marker column are skipped.
			for (; i >= 0; i--)
			{
				DataRow dataRow = table.Rows[i];
				if ((dataRow["_3CEA27C9-DD7D-4935-9FD9-79B0CE397135"].ToString() == "EmptyArray"))
				{
					dataRow.Delete();
				}
			}
		}
	}

	private static void MarkEmptyNodes(XmlDocument xDoc, string arrayFlagName)
	{
		ChangeList<string> parents = new ChangeList<string>();
		// The first pass records each parent\name key that has child elements; the second pass
		// uses those keys to prune empty duplicates.
		CollectParents(xDoc, parents);
		CleanNodes(xDoc, parents, arrayFlagName);
	}

	private static void CollectParents(XmlNode node, ChangeList<string> deletedNodes)
	{
		bool flag = false;
		for (int i = 0; i < node.ChildNodes.Count; i++)
		{
			XmlNode xmlNode = node.ChildNodes[i];
			if ((xmlNode.NodeType != XmlNodeType.Attribute) && (xmlNode.NodeType != XmlNodeType.Element))
			{
				continue;
			}
			// flag limits each node to one entry, and an entry is added only for an element whose
			// parent is also an element.
			if (!flag && (node.NodeType == XmlNodeType.Element) && (node.ParentNode.NodeType == XmlNodeType.Element))
			{
				string fullParentName = GetFullName(node);
				deletedNodes.Add(fullParentName);
				flag = true;
			}
			if (xmlNode.NodeType == XmlNodeType.Element)
			{
				CollectParents(xmlNode, deletedNodes);
			}
		}
	}

	private static void CleanNodes(XmlNode node, ChangeList<string> deletedNodes, string arrayFlagName)
	{
		if (node.HasChildNodes)
		{
			// Children are visited in reverse so removing one does not shift the rest.
			for (int num = node.ChildNodes.Count - 1; num >= 0; num--)
			{
				XmlNode xmlNode = node.ChildNodes[num];
				if (xmlNode.NodeType == XmlNodeType.Element)
				{
					CleanNodes(xmlNode, deletedNodes, arrayFlagName);
				}
			}
			// An element that is left without children after pruning gets the flag attribute with
			// an empty value.
			if ((node.NodeType == XmlNodeType.Element) && (!node.HasChildNodes))
			{
				((XmlElement)node).SetAttribute(arrayFlagName, string.Empty);
			}
		}
		else if (!TextUtilities.HasText(node.Value))
		{
			// A leaf for which TextUtilities.HasText reports no text is removed when the same
			// parent\name key has children elsewhere, e.g. an empty items\item next to a filled
			// one.
			string fullName = GetFullName(node);
			if (deletedNodes.Contains(fullName))
			{
				node.ParentNode.RemoveChild(node);
			}
		}
	}

	private static string GetFullName(XmlNode xmlNode)
	{
		// The key spans only two levels, so same-named pairs under different ancestors share one
		// key.
		return xmlNode.ParentNode.Name + "\\" + xmlNode.Name;
	}

	private static bool IsArray(string text)
	{
		if (text == null)
		{
			return false;
		}
		foreach (char c in text)
		{
			if (!char.IsWhiteSpace(c))
			{
				// Only the first non-whitespace character decides; null, empty or all-whitespace
				// text is not treated as an array.
				return c == '[';
			}
		}
		return false;
	}

	private static bool IsUniformArray(XmlDocument xmlDocument)
	{
		XmlNode xmlNode = xmlDocument.ChildNodes[0];
		if (!xmlNode.HasChildNodes)
		{
			return false;
		}
		// Several root children count as uniform only when they all share the first child's name;
		// a single child needs the marker attribute to equal 'Array'.
		if (xmlNode.ChildNodes.Count > 1)
		{
			string name = xmlNode.ChildNodes[0].Name;
			for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
			{
				if (xmlNode.ChildNodes[i].Name != name)
				{
					return false;
				}
			}
			return true;
		}
		if (xmlNode.ChildNodes[0].Attributes == null)
		{
			return false;
		}
		XmlAttribute xmlAttribute = xmlNode.ChildNodes[0].Attributes["_3CEA27C9-DD7D-4935-9FD9-79B0CE397135"];
		if (xmlAttribute != null)
		{
			return xmlAttribute.Value == "Array";
		}
		return false;
	}

	/// <summary>
	/// Holds the option values and is passed to DataSetTypeConverter as its IDateParser.
	/// </summary>
	private sealed class ColumnNameSet : DataSetTypeConverter.IDateParser
	{
		private readonly IEnumerable<string> values;

		internal ColumnNameSet(IEnumerable<string> values)
		{
			this.values = values;
		}
	}
}
