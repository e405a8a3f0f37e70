/// <summary>
/// Writes RasterImageNode instances as a named element and rebuilds them on reading. On writing,
/// the source bytes are stored through cwjy(), and the returned number is recorded with origin,
/// extent, the optional profile, options and filter, and the flags. On reading, origin, extent and
/// that number are required; the bytes are fetched back by number, and the optional parts are
/// restored only when present.
/// </summary>
internal sealed class EffectElement : NodeSerializerBase {
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetElementName() {
        return StringTable.GetString(1522534690);
    }

    /// <summary>
    /// Only raster image nodes are accepted. WriteContent relies on this, because its as-cast
    /// yields null for any other node.
    /// </summary>
    public override bool CanWrite(Aspose.Rendering.GarmenixNode a) {
        return a is RasterImageNode;
    }

    protected override void WriteContent(Aspose.Rendering.GarmenixNode a, LazyStreamReader b) {
        var node = a as RasterImageNode;
        // The image bytes are kept apart from the element and only the number returned by bszn is
        // written. CreateNode later passes that number to bszo to get the bytes back.
        var num = b.cwjy().bszn(ImageFormatDetector.ToByteArray(node.GetSource()));
        b.Reader().aylc(StringTable.GetString(1522550307), num);
        b.Reader().ayla(StringTable.GetString(1522739171), node.GetOrigin());
        b.Reader().ayla(StringTable.GetString(1522694524), node.GetExtent());
        // Profile, options and filter are written only when set, and on reading each is read as
        // optional.
        if (node.GetProfile() != null) {
            b.Reader().ayla(StringTable.GetString(1522912066), node.GetProfile());
        }
        if (node.GetOptions() != null) {
            b.Reader().ayla(StringTable.GetString(1522732868), node.GetOptions());
        }
        if (node.GetFilter() != null) {
            b.Reader().ayla(StringTable.GetString(1522549244), node.GetFilter());
        }
        // Flags are written as an int. On reading they are parsed back from a string, and a value
        // that does not parse leaves the node's flags untouched.
        b.Reader().ayla(StringTable.GetString(1522549228), (int)node.GetFlags());
    }

    protected override Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader a) {
        System.Drawing.PointF pF;
        System.Drawing.SizeF sF;
        int num;
        // If origin, extent or the byte-reference number is missing, the node cannot be rebuilt
        // and null is returned.
        if (a.cxel(StringTable.GetString(1522739171), out pF) && a.cxem(StringTable.GetString(1522694524), out sF) && a.TryReadInt32(StringTable.GetString(1522550307), out num)) {
            CropRegion region;
            a.TryReadDoubleRect(StringTable.GetString(1522732868), out region);
            ColorRange range;
            a.TryReadColorPair(StringTable.GetString(1522549244), out range);
            var array = a.cwjy().bszo(num);
            var node = new RasterImageNode(pF, sF, EffectElement.CreateImageStream(array), region, range);
            PageLink link;
            if (a.TryReadShape(StringTable.GetString(1522912066), out link)) {
                node.SetProfile(link);
            }
            string s;
            int flags;
            if (a.TryReadStringOrEmpty(StringTable.GetString(1522549228), out s) && int.TryParse(s, out flags)) {
                node.SetFlags((RasterOperation)flags);
            }
            return node;
        }
        return null;
    }

    /// <summary>
    /// Arrays of 67108864 bytes (64 MiB) or more are wrapped in a TempFileStream; smaller ones go
    /// in a MemoryStream.
    /// </summary>
    private static System.IO.Stream CreateImageStream(byte[] a) {
        if (a.Length >= 67108864L) {
            return new TempFileStream(a);
        }
        return new System.IO.MemoryStream(a);
    }
}
