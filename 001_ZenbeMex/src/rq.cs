/*
 * Gathers several separate internal helpers: stream argument checks, a factory that picks a
 * font-style resolver from a stored metadata value and runs it through a fixed chain of steps, a
 * header parser, a queue-driven processor that runs posted items on tasks, a binary font-table
 * reader and writer, and small filter, list and fill types. The font-table code is symmetric:
 * WriteFontTable stores offsets and byte lengths in the CompatHelper fields that ReadFontTable
 * later seeks to, and each font record's leading length byte is back-patched on write and used to
 * bound reads. BatchProcessor2 keeps at most one processing task alive through a compare-exchange
 * on processingTask, and finishes its completion task once an exception is recorded, or once it is
 * declining and queue.asit() holds.
 */
#pragma warning disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZenbeMex;
using ZenbeMex.Fonts;

/// <summary>
/// The checks run in a fixed order, so a disposed source is reported before a disposed destination,
/// and both before either stream is found unreadable or unwritable.
/// </summary>
internal static class StreamValidator
{
    public static void ValidateStreams(Stream source, Stream destination, int bufferSize)
    {
        if (destination == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077862273));
        // Zero and negative sizes are rejected, e.g. 0 throws with 0 as the actual value.
        if (bufferSize <= 0)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077862284), bufferSize, ResourceText.GetMessage02());
        bool canRead = source.CanRead;
        // A stream that can neither read nor write is treated as disposed, so the NotSupported
        // checks below are only reached for streams that still allow one direction.
        if (!canRead && !source.CanWrite)
            throw new ObjectDisposedException(null, ResourceText.GetMessage09());
        bool canWrite = destination.CanWrite;
        if (!canWrite && !destination.CanRead)
            throw new ObjectDisposedException(StringTable2.Lookup(-2076274395), ResourceText.GetMessage09());
        if (!canRead)
            throw new NotSupportedException(ResourceText.GetMessage11());
        if (!canWrite)
            throw new NotSupportedException(ResourceText.GetMessage12());
    }
}

/// <summary>
/// Holds the dependencies that every resolver it builds receives, in the same order for each
/// resolver type.
/// </summary>
internal sealed class ParserFactory2
{
    private readonly DocumentLoader loader;
    private readonly IOptionStore optionStore;
    private readonly IDocumentOptions documentOptions;
    private readonly IFontFactory3 fontFactory;
    private readonly IFontCatalog fontCatalog;

    public ParserFactory2(DocumentLoader loader, IOptionStore optionStore, IDocumentOptions documentOptions, IFontFactory3 fontFactory, IFontCatalog fontCatalog)
    {
        this.loader = loader;
        this.optionStore = optionStore;
        this.documentOptions = documentOptions;
        this.fontFactory = fontFactory;
        this.fontCatalog = fontCatalog;
    }

    /// <summary>
    /// Returns null when the stored value is null, empty or whitespace; otherwise the value picks
    /// the resolver and Resolve runs the full chain on it.
    /// </summary>
    internal FluentResult Create(NamedItemCollection items)
    {
        MetadataEntry entry = new MetadataEntry(items, loader);
        string text = entry.FindStoredValue();
        if (string.IsNullOrWhiteSpace(text))
            return null;
        IFluentNode node = this.CreateResolver(text, entry);
        return this.Resolve(node);
    }

    private static Type GetDefaultResolverType(MetadataEntry entry)
    {
        entry.EnsurePlaceholder();
        return typeof(lqv);
    }

    /// <summary>
    /// Compares kind against looked-up strings in order; any value that matches none of them falls
    /// through to FontStyleResolver.
    /// </summary>
    private IFluentNode CreateResolver(string kind, MetadataEntry entry)
    {
        // Because this key is checked again at 75, EnsurePlaceholder runs on the entry before the
        // lqv resolver is built from it.
        if (kind == StringTable2.Lookup(-2077086799))
            entry.EnsurePlaceholder();
        if (kind == StringTable2.Lookup(-2077086803))
            return new xei(entry, documentOptions, optionStore, fontFactory, fontCatalog);
        if (kind == StringTable2.Lookup(-2077086759))
            return new ene(entry, documentOptions, optionStore, fontFactory, fontCatalog);
        if (kind == StringTable2.Lookup(-2077086799))
            return new lqv(entry, documentOptions, optionStore, fontFactory, fontCatalog);
        if (kind == StringTable2.Lookup(-2077086763))
            return new bae(entry, documentOptions, optionStore, fontFactory, fontCatalog);
        if (kind == StringTable2.Lookup(-2077086777))
            return new ias(entry, documentOptions, optionStore, fontFactory, fontCatalog);
        return new FontStyleResolver(entry, documentOptions, optionStore, fontFactory, fontCatalog);
    }

    private FluentResult Resolve(IFluentNode node)
    {
        // Runs the steps in a fixed order, each call returning the object the next step is called
        // on, so reordering them changes which values earlier steps can see.
        return node.ClearValue().ResolveInherited().ResolveFontName().ResolveFontStyle().ResolveFontInfo().ResolveParagraphFont().GetStyleHolder();
    }
}

/// <summary>
/// Plain holder for two strings; both start null and setters accept any value unchecked.
/// </summary>
internal sealed class TraceStatus
{
    private string requestTraceId;
    private string status;

    public TraceStatus()
    {
    }

    public string RequestTraceId
    {
        get
        {
            return requestTraceId;
        }

        set
        {
            requestTraceId = value;
        }
    }

    public string Status
    {
        get
        {
            return status;
        }

        set
        {
            status = value;
        }
    }
}

internal sealed class HeaderReader
{
    public HeaderReader()
    {
    }

    /// <summary>
    /// Only the second value read decides whether anything is parsed; for any value other than 76
    /// or 120 the options are left untouched.
    /// </summary>
    internal static void ParseHeader(string header, HyphenationOptions2 options)
    {
        BinaryReader2 b = new BinaryReader2(header);
        b.ahrj();
        int by = b.ahrj();
        switch (by)
        {
            case 76:
            case 120:
                b.ahrj();
                // The raw value is offset by 32768, e.g. a read of 32770 stores 2 and a read of
                // 32768 stores 0.
                options.ajtz = b.ahrj() - 32768;
                options.ajua = b.ahrj();
                int x = b.ahrj();
                int y = b.ahrj();
                // The x and y read above are the sizes later passed to ahri for ajtx and ajty, so
                // they must be read before the 12 skipped units and in this order.
                b.ahri(12);
                options.ajtx = b.ahri(x);
                options.ajty = b.ahri(y);
                break;
        }
    }
}

/// <summary>
/// Attach must run before WriteChunk, since key stays null until then.
/// </summary>
internal sealed class RecordBinder : IStreamSink
{
    private SecretKey key;

    public RecordBinder()
    {
    }

    public void Attach(ICipherParameters parameters)
    {
        // The cast through object throws InvalidCastException when the parameters are not a
        // SecretKey.
        key = (SecretKey)(object)parameters;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int Code()
    {
        // Returns the static SecretKey.BlockSize, so the result does not depend on which key is
        // attached.
        return SecretKey.BlockSize;
    }

    public void WriteChunk(ICipherParameters parameters, byte[] data, int offset)
    {
        key.ValidateKey((wfq)(object)parameters, data, offset);
    }
}

/// <summary>
/// Items posted to the queue are run by action on one task at a time; each task run handles at most
/// options.bhol() items, then hands off to a fresh task if work remains.
/// </summary>
internal sealed class BatchProcessor2<T0>
{
    private readonly IChainVisitor<T0> target;
    private readonly jjs<T0> queue = new jjs<T0>();

    private readonly ParallelOptions options;

    private readonly System.Action<T0> action;

    /// <summary>
    /// Created lazily by RecordException; once non-null it stops the run loop and makes the
    /// completion task fault.
    /// </summary>
    private volatile List<System.Exception> exceptions;

    /// <summary>
    /// Once set, TryPost refuses new items and the processor heads towards completion.
    /// </summary>
    private volatile bool declining;

    /// <summary>
    /// Guards Complete so the completion source is finished by only one pass of the finally block.
    /// </summary>
    private volatile bool completionReserved;

    /// <summary>
    /// Null while idle; set by compare-exchange so only one task processes the queue at a time.
    /// </summary>
    private volatile Task processingTask;

    private TaskCompletionSource<qio> completionSource;

    internal BatchProcessor2(IChainVisitor<T0> target, System.Action<T0> action, ParallelOptions options)
    {
        this.target = target;
        this.action = action;
        this.options = options;
    }

    /// <summary>
    /// Returns false without queuing once declining; otherwise the item is queued and a task is
    /// started if none is active.
    /// </summary>
    internal bool TryPost(T0 item)
    {
        if (declining)
        {
            return false;
        }

        queue.asir(item);
        // The barrier keeps the enqueue from being reordered after the processingTask read, so a
        // task that is just clearing processingTask still sees the new item in its re-check.
        System.Threading.Interlocked.MemoryBarrier();
        if (processingTask == null)
        {
            StartProcessing(false);
        }

        return true;
    }

    /// <summary>
    /// Fast path for unconsumed posts; consuming posts, or posts refused by TryPost, go through
    /// PostSlow, which gives the reason for refusal.
    /// </summary>
    internal dbv Post(xem header, T0 item, IChainReader<T0> source, bool consume)
    {
        if (consume || !TryPost(item))
        {
            return PostSlow(header, item, source, consume);
        }

        return dbv.aglz;
    }

    private dbv PostSlow(xem header, T0 item, IChainReader<T0> source, bool consume)
    {
        if (declining)
        {
            return dbv.agmd;
        }

        // The header must pass ezdr before anything is queued, or the post is rejected with an
        // ArgumentException.
        if (!header.ezdr())
        {
            throw new ArgumentException(LocalizedStrings2.LocalizedText06(), StringTable2.Lookup(-2077883606));
        }

        if (consume)
        {
            if (source == null)
            {
                throw new ArgumentException(LocalizedStrings2.LocalizedText05(), StringTable2.Lookup(-2077883609));
            }

            // With consume set, the item actually queued is the one the source hands back, not the
            // item argument; if the source reports it was not consumed, nothing is queued.
            bool consumed;
            item = source.cifb(header, target, out consumed);
            if (!consumed)
            {
                return dbv.agmc;
            }
        }

        queue.asir(item);
        System.Threading.Interlocked.MemoryBarrier();
        if (processingTask == null)
        {
            StartProcessing(false);
        }

        return dbv.aglz;
    }


    /// <summary>
    /// Several callers may reach here together; only the one whose CompareExchange installs its
    /// task starts it, and the other tasks are dropped unstarted.
    /// </summary>
    private void StartProcessing(bool repeat)
    {
        if (processingTask == null)
        {
            Task task = new Task((object state) =>
            {
                ((BatchProcessor2<T0>)state).ProcessMessages();
            },
            this, System.Threading.CancellationToken.None, bgd.ajgo(repeat));
            if (System.Threading.Interlocked.CompareExchange(ref processingTask, task, null) == null)
            {
                rfk log = rfk.dsdp;
                if (log.IsEnabled())
                {
                    log.dsdq((IAsyncOperation)target, task, rfk.rfm.ProcessingInputMessages, queue.asiu());
                }

                task.Start(options.bhoi());
            }
        }
    }

    /// <summary>
    /// Processes items in batches, counting per task run so one task never handles more than the
    /// limit before giving way.
    /// </summary>
    private void ProcessMessages()
    {
        int num = 0;
        bool flag;
        int maxDegreeOfParallelism = options.bhol();
        flag = true;
        while (flag)
        {
            flag = false;
            bool wasDeclining;
            T0 local = default(T0);
            try
            {
                // Stops on the first recorded exception, on reaching the limit, or when asis
                // yields no item; e.g. with a limit of 3 and 5 items queued, this run handles 3.
                while (exceptions == null && num < maxDegreeOfParallelism && queue.asis(out local))
                {
                    num++;
                    action(local);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions for which bgd.ajgn returns true are neither recorded nor make the
                // processor decline.
                if (!bgd.ajgn(ex))
                {
                    declining = true;
                    bgd.ajgp<T0>(ex, local, false);
                    RecordException(ex);
                }
            }
            finally
            {
                // Loops again in the same task when more items arrived, no error was recorded and
                // the limit is not yet reached.
                if (!queue.asit() && exceptions == null && num < maxDegreeOfParallelism)
                {
                    flag = true;
                }
                else
                {
                    // declining is read once so the later check can spot a Fault that arrives
                    // after processingTask is cleared.
                    wasDeclining = declining;
                    if ((wasDeclining && queue.asit()) || exceptions != null)
                    {
                        if (!completionReserved)
                        {
                            completionReserved = true;
                            Complete();
                        }
                    }
                    else
                    {
                        // Clearing processingTask before re-checking closes the race where a post
                        // saw a non-null task and did not start one; without the re-check that
                        // item would wait for the next post.
                        System.Threading.Interlocked.Exchange(ref processingTask, null);
                        // In the 3-of-5 example, two items remain, so a new task is started here
                        // to handle them.
                        if (!queue.asit() || (!wasDeclining && declining) || exceptions != null)
                        {
                            StartProcessing(true);
                        }
                    }
                }
            }
        }
    }

    internal int GetCount()
    {
        return queue.asiu();
    }

    /// <summary>
    /// Records the exception when given, then starts a task so completion runs even if the queue is
    /// idle; a second call after declining is ignored.
    /// </summary>
    internal void Fault(System.Exception exception)
    {
        if (!declining)
        {
            if (exception != null)
            {
                RecordException(exception);
            }

            declining = true;
            StartProcessing(false);
        }
    }

    /// <summary>
    /// The list itself serves as the lock, so the copy taken in Complete never races with an Add.
    /// </summary>
    private void RecordException(System.Exception exception)
    {
        lock (System.Threading.LazyInitializer.EnsureInitialized(ref exceptions, () =>
        {
            return new List<System.Exception>();
        }))
        {
            exceptions.Add(exception);
        }
    }

    /// <summary>
    /// Drops any items still queued without running them, then finishes the completion source with
    /// either all recorded exceptions or a default result.
    /// </summary>
    private void Complete()
    {
        rfk log;
        System.Exception[] array;
        T0 local;
        while (queue.asis(out local))
        {
        }

        if (exceptions != null)
        {
            lock (exceptions)
            {
                array = exceptions.ToArray();
            }

            GetCompletionSource().TrySetException(array);
        }
        else
        {
            GetCompletionSource().TrySetResult(default(qio));
        }

        log = rfk.dsdp;
        if (log.IsEnabled())
        {
            log.dsdq((IAsyncOperation)target);
        }
    }

    internal Task GetCompletionTask()
    {
        return GetCompletionSource().Task;
    }

    /// <summary>
    /// Created on first request, so the completion task can be fetched before or after processing
    /// finishes and is the same object each time.
    /// </summary>
    private TaskCompletionSource<qio> GetCompletionSource()
    {
        return System.Threading.LazyInitializer.EnsureInitialized(ref completionSource, () =>
        {
            return new TaskCompletionSource<qio>();
        });
    }

    internal ParallelOptions GetOptions()
    {
        return options;
    }

    internal BatchView CreateView()
    {
        return new BatchView(this);
    }

    private object GetDebuggerDisplay()
    {
        IBoxed boxed = target as IBoxed;
        return string.Format(StringTable2.Lookup(-2077881019), (boxed != null) ? (object)boxed.dehb() : target);
    }

    internal sealed class BatchView
    {
        private readonly BatchProcessor2<T0> processor;

        internal BatchView(BatchProcessor2<T0> processor)
        {
            this.processor = processor;
        }

        internal IEnumerable<T0> Snapshot()
        {
            return processor.queue.ToList();
        }

        /// <summary>
        /// Reports 1 only while a task is set and the completion task has not finished; any other
        /// state gives 0.
        /// </summary>
        internal int GetStatus()
        {
            if (processor.processingTask == null || processor.GetCompletionTask().IsCompleted)
            {
                return 0;
            }

            return 1;
        }

        internal ParallelOptions GetOptions()
        {
            return processor.options;
        }

        internal bool IsFaulted()
        {
            return processor.declining;
        }

        internal bool IsCompleted()
        {
            return processor.GetCompletionTask().IsCompleted;
        }
    }
}

internal sealed partial class ItemFilter3 : FieldBase, IWarningSource
{
    private readonly dll settings;
    private readonly bool applyToAll;

    internal ItemFilter3(dll settings, bool applyToAll)
        : base(new TypedPair(false), null)
    {
        this.settings = settings;
        this.applyToAll = applyToAll;
    }

    /// <summary>
    /// Runs node processing, then item processing, each followed by removal of objects the saver
    /// reports as handled; the result is the negation of settings.auzf().ehts on saver.ajmt().
    /// </summary>
    bool IWarningSource.bzge(IDocumentSaver saver)
    {
        ProcessingContext context = new ProcessingContext(saver, settings);
        aetv(saver, null, context);
        saver.ajmq();
        ProcessAll(saver, context);
        return !settings.auzf().ehts(saver.ajmt());
    }

    protected override FieldProcessor2.ResultCode GetDefaultResult(IDocumentSaver saver, TypedPair pair, IDictionary values, ProcessingContext context)
    {
        return FieldProcessor2.ResultCode.dser;
    }

    /// <summary>
    /// The removal passes sit between the steps so objects handled by node processing are gone
    /// before items are processed.
    /// </summary>
    private void ProcessAll(IDocumentSaver saver, ProcessingContext context)
    {
        ProcessNodes(saver, context);
        RemoveHandled(saver, context);
        ProcessItems(saver, context);
        RemoveHandled(saver, context);
        context.GetSourceWrapper().epzg();
    }

    private void ProcessNodes(IDocumentSaver saver, ProcessingContext context)
    {
        // Node processing is skipped entirely when settings.auzg() is false.
        if (!settings.auzg())
        {
            return;
        }

        IEnumerable nodes = new EnumeratorAdapter(context.GetPendingNodes());
        saver.ajmn(nodes, applyToAll);
        foreach (TypedPair node in context.GetPendingNodes())
        {
            dsfl(FieldProcessor2.ResultCode.dsex, saver, node, context);
        }
    }

    private void ProcessItems(IDocumentSaver saver, ProcessingContext context)
    {
        foreach (hjl item in context.GetPendingItems())
        {
            // The extra saver call only happens for items whose bpxe value has a non-zero ARGB;
            // dsfl runs for every item either way.
            if (item.bpxe().ToArgb() != 0)
            {
                saver.ajmn((IEntryReader)item.bpxd(), item.bpxe());
            }

            dsfl(FieldProcessor2.ResultCode.dsez, saver, item.bpxd(), context);
        }
    }

    private static void RemoveHandled(IDocumentSaver saver, ProcessingContext context)
    {
        LinkedListNode<object> next;
        // Next is read before Remove, because LinkedList.Remove detaches the node and its Next
        // becomes null, which would end the loop early.
        for (LinkedListNode<object> linkedListNode = context.GetPendingObjects().First; linkedListNode != null; linkedListNode = next)
        {
            next = linkedListNode.Next;
            if (saver.ajmr(linkedListNode.Value))
            {
                context.GetPendingObjects().Remove(linkedListNode);
            }
        }
    }

    private sealed partial class EnumeratorAdapter : IEnumerable, IEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ws<TypedPair> enumerator;

        /// <summary>
        /// Takes the collection's enumerator once, at construction.
        /// </summary>
        internal EnumeratorAdapter(IEnumerable<TypedPair> collection)
        {
            enumerator = new ws<TypedPair>(collection.GetEnumerator());
        }
    }
}

internal static class FontTableSerializer
{
    private static readonly byte[] EmptyPanose = new byte[10];

    private static readonly byte[] EmptySignature = new byte[24];

    internal static void ReadFontTable(FontInfoCollection fonts, CompatHelper compat, BinaryReader tableReader, BinaryReader dataReader, IWarningCallback warningCallback)
    {
        // A negative table offset means there is no font table; a warning is raised and nothing is
        // read.
        if (compat.ctbu.bcqd.djsk < 0)
        {
            WarningReporter2.WarnUnexpectedContent(warningCallback, WarningSource.Doc, StringTable2.Lookup(-2076330134), Array.Empty<object>());
            return;
        }

        tableReader.BaseStream.Position = compat.ctbu.bcqd.djsk;
        ReadFontEntries(fonts, tableReader, compat.ctbu.bcqd.djsl, warningCallback, compat);
        // When ctce() is true only the font entries are read and the embedded-font table is
        // skipped.
        if (compat.ctce())
        {
            return;
        }

        tableReader.BaseStream.Position = compat.ctbu.bcrx.djsk;
        ReadEmbeddedFonts(fonts, tableReader, compat.ctbu.bcrx.djsl, dataReader, warningCallback);
    }

    private static void ReadFontEntries(FontInfoCollection fonts, BinaryReader reader, int length, IWarningCallback warningCallback, CompatHelper compat)
    {
        if (length == 0)
        {
            return;
        }

        int num = (int)reader.BaseStream.Position;
        if (compat.ctce())
        {
            // The leading count field is 16-bit when ctce() is true and 32-bit otherwise; its
            // value is ignored because the loop runs by byte length.
            reader.ReadInt16();
        }
        else
        {
            reader.ReadInt32();
        }

        int num2 = 0;
        while (num2 < length)
        {
            FontInfo fontInfo = ReadFontInfo(reader, warningCallback, compat);
            if (fontInfo != null)
            {
                fonts.fftw(fontInfo);
            }

            // Progress is measured in bytes from the table start, e.g. a 120-byte table ends once
            // 120 bytes have been consumed, whatever the count said.
            num2 = (int)reader.BaseStream.Position - num;
        }
    }

    private static void ReadEmbeddedFonts(FontInfoCollection fonts, BinaryReader reader, int length, BinaryReader dataReader, IWarningCallback warningCallback)
    {
        if (length == 0)
        {
            return;
        }

        // The header mirrors WriteEmbeddedFonts: a 16-bit field, the 16-bit record count, a 32-bit
        // field and a 16-bit field, of which only the count is used.
        reader.ReadInt16();
        int num = reader.ReadInt16();
        reader.ReadInt32();
        reader.ReadInt16();
        for (int i = 0; i < num; i++)
        {
            int num2 = reader.ReadInt32();
            int num3 = reader.ReadInt16();
            // Only the low two bits of the stored style are kept.
            EmbeddedFontStyle eot = (EmbeddedFontStyle)(reader.ReadInt16() & 3);
            // Any key other than uint.MaxValue sets the flag; the writer stores uint.MaxValue when
            // bbmz() is false.
            bool isLittleEndian = reader.ReadUInt32() != uint.MaxValue;
            dataReader.BaseStream.Position = num2;
            // The length is peeked at the data offset and the position reset, so ReadBytes reads
            // the whole blob starting with its own length field.
            int count = dataReader.ReadInt32();
            dataReader.BaseStream.Position = num2;
            // An out-of-range font index is clamped to the last font after a warning; with no
            // fonts it becomes -1 and the record is skipped below.
            if (num3 < 0 || num3 > fonts.Count - 1)
            {
                WarningReporter2.WarnUnexpectedContent(warningCallback, WarningSource.Doc, StringTable2.Lookup(-2076330107), new object[] { num3 });
                num3 = fonts.Count - 1;
            }

            if (num3 < 0 || count < 0)
            {
                continue;
            }

            long remaining = dataReader.BaseStream.Length - dataReader.BaseStream.Position;
            if (count > remaining)
            {
                // A length beyond the stream end is cut to what remains, e.g. 1000 with 600 bytes
                // left reads 600.
                count = (int)Math.Max(0L, remaining);
            }

            fonts[num3].fftd(dataReader.ReadBytes(count), EmbeddedFontFormat.EmbeddedOpenType, eot, isLittleEndian);
        }
    }

    internal static void WriteFontTable(FontInfoCollection fonts, CompatHelper compat, BinaryWriter tableWriter, BinaryWriter dataWriter)
    {
        // Records each part's offset and byte length in the same fields ReadFontTable seeks to, so
        // the write order here matches the read order there.
        compat.ctbu.bcqd.djsk = (int)tableWriter.BaseStream.Position;
        compat.ctbu.bcqd.djsl = WriteFontEntries(fonts, tableWriter);
        compat.ctbu.bcrx.djsk = (int)tableWriter.BaseStream.Position;
        compat.ctbu.bcrx.djsl = WriteEmbeddedFonts(fonts, tableWriter, dataWriter);
    }

    private static int WriteFontEntries(FontInfoCollection fonts, BinaryWriter writer)
    {
        int num = (int)writer.BaseStream.Position;
        writer.Write(fonts.Count);
        foreach (FontInfo item in fonts)
        {
            WriteFontInfo(item, writer);
        }

        return (int)writer.BaseStream.Position - num;
    }

    private static int WriteEmbeddedFonts(FontInfoCollection fonts, BinaryWriter writer, BinaryWriter dataWriter)
    {
        int num = (int)writer.BaseStream.Position;
        // The record count is unknown until all fonts are tried, so a zero is written now and its
        // position kept for back-patching.
        writer.Write((short)0);
        long position = writer.BaseStream.Position;
        writer.Write((short)0);
        writer.Write(64);
        writer.Write((short)26);
        int num2 = 0;
        for (int i = 0; i < fonts.Count; i++)
        {
            FontInfo fontInfo = fonts[i];
            EmbeddedFontData[] embeddedFontSource = fontInfo.ffth();
            if (embeddedFontSource == null)
            {
                continue;
            }

            EmbeddedFontData[] array = embeddedFontSource;
            foreach (EmbeddedFontData embeddedFontInfo in array)
            {
                if (embeddedFontInfo != null && WriteEmbeddedFont(embeddedFontInfo, i, num2, writer, dataWriter, fontInfo.Name))
                {
                    num2++;
                }
            }
        }

        // Seeks back, writes the real count, then restores the end position so the returned length
        // covers the whole table; e.g. three fonts with two written blobs store 2.
        long position2 = writer.BaseStream.Position;
        writer.BaseStream.Position = position;
        writer.Write((short)num2);
        writer.BaseStream.Position = position2;
        return (int)writer.BaseStream.Position - num;
    }

    private static bool WriteEmbeddedFont(EmbeddedFontData font, int fontIndex, int keyIndex, BinaryWriter writer, BinaryWriter dataWriter, string fontName)
    {
        // Returns false without writing when no data is found for this font name, so the caller's
        // record count only counts written records.
        EmbeddedFontData embeddedFontInfo = font.bbmv(fontName);
        if (embeddedFontInfo == null)
        {
            return false;
        }

        byte[] array = embeddedFontInfo.bbmw();
        if (array == null)
        {
            return false;
        }

        // The record points at the data stream position before the blob is appended, matching the
        // offset ReadEmbeddedFonts seeks to.
        writer.Write((int)dataWriter.BaseStream.Position);
        writer.Write((short)fontIndex);
        writer.Write((short)(int)font.bbmy());
        writer.Write(font.bbmz() ? (uint)keyIndex : uint.MaxValue);
        dataWriter.Write(array);
        return true;
    }

    private static FontInfo ReadFontInfo(BinaryReader reader, IWarningCallback warningCallback, CompatHelper compat)
    {
        FontInfo fontInfo = new FontInfo();
        int num = (int)reader.BaseStream.Position;
        // The first byte is the record length excluding itself; zero marks an empty record, and
        // only that one byte is consumed.
        int num2 = reader.ReadByte();
        if (num2 == 0)
        {
            return null;
        }

        // Bit layout: bits 0-1 pitch, bit 2 TrueType, bits 4-6 family; e.g. 0x26 gives pitch 2,
        // TrueType true and family 2.
        int num3 = reader.ReadByte();
        fontInfo.Pitch = (FontPitch)(num3 & 3);
        fontInfo.IsTrueType = (num3 & 4) != 0;
        fontInfo.Family = (FontFamily)((num3 & 0x70) >> 4);
        fontInfo.fftd(reader.ReadInt16());
        fontInfo.Charset = reader.ReadByte();
        // Skips the byte the writer fills with the alternate-name position.
        reader.ReadByte();
        if (!compat.ctce())
        {
            fontInfo.Panose = new byte[10];
            reader.Read(fontInfo.Panose, 0, fontInfo.Panose.Length);
            fontInfo.fftd(new byte[24]);
            reader.Read(fontInfo.fftl(), 0, fontInfo.fftl().Length);
        }

        int num4 = (int)reader.BaseStream.Position - num;
        // The threshold is 41 in the full layout and 7 when ctce() is true; a record length at or
        // below it carries no name.
        int num5 = 41;
        if (compat.ctce())
        {
            num5 -= 34;
        }

        string text = string.Empty;
        if (num2 > num5)
        {
            // Reads the rest of the record; e.g. length byte 60 with 40 bytes consumed, including
            // the length byte, gives 60 - 40 + 1 = 21 bytes.
            int count = num2 - num4 + 1;
            int codePage = CharsetHelper.cnec(fontInfo.Charset, 1252);
            text = compat.ctce() ? BinaryStringReader.ReadStringWithCodePage(reader, count, codePage) : BinaryStringReader.ReadUnicodeString(reader, count);
        }
        else
        {
            // Without a name the reader skips to the record end, one past the length byte plus its
            // value.
            reader.BaseStream.Position = num + num2 + 1;
        }

        int num6 = text.IndexOf('\0');
        if (num6 < 0)
        {
            if (StringHelper.IsValid(text))
            {
                fontInfo.fftd(text);
            }
            else
            {
                WarningReporter2.WarnUnexpectedContent(warningCallback, WarningSource.Doc, StringTable2.Lookup(-2076330018), new object[] { StringTable2.Lookup(-2076888577) });
                fontInfo.fftd(StringTable2.Lookup(-2076888577));
            }
        }
        else
        {
            // Text before the first NUL is the primary name and the rest is the alternate name.
            string text2 = text.Substring(0, num6);
            string text3 = text.Substring(num6 + 1);
            // An invalid primary name is replaced by the alternate when that is valid, otherwise
            // by a fixed fallback name, with a warning either way.
            if (!StringHelper.IsValid(text2))
            {
                WarningReporter2.WarnUnexpectedContent(warningCallback, WarningSource.Doc, StringTable2.Lookup(-2076330018), new object[] { StringHelper.IsValid(text3) ? text3 : StringTable2.Lookup(-2076888577) });
                text2 = (StringHelper.IsValid(text3) ? text3 : StringTable2.Lookup(-2076888577));
            }

            fontInfo.fftd(text2);
            fontInfo.AltName = text3;
        }

        return fontInfo;
    }

    private static void WriteFontInfo(FontInfo font, BinaryWriter writer)
    {
        int num = (int)writer.BaseStream.Position;
        // Placeholder for the record length, back-patched once the record size is known.
        writer.Write((byte)0);
        int num2 = 0;
        num2 |= (int)font.Pitch;
        num2 |= (font.IsTrueType ? 4 : 0);
        num2 |= (int)font.Family << 4;
        writer.Write((byte)num2);
        writer.Write((short)font.fftj());
        writer.Write((byte)font.Charset);
        // Stores the name length plus one when a valid alternate name follows, e.g. a
        // five-character name gives 6; otherwise 0.
        int value = StringHelper.IsValid(font.AltName) ? (font.Name.Length + 1) : 0;
        writer.Write((byte)value);
        writer.Write((font.Panose != null) ? font.Panose : EmptyPanose);
        writer.Write((font.fftl() != null) ? font.fftl() : EmptySignature);
        BinaryStringWriter.WriteStringBytes(font.Name, writer);
        if (StringHelper.IsValid(font.AltName))
        {
            BinaryStringWriter.WriteStringBytes(font.AltName, writer);
        }

        int num3 = (int)writer.BaseStream.Position;
        // The stored length excludes the length byte itself, e.g. 60 bytes written from the record
        // start gives 59, matching how ReadFontInfo finds the record end.
        int value2 = num3 - num - 1;
        writer.BaseStream.Seek(num, SeekOrigin.Begin);
        writer.Write((byte)value2);
        writer.BaseStream.Seek(num3, SeekOrigin.Begin);
    }
}

internal sealed class ItemList4 : CollectorBase2<DrawingShape>
{
    public ItemList4()
    {
    }

    /// <summary>
    /// Appends the shape at the end, allowing duplicates and keeping insertion order.
    /// </summary>
    public override void InsertItem(DrawingShape item)
    {
        GetItems().Add(item);
    }
}

internal sealed class TextureFill : INodeTree
{
    [ZenbeMex.XAttr.xxb]
    private GradientTransform region;

    public TextureFill()
    {
    }

    /// <summary>
    /// Deep-copies the region with dqlz only when one is set; an unset region stays unset in the
    /// copy.
    /// </summary>
    public INodeTree Clone()
    {
        TextureFill copy = new TextureFill();
        if (region != null)
        {
            copy.region = region.dqlz();
        }

        return copy;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        if (!ArgumentGuard.AreEquivalent(this, obj))
        {
            return false;
        }

        // Both sides go through GetRegion, so an unset region compares as a default
        // GradientTransform and is created on either object as a side effect.
        return object.Equals(((TextureFill)obj).GetRegion(), GetRegion());
    }

    /// <summary>
    /// Uses GetRegion so the hash agrees with Equals for unset regions.
    /// </summary>
    public override int GetHashCode()
    {
        return GetRegion().GetHashCode();
    }

    public void Render(BrushTarget target, RenderContext6 context, ImageInfo2 image)
    {
        // Sets clamp wrapping first, so the texture is not tiled outside the mapped rectangle.
        target.byjt(System.Drawing.Drawing2D.WrapMode.Clamp);
        System.Drawing.RectangleF rectangleF = UnitConverter.dpra(context.cxze());
        System.Drawing.RectangleF rectangleF2 = GetRegion().dqlz(rectangleF);
        // When dqme() is false the rectangle's X and Y are passed through UnitConverter.dprz
        // before use, while width and height are kept as computed.
        if (!GetRegion().dqme())
        {
            int x2 = UnitConverter.dprz(rectangleF2.X);
            int num = UnitConverter.dprz(rectangleF2.Y);
            rectangleF2 = new System.Drawing.RectangleF(x2, num, rectangleF2.Width, rectangleF2.Height);
        }

        // A rectangle with zero width or height leaves the target's transform unchanged.
        if (MathUtil.efpi(rectangleF2.Width) || MathUtil.efpi(rectangleF2.Height))
        {
            return;
        }

        TransformMatrix matrix = TransformMatrix.elfp(target.armp(), rectangleF2);
        // Append order applies the new matrix after the target's existing transform.
        target.byjt().elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    public void WriteTo(IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        bool useCompatMode = context.GetResolver() == CompatMode.dlon;
        // Start and end elements use the same looked-up name, so the region details are written
        // inside one element.
        writer.efsg(StringTable2.Lookup(-2076789059));
        ReportWriter3.WriteDetails(GetRegion(), StringTable2.Lookup(-2076887082), StringTable2.Lookup(-2076789075), true, writer, useCompatMode);
        writer.efsh(StringTable2.Lookup(-2076789059));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ChoiceSetFourteen GetRoot()
    {
        return ChoiceSetFourteen.ebac;
    }

    /// <summary>
    /// Creates a default region on first access, so this getter never returns null and callers need
    /// no null check.
    /// </summary>
    [ZenbeMex.XAttr.DisplayName]
    internal GradientTransform GetRegion()
    {
        if (region == null)
        {
            region = new GradientTransform();
        }

        return region;
    }

    internal void SetRegion(GradientTransform value)
    {
        region = value;
    }

    bool INodeTree.IsBalanced()
    {
        // This goes through the lazy getter, so an unset region reads as the default.
        return !GetRegion().dqme();
    }
}
