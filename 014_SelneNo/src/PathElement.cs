/*
 * Keeps three option groups (bounds, a first and a second wrapper) both as objects and as entries
 * of the base options dictionary, and serializes them as one nested byte structure. It can be
 * built from an existing dictionary, where bounds and first are required and second falls back to
 * embedded default text. It can also be built from a rectangle, where first and second come from
 * embedded text. Either constructor ends by subscribing OnSourceChanged to all three parts.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class PathElement : ImageOptionsBase2
{
    private ExportSettingsContainer bounds;
    private OptionsWrapper first;
    private OptionsWrapper second;

    public PathElement(Dictionary<string, object> options)
        : base(options)
    {
        // The dictionary indexer throws KeyNotFoundException when the bounds or first key is
        // missing, and the cast fails if the value is not a Dictionary<string, object>.
        this.SetBounds(new ExportSettingsContainer((Dictionary<string, object>)options[StringTable.GetString(1522753096)]));
        this.SetFirst(new OptionsWrapper((Dictionary<string, object>)options[StringTable.GetString(1522753083)]));
        if (options.ContainsKey(StringTable.GetString(1522731648)))
        {
            this.SetSecond(new OptionsWrapper((Dictionary<string, object>)options[StringTable.GetString(1522731648)]));
        }
        else
        {
            // This fallback is used only when the dictionary lacks the second key.
            this.SetSecond(new OptionsWrapper(EmbeddedResources.ReadAllText(StringTable.GetString(1522753044))));
        }

        this.SubscribeToChanges();
    }

    public PathElement(Rectangle area = default(Rectangle))
    {
        this.SetBounds(new ExportSettingsContainer(area));
        this.SetFirst(new OptionsWrapper(EmbeddedResources.ReadAllText(StringTable.GetString(1522753269))));
        this.SetSecond(new OptionsWrapper(EmbeddedResources.ReadAllText(StringTable.GetString(1522753044))));
        // Stores each part's options dictionary under the same three keys that the dictionary
        // constructor reads.
        this.SetOption(StringTable.GetString(1522753096), this.GetBounds().GetOptionsDictionary());
        this.SetOption(StringTable.GetString(1522753083), this.GetFirst().GetOptionsDictionary());
        this.SetOption(StringTable.GetString(1522731648), this.GetSecond().GetOptionsDictionary());
        // Must come after all three setters, since SubscribeToChanges calls each getter and a null
        // part would throw NullReferenceException.
        this.SubscribeToChanges();
    }

    public ExportSettingsContainer GetBounds()
    {
        return this.bounds;
    }

    private void SetBounds(ExportSettingsContainer value)
    {
        this.bounds = value;
    }

    public OptionsWrapper GetFirst()
    {
        return this.first;
    }

    internal void SetFirst(OptionsWrapper value)
    {
        this.first = value;
    }

    public OptionsWrapper GetSecond()
    {
        return this.second;
    }

    private void SetSecond(OptionsWrapper value)
    {
        this.second = value;
    }

    public override byte[] SerializeBytes(int depth)
    {
        byte[] header = PrimitiveSerializer.ToAsciiBytes(StringTable.GetString(1522730566));
        byte[] footer = PrimitiveSerializer.ToAsciiBytes(StringTable.GetString(1522691296));
        // Bounds is serialized from its options dictionary, while first and second serialize
        // themselves; all three are nested entries at depth + 1.
        byte[] boundsEntry = PrimitiveSerializer.SerializeEntry(
            StringTable.GetString(1522753096),
            PrimitiveSerializer.SerializeValue(this.GetBounds().GetOptionsDictionary(), depth + 1),
            0);
        byte[] firstEntry = PrimitiveSerializer.SerializeEntry(StringTable.GetString(1522753083), this.GetFirst().SerializeBytes(depth + 1), 0);
        byte[] secondEntry = PrimitiveSerializer.SerializeEntry(StringTable.GetString(1522731648), this.GetSecond().SerializeBytes(depth + 1), 0);

        // The total size is fixed up front and each copy advances offset. With a 1-byte header,
        // entries of 10, 20 and 30 bytes and a 1-byte footer, the result is 62 bytes with parts
        // starting at 0, 1, 11, 31 and 61.
        byte[] result = new byte[header.Length + boundsEntry.Length + firstEntry.Length + secondEntry.Length + footer.Length];
        int offset = 0;
        Array.Copy(header, 0, result, offset, header.Length);
        offset += header.Length;
        Array.Copy(boundsEntry, 0, result, offset, boundsEntry.Length);
        offset += boundsEntry.Length;
        Array.Copy(firstEntry, 0, result, offset, firstEntry.Length);
        offset += firstEntry.Length;
        Array.Copy(secondEntry, 0, result, offset, secondEntry.Length);
        offset += secondEntry.Length;
        Array.Copy(footer, 0, result, offset, footer.Length);
        return result;
    }

    public byte[] Encode()
    {
        List<byte> result = new List<byte>();
        byte[] prefix = PrimitiveSerializer.ToAsciiBytes(StringTable.GetString(1522753263));
        // Depth 0 marks the top level, and the prefix and suffix wrap the serialized body.
        byte[] body = this.SerializeBytes(0);
        byte[] suffix = PrimitiveSerializer.ToAsciiBytes(StringTable.GetString(1522931367));
        result.AddRange(prefix);
        result.AddRange(body);
        result.AddRange(suffix);
        return result.ToArray();
    }

    private void SubscribeToChanges()
    {
        // A change in bounds, first or second raises this element's OnSourceChanged.
        this.GetBounds().AddHandler(new EventHandler(this.OnSourceChanged));
        this.GetFirst().AddHandler(new EventHandler(this.OnSourceChanged));
        this.GetSecond().AddHandler(new EventHandler(this.OnSourceChanged));
    }
}
