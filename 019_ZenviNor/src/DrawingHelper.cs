/// <summary>
/// Builds a raster image from a drawing state and draws an image onto a canvas, sending debug
/// messages through MessageBus before and after each stage. ExportImage gives the state and a pixel
/// size to a DiagramImporter. When debug listeners exist, it also saves the image to a memory
/// stream and logs that output as text. GetCanvasSize and SetScaledSize both use the recursive
/// FindNode to locate the same named node under state.Geometry. GetCanvasSize reads that node's
/// width and height attributes, falling back to a whitespace-separated list attribute.
/// SetScaledSize overwrites those attributes and passes the scale ratios to the state's transform.
/// </summary>
internal static class DrawingHelper {
    /// <summary>
    /// Returns the image that LoadDocument builds at width by height pixels. The importer is
    /// disposed when the using block exits, including when LoadDocument throws.
    /// </summary>
    public static ToleranceValue ExportImage(DrawingState7 state, int width, int height) {
        MessageBus.Publish(ResourceStrings2.GetString(-923740008), LogLevel.Debug);
        using (DiagramImporter importer = new DiagramImporter()) {
            MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
            MessageBus.Broadcast(ResourceStrings2.GetString(-923740105), LogLevel.Debug);
            ToleranceValue image = importer.LoadDocument(state, new PixelPoint(width, height));
            MessageBus.Broadcast(ResourceStrings2.GetString(-923740129), LogLevel.Debug);
            MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
            MessageBus.Broadcast(string.Empty, LogLevel.Debug);
            // The image is saved and logged only when someone listens at debug level, so without
            // listeners no extra saving is done. The returned image is the same either way.
            if (MessageBus.HasListeners(LogLevel.Debug)) {
                MessageBus.Broadcast(ResourceStrings2.GetString(-923739655), LogLevel.Debug);
                StreamImageIO writer = new StreamImageIO();
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                    writer.Save(stream, (NodeBase5)image);
                    // Rewinds after writing; otherwise ReadToEnd would start at the end of the
                    // written data and return an empty string.
                    stream.Position = 0;
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream)) {
                        MessageBus.Broadcast(reader.ReadToEnd(), LogLevel.Debug);
                    }
                }
                MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
            }
            return image;
        }
    }
    
    /// <summary>
    /// Hands the image, canvas and settings straight to ImageDrawingHelper.DrawImage and returns
    /// nothing. If DrawImage throws, the messages sent before it have already gone out and the
    /// closing ones are not sent.
    /// </summary>
    public static void WriteToTarget(ToleranceValue image, RasterCanvas canvas, RenderSettings11 settings) {
        MessageBus.Publish(ResourceStrings2.GetString(-923739695), LogLevel.Debug);
        MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
        MessageBus.Broadcast(ResourceStrings2.GetString(-923739765), LogLevel.Debug);
        ImageDrawingHelper.DrawImage(image, canvas, settings);
        MessageBus.Broadcast(ResourceStrings2.GetString(-923740129), LogLevel.Debug);
        MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
        MessageBus.Broadcast(string.Empty, LogLevel.Debug);
        MessageBus.Publish(ResourceStrings2.GetString(-923739792), LogLevel.Debug);
    }

    /// <summary>
    /// Depth-first search for the first ConfigNode2 whose name matches, ignoring case. Each child
    /// is compared before its own descendants, and a later sibling is compared only after the whole
    /// subtree of an earlier one. Children that are not ConfigNode2 are skipped together with their
    /// subtrees. Returns null when nothing matches, and a null name throws. For example, if the
    /// children are A (which has child B) and then B, searching for "b" returns the B under A.
    /// </summary>
    private static ConfigNode2 FindNode(ConfigNode2 parent, string name) {
        ConfigNode2 node = null;
        name = name.ToLower();
        for (int index = 0; index < parent.GetChildren().Count; index++) {
            ConfigNode2 child = parent.GetChildren()[index] as ConfigNode2;
            node = child;
            if (node != null) {
                if (node.GetName().ToLower() == name) return node;
                ConfigNode2 found = FindNode(node, name);
                if (found != null) return found;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the size rounded to whole numbers, or 0 by 0 when the node is missing or no value
    /// parses.
    /// </summary>
    public static ZenviNor.Size GetCanvasSize(DrawingState7 state)
    {
        ConfigNode2 technique;
        int position;
        float width = 0;
        float height = 0;
        // In each attribute text, one resource string is replaced by this decimal separator and
        // another is removed, so the text can be parsed with CurrentCulture.
        string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        technique = FindNode(state.Geometry, ResourceStrings2.GetString(-923696785));
        if (technique != null)
        {
            // If parsing fails, TryParse sets width to 0, and that 0 then triggers the fallback
            // below.
            if (technique.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301025)))
                float.TryParse(technique.GetAttributes()[ResourceStrings2.GetString(-923301025)].ToString().Replace(ResourceStrings2.GetString(-923333581), separator).Replace(ResourceStrings2.GetString(-923524052), string.Empty), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.CurrentCulture, out width);
            if (technique.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301044)))
                float.TryParse(technique.GetAttributes()[ResourceStrings2.GetString(-923301044)].ToString().Replace(ResourceStrings2.GetString(-923333581), separator).Replace(ResourceStrings2.GetString(-923524052), string.Empty), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.CurrentCulture, out height);
            // Fallback when either dimension is 0: the third and fourth non-empty tokens of a
            // space- or tab-separated list attribute become width and height, replacing any values
            // read above. For example, "0 0 640 480" gives 640 by 480. With fewer tokens, the
            // missing ones leave the earlier values in place.
            if (width == 0 || height == 0)
            {
                if (technique.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923739848)))
                {
                    string values = technique.GetAttributes()[ResourceStrings2.GetString(-923739848)].ToString().Replace(ResourceStrings2.GetString(-923333581), separator).Replace(ResourceStrings2.GetString(-923524052), string.Empty);
                    position = 0;
                    foreach (string value in values.Split(new[] { ' ', '\t' }))
                    {
                        // Empty entries from consecutive separators do not advance position, so a
                        // run of spaces or tabs counts as a single separator.
                        if (value.Length != 0)
                        {
                            if (position == 2)
                                float.TryParse(value, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.CurrentCulture, out width);
                            else if (position == 3)
                                float.TryParse(value, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.CurrentCulture, out height);
                            position++;
                        }
                    }
                }
            }
        }

        // Math.Round rounds halves to even by default, so 100.5 becomes 100 and 101.5 becomes 102.
        return new ZenviNor.Size((int)System.Math.Round(width), (int)System.Math.Round(height));
    }
    /// <summary>
    /// Stores width and height on the same node as text with a resource-string suffix, replacing
    /// existing attributes or adding missing ones. Then it passes width/originalWidth and
    /// height/originalHeight to the state's transform.
    /// </summary>
    public static void SetScaledSize(DrawingState7 state, int width, int height, int originalWidth, int originalHeight) {
        ConfigNode2 technique = FindNode(state.Geometry, ResourceStrings2.GetString(-923696785));
        if (technique != null)
        {
            if (technique.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301025)))
                technique.GetAttributes()[ResourceStrings2.GetString(-923301025)] = width.ToString() + ResourceStrings2.GetString(-923524052);
            else
                technique.GetAttributes().Add(ResourceStrings2.GetString(-923301025), width.ToString() + ResourceStrings2.GetString(-923524052));

            if (technique.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301044)))
                technique.GetAttributes()[ResourceStrings2.GetString(-923301044)] = height.ToString() + ResourceStrings2.GetString(-923524052);
            else
                technique.GetAttributes().Add(ResourceStrings2.GetString(-923301044), height.ToString() + ResourceStrings2.GetString(-923524052));
        }

        // Uses float division, so 400 over 800 gives 0.5. The transform is updated even when the
        // node was not found.
        float scaleX = (float)width / originalWidth;
        float scaleY = (float)height / originalHeight;

        Transform2 transform = state.GetTransform();
        if (transform == null)
            transform = new Transform2();
        transform.ayof(scaleX, scaleY, MatrixOrder.Append);

        // Storing the transform back is what makes a newly created Transform2 part of the state.
        state.SetTransform(transform);
    }
}
