/*
 * Creates and timestamps session profiles and settings blocks, moves them between targets, parses
 * date strings, and reads or writes an orientation. Sessions and settings live on targets that are
 * SessionHolder or SettingsHolder2. Getters return null and setters return false when a target
 * lacks the matching holder. TryApplyOption instead hands the source to a BoundsInfo built for the
 * target and a format, and IsOptionAllowed consults a type-to-formats table on BoundsInfo.
 * Orientation reads fall back to rotateNoneFlipNone when nothing is stored.
 */
using System;
using System.Globalization;

[MarkerAttribute2]
static class StateHelpers
{
    /// <summary>
    /// Exact formats tried first by TryParseDate; a match against any one of them succeeds.
    /// </summary>
    private static readonly string[] ring = new string[]
    {
        ResourceCache.Lookup(596801465),
        ResourceCache.Lookup(596801452),
        ResourceCache.Lookup(596801438),
        ResourceCache.Lookup(596801417),
        ResourceCache.Lookup(596717508),
        ResourceCache.Lookup(596699960),
        ResourceCache.Lookup(596700101),
        ResourceCache.Lookup(596801519),
        ResourceCache.Lookup(596801486),
        ResourceCache.Lookup(596686983),
        ResourceCache.Lookup(596801343),
        ResourceCache.Lookup(596801301),
        ResourceCache.Lookup(596801398),
        ResourceCache.Lookup(596699960),
        ResourceCache.Lookup(596700101)
    };

    [MarkerAttribute2]
    public static bool FlushIfDirty(ColorSpace3 kls)
    {
        // bv_ is read again after zFiFm runs, so the result reports whether the flag is still set.
        if (kls.bv_)
            kls.zFiFm();
        return kls.bv_;
    }

    [MarkerAttribute2]
    public static ColorProfile2 EnsureSession(ColorProfile2 kls)
    {
        // A null profile is replaced by a new one, named with a fresh GUID string, enabled and
        // given a new SessionState2.
        if (kls == null)
        {
            Guid id = Guid.NewGuid();
            NameToken name = new NameToken(id.ToString());
            EnabledState enabled = new EnabledState(true);
            SessionState2 state = new SessionState2();
            kls = new ColorProfile2(name, enabled, state);
        }

        ElementNode edge = kls.d(ResourceCache.Lookup(596790425));
        // When no node exists under the key, a new MetadataBag is created and attached before the
        // property is set.
        if (edge == null)
        {
            edge = new MetadataBag();
            kls.d(edge);
        }

        // Every call overwrites this property with the current UTC time, whether the profile is
        // new or existing.
        edge.SetProperty(ResourceCache.Lookup(596801385), new FormattedDate(DateTime.UtcNow));
        return kls;
    }

    [MarkerAttribute2]
    public static ExifMetadata TouchTimestamp(ExifMetadata kls)
    {
        // A null argument yields a fresh ExifMetadata, so the result is never null.
        ExifMetadata edge = kls ?? new ExifMetadata();
        edge.d(new DateTime?(DateTime.UtcNow));
        return edge;
    }

    [MarkerAttribute2]
    public static bool TryParseDate(String kls, out DateTime kls2, bool toUniversal)
    {
        kls2 = DateTime.MinValue;
        // Three attempts are made in order: the exact formats, then a general parse with
        // RoundtripKind, then a plain whitespace-tolerant parse. The first success stops the
        // chain. If all three fail, the last TryParse leaves kls2 at DateTime.MinValue.
        var ret = DateTime.TryParseExact(kls, ring, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out kls2) ||
                    DateTime.TryParse(
                        kls,
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                        DateTimeStyles.AllowInnerWhite | DateTimeStyles.RoundtripKind, out kls2) ||
                    DateTime.TryParse(kls, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out kls2);

        // ToUniversalTime treats an Unspecified kind as local time, so a string without zone
        // information is shifted by the local offset.
        if (ret & toUniversal) // convert UTC time if flag set
            kls2 = kls2.ToUniversalTime();

        return ret;
    }

    [MarkerAttribute2]
    public static bool TryApplyOption(Target kls, Source kls2, ImageFormat2 kls3)
    {
        if (kls == null || kls2 == null)
            return false;

        bool edge = false;
        // A source matching neither type, or a format both checks reject, leaves the result false.
        BoundsInfo flag = new BoundsInfo(new ImageFormat2?(kls3), kls);

        var drb = kls2 as ColorProfile2;
        if (drb != null)
            if (BoundsInfo.d(kls3))
            {
                flag.QFiFd(drb);
                edge = true;
            }

        var dre = kls2 as ExifMetadata;
        if (dre != null)
            if (BoundsInfo.v(kls3))
            {
                flag.nSiFd(dre);
                edge = true;
            }
        return edge;
    }

    [MarkerAttribute2]
    public static bool IsOptionAllowed(Target kls, Source kls2, ImageFormat2 kls3)
    {
        if (kls == null || kls2 == null)
            return false;
        // The lookup uses the exact runtime type, so a subclass finds no entry unless it is listed
        // itself.
        return BoundsInfo.c.TryGetValue(kls2.GetType(), out ImageFormat2[] array) &&
               Array.IndexOf(array, kls3) >= 0;
    }

    [MarkerAttribute2]
    public static ExifMetadata GetSettings(Target kls)
    {
        // Null when the target is not a SettingsHolder2, including a null target.
        return (kls as SettingsHolder2)?.nSiFd();
    }

    [MarkerAttribute2]
    public static bool TrySetSettings(Target kls, Source kls2)
    {
        var edge = kls as SettingsHolder2;
        if (edge == null)
            return false;
        var flag = kls2 as ExifMetadata;
        // A null source is passed through to the setter; only a non-null source of the wrong type
        // is refused.
        if (flag == null && kls2 != null)
            return false;
        edge.nSiFd(flag);
        return true;
    }

    [MarkerAttribute2]
    public static ColorProfile2 GetSession(Target kls)
    {
        return (kls as SessionHolder)?.QFiFd();
    }

    [MarkerAttribute2]
    public static bool TrySetSession(Target kls, Source kls2)
    {
        var edge = kls as SessionHolder;
        if (edge == null)
            return false;
        var flag = kls2 as ColorProfile2;
        // Same rule as TrySetSettings: null passes through, and a wrong type is refused.
        if (flag == null && kls2 != null)
            return false;
        edge.QFiFd(flag);
        return true;
    }

    /// <summary>
    /// Each value is copied only when both targets implement its holder type. A null source value
    /// overwrites the destination.
    /// </summary>
    public static void CopyState(Target fromTarget, Target toTarget)
    {
        var fromSessionHolder = fromTarget as SessionHolder;
        if (fromSessionHolder != null)
        {
            var toSessionHolder = toTarget as SessionHolder;
            if (toSessionHolder != null)
                toSessionHolder.QFiFd(fromSessionHolder.QFiFd());
        }
        var fromSettingsHolder = fromTarget as SettingsHolder2;
        if (fromSettingsHolder != null)
        {
            var toSettingsHolder = toTarget as SettingsHolder2;
            if (toSettingsHolder != null)
                toSettingsHolder.nSiFd(fromSettingsHolder.nSiFd());
        }
    }

    [MarkerAttribute2]
    public static bool TryGetOrientation(SettingsHolder2 kls, out Orientation kls2)
    {
        // A null holder, null settings or no stored orientation each give a null ret.
        var ret = kls?.nSiFd()?.Orientation();

        kls2 = ret ?? Orientation.rotateNoneFlipNone;
        return ret.HasValue;
    }

    [MarkerAttribute2]
    public static Orientation GetOrientation(ImageBase kls)
    {
        // The success flag is discarded, so a missing value reads as rotateNoneFlipNone.
        TryGetOrientation(kls, out Orientation ret);
        return ret;
    }

    [MarkerAttribute2]
    public static void ClearOrientation(ImageBase kls)
    {
        ResetOrientation(kls);
    }

    [MarkerAttribute2]
    public static void ResetOrientation(SettingsHolder2 kls)
    {
        SetOrientation(kls, Orientation.rotateNoneFlipNone);
    }

    [MarkerAttribute2]
    public static void SetOrientation(SettingsHolder2 kls, Orientation kls2)
    {
        ExifMetadata edge = kls != null ? kls.nSiFd() : null;

        // Without a holder or settings the call does nothing, and no settings block is created.
        if (edge != null)
            edge.Orientation(kls2);
    }

    [MarkerAttribute2]
    public static Orientation2 ToRotateFlip(Orientation kls)
    {
        // Each of the eight listed members maps to the member of the same name. Any other value,
        // such as a cast integer outside them, throws.
        switch (kls)
        {
            case Orientation.rotateNoneFlipNone:
                return Orientation2.RotateNoneFlipNone;
            case Orientation.rotateNoneFlipX:
                return Orientation2.RotateNoneFlipX;
            case Orientation.rotateNoneFlipXY:
                return Orientation2.RotateNoneFlipXY;
            case Orientation.rotateNoneFlipY:
                return Orientation2.RotateNoneFlipY;
            case Orientation.rotate90FlipX:
                return Orientation2.Rotate90FlipX;
            case Orientation.rotate90FlipNone:
                return Orientation2.Rotate90FlipNone;
            case Orientation.rotate90FlipY:
                return Orientation2.Rotate90FlipY;
            case Orientation.rotate90FlipXY:
                return Orientation2.Rotate90FlipXY;
            default:
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596801346), ResourceCache.Lookup(596801353));
        }
    }
}
