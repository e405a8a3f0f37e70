/// <summary>
/// Base for the loaders of the two EPS variants, plus static parsing of the percent-prefixed
/// comment header into an EpsImage. Create picks the concrete loader for an EpsType. Load rewinds
/// the stream, checks that it starts with the subclass's signature bytes through MatchesSignature,
/// and only then calls the subclass's ParseImage. ReadImage scans text lines for known keys and
/// fills in the version, title, creator, date and bounding box, handing the same reader to other
/// readers for image data and previews. Bounding-box numbers go through a converter delegate cached
/// in ConverterCache.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class EpsFormatHandler
{
    /// <summary>
    /// Bytes that must appear at offset 0 for Load to parse the stream.
    /// </summary>
    public abstract byte[] GetHeaderBytes();
    protected abstract SelneNo.FileFormats.Eps.EpsImage ParseImage(System.IO.Stream stream);
    public static SelneNo.RectangleF GetDefaultBoundingBox()
    {
        // ReadImage uses this only when the stream gave neither a usable %%BoundingBox nor a
        // %%HiResBoundingBox.
        return new SelneNo.RectangleF(0,0,595,842);
    }
    public virtual System.Text.Encoding GetEncoding()
    {
        return System.Text.Encoding.UTF8;
    }
    /// <summary>
    /// Any EpsType other than the two handled here yields null, so callers must check the result.
    /// </summary>
    public static EpsFormatHandler Create(SelneNo.FileFormats.Eps.Consts.EpsType epsType)
    {
        switch(epsType)
        {
            case SelneNo.FileFormats.Eps.Consts.EpsType.Postscript:
                return new EpsLoader();
            case SelneNo.FileFormats.Eps.Consts.EpsType.Interchange:
                return new EpsImageLoader();
        }
        return
        null;
    }
    /// <summary>
    /// Compares the header one byte at a time from the current position and restores that position
    /// on both match and mismatch. The stream must support Length and Seek.
    /// </summary>
    public bool MatchesSignature(System.IO.Stream stream)
    {
        long
        position=stream.Position;
        byte[] header=GetHeaderBytes();
        // Fails before reading anything when too few bytes remain. With a 4-byte header at
        // position 10 of a 12-byte stream, 14 > 12 returns false, and no seek back is needed.
        if(stream.Position+header.Length>stream.Length)
        {
            return
            false;
        }
        for(int i=0;i<header.Length;i++)
        {
            if(header[i]!=stream.ReadByte())
            {
                stream.Seek(position,System.IO.SeekOrigin.Begin);
                return
                false;
            }
        }
        stream.Seek(position,System.IO.SeekOrigin.Begin);
        return
        true;
    }
    /// <summary>
    /// Rewinding first means the signature is always checked at offset 0, whatever the caller's
    /// position. Because MatchesSignature restores the position, ParseImage also starts at offset
    /// 0. Returns null on a signature mismatch.
    /// </summary>
    public SelneNo.FileFormats.Eps.EpsImage Load(System.IO.Stream stream)
    {
        stream.Seek(0L,System.IO.SeekOrigin.Begin);
        SelneNo.FileFormats.Eps.EpsImage
        image=null;
        if(MatchesSignature(stream))
        {
            image=ParseImage(stream);
        }
        return
        image;
    }
    /// <summary>
    /// Expects four numbers after the prefix: lower-left x and y, then upper-right x and y. For
    /// "%%BoundingBox: 10 20 110 220" the result is x 10, y 20, width 100, height 200. An "(atend)"
    /// value gives Empty, which ReadImage treats as no box; any other count than four throws
    /// ArgumentException.
    /// </summary>
    private static SelneNo.RectangleF ParseBoundingBox(string prefix,string line)
    {
        if(IsAtEnd(line))
        {
            return SelneNo.RectangleF.Empty;
        }
        line=line.Replace(prefix,string.Empty).Trim();
        string[] parts=line.Split(new char[]{' '},System.StringSplitOptions.RemoveEmptyEntries);
        System.Converter<string,float> converter=EpsFormatHandler.ConverterCache.NumberConverter;
        if(converter==null)
        {
            converter=new System.Converter<string,float> (ParseFloat);
            EpsFormatHandler.ConverterCache.NumberConverter=converter;
        }
        float[] values=System.Array.ConvertAll<string,float> (parts,converter);
        if(values.Length!=4)
        {
            throw new System.ArgumentException("Invalid mediabox "+line);
        }
        SelneNo.PointF
        lowerLeft=new SelneNo.PointF(values[0],values[1]);
        SelneNo.PointF
        upperRight=new SelneNo.PointF(values[2],values[3]);
        return new SelneNo.RectangleF(lowerLeft.X,lowerLeft.Y,upperRight.X-lowerLeft.X,upperRight.Y-lowerLeft.Y);
    }
    /// <summary>
    /// True when "(atend)" appears anywhere in the text, not only when the text is exactly that.
    /// </summary>
    private static bool IsAtEnd(string value)
    {
        if(value=="(atend)")
        {
            return
            true;
        }
        return
        value.Contains("(atend)");
    }
    /// <summary>
    /// Accepts either '.' or ',' as the decimal mark. A mark seen exactly once becomes the current
    /// culture's decimal separator; a mark seen more than once is treated as grouping and removed.
    /// For "1.234.567,8" the dots are dropped and the comma is swapped, giving 1234567.8.
    /// </summary>
    private static float ParseFloat(string text)
    {
        string
        original=text;
        System.Collections.Generic.Dictionary<string,int> separatorCounts=new System.Collections.Generic.Dictionary<string,int>();
        for(int i=0;i<text.Length;i++)
        {
            string
            symbol=text[i].ToString();
            if(symbol=="."||symbol==",")
            {
                int
                count;
                if(separatorCounts.TryGetValue(symbol,out count))
                {
                    separatorCounts[symbol]=count+1;
                }
                else
                {
                    separatorCounts.Add(symbol,1);
                }
            }
        }
        string
        decimalSeparator=null;
        foreach(System.Collections.Generic.KeyValuePair<string,int> pair in separatorCounts)
        {
            if(pair.Value==1)
            {
                decimalSeparator=pair.Key;
            }
            else
            {
                text=text.Replace(pair.Key,string.Empty);
            }
        }
        if(decimalSeparator!=null)
        {
            text=text.Replace(decimalSeparator,System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }
        float
        result;
        try
        {
            result=(float)double.Parse(text);
        }
        catch(System.Exception )
        {
            // If the rewritten text fails to parse, the untouched original is parsed with the
            // invariant culture. An exception from this second attempt propagates.
            result=(float)double.Parse(original,System.Globalization.CultureInfo.InvariantCulture);
        }
        return
        result;
    }
    public static SelneNo.FileFormats.Eps.EpsImage ReadImage(System.IO.Stream stream,SelneNo.FileFormats.Eps.Consts.EpsType epsType)
    {
        SelneNo.FileFormats.Eps.EpsImage
        image=new SelneNo.FileFormats.Eps.EpsImage();
        image.SetEpsType(epsType);
        string
        line;
        System.Text.Encoding
        encoding=epsType==SelneNo.FileFormats.Eps.Consts.EpsType.Postscript?System.Text.Encoding.ASCII:System.Text.Encoding.UTF8;
        // The reader is not disposed here, so the caller's stream stays open.
        System.IO.StreamReader
        reader=new System.IO.StreamReader(stream,encoding);
        SelneNo.RectangleF
        hiResBoundingBox=SelneNo.RectangleF.Empty;
        while((line=reader.ReadLine())!=null)
        {
            if(line.StartsWith("%"))
            {
                if(line.StartsWith("%!PS-Adobe-"))
                {
                    // Everything after the marker, trimmed, becomes the version; without one,
                    // ReadImage throws at the end.
                    line=line.Replace("%!PS-Adobe-",string.Empty).Trim();
                    if(!IsAtEnd(line))
                    {
                        image.PostScriptVersion=line;
                    }
                }
                else if(line.StartsWith("%ImageData:"))
                {
                    // These helpers receive the shared reader, so this loop never sees any lines
                    // they consume.
                    EpsImageLoader.ReadImageData(line,reader,image);
                }
                else if(line.StartsWith("%%For:"))
                {
                    EpsPreviewReader.LoadEmbeddedPreview(line,reader,image);
                }
                else if(line.StartsWith("%%CreationDate:"))
                {
                    line=line.Replace("%%CreationDate:",string.Empty).Trim();
                    if(!IsAtEnd(line))
                    {
                        line=line.Replace("\\012",string.Empty).Replace("\012",string.Empty);
                        try
                        {
                            // An unparsable date is ignored, and CreationDate keeps its previous
                            // value.
                            image.CreationDate=System.DateTime.Parse(line,System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        catch
                        {
                        }
                    }
                }
                else if(line.StartsWith("%%Title:"))
                {
                    line=line.Replace("%%Title:",string.Empty).Trim();
                    if(!IsAtEnd(line))
                    {
                        image.Title=line;
                    }
                }
                else if(line.StartsWith("%%Creator:"))
                {
                    line=line.Replace("%%Creator:",string.Empty).Trim();
                    if(!IsAtEnd(line))
                    {
                        image.Creator=line;
                    }
                }
                else if(line.StartsWith("%%Pages:"))
                {
                }
                else if(line.StartsWith("%%BoundingBox:"))
                {
                    // A later %%BoundingBox line replaces an earlier one. The high-resolution box
                    // is kept only as a fallback.
                    image.SetBoundingBox(ParseBoundingBox("%%BoundingBox:",line));
                }
                else if(line.StartsWith("%%HiResBoundingBox:"))
                {
                    hiResBoundingBox=ParseBoundingBox("%%HiResBoundingBox:",line);
                }
                else if(line.StartsWith("%%Pages:"))
                {
                    while((line=reader.ReadLine())!=null&&line!="%%EndComments")
                    {
                    }
                }
            }
        }
        // Fallback order: %%BoundingBox, then %%HiResBoundingBox, then GetDefaultBoundingBox.
        if(image.BoundingBox.IsEmpty)
        {
            image.SetBoundingBox(hiResBoundingBox.IsEmpty?GetDefaultBoundingBox():hiResBoundingBox);
        }
        if(string.IsNullOrEmpty(image.PostScriptVersion))
        {
            throw new System.ArgumentException("Only PostScript Files supported. Stream does not contain valid PostScript file.");
        }
        return
        image;
    }
    /// <summary>
    /// Holds the number converter, which stays null until the first ParseBoundingBox call creates
    /// and stores it.
    /// </summary>
    private static class ConverterCache
    {
        public static System.Converter<string,float> NumberConverter;
    }
}
