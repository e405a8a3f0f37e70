/// <summary>
/// Maps each operator code to the visitor object that handles it, and acts itself as a visitor that
/// does nothing with the evaluation stack. Most codes get a shared static instance. Paired codes
/// such as HMoveTo and VMoveTo, or HLineTo and VLineTo, get two different static instances of one
/// type. DotSection, the ClosePath group and unmatched codes get a fresh object on every call.
/// </summary>
internal class NodeVisitorBase : ObjectFactoryBase
{
    public NodeVisitorBase()
    {
    }

    /// <summary>
    /// Because most results are shared instances, callers must not expect a distinct object per
    /// call except for the cases that use new.
    /// </summary>
    public static NodeVisitorBase ForCode(ObjectKind2 code)
    {
        switch (code)
        {
            // All stem codes, including VStem3 and HStem3 further down, resolve to the same
            // handler.
            case ObjectKind2.HStem:
            case ObjectKind2.VStem:
            case ObjectKind2.HStemHm:
            case ObjectKind2.VStemHm:
                return OddPositionAdvancer.Instance;
            // Both mask codes share one handler.
            case ObjectKind2.HintMask:
            case ObjectKind2.CntrMask:
                return PaddingRule.Instance;
            case ObjectKind2.RMoveTo:
                return MoveToPathCommand.Instance;
            case ObjectKind2.HMoveTo:
                return ScrollDirection.Horizontal;
            case ObjectKind2.VMoveTo:
                return ScrollDirection.Vertical;
            case ObjectKind2.RLineTo:
                return TableHandler3.Instance;
            case ObjectKind2.HLineTo:
                return ImageHandler2.Primary;
            case ObjectKind2.VLineTo:
                return ImageHandler2.Alternate;
            case ObjectKind2.RRCurveTo:
                return MatrixCommandHandler.Instance;
            case ObjectKind2.VVCurveTo:
                return CurveOperation.Absolute;
            case ObjectKind2.HHCurveTo:
                return CurveOperation.Relative;
            case ObjectKind2.HVCurveTo:
                return PointPairAdjuster.Primary;
            case ObjectKind2.VHCurveTo:
                return PointPairAdjuster.Alternate;
            case ObjectKind2.RCurveLine:
                return HyperlinkHandler.Primary;
            case ObjectKind2.RLineCurve:
                return HyperlinkHandler.Alternate;
            case ObjectKind2.HFlex:
                return MatrixTransformOperation.Instance;
            case ObjectKind2.HFlex1:
                return CommentHandler2.Instance;
            case ObjectKind2.Flex:
                return FootnoteHandler2.Instance;
            case ObjectKind2.Flex1:
                return StyleHandler.Instance;
            case ObjectKind2.Abs:
                return CopyVisitor.Instance;
            case ObjectKind2.Add:
                return BinaryOperator.Instance;
            case ObjectKind2.Sub:
                return MultiplyOperation.Instance;
            case ObjectKind2.Div:
                return OperationHandler.Instance;
            case ObjectKind2.Neg:
                return RunFormatNormalizer.Instance;
            case ObjectKind2.Random:
                return RandomLengthWriter.Instance;
            case ObjectKind2.Mul:
                return ListHandler.Instance;
            case ObjectKind2.Sqrt:
                return TransformerSingleton.Instance;
            case ObjectKind2.Drop:
                return NoOpVisitor.Instance;
            case ObjectKind2.Exch:
                return PairSwapper.Instance;
            case ObjectKind2.Index:
                return SiblingDuplicator.Instance;
            case ObjectKind2.Roll:
                return SymbolHandler.Instance;
            case ObjectKind2.Dup:
                return PictureHandler2.Instance;
            case ObjectKind2.Put:
                return PassThroughVisitor2.Instance;
            case ObjectKind2.Get:
                return ElementVisitor.Instance;
            case ObjectKind2.And:
                return DirectionCombiner.Instance;
            case ObjectKind2.Or:
                return DirectionMerger.Instance;
            case ObjectKind2.Not:
                return TextDirectionVisitor.Instance;
            case ObjectKind2.Eq:
                return EqualityTokenSelector.Instance;
            case ObjectKind2.IfElse:
                return SelectIfEqualOp.Instance;
            case ObjectKind2.CallSubr:
                return PassThroughHandler.Instance;
            case ObjectKind2.CallGSubr:
                return PassThroughVisitor.Instance;
            case ObjectKind2.Return:
                return BorderHandler.Instance;
            case ObjectKind2.EndChar:
                return BezierSegmentHandler.Instance;
            case ObjectKind2.DotSection:
                // DotSection gets a plain base instance, whose ProcessNode leaves the stack as it
                // was.
                return new NodeVisitorBase();
            case ObjectKind2.Blend:
                return DocumentVisitor6.Instance;
            case ObjectKind2.Store:
                return StreamMarker.Instance;
            case ObjectKind2.Load:
                return FixedOpcodeEmitter.Instance;
            case ObjectKind2.VStem3:
            case ObjectKind2.HStem3:
                return OddPositionAdvancer.Instance;
            // These four codes share one handler type but get a new ListVisitorBase each time.
            case ObjectKind2.ClosePath:
            case ObjectKind2.HSbw:
            case ObjectKind2.Sbw:
            case ObjectKind2.SetCurrentPoint:
                return new ListVisitorBase();
            case ObjectKind2.Seac:
                return SingletonEmitter.Instance;
            case ObjectKind2.CallOtherSubr:
                return LastFieldTrimmer.Instance;
            case ObjectKind2.Pop:
                return SimpleRecordVisitor.Instance;
            // Any code not listed gets a new DefaultVisitor, not a null or an exception.
            default:
                return new DefaultVisitor();
        }
    }

    /// <summary>
    /// Does nothing with the stack; subclasses override this to do the work for their code.
    /// </summary>
    public override void ProcessNode(EvalStack stack)
    {
    }
}
