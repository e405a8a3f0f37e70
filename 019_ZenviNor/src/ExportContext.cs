/*
 * Holds per-export state whose generated file paths are all joined under the label. Image bytes
 * pass through two caches. The first cache maps each input array to its converted form. The second
 * maps a hash of the converted bytes and margins to a payload carrying a numbered path and format
 * info. Font paths are built once per layout host from a GUID packed from a name hash and option
 * bits. Glyph mappers are cached by that font path and used to drop characters the font cannot
 * map. Per-name labels come from a running counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal abstract class ExportContext
{
    private string label;
    private bool active;
    private int labelCounter;
    private int imageCounter;
    private readonly StringBuilder filterBuffer = new StringBuilder();
    private readonly Hashtable compiledCache = new Hashtable();
    private readonly Hashtable normalizedImages = new Hashtable();
    private readonly AttributeMap glyphMappers = new AttributeMap();
    private readonly Hashtable fontPaths = new Hashtable();
    private readonly Hashtable indexedLabels = new Hashtable();
    private AuditRecord owner = new AuditRecord();
    private List<NamedHandle> entries = new List<NamedHandle>();

    protected ExportContext(string label)
    {
        SetLabel(label);
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    internal bool IsActive()
    {
        return active;
    }

    internal void SetActive(bool value)
    {
        active = value;
    }

    internal virtual string ResolveFontPath(TextLayout5 layout)
    {
        return GetFontFilePath(layout);
    }

    internal virtual NamedPayload LoadCompiled(byte[] data, Margins4 margins)
    {
        // Converted first, so both the hash key and the stored payload are based on the
        // supported-format bytes and not on the caller's raw input.
        data = NormalizeImage(data);
        int key = Margins4.ComputeHash(data, margins);
        NamedPayload payload = (NamedPayload) compiledCache[key];
        if (payload == null)
        {
            // Cropping runs only when margins are given and HasPositive is true. The cropped bytes
            // then replace data, so the path, format info and payload all describe the cropped
            // image.
            if (margins != null && margins.HasPositive())
            {
                using (ImageBuffer buffer = margins.CropImage(data))
                {
                    data = ImageDataHelper.SaveToBytes(buffer);
                }
            }
            payload = new NamedPayload(CreateImagePath(data), ImageFormatDetector.ReadImageInfo(data), data);
            // Later calls that produce the same key reuse this payload, with no new crop and no
            // new image number.
            compiledCache[key] = payload;
        }
        return payload;
    }

    [Portable(true)]
    internal virtual void OnAfterLoad()
    {
    }

    internal string GetIndexedLabel(string name)
    {
        string text = (string)indexedLabels[name];
        if (text != null)
        {
            return text;
        }
        // Hashtable rejects a null key, so a null name throws. Labels are numbered in
        // first-request order: the first new name gets 0, the next gets 1, and a repeated name
        // returns its stored label.
        string format = ResourceStrings2.GetString(-922776886);
        int index = labelCounter;
        labelCounter = index + 1;
        text = string.Format(format, index);
        indexedLabels[name] = text;
        return text;
    }

    internal string FilterBidiControls(TextLayout5 layout, string text)
    {
        GlyphMapper mapper = GetGlyphMapper(layout);
        // The one buffer is cleared on every call and reused across calls.
        this.filterBuffer.Length = 0;
        for (int i = 0; i < text.Length; i++)
        {
            // A character is kept only if the layout's font maps it to a glyph index of 0 or more
            // and it falls outside U+202A–U+202E, the bidirectional embedding and override
            // controls.
            if (mapper.GetGlyphIndex(text[i]) >= 0 && (text[i] < '\u202A' || text[i] > '\u202E'))
            {
                this.filterBuffer.Append(text[i]);
            }
        }
        return this.filterBuffer.ToString();
    }

    internal void AddEntry(EntryKind2 kind, string name)
    {
        entries.Add(new NamedHandle(kind, name));
    }

    /// <summary>
    /// Keyed by the array instance, so a reused instance hits the cache. Equal bytes in a new
    /// array are converted again.
    /// </summary>
    private byte[] NormalizeImage(byte[] data)
    {
        byte[] array = (byte[])normalizedImages[data];
        if (array == null)
        {
            array = ImageDataHelper.ToSupportedFormat(data);
            normalizedImages[data] = array;
        }
        return array;
    }

    private GlyphMapper GetGlyphMapper(TextLayout5 layout)
    {
        string key = GetFontFilePath(layout);
        GlyphMapper mapper = (GlyphMapper)glyphMappers[key];
        if (mapper == null)
        {
            mapper = new GlyphMapper(layout, false);
            glyphMappers[key] = mapper;
        }
        return mapper;
    }

    private string CreateImagePath(byte[] data)
    {
        ImageFormat format = ImageFormatDetector.DetectFormat(data);
        // NextImageIndex runs on every call, so each new payload gets the next number even when
        // its bytes match an earlier image.
        string text = string.Format(ResourceStrings2.GetString(-922776921), NextImageIndex(), ImageFormatDetector.GetFormatName(format));
        return CombinePath(text);
    }

    private string GetFontFilePath(TextLayout5 layout)
    {
        string text = fontPaths[layout.GetHost()] as string;
        if (text == null)
        {
            // Bytes 0–3 hold the primary-name hash and bytes 4–7 hold the option bits. Bytes 8–15
            // stay zero, so fonts that agree on both values get the same GUID and therefore the
            // same path.
            byte[] array = new byte[16];
            BinaryUtil.WriteInt32ToBuffer(ComputeStringHash(layout.GetPrimaryName()), array, 0);
            BinaryUtil.WriteInt32ToBuffer((int)layout.GetOptions(), array, 4);
            text = new Guid(array).ToString(ResourceStrings2.GetString(-923455177));
            text = CombinePath(string.Format(ResourceStrings2.GetString(-923522040), text, ResourceStrings2.GetString(-923398363)));
            // Add cannot hit a duplicate here, because it only runs after the lookup for this host
            // failed.
            fontPaths.Add(layout.GetHost(), text);
        }
        return text;
    }

    private string CombinePath(string name)
    {
        return PathUtility.JoinPaths(GetLabel(), name);
    }

    private static int ComputeStringHash(string value)
    {
        int hash1 = 352654597;
        int hash2 = hash1;
        int position = 0;
        // Reads four characters per step, padding with zeros past the end. It packs c1:c0 into low
        // and c3:c2 into high. For "ab", low is 98<<16 + 97 = 6422625. An empty string skips the
        // loop and returns the two seeds combined.
        for (int length = value.Length; length > 0; length -= 4)
        {
            int c0 = (int)value[position];
            int c1 = 0;
            if (length > 1)
            {
                c1 = (int)value[position + 1];
            }
            int c2 = 0;
            if (length > 2)
            {
                c2 = (int)value[position + 2];
            }
            int c3 = 0;
            if (length > 3)
            {
                c3 = (int)value[position + 3];
            }
            int low = c1;
            low <<= 16;
            low += c0;
            int high = c3;
            high <<= 16;
            high += c2;
            // The additions bind tighter than ^, so the shifted sum is formed first and then XORed
            // with low. Overflow wraps in the default unchecked context.
            hash1 = (hash1 << 5) + hash1 + (hash1 >> 27) ^ low;
            // When two or fewer characters were left, high holds only zero padding, so hash2 is
            // left as it is.
            if (length <= 2)
            {
                break;
            }
            hash2 = (hash2 << 5) + hash2 + (hash2 >> 27) ^ high;
            position += 4;
        }
        return hash1 + hash2 * 1566083941;
    }

    private int NextImageIndex()
    {
        // Incremented before it is returned, so the first image is numbered 1.
        imageCounter = imageCounter + 1;
        return imageCounter;
    }

    internal AuditRecord GetOwner()
    {
        return owner;
    }

    internal void SetOwner(AuditRecord value)
    {
        owner = value;
    }

    internal AttributeMap GetEncoderCache()
    {
        // Returns the live glyph-mapper map, so entries added through it are shared with
        // FilterBidiControls.
        return glyphMappers;
    }

    internal IList<NamedHandle> GetEntries()
    {
        return entries;
    }

    protected Hashtable GetCompiledCache()
    {
        return compiledCache;
    }
}
