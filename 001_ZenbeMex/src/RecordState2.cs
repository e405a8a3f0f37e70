/*
 * Holds six fields and reads or writes them as one fixed 22-byte binary record: five Int32 values
 * and one Int16. DebugMode is static and is never serialized.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class RecordState2 : RecordBase2
{
    internal int Major;

    internal int Minor;

    internal bool Enabled;

    internal int Offset;

    internal int Length;

    internal int Flags;

    internal static bool DebugMode;

    internal RecordState2()
    {
    }

    internal RecordState2(BinaryReader d)
    {
        Major = d.ReadInt32();
        Minor = d.ReadInt32();
        // Stored as two bytes; any nonzero value reads as true, and writing always emits 1 or 0.
        Enabled = d.ReadInt16() != 0;
        Offset = d.ReadInt32();
        Length = d.ReadInt32();
        Flags = d.ReadInt32();
    }

    /// <summary>
    /// Must write in exactly the order the reading constructor reads, or round-tripping shifts
    /// every later field.
    /// </summary>
    void RecordBase2.birk(BinaryWriter d)
    {
        d.Write(Major);
        d.Write(Minor);
        d.Write((short)(Enabled ? 1 : 0));
        d.Write(Offset);
        d.Write(Length);
        d.Write(Flags);
    }
}
