/*
 * Collects strings from a binary record. For each entry the base passes a string, and this reads
 * one byte as its repeat count and adds the string 0 to 255 times. Counting and writing throw
 * NotSupportedException.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class StringListRecord : StringRecordBase 
{
    private readonly List<string> mFaces = new List<string>();
    protected override void ReadEntry(string dataType, System.IO.BinaryReader reader)
    {
        int repCnt = reader.ReadByte();
        for (int i = 0; i < repCnt; i++)
            mFaces.Add(dataType);
    }

    protected override int ReadCount()
    {
        throw new System.NotSupportedException();
    }

    protected override int GetVersion()
    {
        return 1;
    }

    protected override void WriteEntries(BinaryWriter writer)
    {
        throw new System.NotSupportedException();
    }

    internal string GetString(int idx) {
        // An index past the end yields an empty string.
        if (idx >= mFaces.Count)
            return string.Empty;
        return mFaces[idx];
    }
}
