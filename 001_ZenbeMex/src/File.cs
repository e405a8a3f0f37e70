/*
 * Gathers items from three inputs into tuple batches, and defines drawing shapes, document nodes,
 * layout adapters and a paragraph-break helper used while building documents. TripleBatchBuffer
 * wires three txw targets to one ThrottleGate whose flush action packs their current lists into a
 * tuple and hands it to a SubjectQueue, which consumers then read. DrawingShape holds a Brush4
 * path plus optional fill, stroke, secondary path and matrix, and its clones rebuild each non-null
 * part. ListParagraphWriter keeps a pending flag and a break mark that decide when InsertBreak
 * actually adds a paragraph, and Enter and Leave save and restore them around work in another
 * paragraph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Vba;

/// <summary>
/// Emits batches as tuples of three lists, one list per input target, through a shared queue that
/// also drives completion and fault handling.
/// </summary>
internal sealed class TripleBatchBuffer<T0, T1, T2> : ObservableBase<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>, IAsyncQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>, IAsyncOperation, IValueProducer {
    /// <summary>
    /// At least 1, because the constructor rejects smaller values; the same value is given to the
    /// gate and reported by GetCount.
    /// </summary>
    private readonly int batchSize;
    private readonly ThrottleGate gate;
    private readonly txw<T0> firstTarget;
    private readonly txw<T1> secondTarget;
    private readonly txw<T2> thirdTarget;
    private readonly SubjectQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> queue;
    public TripleBatchBuffer(int d) : this(d, ExportOptions3.Default) {
    }
    public TripleBatchBuffer(int d, ExportOptions3 e) {
        // Rejects zero and negative sizes before any state is built, so a failed construction
        // leaves nothing registered.
        if (d < 1) {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246176915), tzl.ejci());
        }
        if (e == null) {
            throw new System.ArgumentNullException(StringTable.cgza(1246176904));
        }
        // The options are accepted only when IsFlagEnabled() is true and emtx() is exactly -1; any
        // other emtx() value throws ArgumentException.
        if (!e.IsFlagEnabled() || e.emtx() != -1) {
            throw new System.ArgumentException(tzl.ejco(), StringTable.cgza(1246176901));
        }
        batchSize = d;
        // From here on the buffer uses the result of CopyOptions() rather than the caller's
        // instance.
        e = e.CopyOptions();
        // The completion callback receives the buffer as an untyped owner and casts it back to
        // complete all three targets.
        queue = new SubjectQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>(this, e, owner => ((TripleBatchBuffer<T0, T1, T2>)owner).CompleteTargets(), null, null);
        System.Action flushAction = FlushBatch;
        // The gate receives FlushBatch directly, plus a second action that first flushes whatever
        // is left and then calls queue.ervy(); the order matters so remaining items are queued
        // before ervy runs.
        gate = new ThrottleGate(d, e, flushAction, () => {
            flushAction();
            queue.ervy();
        }, queue.ervu, Complete);
        // All three targets are built over the one gate that holds FlushBatch, so input on any of
        // them leads to the same flush.
        firstTarget = new txw<T0>(gate);
        secondTarget = new txw<T1>(gate);
        thirdTarget = new txw<T2>(gate);
        // OnlyOnFaulted means this runs only when the queue's ervo() task faults, and it routes
        // that task's exception into Fail on the default scheduler with the buffer passed as
        // state.
        queue.ervo().ContinueWith((task, state) => ((IAsyncOperation)state).Fail(task.Exception), (object)this, System.Threading.CancellationToken.None, AsyncHelpers.WithDenyChildAttach(System.Threading.Tasks.TaskContinuationOptions.None) | System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted, System.Threading.Tasks.TaskScheduler.Default);
        // Ties e.emtu() to the completion task, with CompleteTargets as the callback and the
        // buffer as its state.
        AsyncHelpers.RegisterCancellation(e.emtu(), queue.ervo(), state => ((TripleBatchBuffer<T0, T1, T2>)state).CompleteTargets(), (object)this);
        TraceRegistry registry = TraceRegistry.elne;
        // Tracing is recorded only when the registry reports itself enabled.
        if (registry.IsEnabled()) {
            registry.elnf((IAsyncOperation)this, (IFormatSource)e);
        }
    }
    public int GetCount() {
        return batchSize;
    }
    public ISubscription<T0> GetFirstList() {
        return firstTarget;
    }
    public ISubscription<T1> GetSecondList() {
        return secondTarget;
    }
    public ISubscription<T2> GetThirdList() {
        return thirdTarget;
    }
    public System.IDisposable Listen(ISubscription<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> d, ConversionOptions e) {
        return queue.ervk(d, e);
    }
    public bool TryTakeMatching(System.Predicate<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> d, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>> e) {
        return queue.ervp(d, out e);
    }
    public bool TryTakeAll([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out System.Collections.Generic.IList<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> d) {
        return queue.ervq(out d);
    }
    public int GetBufferedCount() {
        return queue.ervr();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public System.Threading.Tasks.Task GetCompletion() {
        return queue.ervo();
    }
    /// <summary>
    /// Calls afqa() on each target in turn; Fail also ends here after recording its exception.
    /// </summary>
    public void Complete() {
        firstTarget.afqa();
        secondTarget.afqa();
        thirdTarget.afqa();
    }
    /// <summary>
    /// A null exception throws before any state changes.
    /// </summary>
    void IAsyncOperation.Fail(System.Exception d) {
        if (d == null) {
            throw new System.ArgumentNullException(StringTable.cgza(1246176882));
        }
        // The check and the hand-off to queue.ervu happen under the gate's lock, so the exception
        // is passed on only while the gate is not disposed.
        lock (gate.SyncRoot) {
            if (!gate.IsDisposed) {
                queue.ervu(d);
            }
        }
        // Runs outside the lock and even when the gate was disposed, so the targets are completed
        // in every non-null case.
        Complete();
    }
    System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>> IAsyncQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>.Take(ISubscriptionContext d, ISubscription<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> e, out bool x) {
        return queue.ervl(d, e, out x);
    }
    bool IAsyncQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>.TryTake(ISubscriptionContext d, ISubscription<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> e) {
        return queue.ervm(d, e);
    }
    void IAsyncQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>.Put(ISubscriptionContext d, ISubscription<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> e) {
        queue.ervn(d, e);
    }
    private void CompleteTargets() {
        firstTarget.afqa();
        secondTarget.afqa();
        thirdTarget.afqa();
    }
    private int GetQueuedCount() {
        // Reads the count through a new erwl() snapshot each time it is called.
        return queue.erwl().erww();
    }
    public override string ToString() {
        return AsyncHelpers.DescribeTarget((IAsyncOperation)this, queue.ervz());
    }
    private object GetDebuggerDisplay() {
        // Combines the target description, the batch size and the queued count into the string
        // table format; IValueProducer.Produce returns this same value.
        return string.Format(StringTable.cgza(1246177020), (object)AsyncHelpers.DescribeTarget((IAsyncOperation)this, queue.ervz()), (object)GetCount(), (object)GetQueuedCount());
    }
    object IValueProducer.Produce() {
        return GetDebuggerDisplay();
    }
    private void FlushBatch() {
        // A flush with all three targets reporting zero from eirp() queues nothing. If only the
        // first target reports 2, a tuple is still queued, built from all three eirq() results.
        if (firstTarget.eirp() > 0 || secondTarget.eirp() > 0 || thirdTarget.eirp() > 0) {
            queue.ervs(System.Tuple.Create<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>(firstTarget.eirq(), secondTarget.eirq(), thirdTarget.eirq()));
        }
    }
    /// <summary>
    /// Exposes the owner's state for inspection: queue data comes from one erwl() snapshot, while
    /// gate values are read live from the owner.
    /// </summary>
    private sealed class BufferSnapshot {
        private readonly TripleBatchBuffer<T0, T1, T2> owner;
        private readonly SubjectQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>>.wbl snapshot;
        public BufferSnapshot(TripleBatchBuffer<T0, T1, T2> d) {
            // Captured once, so Enumerate, IsCompleted and the other snapshot-based members
            // reflect the queue as it was when this object was built.
            snapshot = d.queue.erwl();
            owner = d;
        }
        public System.Collections.Generic.IEnumerable<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> Enumerate() {
            return snapshot.erwx();
        }
        public long GetLongCounter() {
            return owner.gate.Ticks;
        }
        public int GetCapacity() {
            return owner.gate.Remaining;
        }
        public int GetListCount() {
            return owner.batchSize;
        }
        public ISubscription<T0> GetFirstList() {
            return owner.firstTarget;
        }
        public ISubscription<T1> GetSecondList() {
            return owner.secondTarget;
        }
        public ISubscription<T2> GetThirdList() {
            return owner.thirdTarget;
        }
        public System.Threading.Tasks.Task GetCompletionTask() {
            return snapshot.erwy();
        }
        public ExportOptions3 GetOptions() {
            // The result of erwz() is cast through object, so a value that is not an
            // ExportOptions3 throws InvalidCastException here.
            return (ExportOptions3)(object)snapshot.erwz();
        }
        public bool IsCompleted() {
            return snapshot.erxa();
        }
        public int GetOwnerHash() {
            return AsyncHelpers.GetTaskId((IAsyncOperation)owner);
        }
        public IOutputSink<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> GetQueue() {
            return snapshot.erxb();
        }
        public ISubscription<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>, System.Collections.Generic.IList<T2>>> GetReader() {
            return snapshot.erxc();
        }
    }
}

/// <summary>
/// Holds a raw byte payload whose length is given to the base class alongside d.
/// </summary>
internal sealed class ByteSegment2 : hdq {
    private byte[] data;
    /// <summary>
    /// Leaves data null until ReadPayload fills it.
    /// </summary>
    internal ByteSegment2(int d, int e) : base(d, e) {
    }
    internal ByteSegment2(int d, byte[] e) : base(d, e.Length) {
        data = e;
    }
    internal override void ReadPayload(BinaryReader d) {
        // Reads bqhf() bytes; BinaryReader.ReadBytes returns a shorter array if the stream ends
        // first.
        data = d.ReadBytes(bqhf());
    }
    internal override void WritePayload(BinaryWriter d) {
        // Writes the whole array with no length prefix; data must be set first, since
        // BinaryWriter.Write throws ArgumentNullException for a null array.
        d.Write(data);
    }
    internal byte[] GetBytes() {
        return data;
    }
}

/// <summary>
/// Native entry points from libkms, using the cdecl calling convention.
/// </summary>
internal sealed class KmsBufferMapping {
    /// <summary>
    /// Returns an int status, and passes the mapped address back through p1.
    /// </summary>
    [DllImport("libkms", EntryPoint = "kms_bo_map", CallingConvention = CallingConvention.Cdecl)]
    public extern static int kms_bo_map(
        IntPtr p0,
        out IntPtr p1);
    [DllImport("libkms", EntryPoint = "kms_bo_unmap", CallingConvention = CallingConvention.Cdecl)]
    public extern static int kms_bo_unmap(
        IntPtr p0);
}

/// <summary>
/// Shape made of a fixed Brush4 path with optional fill, stroke, secondary path and matrix that can
/// be replaced after construction.
/// </summary>
internal sealed class DrawingShape : LayoutNode2, IPairProvider2, IHandleHolder, ISecondSlot {
    private readonly Brush4 path;
    private StrokeStyle fill;
    private AnchorResult stroke;
    private Brush4 secondaryPath;
    private AffineMatrix transform;
    /// <summary>
    /// Set once by the static constructor; when true, ApplyTransform does nothing.
    /// </summary>
    private readonly static bool isDisabled;
    public DrawingShape()
        : this(new Brush4(), default(StrokeStyle)) {
    }
    public DrawingShape(Brush4 d)
        : this(d, default(StrokeStyle)) {
    }
    public DrawingShape(StrokeStyle d)
        : this(new Brush4(), d) {
    }
    public DrawingShape(Brush4 d, StrokeStyle e) {
        path = d;
        fill = e;
    }

    /// <summary>
    /// Builds a string from the string table and a new VbaExecutableAttribute, folds it into one
    /// int and compares that int against a fixed constant.
    /// </summary>
    static DrawingShape() {
        var attribute = new VbaExecutableAttribute();
        string text = string.Format(StringTable.cgza(1247108350), (object)attribute);
        int hash;
        if (text == null) {
            hash = 70609730;
        }
        else {
            hash = 1398191914;
            int factor = 1;
            // Each character is multiplied by a factor that starts at 1 and grows by 37 per
            // character (1, 37, 1369, 50653, ...), then XORed into the hash; in C#'s default
            // unchecked context, factor wraps on overflow.
            foreach (char c in text) {
                hash ^= c * factor;
                factor *= 37;
            }
        }
        // Any result other than the constant, including the fixed value used for a null string,
        // disables transforms.
        isDisabled = hash != -1798954198;
    }

    public StrokeStyle GetFill() {
        return fill;
    }

    public void SetFill(StrokeStyle d) {
        fill = d;
    }

    public AnchorResult GetStroke() {
        return stroke;
    }

    public void SetStroke(AnchorResult d) {
        stroke = d;
    }

    public Brush4 GetSecond() {
        return secondaryPath;
    }

    public void SecondaryPath(Brush4 d) {
        secondaryPath = d;
    }

    public AffineMatrix GetFirst() {
        return transform;
    }

    public void Transform(AffineMatrix d) {
        transform = d;
    }

    public Brush4 GetPath() {
        return path;
    }

    public override void Accept(NodeVisitor2 d) {
        d.abhy(this);
    }

    /// <summary>
    /// Both point overloads pass the points and the two flags to the matching Brush4.cmcr overload
    /// and leave the fill at its default.
    /// </summary>
    public static DrawingShape FromPoints(PointFCollection d, bool e, bool x) {
        return new DrawingShape(Brush4.cmcr(d, e, x));
    }

    public static DrawingShape FromPoints(PointF[] d, bool e, bool x) {
        return new DrawingShape(Brush4.cmcr(d, e, x));
    }

    /// <summary>
    /// Starts from an empty shape and adds one figure whose flag is set from e and which holds a
    /// single CurveEvent over the coordinates in d.
    /// </summary>
    public static DrawingShape FromPolyline(float[] d, bool e) {
        var obj = new DrawingShape();
        var figure = new PathFigure();

        figure.eqjs(e);

        // The figure is added to the path before its segment; because the collection holds the
        // figure itself, the later Add still lands in the shape.
        obj.GetPath().cmct().Add(figure);

        figure.eqjv().Add(new CurveEvent(d));

        return obj;
    }

    public static DrawingShape FromRectangle(RectangleF d) {
        return new DrawingShape(Brush4.cmcr(d));
    }

    public static DrawingShape FromRectangle(RectangleF d, StrokeStyle e) {
        return new DrawingShape(Brush4.cmcr(d), e);
    }

    public static DrawingShape FromLine(PointF d, PointF e) {
        return new DrawingShape(Brush4.cmcr(d, e));
    }

    public static DrawingShape FromLine(PointF d, PointF e, StrokeStyle x) {
        return new DrawingShape(Brush4.cmcr(d, e), x);
    }

    public static DrawingShape FromPoint(PointF d, StrokeStyle e) {
        // Builds a 2-by-2 rectangle centred on the point; for (10, 5) it spans X 9 to 11 and Y 4
        // to 6.
        var obj = FromRectangle(new RectangleF(d.X - 1, d.Y - 1, 2, 2));

        obj.SetFill(e);

        return obj;
    }

    /// <summary>
    /// Applies the matrix to the path and, when the stroke is a TransformableShape, to that
    /// stroke's ecdp() matrix as well.
    /// </summary>
    public void ApplyTransform(AffineMatrix d) {
        if (isDisabled)
			return;

        // Null and identity matrices leave the shape untouched.
        if (AffineMatrix.IsNullOrIdentity(d))
            return;

        GetPath().cmcr(d);

        var d1 = GetStroke() as TransformableShape;

        // MatrixOrder.Append puts d after the stroke's existing transform, matching the order used
        // for the path.
        if (d1 != null)
            d1.ecdp().Multiply(d, MatrixOrder.Append);
    }

    public DrawingShape CloneShape() {
        return CloneWithPath(GetPath().cmcs());
    }

    /// <summary>
    /// Uses the supplied path as-is and builds the other parts from their own copy methods, so each
    /// non-null part of the clone comes from eiae, bkfa, cmcs or Clone instead of the original
    /// reference.
    /// </summary>
    public DrawingShape CloneWithPath(Brush4 d) {
        var obj = new DrawingShape(d);

        if (fill != null)
            obj.fill = fill.eiae();

        if (stroke != null)
            obj.stroke = stroke.bkfa();

        if (secondaryPath != null)
            obj.secondaryPath = secondaryPath.cmcs();

        if (transform != null)
            obj.transform = transform.Clone();

        return obj;
    }

    /// <summary>
    /// The dictionary argument is not used; the result is the same as CloneShape.
    /// </summary>
    public override LayoutNode2 Clone(Dictionary<object, object> d) {
        return CloneShape();
    }

    /// <summary>
    /// The fill side counts as empty when there is no fill, when adyg holds for fill.eiai(), or
    /// when eiam() is null or reports cezx(); only then is the stroke checked.
    /// </summary>
    public bool IsEmpty() {
        var d = fill == null || MathUtil.adyg(fill.eiai());

        if (!d)
            d = fill.eiam() == null || fill.eiam().cezx();

        // For a non-null fill with adyg false and a non-empty eiam(), the result is false without
        // looking at the stroke.
        if (d)
            d = stroke == null || stroke.cezx();

        return d;
    }
}

/// <summary>
/// Layout element holding two ColorSource bounds, compared, hashed and deep-cloned as a pair.
/// </summary>
internal sealed class LinkedPair : LayoutElement {
    private ColorSource lowerBound;
    private ColorSource upperBound;
    public LinkedPair() {
    }
    [System.Runtime.CompilerServices.SpecialName] internal override NodeKind6 GetNodeKind() {
        return NodeKind6.cjgs;
    }

    public override bool Equals(object d) {
        if (!base.Equals(d))
            return false;

        // The cast assumes base.Equals returned true only for a LinkedPair; any other type
        // reaching it would throw InvalidCastException.
        var d1 = (LinkedPair)d;

        return object.Equals(d1.LowerBound(), LowerBound())
               && object.Equals(d1.UpperBound(), UpperBound());
    }

    /// <summary>
    /// Null bounds add nothing to the hash, so pairs that Equals treats as equal produce the same
    /// hash as long as ColorSource hashing agrees with its Equals.
    /// </summary>
    public override int GetHashCode() {
        var e = base.GetHashCode();

        if (LowerBound() != null)
            e ^= LowerBound().GetHashCode();

        if (UpperBound() != null)
            e ^= UpperBound().GetHashCode();

        return e;
    }

    /// <summary>
    /// After the shallow copy, each non-null bound is replaced with its aemr() result, so the clone
    /// does not hold the original bound references.
    /// </summary>
    internal override LayoutElement CloneDeep() {
        var @object = (LinkedPair)MemberwiseClone();

        if (lowerBound != null)
            @object.lowerBound = lowerBound.aemr();

        if (upperBound != null)
            @object.upperBound = upperBound.aemr();

        return @object;
    }

    internal ColorSource LowerBound() {
        return lowerBound;
    }

    internal void LowerBound(ColorSource d) {
        lowerBound = d;
    }

    internal ColorSource UpperBound() {
        return upperBound;
    }

    internal void UpperBound(ColorSource d) {
        upperBound = d;
    }
}

internal static class FeatureFlags {
    /// <summary>
    /// Always returns false.
    /// </summary>
    internal static bool IsDisabled() {
        return false;
    }
}

/// <summary>
/// System-type node that carries a StructuredDocumentTag and keeps head and tail entries that are
/// reachable only through IBoundedLayout.
/// </summary>
internal sealed class StructuredTagNode : Node, IBoundedLayout, IViewport {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private StructuredDocumentTag tag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CloneableEntry head;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CloneableEntry tail;

    internal StructuredTagNode(DocumentBase d, StructuredDocumentTag e) : base(d) {
        tag = e;
    }

    /// <summary>
    /// Calls fhfs with the node's current Document before returning the tag, so every read goes
    /// through that step.
    /// </summary>
    [ZenbeMex.XAttr.xyy]
    internal StructuredDocumentTag Tag() {
        if (tag != null)
            tag.fhfs(Document);

        return tag;
    }

    internal void Tag(StructuredDocumentTag d) {
        tag = d;
    }

    /// <summary>
    /// Requires a non-null tag, because Tag() is dereferenced here without a check.
    /// </summary>
    internal override Node Clone(bool d, INodeObserver e) {
        var contentPlaceholder = (StructuredTagNode)base.Clone(d, e);

        contentPlaceholder.Tag((StructuredDocumentTag)Tag().Clone(d, e));
        // The cloned tag is given the original tag's Id through fhat.
        contentPlaceholder.Tag().fhat(Tag().Id);

        return contentPlaceholder;
    }

    public override NodeType NodeType {
        get { return NodeType.System; }
    }

    /// <summary>
    /// Returns true without calling anything on the visitor.
    /// </summary>
    public override bool Accept(DocumentVisitor d) {
        return true;
    }

    /// <summary>
    /// All IViewport members throw NotSupportedException with the same message.
    /// </summary>
    TrackedRevision IViewport.GetBounds() {
        throw new System.NotSupportedException(StringTable.cgza(1246935812));
    }

    void IViewport.SetBounds(TrackedRevision d) {
        throw new System.NotSupportedException(StringTable.cgza(1246935812));
    }

    TrackedRevision IViewport.GetClip() {
        throw new System.NotSupportedException(StringTable.cgza(1246935812));
    }

    void IViewport.SetClip(TrackedRevision d) {
        throw new System.NotSupportedException(StringTable.cgza(1246935812));
    }

    void IViewport.Invalidate() {
        throw new System.NotSupportedException(StringTable.cgza(1246935812));
    }

    CloneableEntry IBoundedLayout.Head() {
        return head;
    }

    void IBoundedLayout.Head(CloneableEntry d) {
        head = d;
    }

    CloneableEntry IBoundedLayout.Tail() {
        return tail;
    }

    void IBoundedLayout.Tail(CloneableEntry d) {
        tail = d;
    }
}

/// <summary>
/// Chooses frame and record construction for a shape depending on whether it needs the special
/// layout path.
/// </summary>
internal sealed class ShapeLayoutAdapter : ShapeLayoutBase {
    internal ShapeLayoutAdapter(ZenbeMex.Drawing.ShapeBase d) : base(d) {
    }
    /// <summary>
    /// The special path uses fewu() as the frame source only when it is non-null; otherwise the
    /// shape itself is used.
    /// </summary>
    internal override taf GetCurrentFrame() {
        if (UsesSpecialLayout() && GetShape().fewu() != null)
            return new taf(GetShape().fewu());
        return new taf(GetShape());
    }

    internal override GroupShape4 CreateRecord(taf d) {
        GroupShape4 result;

        // Special layout has three outcomes: fewu() present goes to peb.dibq, a dclt state goes to
        // LayoutShape, and anything else gets an empty GroupShape4(null).
        if (UsesSpecialLayout()) {
            if (GetShape().fewu() != null)
                result = peb.dibq(d);
            else if (GetShape().fexa().agyi() == CellState2.dclt)
                result = ShapeLayoutCalculator.LayoutShape(d);
            else
                result = new GroupShape4(null);
        }
        else {
            result = ShapeLayoutCalculator.LayoutShape(d);
        }

        return result;
    }

    private bool UsesSpecialLayout() {
        // The cast to lan runs only after agyi() returns dclp, because && stops at the first false
        // test; the string comparison is by value.
        var e = (GetShape().fexa().agyi() == CellState2.dclp
                 && ((lan)GetShape().fexa()).cmmy().dlmr() == StringTable.cgza(1247153567));

        // The computed flag is passed to abx.abgr together with the shape, and that call's result
        // decides the path.
        return abx.abgr(GetShape(), e);
    }
}

/// <summary>
/// Tracks whether a paragraph break is owed and inserts it only when needed, cleaning vertical tabs
/// and line feeds in the current paragraph first.
/// </summary>
internal sealed class ListParagraphWriter {
    /// <summary>
    /// Set when a break must be inserted; only InsertBreak acts on it.
    /// </summary>
    private bool pending;
    private readonly DocumentBuilder builder;
    private readonly nwq state;
    /// <summary>
    /// Set by MarkBreak; it makes the next ReviewPending set pending even at the end of a
    /// paragraph.
    /// </summary>
    private bool breakMarked;
    /// <summary>
    /// One save slot only, so Enter and Leave must be paired; a second Enter before Leave
    /// overwrites the saved state.
    /// </summary>
    private Paragraph savedParagraph;
    private bool savedPending;
    private bool savedBreakMarked;
    private int savedState;

    internal ListParagraphWriter(DocumentBuilder d, nwq e) {
        builder = d;
        state = e;
    }

    internal void FlushInline() {
        SetPending(false);
        breakMarked = false;
    }

    /// <summary>
    /// Nothing happens unless a break is pending.
    /// </summary>
    internal void InsertBreak() {
        if (!IsPending())
            return;
        // Trailing vertical tabs are removed and line feeds turned into \v before the new
        // paragraph is inserted, because the inserted paragraph becomes current afterwards.
        ResetTrailingBreak();
        ReplaceLineFeeds();
        Paragraph paragraph = builder.InsertParagraph();
        paragraph.fhlv().bedj();
        paragraph.fhlu().bedj();
        // The new paragraph starts with the state flag cleared and both markers reset, so one
        // pending break produces exactly one paragraph.
        state.dafr(false);
        SetPending(false);
        breakMarked = false;
    }

    internal void ReviewPending(bool d) {
        // With d false, any run makes the paragraph count as not ended, so pending is set.
        if (breakMarked || !IsAtParagraphEnd(d))
			SetPending(true);
    }

    /// <summary>
    /// With d true a break is inserted now; with d false it is only marked for the next review.
    /// </summary>
    internal void ApplyBreak(bool d) {
        ReviewPending(d);

        if (d) {
            // In a list item a break is always forced, even when ReviewPending left pending false.
            if (builder.CurrentParagraph.IsListItem)
                SetPending(true);
            InsertBreak();
        }
        else {
            MarkBreak();
        }
    }

    internal void MarkBreak() {
        breakMarked = true;
    }

    internal void NormalizeParagraph() {
        ResetTrailingBreak();
        ReplaceLineFeeds();
    }

    /// <summary>
    /// Save current state and move to the given paragraph.
    /// </summary>
    internal void Enter(Paragraph d) {
        // The paragraph is saved before moving the builder, and the flags are saved before
        // FlushInline clears them.
        savedParagraph = builder.CurrentParagraph;
        builder.MoveTo(d);

        savedPending = IsPending();
        savedBreakMarked = breakMarked;
        savedState = state.dafr();

        FlushInline();
    }

    /// <summary>
    /// Restore state and curent paragraph obtained from last call to Enter
    /// </summary>
    internal void Leave() {
        // Restores the paragraph first, then clears the slot, so a later Leave without Enter would
        // move to null.
        builder.MoveTo(savedParagraph);
        savedParagraph = null;
        
        SetPending(savedPending);
        breakMarked = savedBreakMarked;
        state.dafr(savedState);
    }

    /// <summary>
    /// Tests if caret is at the end of the current paragraph
    /// </summary>
    /// <returns>True if caret is at the end</returns>
    private bool IsAtParagraphEnd(bool d) {
        // A null paragraph counts as not at the end.
        Paragraph paragraph = builder.CurrentParagraph;

        if (paragraph == null)
            return false;

        Node node;
        // Walks backward from the last child; bookmark nodes are skipped. For a paragraph holding
        // Run "abc" then a BookmarkEnd, the bookmark is skipped and the run returns false.
        for (node = paragraph.LastChild; node != null; node = node.PreviousSibling) {
            NodeType nodeType = node.NodeType;
            switch (nodeType) {
                case NodeType.BookmarkStart:
                case NodeType.BookmarkEnd:
                    continue;
                default:
                    // A run is allowed only when d is true and its text is break-only; after such
                    // a run the loop keeps walking toward earlier siblings.
                    if (nodeType == (NodeType.Run)) {
                        if (!(d && IsBreakOnly((Run)node)))
                            return false;
                    }
                    else {
                        return false;
                    }
                    break;
                }
        }

        // Reached when every node was skipped or allowed, which includes an empty paragraph.
        return true;
    }

    private void ResetTrailingBreak() {
        // Formatting changes only when two trailing vertical tabs are removed in a row. "a\v\v"
        // becomes "a" and triggers the change, while "a\v" becomes "a" without it.
        if (!RemoveTrailingVerticalTab())
			return;

        if(!RemoveTrailingVerticalTab())
            return;

        Paragraph currentParagraph = builder.CurrentParagraph;
        // Attributes are read from the Original revisions view: 1220 is set to 240 unless it
        // already holds 240, and 1230 is cleared if it is true.
        if ((int)currentParagraph.fhlk(1220, RevisionsView.Original) != 240)
            currentParagraph.fhlu().cghw(240);
        if ((bool)currentParagraph.fhlk(1230, RevisionsView.Original))
            currentParagraph.fhlu().cgif(false);
    }

    /// <summary>
    /// If the vertical tab is found at the end of the last run, it is removed from the run and method returns 'true'
    /// </summary>
    private bool RemoveTrailingVerticalTab() {
        Paragraph paragraph = builder.CurrentParagraph;
        if (paragraph == null)
            return false;
        Run run = null;
        // Uses the last Run among the children, skipping any non-run nodes after it. Runs "x\v"
        // then "\v" lose the whole second run on the first call and become "x" on the second.
        for (Node node = paragraph.LastChild; node != null; node = node.PreviousSibling) {
            if (node.NodeType == NodeType.Run) {
                run = (Run)node;
                break;
            }
        }

        if (run == null)
			return false;

        // Runs whose dhcd() value is anything other than FontHidden.None are left unchanged.
        if (run.fgfg().dhcd() != FontHidden.None)
			return false;

        int length = run.Text.Length;
        if (length == 0 || run.Text[length - 1] != '\u000B')
			return false;

        // A run holding only the tab is removed entirely instead of being left empty.
        if (length == 1)
            run.Remove();
        else
            run.Text = run.Text.Substring(0, length - 1);
        return true;
    }

    /// <summary>
    /// Replaces '\n' char with '\v' char in the runs of the current paragraph.
    /// </summary>
    private void ReplaceLineFeeds() {
        Paragraph paragraph = builder.CurrentParagraph;
        if (paragraph == null)
            return;

        // Every run in the paragraph is rewritten, not only the last one.
        for (Node node = paragraph.LastChild; node != null; node = node.PreviousSibling) {
            if (node.NodeType == NodeType.Run) {
                var run = (Run)node;
                if (run.Text.IndexOf('\n') >= 0)
                    run.Text = run.Text.Replace('\n', '\v');
            }
        }
    }

    /// <summary>
    /// Tests if the run text contains only break characters
    /// </summary>
    private static bool IsBreakOnly(Run d) {
        // Only '\f' and '\x000E' count as break characters; an empty run text also returns true
        // because the loop never runs.
        var text = d.Text;

        for (int i = 0; i < text.Length; ++i) {
            switch (text[i]) {
                case '\f':
                case '\x000E':
                    continue;
                default:
                    return false;
            }
        }

        return true;
    }

    internal bool IsPending() {
        return pending;
    }

    private void SetPending(bool d) {
        pending = d;
    }
}

/// <summary>
/// Index pair ordered only by its secondary value.
/// </summary>
internal sealed class SortableIndexPair : IComparable<SortableIndexPair> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int primary;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int secondary;
    internal SortableIndexPair(int d, int e) {
        primary = d;
        secondary = e;
    }

    /// <summary>
    /// primary is ignored, so pairs with the same secondary compare as equal; a null argument
    /// throws NullReferenceException here.
    /// </summary>
    public int CompareTo(SortableIndexPair d) {
        return GetSecondary().CompareTo(d.GetSecondary());
    }

    /// <summary>
    /// Unlike CompareTo, null sorts first by returning 1, while a non-null object of another type
    /// throws InvalidCastException.
    /// </summary>
    public int CompareToObject(object d) {
        if (d == null)
            return 1;

        var @object = (SortableIndexPair)d;
        return GetSecondary().CompareTo(@object.GetSecondary());
    }

    internal int GetPrimary() {
        return primary;
    }

    internal int GetSecondary() {
        return secondary;
    }
}
