/*
 * Reads geometry from XML attributes and transform strings. ApplyTransform finds rotate,
 * translate, skewX and skewY calls with regular expressions. A second pass pulls the numbers out
 * of each call, and FloatParser parses them. The attribute readers look a name up, strip a unit
 * suffix, parse, and multiply lengths by 39.4. Missing attributes and elements read as an empty
 * string rather than null.
 */
using System.Xml;
using System.Text.RegularExpressions;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

static class SvgTransformParser
{
    /// <summary>
    /// Only the first matched call of each kind is used. A property is set only when its call is
    /// found; otherwise it keeps its current value.
    /// </summary>
    public static void ApplyTransform(string str, OdTransformInfo transformInfo)
    {
        // An optional leading sign followed by digits and dots is matched as one number.
        string number = @"[-+]?[\d\.]+";
        string translate = @"translate\(\s*" + number + @"\s*,\s*" + number + @"\s*\)";

        string rotate = @"rotate\(\s*" + number + @"\s*\)";
        
        string skewY = @"skewY\(\s*" + number + @"\s*\)";

        string skewX = @"skewX\(\s*" + number + @"\s*\)";

        // Each list is built in two steps: first the whole calls, then the numbers inside them, so
        // numbers outside these calls are ignored.
        List<float> angles = ParseFloats(CollectAllMatches(FindMatches(str, rotate), number));
        List<float> offsets = ParseFloats(CollectAllMatches(FindMatches(str, translate), number));
        List<float> skewX_Angles = ParseFloats(CollectAllMatches(FindMatches(str, skewX), number));
        List<float> skewY_Angles = ParseFloats(CollectAllMatches(FindMatches(str, skewY), number));

        if(angles.Count > 0)
        {
            // The rotate value is treated as radians, converted to degrees and subtracted from
            // 360: rotate(1.5708) gives about 90 degrees and so 270.
            transformInfo.RotateAngle =  360 - angles[0]*(float)(180.0 / Math.PI);
        }

        if(offsets.Count > 0)
        {
            // Translation is multiplied by 39.4: translate(2, 1) gives 78.8 and 39.4.
            transformInfo.TranslateX = offsets[0] * 39.4f;
        }

        if(offsets.Count > 1)
        {
            transformInfo.TranslateY = offsets[1] * 39.4f;
        }

        if(skewX_Angles.Count > 0)
        {
            // Skew values are copied without any conversion.
            transformInfo.SkewX =  skewX_Angles[0];
        }

        if(skewY_Angles.Count > 0)
        {
            transformInfo.SkewY =  skewY_Angles[0];
        }
    }

    public static void CollectMatches(string str, string regularExpr, List<string> listToAddMatches)
    {   
        // Matching ignores case, so "Rotate(" also matches; empty matches are skipped.
        foreach(Match matche in Regex.Matches(str, regularExpr, RegexOptions.IgnoreCase))
        {
            if (string.IsNullOrEmpty(matche.Value))
                continue;

            listToAddMatches.Add(matche.Value);
        }
    }

    /// <summary>
    /// Runs the expression over each item in turn and appends every hit to one list, in order.
    /// </summary>
    public static List<string> CollectAllMatches(List<string> list, string regularExpr)
    {   
        List<string> result = new List<string>();
        
        foreach (var item in list)
        {
            CollectMatches(item, regularExpr, result);
        }

        return result;
    }

    public static List<string> FindMatches(string str, string regularExpr)
    {   
        List<string> result = new List<string>();
        
        CollectMatches(str, regularExpr, result);

        return result;
    }

    /// <summary>
    /// Strings that FloatParser rejects are dropped, so the result can be shorter than the input
    /// and later items move to lower indexes.
    /// </summary>
    public static List<float> ParseFloats(IEnumerable<string> strs)
    {
        List<float> result = new List<float>();
        foreach (string strItem in strs)
        {
            float value;
            if (FloatParser.TryParseFloat(strItem, out value))
            {
                result.Add(value);
            }
        }
            return result;
    }

    internal static float ReadFloatAttribute(IEnumerable attributes, string attributeName, string unitStr)
    {
        string str = ReadAttributeText(attributes, attributeName);
        // Replace removes every occurrence of the unit text, not only a trailing one.
        if (!string.IsNullOrEmpty(unitStr))
            str = str.Replace(unitStr, string.Empty);

        float result;
        // The result of TryParseFloat is ignored, so the caller gets whatever the out parameter
        // holds.
        FloatParser.TryParseFloat(str, out result);

        return result;
    }

    internal static string ReadAttributeText(IEnumerable attributes, string attributeName)
    {
        // An XmlAttributeCollection is looked up by name through its indexer. Any other sequence
        // is scanned for the first node whose Name matches exactly.
        XmlAttributeCollection attrs = attributes as XmlAttributeCollection;
        if (attrs != null)
        {
            XmlAttribute attr = attrs[attributeName];
            if (attr != null)
                return attr.Value;
            else
                return string.Empty;
        }

        foreach (XmlNode node in attributes)
        {
            if (node.Name == attributeName)
            {
                return node.Value;
            }
        }
        return string.Empty;
    }

    internal static string ReadNodeText(XmlNodeList nodes, string elementName)
    {
        // Returns the InnerText of the first node with that name, or an empty string when there is
        // none.
        foreach (XmlNode node in nodes)
        {
            if (node.Name == elementName)
            {
                return node.InnerText;
            }
        }
        return string.Empty;
    }

    internal static RectangleF ReadRectangleF(XmlAttributeCollection attributes)
    {
        float x = ReadFloatAttribute(attributes, SvgQuavalior.RectAttribute_X, SvgQuavalior.UnitCm);
        float y = ReadFloatAttribute(attributes, SvgQuavalior.RectAttribute_Y, SvgQuavalior.UnitCm);
        float width = ReadFloatAttribute(attributes, SvgQuavalior.RectAttribute_Width, SvgQuavalior.UnitCm);
        float height = ReadFloatAttribute(attributes, SvgQuavalior.RectAttribute_Height, SvgQuavalior.UnitCm);

        // Each value has the SvgQuavalior.UnitCm text removed before parsing and is then
        // multiplied by 39.4; x="2cm" becomes 78.8 when UnitCm is "cm".
        RectangleF rectangle = new RectangleF(x * 39.4f, y * 39.4f, width * 39.4f, height * 39.4f);
        return rectangle;
    }

    internal static void ReadPointPair(XmlAttributeCollection attributes, out PointF point1, out PointF point2)
    {
        float x1 = ReadFloatAttribute(attributes, SvgQuavalior.LineAttribute_X1, SvgQuavalior.UnitCm);
        float y1 = ReadFloatAttribute(attributes, SvgQuavalior.LineAttribute_Y1, SvgQuavalior.UnitCm);
        float x2 = ReadFloatAttribute(attributes, SvgQuavalior.LineAttribute_X2, SvgQuavalior.UnitCm);
        float y2 = ReadFloatAttribute(attributes, SvgQuavalior.LineAttribute_Y2, SvgQuavalior.UnitCm);

        point1 = new PointF(x1 * 39.4f, y1 * 39.4f);
        point2 = new PointF(x2 * 39.4f, y2 * 39.4f);
    }

    internal static Rectangle ReadViewBox(XmlAttributeCollection attributes)
    {
        string str = ReadAttributeText(attributes, SvgQuavalior.BoxAtribute);
        // A missing or empty viewBox gives the default rectangle 0, 0, 21600, 21600.
        if (string.IsNullOrEmpty(str))
            return new Rectangle(0, 0, 21600, 21600);

        // Splits on single spaces only, so fewer than four parts throws, and parts beyond the
        // fourth are ignored. A part that int.TryParse rejects becomes 0.
        string[] rect = str.Split(' ');
        if(rect.Length < 4)
            throw new ArgumentException(SvgQuavalior.InvalidSvgPath);
        int x, y, width, height;
        int.TryParse(rect[0].Trim(), out x);
        int.TryParse(rect[1].Trim(), out y);
        int.TryParse(rect[2].Trim(), out width);
        int.TryParse(rect[3].Trim(), out height);

        return new Rectangle(x, y, width, height);
    }

    internal static OdObjectKind ParseObjectKind(string xmlClass)
    {
        // Any unmatched or null class maps to OdObjectKind.None.
        switch(xmlClass)
        {
            case SvgQuavalior.RendererName_Section: return OdObjectKind.Section;
            
            case SvgQuavalior.RendererName_Cut: return OdObjectKind.Cut;

            case SvgQuavalior.RendererName_Arc: return OdObjectKind.Arc;

            default: return OdObjectKind.None;
        }
    }

    internal static PointF[] ParsePoints(XmlAttributeCollection attributes, float scaleX, float scaleY, PointF offset)
    {
        string data = ReadAttributeText(attributes, SvgQuavalior.AttributePath);
        // Commas become spaces, so "10,20 30,40" gives four numbers. Tokens that FloatParser
        // rejects are dropped before pairing.
        var d = data.Replace(',', ' ').Split(' ');
        var parsedD = ParseFloats(d).ToArray();
        float x, y;
        var points = new PointF[parsedD.Length/2];
        int counter = 0;
        x = 0;
        y = 0;
        // Consecutive numbers form pairs, each scaled and then offset. With scale 2 and offset
        // (1,1), "10,20 30,40" gives (21,41) and (61,81). With an odd count, the last number is
        // ignored.
        for(int i = 0; i + 1 < parsedD.Length; i+=2)
        {
            x = parsedD[i];
            y = parsedD[i+1];

            x = x * scaleX + offset.X;
            y = y * scaleY + offset.Y;
            points[counter++] = new PointF(x, y);

        }

        return points;
    }
}
