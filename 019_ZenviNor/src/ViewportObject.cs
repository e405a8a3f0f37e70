/*
 * Reads and writes a viewport table record. ReadBody takes the handle, extended data, an integer,
 * the viewport id text, several flags and the on flag, then collects trailing handle references.
 * Process writes the same layout with a zero integer and fixed false/0/false values in place of
 * the discarded ones, and then the collected references. The empty virtual hooks let subclasses
 * add fields at matching points in both directions.
 */
using System;
using System.Collections.Generic;

internal class ViewportObject : DwgObjectReader {
    internal ZenviNor.FileFormats.Cad.CadObjects.CadViewport Viewport;
    private bool isOn;
    private List<HandleEntry> entries;

    public ViewportObject(ZenviNor.FileFormats.Cad.CadObjects.CadViewport cadObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType tableValue, DimensionData host)
        : base(cadObject, tableValue, host) {
        SetEntries(new List<HandleEntry>());
        Viewport = cadObject;
    }

    public bool IsOn() {
        return isOn;
    }

    protected void SetIsOn(bool value)
    {
        isOn = value;
    }

    protected List<HandleEntry> GetEntries() {
        return entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        entries = value;
    }

    public override void ReadBody() {
        long handle = GetHandle2();
        // The handle is formatted as text with a format string taken from the resource strings.
        Viewport.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(Viewport.XdataContainer);
        OnBeforeRead();
        ReadInt();
        OnAfterRead();
        var text = ReadText();
        // Text that is not a number, or is out of the Int16 range, is ignored, and ViewPortId
        // keeps its earlier value.
        try {
            if (!string.IsNullOrEmpty(text))
                Viewport.ViewPortId = Convert.ToInt16(text);
        }
        catch (Exception) {
        }
        // These three values are read only to move past them; only the fourth bit is kept, as the
        // on flag.
        ReadBit();
        ReadShort();
        ReadBit();
        isOn = ReadBit();
        ReadTail();
    }

    public override void Process(BitWriter5 writer) {
        reader.WriteXData(Viewport.XdataContainer);
        OnBeforeLoad();
        reader.WriteInteger(0);
        OnLoadHeader();
        // If ToString throws, an empty string is written in place of the id.
        var empty = string.Empty;
        try {
            string str = Viewport.ViewPortId.ToString();
            empty = str;
        } catch {
        }

        WriteText(empty);
        reader.WriteFlag(false);
        reader.WriteSmallInt(0);
        reader.WriteFlag(false);
        reader.WriteFlag(isOn);
        WriteFields(writer);
    }

    internal override string ReadText() {
        return ReadLabel();
    }

    internal override void WriteText(string value) {
        WriteLabel(value);
    }

    protected virtual void OnBeforeRead() {
    }

    protected virtual void OnAfterRead() {
    }

    /// <summary>
    /// Reads handle references until the position comes within 24 of the value czfd returns. These
    /// are the entries WriteFields writes back.
    /// </summary>
    protected override void ReadTail() {
        int num = 24;
        while (GetPosition() < GetStream().czfd() - num)
            GetEntries().Add(ReadObjectRef());
    }

    /// <summary>
    /// Writes the entries in the order they were read or added.
    /// </summary>
    protected override void WriteFields(BitWriter5 writer) {
        foreach (HandleEntry entry in GetEntries()) {
            reader.__n93c0563273cdad678246dfe8(entry);
        }
    }

    protected virtual void OnBeforeLoad() {
    }

    protected virtual void OnLoadHeader() {
    }
}
