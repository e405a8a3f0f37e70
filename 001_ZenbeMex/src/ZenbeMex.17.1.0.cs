/// <summary>
/// Holds several independent internal pieces. One handler fills a form field's data from the
/// keywords and text values a parser reports. An elliptic-curve agreement multiplies a bound scalar
/// by a peer point and returns the x-coordinate. A block gathers items from two inputs into paired
/// batches. A converter turns drawing shapes into nested shape-record containers and back,
/// including reading one shape from a binary stream and writing one out, with layout metrics
/// carried through a store keyed by shape id. Smaller helpers provide a shared lock object,
/// optional value formatting, native keyboard-event getters, visitor registration and checkbox
/// glyph descriptions.
/// </summary>
internal sealed class FormFieldVisitor : ControlWordHandler {
    /// <summary>
    /// Created by CreateField. Most ReadProperty branches and every ReadValue case write into it,
    /// so CreateField must run for the current field first, or those calls dereference null.
    /// </summary>
    private FormFieldData formField;
    /// <summary>
    /// Set from the first keyword in ReadProperty by casting its numeric parameter. ApplyProperties
    /// only acts when it is CheckBox or DropDown.
    /// </summary>
    private ControlKind kind;
    /// <summary>
    /// Raw parameter of one property keyword. It stays 0 if that keyword never appears, so a check
    /// box is then explicitly set unchecked. The value 25 makes ApplyProperties skip setting the
    /// checked state or the selected item.
    /// </summary>
    private int result;
    /// <summary>
    /// Default state for a check box (any non-zero value means checked by default) or default item
    /// index for a drop-down. It is 0 when its keyword is absent.
    /// </summary>
    private int defaultResult;
    internal FormFieldVisitor(ParserContext context) : base(context) {
    }
    /// <summary>
    /// Only acts when the current control word is the form-field word itself. It creates fresh
    /// field data and hands it to the field builder, so everything read later lands on the
    /// builder's field.
    /// </summary>
    internal override void CreateField(ByteBuffer3 buffer) {
        if (GetControlWord().GetKind() != NodeKind4.FormField) {
            return;
        }
        formField = new FormFieldData();
        GetFieldBuilder().SetFormField(formField);
    }
    /// <summary>
    /// Runs after the properties have been read, because kind, result and defaultResult are only
    /// buffered in this visitor until then. For example, with a check box, defaultResult 1 and
    /// result 0, the default becomes checked and the current state unchecked. With result 25, only
    /// the default is set. Other kinds leave the data untouched.
    /// </summary>
    internal override void ApplyProperties() {
        if (GetControlWord().GetKind() != NodeKind4.FormField) {
            return;
        }
        switch (kind) {
        case ControlKind.CheckBox:
            formField.SetCheckBoxDefault(defaultResult != 0);
            if (result != 25) {
                formField.SetChecked(result != 0);
            }
            break;
        case ControlKind.DropDown:
            formField.SetDropDownDefault(defaultResult);
            if (result != 25) {
                formField.SetDropDownSelected(result);
            }
            break;
        }
    }
    /// <summary>
    /// Compares the keyword against table entries in a fixed order, and the first match wins. Three
    /// keywords are only stored in this visitor's fields for ApplyProperties. The rest write
    /// straight into formField, and flag-style keywords ignore their parameter. Anything unmatched
    /// goes to HandleUnknownProperty.
    /// </summary>
    internal override void ReadProperty(ByteBuffer3 buffer) {
        string keyword = buffer.GetKeyword();
        if (keyword == StringTable2.Lookup(-2076614223)) {
            kind = (ControlKind)buffer.GetParameter();
        } else if (keyword == StringTable2.Lookup(-2076614193)) {
            // The parameter is cast straight to the text type enum, so values outside its members
            // pass through unchecked.
            formField.SetTextType((ZenbeMex.Fields.TextFormFieldType)buffer.GetParameter());
        } else if (keyword == StringTable2.Lookup(-2076614628)) {
            formField.SetMaxLength(buffer.GetParameter());
        } else if (keyword == StringTable2.Lookup(-2076614146)) {
            formField.SetOwnHelp(true);
        } else if (keyword == StringTable2.Lookup(-2076614163)) {
            formField.SetOwnStatus(true);
        } else if (keyword == StringTable2.Lookup(-2076614237)) {
            formField.SetEnabled(false);
        } else if (keyword == StringTable2.Lookup(-2076614644)) {
            formField.SetCalculateOnExit(true);
        } else if (keyword == StringTable2.Lookup(-2076614612)) {
            result = buffer.GetParameter();
        } else if (keyword == StringTable2.Lookup(-2076614179)) {
            // A parameter of 0 turns auto-size on, and any other value turns it off.
            formField.SetAutoSize(buffer.GetParameter() == 0);
        } else if (keyword == StringTable2.Lookup(-2076614561)) {
            formField.SetCheckBoxSize(buffer.GetParameter());
        } else if (keyword == StringTable2.Lookup(-2076614596)) {
            defaultResult = buffer.GetParameter();
        } else {
            HandleUnknownProperty(buffer);
        }
    }
    /// <summary>
    /// Dispatches on the current control word's kind and stores its text on the field. List entries
    /// are appended, so they keep the order in which they appear in the input. Kinds without a case
    /// are ignored.
    /// </summary>
    internal override void ReadValue(ByteBuffer3 buffer) {
        switch (GetControlWord().GetKind()) {
        case NodeKind4.FormFieldName:
            formField.SetName(buffer.GetText());
            break;
        case NodeKind4.FormFieldDefaultText:
            formField.SetDefaultText(buffer.GetText());
            break;
        case NodeKind4.FormFieldFormat:
            formField.SetTextFormat(buffer.GetText());
            break;
        case NodeKind4.FormFieldHelpText:
            formField.SetHelpText(buffer.GetText());
            break;
        case NodeKind4.FormFieldStatusText:
            formField.SetStatusText(buffer.GetText());
            break;
        case NodeKind4.FormFieldEntryMacro:
            formField.SetEntryMacro(buffer.GetText());
            break;
        case NodeKind4.FormFieldExitMacro:
            formField.SetExitMacro(buffer.GetText());
            break;
        case NodeKind4.FormFieldList:
            formField.GetListEntries().Add(buffer.GetText());
            break;
        }
    }
    /// <summary>
    /// Claims every kind from FormFieldName to FormFieldList inclusive, which relies on those enum
    /// members staying contiguous in that order. A null return means another handler must take the
    /// word.
    /// </summary>
    internal override ControlWordHandler Accept(ControlWord word) {
        NodeKind4 wordKind = word.GetKind();
        if (wordKind >= NodeKind4.FormFieldName && wordKind <= NodeKind4.FormFieldList) {
            return this;
        }
        return null;
    }
}
internal static class SyncHolder {
    /// <summary>
    /// A single lock object created once when the class initialises. Every caller that locks on it
    /// shares the same monitor.
    /// </summary>
    public static readonly object SyncRoot = new object();
}
/// <summary>
/// Computes a shared value from a scalar bound by Bind and a peer point passed to Evaluate. Bind
/// must be called before GetDegree or Evaluate, since both read CurrentField.
/// </summary>
internal class FieldResolver2 : IRecordHandler {
    protected internal ValueKey CurrentField;
    /// <summary>
    /// Unwraps one layer of CipherParameters2 and then requires a ValueKey. Any other type, or
    /// null, throws ArgumentException and keeps the previously bound key.
    /// </summary>
    public virtual void Bind(ICipherParameters parameters) {
        CipherParameters2 wrapped = (object)parameters as CipherParameters2;
        if (wrapped != null) {
            parameters = wrapped.GetParameters();
        }
        ValueKey key = (object)parameters as ValueKey;
        if (key == null) {
            throw new System.ArgumentException(StringTable2.Lookup(-2078008860));
        }
        CurrentField = key;
    }
    /// <summary>
    /// Reports the curve's field size taken from the bound key's domain parameters.
    /// </summary>
    public virtual int GetDegree() {
        return CurrentField.GetParameters().GetCurve().GetFieldSize();
    }
    /// <summary>
    /// The peer must use exactly the bound key's domain, and the cast throws if publicParameters is
    /// not a ScopedIdentity. The peer point and the final product must both be non-infinite, or it
    /// throws. The result is the affine x-coordinate of scalar times point.
    /// </summary>
    public virtual BigNumber Evaluate(ICipherParameters publicParameters) {
        ScopedIdentity publicKey = (ScopedIdentity)(object)publicParameters;
        FieldCurve domain = CurrentField.GetParameters();
        if (!domain.Equals((object)publicKey.GetParameters())) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2078009300));
        }
        BigNumber scalar = CurrentField.Value();
        Expression3 point = FieldOperations.CleanPoint(domain.GetCurve(), publicKey.GetKey());
        if (point.IsInfinity()) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2078009230));
        }
        BigNumber cofactor = domain.GetCofactor();
        // With a cofactor h other than 1, the scalar becomes h⁻¹·d mod n and the point becomes
        // h·Q. For a point of order n, the product is unchanged. For example, with n = 13, h = 4
        // and d = 5: h⁻¹ = 10, the scalar is 50 mod 13 = 11, and 11·4Q = 44Q = 5Q. A component of
        // order dividing h is cleared by the multiplication by h.
        if (!cofactor.Equals(BigNumber.One)) {
            scalar = domain.GetCofactorInverse().Multiply(scalar).Mod(domain.GetOrder());
            point = FieldOperations.ReferenceMultiply(point, cofactor);
        }
        Expression3 shared = point.MultiplyBy(scalar).Normalize();
        if (shared.IsInfinity()) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2078009216));
        }
        return shared.GetAffineX().ToBigNumber();
    }
}
/// <summary>
/// Two collectors feed one shared core that counts toward batchSize. Each batch taken from them
/// becomes a tuple of two lists on the output source. Completing the core flushes a last partial
/// batch and completes the source, and completion of the source, whether by fault or cancellation,
/// completes both collectors.
/// </summary>
internal sealed class PairedBatchBlock<T0, T1> : IChainQueue<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>, IChainReader<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>, IAsyncOperation, IBoxed {
    private readonly int batchSize;
    private readonly BlockCore sharedResources;
    private readonly BufferedCollector<T0> firstTarget;
    private readonly BufferedCollector<T1> secondTarget;
    private readonly BatchBlock<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> source;
    public PairedBatchBlock(int batchSize) : this(batchSize, RenderOptions4.Default) {
    }
    /// <summary>
    /// batchSize must be at least 1, options must be non-null with GetEnabled true, and GetMaxDepth
    /// must be -1. Otherwise an argument exception is thrown before any field is set.
    /// </summary>
    public PairedBatchBlock(int batchSize, RenderOptions4 options) {
        if (batchSize < 1) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077880867), LocalizedStrings2.LocalizedText02());
        }
        if (options == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077880886));
        }
        if (!options.GetEnabled()) {
            throw new System.ArgumentException(LocalizedStrings2.LocalizedText08(), StringTable2.Lookup(-2077880889));
        }
        if (options.GetMaxDepth() != -1) {
            throw new System.ArgumentException(LocalizedStrings2.LocalizedText04(), StringTable2.Lookup(-2077880836));
        }
        this.batchSize = batchSize;
        options = options.Clone();
        // The source is given a callback that completes both collectors, so receiving from the two
        // inputs stops whenever the output side finishes.
        source = new BatchBlock<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>(this, options, new System.Action<IChainReader<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>>(owner => ((PairedBatchBlock<T0, T1>)(object)owner).CompleteTargets()), null, null);
        System.Action createBatch = new System.Action(CreateBatchIfPossible);
        // The core's completion callback adds any leftover items as a final batch before
        // completing the source. Reversing the two calls would complete the source before that
        // final batch is added.
        sharedResources = new BlockCore(batchSize, options, createBatch, new System.Action(() => {
            createBatch();
            source.Complete();
        }), new System.Action<System.Exception>(source.AddException), new System.Action(Complete));
        firstTarget = new BufferedCollector<T0>(sharedResources);
        secondTarget = new BufferedCollector<T1>(sharedResources);
        // Runs only when the source task faults, and routes its aggregate exception into Fail on
        // the default scheduler.
        source.GetCompletion().ContinueWith(new System.Action<System.Threading.Tasks.Task, object>((task, state) => ((IAsyncOperation)(PairedBatchBlock<T0, T1>)state).Fail(task.Exception)), (object)this, System.Threading.CancellationToken.None, TaskHelper.GetContinuationOptions(System.Threading.Tasks.TaskContinuationOptions.None) | System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted, System.Threading.Tasks.TaskScheduler.Default);
        // Cancellation through the options token completes both collectors.
        TaskHelper.WireCancellationToComplete(options.GetCancellation(), source.GetCompletion(), new System.Action<object>(state => ((PairedBatchBlock<T0, T1>)state).CompleteTargets()), (object)this);
        DiagnosticTracer log = DiagnosticTracer.Log;
        if (log.IsEnabled()) {
            log.BlockCreated((IAsyncOperation)this, (TaskSettings)options);
        }
    }
    /// <summary>
    /// Returns the batch size given at construction.
    /// </summary>
    public int BoundedCapacity() {
        return batchSize;
    }
    public IChainVisitor<T0> GetFirstSource() {
        return firstTarget;
    }
    public IChainVisitor<T1> GetSecondSource() {
        return secondTarget;
    }
    public System.IDisposable LinkTo(IChainVisitor<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> target, RetryPolicy linkOptions) {
        return source.LinkTo(target, linkOptions);
    }
    public bool TryReceive(System.Predicate<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> filter, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>> item) {
        return source.TryReceive(filter, out item);
    }
    public bool TryReceiveAll([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out System.Collections.Generic.IList<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> items) {
        return source.TryReceiveAll(out items);
    }
    public int OutputCount() {
        return source.GetOutputCount();
    }
    public System.Threading.Tasks.Task GetTask() {
        return source.GetCompletion();
    }
    /// <summary>
    /// Completes both collectors. Items already buffered are handled by the shared core's
    /// completion path rather than here.
    /// </summary>
    public void Complete() {
        firstTarget.Complete();
        secondTarget.Complete();
    }
    /// <summary>
    /// A null exception throws. Otherwise the exception is recorded on the source, but only while
    /// the core has not begun declining permanently, and both collectors are then completed.
    /// </summary>
    void IAsyncOperation.Fail(System.Exception exception) {
        if (exception == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077880855));
        }
        // The check and the add happen under the core's incoming lock, so they cannot interleave
        // with the core changing its declining state.
        lock (sharedResources.IncomingLock) {
            if (!sharedResources.DecliningPermanently) {
                source.AddException(exception);
            }
        }
        Complete();
    }
    /// <summary>
    /// Consume, reserve and release all pass straight through to the source, which owns the output
    /// queue.
    /// </summary>
    System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>> IChainReader<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>.ConsumeMessage(ContextToken header, IChainVisitor<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> target, out bool messageConsumed) {
        return source.ConsumeMessage(header, target, out messageConsumed);
    }
    bool IChainReader<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>.ReserveMessage(ContextToken header, IChainVisitor<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> target) {
        return source.ReserveMessage(header, target);
    }
    void IChainReader<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>.ReleaseReservation(ContextToken header, IChainVisitor<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> target) {
        source.ReleaseReservation(header, target);
    }
    private void CompleteTargets() {
        firstTarget.Complete();
        secondTarget.Complete();
    }
    private int GetOutputCountForDebugger() {
        return source.GetDebugInfo().GetOutputCount();
    }
    public override string ToString() {
        return TaskHelper.GetNameForDebugger((IAsyncOperation)this, source.GetOptions());
    }
    /// <summary>
    /// Fills the looked-up format string with the block's debugger name, its batch size and the
    /// current output count.
    /// </summary>
    private object GetDebuggerDisplay() {
        return string.Format(StringTable2.Lookup(-2077880953), (object)TaskHelper.GetNameForDebugger((IAsyncOperation)this, source.GetOptions()), (object)BoundedCapacity(), (object)GetOutputCountForDebugger());
    }
    object IBoxed.GetDisplayContent() {
        return GetDebuggerDisplay();
    }
    /// <summary>
    /// Emits a tuple when either collector holds items, so one list can be empty. With a batch size
    /// of 3, two items on the first input and one on the second give lists of 2 and 1. With neither
    /// holding anything, nothing is emitted.
    /// </summary>
    private void CreateBatchIfPossible() {
        if (firstTarget.Count() > 0 || secondTarget.Count() > 0) {
            source.AddMessage(System.Tuple.Create<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>(firstTarget.TakeItems(), secondTarget.TakeItems()));
        }
    }
    /// <summary>
    /// Debugger view that reads the block's private state and the source's debug info without
    /// changing either.
    /// </summary>
    private sealed class BlockView {
        private readonly PairedBatchBlock<T0, T1> block;
        private readonly BatchBlock<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>>.CoreCursor sourceInfo;
        public BlockView(PairedBatchBlock<T0, T1> block) {
            this.block = block;
            sourceInfo = block.source.GetDebugInfo();
        }
        public System.Collections.Generic.IEnumerable<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> GetItems() {
            return sourceInfo.GetOutputQueue();
        }
        public long GetLongCount() {
            return block.sharedResources.BatchesCreated;
        }
        public int GetPendingCount() {
            return block.sharedResources.RemainingItemCount;
        }
        public int GetBlockSize() {
            return block.batchSize;
        }
        public IChainVisitor<T0> GetFirstSourceView() {
            return block.firstTarget;
        }
        public IChainVisitor<T1> GetSecondSourceView() {
            return block.secondTarget;
        }
        public System.Threading.Tasks.Task GetCompletion() {
            return sourceInfo.GetTaskForOutput();
        }
        public RenderOptions4 GetOptions() {
            return (RenderOptions4)(object)sourceInfo.GetOptions();
        }
        /// <summary>
        /// Returns whether the source's output side reports itself completed.
        /// </summary>
        public bool HasPending() {
            return sourceInfo.IsCompleted();
        }
        public int GetId() {
            return TaskHelper.GetBlockId((IAsyncOperation)block);
        }
        public EntryTracker<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> GetDataflowSource() {
            return sourceInfo.GetLinkedTargets();
        }
        public IChainVisitor<System.Tuple<System.Collections.Generic.IList<T0>, System.Collections.Generic.IList<T1>>> GetTarget() {
            return sourceInfo.GetNextReservedFor();
        }
    }
}
/// <summary>
/// Formatting helpers that return a value as an object or as display text.
/// </summary>
internal static class ValueFormatter {
    internal static object Wrap(string value) {
        return value;
    }
    /// <summary>
    /// Null gives an empty string. A non-null format must be a string, or the cast throws. When the
    /// helper accepts the format and the value implements IFormattable, the current culture is
    /// used, so 255 with "X" gives "FF". Otherwise plain ToString is used and the format is
    /// ignored.
    /// </summary>
    internal static string FormatValue(object value, object format) {
        if (value == null) {
            return string.Empty;
        }
        string formatText = (string)format;
        if (StringHelper.IsValid(formatText)) {
            System.IFormattable formattable = value as System.IFormattable;
            if (formattable != null) {
                return formattable.ToString(formatText, (System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
            }
        }
        return value.ToString();
    }
}
/// <summary>
/// Converts between in-memory shapes and shape-record containers in both directions, sharing one
/// document context. It also offers static entry points that read or write a single shape with
/// their own registry and context.
/// </summary>
internal sealed class ShapeConverter5 {
    private readonly DocumentContext4 context;
    private readonly ShapeSerializer2 serializer;
    private readonly ShapeImporter2 importer;
    internal static bool ForceEnumerate;
    internal ShapeConverter5(DocumentContext4 context) {
        this.context = context;
        serializer = new ShapeSerializer2(context);
        importer = new ShapeImporter2(context);
    }
    /// <summary>
    /// Only group containers and shape containers are accepted. Any other record kind throws
    /// InvalidOperationException.
    /// </summary>
    internal ZenbeMex.Drawing.ShapeBase ConvertShape(RecordBase2 record) {
        switch (record.GetHeader().GetKind()) {
        case ClientDataKind.ShapeGroupContainer:
            return ConvertGroupContainer((EscherShapeGroupContainer)(object)record);
        case ClientDataKind.ShapeContainer:
            return ConvertShapeContainer((EscherShapeContainer)(object)record);
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076328133));
        }
    }
    /// <summary>
    /// Picks the group or single-container builder from the shape's IsGroup flag.
    /// </summary>
    internal SolverBase ConvertShapeWithMode(ZenbeMex.Drawing.ShapeBase shape, ShapeMode mode) {
        if (shape.IsGroup) {
            return BuildGroupContainer((ZenbeMex.Drawing.GroupShape)(object)shape, mode);
        }
        return BuildContainer(shape, mode);
    }
    /// <summary>
    /// Child 0 holds the group's own properties. Children from index 1 onward are converted
    /// recursively and appended in record order.
    /// </summary>
    private ZenbeMex.Drawing.GroupShape ConvertGroupContainer(EscherShapeGroupContainer container) {
        ZenbeMex.Drawing.GroupShape group = new ZenbeMex.Drawing.GroupShape(context.Document);
        ReadShapeProperties((EscherShapeContainer)(object)container[0], (ZenbeMex.Drawing.ShapeBase)group);
        for (int i = 1; i < container.GetCount(); i++) {
            ZenbeMex.Drawing.ShapeBase child = ConvertShape(container[i]);
            group.AppendChildInternal((ZenbeMex.Node)child);
        }
        return group;
    }
    /// <summary>
    /// Mirrors the reader: the group's own container goes first, then each child in sibling order.
    /// Children are always written in Child mode, whatever mode the group itself was given.
    /// </summary>
    private EscherShapeGroupContainer BuildGroupContainer(ZenbeMex.Drawing.GroupShape group, ShapeMode mode) {
        EscherShapeGroupContainer container = new EscherShapeGroupContainer();
        EscherShapeContainer groupContainer = BuildContainer((ZenbeMex.Drawing.ShapeBase)group, mode);
        container.GetChildren().Add((RecordBase2)groupContainer);
        for (ZenbeMex.Node child = group.FirstChild; child != null; child = child.NextSibling) {
            RecordBase2 childRecord = ConvertShapeWithMode((ZenbeMex.Drawing.ShapeBase)(object)child, ShapeMode.Child);
            container.GetChildren().Add(childRecord);
        }
        return container;
    }
    /// <summary>
    /// The shape id read from attribute 4124 keys the metrics lookup. When the context has a store
    /// and it holds an entry, the entry is attached under attribute 4156, which BuildContainer
    /// later writes back to the store.
    /// </summary>
    internal ZenbeMex.Drawing.Shape ConvertShapeContainer(EscherShapeContainer container) {
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.Document);
        ReadShapeProperties(container, (ZenbeMex.Drawing.ShapeBase)shape);
        int shapeId = (int)shape.GetAttributes()[4124];
        if (context.Store != null) {
            LayoutMetrics4 metrics = context.Store.GetAt(shapeId);
            if (metrics != null) {
                shape.GetAttributes().SetAttribute(4156, (object)metrics);
            }
        }
        return shape;
    }
    /// <summary>
    /// Child records are applied in container order, but a child anchor is held back until the loop
    /// ends. Its bounds therefore go on after all other properties, whatever its position.
    /// </summary>
    private void ReadShapeProperties(EscherShapeContainer container, ZenbeMex.Drawing.ShapeBase shape) {
        EscherChildAnchor childAnchor = null;
        for (int i = 0; i < container.GetCount(); i++) {
            RecordBase2 record = container[i];
            // A null child produces a warning and is skipped instead of stopping the conversion.
            if (record == null) {
                context.ReportWarning(StringTable2.Lookup(-2076328116));
                continue;
            }
            switch (record.GetHeader().GetKind()) {
            case ClientDataKind.ShapeGroup:
                EscherShapeGroup groupRecord = (EscherShapeGroup)(object)record;
                shape.CoordOrigin = groupRecord.GetOrigin();
                shape.SetCoordSizeInternal(groupRecord.GetSize());
                break;
            case ClientDataKind.Shape:
                EscherShape shapeRecord = (EscherShape)(object)record;
                shape.SetShapeId(shapeRecord.GetShapeId());
                // The group test comes before the OLE flag, so a group shape stays a group.
                if (shape.IsGroup) {
                    shape.SetShapeTypeInternal(ZenbeMex.Drawing.ShapeType.Group);
                } else if (shapeRecord.IsOle()) {
                    shape.SetShapeTypeInternal(ZenbeMex.Drawing.ShapeType.OleObject);
                } else {
                    shape.SetShapeTypeInternal(shapeRecord.GetShapeType());
                }
                shape.FlipOrientation = shapeRecord.GetFlip();
                break;
            case ClientDataKind.ShapeOptions:
            case ClientDataKind.ShapeOptionsEx:
                // Both option record kinds go through the same importer, together with the
                // container's own shape record.
                importer.ImportShape(((EscherShapeOptions)(object)record).GetProperties(), shape, container.GetShape());
                break;
            case ClientDataKind.ChildAnchor:
                childAnchor = (EscherChildAnchor)(object)record;
                break;
            }
        }
        if (childAnchor != null) {
            RotatedBounds.ApplyBounds(shape, childAnchor.GetLeft(), childAnchor.GetTop(), childAnchor.GetWidth(), childAnchor.GetHeight());
        }
    }
    /// <summary>
    /// Builds a group record when needed, then a shape record, then primary and extended options,
    /// then anchor and client records chosen by mode. Metrics attached under attribute 4156 are
    /// stored under the shape id when the context has a store.
    /// </summary>
    internal EscherShapeContainer BuildContainer(ZenbeMex.Drawing.ShapeBase shape, ShapeMode mode) {
        EscherShapeContainer container = new EscherShapeContainer();
        if (shape.IsGroup) {
            EscherShapeGroup groupRecord = new EscherShapeGroup();
            groupRecord.SetOrigin(shape.CoordOrigin);
            groupRecord.SetSize(shape.CoordSize);
            container.GetChildren().Add((RecordBase2)groupRecord);
        }
        EscherShape shapeRecord = new EscherShape();
        shapeRecord.SetShapeId(shape.GetShapeId());
        // OLE objects and controls are written as images, and groups as non-primitive shapes. All
        // other types are written unchanged.
        switch (shape.ShapeType) {
        case ZenbeMex.Drawing.ShapeType.OleObject:
        case ZenbeMex.Drawing.ShapeType.OleControl:
            shapeRecord.SetShapeType(ZenbeMex.Drawing.ShapeType.Image);
            break;
        case ZenbeMex.Drawing.ShapeType.Group:
            shapeRecord.SetShapeType(ZenbeMex.Drawing.ShapeType.NonPrimitive);
            break;
        default:
            shapeRecord.SetShapeType(shape.ShapeType);
            break;
        }
        shapeRecord.SetGroup(shape.IsGroup);
        shapeRecord.SetPatriarch(mode == ShapeMode.Root);
        shapeRecord.SetChild(mode == ShapeMode.Child);
        shapeRecord.SetConnector(shape.IsConnector());
        shapeRecord.SetBackground(shape.IsBackground() && !shape.IsInline);
        shapeRecord.SetHasShapeType(!shape.IsGroup);
        shapeRecord.SetHasAnchor(true);
        shapeRecord.SetFlip(shape.FlipOrientation);
        container.GetChildren().Add((RecordBase2)shapeRecord);
        // Both option records are filled in one serializer call. Each is added only when it ended
        // up with at least one property.
        EscherShapeOptions primaryOptions = new EscherShapeOptions(false);
        EscherShapeOptions extendedOptions = new EscherShapeOptions(true);
        serializer.WriteProperties(shape, primaryOptions.GetProperties(), extendedOptions.GetProperties(), shapeRecord.HasAnchor());
        if (primaryOptions.GetProperties().GetCount() > 0) {
            container.GetChildren().Add((RecordBase2)primaryOptions);
        }
        if (extendedOptions.GetProperties().GetCount() > 0) {
            container.GetChildren().Add((RecordBase2)extendedOptions);
        }
        // Standalone shapes get a client anchor with the unset value and no client data. The other
        // modes get client data with stored value 1, plus a textbox record when the shape has a
        // non-zero textbox id.
        if (mode == ShapeMode.Standalone) {
            EscherClientAnchor clientAnchor = new EscherClientAnchor();
            clientAnchor.SetValue(ShapeIdValue.Unset);
            container.GetChildren().Add((RecordBase2)clientAnchor);
        } else {
            if (!shapeRecord.HasAnchor()) {
                if (shapeRecord.UsesChildAnchor()) {
                    EscherChildAnchor childAnchor = new EscherChildAnchor();
                    RotatedBounds bounds = RotatedBounds.ReadBounds(shape);
                    childAnchor.SetLeft((int)bounds.PosX);
                    childAnchor.SetTop((int)bounds.PosY);
                    childAnchor.SetWidth((int)bounds.SpanX);
                    childAnchor.SetHeight((int)bounds.SpanY);
                    container.GetChildren().Add((RecordBase2)childAnchor);
                } else {
                    EscherClientAnchor clientAnchor = new EscherClientAnchor();
                    container.GetChildren().Add((RecordBase2)clientAnchor);
                }
            }
            ClientDataRecord clientData = new ClientDataRecord();
            clientData.SetStoredValue(1);
            container.GetChildren().Add((RecordBase2)clientData);
            if (shape.GetTextboxId() != 0) {
                EscherClientTextbox textbox = new EscherClientTextbox();
                textbox.SetValue(shape.GetTextboxId());
                container.GetChildren().Add((RecordBase2)textbox);
            }
        }
        LayoutMetrics4 metrics = (LayoutMetrics4)shape.GetAttributes()[4156];
        if (metrics != null && context.Store != null) {
            context.Store.SetAt(shape.GetShapeId(), metrics);
        }
        return container;
    }
    /// <summary>
    /// A zero length returns null before reading anything. The first record must be a shape
    /// container whose type is at most TextBox. A later type produces a warning and null.
    /// </summary>
    internal static ZenbeMex.Drawing.Shape ReadShape(DocumentNode3 node, System.IO.BinaryReader reader, int length, ZenbeMex.IWarningCallback warningCallback) {
        if (length == 0) {
            return null;
        }
        ShapeRecordList records = new ShapeRecordList();
        records.Read(reader, length, warningCallback);
        if (ForceEnumerate) {
            foreach (RecordBase2 record in records) {
            }
        }
        if (records.GetCount() == 0 || records[0].GetHeader().GetKind() != ClientDataKind.ShapeContainer) {
            return null;
        }
        EscherShapeContainer container = (EscherShapeContainer)(object)records[0];
        if (container.GetShape().GetShapeType() > ZenbeMex.Drawing.ShapeType.TextBox) {
            WarningReporter2.WarnUnexpectedContent(warningCallback, ZenbeMex.WarningSource.Doc, StringTable2.Lookup(-2076794628), new object[]{StringTable2.Lookup(-2076328035)});
            return null;
        }
        ItemRegistry2 registry = new ItemRegistry2();
        // Each BSE record without a blob takes an immediately following BlobData record as its
        // blob and is then registered. The registry thus resolves pictures for the conversion
        // below, which uses no metrics store.
        for (int i = 1; i < records.GetCount(); i++) {
            if (records[i] != null && records[i].GetHeader().GetKind() == ClientDataKind.Bse) {
                EscherBse bse = (EscherBse)(object)records[i];
                if (bse.GetBlob() == null && i < records.GetCount() - 1 && (object)records[i + 1] is BlobData) {
                    bse.SetBlob((BlobData)(object)records[i + 1]);
                }
                ((IIndexResolver)registry).ResolveIndex(bse);
            }
        }
        ShapeConverter5 converter = new ShapeConverter5(new DocumentContext4((ZenbeMex.DocumentBase)node.GetDocument(), (IIndexResolver)registry, (IIndexedStore)null, warningCallback));
        ZenbeMex.Drawing.Shape shape = converter.ConvertShapeContainer(container);
        // A shape read this way is always made inline, whatever its properties said.
        shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
        return shape;
    }
    /// <summary>
    /// Image shapes get a fixed placeholder container, and every other shape is fully built in
    /// Standalone mode.
    /// </summary>
    internal static void WriteShape(ZenbeMex.Drawing.ShapeBase shape, RecordWriter6 writer) {
        if (shape.IsImageShape()) {
            WriteImagePlaceholder(shape, writer);
            return;
        }
        WriteShapeContainer(shape, writer);
    }
    private static void WriteShapeContainer(ZenbeMex.Drawing.ShapeBase shape, RecordWriter6 writer) {
        ItemRegistry2 registry = new ItemRegistry2();
        ShapeConverter5 converter = new ShapeConverter5(new DocumentContext4(shape.Document, (IIndexResolver)registry, (IIndexedStore)null, new NullWarningSink(), (ZenbeMex.IWarningCallback)null));
        EscherShapeContainer container = converter.BuildContainer(shape, ShapeMode.Standalone);
        // The stream position is taken before writing so the registry can apply its entries
        // relative to where this container starts.
        int position = (int)writer.GetStream().Position;
        container.Write(writer);
        registry.ApplyToEach(writer, position);
    }
    /// <summary>
    /// Writes a fixed container with an image-typed shape record, one preset value in each option
    /// record, and an unset client anchor. No shape property other than its id is read.
    /// </summary>
    private static void WriteImagePlaceholder(ZenbeMex.Drawing.ShapeBase shape, RecordWriter6 writer) {
        EscherShapeContainer container = new EscherShapeContainer();
        EscherShape shapeRecord = new EscherShape();
        shapeRecord.SetShapeId(shape.GetShapeId());
        shapeRecord.SetShapeType(ZenbeMex.Drawing.ShapeType.Image);
        shapeRecord.SetHasShapeType(true);
        shapeRecord.SetHasAnchor(true);
        container.GetChildren().Add((RecordBase2)shapeRecord);
        EscherShapeOptions primaryOptions = new EscherShapeOptions(false);
        primaryOptions.GetProperties().SetValue(127, 20971840);
        container.GetChildren().Add((RecordBase2)primaryOptions);
        EscherShapeOptions extendedOptions = new EscherShapeOptions(true);
        extendedOptions.GetProperties().SetValue(1343, 65537);
        container.GetChildren().Add((RecordBase2)extendedOptions);
        EscherClientAnchor clientAnchor = new EscherClientAnchor();
        clientAnchor.SetValue(ShapeIdValue.Unset);
        container.GetChildren().Add((RecordBase2)clientAnchor);
        container.Write(writer);
    }
}
/// <summary>
/// Wraps a native libinput keyboard event pointer. Each getter passes the handle straight to the
/// matching native call, and this struct neither creates nor frees the event.
/// </summary>
internal struct KeyEvent {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint handle;
    [System.Runtime.InteropServices.DllImport("libinput", EntryPoint = "libinput_event_keyboard_get_time", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern uint NativeGetTime(nint keyboardEvent);
    [System.Runtime.InteropServices.DllImport("libinput", EntryPoint = "libinput_event_keyboard_get_base_event", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern nint NativeGetBaseEvent(nint keyboardEvent);
    [System.Runtime.InteropServices.DllImport("libinput", EntryPoint = "libinput_event_keyboard_get_seat_key_count", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern uint NativeGetSeatKeyCount(nint keyboardEvent);
    [System.Runtime.InteropServices.DllImport("libinput", EntryPoint = "libinput_event_keyboard_get_key", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern uint NativeGetKey(nint keyboardEvent);
    [System.Runtime.InteropServices.DllImport("libinput", EntryPoint = "libinput_event_keyboard_get_key_state", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    private static extern KeyState NativeGetKeyState(nint keyboardEvent);
    public nint GetBaseEvent() {
        return NativeGetBaseEvent(handle);
    }
    public nint GetHandle() {
        return handle;
    }
    public uint GetTime() {
        return NativeGetTime(handle);
    }
    public uint GetKey() {
        return NativeGetKey(handle);
    }
    public uint GetSeatKeyCount() {
        return NativeGetSeatKeyCount(handle);
    }
    public KeyState GetKeyState() {
        return NativeGetKeyState(handle);
    }
}
/// <summary>
/// Holds a visitor and registers it with the line collection passed to WriteTo. Derived classes may
/// override WriteTo.
/// </summary>
internal abstract class ClipVisitor {
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly INodeVisitor2 visitor;
    protected ClipVisitor(INodeVisitor2 visitor) {
        this.visitor = visitor;
    }
    public virtual void WriteTo(LineCollection lines) {
        lines.Register(visitor);
    }
}
/// <summary>
/// Describes a checkbox glyph as a font name plus a code point.
/// </summary>
internal sealed class CheckboxSymbol {
    private readonly string fontName;
    private readonly int codePoint;
    internal CheckboxSymbol(string fontName, int codePoint) {
        this.fontName = fontName;
        this.codePoint = codePoint;
    }
    /// <summary>
    /// Both instances use the same looked-up font name and differ only in their code point.
    /// </summary>
    internal static readonly CheckboxSymbol Checked = new CheckboxSymbol(StringTable2.Lookup(-2076888933), 9746);
    internal static readonly CheckboxSymbol Unchecked = new CheckboxSymbol(StringTable2.Lookup(-2076888933), 9744);
    /// <summary>
    /// Shallow copy. Both fields are an immutable string and an int, so the copy shares no mutable
    /// state.
    /// </summary>
    internal CheckboxSymbol Copy() {
        return (CheckboxSymbol)MemberwiseClone();
    }
    internal string GetFontName() {
        return fontName;
    }
    internal int GetCodePoint() {
        return codePoint;
    }
}
