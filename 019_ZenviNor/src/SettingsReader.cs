/*
 * Reads typed values out of a nested tree of string-keyed dictionaries and lists. Every key or key
 * path is fetched from ResourceStrings2 and looked up through DictionaryPathAccessor. Simple
 * getters return scalars or list counts. Indexed getters pass a dictionary found under a key
 * prefix, together with one element of a list under the same prefix, to MergeDictionaries.
 * ReadGeometry and ReadStyle turn those results into StyleSettings2 and TextStyle3 objects. When
 * copyTable is true, these are first seeded from the first element of a list. Any failure while
 * reading a key is rethrown as a ParseException that names the key. GetBounds and SetBounds
 * convert a four-number list to and from a RectangleF using a scale rate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor;

[StringValue]
internal sealed class SettingsReader
{
    /// <summary>
    /// Held by reference and never copied: SetBounds writes into lists inside this tree, so whoever
    /// else holds the tree sees those changes.
    /// </summary>
    private Dictionary<string, object> data;
    public SettingsReader(Dictionary<string, object> clsData)
    {
        this.data = clsData;
    }

    public string GetName()
    {
        return DictionaryPathAccessor.GetString3(data, ResourceStrings2.GetString(-923782525));
    }

    public int GetFirstListCount()
    {
        return DictionaryPathAccessor.GetList(data, ResourceStrings2.GetString(-923782555)).Count;
    }

    public int GetSecondListCount()
    {
        return DictionaryPathAccessor.GetList(data, ResourceStrings2.GetString(-923782584)).Count;
    }

    public double GetFirstValue()
    {
        // A plain unboxing cast: the stored value must be a boxed double, and a boxed int here
        // throws InvalidCastException, unlike the Convert calls used elsewhere.
        return (double)DictionaryPathAccessor.ResolvePath(data, ResourceStrings2.GetString(-923782593));
    }

    public double GetSecondValue()
    {
        return (double)DictionaryPathAccessor.ResolvePath(data, ResourceStrings2.GetString(-923782628));
    }

    public double GetThirdValue()
    {
        return (double)DictionaryPathAccessor.ResolvePath(data, ResourceStrings2.GetString(-923782203));
    }

    public double GetFourthValue()
    {
        return (double)DictionaryPathAccessor.ResolvePath(data, ResourceStrings2.GetString(-923782236));
    }

    public double GetFifthValue()
    {
        return (double)DictionaryPathAccessor.ResolvePath(data, ResourceStrings2.GetString(-923782257));
    }

    public Dictionary<string, object> GetPageEntries(int ps)
    {
        // Uses the same key prefix as GetSecondIndexList, so ps is a position in that group's
        // list.
        return this.GetIndexedEntry(ResourceStrings2.GetString(-923782289), ps);
    }

    public Dictionary<string, object> GetStyleEntries(int ps)
    {
        // Uses the same key prefix as GetFirstIndexList, which lets GetLargestEntry feed an index
        // found in that list straight back in here.
        return this.GetIndexedEntry(ResourceStrings2.GetString(-923782335), ps);
    }

    public StyleSettings2 ReadGeometry(int ps)
    {
        StyleSettings2 result = new StyleSettings2();
        // Keys are handled in the dictionary's enumeration order. If the points key comes before
        // the settings key, ReadStyleSettings replaces result with a new object and the points set
        // earlier are lost.
        foreach (KeyValuePair<string, object> item in this.GetPageEntries(ps))
        {
            if (item.Key.Equals(ResourceStrings2.GetString(-923782361)))
            {
                Dictionary<string, object> vpData = (Dictionary<string, object>)item.Value;
                result = this.ReadStyleSettings(vpData, true);
            }

            if (item.Key.Equals(ResourceStrings2.GetString(-923782350)))
            {
                double[] val;
                foreach (KeyValuePair<string, object> subItem in (Dictionary<string, object>)item.Value)
                {
                    try
                    {
                        if ((subItem.Key.Equals(ResourceStrings2.GetString(-923782400)) || subItem.Key.Equals(ResourceStrings2.GetString(-923782379))))
                        {
                            // The key has already been checked, so the list is converted once and
                            // then routed to the matching setter.
                            val = this.ToDoubleArray(subItem);
                            {
                                if (subItem.Key.Equals(ResourceStrings2.GetString(-923782400)))
                                {
                                    result.SetPoints(val);
                                }

                                if (subItem.Key.Equals(ResourceStrings2.GetString(-923782379)))
                                {
                                    result.SetTangents(val);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Wraps any conversion or setter failure so the message names the sub-key
                        // that failed.
                        throw new ParseException(ResourceStrings2.GetString(-923782372) + subItem.Key + ResourceStrings2.GetString(-923781939), ex);
                    }
                }
            }
        }

        return result;
    }

    public TextStyle3 ReadStyle(int ps)
    {
        // Stays null when no matching key is found. ReadGeometry, by contrast, returns a fresh
        // StyleSettings2 in that case.
        TextStyle3 result = null;
        foreach (KeyValuePair<string, object> subItem in this.GetStyleEntries(ps))
        {
            if (subItem.Key.Equals(ResourceStrings2.GetString(-923781962)))
            {
                foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)subItem.Value)
                {
                    if (item.Key.Equals(ResourceStrings2.GetString(-923782011)))
                    {
                        Dictionary<string, object> vpData = (Dictionary<string, object>)item.Value;
                        result = this.ReadTextStyle(vpData, true);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the integer list under the style prefix; it lines up with GetStyleEntries.
    /// </summary>
    public List<int> GetFirstIndexList()
    {
        return this.GetIntList(ResourceStrings2.GetString(-923782335));
    }

    /// <summary>
    /// Reads the integer list under the page prefix; it lines up with GetPageEntries.
    /// </summary>
    public List<int> GetSecondIndexList()
    {
        return this.GetIntList(ResourceStrings2.GetString(-923782289));
    }

    public List<StyleInfo> ReadEntries()
    {
        List<StyleInfo> list = new List<StyleInfo>();
        List<object> itemList = DictionaryPathAccessor.GetList(this.data, ResourceStrings2.GetString(-923782000));

        // loopTo is Count - 1, so an empty list skips the loop and returns an empty result.
        for (int i = 0, loopTo = itemList.Count - 1; i <= loopTo; i++)
        {
            // This cast is outside the try, so a list element that is not a dictionary throws a
            // plain InvalidCastException, not a ParseException.
            Dictionary<string, object> dic = (Dictionary<string, object>)(itemList[i]);
            byte[] val;
            StyleInfo map = new StyleInfo();
            foreach (KeyValuePair<string, object> item in dic)
            {
                try
                {
                    if (item.Key.Equals(ResourceStrings2.GetString(-923398813)))
                    {
                        val = (byte[])item.Value;
                        // Strips a two-byte prefix of 0xFE 0xFF (the UTF-16 big-endian byte order
                        // mark) or of two bytes valued 63. For example, {254,255,0,65} becomes
                        // {0,65}. Arrays shorter than two bytes are left unchanged.
                        if (val.Length >= 2 && ((val[0] == 254 && val[1] == 255) || (val[0] == 63 && val[1] == 63)))
                        {
                            byte[] tmp0 = new byte[val.Length - 2];
                            System.Array.Copy(val, 2, tmp0, 0, tmp0.Length);
                            val = tmp0;
                        }

                        // Decodes the remaining bytes with an encoding that EncodingHelper2
                        // resolves by name.
                        map.SetLabel(EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923782826)).GetString(val, 0, val.Length));
                    }

                    if (item.Key.Equals(ResourceStrings2.GetString(-923451519)))
                    {
                        map.SetCount(Convert.ToInt32(item.Value));
                    }

                    if (item.Key.Equals(ResourceStrings2.GetString(-923451917)))
                    {
                        map.SetOffset(Convert.ToInt32(item.Value));
                    }

                    if (item.Key.Equals(ResourceStrings2.GetString(-923782027)))
                    {
                        // Only a value that converts to exactly 1 counts as enabled; 0, 2 or -1
                        // all give false.
                        map.SetEnabled(Convert.ToInt32(item.Value) == 1);
                    }
                }
                catch (Exception ex)
                {
                    throw new ParseException(ResourceStrings2.GetString(-923782372) + item.Key + ResourceStrings2.GetString(-923782075), ex);
                }
            }

            // Each dictionary adds one StyleInfo, even when none of its keys match, so the result
            // has as many entries as the source list.
            list.Add(map);
        }

        return list;
    }

    public Dictionary<string, object> GetLargestEntry()
    {
        // An empty index list gives -1. Indexing the list with -1 inside GetIndexedEntry then
        // throws ArgumentOutOfRangeException.
        int ps = this.IndexOfMax(this.GetFirstIndexList());
        return DictionaryPathAccessor.GetDictionary(this.GetStyleEntries(ps), ResourceStrings2.GetString(-923782063));
    }

    public int IndexOfMax(List<int> liVIsible)
    {
        // Starting at -1 means no value of -1 or lower can win. The strict > keeps the first of
        // equal maxima, so [3,7,7,2] returns 1, while [-2,-5] returns -1.
        int maxNum = -1;
        int maxIndex = -1;
        for (int i = 0; i < liVIsible.Count; i++)
        {
            if (liVIsible[i] > maxNum)
            {
                maxNum = liVIsible[i];
                maxIndex = i;
            }
        }

        return maxIndex;
    }

    internal RectangleF GetBounds(float rate)
    {
        List<object> extents = DictionaryPathAccessor.GetList(this.data, ResourceStrings2.GetString(-923782095));
        RectangleF result = RectangleF.Empty;
        if (extents != null)
        {
            if (extents.Count > 0)
            {
                Dictionary<string, object> extInfo = DictionaryPathAccessor.GetDictionary(extents[0], ResourceStrings2.GetString(-923781657));
                // When the extents list is null or empty, or the coordinate key is absent, the
                // result stays RectangleF.Empty.
                if (extInfo.ContainsKey(ResourceStrings2.GetString(-923781648)))
                {
                    List<object> xyList = (List<object>)extInfo[ResourceStrings2.GetString(-923781648)];
                    // The list must hold at least four numbers: left, top, right, bottom. For
                    // example, [10,20,110,70] with rate 2 gives x=20, y=40, width=200, height=100.
                    double left = PdfValueEncoder.ToDouble(xyList[0]) * rate;
                    double top = PdfValueEncoder.ToDouble(xyList[1]) * rate;
                    double right = PdfValueEncoder.ToDouble(xyList[2]) * rate;
                    double bottom = PdfValueEncoder.ToDouble(xyList[3]) * rate;
                    double width = right - left;
                    double height = bottom - top;
                    result = new RectangleF((float)left, (float)top, (float)width, (float)height);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Reverses GetBounds: it divides each edge by rate and rounds to five decimals. With rate 2,
    /// the rectangle (20,40,200,100) is written back as [10,20,110,70].
    /// </summary>
    internal void SetBounds(RectangleF rect, float rate)
    {
        List<object> extents = DictionaryPathAccessor.GetList(this.data, ResourceStrings2.GetString(-923782095));
        if (extents != null)
        {
            if (extents.Count > 0)
            {
                Dictionary<string, object> extInfo = DictionaryPathAccessor.GetDictionary(extents[0], ResourceStrings2.GetString(-923781657));
                if (extInfo.ContainsKey(ResourceStrings2.GetString(-923781648)))
                {
                    List<object> xyList = (List<object>)extInfo[ResourceStrings2.GetString(-923781648)];
                    // Overwrites the list entries in place, so the change lands in the shared data
                    // tree. If the path is missing, nothing is written.
                    xyList[0] = (double)Math.Round((double)(rect.Left / rate), 5);
                    xyList[1] = (double)Math.Round((double)(rect.Top / rate), 5);
                    xyList[2] = (double)Math.Round((double)(rect.Right / rate), 5);
                    xyList[3] = (double)Math.Round((double)(rect.Bottom / rate), 5);
                }
            }
        }
    }

    protected List<int> GetIntList(string type)
    {
        // The list key is the prefix plus a fixed suffix. Each element must be a boxed int, or the
        // cast throws InvalidCastException.
        List<object> liStr = DictionaryPathAccessor.GetList(this.data, type + ResourceStrings2.GetString(-923781696));
        List<int> liInt = new List<int>();
        foreach (object o in liStr)
        {
            liInt.Add((int)o);
        }

        return liInt;
    }

    protected Dictionary<string, object> GetIndexedEntry(string name, int seq)
    {
        // seq indexes the list directly, so a value outside 0..Count-1 throws
        // ArgumentOutOfRangeException.
        return DictionaryPathAccessor.MergeDictionaries(DictionaryPathAccessor.GetDictionary(this.data, name + ResourceStrings2.GetString(-923781670)), DictionaryPathAccessor.GetList(this.data, name + ResourceStrings2.GetString(-923781708))[seq]);
    }

    private StyleSettings2 ReadCurrentLayer()
    {
        // Takes the first element of the list as the base layer; an empty list throws.
        Dictionary<string, object> layer = (Dictionary<string, object>)DictionaryPathAccessor.GetList(this.data, ResourceStrings2.GetString(-923781756))[0];
        return this.ReadStyleSettings(layer, false);
    }

    private StyleSettings2 ReadStyleSettings(Dictionary<string, object> vpData, bool copyTable)
    {
        StyleSettings2 result;
        if (copyTable)
        {
            // ReadCurrentLayer calls back in with copyTable false, so the seeding goes only one
            // level deep.
            result = this.ReadCurrentLayer();
        }
        else
        {
            result = new StyleSettings2();
        }
        KeyValuePair<string, object> item;
        foreach (KeyValuePair<string, object> tmpitem in vpData)
        {
            // Only this one nested dictionary is read; every other key in vpData is ignored.
            if (tmpitem.Key.Equals(ResourceStrings2.GetString(-923393958)))
            {
                foreach (KeyValuePair<string, object> item1 in (Dictionary<string, object>)tmpitem.Value)
                {
                    item = item1;
                    try
                    {
                        double[] val;
                        if (item.Key.Equals(ResourceStrings2.GetString(-923781777)))
                        {
                            result.SetCount(Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781765)))
                        {
                            result.SetTolerance(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781803)))
                        {
                            result.SetOffset(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781853)))
                        {
                            result.SetScale(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781837)))
                        {
                            result.SetSpacing(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781887)))
                        {
                            result.SetAngle(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781872)))
                        {
                            // Flags are true only when the value equals one particular resource
                            // string. A value that is not a string therefore always gives false.
                            result.SetIsEnabled(item.Value.Equals(ResourceStrings2.GetString(-923311240)));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781396)))
                        {
                            result.SetIndex(Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781437)))
                        {
                            result.SetPriority(Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781421)))
                        {
                            result.SetDepth(Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781470)))
                        {
                            result.SetRank(Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781447)))
                        {
                            result.SetWeight(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781490)) || item.Key.Equals(ResourceStrings2.GetString(-923781476)) || item.Key.Equals(ResourceStrings2.GetString(-923781528)))
                        {
                            val = this.ToDoubleArray(item);
                            {
                                if (item.Key.Equals(ResourceStrings2.GetString(-923781490)))
                                {
                                    result.SetSamples(val);
                                }

                                if (item.Key.Equals(ResourceStrings2.GetString(-923781476)))
                                {
                                    result.SetNormals(val);
                                }

                                if (item.Key.Equals(ResourceStrings2.GetString(-923781528)))
                                {
                                    result.SetValues(val);
                                }
                            }
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781563)))
                        {
                            result.SetBias(Convert.ToDouble(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781549)))
                        {
                            // Casting an int to the enum does not check its range, so undefined
                            // numbers pass through as they are.
                            result.SetStyle((ColorProfile2)Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781599)))
                        {
                            result.SetIsVisible(item.Value.Equals(ResourceStrings2.GetString(-923311240)));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781581)))
                        {
                            result.SetIsLocked(item.Value.Equals(ResourceStrings2.GetString(-923311240)));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781630)))
                        {
                            result.SetLayer(Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(ResourceStrings2.GetString(-923781601)))
                        {
                            result.SetIsFrozen(item.Value.Equals(ResourceStrings2.GetString(-923311240)));
                        }
                    }
                    catch (Exception ex)
                    {
                        // item holds the sub-entry being read, so the message names the key whose
                        // value failed.
                        throw new ParseException(ResourceStrings2.GetString(-923782372) + item.Key + ResourceStrings2.GetString(-923781129), ex);
                    }
                }
            }
        }

        return result;
    }

    private TextStyle3 ReadDefaultTextStyle()
    {
        TextStyle3 result = new TextStyle3();
        // Uses the first element of the list as the default text style; an empty list throws.
        foreach (KeyValuePair<string, object> item1 in (Dictionary<string, object>)DictionaryPathAccessor.GetList(this.data, ResourceStrings2.GetString(-923781172))[0])
        {
            if (item1.Key.Equals(ResourceStrings2.GetString(-923782011)))
            {
                Dictionary<string, object> vpData = (Dictionary<string, object>)item1.Value;
                result = this.ReadTextStyle(vpData, false);
            }
        }

        return result;
    }

    private TextStyle3 ReadTextStyle(Dictionary<string, object> vpData, bool copyTable)
    {
        TextStyle3 result;
        if (copyTable)
        {
            // ReadDefaultTextStyle calls back in with copyTable false, so the seeding goes only
            // one level deep.
            result = this.ReadDefaultTextStyle();
        }
        else
        {
            result = new TextStyle3();
        }
        foreach (KeyValuePair<string, object> item in vpData)
        {
            try
            {
                if (item.Key.Equals(ResourceStrings2.GetString(-923398754)))
                {
                    result.SetWeight(Convert.ToInt32(item.Value));
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781205)))
                {
                    result.SetSize(Convert.ToDouble(item.Value));
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781563)))
                {
                    // The bool flags in this method use unboxing casts, so the stored value must
                    // be a boxed bool or the cast throws.
                    result.SetEnabled((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781188)))
                {
                    result.SetOffset(Convert.ToDouble(item.Value));
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781240)))
                {
                    result.SetScale(Convert.ToDouble(item.Value));
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781222)))
                {
                    result.SetAngle(Convert.ToInt32(item.Value));
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781269)))
                {
                    result.SetShadow((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781255)))
                {
                    result.SetBold((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781302)))
                {
                    result.SetItalic((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781287)))
                {
                    result.SetUnderline((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781335)))
                {
                    result.SetStrikeout((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781371)))
                {
                    result.SetSpacing(Convert.ToInt32(item.Value));
                }

                // The same key also drives SetRotate below. A boxed int 1 gives tracking 1 and
                // rotate true. A value that Convert accepts but that is not a boxed int passes
                // here and then fails at the (int) cast.
                if (item.Key.Equals(ResourceStrings2.GetString(-923781353)))
                {
                    result.SetTracking(Convert.ToInt32(item.Value));
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781352)))
                {
                    Dictionary<string, object> color = (Dictionary<string, object>)item.Value;
                    {
                        // An empty colour dictionary leaves gap and colour unchanged. A non-empty
                        // one must contain both keys, or KeyNotFoundException is wrapped as a
                        // ParseException.
                        if (color.Count > 0)
                        {
                            result.SetGap(Convert.ToInt32(color[ResourceStrings2.GetString(-923390619)]));
                            List<object> olArgb = (List<object>)color[ResourceStrings2.GetString(-923354929)];
                            // The gap is set first and then read back, so ToColor receives the
                            // value that was just stored.
                            result.SetColor(this.ToColor(result.GetGap(), olArgb));
                        }
                    }
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923776792)))
                {
                    result.SetHinting((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923776827)))
                {
                    result.SetWrap((bool)item.Value);
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923776809)))
                {
                    // The value must be a boxed int. 1 turns kern on and 2 turns clip on; other
                    // values are ignored, and neither flag is ever set back to false.
                    int ctype = (int)item.Value;
                    {
                        switch (ctype)
                        {
                            case 1:
                            {
                                result.SetKern(true);
                                break;
                            }

                            case 2:
                            {
                                result.SetClip(true);
                                break;
                            }
                        }
                    }
                }

                if (item.Key.Equals(ResourceStrings2.GetString(-923781353)))
                {
                    result.SetRotate((int)item.Value == 1);
                }
            }
            catch (Exception ex)
            {
                throw new ParseException(ResourceStrings2.GetString(-923782372) + item.Key + ResourceStrings2.GetString(-923776860), ex);
            }
        }

        return result;
    }

    // 解析色彩
    private Color ToColor(int rgb, List<object> olArgb)
    {
        Color color = DictionaryPathAccessor.GetColor(rgb, olArgb);
        return color;
    }

    private double[] ToDoubleArray(KeyValuePair<string, object> item)
    {
        List<object> valolVal = (List<object>)item.Value;
        double[] val = new double[valolVal.Count];
        int seq = 0;
        foreach (object olVal in valolVal)
        {
            val[seq++] = Convert.ToDouble(olVal);
        }

        return val;
    }
}
