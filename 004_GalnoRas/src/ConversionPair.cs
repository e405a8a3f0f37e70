/*
 * Holds a source file type, a target file type and a flag marking the pair as primary or
 * secondary. Instances come only from the static factories or the shared Null pair. The factories
 * build one pair each, or lazily yield cross products of two type lists, optionally leaving out
 * listed combinations. Equality is defined by the source, target and flag, so a primary and a
 * secondary pair over the same types are not equal.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Information about the file format being converted from source to target.
/// </summary>
internal sealed class ConversionPair : ValueObject
{
    private FileType source;
    private FileType target;
    private bool isPrimary;

    /// <summary>
    /// Private, so every pair is built by the factories below or as Null.
    /// </summary>
    private ConversionPair(FileType fromType, FileType toType, bool primary)
    {
        source = fromType;
        target = toType;
        isPrimary = primary;
    }

    /// <summary>
    /// Empty pair
    /// </summary>
    public static readonly ConversionPair Null = new ConversionPair(FileType.Unknown,
                                                                    FileType.Unknown, true);

    /// <summary>
    /// Source file type
    /// </summary>
    public FileType GetSource()
    {
        return source;
    }

    /// <summary>
    /// Target file type
    /// </summary>
    public FileType GetTarget()
    {
        return target;
    }

    /// <summary>
    /// True for a primary pair, false for a secondary one
    /// </summary>
    public bool IsPrimary()
    {
        return isPrimary;
    }

    internal static ConversionPair Create(FileType fromType, FileType toType)
    {
        return new ConversionPair(fromType, toType, true);
    }

    /// <summary>
    /// Yields each from-to combination with the outer list leading, so two sources and three
    /// targets give six pairs; the inputs are re-enumerated on every pass over the result.
    /// </summary>
    internal static IEnumerable<ConversionPair> CreatePrimaryPairs(IEnumerable<FileType> fromTypes, IEnumerable<FileType> toTypes)
    {
        foreach (var fromType in fromTypes)
        {
            foreach (var toType in toTypes)
            {
                yield return new ConversionPair(fromType, toType, true);
            }
        }
    }

    /// <summary>
    /// Restrictions are exclusions: a combination is skipped only when its source and target both
    /// match one restriction, and every other combination is yielded as primary.
    /// </summary>
    internal static IEnumerable<ConversionPair> CreateFilteredPairs(IEnumerable<FileType> fromTypes, IEnumerable<FileType> toTypes, params KeyValuePair<FileType, FileType>[] restictions)
    {
        foreach (var fromType in fromTypes)
        {
            foreach (var toType in toTypes)
            {
                var contained = false;
                foreach (KeyValuePair<FileType, FileType> input in restictions)
                {
                    if (input.Key == fromType && input.Value == toType)
                    {
                        contained = true;
                    }
                }

                if (contained)
                {
                    continue;
                }

                yield return new ConversionPair(fromType, toType, true);
            }
        }
    }

    internal static ConversionPair CreateSecondary(FileType fromType, FileType toType)
    {
        return new ConversionPair(fromType, toType, false);
    }

    /// <summary>
    /// Same cross product as CreatePrimaryPairs, but with the flag false.
    /// </summary>
    internal static IEnumerable<ConversionPair> CreateSecondaryPairs(IEnumerable<FileType> fromTypes, IEnumerable<FileType> toTypes)
    {
        foreach (var fromType in fromTypes)
        {
            foreach (var toType in toTypes)
            {
                yield return new ConversionPair(fromType, toType, false);
            }
        }
    }

    /// <summary>
    /// All three components take part, so the flag alone can make two pairs unequal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.GetSource();
        yield return this.GetTarget();
        yield return this.IsPrimary();
    }

    /// <summary>
    /// Prints both extensions and the kind, for example "a to b (secondary)".
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0} to {1} ({2})",
                             GetSource().Extension,
                             GetTarget().Extension,
                             this.IsPrimary() ? "primary" : "secondary");
    }
}
