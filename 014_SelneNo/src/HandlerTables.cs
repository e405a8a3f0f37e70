/// <summary>
/// Builds string-keyed tables of IStartHandler delegates, one method per operator object. Each
/// method takes that object and returns a new Dictionary whose keys come from StringTable.GetString
/// and whose values are bound to the object's instance methods. Nothing is cached, so every call
/// fetches each key again and creates new delegates. Lookups use the default string comparer, which
/// makes them ordinal and case-sensitive. The collection initializers call Add, so the strings
/// within one table must differ or the build throws.
/// </summary>
internal static class HandlerTables {
    /// <summary>
    /// The 13 delegates all share the one ArithmeticOperatorSet passed in, so calls through any of
    /// them act on the same object. They cover six comparisons from AddGreaterThan to AddNotEqual,
    /// the bitwise AddBitAnd, AddBitOr, AddBitXor, AddBitNot and AddBitShift, plus PushTrue and
    /// PushFalse.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildEmfRecordHandlers(ArithmeticOperatorSet source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522691388), new IStartHandler(source.AddGreaterThan) }, { StringTable.GetString(1522691367), new IStartHandler(source.AddGreaterOrEqual) }, { StringTable.GetString(1522691374), new IStartHandler(source.AddLessThan) }, { StringTable.GetString(1522691345), new IStartHandler(source.AddLessOrEqual) }, { StringTable.GetString(1523040290), new IStartHandler(source.AddEqual) }, { StringTable.GetString(1522691352), new IStartHandler(source.AddNotEqual) }, { StringTable.GetString(1523040671), new IStartHandler(source.AddBitAnd) }, { StringTable.GetString(1523040315), new IStartHandler(source.AddBitOr) }, { StringTable.GetString(1522691331), new IStartHandler(source.AddBitXor) }, { StringTable.GetString(1523040651), new IStartHandler(source.AddBitNot) }, { StringTable.GetString(1522945741), new IStartHandler(source.PushTrue) }, { StringTable.GetString(1522691573), new IStartHandler(source.PushFalse) }, { StringTable.GetString(1522691577), new IStartHandler(source.AddBitShift) }};
    }
    /// <summary>
    /// Maps 14 keys onto one StackOperations3. Value slot A has push, store and reset entries,
    /// while slot B has only push and store. PushIsSelected, PushIsPending and PushIsComplete sit
    /// beside the setters SetStateReady, SetStatePending and SetStateIdle, along with PushText,
    /// ClearSelected and SetSelected.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildPathRecordHandlers(StackOperations3 source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522945549), new IStartHandler(source.PushText) }, { StringTable.GetString(1522691566), new IStartHandler(source.ClearSelected) }, { StringTable.GetString(1522691538), new IStartHandler(source.SetSelected) }, { StringTable.GetString(1522691524), new IStartHandler(source.PushValueA) }, { StringTable.GetString(1522691534), new IStartHandler(source.StoreValueA) }, { StringTable.GetString(1522691507), new IStartHandler(source.ResetValueA) }, { StringTable.GetString(1522691493), new IStartHandler(source.PushValueB) }, { StringTable.GetString(1522691503), new IStartHandler(source.StoreValueB) }, { StringTable.GetString(1522691473), new IStartHandler(source.PushIsSelected) }, { StringTable.GetString(1522691460), new IStartHandler(source.PushIsPending) }, { StringTable.GetString(1522691467), new IStartHandler(source.PushIsComplete) }, { StringTable.GetString(1522691198), new IStartHandler(source.SetStateReady) }, { StringTable.GetString(1522944401), new IStartHandler(source.SetStatePending) }, { StringTable.GetString(1522691176), new IStartHandler(source.SetStateIdle) }};
    }
    /// <summary>
    /// Maps 14 keys onto one StackOperations4, with SaveGraphicsState and RestoreGraphicsState as
    /// separate entries. The table pairs nothing, so keeping saves and restores balanced is left to
    /// whatever runs the handlers. Three keys go to ReservedOperatorOne, ReservedOperatorTwo and
    /// ReservedOperatorThree, so those keys resolve to a handler instead of being absent.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildImageRecordHandlers(StackOperations4 source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522691161), new IStartHandler(source.DispatchOperand) }, { StringTable.GetString(1522691138), new IStartHandler(source.ProcessStreamOperand) }, { StringTable.GetString(1522907404), new IStartHandler(source.HandleOperatorA) }, { StringTable.GetString(1523040724), new IStartHandler(source.HandleOperatorB) }, { StringTable.GetString(1522878537), new IStartHandler(source.HandleOperatorC) }, { StringTable.GetString(1522927377), new IStartHandler(source.HandleOperatorD) }, { StringTable.GetString(1522664165), new IStartHandler(source.HandleOperatorE) }, { StringTable.GetString(1522691126), new IStartHandler(source.SaveGraphicsState) }, { StringTable.GetString(1522691131), new IStartHandler(source.RestoreGraphicsState) }, { StringTable.GetString(1522691116), new IStartHandler(source.HandleOperatorF) }, { StringTable.GetString(1522691090), new IStartHandler(source.ReservedOperatorOne) }, { StringTable.GetString(1522691081), new IStartHandler(source.ReservedOperatorTwo) }, { StringTable.GetString(1522695896), new IStartHandler(source.ApplyStrokeState) }, { StringTable.GetString(1522940283), new IStartHandler(source.ReservedOperatorThree) }};
    }
    /// <summary>
    /// Maps 22 keys onto one ObjectStackInterpreter, including the scope entries PushScope,
    /// PopScope, PeekScope, PushScopeCount and ClearScopes. The ids used here for PushLength,
    /// GetEntry, PutEntry, CopyEntries and ForEachEntry also appear in BuildExtentRecordHandlers
    /// and BuildClusterRecordHandlers. The same key therefore reaches a different object's handler
    /// depending on which table a caller looks it up in.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildColorRecordHandlers(ObjectStackInterpreter source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522691321), new IStartHandler(source.PushScope) }, { StringTable.GetString(1522691296), new IStartHandler(source.PushDictionaryFromStack) }, { StringTable.GetString(1522691307), new IStartHandler(source.ReplaceWithEmptyDictionary) }, { StringTable.GetString(1522895048), new IStartHandler(source.PushLength) }, { StringTable.GetString(1522691292), new IStartHandler(source.ReplaceWithMaxValue) }, { StringTable.GetString(1522691276), new IStartHandler(source.ReplaceWithCapacity) }, { StringTable.GetString(1522940271), new IStartHandler(source.PopScope) }, { StringTable.GetString(1522878715), new IStartHandler(source.StoreValue) }, { StringTable.GetString(1522691248), new IStartHandler(source.RemoveValue) }, { StringTable.GetString(1522691236), new IStartHandler(source.LoadValue) }, { StringTable.GetString(1522691241), new IStartHandler(source.AssignValue) }, { StringTable.GetString(1523040359), new IStartHandler(source.GetEntry) }, { StringTable.GetString(1523040381), new IStartHandler(source.PutEntry) }, { StringTable.GetString(1522691229), new IStartHandler(source.ContainsValue) }, { StringTable.GetString(1522691201), new IStartHandler(source.TryLoadValue) }, { StringTable.GetString(1522692642), new IStartHandler(source.CopyEntries) }, { StringTable.GetString(1522799207), new IStartHandler(source.ForEachEntry) }, { StringTable.GetString(1522691957), new IStartHandler(source.PeekScope) }, { StringTable.GetString(1522691943), new IStartHandler(source.PushEmptyDictionary) }, { StringTable.GetString(1522691926), new IStartHandler(source.ReplaceWithCurrentValue) }, { StringTable.GetString(1522691907), new IStartHandler(source.PushScopeCount) }, { StringTable.GetString(1522691902), new IStartHandler(source.ClearScopes) }};
    }
    /// <summary>
    /// The largest table, mapping 46 keys onto one OperatorDispatcher. Many entries come as
    /// store/load pairs: StoreFlags/LoadFlags, StoreSetting/LoadSetting, StoreFloat/LoadFloat,
    /// StoreValue/LoadValue, StoreMode/LoadMode, and StoreSlot/LoadSlot together with ClearSlot.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildPenRecordHandlers(OperatorDispatcher source) {
        // The color entries run from ApplyColorRgb to PushCmykFromColor and include
        // PushRgbFromColor, ReadRgbFromStack, PushHsvFromColor and ReadColorFromStack. NoOp here
        // uses a different id from the NoOp key in BuildBrushRecordHandlers. PushNewObject
        // likewise uses a different id from the one in BuildObjectTableHandlers.
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522691886), new IStartHandler(source.OpenScope) }, { StringTable.GetString(1522691859), new IStartHandler(source.OpenNestedScope) }, { StringTable.GetString(1522695720), new IStartHandler(source.CloseScope) }, { StringTable.GetString(1522691841), new IStartHandler(source.CheckIsType) }, { StringTable.GetString(1522695708), new IStartHandler(source.RestoreState) }, { StringTable.GetString(1522692084), new IStartHandler(source.RestoreAll) }, { StringTable.GetString(1522692070), new IStartHandler(source.BeginGroup) }, { StringTable.GetString(1522692055), new IStartHandler(source.EndGroup) }, { StringTable.GetString(1522692033), new IStartHandler(source.StoreFlags) }, { StringTable.GetString(1522692016), new IStartHandler(source.LoadFlags) }, { StringTable.GetString(1522692015), new IStartHandler(source.StoreSetting) }, { StringTable.GetString(1522691993), new IStartHandler(source.LoadSetting) }, { StringTable.GetString(1522691703), new IStartHandler(source.StoreFloat) }, { StringTable.GetString(1522691683), new IStartHandler(source.StoreValue) }, { StringTable.GetString(1522691673), new IStartHandler(source.PushCurrentName) }, { StringTable.GetString(1522691635), new IStartHandler(source.LoadFloat) }, { StringTable.GetString(1522691627), new IStartHandler(source.LoadValue) }, { StringTable.GetString(1522691609), new IStartHandler(source.StoreMode) }, { StringTable.GetString(1522691595), new IStartHandler(source.LoadMode) }, { StringTable.GetString(1522691815), new IStartHandler(source.PushNameArray) }, { StringTable.GetString(1522691807), new IStartHandler(source.PushNameCount) }, { StringTable.GetString(1522691785), new IStartHandler(source.PushWidth) }, { StringTable.GetString(1522691751), new IStartHandler(source.PushHeight) }, { StringTable.GetString(1522691740), new IStartHandler(source.PushAllValues) }, { StringTable.GetString(1522690417), new IStartHandler(source.PushDefaultValues) }, { StringTable.GetString(1522690408), new IStartHandler(source.PushOrigin) }, { StringTable.GetString(1522690383), new IStartHandler(source.PushCorner) }, { StringTable.GetString(1522690336), new IStartHandler(source.PushExtent) }, { StringTable.GetString(1522690305), new IStartHandler(source.StoreSlot) }, { StringTable.GetString(1522690551), new IStartHandler(source.LoadSlot) }, { StringTable.GetString(1522690529), new IStartHandler(source.ClearSlot) }, { StringTable.GetString(1522690514), new IStartHandler(source.PushState) }, { StringTable.GetString(1522690507), new IStartHandler(source.DispatchCurrentName) }, { StringTable.GetString(1522690488), new IStartHandler(source.ApplyColorRgb) }, { StringTable.GetString(1522948102), new IStartHandler(source.DispatchColorOperator) }, { StringTable.GetString(1522690474), new IStartHandler(source.PushColorComponents) }, { StringTable.GetString(1522690432), new IStartHandler(source.StoreColorFromStack) }, { StringTable.GetString(1522690166), new IStartHandler(source.PushRgbFromColor) }, { StringTable.GetString(1522690144), new IStartHandler(source.ReadRgbFromStack) }, { StringTable.GetString(1522690130), new IStartHandler(source.PushHsvFromColor) }, { StringTable.GetString(1522690120), new IStartHandler(source.ReadColorFromStack) }, { StringTable.GetString(1522690085), new IStartHandler(source.PushCmykFromColor) }, { StringTable.GetString(1522690066), new IStartHandler(source.NoOp) }, { StringTable.GetString(1522690050), new IStartHandler(source.PushZeroArray) }, { StringTable.GetString(1522690302), new IStartHandler(source.DiscardTop) }, { StringTable.GetString(1522690280), new IStartHandler(source.PushNewObject) }};
    }
    /// <summary>
    /// Maps 40 keys onto one RecordPathPainter. The fill rule shows up in three forms:
    /// SetWindingFillMode and SetAlternateFillMode as setters, FillPathWinding and
    /// FillPathAlternate as fills, and ClipToPath beside ClipToPathAlternate, each a separate key.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildBrushRecordHandlers(RecordPathPainter source) {
        // Seven entries go to RunBizOperation, RunMdhOperation, RunXyOperation, RunMsnOperation,
        // RunHiwOperation, RunFxaOperation and RunIlnOperation. Point entries are split between
        // the current point (SetCurrentPoint, AddPointToCurrent) and a start point (SetStartPoint,
        // AddPointToStart).
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522690246), new IStartHandler(source.PushPointCoordinates) }, { StringTable.GetString(1522692415), new IStartHandler(source.SetCurrentPoint) }, { StringTable.GetString(1523041972), new IStartHandler(source.AddPointToCurrent) }, { StringTable.GetString(1522690227), new IStartHandler(source.SetStartPoint) }, { StringTable.GetString(1523041990), new IStartHandler(source.AddPointToStart) }, { StringTable.GetString(1522811740), new IStartHandler(source.DrawEllipseArc) }, { StringTable.GetString(1522690214), new IStartHandler(source.DrawArcNormalized) }, { StringTable.GetString(1522690219), new IStartHandler(source.DrawCurveFromPoints) }, { StringTable.GetString(1522690201), new IStartHandler(source.DrawCurveOffset) }, { StringTable.GetString(1522926272), new IStartHandler(source.SetWindingFillMode) }, { StringTable.GetString(1522690190), new IStartHandler(source.FillPathFromRect) }, { StringTable.GetString(1522690943), new IStartHandler(source.StrokePathFromRect) }, { StringTable.GetString(1522690926), new IStartHandler(source.SetAlternateFillMode) }, { StringTable.GetString(1522690909), new IStartHandler(source.OpenPath) }, { StringTable.GetString(1522690880), new IStartHandler(source.ClosePath) }, { StringTable.GetString(1522690871), new IStartHandler(source.SetLineWidth) }, { StringTable.GetString(1522690848), new IStartHandler(source.PushLineWidth) }, { StringTable.GetString(1522690841), new IStartHandler(source.BeginPath) }, { StringTable.GetString(1522879105), new IStartHandler(source.EndPath) }, { StringTable.GetString(1522690831), new IStartHandler(source.ApplyImageOperation) }, { StringTable.GetString(1522691068), new IStartHandler(source.NoOp) }, { StringTable.GetString(1522905925), new IStartHandler(source.DrawShapeFromStack) }, { StringTable.GetString(1522691054), new IStartHandler(source.DrawBrushFromStack) }, { StringTable.GetString(1522691033), new IStartHandler(source.DrawTextShape) }, { StringTable.GetString(1522926303), new IStartHandler(source.RunBizOperation) }, { StringTable.GetString(1522691017), new IStartHandler(source.RunMdhOperation) }, { StringTable.GetString(1522691005), new IStartHandler(source.RunXyOperation) }, { StringTable.GetString(1522690989), new IStartHandler(source.RunMsnOperation) }, { StringTable.GetString(1522695964), new IStartHandler(source.RunHiwOperation) }, { StringTable.GetString(1522690972), new IStartHandler(source.RunFxaOperation) }, { StringTable.GetString(1522690944), new IStartHandler(source.RunIlnOperation) }, { StringTable.GetString(1522690679), new IStartHandler(source.ClipToPathAlternate) }, { StringTable.GetString(1522690683), new IStartHandler(source.ClipToPath) }, { StringTable.GetString(1522690664), new IStartHandler(source.ResetPathState) }, { StringTable.GetString(1522937488), new IStartHandler(source.FillPathWinding) }, { StringTable.GetString(1522690649), new IStartHandler(source.SetRectangleClip) }, { StringTable.GetString(1522690639), new IStartHandler(source.PushRectangleBounds) }, { StringTable.GetString(1522690620), new IStartHandler(source.PopFourValues) }, { StringTable.GetString(1522690607), new IStartHandler(source.FillPathAlternate) }, { StringTable.GetString(1522690578), new IStartHandler(source.CreatePathFromRect) }};
    }
    /// <summary>
    /// Maps 11 keys onto one PathCommandHandler: relative moves and offsets along X, Y and both
    /// axes, three curve variants (horizontal, vertical, full), FillPathAlternate and ClosePath.
    /// The last two share method names with entries in BuildBrushRecordHandlers, but they use
    /// different ids and bind to a different object.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildFontRecordHandlers(PathCommandHandler source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522693782), new IStartHandler(source.FillPathAlternate) }, { StringTable.GetString(1522693764), new IStartHandler(source.ClosePath) }, { StringTable.GetString(1523041978), new IStartHandler(source.MoveByX) }, { StringTable.GetString(1523040562), new IStartHandler(source.CurveRelativeHorizontal) }, { StringTable.GetString(1523041950), new IStartHandler(source.OffsetByX) }, { StringTable.GetString(1522692471), new IStartHandler(source.MoveByXY) }, { StringTable.GetString(1522692452), new IStartHandler(source.OffsetByXY) }, { StringTable.GetString(1523040626), new IStartHandler(source.CurveRelativeFull) }, { StringTable.GetString(1523040594), new IStartHandler(source.CurveRelativeVertical) }, { StringTable.GetString(1523042018), new IStartHandler(source.MoveByY) }, { StringTable.GetString(1523042044), new IStartHandler(source.OffsetByY) }};
    }
    /// <summary>
    /// Maps 10 keys onto one StackOperatorSet, with CreateFilter, PushFilterName, ReadFilterData
    /// and CloseFilter as the filter entries. PushStatus uses the same id as PushStatus in
    /// BuildExtentRecordHandlers. PushTrue and PushFalse use ids different from those in
    /// BuildEmfRecordHandlers.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildRegionRecordHandlers(StackOperatorSet source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522690563), new IStartHandler(source.PopAndFlush) }, { StringTable.GetString(1522690803), new IStartHandler(source.CreateFilter) }, { StringTable.GetString(1522690790), new IStartHandler(source.PushFilterName) }, { StringTable.GetString(1522690795), new IStartHandler(source.ReadFilterData) }, { StringTable.GetString(1522690778), new IStartHandler(source.CloseFilter) }, { StringTable.GetString(1522690762), new IStartHandler(source.PushCurrent) }, { StringTable.GetString(1522690724), new IStartHandler(source.PushNext) }, { StringTable.GetString(1522928160), new IStartHandler(source.PushStatus) }, { StringTable.GetString(1522690709), new IStartHandler(source.PushFalse) }, { StringTable.GetString(1522690712), new IStartHandler(source.PushTrue) }};
    }
    /// <summary>
    /// Maps 11 keys onto one StackOperations. It mixes ExecuteProcedure and ExecuteObject,
    /// ApplyScale and ApplyTransform, StoreVariable, StoreNamed and GetOrCreateNode, with
    /// PushCurrentContent and PushCurrentContentCopy as separate keys.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildMatrixRecordHandlers(StackOperations source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689396), new IStartHandler(source.ExecuteProcedure) }, { StringTable.GetString(1522689377), new IStartHandler(source.ExecuteObject) }, { StringTable.GetString(1522689361), new IStartHandler(source.MeasureText) }, { StringTable.GetString(1522689347), new IStartHandler(source.PushCurrentContent) }, { StringTable.GetString(1522689328), new IStartHandler(source.StoreVariable) }, { StringTable.GetString(1522689315), new IStartHandler(source.GetOrCreateNode) }, { StringTable.GetString(1522689296), new IStartHandler(source.ApplyScale) }, { StringTable.GetString(1522689280), new IStartHandler(source.ApplyTransform) }, { StringTable.GetString(1522689521), new IStartHandler(source.PopState) }, { StringTable.GetString(1522689511), new IStartHandler(source.StoreNamed) }, { StringTable.GetString(1522689494), new IStartHandler(source.PushCurrentContentCopy) }};
    }
    /// <summary>
    /// Holds a single entry, ApplyClip on the given ClipRecordSet, yet still allocates a new
    /// Dictionary and delegate on every call.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildClipRecordHandlers(ClipRecordSet source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689472), new IStartHandler(source.ApplyClip) }};
    }
    /// <summary>
    /// Two keys, PushDefault and PopDefault, on one DefaultCommandStack; the table does nothing to
    /// keep pushes and pops balanced.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildStringRecordHandlers(DefaultCommandStack source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689458), new IStartHandler(source.PopDefault) }, { StringTable.GetString(1522689442), new IStartHandler(source.PushDefault) }};
    }
    /// <summary>
    /// Two keys, BeginScope and EndScope, bound to one ScopeTracker; no order between them is
    /// enforced here.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildImageAttributeHandlers(ScopeTracker source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689438), new IStartHandler(source.BeginScope) }, { StringTable.GetString(1522689416), new IStartHandler(source.EndScope) }};
    }
    /// <summary>
    /// Four keys onto one ExecutionStackOps: PushExecutionStack, PushCurrentContext, PopValue and
    /// PushNewObject. The last uses a different id from the PushNewObject key in
    /// BuildPenRecordHandlers.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildObjectTableHandlers(ExecutionStackOps source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689147), new IStartHandler(source.PushExecutionStack) }, { StringTable.GetString(1522689105), new IStartHandler(source.PushCurrentContext) }, { StringTable.GetString(1522689099), new IStartHandler(source.PopValue) }, { StringTable.GetString(1522689063), new IStartHandler(source.PushNewObject) }};
    }
    /// <summary>
    /// Five keys onto one DictionaryOperators: StoreVariable, RemoveVariable, LoadVariable,
    /// TestVariable and ClearVariables. StoreVariable here uses a different id from StoreVariable
    /// in BuildMatrixRecordHandlers.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildPaletteRecordHandlers(DictionaryOperators source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689055), new IStartHandler(source.StoreVariable) }, { StringTable.GetString(1522689034), new IStartHandler(source.RemoveVariable) }, { StringTable.GetString(1522689251), new IStartHandler(source.LoadVariable) }, { StringTable.GetString(1522689244), new IStartHandler(source.TestVariable) }, { StringTable.GetString(1522689227), new IStartHandler(source.ClearVariables) }};
    }
    /// <summary>
    /// Five keys onto one ContextStack (OnEnter, OnExit, PopContext, PushContext, Reset), each a
    /// separate delegate on the same instance.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildFormatRecordHandlers(ContextStack source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689190), new IStartHandler(source.OnEnter) }, { StringTable.GetString(1522689175), new IStartHandler(source.OnExit) }, { StringTable.GetString(1522689156), new IStartHandler(source.PopContext) }, { StringTable.GetString(1522689904), new IStartHandler(source.PushContext) }, { StringTable.GetString(1522689896), new IStartHandler(source.Reset) }};
    }
    /// <summary>
    /// Two keys, PushDefaults and PopDefaults, on one DefaultOptionsBuilder.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildContourRecordHandlers(DefaultOptionsBuilder source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689883), new IStartHandler(source.PushDefaults) }, { StringTable.GetString(1522689866), new IStartHandler(source.PopDefaults) }};
    }
    /// <summary>
    /// Four keys onto one ResourceReferenceResolver: ResolveReference, PushFillOperator,
    /// PushStrokeOperator and PushNullOperand.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildTextRecordHandlers(ResourceReferenceResolver source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689848), new IStartHandler(source.ResolveReference) }, { StringTable.GetString(1523041079), new IStartHandler(source.PushFillOperator) }, { StringTable.GetString(1523049061), new IStartHandler(source.PushStrokeOperator) }, { StringTable.GetString(1522930163), new IStartHandler(source.PushNullOperand) }};
    }
    /// <summary>
    /// Maps 22 keys onto one PixelRecordSet, to PixelOperation1 through PixelOperation22 in that
    /// order. A Dictionary is looked up by key, so neither the numbering nor the entry order
    /// affects which handler a key finds.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildPixelRecordHandlers(PixelRecordSet source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1523040641), new IStartHandler(source.PixelOperation1) }, { StringTable.GetString(1522927469), new IStartHandler(source.PixelOperation2) }, { StringTable.GetString(1523040335), new IStartHandler(source.PixelOperation3) }, { StringTable.GetString(1523040339), new IStartHandler(source.PixelOperation4) }, { StringTable.GetString(1522689837), new IStartHandler(source.PixelOperation5) }, { StringTable.GetString(1522689814), new IStartHandler(source.PixelOperation6) }, { StringTable.GetString(1523040325), new IStartHandler(source.PixelOperation7) }, { StringTable.GetString(1523040361), new IStartHandler(source.PixelOperation8) }, { StringTable.GetString(1522689816), new IStartHandler(source.PixelOperation9) }, { StringTable.GetString(1522689806), new IStartHandler(source.PixelOperation10) }, { StringTable.GetString(1522927364), new IStartHandler(source.PixelOperation11) }, { StringTable.GetString(1522690034), new IStartHandler(source.PixelOperation12) }, { StringTable.GetString(1523040286), new IStartHandler(source.PixelOperation13) }, { StringTable.GetString(1522690019), new IStartHandler(source.PixelOperation14) }, { StringTable.GetString(1522907436), new IStartHandler(source.PixelOperation15) }, { StringTable.GetString(1522907414), new IStartHandler(source.PixelOperation16) }, { StringTable.GetString(1522690004), new IStartHandler(source.PixelOperation17) }, { StringTable.GetString(1522690014), new IStartHandler(source.PixelOperation18) }, { StringTable.GetString(1522689985), new IStartHandler(source.PixelOperation19) }, { StringTable.GetString(1522689995), new IStartHandler(source.PixelOperation20) }, { StringTable.GetString(1522689980), new IStartHandler(source.PixelOperation21) }, { StringTable.GetString(1522689952), new IStartHandler(source.PixelOperation22) }};
    }
    /// <summary>
    /// Maps 11 keys onto one StackOperations2, from Pop2 and Swap through PushMark and CountToMark.
    /// Pick is keyed by id 1522692642, the id that BuildColorRecordHandlers,
    /// BuildExtentRecordHandlers and BuildClusterRecordHandlers use for CopyEntries. That one key
    /// therefore reaches Pick or CopyEntries depending on the table.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildDeviceRecordHandlers(StackOperations2 source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522877754), new IStartHandler(source.Pop2) }, { StringTable.GetString(1523040259), new IStartHandler(source.Swap) }, { StringTable.GetString(1523040305), new IStartHandler(source.Dup) }, { StringTable.GetString(1522692642), new IStartHandler(source.Pick) }, { StringTable.GetString(1522927926), new IStartHandler(source.Roll) }, { StringTable.GetString(1523040500), new IStartHandler(source.SortTop) }, { StringTable.GetString(1522937516), new IStartHandler(source.Clear2) }, { StringTable.GetString(1522890179), new IStartHandler(source.PushDepth) }, { StringTable.GetString(1522689940), new IStartHandler(source.PushMark) }, { StringTable.GetString(1522692437), new IStartHandler(source.Compact) }, { StringTable.GetString(1522689945), new IStartHandler(source.CountToMark) }};
    }
    /// <summary>
    /// Maps 11 keys onto one StackDepthTracker. PushEntryLength shares id 1522895048 with
    /// PushLength in BuildColorRecordHandlers and BuildClusterRecordHandlers, and GetEntry,
    /// PutEntry, CopyEntries and ForEachEntry share ids with both. GetRange and PutRange share ids
    /// with BuildClusterRecordHandlers only, and PushStatus with BuildRegionRecordHandlers.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildExtentRecordHandlers(StackDepthTracker source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689931), new IStartHandler(source.PushNewCounter) }, { StringTable.GetString(1522895048), new IStartHandler(source.PushEntryLength) }, { StringTable.GetString(1523040359), new IStartHandler(source.GetEntry) }, { StringTable.GetString(1523040381), new IStartHandler(source.PutEntry) }, { StringTable.GetString(1522692678), new IStartHandler(source.GetRange) }, { StringTable.GetString(1522692656), new IStartHandler(source.PutRange) }, { StringTable.GetString(1522692642), new IStartHandler(source.CopyEntries) }, { StringTable.GetString(1522799207), new IStartHandler(source.ForEachEntry) }, { StringTable.GetString(1522689662), new IStartHandler(source.PushCounterValue) }, { StringTable.GetString(1522689643), new IStartHandler(source.ResetCounter) }, { StringTable.GetString(1522928160), new IStartHandler(source.PushStatus) }};
    }
    /// <summary>
    /// Maps 15 keys onto one StackFunctionSet. Seven of its ids, those for PushLength, GetEntry,
    /// PutEntry, GetRange, PutRange, CopyEntries and ForEachEntry, recur in other tables. Which
    /// object handles such a key depends only on the table the caller consults.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildClusterRecordHandlers(StackFunctionSet source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522945202), new IStartHandler(source.PushNewGad) }, { StringTable.GetString(1522929931), new IStartHandler(source.PushObjectArray) }, { StringTable.GetString(1522878711), new IStartHandler(source.PushSizedArray) }, { StringTable.GetString(1522895048), new IStartHandler(source.PushLength) }, { StringTable.GetString(1523040359), new IStartHandler(source.GetEntry) }, { StringTable.GetString(1523040381), new IStartHandler(source.PutEntry) }, { StringTable.GetString(1522692678), new IStartHandler(source.GetRange) }, { StringTable.GetString(1522692656), new IStartHandler(source.PutRange) }, { StringTable.GetString(1522689630), new IStartHandler(source.LoadArray) }, { StringTable.GetString(1522689602), new IStartHandler(source.StoreArray) }, { StringTable.GetString(1522692642), new IStartHandler(source.CopyEntries) }, { StringTable.GetString(1522799207), new IStartHandler(source.ForEachEntry) }, { StringTable.GetString(1522689585), new IStartHandler(source.PushMgwArray) }, { StringTable.GetString(1522689571), new IStartHandler(source.PushArrayCount) }, { StringTable.GetString(1522689554), new IStartHandler(source.PushEmptyValue) }};
    }
    /// <summary>
    /// Maps 16 keys onto one PathBuilder3: PushShape, SetCurrentShape, ShapeOperation1 to
    /// ShapeOperation10, and four axis transforms, X and Y each in a normal and a reversed form.
    /// ShapeOperation10 comes after the transforms, so entry order does not follow the numbering,
    /// which lookup ignores anyway.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, IStartHandler> BuildCommentRecordHandlers(PathBuilder3 source) {
        return new System.Collections.Generic.Dictionary<string, IStartHandler>(){{ StringTable.GetString(1522689545), new IStartHandler(source.PushShape) }, { StringTable.GetString(1522689788), new IStartHandler(source.SetCurrentShape) }, { StringTable.GetString(1522689775), new IStartHandler(source.ShapeOperation1) }, { StringTable.GetString(1522689753), new IStartHandler(source.ShapeOperation2) }, { StringTable.GetString(1522689717), new IStartHandler(source.ShapeOperation3) }, { StringTable.GetString(1522689697), new IStartHandler(source.ShapeOperation4) }, { StringTable.GetString(1522689681), new IStartHandler(source.ShapeOperation5) }, { StringTable.GetString(1522689665), new IStartHandler(source.ShapeOperation6) }, { StringTable.GetString(1522678891), new IStartHandler(source.ShapeOperation7) }, { StringTable.GetString(1522688373), new IStartHandler(source.ShapeOperation8) }, { StringTable.GetString(1522688376), new IStartHandler(source.ShapeOperation9) }, { StringTable.GetString(1522931532), new IStartHandler(source.ApplyXTransform) }, { StringTable.GetString(1522688341), new IStartHandler(source.ApplyYTransform) }, { StringTable.GetString(1522688324), new IStartHandler(source.ApplyXTransformReversed) }, { StringTable.GetString(1522688311), new IStartHandler(source.ApplyYTransformReversed) }, { StringTable.GetString(1522688289), new IStartHandler(source.ShapeOperation10) }};
    }
}
