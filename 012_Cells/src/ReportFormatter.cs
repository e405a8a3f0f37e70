/*
 * Walks the child elements of a parsed markup tree and applies them to the workbook model. Targets
 * are document property setters, media items loaded from disk or from a profile's embedded parts,
 * spans and styled entries of a range group, and typed named values in a cell map. Element names
 * and style keys are compared with pooled strings, and elements that match nothing are ignored.
 * Style attributes pass through ParseStyleString into a key/value table, which ApplyCellStyle maps
 * onto the cell's formatting objects with ParseColor for colours. Value names pass through
 * DecodeName before being stored.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class ReportFormatter
{
    public static void ApplyProperties(Node2 node, DocumentProperties2 properties)
    {
        // Each child element's text goes to the setter whose pooled name matches. The first match
        // wins and unmatched elements are skipped.
        for (Node2 child = node.bwuv(); child != null; child = child.bwux())
        {
            if (child.bwuk == NodeKind2.Element)
            {
                ElementNode5 element = (ElementNode5) child;
                string text = element.kjb();
                string name = element.bwum;
                if (name == StringPool.Lookup(-187871040))
                    properties.TextEight(text);
                else if (name == StringPool.Lookup(-187870990))
                    properties.TextTwelve(text);
                else if (name == StringPool.Lookup(-187870996))
                    properties.TextFifteen(text);
                else if (name == StringPool.Lookup(-187871018))
                    properties.TextEighteen(text);
                else if (name == StringPool.Lookup(-187871100))
                    properties.TextFive(text);
                else if (name == StringPool.Lookup(-187871049))
                    properties.TextTen(text);
                else if (name == StringPool.Lookup(-187871068))
                    properties.TextThree(text);
                else if (name == StringPool.Lookup(-187871083))
                    properties.TextFour(text);
            }
        }
    }

    internal static void LoadIncludes(ElementNode5 parent, MediaItem media, string baseDirectory, ColorProfile profile)
    {
        for (Node2 child = parent.bwuv(); child != null; child = child.bwux())
        {
            if (child.bwuk == NodeKind2.Element)
            {
                ElementNode5 element = (ElementNode5) child;
                string name = child.bwum;
                // One pooled name loads a file, another applies nested media options, and any
                // other element is skipped.
                if (!(name == StringPool.Lookup(-187870361)))
                {
                    if (!(name == StringPool.Lookup(-187870345)))
                        continue;
                    ReportFormatter.ApplyMediaOptions(element, media);
                    continue;
                }
                // The path is baseDirectory joined directly to the attribute value, so
                // baseDirectory must already end with a separator when one is needed.
                string fileName = element.bibm(StringPool.Lookup(-187815067));
                media.bxba(baseDirectory + fileName);
                // media.Title() is read back as the full path. When no file exists there, the
                // profile is asked to fill an EmbeddedPart and supply its stream.
                if (!File.Exists(media.Title()))
                {
                    EmbeddedPart part = new EmbeddedPart();
                    part.bdkk = fileName;
                    part.bdkl = media.Title();
                    profile.FillContext(part);
                    Stream stream = part.bdku();
                    if (stream != null)
                    {
                        // Selected is set only when a stream is found, and is true only when the
                        // profile is an EntryStreamStore. Without a stream the media item gets no
                        // content.
                        media.Selected = profile is EntryStreamStore;
                        media.bxay(stream);
                        continue;
                    }
                    continue;
                }
                // The opened stream is handed to the media item and is not closed here.
                FileStream fileStream = File.OpenRead(media.Title());
                media.bxay((Stream) fileStream);
            }
        }
    }

    private static void ApplyMediaOptions(ElementNode5 parent, MediaItem media)
    {
        for (Node2 child = parent.bwuv(); child != null; child = child.bwux())
        {
            if (child.bwuk == NodeKind2.Element)
            {
                string name = child.bwum;
                if (name == StringPool.Lookup(-187870394))
                {
                    media.bxay(Anchor.Absolute);
                }
                else if (name == StringPool.Lookup(-187870382))
                {
                    // Relative anchoring applies only when media.Kind() is non-zero; otherwise the
                    // current anchor stays.
                    if (media.Kind() != 0)
                        media.bxay(Anchor.Relative);
                }
                else if (name == StringPool.Lookup(-187870418))
                {
                    // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                    // spaces, and throws FormatException otherwise.
                    media.bxay(bool.Parse(child.kjb()));
                }
                else if (name == StringPool.Lookup(-187870403))
                {
                    media.bxba(bool.Parse(child.kjb()));
                }
            }
        }
    }

    /// <summary>
    /// Removes every occurrence of four pooled substrings, one after another.
    /// </summary>
    public static string StripUnits(string text) => text.Replace(StringPool.Lookup(-187870233), string.Empty).Replace(StringPool.Lookup(-187721542), string.Empty).Replace(StringPool.Lookup(-187706211), string.Empty).Replace(StringPool.Lookup(-187746057), string.Empty);

    internal static void ApplyStyles(ElementNode5 parent, RangeGroup group, Worksheet3 worksheet)
    {
        for (Node2 child = parent.bwuv(); child != null; child = child.bwux())
        {
            if (child.bwuk == NodeKind2.Element)
            {
                string name = child.bwum;
                if (name == StringPool.Lookup(-187870225))
                {
                    // A comma-separated list of references; each becomes a span added through
                    // FindOrInsertSpan.
                    foreach (string reference in child.kjb().Split(','))
                    {
                        CellRange6 range;
                        // A reference containing '$' is resolved through the worksheet into an
                        // area, whose first column, first row, width and height build the span.
                        // Any other reference is trimmed and parsed directly.
                        if (reference.IndexOf('$') != -1)
                        {
                            CellRange4 area = worksheet.opj().aifk(reference);
                            range = CellRange6.bhma(area.FirstColumn(), area.FirstRow(), area.Width(), area.Height());
                        }
                        else
                            range = (CellRange6) CellRange6.bhma(reference.Trim(), true);
                        group.FindOrInsertSpan(range);
                    }
                }
                else if (name == StringPool.Lookup(-187870221))
                {
                    string type = string.Empty;
                    string left = string.Empty;
                    string top = string.Empty;
                    ArgumentKind argumentKind;
                    CellKind7 cellKind;
                    // One table shared by all style children. ParseStyleString clears it on each
                    // call, so only the declarations of the last style child survive.
                    Hashtable styles = new Hashtable();
                    for (Node2 item = child.bwuv(); item != null; item = item.bwux())
                    {
                        string itemName = item.bwum;
                        if (itemName == StringPool.Lookup(-187870269))
                        {
                            type = item.kjb();
                        }
                        else if (itemName == StringPool.Lookup(-187870253))
                        {
                            left = item.kjb();
                            // A non-empty value is XML-escaped and prefixed with a pooled string;
                            // an empty one stays empty.
                            if (!string.IsNullOrEmpty(left))
                                left = StringPool.Lookup(-187751041) + StyleFormatter.EscapeXmlValue(left);
                        }
                        else if (itemName == StringPool.Lookup(-187870298))
                        {
                            top = item.kjb();
                            if (!string.IsNullOrEmpty(top))
                                top = StringPool.Lookup(-187751041) + StyleFormatter.EscapeXmlValue(top);
                        }
                        else if (itemName == StringPool.Lookup(-187870283))
                        {
                            ReportFormatter.ParseStyleString(((ElementNode5) item).bibm(StringPool.Lookup(-187746081)), styles);
                        }
                    }
                    // A blank or whitespace-only type gives a Comment entry with Rectangle
                    // arguments. Otherwise the type string is parsed into the argument kind for a
                    // Shape entry.
                    if (string.IsNullOrEmpty(type.Trim()))
                    {
                        cellKind = CellKind7.Comment;
                        argumentKind = ArgumentKind.Rectangle;
                    }
                    else
                    {
                        argumentKind = ColorParser.tmw(type);
                        cellKind = CellKind7.Shape;
                    }
                    // AddStyledEntry returns the new entry's index, which is looked up to receive
                    // the styles.
                    int index = group.AddStyledEntry(cellKind, argumentKind, left, top);
                    ReportFormatter.ApplyCellStyle(styles, group[index]);
                }
            }
        }
    }

    private static void ApplyCellStyle(Hashtable styles, Cell4 cell)
    {
        string style = string.Empty;
        string color = string.Empty;
        // Hashtable key order is unspecified. So when both the all-sides border key and a
        // single-side key are present, which setting ends up last is not fixed.
        foreach (string key in styles.Keys)
        {
            string value = (string) styles[(object) key];
            if (key == StringPool.Lookup(-187870325))
            {
                cell.arqy().bmjm(ReportFormatter.ParseColor(value));
            }
            else if (key == StringPool.Lookup(-187870280))
            {
                // The flag is true only when the value equals the pooled literal exactly, with
                // case counted.
                cell.arqy().bmkp().tig(StringPool.Lookup(-187747539).Equals(value));
            }
            else if (key == StringPool.Lookup(-187870310))
            {
                cell.arqy().bmkp().tip(StringPool.Lookup(-187870669).Equals(value));
            }
            else if (key == StringPool.Lookup(-187870650))
            {
                cell.arqy().bmkp().tit(StringPool.Lookup(-187867513).Equals(value));
            }
            else if (key == StringPool.Lookup(-187870626))
            {
                cell.arqy().bmkp().tig(ColorParser.tmx(value));
            }
            else if (key == StringPool.Lookup(-187747500))
            {
                cell.arqy().bmkp().tig(ReportFormatter.ParseColor(value));
            }
            else if (key == StringPool.Lookup(-187867377))
            {
                // Unless the lowercased value contains a pooled token, its last space-separated
                // word is the colour and the rest is the style. "dashed red" gives colour "red"
                // and style "dashed". A value with no space is all colour with an empty style.
                // When the token is present, pooled defaults are used for both.
                if (-1 == value.ToLower().IndexOf(StringPool.Lookup(-187703450)))
                {
                    int index = value.LastIndexOf(' ');
                    color = value.Substring(index + 1).Trim();
                    style = value.Substring(0, value.Length - color.Length).Trim();
                }
                else
                {
                    color = StringPool.Lookup(-187870715);
                    style = StringPool.Lookup(-187703450);
                }
                // Style and colour both go to the same side through uvw overloads, style first.
                cell.arqy().bmju()[BorderSide.TopBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.TopBorder].uvw(ReportFormatter.ParseColor(color));
            }
            else if (key == StringPool.Lookup(-187867362))
            {
                // Same split as for the top border, applied to the right side.
                if (-1 == value.ToLower().IndexOf(StringPool.Lookup(-187703450)))
                {
                    int index = value.LastIndexOf(' ');
                    color = value.Substring(index + 1).Trim();
                    style = value.Substring(0, value.Length - color.Length).Trim();
                }
                else
                {
                    color = StringPool.Lookup(-187870715);
                    style = StringPool.Lookup(-187703450);
                }
                cell.arqy().bmju()[BorderSide.RightBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.RightBorder].uvw(ReportFormatter.ParseColor(color));
            }
            else if (key == StringPool.Lookup(-187867157))
            {
                if (-1 == value.ToLower().IndexOf(StringPool.Lookup(-187703450)))
                {
                    int index = value.LastIndexOf(' ');
                    color = value.Substring(index + 1).Trim();
                    style = value.Substring(0, value.Length - color.Length).Trim();
                }
                else
                {
                    color = StringPool.Lookup(-187870715);
                    style = StringPool.Lookup(-187703450);
                }
                cell.arqy().bmju()[BorderSide.BottomBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.BottomBorder].uvw(ReportFormatter.ParseColor(color));
            }
            else if (key == StringPool.Lookup(-187867193))
            {
                if (-1 == value.ToLower().IndexOf(StringPool.Lookup(-187703450)))
                {
                    int index = value.LastIndexOf(' ');
                    color = value.Substring(index + 1).Trim();
                    style = value.Substring(0, value.Length - color.Length).Trim();
                }
                else
                {
                    color = StringPool.Lookup(-187870715);
                    style = StringPool.Lookup(-187703450);
                }
                cell.arqy().bmju()[BorderSide.LeftBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.LeftBorder].uvw(ReportFormatter.ParseColor(color));
            }
            else if (key == StringPool.Lookup(-187867603))
            {
                // Same split, applied to all four sides at once.
                if (-1 == value.ToLower().IndexOf(StringPool.Lookup(-187703450)))
                {
                    int index = value.LastIndexOf(' ');
                    color = value.Substring(index + 1).Trim();
                    style = value.Substring(0, value.Length - color.Length).Trim();
                }
                else
                {
                    color = StringPool.Lookup(-187870715);
                    style = StringPool.Lookup(-187703450);
                }
                cell.arqy().bmju()[BorderSide.TopBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.TopBorder].uvw(ReportFormatter.ParseColor(color));
                cell.arqy().bmju()[BorderSide.RightBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.RightBorder].uvw(ReportFormatter.ParseColor(color));
                cell.arqy().bmju()[BorderSide.BottomBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.BottomBorder].uvw(ReportFormatter.ParseColor(color));
                cell.arqy().bmju()[BorderSide.LeftBorder].uvw(ColorParser.tmz(style));
                cell.arqy().bmju()[BorderSide.LeftBorder].uvw(ReportFormatter.ParseColor(color));
            }
            else if (key == StringPool.Lookup(-187870604))
            {
                int index = value.LastIndexOf(' ');
                // A value with no space, or equal to the pooled value, resets to None with black.
                // Otherwise the order is the reverse of borders: the last word is the style and
                // the rest the colour, so "red dashed" gives style "dashed" and colour "red".
                if (-1 == index || StringPool.Lookup(-187885819).Equals(value))
                {
                    cell.arqy().bmjm(BorderStyle4.None);
                    cell.arqy().bmjl(Color.Black);
                }
                else
                {
                    string lineStyle = value.Substring(index).Trim();
                    string lineColor = value.Substring(0, value.Length - lineStyle.Length).Trim();
                    cell.arqy().bmjm(ColorParser.tna(lineStyle));
                    cell.arqy().bmjl(ReportFormatter.ParseColor(lineColor));
                }
            }
        }
    }

    private static Color ParseColor(string text)
    {
        // Text containing '#' has a pooled substring removed and is parsed by agrz; any other text
        // goes to agvf.
        return text.IndexOf('#') != -1 ? ColorCodec.agrz(text.Replace(StringPool.Lookup(-187750772), string.Empty)) : ColorCodec.agvf(text);
    }

    private static void ParseStyleString(string text, Hashtable styles)
    {
        text = text.Trim();
        styles.Clear();
        // Declarations are split on ';' and each one on ':', and only the first two pieces are
        // used, so "a: 1; b:2:3" gives a→"1" and b→"2". Entries with an empty key or no ':' are
        // skipped. A repeated key throws from Hashtable.Add.
        string[] declarations = text.Split(';');
        string[] parts = (string[]) null;
        for (int index = 0; index < declarations.Length; ++index)
        {
            declarations[index] = declarations[index].Trim();
            if (!string.IsNullOrEmpty(declarations[index]))
            {
                parts = declarations[index].Split(':');
                parts[0] = parts[0].Trim();
                if (!string.IsNullOrEmpty(parts[0]) && parts.Length > 1)
                    styles.Add((object) parts[0], (object) parts[1].Trim());
            }
        }
    }

    [ToggleAttribute(true)]
    public static void ApplyValues(Node2 node, CellMap map)
    {
        for (Node2 child = node.bwuv(); child != null; child = child.bwux())
        {
            if (child.bwuk == NodeKind2.Element)
            {
                ElementNode5 element = (ElementNode5) child;
                // The type attribute chooses how SetValue converts the element text.
                string type = element.bibm(StringPool.Lookup(-187870709));
                ReportFormatter.SetValue(element.bwum, element.kjb(), type, map);
            }
        }
    }

    [ToggleAttribute(true)]
    private static void SetValue(string name, string text, string type, CellMap map)
    {
        name = ReportFormatter.DecodeName(name);
        // A type that matches none of the four pooled names stores nothing.
        if (type == StringPool.Lookup(-187870689))
        {
            map.avly(name, TextHelper.ParseTimestamp(text));
        }
        else if (type == StringPool.Lookup(-187811481))
        {
            // The boolean is true only when the text exactly equals the pooled literal.
            map.avly(name, text.Equals(StringPool.Lookup(-187720485)));
        }
        else if (type == StringPool.Lookup(-187816308))
        {
            double number = StyleFormatter.ParseDouble(text);
            map.avly(name, number);
        }
        else if (type == StringPool.Lookup(-187747879))
        {
            map.avly(name, text);
        }
    }

    private static string DecodeName(string name)
    {
        // A name starting with the pooled prefix loses its first two characters.
        if (name.StartsWith(StringPool.Lookup(-187867627)))
            name = name.Substring(2);
        int length1 = name.Length;
        StringBuilder stringBuilder = new StringBuilder();
        for (int index1 = 0; index1 < length1; ++index1)
        {
            char ch1 = name[index1];
            // Recognises _xHHHH_ escapes: '_' then 'x', four hex digits, then '_', all within the
            // string. Example "A_x0020_B": at index 1 the hex "0020" is 32, so ' ' is appended and
            // the index jumps to 7; the loop then moves to 'B', giving "A B".
            if (ch1 == '_' && index1 + 6 < length1 && name[index1 + 1] == 'x' && name[index1 + 6] == '_')
            {
                bool flag = true;
                StringBuilder sb = new StringBuilder();
                for (int index2 = index1 + 2; index2 < index1 + 6; ++index2)
                {
                    if (!ReportFormatter.IsHexDigit(name[index2]))
                    {
                        flag = false;
                        break;
                    }
                    sb.Append(name[index2]);
                }
                // If a digit is not hex, the '_' is kept as it stands and scanning resumes at the
                // next character.
                if (flag)
                {
                    char ch2 = (char) Convert.ToInt32(sb.ToString(), 16);
                    stringBuilder.Append(ch2);
                    index1 += 6;
                    continue;
                }
                stringBuilder.Append(ch1);
                continue;
            }
            stringBuilder.Append(ch1);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Accepts ASCII hex digits only, in either case.
    /// </summary>
    private static bool IsHexDigit(char c) => c >= '0' && c <= '9' || c >= 'a' && c <= 'f' || c >= 'A' && c <= 'F';
}
