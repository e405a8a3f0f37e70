/*
 * Declares which pairs of compression file types a conversion provider offers, and contributes no
 * processors of its own. The static Conversions sequence is built once from three inputs given to
 * ConversionPair.CreateFilteredPairs: two type sets from CreateExcludingEnumerable over
 * ExcludedSourceTypes and ExcludedTargetTypes, and a fixed table of 98 type pairs. Within that
 * table, Cab and Rar occur only as the first element of a pair and Gzip only as the second. The
 * three hooks overridden from ConversionPipeline3 are empty iterators, so anything the base class
 * collects through them from this provider is an empty sequence.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// The class holds no instance fields, so every instance behaves the same, and the three overrides
/// read no state at all. Being sealed, no subclass can replace these overrides with non-empty ones.
/// Being internal, it is visible only inside its own assembly, while Conversions is public static
/// and can be read without creating an instance.
/// </summary>
internal sealed class CompressionConversionProvider : ConversionPipeline3
{
    /// <summary>
    /// Computed once when the type initializes and shared by every reader; nothing in this class
    /// reassigns it. How the pairs combine with the two type sets is decided inside
    /// CreateFilteredPairs. The table follows a pattern: SevenZ, Cpio, Rar, Tar, Zip and Iso each
    /// pair with the nine types Bz2, Gz, Gzip, Zst, Z, Xz, Lz, Lzma and Uue. Bz2, Gz, Z, Zst, Lzma,
    /// Xz and Uue each pair with SevenZ, Cpio, Tar, Zip and Iso. Lz has those five plus Uue, and
    /// Cab pairs only with Zst, Lzma and Uue.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateFilteredPairs(FileType.CreateExcludingEnumerable<CompressionFileType>(CompressionFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<CompressionFileType>(CompressionFileType.ExcludedTargetTypes),
                                                                          new KeyValuePair<FileType, FileType>[] {
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Bz2),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Gz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Gzip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Z),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Xz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Lz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.SevenZ, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Bz2, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Bz2, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Bz2, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Bz2, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Bz2, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cab, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cab, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cab, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Bz2),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Gz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Gzip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Z),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Xz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Lz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Cpio, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Gz, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Gz, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Gz, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Gz, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Gz, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Bz2),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Gz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Gzip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Z),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Xz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Lz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Rar, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Bz2),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Gz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Gzip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Z),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Xz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Lz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Tar, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Z, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Z, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Z, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Z, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Z, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Bz2),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Gz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Gzip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Z),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Xz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Lz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zip, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lz, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lz, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lz, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lz, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lz, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lz, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zst, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zst, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zst, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zst, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Zst, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lzma, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lzma, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lzma, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lzma, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Lzma, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Xz, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Xz, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Xz, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Xz, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Xz, CompressionFileType.Iso),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Bz2),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Gz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Gzip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Zst),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Z),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Xz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Lz),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Lzma),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Iso, CompressionFileType.Uue),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Uue, CompressionFileType.SevenZ),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Uue, CompressionFileType.Cpio),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Uue, CompressionFileType.Tar),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Uue, CompressionFileType.Zip),
                                                                          new KeyValuePair<FileType, FileType>(CompressionFileType.Uue, CompressionFileType.Iso) });

    /// <summary>
    /// An iterator method: calling it only creates the enumerable and runs none of the body. The
    /// body runs when the result is enumerated, and here it produces zero elements.
    /// ConversionPipeline3 therefore receives no target processors from this provider. The result
    /// is an empty sequence rather than null, so a caller can enumerate it directly.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // yield break ends the iterator on the first MoveNext, which returns false at once. Each
        // fresh enumeration restarts the body and again ends empty. Any yield return statements
        // placed before this line would be produced lazily, one per MoveNext, in the order
        // written.
        yield break;
    }

    /// <summary>
    /// Follows the same empty-iterator pattern as GetTargets. Because the member is protected and
    /// overridden, only ConversionPipeline3 and this class can call it. How an empty optional list
    /// affects the rest of the pipeline is decided in the base class, not here.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetOptionalItems()
    {
        // The whole body is this single statement, so the method reads no fields or arguments. Its
        // result is the same, an empty sequence, however many times or from however many callers
        // it is enumerated.
        yield break;
    }

    /// <summary>
    /// Also an iterator with no elements, so the regular items list supplied to ConversionPipeline3
    /// is empty. All three hooks return empty sequences, and this provider's contribution rests on
    /// the Conversions table alone.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // Ending here without any yield return gives a sequence of length zero. Foreach loops and
        // LINQ calls over the result finish at once without error, and Count() on it is 0.
        yield break;
    }
}
