using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

internal sealed class CacheSession : BenchmarkSuiteBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr threadHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeSessionHandle sessionHandle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool nativeLevelSupported;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool globalLevelSupported;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool cachedLevelSupported;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool negativeLevelAllowed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string styleNames;

    static CacheSession()
    {
        new NativeMethods5().dfhv();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int currentLevel = 1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly HandleFactory handleFactory = new HandleFactory();

    public CacheSession(CodeResult document, INativeHandleHolder thread, IRawSession session, bool forward, int targetKind, int maxValue, AccessFlags2 options)
    {
        if (document == null) throw new ArgumentNullException(StringTable2.Lookup(-2077914632));
        if (thread == null) throw new ArgumentNullException(StringTable2.Lookup(-2077914635));
        BindToThread(((NativeSessionHandle)thread).bhbx());
        int pageCount,
            totalPageCount;
        using (NativeHandle document2 = new NativeHandle(GetThreadHandle()))
        {
            int first,
                second;
            bool ke = NativeMethods5.dxpa(GetThreadHandle(), out first, out second);
            ke &= NativeMethods5.dxpb(GetThreadHandle(), out pageCount, out totalPageCount);
            if (!ke)
                throw new NotSupportedException(StringTable2.Lookup(-2077915076));
            Logger.Log(StringTable2.Lookup(-2077914654), new object[] { pageCount, totalPageCount });
        }
        IntPtr sourceDocument = IntPtr.Zero;
        IntPtr sourcePage = IntPtr.Zero;
        sessionHandle = (NativeSessionHandle)thread;
        if (sessionHandle.bhcc() != IntPtr.Zero)
        {
            sourceDocument = sessionHandle.bhcc();
            sourcePage = sessionHandle.bhcd();
            axoz = sessionHandle.bhce();
        }
        if (axoz == null ||
            !axoz.asfc().HasValue)
            axoz = handleFactory.eoad(document, out sourceDocument, out sourcePage);
        ConnectionKey arg1 = session != null ?
                         (session as ISessionHolder).axpf() :
                         (ConnectionKey)IntPtr.Zero;
        Logger.Log(StringTable2.Lookup(-2077915064));
        Logger.Log(forward ? StringTable2.Lookup(-2077914991) : StringTable2.Lookup(-2077915038));
        Logger.LogError(arg1.cwyy() == IntPtr.Zero ? StringTable2.Lookup(-2077914962) : string.Format(StringTable2.Lookup(-2077915006), arg1));
        // The clone that keeps position info is tried only when a source page exists, targetKind *
        // 10 + maxValue is at least 30 (for example 3 and 0 give 30, 2 and 9 give 29) and the
        // session reports both required style names.
        if (sourcePage != IntPtr.Zero && targetKind * 10 + maxValue >= 30 && IsBodyOrNormalStyle(GetThreadHandle(), sessionHandle))
            axoy = AttemptCloningWithPositionInfo(GetThreadHandle(), sessionHandle.bhbz(), sourcePage, forward, targetKind, maxValue, options, arg1);
        // Fallback when the position-info clone was skipped or failed; if this also yields the
        // empty key the constructor throws, so axoy is never left empty after construction.
        if (axoy == ConnectionKey.cwyx)
            axoy = AttemptCloningWithDocumentHandle(GetThreadHandle(), sourceDocument, forward, arg1);
        if (axoy != ConnectionKey.cwyx)
        {
            Logger.Log(StringTable2.Lookup(-2077914927), new object[] { axoy });
        }
        else
            throw new MessageException(StringTable2.Lookup(-2077914896));
        using (NativeHandle document2 = new NativeHandle(GetThreadHandle()))
        {
            if (!NativeMethods5.dxpa(GetThreadHandle(), axoy.cwyy()))
                Logger.LogWarning(StringTable2.Lookup(-2077914322));
        }
    }

    public CacheSession(ConnectionKey hDocument, INativeHandleHolder thread, IRawSession session, bool forward, int targetKind, int maxValue, AccessFlags2 options)
    {
        if (hDocument == ConnectionKey.cwyx) throw new ArgumentException(StringTable2.Lookup(-2076308258));
        if (thread == null) throw new ArgumentNullException(StringTable2.Lookup(-2077914304));
        axoy = hDocument;
        sessionHandle = (NativeSessionHandle)thread;
        BindToThread(sessionHandle.bhbx());
    }

    private static ConnectionKey AttemptCloningWithPositionInfo(IntPtr thread, int collector, IntPtr sourceDocument, bool forwardOrBackward, int targetKind, int maxValue, AccessFlags2 startOrAfter, ConnectionKey hTestPage)
    {
        Logger.Log(StringTable2.Lookup(-2077914243));
        IntPtr handle = IntPtr.Zero;
        List<int> createFlags = new List<int>();
        createFlags.Add(8337);
        createFlags.Add(targetKind);
        createFlags.Add(8338);
        createFlags.Add(maxValue);
        // The alignment pairs are sent only when some option bit is set, so with no options the
        // list holds just the two size pairs and the terminator.
        if (startOrAfter != 0)
        {
            createFlags.Add(8340);
            createFlags.Add((int)GetHorzAlign(startOrAfter));
            createFlags.Add(37158);
            createFlags.Add((int)GetVertAlign(startOrAfter));
        }
        // The closing pair of zeros ends the id/value list passed to the native call, so any new
        // pair must be added before this point.
        createFlags.Add(0);
        createFlags.Add(0);
        using (NativeHandle document = new NativeHandle(thread))
        {
            // The flag list is built as id/value pairs and ended by two zeros; a clone that fails
            // in the requested direction is retried once in the opposite direction.
            handle = NativeMethods5.sfh.dxpe(thread, sourceDocument, hTestPage.cwyy(), forwardOrBackward, createFlags.ToArray());
            if (handle == IntPtr.Zero)
            {
                Logger.Log(string.Format(StringTable2.Lookup(-2077914218), !forwardOrBackward));
                handle = NativeMethods5.sfh.dxpe(thread, sourceDocument, hTestPage.cwyy(), !forwardOrBackward, createFlags.ToArray());
            }
        }
        if (handle == IntPtr.Zero)
        {
            Logger.LogError(StringTable2.Lookup(-2077884457));
        }
        else
            Logger.LogError(StringTable2.Lookup(-2077884479));
        return new ConnectionKey(handle);
    }

    private static ConnectionKey AttemptCloningWithDocumentHandle(IntPtr thread, IntPtr hDocument, bool page, ConnectionKey hTestPage)
    {
        Logger.Log(StringTable2.Lookup(-2077914199));
        IntPtr handle;
        using (NativeHandle i = new NativeHandle(thread))
        {
            handle = NativeMethods5.dxpa(thread, hDocument, hTestPage.cwyy(), page);
            if (handle == IntPtr.Zero)
            {
                Logger.LogError(string.Format(StringTable2.Lookup(-2077914218), !page));
                handle = NativeMethods5.dxpa(thread, hDocument, hTestPage.cwyy(), !page);
            }
        }
        return new ConnectionKey(handle);
    }

    private IntPtr GetThreadHandle()
    {
        return threadHandle;
    }

    private void BindToThread(IntPtr handle)
    {
        if (handle == IntPtr.Zero) throw new ArgumentOutOfRangeException();
        // A session binds to one thread handle exactly once; a zero handle or a second bind is
        // rejected.
        if (threadHandle != IntPtr.Zero) throw new InvalidOperationException(StringTable2.Lookup(-2077914175));
        threadHandle = handle;
    }

    private static FlagValue GetHorzAlign(AccessFlags2 options)
    {
        FlagValue postDateHour = 0;
        return postDateHour
            | ((options & AccessFlags2.Horizontal) != 0 ? FlagValue.Enabled : 0);
    }

    private static FlagValue GetVertAlign(AccessFlags2 options)
    {
        FlagValue postDateHour = 0;
        return postDateHour | ((options & AccessFlags2.Vertical) != 0 ? FlagValue.Enabled : FlagValue.Disabled);
    }

    private bool IsFontSizeStyle(IntPtr hClonedPage, NativeSessionHandle oStyleName, string xPageLength)
    {
        if (oStyleName == null) throw new ArgumentNullException(StringTable2.Lookup(-2077914624));
        if (xPageLength == null) throw new ArgumentNullException(StringTable2.Lookup(-2077914563));
        if (oStyleName.bhbx() != hClonedPage)
            throw new InvalidOperationException();
        // The style name string is fetched once per instance and then reused for every later
        // check, so a later change in the native session is not seen here.
        if (string.IsNullOrEmpty(styleNames))
            using (NativeHandle dsKT = new NativeHandle(hClonedPage))
                styleNames = NativeMethods5.dxpb(hClonedPage, oStyleName.bhbz());
        // This is a substring match, so one name that is contained in another also matches.
        return !string.IsNullOrEmpty(styleNames) && styleNames.Contains(xPageLength);
    }

    private bool IsBodyOrNormalStyle(IntPtr iDocPtr, NativeSessionHandle keyPath)
    {
        return
            IsFontSizeStyle(iDocPtr, keyPath, StringTable2.Lookup(-2077914582)) &&
            IsFontSizeStyle(iDocPtr, keyPath, StringTable2.Lookup(-2077914539));
    }

    public override void Release()
    {
        // Release needs both the thread handle and the session handle; calling it after the
        // session was detached throws.
        if (GetThreadHandle() == IntPtr.Zero || sessionHandle.GetHandle() == IntPtr.Zero)
        {
            throw new InvalidOperationException(string.Format(
                                                    StringTable2.Lookup(-2077914520),
                                                    GetThreadHandle(),
                                                    sessionHandle.GetHandle()));
        }
        using (NativeHandle document = new NativeHandle(GetThreadHandle()))
            NativeMethods5.dxpc(GetThreadHandle(), sessionHandle.GetHandle());
    }

    public override void Attach(INativeHandleHolder newDocument)
    {
        // Attaching the session that is already current and owned does nothing.
        if ((object)newDocument == sessionHandle && IsCurrentOwner)
            return;
        if (newDocument != null &&
            ((NativeSessionHandle)newDocument).bhbx() != GetThreadHandle())
            throw new InvalidOperationException(StringTable2.Lookup(-2077914446));

        NativeSessionHandle document2;
        bool document;
        bool pageCount;
        if (newDocument == null)
        {
            Logger.Log(string.Format(StringTable2.Lookup(-2077913856), axoy, Thread.CurrentThread.ManagedThreadId, GetThreadHandle()));

            using (NativeHandle document3 = new NativeHandle(GetThreadHandle()))
            {
                // Passing two zero handles detaches the current session; the field is cleared only
                // when the native call reports success.
                document = NativeMethods5.dxpa(GetThreadHandle(), IntPtr.Zero, IntPtr.Zero);

                if (document) sessionHandle = null;
            }

            Logger.Log(StringTable2.Lookup(-2076934277), new object[] { document ?
                                     StringTable2.Lookup(-2077913791) :
                                     StringTable2.Lookup(-2077884457) });
        }
        else
        {
            document2 = (NativeSessionHandle)newDocument;
            Logger.Log(string.Format(StringTable2.Lookup(-2077913731), new object[] {
                                       axoy,
                                       Thread.CurrentThread.ManagedThreadId,
                                       GetThreadHandle(),
                                       document2.bhbz(),
                                       document2.GetHandle() }));

            if (GetThreadHandle() == IntPtr.Zero ||
                document2.GetHandle() == IntPtr.Zero ||
                axoy == ConnectionKey.cwyx)
                throw new InvalidOperationException(StringTable2.Lookup(-2077913639));

            using (NativeHandle document4 = new NativeHandle(GetThreadHandle()))
            {
                // On failure the field keeps its old value and an exception is thrown, so the
                // assignment at the end of the method is never reached.
                pageCount = NativeMethods5.dxpa(GetThreadHandle(), document2.GetHandle(), axoy);

                if (pageCount) sessionHandle = document2;
            }

            if (!pageCount)
                throw new MessageException(StringTable2.Lookup(-2077913609));

            Logger.LogError(StringTable2.Lookup(-2077913791));
        }
        // This runs for both branches, so after a detach the field is null even when the native
        // detach reported failure.
        sessionHandle = (NativeSessionHandle)newDocument;
    }

    public override bool IsCurrentOwner
    {
        get
        {
            using (NativeHandle document = new NativeHandle(GetThreadHandle()))
                return (IntPtr)NativeMethods5.dxpa() == axoy.cwyy();
        }
    }

    public override int Level
    {
        get
        {
            if (sessionHandle == null)
            {
                Logger.LogWarning(StringTable2.Lookup(-2077914103));
                throw new InvalidOperationException();
            }
            using (NativeHandle document2 = new NativeHandle(threadHandle))
            {
                // The level source is chosen in a fixed priority order: native per-session, then
                // global, then the cached value; when none is supported the getter returns 0.
                if (nativeLevelSupported)
                {
                    int pageCount;
                    NativeMethods5.dxpa(GetThreadHandle(), sessionHandle.GetHandle(), PropertyId.Level, out pageCount);
                    return pageCount;
                }

                if (globalLevelSupported)
                    return NativeMethods5.sfi.dxpf();

                if (cachedLevelSupported)
                    return currentLevel;

                return 0;
            }
        }
        set
        {
            if (sessionHandle == null)
            {
                Logger.LogWarning(StringTable2.Lookup(-2077914103));
                throw new InvalidOperationException();
            }
            int lookAtGrazing = value;
            // A negative level is replaced by 1 unless negative levels were reported as supported.
            if (lookAtGrazing < 0 && !negativeLevelAllowed)
                lookAtGrazing = 1;
            ErrorCode2 matIds = 0;
            using (NativeHandle document = new NativeHandle(GetThreadHandle()))
            {
                if (nativeLevelSupported)
                {
                    // On the native path matIds stays 0, so the cached level is always updated
                    // there; on the other paths it is updated only when the call returns 0.
                    NativeMethods5.sfk.dxph(GetThreadHandle(), sessionHandle.GetHandle(), lookAtGrazing);
                }
                else if (globalLevelSupported)
                {
                    matIds = NativeMethods5.sfi.dxpf(lookAtGrazing);
                }
                else if (cachedLevelSupported)
                {
                    matIds = NativeMethods5.sfj.dxpg(lookAtGrazing);
                }
            }
            if (matIds == 0)
            {
                currentLevel = lookAtGrazing;
                return;
            }
            Logger.Log(
                    StringTable2.Lookup(-2077914069),
                    new object[] { lookAtGrazing, matIds });
        }
    }

    public override void RunBenchmarks()
    {
        // The four support flags come from style name checks and must be set before the base class
        // runs, because Level reads them.
        nativeLevelSupported = IsFontSizeStyle(threadHandle, sessionHandle, StringTable2.Lookup(-2077914048));
        globalLevelSupported = IsFontSizeStyle(threadHandle, sessionHandle, StringTable2.Lookup(-2077914003));
        cachedLevelSupported = IsFontSizeStyle(threadHandle, sessionHandle, StringTable2.Lookup(-2077913975));
        negativeLevelAllowed = IsFontSizeStyle(threadHandle, sessionHandle, StringTable2.Lookup(-2077913930));
        Logger.Log(StringTable2.Lookup(-2077913898), new object[] { nativeLevelSupported || globalLevelSupported || cachedLevelSupported });
        Logger.Log(StringTable2.Lookup(-2077913877), new object[] { negativeLevelAllowed });
        base.RunBenchmarks();
    }

    public override IntPtr ResolveOffset(IntPtr hClonedPage)
    {
        using (NativeHandle document2 = new NativeHandle(GetThreadHandle()))
        {
            return NativeMethods5.dxpa(hClonedPage);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (!axpa())
        {
            if (disposing)
            {
                IntPtr upPhoto = GetThreadHandle();

                // The session is detached only when it is still current on this thread, and after
                // that the cloned key is released.
                if (IsCurrentOwner)
                    using (NativeHandle document = new NativeHandle(upPhoto))
                        NativeMethods5.dxpa(upPhoto, IntPtr.Zero, IntPtr.Zero);
                using (NativeHandle document2 = new NativeHandle(upPhoto))
                    NativeMethods5.dxpa(upPhoto, axoy);
            }
        }
        else
            Logger.Log(StringTable2.Lookup(-2077913337), new object[] { GetType().Name });

        // Runs whether or not disposal happened earlier, so the disposed state is always marked.
        axpb(true);
    }
}

internal sealed class ConstantNode : ContextBase3
{
    readonly double value;

    /// <summary>
    /// The default scale of 1.0 leaves values unchanged.
    /// </summary>
    internal ConstantNode() : this(1.0)
    {
    }

    internal ConstantNode(double amount)
    {
        value = amount;
    }

    internal override ContextBase3 GetParent()
    {
        // A shallow copy is enough here because the only state is one immutable double.
        return (ConstantNode)MemberwiseClone();
    }

    internal override IMatrixTransform GetStyle()
    {
        return new UnitScaler(value);
    }

    internal double GetValue()
    {
        return value;
    }
}

internal sealed class SeedBuffer
    : IByteHolder
{
    readonly ByteSource3 provider;

    readonly byte[] inputBuffer = new byte[56];

    readonly byte[] outputBuffer = new byte[56];

    public SeedBuffer(ByteSource3 parameters)
    {
        this.provider = parameters;
    }

    public byte[] Data()
    {
        // A new private key is written into inputBuffer each time, and the 56-byte public value is
        // returned.
        Curve25519Ops.GeneratePrivateKey(provider.aifn(), inputBuffer);
        var rs2 = new byte[56];
        Curve25519Ops.ScalarMultiply(inputBuffer, 0, rs2, 0);
        return rs2;
    }

    public void Data(byte[] parameters)
    {
        // Peer data must be exactly 56 bytes; anything else, including null, raises code 47.
        if (parameters == null || parameters.Length != 56)
        {
            throw new CodecException2(47);
        }

        Array.Copy(parameters, 0, outputBuffer, 0, 56);
    }

    public IByteReader Reader()
    {
        try
        {
            var shared = new byte[56];
            // A failed checked multiplication raises code 40.
            if (!Curve25519Ops.ScalarMultChecked(inputBuffer, 0, outputBuffer, 0, shared, 0))
            {
                throw new CodecException2(40);
            }
            return provider.eity(shared);
        }
        finally
        {
            // Both buffers are wiped even when the agreement fails, so Reader can be used only
            // once for each key pair.
            Array.Clear(inputBuffer, 0, inputBuffer.Length);
            Array.Clear(outputBuffer, 0, outputBuffer.Length);
        }
    }
}

internal abstract partial class DualFrameMatcher
{
    private readonly float? tolerance;
    private readonly ParagraphBoundsGroup first;
    private readonly ParagraphBoundsGroup second;

    private Paragraph2 leftFrame;
    private Paragraph2 rightFrame;

    protected abstract bool IsCompatible();

    protected DualFrameMatcher(ParagraphBoundsGroup id, ParagraphBoundsGroup level) : this(id, level, null)
    {
    }

    protected DualFrameMatcher(ParagraphBoundsGroup id, ParagraphBoundsGroup level, float? blockSize)
    {
        first = id;
        second = level;
        tolerance = blockSize;
    }

    protected ParagraphBoundsGroup GetFirst()
    {
        return first;
    }

    protected ParagraphBoundsGroup GetSecond()
    {
        return second;
    }

    protected Paragraph2 GetLeftFrame()
    {
        return leftFrame;
    }

    private void SetLeftFrame(Paragraph2 value)
    {
        leftFrame = value;
    }

    protected Paragraph2 GetRightFrame()
    {
        return rightFrame;
    }

    private void SetRightFrame(Paragraph2 value)
    {
        rightFrame = value;
    }

    public bool IsValid()
    {
        // The checks are ordered so that the frames are in place before ValidateFont reads them;
        // the && chain stops at the first failure.
        return Validate() && axgz() && IsCompatible() && ValidateFont();
    }

    private static float ComputeAverage(IReadOnlyList<Paragraph2> frames)
    {
        RangeContext context = new RangeContext();
        context.Frames = frames;
        // This averages the values for indexes 1 to Count - 1. With one frame the range is empty
        // and Average throws InvalidOperationException; with no frames the count is -1 and Range
        // throws ArgumentOutOfRangeException.
        return Enumerable.Range(1, context.Frames.Count - 1)
            .Select(new Func<int, float>(context.axhc))
            .Average();
    }

    private bool Validate()
    {
        // Both groups must be non-null and both must report no content.
        return GetFirst() != null &&
               !GetFirst().HasContent() &&
               GetSecond() != null &&
               !GetSecond().HasContent();
    }

    private bool ValidateFont()
    {
        IFontDescriptor imagedata = GetLeftFrame().FirstLine()?.bpkw();
        IFontDescriptor imagedata2 = GetRightFrame().acug()?.bpkw();
        // A missing font on either side means the frames do not match.
        if (imagedata == null || imagedata2 == null) return false;

        return imagedata.FamilyName() == imagedata2.FamilyName() &&
               imagedata.Style() == imagedata2.Style() &&
               FloatComparer.ztq(imagedata.Size(), imagedata2.Size(), 0.1);
    }

    private sealed partial class RangeContext
    {
        public IReadOnlyList<Paragraph2> Frames;
    }
}
