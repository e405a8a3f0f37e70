/*
 * Reads OpenDocument drawing attributes from XML. Transform strings go through two regex passes:
 * one isolates each rotate, translate or skew call, and one pulls the numbers out of it. Attribute
 * values have a unit suffix removed before parsing, and inch values, viewBox rectangles and
 * polygon point lists are turned into drawing coordinates.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects;
using System.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

internal static class OdXmlParser
{
	public static void ApplyTransform(string transform, OdTransformInfo info)
	{
		// A number is an optional minus, digits and an optional fraction, with no plus sign or
		// exponent.
		string number = "(?:\\-)?\\d+(\\.\\d+)?";
		string pattern = "rotate\\(\\s*" + number + "\\s*\\)";
		string pattern2 = "translate\\(\\s*" + number + "\\s*,?\\s*" + number + "\\s*\\)";
		string pattern3 = "skewx\\(\\s*" + number + "\\s*\\)";
		string pattern4 = "skewy\\(\\s*" + number + "\\s*\\)";
		// For example, "rotate(1.5708) translate(2,3)" gives rotations [1.5708] and translations
		// [2, 3]. Only the first value of each kind is used below, and each name must be followed
		// directly by its parenthesis.
		List<float> rotations = OdXmlParser.ParseFloats(OdXmlParser.CollectMatches(OdXmlParser.CollectMatches(transform, pattern), number));
		List<float> translations = OdXmlParser.ParseFloats(OdXmlParser.CollectMatches(OdXmlParser.CollectMatches(transform, pattern2), number));
		List<float> skewsX = OdXmlParser.ParseFloats(OdXmlParser.CollectMatches(OdXmlParser.CollectMatches(transform, pattern3), number));
		List<float> skewsY = OdXmlParser.ParseFloats(OdXmlParser.CollectMatches(OdXmlParser.CollectMatches(transform, pattern4), number));
		if (rotations.Count > 0)
		{
			// Radians times 57.29578 (180/π) give degrees, which are subtracted from 360, so
			// 1.5708 gives about 270.
			info.RotateAngle = 360f - rotations[0] * 57.29578f;
		}
		if (translations.Count > 0)
		{
			// Translation values are multiplied by 39.4, as are the inch values read below, so 2
			// gives 78.8.
			info.TranslateX = translations[0] * 39.4f;
		}
		if (translations.Count > 1)
		{
			info.TranslateY = translations[1] * 39.4f;
		}
		if (skewsX.Count > 0)
		{
			info.SkewX = skewsX[0];
		}
		if (skewsY.Count > 0)
		{
			info.SkewY = skewsY[0];
		}
	}
	public static void CollectMatches(string input, string pattern, List<string> results)
	{
		// Matching ignores case, so skewX matches the skewx pattern; empty matches are skipped.
		MatchCollection matchCollection = Regex.Matches(input, pattern, RegexOptions.IgnoreCase);
		foreach (Match match in matchCollection)
		{
			if (!string.IsNullOrEmpty(match.Value))
			{
				results.Add(match.Value);
			}
		}
	}
	public static List<string> CollectMatches(List<string> inputs, string pattern)
	{
		List<string> list = new List<string>();
		foreach (string current in inputs)
		{
			OdXmlParser.CollectMatches(current, pattern, list);
		}
		return list;
	}
	public static List<string> CollectMatches(string input, string pattern)
	{
		List<string> list = new List<string>();
		OdXmlParser.CollectMatches(input, pattern, list);
		return list;
	}
	public static List<float> ParseFloats(IEnumerable<string> values)
	{
		List<float> list = new List<float>();
		foreach (string current in values)
		{
			float item;
			if (ExpressionEvaluator.TryParseFloat(current, out item))
			{
				list.Add(item);
			}
		}
		return list;
	}
	internal static float ReadFloatAttribute(IEnumerable attributes, string name, string unit)
	{
		string text = OdXmlParser.ReadStringAttribute(attributes, name);
		// The unit is removed wherever it occurs, so "1.5in" becomes "1.5". A missing attribute
		// reaches TryParseFloat as an empty string, and its success flag is not checked.
		if (!string.IsNullOrEmpty(unit))
		{
			text = text.Replace(unit, string.Empty);
		}
		ExpressionEvaluator.TryParseFloat(text, out float result);
		return result;
	}
	internal static string ReadStringAttribute(IEnumerable attributes, string name)
	{
		// An XmlAttributeCollection is looked up by name directly. Any other sequence is scanned,
		// the first node with that name wins, and the empty string is returned when none matches.
		XmlAttributeCollection xmlAttributeCollection = attributes as XmlAttributeCollection;
		if (xmlAttributeCollection != null)
		{
			XmlAttribute xmlAttribute = xmlAttributeCollection[name];
			if (xmlAttribute == null)
			{
				return string.Empty;
			}
			return xmlAttribute.Value;
		}
		else
		{
			foreach (XmlNode xmlNode in attributes)
			{
				if (xmlNode.Name == name)
				{
					return xmlNode.Value;
				}
			}
			return string.Empty;
		}
	}
	internal static string ReadChildText(XmlNodeList nodes, string name)
	{
		foreach (XmlNode xmlNode in nodes)
		{
			if (xmlNode.Name == name)
			{
				return xmlNode.InnerText;
			}
		}
		return string.Empty;
	}
	internal static RectangleF ReadRectangle(XmlAttributeCollection attributes)
	{
		float x = OdXmlParser.ReadFloatAttribute(attributes, "x", "in");
		float y = OdXmlParser.ReadFloatAttribute(attributes, "y", "in");
		float width = OdXmlParser.ReadFloatAttribute(attributes, "width", "in");
		float height = OdXmlParser.ReadFloatAttribute(attributes, "height", "in");
		return new RectangleF(x * 39.4f, y * 39.4f, width * 39.4f, height * 39.4f);
	}
	internal static void ReadPointPair(XmlAttributeCollection attributes, out PointF start, out PointF end)
	{
		float x1 = OdXmlParser.ReadFloatAttribute(attributes, "x1", "in");
		float y1 = OdXmlParser.ReadFloatAttribute(attributes, "y1", "in");
		float x2 = OdXmlParser.ReadFloatAttribute(attributes, "x2", "in");
		float y2 = OdXmlParser.ReadFloatAttribute(attributes, "y2", "in");
		start = new PointF(x1 * 39.4f, y1 * 39.4f);
		end = new PointF(x2 * 39.4f, y2 * 39.4f);
	}
	internal static Rectangle ReadClipBounds(XmlAttributeCollection attributes)
	{
		string text = OdXmlParser.ReadStringAttribute(attributes, "viewBox");
		if (string.IsNullOrEmpty(text))
		{
			// Without a viewBox, the default rectangle is 0,0,21600,21600.
			return new Rectangle(0, 0, 21600, 21600);
		}
		// Values are split on single spaces only, so doubled spaces leave empty entries. Fewer
		// than four values throws, extra ones are ignored, and an entry that int.TryParse rejects
		// becomes 0.
		string[] array = text.Split(new char[]
		{
			' '
		});
		if (array.Length < 4)
		{
			throw new ArgumentException("The viewBox attribute should contain 4 numeric values.");
		}
		int.TryParse(array[0].Trim(), out int x);
		int.TryParse(array[1].Trim(), out int y);
		int.TryParse(array[2].Trim(), out int width);
		int.TryParse(array[3].Trim(), out int height);
		return new Rectangle(x, y, width, height);
	}
	internal static OdObjectKind ParseObjectKind(string kind)
	{
		// Comparisons are exact and case-sensitive; any other string, including null, gives None.
		if (!(kind == "section"))
		{
			if (!(kind == "cut"))
			{
				if (kind == "arc")
				{
					return OdObjectKind.Arc;
				}
			}
			else
			{
				return OdObjectKind.Cut;
			}
		}
		else
		{
			return OdObjectKind.Section;
		}
		return OdObjectKind.None;
	}
	internal static PointF[] ParsePolygonPoints(XmlAttributeCollection attributes, float scaleX, float scaleY, PointF origin)
	{
		float x = 0f;
		float y = 0f;
		// Commas become spaces, so "0,0 10,5" yields 0 0 10 5, which is paired into points, and an
		// odd trailing value is dropped. Each point is scaled and then offset: with scaleX 2,
		// scaleY 3 and origin (1,1), (10,5) becomes (21,16).
		float[] values = OdXmlParser.ParseFloats(OdXmlParser.ReadStringAttribute(attributes, "points").Replace(',', ' ').Split(new char[]
		{
			' '
		})).ToArray<float>();
		PointF[] points = new PointF[values.Length / 2];
		int index = 0;
		for (int i = 0; i + 1 < values.Length; i += 2)
		{
			x = values[i];
			y = values[i + 1];
			x = x * scaleX + origin.X;
			y = y * scaleY + origin.Y;
			points[index] = new PointF(x, y);
			index++;
		}
		return points;
	}
}
