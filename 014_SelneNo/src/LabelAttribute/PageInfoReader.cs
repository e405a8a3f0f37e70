/*
 * Reads page, layer, text-element and bounds data from a tree of string-keyed dictionaries and
 * object lists, which is held by reference and never copied. Keys come from the string table, and
 * lookups go through PropertyListReader helpers. A page or layer entry is built by merging a
 * shared dictionary with one item of an indexed list. ReadPage and ReadLayer then start from
 * defaults taken from the first item of a separate list and lay the entry's own settings over
 * them. Conversion failures inside the readers are rewrapped as BufferDumpException with the key
 * in the message, and SetBounds writes back into the same tree that GetBounds reads.
 */
using System;
using System.Collections.Generic;
using SelneNo;

    internal sealed class PageInfoReader
    {
        /// <summary>
        /// The root property tree. Every getter reads it and SetBounds changes it in place, so
        /// callers holding the same dictionary see those writes.
        /// </summary>
        private Dictionary<string, object> properties;

        public PageInfoReader(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public string GetName()
        {
            // The string table supplies the lookup key, and PropertyListReader does the typed
            // read.
            return PropertyListReader.GetString2(this.properties, StringTable.GetString(1522740476));
        }

        public int GetItemCount()
        {
            // The count is the length of the list stored under the key.
            return PropertyListReader.GetList(this.properties, StringTable.GetString(1522740434)).Count;
        }

        public int GetEntryCount()
        {
            return PropertyListReader.GetList(this.properties, StringTable.GetString(1522740385)).Count;
        }

        public double GetWidth()
        {
            // This is an unboxing cast, so the stored value must be a boxed double. A boxed int or
            // long throws InvalidCastException, unlike the Convert calls used elsewhere in this
            // class. The same holds for the four getters below.
            return (double)PropertyListReader.ResolvePath(this.properties, StringTable.GetString(1522740360));
        }

        public double GetHeight()
        {
            return (double)PropertyListReader.ResolvePath(this.properties, StringTable.GetString(1522741077));
        }

        public double GetLeft()
        {
            return (double)PropertyListReader.ResolvePath(this.properties, StringTable.GetString(1522741042));
        }

        public double GetTop()
        {
            return (double)PropertyListReader.ResolvePath(this.properties, StringTable.GetString(1522741021));
        }

        public double GetScale()
        {
            return (double)PropertyListReader.ResolvePath(this.properties, StringTable.GetString(1522741240));
        }

        /// <summary>
        /// Merges the shared page dictionary with the page list item at the given position. A bad
        /// index throws from the list indexer.
        /// </summary>
        public Dictionary<string, object> GetPageData(int index)
        {
            return this.GetIndexedEntry(StringTable.GetString(1522741208), index);
        }

        /// <summary>
        /// Same merge as GetPageData, but for the layer key.
        /// </summary>
        public Dictionary<string, object> GetLayerData(int index)
        {
            return this.GetIndexedEntry(StringTable.GetString(1522741182), index);
        }

        /// <summary>
        /// The node starts empty and is replaced when the shape entry is met. Knots and controls
        /// are then set on whichever node exists at that moment. If the shape entry is enumerated
        /// after them, the replacement node does not carry them.
        /// </summary>
        public ShapeNode ReadPage(int index)
        {
            ShapeNode node = new ShapeNode();
            foreach (KeyValuePair<string, object> entry in this.GetPageData(index))
            {
                if (entry.Key.Equals(StringTable.GetString(1522741136)))
                {
                    Dictionary<string, object> settings = (Dictionary<string, object>)entry.Value;
                    // True makes ReadShapeNode start from the default node before applying these
                    // settings.
                    node = this.ReadShapeNode(settings, true);
                }

                if (entry.Key.Equals(StringTable.GetString(1522741135)))
                {
                    foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)entry.Value)
                    {
                        try
                        {
                            if (item.Key.Equals(StringTable.GetString(1522740857)) || item.Key.Equals(StringTable.GetString(1522740834)))
                            {
                                double[] values = this.ToDoubleArray(item);
                                if (item.Key.Equals(StringTable.GetString(1522740857)))
                                {
                                    node.SetKnots(values);
                                }

                                if (item.Key.Equals(StringTable.GetString(1522740834)))
                                {
                                    node.SetControls(values);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure, including a bad cast or conversion, is rethrown with
                            // the key in the message and the original as inner exception.
                            throw new BufferDumpException(StringTable.GetString(1522740821) + item.Key + StringTable.GetString(1522740794), ex);
                        }
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// The result stays null when the layer has no matching outer entry or no style entry
        /// inside it.
        /// </summary>
        public TextStyleSettings ReadLayer(int index)
        {
            TextStyleSettings style = null;
            foreach (KeyValuePair<string, object> entry in this.GetLayerData(index))
            {
                if (entry.Key.Equals(StringTable.GetString(1522740739)))
                {
                    foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)entry.Value)
                    {
                        if (item.Key.Equals(StringTable.GetString(1522740978)))
                        {
                            Dictionary<string, object> settings = (Dictionary<string, object>)item.Value;
                            // Only the last matching style entry is kept, because each one
                            // replaces the previous result.
                            style = this.ReadTextStyle(settings, true);
                        }
                    }
                }
            }

            return style;
        }

        public List<int> GetLayerIndices()
        {
            // Reads the list stored under the layer key plus a suffix. GetLargestLayer relies on
            // its positions lining up with the layer list.
            return this.ReadIntList(StringTable.GetString(1522741182));
        }

        public List<int> GetPageIndices()
        {
            return this.ReadIntList(StringTable.GetString(1522741208));
        }

        /// <summary>
        /// Each list item must be a dictionary, otherwise the cast throws outside the try block.
        /// Every item yields one holder, even when none of its keys match, so the result has as
        /// many elements as the list.
        /// </summary>
        public List<StateHolder4> ReadTextElements()
        {
            List<StateHolder4> result = new List<StateHolder4>();
            List<object> entries = PropertyListReader.GetList(this.properties, StringTable.GetString(1522740969));
            for (int i = 0; i < entries.Count; ++i)
            {
                Dictionary<string, object> entry = (Dictionary<string, object>)entries[i];
                StateHolder4 holder = new StateHolder4();
                foreach (KeyValuePair<string, object> item in entry)
                {
                    try
                    {
                        if (item.Key.Equals(StringTable.GetString(1523055121)))
                        {
                            byte[] bytes = (byte[])item.Value;
                            // When the first two bytes are 254,255 or 63,63, they are dropped
                            // before decoding. An empty array throws here, and the catch below
                            // rewraps it. A one-byte array passes only when its byte is neither
                            // 254 nor 63.
                            if ((bytes[0] == 254 && bytes[1] == 255) || (bytes[0] == 63 && bytes[1] == 63))
                            {
                                byte[] trimmed = new byte[bytes.Length - 2];
                                Array.Copy(bytes, 2, trimmed, 0, trimmed.Length);
                                bytes = trimmed;
                            }

                            // The encoding is looked up by a name from the string table and
                            // decodes the whole remaining array.
                            holder.SetLabel(EncodingHelper.GetEncodingByName(StringTable.GetString(1522740643)).GetString(bytes, 0, bytes.Length));
                        }

                        if (item.Key.Equals(StringTable.GetString(1522877952)))
                        {
                            holder.SetIndex(System.Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(StringTable.GetString(1522740930)))
                        {
                            holder.SetOffset(System.Convert.ToInt32(item.Value));
                        }

                        if (item.Key.Equals(StringTable.GetString(1522740913)))
                        {
                            // Enabled only when the value converts to exactly 1, so 0, 2 or -1 all
                            // give false.
                            holder.SetEnabled(System.Convert.ToInt32(item.Value) == 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new BufferDumpException(StringTable.GetString(1522740821) + item.Key + StringTable.GetString(1522740897), ex);
                    }
                }

                result.Add(holder);
            }

            return result;
        }

        /// <summary>
        /// Finds the position of the largest layer index value, fetches the layer entry at that
        /// position, and returns one dictionary from it. An empty index list gives -1, which throws
        /// when used as a list index.
        /// </summary>
        public Dictionary<string, object> GetLargestLayer()
        {
            int index = this.IndexOfMax(this.GetLayerIndices());
            return PropertyListReader.GetDictionary(this.GetLayerData(index), StringTable.GetString(1522740893));
        }

        /// <summary>
        /// The strict comparison keeps the first position among ties: for [3, 7, 7, 2] it returns
        /// 1. Because max starts at -1, a list with only negative values or no values returns -1.
        /// </summary>
        public int IndexOfMax(List<int> values)
        {
            int max = -1;
            int maxIndex = -1;
            for (int i = 0; i < values.Count; ++i)
            {
                if (values[i] > max)
                {
                    max = values[i];
                    maxIndex = i;
                }
            }

            return maxIndex;
        }

        internal RectangleF GetBounds(float scale)
        {
            // Only the first item of the list is read. Any later items are ignored.
            List<object> items = PropertyListReader.GetList(this.properties, StringTable.GetString(1522739581));
            if (items != null && 0 < items.Count)
            {
                Dictionary<string, object> item = PropertyListReader.GetDictionary(items[0], StringTable.GetString(1522739527));
                if (item.ContainsKey(StringTable.GetString(1522739516)))
                {
                    List<object> bounds = (List<object>)item[StringTable.GetString(1522739516)];
                    // The four values are left, top, right and bottom, each scaled and then turned
                    // into width and height. For [10, 20, 110, 70] at scale 2 this gives X 20, Y
                    // 40, width 200 and height 100.
                    var left = PrimitiveSerializer.ToDouble(bounds[0]) * scale;
                    var top = PrimitiveSerializer.ToDouble(bounds[1]) * scale;
                    var right = PrimitiveSerializer.ToDouble(bounds[2]) * scale;
                    var bottom = PrimitiveSerializer.ToDouble(bounds[3]) * scale;
                    var width = (right - left);
                    var height = (bottom - top);
                    return new RectangleF((float)left, (float)top, (float)width, (float)height);
                }
            }

            // Returned when the list is missing or empty, or when the bounds key is absent.
            return RectangleF.Empty;
        }

        /// <summary>
        /// Does the inverse of GetBounds and writes boxed doubles into the existing list in place.
        /// A rectangle of X 20, Y 40, width 200 and height 100 at scale 2 stores 10, 20, 110, 70.
        /// Because the division is float, a zero scale gives infinity or NaN instead of throwing.
        /// </summary>
        internal void SetBounds(RectangleF rect, float scale)
        {
            List<object> items = PropertyListReader.GetList(this.properties, StringTable.GetString(1522739581));
            if (items != null && 0 < items.Count)
            {
                Dictionary<string, object> item = PropertyListReader.GetDictionary(items[0], StringTable.GetString(1522739527));
                if (item.ContainsKey(StringTable.GetString(1522739516)))
                {
                    List<object> bounds = (List<object>)item[StringTable.GetString(1522739516)];
                    // Rounding to 5 decimal places keeps float noise from the division out of the
                    // stored values.
                    bounds[0] = Math.Round(rect.Left / scale, 5);
                    bounds[1] = Math.Round(rect.Top / scale, 5);
                    bounds[2] = Math.Round(rect.Right / scale, 5);
                    bounds[3] = Math.Round(rect.Bottom / scale, 5);
                }
            }
        }

        /// <summary>
        /// The key gets a fixed suffix before the lookup.
        /// </summary>
        protected List<int> ReadIntList(string key)
        {
            List<int> result = new List<int>();
            foreach (object value in PropertyListReader.GetList(this.properties, key + StringTable.GetString(1522739500)))
            {
                // Each element is unboxed as int, so a boxed long or double throws
                // InvalidCastException.
                result.Add((int)value);
            }

            return result;
        }

        /// <summary>
        /// Combines a shared dictionary stored under the key plus one suffix with the list item at
        /// index under the key plus another suffix. The merge rules belong to
        /// PropertyListReader.MergeDictionaries.
        /// </summary>
        protected Dictionary<string, object> GetIndexedEntry(string key, int index)
        {
            return PropertyListReader.MergeDictionaries(PropertyListReader.GetDictionary(this.properties, key + StringTable.GetString(1522739482)), PropertyListReader.GetList(this.properties, key + StringTable.GetString(1522739696))[index]);
        }

        private ShapeNode ReadDefaultShapeNode()
        {
            // Reads the first item of the defaults list without defaults of its own, so the
            // default lookup goes only one level deep. An empty list throws.
            Dictionary<string, object> settings = (Dictionary<string, object>)PropertyListReader.GetList(this.properties, StringTable.GetString(1522739680))[0];
            return this.ReadShapeNode(settings, false);
        }

        /// <summary>
        /// With useDefaults set, the node starts as the default node, and only the keys found here
        /// override its values. Only the nested dictionary under one key is read, and other
        /// top-level keys are ignored.
        /// </summary>
        private ShapeNode ReadShapeNode(Dictionary<string, object> settings, bool useDefaults)
        {
            ShapeNode node = useDefaults ? this.ReadDefaultShapeNode() : new ShapeNode();
            foreach (KeyValuePair<string, object> entry in settings)
            {
                if (entry.Key.Equals(StringTable.GetString(1522739663)))
                {
                    foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)entry.Value)
                    {
                        try
                        {
                            if (item.Key.Equals(StringTable.GetString(1522739646)))
                            {
                                node.SetQuality(Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739626)))
                            {
                                node.SetScale(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739584)))
                            {
                                node.SetOffset(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739314)))
                            {
                                node.SetTolerance(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739298)))
                            {
                                node.SetOpacity(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739292)))
                            {
                                node.SetGamma(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739279)))
                            {
                                // Flags are true only when the value equals one specific
                                // string-table string. Any other value, including a boxed bool,
                                // gives false.
                                node.SetEnabledFlag(item.Value.Equals(StringTable.GetString(1522945741)));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739259)))
                            {
                                node.SetThreshold(Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739218)))
                            {
                                node.SetColumns(Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739202)))
                            {
                                node.SetRows(Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739453)))
                            {
                                node.SetDepth(Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739412)))
                            {
                                node.SetWeight(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739417)) || item.Key.Equals(StringTable.GetString(1522739403)) || item.Key.Equals(StringTable.GetString(1522739367)))
                            {
                                double[] values = this.ToDoubleArray(item);
                                if (item.Key.Equals(StringTable.GetString(1522739417)))
                                {
                                    node.SetValues(values);
                                }

                                if (item.Key.Equals(StringTable.GetString(1522739403)))
                                {
                                    node.SetBounds(values);
                                }

                                if (item.Key.Equals(StringTable.GetString(1522739367)))
                                {
                                    node.SetSamples(values);
                                }
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739344)))
                            {
                                node.SetRatio(Convert.ToDouble(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522739330)))
                            {
                                // Any integer is accepted, because an enum cast does not check
                                // that the value is a named member of ClipState.
                                node.SetPosition((ClipState)Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522740092)))
                            {
                                node.SetVisible(item.Value.Equals(StringTable.GetString(1522945741)));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522740066)))
                            {
                                node.SetLocked(item.Value.Equals(StringTable.GetString(1522945741)));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522740061)))
                            {
                                node.SetIndex(Convert.ToInt32(item.Value));
                            }

                            if (item.Key.Equals(StringTable.GetString(1522740046)))
                            {
                                node.SetDirty(item.Value.Equals(StringTable.GetString(1522945741)));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The same wrapping as in ReadPage, with a different message suffix.
                            throw new BufferDumpException(StringTable.GetString(1522740821) + item.Key + StringTable.GetString(1522740006), ex);
                        }
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// Returns an empty style when the first defaults item has no style entry. The last
        /// matching entry wins when there are several.
        /// </summary>
        private TextStyleSettings ReadDefaultTextStyle()
        {
            TextStyleSettings style = new TextStyleSettings();
            foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)PropertyListReader.GetList(this.properties, StringTable.GetString(1522739995))[0])
            {
                if (entry.Key.Equals(StringTable.GetString(1522740978)))
                {
                    Dictionary<string, object> settings = (Dictionary<string, object>)entry.Value;
                    style = this.ReadTextStyle(settings, false);
                }
            }

            return style;
        }

        /// <summary>
        /// Unlike ReadShapeNode, this reads keys at the top level of the settings dictionary. The
        /// (Boolean), (bool) and (int) casts need exactly those boxed types, while Convert accepts
        /// other numeric types.
        /// </summary>
        private TextStyleSettings ReadTextStyle(Dictionary<string, object> settings, bool useDefaults)
        {
            TextStyleSettings style = useDefaults ? this.ReadDefaultTextStyle() : new TextStyleSettings();
            foreach (KeyValuePair<string, object> entry in settings)
            {
                try
                {
                    if (entry.Key.Equals(StringTable.GetString(1522740218)))
                    {
                        style.SetLineWidth(Convert.ToInt32(entry.Value));
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740207)))
                    {
                        style.SetMiterLimit(Convert.ToDouble(entry.Value));
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739344)))
                    {
                        style.SetAntialias((Boolean)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740188)))
                    {
                        style.SetScale(Convert.ToDouble(entry.Value));
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740168)))
                    {
                        style.SetOpacity(Convert.ToDouble(entry.Value));
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740158)))
                    {
                        style.SetDpi(Convert.ToInt32(entry.Value));
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740143)))
                    {
                        style.SetKerning((Boolean)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740121)))
                    {
                        style.SetBold((Boolean)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522740110)))
                    {
                        style.SetItalic((Boolean)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739833)))
                    {
                        style.SetUnderline((Boolean)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739817)))
                    {
                        style.SetStrikeout((Boolean)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739781)))
                    {
                        style.SetTabSize(Convert.ToInt32(entry.Value));
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739787)))
                    {
                        style.SetFontSize(Convert.ToInt32(entry.Value));
                    }

                    // An empty colour table is skipped. Otherwise the alignment is read first and
                    // then used as the colour class to pick the text colour from the colour list.
                    // A missing key throws KeyNotFoundException, which is rewrapped below.
                    if (entry.Key.Equals(StringTable.GetString(1522739768)))
                    {
                        Dictionary<string, object> colorTable = (Dictionary<string, object>)entry.Value;
                        if (colorTable.Count > 0)
                        {
                            style.SetAlignment(Convert.ToInt32(colorTable[StringTable.GetString(1522727392)]));
                            List<object> colors = (List<object>)colorTable[StringTable.GetString(1522729993)];
                            style.SetTextColor(this.GetColor((int)style.GetAlignment(), colors));
                        }
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739752)))
                    {
                        style.SetClipping((bool)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739717)))
                    {
                        style.SetVisible((bool)entry.Value);
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739723)))
                    {
                        // Value 1 turns word wrap on and 2 turns hinting on. Any other value
                        // changes nothing, and neither flag is ever set to false here.
                        switch ((int)entry.Value)
                        {
                            case 1:
                                style.SetWordWrap(true);
                                break;
                            case 2:
                                style.SetHinting(true);
                                break;
                        }
                    }

                    if (entry.Key.Equals(StringTable.GetString(1522739787)))
                    {
                        style.SetEnabled((int)entry.Value == 1);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are rewrapped with the key in the message, in the same way as the
                    // other readers.
                    throw new BufferDumpException(StringTable.GetString(1522740821) + entry.Key + StringTable.GetString(1522739940), ex);
                }
            }

            return style;
        }

        /// <summary>
        /// Delegates to PropertyListReader, which owns the colour-class lookup.
        /// </summary>
        private Color GetColor(int colorClass, List<object> colors)
        {
            return PropertyListReader.GetColor(colorClass, colors);
        }

        private double[] ToDoubleArray(KeyValuePair<string, object> entry)
        {
            List<object> items = (List<object>)entry.Value;
            double[] result = new double[items.Count];
            int index = 0;
            foreach (object item in items)
            {
                result[index++] = Convert.ToDouble(item);
            }

            return result;
        }
    }
