/*
 * Holds several independent internal types side by side. ConvertedImageData is a byte-backed blob
 * that can be built from a string and read back as text or bytes. ExpressionBuilder is a stateless
 * singleton that forwards each expression request to one static factory. LinkTarget is a layout
 * item that turns a shape, group shape or math node into a positioned visual and answers
 * visibility questions about it. DictionaryEntryConsumer collects key-value pairs into a fresh
 * Dictionary, and DataWriter emits a drawing data model as nested elements, with its sections in a
 * fixed order and the background image label set before the named items are written.
 */
using System;
internal sealed class ConvertedImageData : BinaryBlobBase
{
    /// <summary>
    /// Converts the string to bytes with AsciiEncoder.awnp and delegates to the byte constructor
    /// with compression disabled, so a blob built from text is not compressed at construction.
    /// </summary>
    public ConvertedImageData(bool type, string dataString) : this(type, false, AsciiEncoder.awnp(dataString)) { }
    /// <summary>
    /// Tags the blob with BitConfig.ConvertedImage; the stored bytes are then read by GetText and
    /// GetData through the inherited afkk member.
    /// </summary>
    public ConvertedImageData(bool type, bool compressionEnabled, byte[] data) : base(BitConfig.ConvertedImage, type, compressionEnabled, data) { }
    /// <summary>
    /// Turns the stored afkk bytes back into a string through the AsciiEncoder.awnp overload that
    /// the string constructor used in the other direction.
    /// </summary>
    public string GetText()
    {
        return AsciiEncoder.awnp(this.afkk);
    }
    /// <summary>
    /// Returns whatever ByteUtil.bxfv produces from afkk; whether the caller gets its own copy
    /// depends on that helper.
    /// </summary>
    public byte[] GetData()
    {
        return ByteUtil.bxfv(this.afkk);
    }
}
/// <summary>Expression factory.</summary>
internal sealed class ExpressionBuilder : IExpressionBuilder
{
    /// <summary>
    /// The private constructor leaves Instance as the only way to get a builder; the class holds no
    /// fields, so one shared instance serves every caller.
    /// </summary>
    private ExpressionBuilder()
    {
    }
    /// <summary>Expression factory singleton instance.</summary>
    internal static readonly IExpressionBuilder Instance = new ExpressionBuilder();
    /// <summary>
    /// Overloads named Combine differ only in their parameters and each routes to a different
    /// factory. This four-operand form goes to ConditionalNode.cjqk, the two-operand form to
    /// Evaluator.chco and the single-operand form to UnaryExpression.CreateNegate, so overload
    /// resolution alone decides which node is built.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 instance, BindingSource3 index, BindingSource3 value, EvaluationContext valueType)
    {
        return ConditionalNode.cjqk(instance, index, value, valueType);
    }
    public BindingSource3 Combine(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chco(operand, right, type);
    }
    /// <summary>
    /// Each binary method from here through Assign passes the operand, right operand and context
    /// straight to one Evaluator factory, so the node kind depends only on which method is called.
    /// </summary>
    public BindingSource3 Subtract(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chch(operand, right, type);
    }
    public BindingSource3 Multiply(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcg(operand, right, type);
    }
    public BindingSource3 Divide(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcc(operand, right, type);
    }
    public BindingSource3 Modulo(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcd(operand, right, type);
    }
    public BindingSource3 And(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcb(operand, right, type);
    }
    public BindingSource3 Or(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chci(operand, right, type);
    }
    public BindingSource3 Xor(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcj(operand, right, type);
    }
    public BindingSource3 ShiftLeft(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chck(operand, right, type);
    }
    public BindingSource3 ShiftRight(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcl(operand, right, type);
    }
    public BindingSource3 Equal(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcm(operand, right, type);
    }
    public BindingSource3 NotEqual(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcn(operand, right, type);
    }
    public BindingSource3 Less(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chce(operand, right, type);
    }
    public BindingSource3 LessOrEqual(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chcf(operand, right, type);
    }
    public BindingSource3 Greater(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chbw(operand, right, type);
    }
    public BindingSource3 GreaterOrEqual(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chbx(operand, right, type);
    }
    public BindingSource3 Concat(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chbz(operand, right, type);
    }
    /// <summary>
    /// Takes two operands like the other binary methods and forwards both of them to
    /// Evaluator.chca.
    /// </summary>
    public BindingSource3 Negate(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chca(operand, right, type);
    }
    public BindingSource3 Assign(BindingSource3 operand, BindingSource3 right, EvaluationContext type)
    {
        return Evaluator.chby(operand, right, type);
    }
    /// <summary>
    /// These three single-operand overloads map by position rather than by name: Combine builds a
    /// negation, Subtract a logical not and Multiply a bitwise not, all through UnaryExpression.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 operand, EvaluationContext type)
    {
        return UnaryExpression.CreateNegate(operand, type);
    }
    public BindingSource3 Subtract(BindingSource3 operand, EvaluationContext type)
    {
        return UnaryExpression.CreateLogicalNot(operand, type);
    }
    public BindingSource3 Multiply(BindingSource3 operand, EvaluationContext type)
    {
        return UnaryExpression.CreateBitwiseNot(operand, type);
    }
    /// <summary>
    /// Wraps a plain value through dqm.aubf; this is the only factory here that takes no evaluation
    /// context.
    /// </summary>
    public BindingSource3 Combine(object value)
    {
        return dqm.aubf(value);
    }
    /// <summary>
    /// Builds a type-based unary node from the operand and the target Type through
    /// UnaryExpression.CreateForType.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 operand, Type t, EvaluationContext type)
    {
        return UnaryExpression.CreateForType(operand, t, type);
    }
    /// <summary>
    /// Binds a delegate type to its argument nodes through BoundMethodWrapper.Bind.
    /// </summary>
    public BindingSource3 Combine(Type delegateType, BindingSource3[] args, EvaluationContext type)
    {
        return BoundMethodWrapper.Bind(delegateType, args, type);
    }
    /// <summary>
    /// Member calls on a node target and on a Type target both go to dxg.avsc. The name-only
    /// overloads below do the same through ogx.dcld.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 target, string name, BindingSource3[] args, EvaluationContext type)
    {
        return dxg.avsc(target, name, args, type);
    }
    public BindingSource3 Combine(Type target, string name, BindingSource3[] args, EvaluationContext type)
    {
        return dxg.avsc(target, name, args, type);
    }
    public BindingSource3 Combine(BindingSource3 target, string name, EvaluationContext type)
    {
        return ogx.dcld(target, name, type);
    }
    public BindingSource3 Combine(Type target, string name, EvaluationContext type)
    {
        return ogx.dcld(target, name, type);
    }
    /// <summary>
    /// Builds an indexed access from the operand and its index nodes through cun.aqyg.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 operand, BindingSource3[] index, EvaluationContext type)
    {
        return cun.aqyg(operand, index, type);
    }
    /// <summary>
    /// The operand must actually be a BoundMethodWrapper, because the cast through object throws
    /// InvalidCastException for any other node type.
    /// </summary>
    public BindingSource3 Combine(BindingSource3 operand, hjf[] elemTypes)
    {
        return kwf.cllk((BoundMethodWrapper)(object)operand, elemTypes);
    }
    /// <summary>
    /// Creates an array node of the given type from the expression list through
    /// ArrayTypeDescriptor.Create.
    /// </summary>
    public BindingSource3 Combine(Type type, BindingSource3[] expressions)
    {
        return ArrayTypeDescriptor.Create(type, expressions);
    }
    /// <summary>
    /// Unlike every other member here, this appends the new hjf entry to the caller's list and
    /// returns nothing. The caller owns the list, and entries appear in call order.
    /// </summary>
    public void Combine(System.Collections.Generic.List<hjf> list, BindingSource3 expr, string name, EvaluationContext type, BindingSource3 defaultValue)
    {
        list.Add(hjf.brni(expr, name, type, defaultValue));
    }
}
internal sealed partial class LinkTarget : BookmarkInfo
{
    /// <summary>
    /// Layout wrapper for the shape node, created on first use by GetShapeLayout and shared by all
    /// the visibility checks below.
    /// </summary>
    private ShapeLayoutBase2 shapeLayout;
    /// <summary>
    /// Set by the VML and DML paths of CreateVisual. AlignToOrigin and ApplyInlineRotation read its
    /// ecxz rectangle, so they depend on that assignment having happened first.
    /// </summary>
    private taf shapeInfo;
    internal LinkTarget(LayoutEntity chartContext) : base(chartContext)
    {
    }
    /// <summary>
    /// Visitor dispatch: hands this item to the visitor's abcb method.
    /// </summary>
    internal override void ajlq(LayoutVisitor v)
    {
        v.abcb(this);
    }
    /// <summary>
    /// Shape and GroupShape nodes break out of the switch and continue to the markup check below.
    /// OfficeMath returns its math layout directly, and any other node type throws
    /// InvalidOperationException.
    /// </summary>
    internal GroupShape4 CreateVisual(LayoutOptions2 options)
    {
        ZenbeMex.NodeType nt = this.GetShapeNode().NodeType;
        switch (nt)
        {
            case ZenbeMex.NodeType.Shape:
                {
                    break;
                }
            case ZenbeMex.NodeType.GroupShape:
                {
                    break;
                }
            case ZenbeMex.NodeType.OfficeMath:
                {
                    return this.CreateOfficeMathVisual();
                }
            default:
                {
                    throw new System.InvalidOperationException(StringTable.cgza(1246949699));
                }
        }
        // Only ShapeMarkupLanguage.Vml selects the VML builder; any other markup value goes to the
        // DML builder.
        bool isVml = ((ZenbeMex.Drawing.ShapeBase)(object)this.GetShapeNode()).MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml;
        return isVml ? this.CreateVmlVisual(options) : this.CreateDmlVisual(options);
    }
    /// <summary>
    /// A frame layout builder is made only when the textbox needs link layout; otherwise null is
    /// handed to the converter as the formatting argument.
    /// </summary>
    private GroupShape4 CreateVmlVisual(LayoutOptions2 gs)
    {
        IFormatting localization = null;
        if (this.GetTextbox().NeedsLinkLayout())
        {
            localization = new FrameLayoutBuilder(this.GetTextbox());
            localization.SetLayoutState(gs);
        }

        float scale = this.GetScale();
        ZenbeMex.Drawing.ShapeBase shape = (ZenbeMex.Drawing.ShapeBase)(object)this.GetShapeNode();
        ZenbeMex.Document doc = shape.fhfu();
        // The VML path builds shape info with an empty size and the scale from GetScale, while the
        // DML path builds it from the shape alone.
        this.shapeInfo = new taf(shape, System.Drawing.SizeF.Empty, scale);
        System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, hxf> shapeMap = ((ZenbeMex.Document)(object)this.GetShapeNode().Document).fdcx();
        peb shapeConverter = new peb(localization, doc.WarningCallback, shapeMap);
        GroupShape4 visual = shapeConverter.dibq(this.shapeInfo, gs.aspz() || !shape.fetw());
        // Wrapping comes before alignment, so AlignToOrigin positions the outer group that
        // WrapInFeatureGroup may return rather than the converter's own visual. Inline status is
        // read from the shape info here, whereas the DML path reads it from fevz().dkpu().
        visual = LinkTarget.WrapInFeatureGroup(visual, shape);
        this.AlignToOrigin(visual, this.shapeInfo.ecyb().IsInline);
        return visual;
    }
    private GroupShape4 CreateDmlVisual(LayoutOptions2 gs)
    {
        IFormatting localization = null;
        if (this.GetTextbox().NeedsLinkLayout())
        {
            localization = new FrameLayoutBuilder(this.GetTextbox());
            localization.SetLayoutState(gs);
        }

        ZenbeMex.Drawing.ShapeBase shape;
        MeasureMode ds = gs.asqw();
        ry rs = gs.asqy();
        ZenbeMex.Document doc = (ZenbeMex.Document)(object)this.GetShapeNode().Document;
        // Pushes gs.asqz() into the document's fdcw() object before the calculator is constructed,
        // so the layout below runs with that setting.
        doc.fdcw().aspj(gs.asqz());
        System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, hxf> shapeMap = doc.fdcx();
        ShapeLayoutCalculator shapeConverter = new ShapeLayoutCalculator(doc.WarningCallback, ds, rs, localization, shapeMap);

        shape = (ZenbeMex.Drawing.ShapeBase)(object)this.GetShapeNode();
        this.shapeInfo = new taf(shape);
        GroupShape4 visual = shapeConverter.LayoutShapeWithCheck(this.shapeInfo, gs.aspz() || !this.shapeInfo.ecyb().fetw());
        visual = LinkTarget.WrapInFeatureGroup(visual, shape);
        this.AlignToOrigin(visual, ((ZenbeMex.Drawing.ShapeBase)(object)this.GetShapeNode()).fevz().dkpu());
        return visual;
    }
    /// <summary>
    /// Returns the visual unchanged unless fetz() is true and fetw(), fetx() and fety() are all
    /// false. Otherwise it nests the original visual inside a grouped CompositeNode6, which in turn
    /// sits inside a new GroupShape4.
    /// </summary>
    private static GroupShape4 WrapInFeatureGroup(GroupShape4 visual, ZenbeMex.Drawing.ShapeBase shape)
    {
        if (!shape.fetz() || shape.fetw() || shape.fetx() || shape.fety())
        {
            return visual;
        }

        // Keeps the linear part M11 to M22 of the visual's matrix and zeroes its offsets, so the
        // wrapped visual carries no translation of its own.
        if (visual.aifb() != (AffineMatrix)null)
        {
            visual.aifb(new AffineMatrix(visual.aifb().GetM11(), visual.aifb().GetM12(), visual.aifb().GetM21(), visual.aifb().GetM22(), 0f, 0f));
        }

        CompositeNode6 group = new CompositeNode6(NodeFlags.Grouped);
        // The group's tag joins a prefix chosen by markup language (one string for DML, another
        // for anything else) with the text form of feva().
        string strFeature = (shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Dml) ? StringTable.cgza(1247024257) : StringTable.cgza(1247024129);
        group.ecwb((object)(strFeature + shape.feva().ToString()));
        group.bwow((LayoutNode2)visual);
        visual = new GroupShape4(null);
        visual.bwow((LayoutNode2)group);
        return visual;
    }
    /// <summary>
    /// Moves the shape's bounds rectangle to the origin: any existing offset is dropped, an inline
    /// shape may be rotated about its center, and then the negated Left and Top are appended. A
    /// null visual is ignored.
    /// </summary>
    private void AlignToOrigin(GroupShape4 visual, bool isInline)
    {
        if (visual == null)
        {
            return;
        }

        // A missing matrix gets a fresh AffineMatrix. An existing one keeps M11 to M22 with its
        // offsets zeroed, so a previous offset does not add to the one appended below.
        if (visual.aifb() == (AffineMatrix)null)
        {
            visual.aifb(new AffineMatrix());
        }
        else
        {
            visual.aifb(new AffineMatrix(visual.aifb().GetM11(), visual.aifb().GetM12(), visual.aifb().GetM21(), visual.aifb().GetM22(), 0f, 0f));
        }

        bool rotate = false;
        if (isInline)
        {
            rotate = this.ApplyInlineRotation(visual);
        }

        // After a rotation, Left and Top swap roles. For bounds with Left 10 and Top 20, the
        // appended translation is (-10, -20) without rotation and (-20, -10) with it.
        float translateX = (!rotate) ? (-this.shapeInfo.ecxz().Left) : (-this.shapeInfo.ecxz().Top);
        float translateY = (!rotate) ? (-this.shapeInfo.ecxz().Top) : (-this.shapeInfo.ecxz().Left);
        // MatrixOrder.Append applies this translation after the linear part and any rotation
        // already in the matrix.
        visual.aifb().Translate(translateX, translateY, System.Drawing.Drawing2D.MatrixOrder.Append);
    }
    /// <summary>
    /// Builds the math visual from the OfficeMath layout, passing a new empty dictionary on each
    /// call. This path neither sets shapeInfo nor calls AlignToOrigin.
    /// </summary>
    private GroupShape4 CreateOfficeMathVisual()
    {
        return (GroupShape4)(object)((OfficeMathElement)(object)this.GetTextbox().GetNodeAdapter()).GetLayout().bcqs().zwb(new System.Collections.Generic.Dictionary<object, object>());
    }
    /// <summary>
    /// Returns false and leaves the matrix alone when the angle is exactly zero. Otherwise it
    /// rotates by the negated angle around the bounds' center and returns true, which makes
    /// AlignToOrigin swap Left and Top.
    /// </summary>
    private bool ApplyInlineRotation(GroupShape4 visual)
    {
        float angle = NodeFilter2.ehsv(this.GetShapeNode());
        if (angle == 0.0f)
        {
            return false;
        }

        angle = -angle;
        System.Drawing.PointF center = GeometryHelper2.CenterOfRectangle(this.shapeInfo.ecxz());

        visual.aifb().Translate(-center.X, -center.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        visual.aifb().Rotate(angle, System.Drawing.Drawing2D.MatrixOrder.Append);
        // The move back uses the center's coordinates swapped. For a center of (50, 30), the steps
        // are translate (-50, -30), rotate, then translate (30, 50).
        visual.aifb().Translate(center.Y, center.X, System.Drawing.Drawing2D.MatrixOrder.Append);
        return true;
    }
    private float GetScale()
    {
        return UnitConverter4.doru(this.apzm().Parent().bycy());
    }
    internal taf GetShapeInfo()
    {
        return this.shapeInfo;
    }
    internal bool IsFloatingShape()
    {
        return this.GetShapeLayout().IsFloating;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool ajlo()
    {
        // True only when the layout is floating and the base class also agrees; a non-floating
        // shape short-circuits before the base is asked.
        return this.IsFloatingShape() && base.ajlo();
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool ajlp()
    {
        // Checks run in order and the first match decides. A base veto, a non-floating shape, or a
        // double-strike run whose shape is excluded from strike gives false. An empty, decorative
        // or inline layout gives true before the layout mode is consulted.
        if (!base.ajlp())
        {
            return false;
        }

        if (!this.IsFloatingShape())
        {
            return false;
        }

        if (this.ajlg().DoubleStrikeThrough && this.IsExcludedFromStrike())
        {
            return false;
        }

        if (this.GetShapeLayout().IsEmpty() || this.GetShapeLayout().IsDecorative() || this.GetShapeLayout().IsInlineShape())
        {
            return true;
        }

        // Layout mode values above 12 give true outright, while 12 itself continues. The
        // group-shape rule below applies only below 12, so a group shape in mode 12 falls through
        // to the shape type test.
        LayoutMode3 v = this.apzm().GetDocumentNode().dlea();
        if ((int)v > 12)
        {
            return true;
        }

        ZenbeMex.Drawing.ShapeBase shape = (object)this.GetShapeNode() as ZenbeMex.Drawing.ShapeBase;
        if (shape.fevd())
        {
            return false;
        }

        if (this.GetShapeNode().NodeType == ZenbeMex.NodeType.GroupShape && (int)v < 12)
        {
            return false;
        }

        // Any shape type strictly between 0 and TextPlainText gives false; TextPlainText and
        // above, as well as 0 and below, reach the final true.
        if (shape.ShapeType > 0 && shape.ShapeType < ZenbeMex.Drawing.ShapeType.TextPlainText)
        {
            return false;
        }

        return true;
    }
    private bool IsDeletedByRevision()
    {
        LayoutOptions2 vdo = this.apzm().GetMetrics();
        ZenbeMex.Drawing.ShapeBase chartShape = (object)this.GetShapeLayout().GetNode() as ZenbeMex.Drawing.ShapeBase;
        // All four conditions must hold: bnmt() is false on the revision options, the node is a
        // ShapeBase, IsDeleteRevision is set, and the delete behavior resolves to CompleteRemove.
        // A node that is not a shape gives false.
        return !vdo.asqq().bnmt() && chartShape != null && chartShape.IsDeleteRevision && vdo.asqq().bnms(gdm.gdp.DeleteBehavior) == RevisionEffectCode.CompleteRemove;
    }
    /// <summary>
    /// Shares its first two tests and its cut-off at modes above 11 with IsExcludedFromStrike. It
    /// then returns false for an empty layout, so only a non-empty inline text box in mode 11 or
    /// below reaches the final inline test and gets true.
    /// </summary>
    internal bool IsExcludedFromText()
    {
        if (this.IsDeletedByRevision())
        {
            return true;
        }
        if (this.GetShapeLayout().IsPicture() || this.GetShapeLayout().IsDecorative() || (this.GetShapeLayout().IsInlineShape() && !this.GetShapeLayout().IsTextBox()))
        {
            return true;
        }
        if ((int)this.GetLayoutMode() > 11)
        {
            return false;
        }
        if (this.GetShapeLayout().IsEmpty())
        {
            return false;
        }
        if (this.GetShapeLayout().IsInlineShape())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Follows the same order as IsExcludedFromText, but a locked layout in mode 11 or below counts
    /// as excluded and an empty layout gets no special case. An empty inline text box therefore
    /// returns true here and false there.
    /// </summary>
    internal bool IsExcludedFromStrike()
    {
        if (this.IsDeletedByRevision())
        {
            return true;
        }
        if (this.GetShapeLayout().IsPicture() || this.GetShapeLayout().IsDecorative() || (this.GetShapeLayout().IsInlineShape() && !this.GetShapeLayout().IsTextBox()))
        {
            return true;
        }
        if ((int)this.GetLayoutMode() > 11)
        {
            return false;
        }
        if (this.GetShapeLayout().IsLocked())
        {
            return true;
        }
        if (this.GetShapeLayout().IsInlineShape())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Content is suppressed when the layout source is an fxr, the layout is empty, or the layout
    /// is floating and decorative. In mode 11 or below, an inline floating layout whose grandparent
    /// part is a table cell and that needs no resize is also skipped.
    /// </summary>
    internal bool ShouldRenderContent()
    {
        if ((object)this.GetTextbox().GetLayoutSource() is fxr)
        {
            return false;
        }

        if (this.GetShapeLayout().IsEmpty())
        {
            return false;
        }

        if (this.GetShapeLayout().IsFloating && this.GetShapeLayout().IsDecorative())
        {
            return false;
        }

        if ((int)this.apzm().GetDocumentNode().dlea() <= 11 && this.GetShapeLayout().IsInlineShape() && this.GetShapeLayout().IsFloating && this.apzm().Parent().Parent().Kind() == DocumentPartKinds.Cell && !this.GetShapeLayout().NeedsResize())
        {
            return false;
        }
        return true;
    }
    private LayoutMode3 GetLayoutMode()
    {
        return this.apzm().GetDocumentNode().dlea();
    }
    private TextboxNode GetTextbox()
    {
        // Assumes the owning entity from apzm() is a TextboxNode; the cast throws
        // InvalidCastException otherwise, and GetShapeNode and the builders all rely on it.
        return (TextboxNode)(object)this.apzm();
    }
    internal ZenbeMex.Node GetShapeNode()
    {
        return this.GetTextbox().GetNode();
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Drawing.PointF ajlq()
    {
        // Falls back to the base position unless ajlu().fase().ddup().cbtd() holds and
        // EditContext.alky finds a context. In that case, the position is the context's allp()
        // converted by UnitConverter4.dorp, with ajlc() added to Y only.
        if (!this.ajlu().fase().ddup().cbtd())
        {
            return base.ajlq();
        }

        EditContext split = EditContext.alky((LayoutEntity)this.ajlu());
        if (split == null)
        {
            return base.ajlq();
        }

        System.Drawing.PointF nv = UnitConverter4.dorp(split.allp());
        return new System.Drawing.PointF(nv.X, nv.Y + this.ajlc());
    }
    internal string GetAlternativeText()
    {
        // Returns the shape's AlternativeText when the adapter's node is a ShapeBase, and an empty
        // string for any other node.
        ShapeLayoutBase2 chartPainterHelper_PreviousState = ((TextboxNode)(object)this.ajlu()).GetNodeAdapter();
        if ((object)chartPainterHelper_PreviousState.GetNode() is ZenbeMex.Drawing.ShapeBase)
        {
            return ((ZenbeMex.Drawing.ShapeBase)(object)chartPainterHelper_PreviousState.GetNode()).AlternativeText;
        }
        return string.Empty;
    }
    internal override System.Drawing.RectangleF fjsg
    {
        get;
    }
    internal bool NeedsSeparateLayer()
    {
        // Needs its own layer when bpxv() is true or the item has line content; HasLineContent is
        // evaluated only when bpxv() is false.
        return this.bpxv() || this.HasLineContent();
    }
    private bool HasLineContent()
    {
        ZenbeMex.Drawing.ShapeBase shape = (object)this.GetShapeNode() as ZenbeMex.Drawing.ShapeBase;
        // object.Equals against a boxed true means a missing or non-Boolean value for property
        // 1343 counts as not 3D. Line content then needs a positive bdda() count, fari() true and
        // no 3D flag.
        bool is3d = shape != null && shape.fevz() != null && object.Equals((object)true, shape.fevz().eeky(1343));
        return this.ajlu().GetLine().bdda() > 0 && this.ajlu().fari() && !is3d;
    }
    private ShapeLayoutBase2 GetShapeLayout()
    {
        // Builds the layout from the current shape node on the first call and returns the stored
        // one afterward, so a different node later on is not picked up here.
        if (this.shapeLayout == null)
        {
            this.shapeLayout = ShapeLayoutBase2.CreateLayout(this.GetShapeNode());
        }
        return this.shapeLayout;
    }
}
/// <summary>A consumer that simply adds each key-value pair to an output dictionary.</summary>
/// <typeparam name="T0">The dictionary type this instance is applicable for.</typeparam>
/// <typeparam name="T1">The key type.</typeparam>
/// <typeparam name="T2">The value type.</typeparam>
internal sealed class DictionaryEntryConsumer<T0, T1, T2> : jgj<T0, T1, T2> where T0 : System.Collections.Generic.IReadOnlyDictionary<T1, T2>
{
    /// <summary>
    /// Computed once per instance. It is true when a Dictionary&lt;T1, T2&gt; can be stored in a
    /// T0, for example when T0 is IReadOnlyDictionary&lt;T1, T2&gt; itself. It is false when T0 is
    /// ReadOnlyDictionary&lt;T1, T2&gt;, for example.
    /// </summary>
    private readonly bool isDictionaryAssignable = typeof(T0).IsAssignableFrom(typeof(System.Collections.Generic.Dictionary<T1, T2>));
    public DictionaryEntryConsumer()
    {
    }
    /// <summary>
    /// Writes through the indexer, so a repeated key replaces the earlier value instead of
    /// throwing. The cast relies on aubj having already placed a Dictionary&lt;T1, T2&gt; in
    /// output.bwei.cpcm.
    /// </summary>
    protected override void aubi(T1 key, in T2 value, SerializationContext context, ref WriterState output)
    {
        ((System.Collections.Generic.Dictionary<T1, T2>)output.bwei.cpcm)[key] = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool zqh()
    {
        return false;
    }
    /// <summary>
    /// Starts each collection with a new empty Dictionary&lt;T1, T2&gt;, which aubi then fills.
    /// When T0 cannot hold a Dictionary, ErrorReporter3.epis is called before that assignment.
    /// </summary>
    protected override void aubj(ref ValueReader c, [CollectionBuilder] ref WriterState o)
    {
        if (!this.isDictionaryAssignable)
        {
            ErrorReporter3.epis(this.aaky(), ref c, ref o);
        }
        o.bwei.cpcm = new System.Collections.Generic.Dictionary<T1, T2>();
    }
}
/// <summary>
/// Writes a drawing state through the DocumentWriter from WriteContext.fazw(). Each helper opens an
/// element with brdo and closes it with brdp under the same name, so every start and end must stay
/// paired.
/// </summary>
internal static class DataWriter
{
    /// <summary>
    /// Root form: brdm opens the root with two namespace declarations whose part names depend on
    /// Strict mode. The four sections follow in a fixed order, and brdm() without arguments closes
    /// the root.
    /// </summary>
    internal static void WriteDataModel(DrawingState theme, string theme2, WriteContext h)
    {
        DocumentWriter w = h.fazw();
        bool alt_uri = h.GetWarningInfo() == ExportMode3.Strict;
        w.brdm(StringTable.cgza(1247591557));
        w.eycp(StringTable.cgza(1247591959), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram, alt_uri));
        w.eycp(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, alt_uri));
        DataWriter.WritePoints(theme.GetFillPaths(), h);
        DataWriter.WriteConnections(theme.GetStrokes(), h);
        DataWriter.WriteBackground(theme.GetLineFormat(), h);
        DataWriter.WriteWhole(theme.GetFillFormat(), h);
        // The background image label is applied to an entry of theme.aybg() before WriteItemsNamed
        // writes that collection, so the new label reaches the output; running it after the items
        // write would leave the written label unchanged.
        DataWriter.ApplyBackgroundImage(theme, theme2);
        DrawingWriter.WriteItemsNamed(StringTable.cgza(1247592513), theme.aybg(), (AttributeWriter2)h);
        w.brdm();
    }
    /// <summary>
    /// Embedded form: a null theme writes nothing. Otherwise the same four sections are wrapped in
    /// localName plus an inner element, with the lock flag but without namespace declarations,
    /// background image or named items.
    /// </summary>
    internal static void WriteDataModelElement(string localName, DrawingState theme, WriteContext h)
    {
        if (theme != null)
        {
            DocumentWriter id = h.fazw();
            id.brdo(localName);
            id.WriteFlagIfSet(StringTable.cgza(1247597193), theme.GetIsLocked());
            id.brdo(StringTable.cgza(1247591557));
            DataWriter.WritePoints(theme.GetFillPaths(), h);
            DataWriter.WriteConnections(theme.GetStrokes(), h);
            DataWriter.WriteBackground(theme.GetLineFormat(), h);
            DataWriter.WriteWhole(theme.GetFillFormat(), h);
            id.brdp(StringTable.cgza(1247591557));
            id.brdp(localName);
        }
    }
    /// <summary>
    /// The container element is written before and after the loop regardless of count, so an empty
    /// array still yields an empty container.
    /// </summary>
    private static void WritePoints(ChildItem[] clrMap, WriteContext h)
    {
        DocumentWriter id = h.fazw();
        id.brdo(StringTable.cgza(1247591529));
        foreach (ChildItem map in clrMap)
        {
            DataWriter.WritePoint(map, h);
        }
        id.brdp(StringTable.cgza(1247591529));
    }
    private static void WritePoint(ChildItem map, WriteContext h)
    {
        // A point without an afwj() partner is written plainly. With a partner, an outer element
        // carries the afwl() attributes, an inner one carries the afwk() attributes and this
        // point, and a sibling element holds the partner point.
        if (map.afwj() == null)
        {
            DataWriter.WritePointCore(map, h);
        }
        else
        {
            DocumentWriter id = h.fazw();
            id.brdo(StringTable.cgza(1247594015));
            foreach (string key in map.afwl().Keys)
            {
                id.eycp(key, map.afwl()[key]);
            }
            id.brdo(StringTable.cgza(1247593974));
            foreach (string key in map.afwk().Keys)
            {
                id.eycp(key, map.afwk()[key]);
            }

            DataWriter.WritePointCore(map, h);
            id.brdp(StringTable.cgza(1247593974));
            id.brdo(StringTable.cgza(1247593905));
            // The partner goes straight to WritePointCore, so its own afwj() is never followed and
            // nesting stops at one level.
            DataWriter.WritePointCore(map.afwj(), h);
            id.brdp(StringTable.cgza(1247593905));
            id.brdp(StringTable.cgza(1247594015));
        }
    }
    private static void WritePointCore(ChildItem map, WriteContext h)
    {
        DocumentWriter id = h.fazw();
        // Attributes come first in a fixed order (identifier, type kind, second identifier),
        // followed by the property set, report, element and named items as children.
        id.brdo(StringTable.cgza(1247591513));
        id.eycp(StringTable.cgza(1247599997), EnumTables.FormatIdentifier(map.afwd()));
        id.eycm(StringTable.cgza(1247136171), EnumTables.FormatTypeKind(map.afwe()), StringTable.cgza(1247158828));
        id.eycm(StringTable.cgza(1247599884), EnumTables.FormatIdentifier(map.afwf()), StringTable.cgza(1247081335));
        DataWriter.WritePropertySet(map.afwi(), h);
        ReportWriter.WriteReport(StringTable.cgza(1247592513), (IDocumentStyles)map.afwh(), (AttributeWriter2)h);
        DocumentWriter3.WriteElement(StringTable.cgza(1247591508), map.afwg(), (AttributeWriter2)h);
        DrawingWriter.WriteItemsNamed(StringTable.cgza(1247592513), map.aybg(), (AttributeWriter2)h);
        id.brdp(StringTable.cgza(1247591513));
    }
    private static void WritePropertySet(wtr element, WriteContext h)
    {
        // A null element writes nothing. Otherwise each key is tried in the listed order, so the
        // output attribute order follows this sequence and keys without a slot are left out.
        if (element == null)
        {
            return;
        }

        DocumentWriter iw = h.fazw();
        iw.brdo(StringTable.cgza(1247591488));
        SlotTable styleOpts = element.ewfo();
        DataWriter.WritePropertyAttribute(cnz.Subdued, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Colorful1, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Colorful2, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Colorful3, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Colorful4, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Accent1, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Accent2, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Accent3, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Accent4, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Accent5, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Accent6, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Transparent, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.White, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.BlackText, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.DarkBlueText, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.BlueText, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.NoStyle, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.TransparentNoBorder, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Outline, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Full, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.Effect, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.TargetLnWidth, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.TargetFillClr, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.TargetEffects, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.AlphaModFix, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.RelMod, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.AllowOverlap, styleOpts, iw);
        DataWriter.WritePropertyAttribute(cnz.AutoText, styleOpts, iw);
        ElementWriter3.dbcs(StringTable.cgza(1247591472), element.ewfm(), h);
        ContainerRenderer.dcln(StringTable.cgza(1247592513), element.ewfn(), h);
        iw.brdp(StringTable.cgza(1247591488));
    }
    private static void WritePropertyAttribute(cnz key, SlotTable options, DocumentWriter iw)
    {
        // A null slot writes nothing. Subdued is formatted as an identifier. Full, Effect,
        // TargetFillClr, TargetEffects, AlphaModFix, RelMod, AllowOverlap and AutoText go through
        // FormatPercent and must hold a boxed int, since unboxing anything else throws
        // InvalidCastException. The remaining keys pass the raw object to eycn.
        object value = options.GetSlot(key);
        if (value == null)
        {
            return;
        }

        // Strict mode only affects the FormatPercent cases, where it is passed on to the final
        // formatting step.
        bool alt_uri = iw.GetMode() == ExportMode3.Strict;
        switch (key)
        {
            case cnz.Subdued:
                {
                    iw.eycp(StringTable.cgza(1247599860), EnumTables.FormatIdentifier((RecordBase)value));
                    return;
                }
            case cnz.Colorful1:
                {
                    iw.eycn(StringTable.cgza(1247599816), value);
                    return;
                }
            case cnz.Colorful2:
                {
                    iw.eycn(StringTable.cgza(1247599764), value);
                    return;
                }
            case cnz.Colorful3:
                {
                    iw.eycn(StringTable.cgza(1247599737), value);
                    return;
                }
            case cnz.Colorful4:
                {
                    iw.eycn(StringTable.cgza(1247599726), value);
                    return;
                }
            case cnz.Accent1:
                {
                    iw.eycn(StringTable.cgza(1247599801), value);
                    return;
                }
            case cnz.Accent2:
                {
                    iw.eycn(StringTable.cgza(1247599642), value);
                    return;
                }
            case cnz.Accent3:
                {
                    iw.eycn(StringTable.cgza(1247599786), value);
                    return;
                }
            case cnz.Accent4:
                {
                    iw.eycn(StringTable.cgza(1247599636), value);
                    return;
                }
            case cnz.Accent5:
                {
                    iw.eycn(StringTable.cgza(1247599771), value);
                    return;
                }
            case cnz.Accent6:
                {
                    iw.eycn(StringTable.cgza(1247599622), value);
                    return;
                }
            case cnz.Transparent:
                {
                    iw.eycn(StringTable.cgza(1247597518), value);
                    return;
                }
            case cnz.White:
                {
                    iw.eycn(StringTable.cgza(1247597490), value);
                    return;
                }
            case cnz.BlackText:
                {
                    iw.eycn(StringTable.cgza(1247597485), value);
                    return;
                }
            case cnz.DarkBlueText:
                {
                    iw.eycn(StringTable.cgza(1247597552), value);
                    return;
                }
            case cnz.BlueText:
                {
                    iw.eycn(StringTable.cgza(1247599699), value);
                    return;
                }
            case cnz.NoStyle:
                {
                    iw.eycn(StringTable.cgza(1247599834), value);
                    return;
                }
            case cnz.TransparentNoBorder:
                {
                    iw.eycn(StringTable.cgza(1247597538), value);
                    return;
                }
            case cnz.Outline:
                {
                    iw.eycn(StringTable.cgza(1247597532), value);
                    return;
                }
            case cnz.Full:
                {
                    iw.eycp(StringTable.cgza(1247597461), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.Effect:
                {
                    iw.eycp(StringTable.cgza(1247597444), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.TargetLnWidth:
                {
                    iw.eycn(StringTable.cgza(1247597465), value);
                    return;
                }
            case cnz.TargetFillClr:
                {
                    iw.eycp(StringTable.cgza(1247599680), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.TargetEffects:
                {
                    iw.eycp(StringTable.cgza(1247599669), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.AlphaModFix:
                {
                    iw.eycp(StringTable.cgza(1247597419), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.RelMod:
                {
                    iw.eycp(StringTable.cgza(1247597392), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.AllowOverlap:
                {
                    iw.eycp(StringTable.cgza(1247597373), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
            case cnz.AutoText:
                {
                    iw.eycp(StringTable.cgza(1247597351), DataWriter.FormatPercent((int)value, alt_uri));
                    return;
                }
        }
    }
    private static string FormatPercent(int value, bool alt_uri)
    {
        // Widens the int to double, converts it with AngleConverter.bjre, and then formats the
        // converted value with bjrd using the Strict flag.
        return AngleConverter.bjrd(AngleConverter.bjre((double)value), alt_uri);
    }
    private static void WriteConnections(ued[] gradStsLst, WriteContext h)
    {
        // A null array writes nothing at all, not even the container; an empty array writes an
        // empty container.
        if (gradStsLst == null)
        {
            return;
        }

        DocumentWriter id = h.fazw();
        id.brdo(StringTable.cgza(1247591455));
        foreach (ued gs in gradStsLst)
        {
            DataWriter.WriteConnection(gs, h);
        }
        id.brdp(StringTable.cgza(1247591455));
    }
    private static void WriteConnection(ued gs, WriteContext h)
    {
        // One connection becomes a single element with attributes in fixed order. The last
        // optional attribute receives string.Empty as its third argument, while the other eycm
        // calls receive table strings.
        DocumentWriter id = h.fazw();
        id.brdo(StringTable.cgza(1247591438));
        id.eycp(StringTable.cgza(1247599997), EnumTables.FormatIdentifier(gs.ekjs()));
        id.eycm(StringTable.cgza(1247136171), EnumTables.FormatChannelKind(gs.ekjt()), StringTable.cgza(1247158895));
        id.eycp(StringTable.cgza(1247599983), EnumTables.FormatIdentifier(gs.ekjw()));
        id.eycp(StringTable.cgza(1247599963), EnumTables.FormatIdentifier(gs.ekju()));
        id.eyco(StringTable.cgza(1247599958), gs.ekjx());
        id.eyco(StringTable.cgza(1247599937), gs.ekjv());
        id.eycm(StringTable.cgza(1247599923), EnumTables.FormatIdentifier(gs.ekjy()), StringTable.cgza(1247081335));
        id.eycm(StringTable.cgza(1247599906), EnumTables.FormatIdentifier(gs.ekjz()), StringTable.cgza(1247081335));
        id.eycm(StringTable.cgza(1247599889), gs.ekka(), string.Empty);
        id.brdp(StringTable.cgza(1247591438));
    }
    private static void WriteBackground(mvg seg, WriteContext h)
    {
        DocumentWriter frw = h.fazw();
        frw.brdo(StringTable.cgza(1247589368));
        // The first child is skipped when its kind is TextRunKind.dType6, whereas the cxkf() part
        // below is passed to ReportWriter5 in every case.
        if (seg.cxke().ajsp() != TextRunKind.dType6)
        {
            DocumentXmlWriter2.WriteNode(seg.cxke(), (AttributeWriter2)h, false);
        }
        ReportWriter5.WriteElement(seg.cxkf(), (AttributeWriter2)h, false);
        frw.brdp(StringTable.cgza(1247589368));
    }
    private static void WriteWhole(ejf seg, WriteContext h)
    {
        DocumentWriter frw = h.fazw();
        frw.brdo(StringTable.cgza(1247589355));
        // The attribute from ayns() is written through AttributeWriter before the aynt() child
        // element, inside the same wrapper.
        AttributeWriter.axko(StringTable.cgza(1247594184), seg.ayns(), (AttributeWriter2)h);
        ReportWriter5.WriteElement(seg.aynt(), (AttributeWriter2)h, false);
        frw.brdp(StringTable.cgza(1247589355));
    }
    private static void ApplyBackgroundImage(DrawingState theme, string imageRId)
    {
        // The entry is looked up only when theme.cqbe() is true and StringHelper.dwlf accepts
        // imageRId. A missing entry is left alone, and an existing one is relabeled with imageRId.
        if (!theme.cqbe())
        {
            return;
        }

        if (StringHelper.dwlf(imageRId))
        {
            DocumentEntry background = theme.aybg()[StringTable.cgza(1246924128)];
            if (background != null)
            {
                background.Label(imageRId);
            }
        }
    }
}
