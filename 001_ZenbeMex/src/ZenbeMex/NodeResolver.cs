/*
 * Lazily resolves Border2 references to bitmap sources stored in offset tables. Register queues
 * TripleLong entries keyed by their first value. Resolve looks up the queued entry, loads the
 * table named by its second value on first use, caches that table, and seeks the first value
 * inside it. Sources that are not references pass through untouched.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal sealed class NodeResolver
    {
        private readonly EncryptionTransformer transformer;
        private readonly ValueMap valueMap;
        private readonly Dictionary<long, OffsetTable2> tables;
        private readonly Dictionary<long, TripleLong> pending;
        private readonly Func<ExecutionContext> contextFactory;

        private readonly ExecutionContext context;

        internal NodeResolver(ExecutionContext context, ValueMap valueMap, EncryptionTransformer transformer, Func<ExecutionContext> contextFactory)
        {
            this.context = context;
            this.valueMap = valueMap;
            tables = new Dictionary<long, OffsetTable2>();
            pending = new Dictionary<long, TripleLong>();
            this.transformer = transformer;
            this.contextFactory = contextFactory;
        }

        internal BitmapSourceBase Resolve(BitmapSourceBase source)
        {
            if (source is Border2 reference)
            {
                // An unregistered reference resolves to null rather than throwing.
                if (!IsResolved(reference))
                {
                    return null;
                }

                return ResolveEntry(pending[reference.ajkz()]);
            }

            return source;
        }

        internal bool IsResolved(Border2 reference)
        {
            return pending.ContainsKey(reference.ajkz());
        }

        internal void Register(List<TripleLong> entries)
        {
            foreach (TripleLong item in entries)
            {
                // Entries whose key valueMap already holds, or that are already queued, are
                // ignored, so the first registration of a key wins.
                if (!valueMap.HasFirstKey(item.GetFirstValue()) && !pending.ContainsKey(item.GetFirstValue()))
                {
                    pending[item.GetFirstValue()] = item;
                }
            }
        }

        private BitmapSourceBase ResolveEntry(TripleLong entry)
        {
            if (tables.ContainsKey(entry.GetSecondValue()))
            {
                return tables[entry.GetSecondValue()].SeekEntry(entry.GetFirstValue());
            }

            // A table that fails to load is not cached, so later lookups for the same key try to
            // load it again.
            OffsetTable2 table = LoadTable(entry.GetSecondValue());
            if (table == null)
            {
                return null;
            }

            tables.Add(entry.GetSecondValue(), table);
            return table.SeekEntry(entry.GetFirstValue());
        }

        private OffsetTable2 LoadTable(long key)
        {
            // valueMap supplies the table's stored position; a negative position yields null.
            long position = valueMap.GetValueOrDefault(key);
            if (position < 0)
            {
                return null;
            }

            // The shared context is moved to that position before the node there is read. The
            // resulting stream is passed through the transformer with the table key, and the new
            // table gets its own context from contextFactory.
            context.ejsl(position);
            TrimmingStream stream = (context.ejso(true) as DocumentNode)?.djvs() as TrimmingStream;
            if (stream == null)
            {
                return null;
            }

            stream = transformer.Transform(stream, key, 0L) as TrimmingStream;
            return new OffsetTable2(stream, contextFactory());
        }
    }
}
