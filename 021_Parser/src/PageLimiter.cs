/*
 * Caps values for unlicensed use. The licensed state is read once in the constructor. When
 * licensed, every check passes and values come back unchanged; otherwise they are compared with or
 * cut to CapacityLimits sizes.
 */
using System;

/// <summary>
/// Limits indexes and counts when the product is not licensed
/// </summary>
internal sealed class PageLimiter
{
    private readonly bool _isLicensed;

    public PageLimiter()
    {
        _isLicensed = CapacityLimits.IsLicensed();
    }

    public bool IsWithinLimit(int value)
    {
        if (_isLicensed)
        {
            return true;
        }

        return CapacityLimits.IsUnderPaddedSize(value);
    }

    public int ClampIndex(int value)
    {
        if (_isLicensed)
        {
            return value;
        }

        // With a padded size of 10, an index of 15 becomes 9 and an index of 4 stays 4.
        return Math.Min(value, CapacityLimits.GetPaddedSize() - 1);
    }

    public int ClampCount(int value)
    {
        if (_isLicensed)
        {
            return value;
        }

        return Math.Min(value, CapacityLimits.GetTileSize() - 1);
    }
}
