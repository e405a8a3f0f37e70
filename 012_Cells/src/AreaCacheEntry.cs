/*
 * Keeps cache entries for cell areas and looks them up, promotes them or creates them for an area
 * request. Each entry is keyed by an anchor row and column, a scope rectangle and flag bits. Find,
 * FindWithRegion, EncodeFound, EncodeRegion, Resolve and ResolveWith all go through FindCandidate.
 * FindCandidate scans the context's cache for an entry at the same anchor whose scope equals or
 * contains the request, builds a waiting PendingEntry through rzu, or stores a new PendingEntry.
 * The entry it returns then produces output through Encode or one of the Emit variants, given the
 * request's offset from the entry's scope origin.
 */
using System;
using System.Collections;
using Aspose.Cells.GridDesktop;

internal abstract partial class AreaCacheEntry
{
    /// <summary>
    /// IsNarrow tests bit 1, IsWide bit 2, IsAligned bit 4 and IsTall bit 8. FindCandidate accepts
    /// an entry only when these bits include every bit of its wanted mask.
    /// </summary>
    internal readonly int Flags;

    internal readonly int Row;

    internal readonly int Column;

    /// <summary>
    /// The rectangle this entry covers. Requests are matched against it, and offsets are measured
    /// from its first row (avcf) and its first column (avch).
    /// </summary>
    internal readonly CellAreaBounds Scope;

    internal abstract int GetCode();

    internal abstract IPdfArray EmitDirect(Condition condition, EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount);

    internal abstract IPdfArray EmitRight(Condition condition, EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount);

    internal abstract IPdfArray EmitLeft(Condition condition, EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount);

    internal abstract IPdfArray EmitTop(Condition condition, EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount);

    internal abstract IPdfArray EmitBottom(Condition condition, EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount);

    internal abstract int[] Encode(EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount, int[] data, bool exact);

    protected AreaCacheEntry(int row, int column, CellAreaBounds scope, int flags)
    {
        Row = row;
        Column = column;
        Scope = scope;
        Flags = flags;
    }

    /// <summary>
    /// Base entries report false. FindCandidate casts any entry that reports true to PendingEntry
    /// and builds a result from it instead of returning it directly.
    /// </summary>
    internal virtual bool IsPending()
    {
        return false;
    }

    internal bool IsWide()
    {
        return (Flags & 2) != 0;
    }

    internal bool IsNarrow()
    {
        return (Flags & 1) != 0;
    }

    internal bool IsAligned()
    {
        return (Flags & 4) != 0;
    }

    internal bool IsTall()
    {
        return (Flags & 8) != 0;
    }

    /// <summary>
    /// Only an array whose naj() is negative can block. For such an array the result is true when
    /// the condition's operand type differs from ldf().odm(). Emit's probe path needs this to be
    /// true, or it returns null.
    /// </summary>
    internal static bool IsBlocked(Condition condition, IPdfArray array)
    {
        if (array.naj() < 0)
        {
            return condition.GetOperandType() != array.ldf().odm();
        }
        return false;
    }

    /// <summary>
    /// The mask 0xF0 tests bits 4 to 7, not bits 0 to 3. For example, 0x0F gives true and 0x10
    /// gives false.
    /// </summary>
    internal static bool IsLowNibbleZero(int value)
    {
        return (value & 0xF0) == 0;
    }

    /// <summary>
    /// Uses the row and column from the hint when amrd returns one. Otherwise it uses
    /// context.bbza.yqg and context.bbyy as the anchor.
    /// </summary>
    internal static AreaCacheEntry Find(EvalContext context, AreaRef area, int options)
    {
        Hint hint = area.amrd(context);
        if (hint != null)
        {
            return FindCandidate(context, hint.bftk, hint.bftl, area.amsd(), area, options);
        }
        return FindCandidate(context, context.bbza.yqg, context.bbyy, area.amsd(), area, options);
    }

    internal static AreaCacheEntry FindWithRegion(EvalContext context, int row, int column, CellAreaBounds bounds, int options)
    {
        return FindCandidate(context, row, column, bounds, AreaRef.amrd(bounds), options);
    }

    /// <summary>
    /// Option bits 1 and 8 choose the wanted flag mask, and bit 2 allows a new entry to be built
    /// now; bits 4 and 0x10 to 0x80 are read only by Emit. Returns an entry whose scope equals or
    /// contains the request, or null. In several null cases a PendingEntry is left in the cache for
    /// a later call to build.
    /// </summary>
    internal static AreaCacheEntry FindCandidate(EvalContext context, int row, int column, CellAreaBounds bounds, AreaRef area, int options)
    {
        // If the context rejects the given bounds for this anchor, the method retries once with
        // the area's own bounds. It gives up when those are the same bounds or when they are
        // rejected too.
        if (context.bbza.ysc(row) && context.bbza.yrr(column, bounds))
        {
            if (area.amre(bounds))
            {
                return null;
            }
            bounds = area.amsd();
            if (context.bbza.yrr(column, bounds))
            {
                return null;
            }
        }
        bool modeFlag = (options & 1) != 0;
        bool create = (options & 2) != 0;
        bool sizeFlag = (options & 8) != 0;
        bool exact = area.amre(bounds);
        IPdfArray array = null;
        // With options 1|8, modeFlag and sizeFlag are true, so wanted is 2|4 = 6, and entries with
        // flags 6, 7, 14 or 15 match. Options 0 give 1|8 = 9. A PendingEntry's flags of 3 never
        // include bit 4 or bit 8, so it never matches directly.
        int wanted = ((!modeFlag) ? 1 : 2) | (sizeFlag ? 4 : 8);
        // When bbza.yqq is set, the payload array is built before the scan. If that build reports
        // lde() true, the method returns null at once; otherwise bbyr forces create on.
        if (context.bbza.yqq)
        {
            if (exact)
            {
                array = Factory.atfj(context, row, column, bounds, area, create);
                ((IPdfMarker)array).ldd(true);
                if (array.lde())
                {
                    return null;
                }
                if (!create && context.bbyr)
                {
                    create = true;
                }
            }
            else
            {
                // A request that is not exact first tries the area trimmed to the bounds. If that
                // fails, it falls back to the area's full bounds, is treated as exact, and
                // creation is switched off.
                array = Factory.atfj(context, row, column, bounds, area.amrg(bounds.avcf, bounds.avch, bounds.avcg, bounds.avci), create);
                ((IPdfMarker)array).ldd(true);
                if (array.lde())
                {
                    bounds = area.amsd();
                    array = Factory.atfj(context, row, column, bounds, area, create);
                    ((IPdfMarker)array).ldd(true);
                    if (array.lde())
                    {
                        return null;
                    }
                    create = false;
                    exact = true;
                }
                else if (!create && context.bbyr)
                {
                    create = true;
                }
            }
        }
        // The scan runs only when cache.ldy() is false and skips entries for other anchors. An
        // equal or containing entry with all wanted bits is passed to cache.ldz and returned.
        // Equal entries that fail the flag test, and Contained entries, are collected in related.
        go cache = context.bbza.yrv();
        if (!cache.ldy())
        {
            IEnumerator enumerator = cache.lea();
            ArrayList related = new ArrayList(4);
            AreaCacheEntry pending = null;
            CellAreaBounds areaBounds = area.amsd();
            while (enumerator.MoveNext())
            {
                AreaCacheEntry entry = (AreaCacheEntry)enumerator.Current;
                if (entry.Row != row || entry.Column != column)
                {
                    continue;
                }
                Lookup lookup = areaBounds.avck(entry.Scope);
                if (lookup == Lookup.Equal)
                {
                    if (entry.IsPending())
                    {
                        pending = entry;
                    }
                    else if ((entry.Flags & wanted) == wanted)
                    {
                        cache.ldz(entry);
                        return entry;
                    }
                    else
                    {
                        related.Add(entry);
                    }
                    continue;
                }
                if (lookup == Lookup.Contained)
                {
                    related.Add(entry);
                    continue;
                }
                if (lookup != Lookup.Contains)
                {
                    continue;
                }
                // For an exact request, a pending entry that compares lower by avco replaces the
                // current pick. Otherwise, an entry that fails avcm(bounds) replaces the pick only
                // if the pick's scope does not avcm it and it compares lower. An entry that passes
                // avcm(bounds) replaces the pick unless the pick also passes and the entry does
                // not compare lower.
                if (entry.IsPending())
                {
                    if (pending == null)
                    {
                        pending = entry;
                        continue;
                    }
                    if (exact)
                    {
                        if (entry.Scope.avco(pending.Scope) < 0)
                        {
                            pending = entry;
                        }
                        continue;
                    }
                    if (!entry.Scope.avcm(bounds))
                    {
                        if (!pending.Scope.avcm(entry.Scope) && entry.Scope.avco(pending.Scope) < 0)
                        {
                            pending = entry;
                        }
                        continue;
                    }
                    if (pending.Scope.avcm(bounds) && entry.Scope.avco(pending.Scope) >= 0)
                    {
                        continue;
                    }
                    pending = entry;
                }
                else if ((entry.Flags & wanted) == wanted)
                {
                    cache.ldz(entry);
                    return entry;
                }
            }
            if (pending != null)
            {
                PendingEntry pendingEntry = (PendingEntry)pending;
                // A Deferred payload is marked Active and built through rzu. The prebuilt array is
                // reused when yqq is set and the area matches the entry's scope. If the build
                // fails, the entry is made inactive, passed to ldz, and null is returned.
                if (pendingEntry.Payload is Deferred)
                {
                    pendingEntry.Active = true;
                    if (context.bbza.yqq && area.amre(pendingEntry.Scope))
                    {
                        pendingEntry.Payload = array;
                        pending = pendingEntry.rzu(context, modeFlag, sizeFlag);
                    }
                    else
                    {
                        pending = pendingEntry.rzu(context, area, modeFlag, sizeFlag);
                    }
                    if (pending == null)
                    {
                        pendingEntry.Active = false;
                        cache.ldz(pendingEntry);
                        return null;
                    }
                }
                else if (pendingEntry.Active)
                {
                    pending = pendingEntry.rzu(context, area, modeFlag, sizeFlag);
                    if (pending == null)
                    {
                        pendingEntry.Active = false;
                        cache.ldz(pendingEntry);
                        return null;
                    }
                }
                else
                {
                    // For an inactive entry, the method returns null if the area matches its scope
                    // or is more than half of it in both directions; otherwise it falls through to
                    // create. With a scope of 10 rows by 6 columns, an area of 6 by 4 gives 12 >
                    // 10 and 8 > 6, so null. An area of 5 by 4 gives 10 > 10, which is false, so a
                    // new entry may be built.
                    if (area.amre(pendingEntry.Scope) || ((area.amsa() << 1) > pendingEntry.Scope.avcq() && (area.amsb() << 1) > pendingEntry.Scope.avcp()))
                    {
                        cache.ldz(pendingEntry);
                        return null;
                    }
                    pending = null;
                }
                if (pending != null)
                {
                    // The old pending entry goes to cache.ldt only when its scope avcj the built
                    // scope. The built entry goes to cache.ldu in either case.
                    if (pendingEntry.Scope.avcj(pending.Scope))
                    {
                        cache.ldt(pendingEntry);
                    }
                    cache.ldu(pending);
                    // If the request's bounds do not avcj the new scope, related is rebuilt from
                    // every other same-anchor entry inside that scope. Entries must have equal
                    // flags unless the new entry's flags are 3. Otherwise related only loses
                    // entries whose flags differ.
                    if (!areaBounds.avcj(pending.Scope))
                    {
                        related.Clear();
                        enumerator = cache.lea();
                        bool anyFlags = pending.Flags == 3;
                        while (enumerator.MoveNext())
                        {
                            AreaCacheEntry other = (AreaCacheEntry)enumerator.Current;
                            if (other != pending && other.Row == row && other.Column == column && pending.Scope.avcm(other.Scope) && (anyFlags || pending.Flags == other.Flags))
                            {
                                related.Add(other);
                            }
                        }
                    }
                    else if (related.Count > 0 && pending.Flags != 3)
                    {
                        for (int index = related.Count - 1; index > -1; index--)
                        {
                            if (((AreaCacheEntry)related[index]).Flags != pending.Flags)
                            {
                                related.RemoveAt(index);
                            }
                        }
                    }
                    if (related.Count > 0)
                    {
                        cache.ldu(related);
                    }
                    return pending;
                }
            }
        }
        // Builds the array here if the yqq branch did not, wraps it in a PendingEntry, and asks
        // rzu for the real entry. If the bounds avcj the result's scope, only the result is
        // stored; otherwise the inactive pending entry is stored beside it.
        if (create)
        {
            if (!context.bbza.yqq)
            {
                array = Factory.atfj(context, row, column, bounds, exact ? area : area.amrg(bounds.avcf, bounds.avch, bounds.avcg, bounds.avci), true);
                ((IPdfMarker)array).ldd(true);
            }
            PendingEntry newEntry = new PendingEntry(array, row, column, bounds);
            AreaCacheEntry result = newEntry.rzu(context, area, modeFlag, sizeFlag);
            if (result != null)
            {
                if (bounds.avcj(result.Scope))
                {
                    cache.ldu(result);
                }
                else
                {
                    newEntry.Active = false;
                    cache.ldu(newEntry);
                    cache.ldu(result);
                }
                return result;
            }
            // When the build fails, the pending entry is still stored, but inactive. A later call
            // then applies the half-size test above instead of trying to build it again.
            newEntry.Active = false;
            cache.ldu(newEntry);
            return null;
        }
        // Without create, an active PendingEntry holding the payload is stored so that a later
        // call can build it.
        if (!context.bbza.yqq)
        {
            array = Factory.atfj(context, row, column, bounds, exact ? area : area.amrg(bounds.avcf, bounds.avch, bounds.avcg, bounds.avci), false);
            ((IPdfMarker)array).ldd(true);
        }
        cache.ldu(new PendingEntry(array, row, column, bounds));
        return null;
    }

    /// <summary>
    /// Picks the anchor the same way Find does, then encodes through EncodeRegion.
    /// </summary>
    internal static int[] EncodeFound(EvalContext context, AreaRef area, int[] data, int options, bool exact)
    {
        Hint hint = area.amrd(context);
        if (hint != null)
        {
            return EncodeRegion(context, hint.bftk, hint.bftl, area.amsd(), data, options, exact);
        }
        return EncodeRegion(context, context.bbza.yqg, context.bbyy, area.amsd(), data, options, exact);
    }

    /// <summary>
    /// Offsets are the request's start minus the entry scope's start. A scope starting at row 5,
    /// column 2 and a request starting at row 8, column 3 give offsets 3 and 1. A null from Encode
    /// becomes an empty array, so null here means only that no entry was found.
    /// </summary>
    internal static int[] EncodeRegion(EvalContext context, int row, int column, CellAreaBounds bounds, int[] data, int options, bool exact)
    {
        AreaCacheEntry entry = FindCandidate(context, row, column, bounds, AreaRef.amrd(bounds.avcf, bounds.avch, bounds.avcg, bounds.avci), options);
        if (entry == null)
        {
            return null;
        }
        int[] array = entry.Encode(context, bounds.avcf - entry.Scope.avcf, bounds.avch - entry.Scope.avch, bounds.avcp(), bounds.avcq(), data, exact);
        if (array != null)
        {
            return array;
        }
        return new int[0];
    }

    internal static IPdfArray Resolve(Condition condition, EvalContext context, int row, int column, CellAreaBounds bounds, int options)
    {
        return ResolveCandidate(condition, context, row, column, bounds, AreaRef.amrd(bounds), options);
    }

    /// <summary>
    /// Picks the anchor from the hint or the context, the same way Find does.
    /// </summary>
    internal static IPdfArray ResolveWith(Condition condition, EvalContext context, AreaRef area, int options)
    {
        Hint hint = area.amrd(context);
        if (hint != null)
        {
            return ResolveCandidate(condition, context, hint.bftk, hint.bftl, area.amsd(), area, options);
        }
        return ResolveCandidate(condition, context, context.bbza.yqg, context.bbyy, area.amsd(), area, options);
    }

    internal static IPdfArray ResolveCandidate(Condition condition, EvalContext context, int row, int column, CellAreaBounds bounds, AreaRef area, int options)
    {
        AreaCacheEntry entry = FindCandidate(context, row, column, bounds, area, options);
        if (entry == null)
        {
            return null;
        }
        // The offsets come from the area's first row and column (amrk, amrl) relative to the
        // scope. amsb is passed as the row count and amsa as the column count.
        return entry.Emit(condition, context, area.amrk() - entry.Scope.avcf, area.amrl() - entry.Scope.avch, area.amsb(), area.amsa(), options);
    }

    /// <summary>
    /// When bit 4 is set, a probe with a fresh juq condition through EmitRight must be blocked, or
    /// null is returned. The direction bits are checked in the order 0x10, 0x20, 0x40, 0x80, so
    /// options of 0x30 use EmitRight. If none is set, EmitDirect is used.
    /// </summary>
    private IPdfArray Emit(Condition condition, EvalContext context, int rowOffset, int columnOffset, int rowCount, int columnCount, int options)
    {
        if ((options & 4) != 0)
        {
            juq probe = new juq();
            if (!IsBlocked(probe, EmitRight(probe, context, rowOffset, columnOffset, rowCount, columnCount)))
            {
                return null;
            }
        }
        if ((options & 0x10) != 0)
        {
            return EmitRight(condition, context, rowOffset, columnOffset, rowCount, columnCount);
        }
        if ((options & 0x20) != 0)
        {
            return EmitLeft(condition, context, rowOffset, columnOffset, rowCount, columnCount);
        }
        if ((options & 0x40) != 0)
        {
            return EmitTop(condition, context, rowOffset, columnOffset, rowCount, columnCount);
        }
        if ((options & 0x80) != 0)
        {
            return EmitBottom(condition, context, rowOffset, columnOffset, rowCount, columnCount);
        }
        return EmitDirect(condition, context, rowOffset, columnOffset, rowCount, columnCount);
    }

    private sealed partial class PendingEntry : AreaCacheEntry
    {
        /// <summary>
        /// FindCandidate builds from this payload only when it is Deferred or Active is set. Before
        /// building, it may replace the payload with its prebuilt array.
        /// </summary>
        internal IPdfArray Payload;

        /// <summary>
        /// Starts true. It is cleared when a build fails or when the entry is stored beside its
        /// built result.
        /// </summary>
        internal bool Active = true;

        /// <summary>
        /// The flags are always 3, which means bits 1 and 2.
        /// </summary>
        internal PendingEntry(IPdfArray payload, int row, int column, CellAreaBounds scope)
            : base(row, column, scope, 3)
        {
            Payload = payload;
        }
    }
}
