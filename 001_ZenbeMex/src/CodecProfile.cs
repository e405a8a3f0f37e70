/*
 * Defines sixteen fixed codec profiles and turns an id read from a stream into the matching shared
 * instance. Each profile is an immutable set of integer parameters plus a ResourceKey2 kind.
 * Profiles 9 to 16 repeat the numbers of profiles 1 to 8 and differ only in kind, using dwph
 * instead of dwoq. Read consumes a big-endian 32-bit id and looks it up in profilesById, so a
 * successful call returns one of the static instances and never a new object. The accessors expose
 * the stored values, and Mask converts the unsigned mask to int.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CodecProfile
{
    /// <summary>
    /// Key in profilesById, so it must be unique across all profiles.
    /// </summary>
    private readonly int id;

    private readonly int bitWidth;

    private readonly int stride;

    private readonly int limit;

    private readonly int shiftAmount;

    private readonly uint mask;

    private readonly ResourceKey2 kind;

    internal CodecProfile(int id, int bitWidth, int stride, int limit, int shiftAmount, uint mask, ResourceKey2 kind)
    {
        this.id = id;
        this.bitWidth = bitWidth;
        this.stride = stride;
        this.limit = limit;
        this.shiftAmount = shiftAmount;
        this.mask = mask;
        this.kind = kind;
    }

    /// <summary>
    /// Within each group of four that share a bit width, stride doubles from 1 to 8 while limit and
    /// shiftAmount fall; for 32 bits, limit runs 265, 133, 67 and 34.
    /// </summary>
    public static CodecProfile Profile1 = new CodecProfile(1, 32, 1, 265, 7, 8516u, CipherSuites.dwoq);

    public static CodecProfile Profile2 = new CodecProfile(2, 32, 2, 133, 6, 4292u, CipherSuites.dwoq);

    public static CodecProfile Profile3 = new CodecProfile(3, 32, 4, 67, 4, 2180u, CipherSuites.dwoq);

    public static CodecProfile Profile4 = new CodecProfile(4, 32, 8, 34, 0, 1124u, CipherSuites.dwoq);

    public static CodecProfile Profile5 = new CodecProfile(5, 24, 1, 200, 8, 5436u, CipherSuites.dwoq);

    public static CodecProfile Profile6 = new CodecProfile(6, 24, 2, 101, 6, 2940u, CipherSuites.dwoq);

    public static CodecProfile Profile7 = new CodecProfile(7, 24, 4, 51, 4, 1500u, CipherSuites.dwoq);

    public static CodecProfile Profile8 = new CodecProfile(8, 24, 8, 26, 0, 1020u, CipherSuites.dwoq);

    public static CodecProfile Profile9 = new CodecProfile(9, 32, 1, 265, 7, 8516u, CipherSuites.dwph);

    public static CodecProfile Profile10 = new CodecProfile(10, 32, 2, 133, 6, 4292u, CipherSuites.dwph);

    public static CodecProfile Profile11 = new CodecProfile(11, 32, 4, 67, 4, 2180u, CipherSuites.dwph);

    public static CodecProfile Profile12 = new CodecProfile(12, 32, 8, 34, 0, 1124u, CipherSuites.dwph);

    public static CodecProfile Profile13 = new CodecProfile(13, 24, 1, 200, 8, 5436u, CipherSuites.dwph);

    public static CodecProfile Profile14 = new CodecProfile(14, 24, 2, 101, 6, 2940u, CipherSuites.dwph);

    public static CodecProfile Profile15 = new CodecProfile(15, 24, 4, 51, 4, 1500u, CipherSuites.dwph);

    public static CodecProfile Profile16 = new CodecProfile(16, 24, 8, 26, 0, 1020u, CipherSuites.dwph);

    /// <summary>
    /// Static initializers run in text order, so this table must stay below the Profile fields. If
    /// it were moved above them, each ProfileN would still be null and Id() would throw. A
    /// duplicate id would make the initializer's Add throw, which fails type initialization.
    /// </summary>
    private static Dictionary<int, CodecProfile> profilesById = new Dictionary<int, CodecProfile>
    {
        { Profile1.Id(), Profile1 },
        { Profile2.Id(), Profile2 },
        { Profile3.Id(), Profile3 },
        { Profile4.Id(), Profile4 },
        { Profile5.Id(), Profile5 },
        { Profile6.Id(), Profile6 },
        { Profile7.Id(), Profile7 },
        { Profile8.Id(), Profile8 },
        { Profile9.Id(), Profile9 },
        { Profile10.Id(), Profile10 },
        { Profile11.Id(), Profile11 },
        { Profile12.Id(), Profile12 },
        { Profile13.Id(), Profile13 },
        { Profile14.Id(), Profile14 },
        { Profile15.Id(), Profile15 },
        { Profile16.Id(), Profile16 },
    };

    /// <summary>
    /// Consumes four bytes from reader. An id with no entry, such as 0 or 17, raises
    /// InvalidDataException with the id formatted into a looked-up message.
    /// </summary>
    internal static CodecProfile Read(BinaryReader reader)
    {
        int profileId = EndianReader.ReadInt32Be(reader);
        if (!profilesById.TryGetValue(profileId, out CodecProfile profile))
        {
            throw new InvalidDataException(string.Format(StringTable2.Lookup(-2077811785), profileId));
        }
        return profile;
    }

    public int Id()
    {
        return id;
    }

    public int BitWidth()
    {
        return bitWidth;
    }

    public int Stride()
    {
        return stride;
    }

    public int Limit()
    {
        return limit;
    }

    public int ShiftAmount()
    {
        return shiftAmount;
    }

    /// <summary>
    /// Convert.ToInt32 throws OverflowException for a mask above int.MaxValue; every mask given
    /// here is at most 8516 and fits.
    /// </summary>
    public int Mask()
    {
        return Convert.ToInt32(mask);
    }

    public ResourceKey2 Kind()
    {
        return kind;
    }
}
