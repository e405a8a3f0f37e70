/*
 * Loads an object index for a stream and resolves references through it. Load resets all state and
 * follows the chain of index sections and trailer entries from the position the reader reports. If
 * that throws an InvalidOperationException, NullReferenceException or ArgumentException, Load
 * clears everything again and rebuilds the index by scanning objects from a recovery offset.
 * Afterwards the security object is set up from eixz and the source's bvwa, and the reader is
 * rewound to 0. ResolveAs and ReadObjectAt then look up offsets in xrefTable, read the object
 * found there, check it against the reference and pass its content through security.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed partial class StreamIndexReader
{
    /// <summary>
    /// Trailer entries in the order they were collected; the GetFirstMatch methods return data from
    /// the first entry that the cached predicate accepts.
    /// </summary>
    private readonly List<ogp> trailers;
    private readonly kvx xrefTable;
    private readonly hwq source;
    private readonly skg security;
    private readonly System.IServiceProvider serviceProvider;
    /// <summary>
    /// Created by the first section read in ReadCrossReferenceStream and reset to null by Load;
    /// while it is null, lookups rely on xrefTable alone.
    /// </summary>
    private ReferenceResolver resolver;
    private pmg reader;
    /// <summary>
    /// Offsets already followed in one section chain; a repeated offset throws, which stops a
    /// looping chain from recursing forever.
    /// </summary>
    private readonly HashSet<long> visitedSections = new HashSet<long>();

    public StreamIndexReader(hwq source, skg security, pmg reader, System.IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
        this.security = security;
        this.source = source;
        this.SetReader(reader);
        this.trailers = new List<ogp>();
        this.xrefTable = new kvx();
    }

    /// <summary>
    /// Unlike the first constructor, this one binds the reader to the stream right away and leaves
    /// serviceProvider null.
    /// </summary>
    public StreamIndexReader(
        System.IO.Stream stream,
        hwq source,
        skg security,
        pmg reader)
    {
        this.security = security;
        this.SetReader(reader);
        this.GetReader().djvr(new CharReader(stream, null));
        this.source = source;
        this.trailers = new List<ogp>();
        this.xrefTable = new kvx();
    }

    internal ParamContainer GetFirstMatchRef()
    {
        // Each predicate delegate is created on first use and then reused from a static field; the
        // result is null when no trailer matches.
        return this.trailers.FirstOrDefault(PredicateCache.RefPredicate ?? (PredicateCache.RefPredicate = new System.Func<ogp, bool>(PredicateCache.Instance.eiym)))?.dckh();
    }

    internal long GetFirstMatchOffset()
    {
        // Returns -1 when no trailer matches.
        return this.trailers.FirstOrDefault(PredicateCache.OffsetPredicate ?? (PredicateCache.OffsetPredicate = new System.Func<ogp, bool>(PredicateCache.Instance.eiyn)))?.dcki() ?? -1L;
    }

    internal EmptyBase GetFirstMatchValue()
    {
        return this.trailers.FirstOrDefault(PredicateCache.ValuePredicate ?? (PredicateCache.ValuePredicate = new System.Func<ogp, bool>(PredicateCache.Instance.eiyp)))?.dckg();
    }

    internal pmg GetReader()
    {
        return this.reader;
    }

    private void SetReader(pmg reader)
    {
        this.reader = reader;
    }

    internal void Load(System.IO.Stream stream, int recoveryOffset)
    {
        this.GetReader().djvr(new CharReader(stream, null));
        this.xrefTable.clkg();
        this.resolver = null;
        this.trailers.Clear();
        try
        {
            // Only the three exception types filtered below trigger the rebuild; any other
            // exception, FormatException included, leaves Load.
            this.ReadCrossReferences();
        }
        catch (System.Exception ex) when (ex is System.InvalidOperationException || ex is System.NullReferenceException || ex is System.ArgumentException)
        {
            this.xrefTable.clkg();
            this.resolver = null;
            this.trailers.Clear();
            this.RebuildCrossReferences(recoveryOffset);
        }
        this.security.dykd(this.eixz(), this.source.bvwa());
        this.GetReader().djvr(0L);
    }

    /// <summary>
    /// A kjf reference is tried with the resolver first and then read at its offset, while any
    /// other value passes through unchanged. A null or qdt result gives default(T), and a result of
    /// another type throws InvalidCastException.
    /// </summary>
    internal T ResolveAs<T>(EmptyBase value) where T : EmptyBase
    {
        EmptyBase resolved = null;
        kjf reference = value as kjf;
        if (reference != null)
        {
            if (this.resolver != null)
            {
                resolved = this.resolver.Resolve(value);
            }

            if (resolved == null)
            {
                resolved = this.ReadObjectAt(reference);
            }
        }
        else
        {
            resolved = value;
        }

        if (resolved == null || resolved is qdt)
        {
            return default(T);
        }

        T result = resolved as T;
        if (result != null)
        {
            return result;
        }

        throw new System.InvalidCastException(string.Format(StringTable.cgza(1246902727), resolved.GetType(), typeof(T)));
    }

    internal long ReadOffset(kjf reference)
    {
        return this.ReadRange(reference.ciry(), reference.cirz());
    }

    internal long ReadRange(long objectNumber, long generation)
    {
        return this.xrefTable.clkf(objectNumber, generation);
    }

    internal bool IsRegistered(kjf reference)
    {
        // Falls back to the resolver's pending entries when xrefTable lacks the number and
        // generation pair, and gives false when there is no resolver.
        if (!this.xrefTable.clkg(reference.ciry(), reference.cirz()))
        {
            return this.resolver?.IsPending(reference) ?? false;
        }

        return true;
    }

    internal EmptyBase ReadObjectAt(kjf reference)
    {
        long num = this.ReadOffset(reference);
        // An offset of -2 from xrefTable returns null without moving the reader.
        if (num == -2L)
        {
            return null;
        }

        this.GetReader().djvr(num);
        // The object read must be a dmm that reference.ciry accepts, or the result is null. Its
        // content is replaced by the security result, keyed by object number and generation,
        // before it is returned.
        if (this.GetReader().djvu(true) is dmm obj && reference.ciry(obj))
        {
            obj.atfj(this.security.dykd(obj.atfj(), reference.ciry(), reference.cirz()));
            return obj.atfj();
        }

        return null;
    }

    private void ReadCrossReferences()
    {
        long position = this.GetReader().djvu();
        // The start position is tried as a table first. If that fails, it is read as a section
        // stream with a fresh visited set.
        if (this.GetReader().djvr(position, this.xrefTable))
        {
            this.ReadTrailers();
            // Iterating down from the count taken at the start means entries that
            // ReadCrossReferenceStream appends land above i and are not revisited. Each trailer
            // with an offset other than -1 gets its own chain, with a cleared visited set.
            for (int i = this.trailers.Count - 1; i >= 0; i--)
            {
                long num = this.trailers[i].dcki();
                if (num != -1L)
                {
                    this.visitedSections.Clear();
                    this.ReadCrossReferenceStream(num, true);
                }
            }

            return;
        }

        this.visitedSections.Clear();
        this.ReadCrossReferenceStream(position, true);
    }

    private void ReadCrossReferenceStream(long offset, bool followPrevious)
    {
        // The rebuild passes false, which skips both the loop check and the walk to previous
        // sections.
        if (followPrevious && !this.visitedSections.Add(offset))
        {
            throw new System.InvalidOperationException();
        }

        sgw section = this.GetReader().djvu(offset);
        this.xrefTable.clkg(section.dxmm());
        this.xrefTable.clkg(section.dxml());
        if (this.resolver == null)
        {
            // Created only once per load, so every section in every chain registers into the same
            // resolver.
            this.resolver = new ReferenceResolver(this.GetReader(), this.xrefTable, this.security, () => this.eiyg());
        }

        this.resolver.Register(section.dxmk());
        // The section's trailer is recorded with -1 as its offset value.
        ogp entry = new ogp(section.dxmi(), -1L);
        this.trailers.Add(entry);
        if (followPrevious && section.dxmj() != -1L)
        {
            this.ReadCrossReferenceStream(section.dxmj(), true);
        }
    }

    /// <summary>
    /// Reads the trailer at the current position, then, while an entry's dckd is not -1, parses the
    /// table at that offset and reads the next trailer. A repeated offset, a table that fails to
    /// parse, or a missing trailer after a table throws InvalidOperationException, which Load turns
    /// into a rebuild.
    /// </summary>
    private void ReadTrailers()
    {
        ogp entry = this.GetReader().djvv();
        if (entry != null)
        {
            this.trailers.Add(entry);
        }

        HashSet<long> seenOffsets = new HashSet<long>();
        while (entry != null && entry.dckd() != -1L)
        {
            if (!seenOffsets.Add(entry.dckd()))
            {
                throw new System.InvalidOperationException();
            }

            if (!this.GetReader().djvr(entry.dckd(), this.xrefTable))
            {
                throw new System.InvalidOperationException(StringTable.cgza(1246904265));
            }

            entry = this.GetReader().djvv();
            if (entry != null)
            {
                this.trailers.Add(entry);
                continue;
            }

            throw new System.InvalidOperationException(StringTable.cgza(1246904221));
        }
    }

    /// <summary>
    /// Scans from startOffset to the end of input and records each indirect object's number,
    /// generation and position as in use. Objects whose attributes sgw.dxmi accepts are remembered
    /// as section streams, and the last attributes found that contain the trailer key become the
    /// trailer.
    /// </summary>
    private void RebuildCrossReferences(int startOffset)
    {
        this.GetReader().djvr(startOffset);
        this.xrefTable.clkg();
        AttributeCollection trailer = null;
        List<long> list = new List<long>();
        try
        {
            while (!this.GetReader().djvs())
            {
                long num = this.GetReader().djvr();
                uwu token = this.GetReader().djvw();
                if (token == uwu.IndirectObject || token == uwu.ObjectStream)
                {
                    EmptyBase value = this.GetReader().djvx();
                    AttributeCollection objectAttributes = null;
                    if (value is dmm indirect)
                    {
                        this.xrefTable.clkg(new hiw(indirect.ciry(), indirect.cirz(), num, nbx.InUse), true);
                        objectAttributes = (indirect.atfj() as mpm)?.cdvr();
                        if (objectAttributes != null && sgw.dxmi(objectAttributes))
                        {
                            list.Add(num);
                        }
                    }

                    AttributeCollection attributes = objectAttributes ?? (value as AttributeCollection);
                    if (attributes?.aaid().ContainsKey(StringTable.cgza(1246906148)) == true)
                    {
                        trailer = attributes;
                    }
                }

                // If a step left the position unchanged, the reader moves one byte forward so the
                // scan cannot stall on data it cannot parse.
                if (this.GetReader().djvr() == num)
                {
                    this.GetReader().djvr(this.GetReader().djvr() + 1);
                }
            }
        }
        catch (System.FormatException)
        {
        }

        if (trailer != null)
        {
            this.trailers.Add(new ogp(trailer, -1L));
        }

        // Remembered section streams are read from the last found to the first, without following
        // previous links, and one that fails is skipped.
        for (int num2 = list.Count - 1; num2 >= 0; num2--)
        {
            try
            {
                this.ReadCrossReferenceStream(list[num2], false);
            }
            catch (System.Exception ex) when (ex is System.InvalidOperationException || ex is System.NullReferenceException || ex is System.ArgumentException)
            {
            }
        }
    }

    [System.Serializable]
    private sealed partial class PredicateCache
    {
        public static System.Func<ogp, bool> RefPredicate;
        public static System.Func<ogp, bool> OffsetPredicate;
        public static System.Func<ogp, bool> UnusedPredicate;
        public static System.Func<ogp, bool> ValuePredicate;
        /// <summary>
        /// Shared instance whose methods the cached predicate delegates are bound to.
        /// </summary>
        public static readonly PredicateCache Instance = new PredicateCache();

        public PredicateCache()
        {
        }
    }
}
