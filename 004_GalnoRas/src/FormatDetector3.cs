/*
 * Base for package checks: Load runs the subclass's Validate on a metadata package, wraps the
 * returned exceptions in a ValidationResult2 and keeps it for FormatInfo. ReadPackage does both
 * steps in one call, and the helpers test string lengths, integer ranges and image bytes.
 */
using System;
using System.IO;

internal abstract class FormatDetector3 : IPackageReader
{
    private ValidationResult2 validationResult;
    protected abstract ComparisonException[] Validate(GalnoRas.Metadata.Common.MetadataPackage sourcePackage);

    public ValidationResult2 FormatInfo()
    {
        return validationResult;
    }

    public ValidationResult2 ReadPackage(GalnoRas.Metadata.Common.MetadataPackage source)
    {
        Load(source);
        return FormatInfo();
    }

    public bool Load(GalnoRas.Metadata.Common.MetadataPackage source)
    {
        validationResult = new ValidationResult2(Validate(source));
        return validationResult.IsValid();
    }

    internal bool IsWithinLength(string value, int maxLength)
    {
        // Null or empty passes this check but fails HasExactLength, even for a length of 0.
        if (string.IsNullOrEmpty(value))
            return true;

        return value.Length <= maxLength;
    }

    internal bool HasExactLength(string value, int length)
    {
        if (string.IsNullOrEmpty(value))
            return false;

        return value.Length == length;
    }

    internal bool IsInRange(int value, int min, int max)
    {
        // Bounds are inclusive, so IsInRange(5, 1, 5) is true, and a min equal to max throws.
        Guard.ThrowIfFalse(min < max, new ArgumentException("Min value should be less then Max"));

        if (value < min || value > max)
            return false;

        return true;
    }

    internal bool CanLoadImage(byte[] data)
    {
        Guard.ThrowIfNull(data, "data");

        try
        {
            using (MemoryStream forCheck = new MemoryStream(data))
            {
                return SelneNo.Image.CanLoad(forCheck);
            }
        }
        catch
        {
            // Any failure while opening or probing the stream counts as not loadable. Only null
            // data throws.
            return false;
        }
    }
}
