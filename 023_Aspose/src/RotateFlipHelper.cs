/*
 * Static helpers that move two pieces of state, a ColorSpace header and an EntryGroups target,
 * between a holder and pixel buffers, depending on which of IHeaderAccess and IWritableTarget the
 * holder implements. TryApply asks MetadataProvider's format checks which pieces to set, and
 * CanApply looks the buffer's runtime type up in MetadataProvider.c. The orientation helpers read
 * and write a value stored on the target's EntryGroups and report IfdImportanceTypeLike when
 * nothing is stored. ToRotateFlipType maps each orientation to a RotateFlip member.
 */
using System;


[MarkerAttribute2]
internal static class RotateFlipHelper
{
    [MarkerAttribute2]
    public static bool TryApply(IHeaderHolder holder, PixelBuffer buffer, ImageFormat2 format)
    {
        if (holder == null || buffer == null)
        {
            return false;
        }

        // A buffer that is both a ColorSpace and an EntryGroups can pass both checks; the result
        // is true if either was applied.
        bool applied = false;
        MetadataProvider provider = new MetadataProvider(format, holder);
        if (buffer is ColorSpace colorSpace && MetadataProvider.d(format))
        {
            provider.SetHeader(colorSpace);
            applied = true;
        }

        if (buffer is EntryGroups groups && MetadataProvider.v(format))
        {
            provider.SetTarget(groups);
            applied = true;
        }

        return applied;
    }

    [MarkerAttribute2]
    public static bool CanApply(IHeaderHolder holder, PixelBuffer buffer, ImageFormat2 format)
    {
        // The lookup uses the exact runtime type as the key, so a subclass of a listed type is not
        // matched.
        return holder != null && buffer != null && MetadataProvider.c.TryGetValue(buffer.GetType(), out ImageFormat2[] value) &&
               Array.IndexOf(value, format) >= 0;
    }

    [MarkerAttribute2]
    public static EntryGroups GetTransform(IHeaderHolder holder)
    {
        return (holder as IWritableTarget)?.GetTarget();
    }

    [MarkerAttribute2]
    public static bool SetTransform(IHeaderHolder holder, PixelBuffer buffer)
    {
        // A null buffer is accepted and clears the target; a buffer of any other type leaves the
        // holder unchanged and returns false.
        if (holder is IWritableTarget target && (buffer is EntryGroups || buffer == null))
        {
            target.SetTarget((EntryGroups)buffer);
            return true;
        }
        return false;
    }

    [MarkerAttribute2]
    public static ColorSpace GetFlip(IHeaderHolder holder)
    {
        return (holder as IHeaderAccess)?.GetHeader();
    }

    [MarkerAttribute2]
    public static bool SetFlip(IHeaderHolder holder, PixelBuffer buffer)
    {
        // Same rule as SetTransform: null clears the header, and a wrong buffer type returns
        // false.
        if (holder is IHeaderAccess access && (buffer is ColorSpace || buffer == null))
        {
            access.SetHeader((ColorSpace)buffer);
            return true;
        }
        return false;
    }

    public static void CopyState(IHeaderHolder source, IHeaderHolder destination)
    {
        // Header and target are copied independently; each is copied only when both holders
        // implement the matching interface.
        if (source is IHeaderAccess sourceAccess && destination is IHeaderAccess destinationAccess)
        {
            destinationAccess.SetHeader(sourceAccess.GetHeader());
        }

        if (source is IWritableTarget sourceTarget)
        {
            if (destination is IWritableTarget destinationTarget)
            {
                destinationTarget.SetTarget(sourceTarget.GetTarget());
            }
        }
    }

    [MarkerAttribute2]
    public static bool TryGetRotateFlip(IWritableTarget target, out OrientationValue orientation)
    {
        // A null target, a null GetTarget() result or no stored value all yield the default and a
        // false return.
        OrientationValue? stored = target?.GetTarget()?.W8iFd();
        orientation = stored ?? OrientationValue.IfdImportanceTypeLike;
        return stored != null;
    }

    [MarkerAttribute2]
    public static OrientationValue GetRotateFlip(BindingSource source)
    {
        // Throws InvalidCastException when the source does not implement IWritableTarget; an unset
        // value gives the default.
        RotateFlipHelper.TryGetRotateFlip((IWritableTarget)source, out OrientationValue orientation);
        return orientation;
    }

    [MarkerAttribute2]
    public static void ResetRotateFlip(BindingSource source)
    {
        RotateFlipHelper.ClearRotateFlip((IWritableTarget)source);
    }

    /// <summary>
    /// Clearing writes IfdImportanceTypeLike, the same value the getters report when nothing is
    /// stored.
    /// </summary>
    [MarkerAttribute2]
    public static void ClearRotateFlip(IWritableTarget target)
    {
        RotateFlipHelper.SetRotateFlip(target, OrientationValue.IfdImportanceTypeLike);
    }

    /// <summary>
    /// Does nothing when the target or its GetTarget() result is null.
    /// </summary>
    [MarkerAttribute2]
    public static void SetRotateFlip(IWritableTarget target, OrientationValue orientation)
    {
        (target?.GetTarget())?.W8iFd(orientation);
    }

    [MarkerAttribute2]
    public static RotateFlip ToRotateFlipType(OrientationValue orientation)
    {
        // Rotated180 maps to RotateNoneFlipXY because flipping both axes equals a half turn;
        // likewise Rotated270 maps to Rotate90FlipXY. Unlisted values throw.
        switch (orientation)
        {
            case OrientationValue.IfdImportanceTypeLike:
                return RotateFlip.RotateNoneFlipNone;
            case OrientationValue.IfdImportanceTypeFlippedH:
                return RotateFlip.RotateNoneFlipX;
            case OrientationValue.IfdImportanceTypeRotated180:
                return RotateFlip.RotateNoneFlipXY;
            case OrientationValue.IfdImportanceTypeFlippedV:
                return RotateFlip.RotateNoneFlipY;
            case OrientationValue.IfdImportanceTypeRotated90FlippedH:
                return RotateFlip.Rotate90FlipX;
            case OrientationValue.IfdImportanceTypeRotated90:
                return RotateFlip.Rotate90FlipNone;
            case OrientationValue.IfdImportanceTypeRotated90FlippedV:
                return RotateFlip.Rotate90FlipY;
            case OrientationValue.IfdImportanceTypeRotated270:
                return RotateFlip.Rotate90FlipXY;
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405842030), ResourceStrings.GetString(-1405842023));
        }
    }
}
