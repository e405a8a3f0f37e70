/*
 * Exposes a list of value positions in a shared character stream as an indexed numeric array.
 * Entries are appended with AddEntry as they are located. Each typed getter reads its value from
 * the stream only when asked, so nothing is parsed up front and the same index can be read as
 * different types. The version is fixed at construction, and all entries read from the same
 * stream.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Fbx;

internal sealed class FbxNodeList : NumericArrayBase
{
    private readonly CharStream stream;
    private readonly List<ValueCursor> entries;
    private FbxVersion version;

    public FbxNodeList(FbxVersion version, CharStream stream) {
        SetVersion(version);
        this.stream = stream;
        entries = new List<ValueCursor>();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int Length() {
        return entries.Count;
    }

    public FbxVersion GetVersion() {
        return version;
    }

    private void SetVersion(FbxVersion value) {
        version = value;
    }

    /// <summary>Gets the element at the specified index.</summary>
    /// <param name="index">The index of the element to get.</param>
    public override IFlaggedWriter this[int index] {
        get {
            // Builds a new writer around the stored cursor on each access; nothing is cached, so
            // two reads of the same index give two separate objects.
            return new QuotedFieldWriter(stream, entries[index]);
        }
    }

    public void AddEntry(ValueCursor entry) {
        entries.Add(entry);
    }

    /// <summary>
    /// Every getter indexes the list directly, so an index outside 0 to Length()-1 throws
    /// ArgumentOutOfRangeException from List.
    /// </summary>
    public override ByteCharacter GetObject(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadByte(stream);
    }

    public override byte[] GetBytes(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadBase64Bytes(stream);
    }

    public override double GetDouble(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadDouble(stream);
    }

    public override float GetSingle(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadSingle(stream);
    }

    public override int GetInt32(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadInt32(stream);
    }

    public override long GetInt64(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadInt64(stream);
    }

    public override short GetInt16(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadInt16(stream);
    }

    public override string GetString(int index) {
        ValueCursor entry = entries[index];
        return entry.ReadString(stream);
    }

    /// <summary>
    /// Length() is evaluated once here, so the count passed in does not grow with later AddEntry
    /// calls.
    /// </summary>
    private IDataCursor<T> CreateEnumerator<T>(Generator<T> generator) {
        return new DelegateEnumerator<T>(Length(), generator);
    }
}
