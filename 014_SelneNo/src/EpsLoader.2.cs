/// <summary>
/// Loads EPS images through subclasses that supply a byte signature and a reader, and parses EPS
/// header comment lines into image metadata. Create picks the subclass for an EpsType. The instance
/// Load rewinds the stream and checks the signature, and only then calls ReadImage. The static Load
/// scans text lines, fills version, date, title, creator and bounds from recognised keywords, fills
/// missing bounds from a fallback, and rejects input that has no PostScript version.
/// </summary>
[Configuration(FormatKind.Vector)]
internal abstract class EpsLoader
{
    public abstract byte[] GetSignature();

    protected abstract SelneNo.FileFormats.Eps.EpsImage ReadImage(System.IO.Stream s);

    /// <summary>
    /// Fallback bounds used by the static Load when neither bounds keyword produced a rectangle.
    /// </summary>
    public static SelneNo.RectangleF DefaultBounds()
    {
        return new SelneNo.RectangleF(0, 0, 595, 842);
    }

    public virtual System.Text.Encoding GetEncoding()
    {
        return System.Text.Encoding.UTF8;
    }

    /// <summary>
    /// Returns null for any EpsType other than Binary and Interchange, so callers must check the
    /// result.
    /// </summary>
    public static EpsLoader Create(SelneNo.FileFormats.Eps.Consts.EpsType type)
    {
        switch (type)
        {
            case SelneNo.FileFormats.Eps.Consts.EpsType.Binary:
                return new EpsImageLoader3();
            case SelneNo.FileFormats.Eps.Consts.EpsType.Interchange:
                return new EpsImageLoader2();
        }

        return null;
    }

    /// <summary>
    /// Compares the signature against bytes read from the current position and always leaves the
    /// position where it started. The stream must support Position, Length and Seek. If fewer bytes
    /// remain than the signature holds, it returns false without reading. An empty signature
    /// matches.
    /// </summary>
    public bool MatchesSignature(System.IO.Stream stream)
    {
        long initialPosition = stream.Position;
        byte[] signature = this.GetSignature();
        if (stream.Position + signature.Length > stream.Length)
        {
            return false;
        }

        for (int i = 0; i < signature.Length; ++i)
        {
            if (signature[i] != stream.ReadByte())
            {
                stream.Seek(initialPosition, System.IO.SeekOrigin.Begin);
                return false;
            }
        }

        stream.Seek(initialPosition, System.IO.SeekOrigin.Begin);
        return true;
    }

    public SelneNo.FileFormats.Eps.EpsImage Load(System.IO.Stream stream)
    {
        // Rewinding first means the signature is checked at the start of the file, and because
        // MatchesSignature restores the position, ReadImage also starts at offset 0.
        stream.Seek(0, System.IO.SeekOrigin.Begin);
        SelneNo.FileFormats.Eps.EpsImage img = null;
        if (this.MatchesSignature(stream))
        {
            img = this.ReadImage(stream);
        }

        return img;
    }

    /// <summary>
    /// Expects four numbers, x1 y1 x2 y2, after the prefix and returns them as x, y, width and
    /// height: 10 20 110 220 becomes (10, 20, 100, 200). A value containing the end marker yields
    /// RectangleF.Empty, and any count other than four throws ArgumentException quoting the text.
    /// </summary>
    private static SelneNo.RectangleF ParseRectangle(string prefix, string value)
    {
        if (IsAtEnd(value))
        {
            return SelneNo.RectangleF.Empty;
        }

        // Replace removes the prefix wherever it occurs, and splitting with RemoveEmptyEntries
        // ignores repeated spaces.
        value = value.Replace(prefix, string.Empty).Trim();
        var vs = System.Array.ConvertAll(value.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries), ParseFloat);
        if (vs.Length != 4)
        {
            throw new System.ArgumentException(StringTable.GetString(1522679953) + value);
        }

        var point1 = new SelneNo.PointF(vs[0], vs[1]);
        var point2 = new SelneNo.PointF(vs[2], vs[3]);

        return new SelneNo.RectangleF(point1.X, point1.Y, point2.X - point1.X, point2.Y - point1.Y);
    }

    private static bool IsAtEnd(string value)
    {
        // True whenever the marker text appears anywhere in the value.
        return value == StringTable.GetString(1522680686) || value.Contains(StringTable.GetString(1522680686));
    }

    /// <summary>
    /// Guesses the decimal separator by counting two candidate characters. A candidate that occurs
    /// exactly once is taken as the decimal point and replaced with the current culture's
    /// separator. A candidate that occurs more often is treated as grouping and removed, so one
    /// seen three times is stripped before parsing. If the rewritten text fails to parse, the
    /// untouched input is parsed with the invariant culture, and a failure there propagates.
    /// </summary>
    private static float ParseFloat(string value)
    {
        var input = value;
        System.Collections.Generic.Dictionary<string, int> separators = new System.Collections.Generic.Dictionary<string, int>();
        for (var i = 0; i < value.Length; i++)
        {
            var sep = value[i].ToString();
            if (sep == StringTable.GetString(1522929999) || sep == StringTable.GetString(1522932884))
            {
                int count;
                if (separators.TryGetValue(sep, out count))
                {
                    separators[sep] = count + 1;
                }
                else
                {
                    separators.Add(sep, 1);
                }
            }
        }

        string possibleSeparator = null;
        foreach (var item in separators)
        {
            if (item.Value == 1)
            {
                possibleSeparator = item.Key;
            }
            else
            {
                value = value.Replace(item.Key, string.Empty);
            }
        }

        if (possibleSeparator != null)
        {
            value = value.Replace(possibleSeparator, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }

        try
        {
            return (float)double.Parse(value);
        }
        catch (System.Exception)
        {
            return (float)double.Parse(input, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Reads the stream as text, ASCII for Binary and UTF-8 otherwise, one line at a time. Lines
    /// without the comment prefix are skipped. For the rest, the first keyword in the else-if chain
    /// that the line starts with wins, so reordering the branches can change which keyword a line
    /// matches.
    /// </summary>
    public static SelneNo.FileFormats.Eps.EpsImage Load(System.IO.Stream sourceStream, SelneNo.FileFormats.Eps.Consts.EpsType type)
    {
        var vs = new SelneNo.FileFormats.Eps.EpsImage();
        vs.dmoy(type);
        string line;
        var img = vs;
        var reader = new System.IO.StreamReader(sourceStream, (type == SelneNo.FileFormats.Eps.Consts.EpsType.Binary ? System.Text.Encoding.ASCII : System.Text.Encoding.UTF8));
        var bbox = SelneNo.RectangleF.Empty;
        while ((line = reader.ReadLine()) != null)
        {
            if (!line.StartsWith(StringTable.GetString(1522929370)))
            {
                continue;
            }

            if (line.StartsWith(StringTable.GetString(1522680668)))
            {
                line = line.Replace(StringTable.GetString(1522680668), string.Empty).Trim();
                if (!IsAtEnd(line))
                {
                    img.PostScriptVersion = line;
                }
            }
            else if (line.StartsWith(StringTable.GetString(1522680647)))
            {
                // The reader is passed on so the helper can read the lines that follow.
                EpsImageLoader2.ReadInlineImage(line, reader, img);
            }
            else if (line.StartsWith(StringTable.GetString(1522680637)))
            {
                EpsPreviewReader.ReadEpsPreview(line, reader, img);
            }
            else if (line.StartsWith(StringTable.GetString(1522680618)))
            {
                line = line.Replace(StringTable.GetString(1522680618), string.Empty).Trim();
                if (!IsAtEnd(line))
                {
                    // Two substrings are stripped before parsing. A date that still fails to parse
                    // is ignored, and CreationDate stays unset.
                    line = line.Replace(StringTable.GetString(1522931819), string.Empty).Replace(StringTable.GetString(1522931795), string.Empty);
                    try
                    {
                        img.CreationDate = System.DateTime.Parse(line, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    catch
                    {
                    }
                }
            }
            else if (line.StartsWith(StringTable.GetString(1522680576)))
            {
                line = line.Replace(StringTable.GetString(1522680576), string.Empty).Trim();
                if (!IsAtEnd(line))
                {
                    img.Title = line;
                }
            }
            else if (line.StartsWith(StringTable.GetString(1522680817)))
            {
                line = line.Replace(StringTable.GetString(1522680817), string.Empty).Trim();
                if (!IsAtEnd(line))
                {
                    img.Creator = line;
                }
            }
            else if (line.StartsWith(StringTable.GetString(1522680800)))
            {
            }
            else if (line.StartsWith(StringTable.GetString(1522680785)))
            {
                // The rectangle from this keyword goes straight to dmpk, while the other bounds
                // keyword below is only kept in bbox as a fallback.
                img.dmpk(ParseRectangle(StringTable.GetString(1522680785), line));
            }
            else if (line.StartsWith(StringTable.GetString(1522680780)))
            {
                bbox = ParseRectangle(StringTable.GetString(1522680780), line);
            }
            else if (line.StartsWith(StringTable.GetString(1522680742)))
            {
                // Skips every line up to and including the terminator line, or to the end of the
                // stream.
                while ((line = reader.ReadLine()) != null && line != StringTable.GetString(1522680439))
                {
                }
            }
        }

        // After the scan, an empty BoundingBox is filled from the fallback keyword's rectangle or,
        // if that is empty too, from DefaultBounds.
        if (img.BoundingBox.IsEmpty)
        {
            img.dmpk(bbox.IsEmpty ? DefaultBounds() : bbox);
        }

        // PostScriptVersion is set only from its own keyword line, so input lacking that line is
        // rejected here even if other metadata was read.
        if (string.IsNullOrEmpty(img.PostScriptVersion))
        {
            // this is not eps image file.
            throw new System.ArgumentException(StringTable.GetString(1522680416));
        }

        return img;
    }
}
