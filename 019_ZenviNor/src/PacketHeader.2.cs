/*
 * Parses a packet header from a byte list with TryRead, then checks it through HeaderAssert:
 * parsing must succeed, the signature and marker must match, the version must be 4.4, the entry
 * count positive and the mode 3. Each failure message is the owner text plus a looked-up label.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 0169
#pragma warning disable 1591

internal readonly partial struct PacketHeader
{
    public readonly ulong Signature;
    public readonly uint Marker;
    public readonly uint Flags;
    public readonly uint Reserved;
    public readonly uint MajorVersion;
    public readonly uint MinorVersion;
    public readonly uint EntryCount;
    public readonly uint Offset;
    public readonly uint Length;
    public readonly uint Checksum;
    public readonly uint Mode;

    public bool HasValidSignature()
    {
        // Both the 64-bit signature and the 32-bit marker must match exactly, and a mismatch in
        // either returns false.
        if (Signature != 13488335998476897195UL) { return false; }
        if (Marker != 169478669U) { return false; }
        return true;
    }

    public static void VerifyHeader(
        IReadOnlyList<byte> data,
        string owner)
    {
        PacketHeader header;
        // This runs first because every later check reads fields that TryRead filled in.
        HeaderAssert.IsTrue(TryRead(data, out header), owner, string.Empty);

        HeaderAssert.IsTrue(header.HasValidSignature(), owner + LabelLookup.GetLabel(-1920137183), string.Empty);

        HeaderAssert.AreEqual((int)header.MajorVersion, 4, owner + LabelLookup.GetLabel(-1920137197), string.Empty);

        HeaderAssert.AreEqual((int)header.MinorVersion, 4, owner + LabelLookup.GetLabel(-1920137215), string.Empty);

        // The cast to int makes a count above int.MaxValue negative, so it fails this check.
        HeaderAssert.IsGreaterThan<int>((int)header.EntryCount, 0, owner + LabelLookup.GetLabel(-1920137090));

        HeaderAssert.IsEqualTo<int>((int)header.Mode, 3, owner + LabelLookup.GetLabel(-1920137108));
    }
}
