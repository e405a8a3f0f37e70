/*
 * Reads text layout and formatting values out of a nested key/value tree held in a dictionary,
 * using ValueTreeAccessor to look up lists, dictionaries and paths by key. Per-entry settings for
 * the "Path" and "Font" groups are built by merging a shared "<prefix>.dic" dictionary with one
 * indexed element of "<prefix>Set", and the paragraph and character readers then walk those merged
 * dictionaries. When parsing with defaults, a base format is first read from the first element of
 * the "DefPara" or "DefTextStyle" list, and the entry's own properties are laid over it. Frame
 * bounds are read from and written back to the first "Geometry" element, scaled on the way out and
 * unscaled on the way in. A conversion failure inside any property loop is rethrown as a
 * ParseException that names the offending key.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Holds one tree and reads from it on demand; nothing is cached, so every getter looks its keys up
/// again on each call.
/// </summary>
[Tag]
internal sealed class TextSettingsReader
{
    /// <summary>
    /// Root of the value tree; every lookup starts here, and SetFrameBounds writes into a list
    /// reached from it.
    /// </summary>
    private Dictionary<string, object> data;

    public TextSettingsReader(Dictionary<string, object> data)
    {
        this.data = data;
    }

    public string GetName()
    {
        string result = ValueTreeAccessor.GetString2(this.data, "LocalName");
        return result;
    }

    /// <summary>
    /// Counts the elements of the list under "Path"; GetRowCount does the same for "Font". The
    /// indexed readers use the separate "PathSet" and "FontSet" keys.
    /// </summary>
    public int GetColumnCount()
    {
        int result = ValueTreeAccessor.GetList(this.data, "Path").Count;
        return result;
    }

    public int GetRowCount()
    {
        int result = ValueTreeAccessor.GetList(this.data, "Font").Count;
        return result;
    }

    /// <summary>
    /// The margins and line spacing each come from a single ResolvePath key and are unboxed with a
    /// (double) cast, so the stored value must be a boxed double; a boxed int or any other type
    /// throws InvalidCastException instead of converting.
    /// </summary>
    public double GetLeftMargin()
    {
        double result = (double)ValueTreeAccessor.ResolvePath(this.data, "ObjectX");
        return result;
    }

    public double GetRightMargin()
    {
        double result = (double)ValueTreeAccessor.ResolvePath(this.data, "LocationX");
        return result;
    }

    public double GetTopMargin()
    {
        double result = (double)ValueTreeAccessor.ResolvePath(this.data, "LocationY");
        return result;
    }

    public double GetBottomMargin()
    {
        double result = (double)ValueTreeAccessor.ResolvePath(this.data, "ObjectY");
        return result;
    }

    public double GetLineSpacing()
    {
        double result = (double)ValueTreeAccessor.ResolvePath(this.data, "Version");
        return result;
    }

    /// <summary>
    /// The index selects an element of "PathSet", merged with "Path.dic" by ReadIndexedSettings;
    /// GetCharacterSettings does the same with "FontSet" and "Font.dic".
    /// </summary>
    public Dictionary<string, object> GetParagraphSettings(int index)
    {
        Dictionary<string, object> result = this.ReadIndexedSettings("Path", index);
        return result;
    }

    public Dictionary<string, object> GetCharacterSettings(int index)
    {
        Dictionary<string, object> result = this.ReadIndexedSettings("Font", index);
        return result;
    }

    /// <summary>
    /// Starts from a blank ParagraphFormat and fills it from two keys of the merged settings:
    /// "SingleParaProps" supplies the format itself, and "Geometry" supplies two cached arrays.
    /// With neither key present, the blank format is returned.
    /// </summary>
    public ParagraphFormat ReadParagraphFormat(int index)
    {
        ParagraphFormat result = new ParagraphFormat();
        foreach (KeyValuePair<string, object> keyValuePair in this.GetParagraphSettings(index))
        {
            if (keyValuePair.Key.Equals("SingleParaProps"))
            {
                Dictionary<string, object> v = (Dictionary<string, object>)keyValuePair.Value;
                // The result is replaced here by a new object built from the defaults, so cache
                // arrays set from "Geometry" earlier in the enumeration are dropped along with the
                // old object.
                result = this.ParseParagraphFormat(v, true);
            }
            if (keyValuePair.Key.Equals("Geometry"))
            {
                foreach (KeyValuePair<string, object> keyValuePair2 in (Dictionary<string, object>)keyValuePair.Value)
                {
                    try
                    {
                        // Only "Bounds" and "Transform" are read: "Bounds" feeds the word spacing
                        // cache and "Transform" feeds the letter spacing cache. Any other Geometry
                        // key is ignored.
                        if (keyValuePair2.Key.Equals("Bounds") || keyValuePair2.Key.Equals("Transform"))
                        {
                            double[] v2 = this.ToDoubleArray(keyValuePair2);
                            if (keyValuePair2.Key.Equals("Bounds"))
                            {
                                result.SetWordSpacingCache(v2);
                            }
                            if (keyValuePair2.Key.Equals("Transform"))
                            {
                                result.SetLetterSpacingCache(v2);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        throw new ParseException("error setting " + keyValuePair2.Key + " attribute ", exception);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Looks for "FontFace", then its "Properties" dictionary, and parses that over the default
    /// text style. If either key is missing, null is returned, so callers must handle null.
    /// </summary>
    public TextFormat ReadCharacterFormat(int index)
    {
        TextFormat result = null;
        foreach (KeyValuePair<string, object> keyValuePair in this.GetCharacterSettings(index))
        {
            if (keyValuePair.Key.Equals("FontFace"))
            {
                foreach (KeyValuePair<string, object> keyValuePair2 in (Dictionary<string, object>)keyValuePair.Value)
                {
                    if (keyValuePair2.Key.Equals("Properties"))
                    {
                        Dictionary<string, object> v = (Dictionary<string, object>)keyValuePair2.Value;
                        result = this.ParseTextFormat(v, true);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the integers in "FontSet"; GetCharacterIndexes reads "PathSet".
    /// </summary>
    public List<int> GetParagraphIndexes()
    {
        List<int> result = this.ReadIntList("Font");
        return result;
    }

    public List<int> GetCharacterIndexes()
    {
        List<int> result = this.ReadIntList("Path");
        return result;
    }

    /// <summary>
    /// Builds one ImageHeaderInfo per dictionary in the "Message" list, keeping the list order.
    /// Keys other than the four handled below are ignored, and a failed cast or conversion on any
    /// key aborts the whole read with a ParseException.
    /// </summary>
    public List<ImageHeaderInfo> ReadStyleEntries()
    {
        List<ImageHeaderInfo> result = new List<ImageHeaderInfo>();
        List<object> list = ValueTreeAccessor.GetList(this.data, "Message");
        int num = list.Count;
        for (int i = 0; i < num; i++)
        {
            Dictionary<string, object> dictionary = (Dictionary<string, object>)list[i];
            ImageHeaderInfo headerInfo = new ImageHeaderInfo();
            foreach (KeyValuePair<string, object> keyValuePair in dictionary)
            {
                try
                {
                    if (keyValuePair.Key.Equals("m_AME"))
                    {
                        byte[] array = (byte[])keyValuePair.Value;
                        bool bigEndian = false;
                        // A two-byte prefix of 254,255 or 63,63 is stripped before decoding, and
                        // big-endian decoding is chosen only when the first byte is 254. An array
                        // shorter than two bytes throws on this index check, which the catch turns
                        // into a ParseException.
                        if ((array[0] == 254 && array[1] == 255) || (array[0] == 63 && array[1] == 63))
                        {
                            bigEndian = array[0] == 254;
                            byte[] array2 = new byte[array.Length - 2];
                            Array.Copy(array, 2, array2, 0, array2.Length);
                            array = array2;
                        }
                        // Without the 254 prefix, including after a 63,63 prefix, the bytes are
                        // decoded with the encoding that EncodingHelper returns for "unicode".
                        headerInfo.SetLabel(bigEndian
                            ? System.Text.Encoding.BigEndianUnicode.GetString(array, 0, array.Length)
                            : EncodingHelper.GetEncodingByName("unicode").GetString(array, 0, array.Length));
                    }
                    // The X origin is stored as the width and the Y origin as the height;
                    // Convert.ToInt32 accepts any convertible numeric or numeric string.
                    if (keyValuePair.Key.Equals("m_nMessageOriginX"))
                    {
                        headerInfo.SetWidth(Convert.ToInt32(keyValuePair.Value));
                    }
                    if (keyValuePair.Key.Equals("m_nMessageOriginY"))
                    {
                        headerInfo.SetHeight(Convert.ToInt32(keyValuePair.Value));
                    }
                    if (keyValuePair.Key.Equals("m_bUseOutline"))
                    {
                        // Only a value that converts to exactly 1 sets the flag; 0, 2 or any other
                        // number leaves it false.
                        headerInfo.SetHasAlpha(Convert.ToInt32(keyValuePair.Value) == 1);
                    }
                }
                catch (Exception exception)
                {
                    throw new ParseException("error setting " + keyValuePair.Key + " attribute ", exception);
                }
            }
            result.Add(headerInfo);
        }
        return result;
    }

    /// <summary>
    /// Picks the position of the largest value in "FontSet", then returns the "FontFace" dictionary
    /// of the merged "Font" settings at that position. For example, FontSet [3,7,7,2] gives index
    /// 1. An empty FontSet gives -1, and the list lookup in ReadIndexedSettings then throws.
    /// </summary>
    public Dictionary<string, object> GetDominantCharacterSettings()
    {
        Dictionary<string, object> result = this.GetCharacterSettings(this.FindMaxIndex(this.GetParagraphIndexes()));
        return ValueTreeAccessor.GetDictionary(result, "FontFace");
    }

    /// <summary>
    /// Linear scan for the first position of the maximum. Because the comparison is strict, ties
    /// keep the earlier index, and the start value of -1 means an empty list, or one with only
    /// values of -1 or less, returns -1. For example, [4,9,9,1] returns 1.
    /// </summary>
    public int FindMaxIndex(List<int> values)
    {
        int num = -1;
        int result = -1;
        for (int i = 0; i < values.Count; i++)
        {
            if (values[i] > num)
            {
                num = values[i];
                result = i;
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the first Geometry element's "Bounds" as [left, top, right, bottom], multiplies each
    /// value by the scale, and converts the result to position and size. For example,
    /// [10,20,110,70] at scale 2 gives x=20, y=40, width=200, height=100. A missing or empty
    /// Geometry list, or a missing Bounds key, returns RectangleF.Empty.
    /// </summary>
    internal RectangleF GetFrameBounds(float scale)
    {
        List<object> list = ValueTreeAccessor.GetList(this.data, "Geometry");
        RectangleF result = RectangleF.Empty;
        if (list != null && list.Count > 0)
        {
            Dictionary<string, object> dictionary = ValueTreeAccessor.GetDictionary(list[0], "SubSetElement");
            if (dictionary.ContainsKey("Bounds"))
            {
                List<object> list2 = (List<object>)dictionary["Bounds"];
                double num = PdfValueSerializer.ToDouble(list2[0]) * (double)scale;
                double num2 = PdfValueSerializer.ToDouble(list2[1]) * (double)scale;
                double num3 = PdfValueSerializer.ToDouble(list2[2]) * (double)scale;
                double num4 = PdfValueSerializer.ToDouble(list2[3]) * (double)scale;
                double width = num3 - num;
                double height = num4 - num2;
                result = new RectangleF((float)num, (float)num2, (float)width, (float)height);
            }
        }
        return result;
    }

    /// <summary>
    /// Inverse of GetFrameBounds: it divides the rectangle's edges by the scale and stores them as
    /// [left, top, right, bottom]. It only overwrites an existing Bounds list and does nothing if
    /// Geometry or Bounds is absent.
    /// </summary>
    internal void SetFrameBounds(RectangleF bounds, float scale)
    {
        List<object> list = ValueTreeAccessor.GetList(this.data, "Geometry");
        if (list != null && list.Count > 0)
        {
            Dictionary<string, object> dictionary = ValueTreeAccessor.GetDictionary(list[0], "SubSetElement");
            if (dictionary.ContainsKey("Bounds"))
            {
                List<object> list2 = (List<object>)dictionary["Bounds"];
                // The division is done in float and then rounded to 5 decimals as a double. For
                // example, Left 20 at scale 2 stores 10.0, so a Get after a Set returns the same
                // rectangle up to float precision.
                list2[0] = (double)Math.Round((double)(bounds.Left / scale), 5);
                list2[1] = (double)Math.Round((double)(bounds.Top / scale), 5);
                list2[2] = (double)Math.Round((double)(bounds.Right / scale), 5);
                list2[3] = (double)Math.Round((double)(bounds.Bottom / scale), 5);
            }
        }
    }

    /// <summary>
    /// Each element is unboxed with an (int) cast, so only boxed ints are accepted; a boxed long or
    /// double throws InvalidCastException.
    /// </summary>
    protected List<int> ReadIntList(string prefix)
    {
        List<int> result = new List<int>();
        foreach (object obj in ValueTreeAccessor.GetList(this.data, prefix + "Set"))
        {
            result.Add((int)obj);
        }
        return result;
    }

    /// <summary>
    /// Merges the shared "&lt;prefix&gt;.dic" dictionary with element [index] of
    /// "&lt;prefix&gt;Set". An index outside that list throws ArgumentOutOfRangeException.
    /// </summary>
    protected Dictionary<string, object> ReadIndexedSettings(string prefix, int index)
    {
        Dictionary<string, object> result = ValueTreeAccessor.MergeDictionaries(ValueTreeAccessor.GetDictionary(this.data, prefix + ".dic"), ValueTreeAccessor.GetList(this.data, prefix + "Set")[index]);
        return result;
    }

    /// <summary>
    /// The default is the first element of "DefPara", parsed with useDefaults false so that reading
    /// defaults does not recurse into itself. An empty "DefPara" list throws.
    /// </summary>
    private ParagraphFormat ReadDefaultParagraphFormat()
    {
        Dictionary<string, object> defaults = (Dictionary<string, object>)ValueTreeAccessor.GetList(this.data, "DefPara")[0];
        return this.ParseParagraphFormat(defaults, false);
    }

    /// <summary>
    /// Optionally seeds the result from the defaults, then overwrites only the properties found
    /// under "ParaProps". Every other top-level key is ignored, and properties that are absent keep
    /// their default or blank values.
    /// </summary>
    private ParagraphFormat ParseParagraphFormat(Dictionary<string, object> properties, bool useDefaults)
    {
        ParagraphFormat paragraphFormat;
        if (useDefaults)
        {
            paragraphFormat = this.ReadDefaultParagraphFormat();
        }
        else
        {
            paragraphFormat = new ParagraphFormat();
        }
        foreach (KeyValuePair<string, object> keyValuePair in properties)
        {
            if (keyValuePair.Key.Equals("ParaProps"))
            {
                foreach (KeyValuePair<string, object> keyValuePair2 in (Dictionary<string, object>)keyValuePair.Value)
                {
                    try
                    {
                        if (keyValuePair2.Key.Equals("alignment"))
                        {
                            paragraphFormat.Justification = Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("firstlineindent"))
                        {
                            paragraphFormat.FirstLineIndent = Convert.ToDouble(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("startindent"))
                        {
                            paragraphFormat.StartIndent = Convert.ToDouble(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("endindent"))
                        {
                            paragraphFormat.EndIndent = Convert.ToDouble(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("spacebefore"))
                        {
                            paragraphFormat.SpaceBefore = Convert.ToDouble(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("spaceafter"))
                        {
                            paragraphFormat.SpaceAfter = Convert.ToDouble(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("autohyphenate"))
                        {
                            // Compares the boxed value with the string "true", so only a string
                            // value "true" sets the flag; a boxed bool true or any other value
                            // yields false. The same rule applies to hanging, burasagari and
                            // everyLineComposer.
                            paragraphFormat.AutoHyphenate = keyValuePair2.Value.Equals("true");
                        }
                        if (keyValuePair2.Key.Equals("hyphenatedWordSize"))
                        {
                            paragraphFormat.HyphenatedWordSize = Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("prehyphen"))
                        {
                            paragraphFormat.PreHyphen = Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("posthyphen"))
                        {
                            paragraphFormat.PostHyphen = Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("consecutiveHyphens"))
                        {
                            paragraphFormat.ConsecutiveHyphens = Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("zone"))
                        {
                            paragraphFormat.Zone = Convert.ToDouble(keyValuePair2.Value);
                        }
                        // All three spacing keys share one list-to-array conversion, and the
                        // result is assigned to the field that matches the key.
                        if (keyValuePair2.Key.Equals("wordspacing") || keyValuePair2.Key.Equals("letterspacing") || keyValuePair2.Key.Equals("glyphspacing"))
                        {
                            double[] value = this.ToDoubleArray(keyValuePair2);
                            if (keyValuePair2.Key.Equals("wordspacing"))
                            {
                                paragraphFormat.WordSpacing = value;
                            }
                            if (keyValuePair2.Key.Equals("letterspacing"))
                            {
                                paragraphFormat.LetterSpacing = value;
                            }
                            if (keyValuePair2.Key.Equals("glyphspacing"))
                            {
                                paragraphFormat.GlyphSpacing = value;
                            }
                        }
                        if (keyValuePair2.Key.Equals("AutoLeading"))
                        {
                            paragraphFormat.AutoLeading = Convert.ToDouble(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("leadingType"))
                        {
                            // The integer is cast straight to LeadingMode; C# does not check the
                            // value, so numbers outside the declared members are stored as-is.
                            paragraphFormat.LeadingType = (LeadingMode)Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("hanging"))
                        {
                            paragraphFormat.Hanging = keyValuePair2.Value.Equals("true");
                        }
                        if (keyValuePair2.Key.Equals("burasagari"))
                        {
                            paragraphFormat.Burasagari = keyValuePair2.Value.Equals("true");
                        }
                        if (keyValuePair2.Key.Equals("kinsoku_order"))
                        {
                            paragraphFormat.KinsokuOrder = Convert.ToInt32(keyValuePair2.Value);
                        }
                        if (keyValuePair2.Key.Equals("everyLineComposer"))
                        {
                            paragraphFormat.EveryLineComposer = keyValuePair2.Value.Equals("true");
                        }
                    }
                    catch (Exception exception)
                    {
                        throw new ParseException("error setting " + keyValuePair2.Key + " attribute ", exception);
                    }
                }
            }
        }
        return paragraphFormat;
    }

    /// <summary>
    /// Takes the first element of "DefTextStyle" and parses its "Properties" without defaults. If
    /// that key is missing, a blank TextFormat is returned.
    /// </summary>
    private TextFormat ReadDefaultTextFormat()
    {
        TextFormat textFormat = new TextFormat();
        foreach (KeyValuePair<string, object> keyValuePair in (Dictionary<string, object>)ValueTreeAccessor.GetList(this.data, "DefTextStyle")[0])
        {
            if (keyValuePair.Key.Equals("Properties"))
            {
                Dictionary<string, object> v = (Dictionary<string, object>)keyValuePair.Value;
                textFormat = this.ParseTextFormat(v, false);
            }
        }
        return textFormat;
    }

    /// <summary>
    /// Optionally seeds the result from the default text style, then lays each recognised key over
    /// it. Boolean keys use (bool) unboxing, so a stored string such as "true" throws here and is
    /// rethrown as a ParseException.
    /// </summary>
    private TextFormat ParseTextFormat(Dictionary<string, object> properties, bool useDefaults)
    {
        TextFormat textFormat;
        if (useDefaults)
        {
            textFormat = this.ReadDefaultTextFormat();
        }
        else
        {
            textFormat = new TextFormat();
        }
        foreach (KeyValuePair<string, object> keyValuePair in properties)
        {
            try
            {
                if (keyValuePair.Key.Equals("facenum"))
                {
                    textFormat.SetIndent(Convert.ToInt32(keyValuePair.Value));
                }
                if (keyValuePair.Key.Equals("gridFit"))
                {
                    textFormat.SetLineSpacing(Convert.ToDouble(keyValuePair.Value));
                }
                if (keyValuePair.Key.Equals("AutoLeading"))
                {
                    textFormat.SetWordWrap((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("Kerning"))
                {
                    textFormat.SetRightMargin(Convert.ToDouble(keyValuePair.Value));
                }
                if (keyValuePair.Key.Equals("LetterTracking"))
                {
                    textFormat.SetLeftMargin(Convert.ToDouble(keyValuePair.Value));
                }
                if (keyValuePair.Key.Equals("BaselineShift"))
                {
                    textFormat.SetTabStop(Convert.ToInt32(keyValuePair.Value));
                }
                if (keyValuePair.Key.Equals("Ligatures"))
                {
                    textFormat.SetAutoSize((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("DiscLigatures"))
                {
                    textFormat.SetBold((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("Cursive"))
                {
                    textFormat.SetItalic((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("Swash"))
                {
                    textFormat.SetUnderline((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("ContextualAlternates"))
                {
                    textFormat.SetStrikeout((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("Leading"))
                {
                    textFormat.SetPadding(Convert.ToInt32(keyValuePair.Value));
                }
                // "BaseScaling" is handled twice: here as the baseline value, and again below,
                // where the capped flag is set when the value is exactly 1. The second check uses
                // an (int) unboxing cast, so a non-int value passes Convert here but throws there.
                if (keyValuePair.Key.Equals("BaseScaling"))
                {
                    textFormat.SetBaseline(Convert.ToInt32(keyValuePair.Value));
                }
                // An empty dictionary is skipped. Otherwise "Type" is stored first and then read
                // back as the colour model for "Color", so SetRotation must run before
                // GetRotation; a missing "Type" or "Color" throws KeyNotFoundException.
                if (keyValuePair.Key.Equals("Underline"))
                {
                    Dictionary<string, object> dictionary = (Dictionary<string, object>)keyValuePair.Value;
                    if (dictionary.Count > 0)
                    {
                        textFormat.SetRotation(Convert.ToInt32(dictionary["Type"]));
                        List<object> property = (List<object>)dictionary["Color"];
                        textFormat.SetFillColor(this.ResolveColor(textFormat.GetRotation(), property));
                    }
                }
                if (keyValuePair.Key.Equals("Strikethrough"))
                {
                    textFormat.SetBlinking((bool)keyValuePair.Value);
                }
                if (keyValuePair.Key.Equals("UnderlineOnSpaces"))
                {
                    textFormat.SetHasShadow((bool)keyValuePair.Value);
                }
                // 1 sets outlined and 2 sets highlighted; any other integer leaves both unchanged.
                // The value must be a boxed int.
                if (keyValuePair.Key.Equals("FauxBold"))
                {
                    int num = (int)keyValuePair.Value;
                    if (num != 1)
                    {
                        if (num == 2)
                        {
                            textFormat.SetHighlighted(true);
                        }
                    }
                    else
                    {
                        textFormat.SetOutlined(true);
                    }
                }
                if (keyValuePair.Key.Equals("BaseScaling"))
                {
                    textFormat.SetCapped((int)keyValuePair.Value == 1);
                }
            }
            catch (Exception exception)
            {
                throw new ParseException("error setting " + keyValuePair.Key + " attribute ", exception);
            }
        }
        return textFormat;
    }

    /// <summary>
    /// Delegates to ValueTreeAccessor.ColorFromModel, passing the model number and the colour
    /// components unchanged.
    /// </summary>
    private Color ResolveColor(int model, List<object> components)
    {
        Color result = ValueTreeAccessor.ColorFromModel(model, components);
        return result;
    }

    private double[] ToDoubleArray(KeyValuePair<string, object> entry)
    {
        List<object> list = (List<object>)entry.Value;
        double[] array = new double[list.Count];
        int num = 0;
        foreach (object obj in list)
        {
            array[num++] = Convert.ToDouble(obj);
        }
        return array;
    }
}
