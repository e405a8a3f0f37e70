/// <summary>
/// Prepares the options, outline and placement matrices for drawing the EscherShapeBase given to
/// the constructor. CreateRenderContext sizes the shape with GetShapeScale and packs that size, the
/// pen, the brush, a RenderContext6 and a text measurer into ShapeOptions. ApplyContextEffects
/// turns a DocumentModel into a ShapeGroup of contours and may add an outline; ApplyTransforms or
/// ApplyTransformWithFlip then place that group, and RenderShape derives effect options from its
/// bounds. GetShapeScale sets scaleApplied when it multiplies a group shape's size by its
/// ancestors' scale, and GetEffectiveScale reads that flag to apply the reciprocal, so
/// GetShapeScale has to run before the transform methods for the two to cancel.
/// </summary>
internal class LayoutRenderer
{
private bool scaleApplied;
private readonly EscherShapeBase shape;
protected LayoutOptions3 fill;
protected DocumentSettingsSet outline;

public LayoutRenderer(EscherShapeBase target)
{
shape = target;
}

protected ShapeOptions CreateRenderContext(BuildInput input)
{
return BuildRenderContext(GetShapeScale(), input, (ITextMeasurer2)shape.Run().bvsi());
}

protected ShapeOptions BuildRenderContext(System.Drawing.SizeF size, BuildInput input, ITextMeasurer2 measurer)
{
// The context is filled in a fixed order: shape bounds, the input's czkf value and the shape
// center through cxzb, then czkg and czkh, and last dqgz().feqp() through cxzb again.
RenderContext6 context = CreateShapeState(input.czkd());
context.cxzb(shape.fkgs.GetBounds());
context.cxzb(input.czkf());
context.cxzb(shape.fkgs.GetCenter());
context.cxzc(input.czkg());
context.cxzd(input.czkh());
context.cxzb(shape.dqgz().feqp());
return new ShapeOptions(size.Width, size.Height, shape.Pen(), shape.Brush(), context, measurer);
}

protected RenderContext6 CreateShapeState(IStyleCollection styles)
{
ServiceContainer services = shape.Font();
// A shape with no ServiceContainer gets a new empty one, so RenderContext6 never receives null
// services.
if (services == null)
{
services = new ServiceContainer();
}
return new RenderContext6((IColorSource)shape, styles, services);
}

protected ShapeGroup ApplyContextEffects(DocumentModel model, ShapeOptions options)
{
ShapeGroup group = ShapeVisitorHost.BuildContours(model, (ITextMeasure)options);
group = InflateOutline(options, group);
return group;
}

protected System.Drawing.SizeF GetShapeScale()
{
double width, height;
ShapeTransform2 transform = shape.fkgs;
TextFrameShape textFrame = shape as TextFrameShape;
// The dqgz() bounds replace the transform size only for a top-level TextFrameShape whose asbp() is
// false, whose wrap mode is not None and whose dqgz().feqe() is set.
bool useBounds = shape.dqgz().IsTopLevel && textFrame != null && !shape.asbp() && textFrame.GetTextBoxOptions().eyqh() != ZenbeMex.Drawing.TextBoxWrapMode.None && shape.dqgz().feqe() != null;
System.Drawing.RectangleF bounds;
double widthValue;
if (!useBounds)
{
widthValue = transform.GetWidth();
}
else
{
bounds = shape.dqgz().Bounds;
widthValue = UnitConverter.dprz(bounds.Width);
}
width = widthValue;
double heightValue;
if (!useBounds)
{
heightValue = transform.GetHeight();
}
else
{
bounds = shape.dqgz().Bounds;
heightValue = UnitConverter.dprz(bounds.Height);
}
height = heightValue;
System.Drawing.SizeF groupScale = ComputeGroupScale(shape.dqgz());
// Parent scaling is folded in only for group shapes, and only when efpg says an axis is not 1; a
// 100 by 50 group under parents scaling X by 2 and Y by 0.5 becomes 200 by 25 and sets
// scaleApplied.
if (!MathUtil.efpg(groupScale.Width, 1f) || !MathUtil.efpg(groupScale.Height, 1f))
{
if (shape.IsGroup())
{
scaleApplied = true;
width *= groupScale.Width;
height *= groupScale.Height;
}
}
return new System.Drawing.SizeF((float)width, (float)height);
}

/// <summary>
/// Null children are skipped, DrawingShape children get both fill sources adjusted, and any other
/// node goes to RenderNode; the group's own matrix is set last.
/// </summary>
protected void ApplyTransforms(wkp transformer, ShapeGroup group)
{
int index;
Drawable node;
DrawingShape drawing;
syp transform;
System.Drawing.SizeF scale = GetEffectiveScale();
transform = transformer.etuq(scale.Width, scale.Height);
for (index = 0; index < group.ahss(); index++)
{
node = group[index];
if (node != null)
{
drawing = node as DrawingShape;
if (drawing != null)
{
ApplyPairTransforms(drawing, transformer);
}
else
{
RenderNode(node, transformer);
}
}
}
group.bcgj(transform.ecge());
}

protected void ApplyTransformWithFlip(wkp transformer, ShapeGroup group, bool keepRotation)
{
double savedSecond;
syp transform;
double savedFirst, savedRotation;
System.Drawing.SizeF scale = GetEffectiveScale();
savedFirst = transformer.etur().zoh();
savedSecond = transformer.etur().zoi();
savedRotation = transformer.etur().zok();
// Without keepRotation, zof is cleared and zoe and zoj set to 1 for this one etuq call; with it,
// zoe and zoj both take the saved zoi value. The saved values are written back right after the
// build.
if (!keepRotation)
{
transformer.etur().zof(0d);
transformer.etur().zoe(1d);
transformer.etur().zoj(1d);
}
else
{
transformer.etur().zoe(savedSecond);
transformer.etur().zoj(savedSecond);
}
transform = transformer.etuq(scale.Width, scale.Height);
if (!keepRotation)
{
transformer.etur().zof(savedRotation);
}
transformer.etur().zoe(savedFirst);
transformer.etur().zoj(savedSecond);
// An existing group matrix is kept and combined with the new one using MatrixOrder.Prepend; a
// group without one takes the new matrix.
if (group.bcgj() == null)
{
group.bcgj(transform.ecgd());
}
else
{
group.bcgj().elfp(transform.ecgd(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
}
}

protected EffectOptions RenderShape(EscherShapeBase target, ShapeGroup group, ShapeOptions options)
{
BoundsCalculator calculator = new BoundsCalculator();
EffectOptions effects;
System.Drawing.RectangleF bounds = calculator.dtwu((Drawable)group);
// Top-level shapes use evjb of the contour bounds as origin; nested ones use the middle of the
// bounds size, (40, 20) for bounds 80 by 40.
System.Drawing.PointF origin = target.dqgz().IsTopLevel ? GeometryHelper3.evjb(bounds) : new System.Drawing.PointF(bounds.Width / 2f, bounds.Height / 2f);
bool nested = HasNestedGroup(target, group);
System.Drawing.PointF center = new System.Drawing.PointF((float)(target.dqgu() / 2), (float)(target.dqgv() / 2));
effects = CreateRenderedShape(target, center, origin, fill, outline, options);
if (effects != null)
{
effects.artv(nested);
}
return effects;
}

private static bool HasNestedGroup(EscherShapeBase target, ShapeGroup group)
{
bool result = false;
// Only the first child is examined, and only when the target's type is Group.
if (target.annz() == ShapeType2.Group && group.ahss() > 0)
{
ShapeGroup inner = group[0] as ShapeGroup;
if (inner != null && inner.bcgn())
{
result = true;
}
}
return result;
}

protected EffectOptions CreateRenderedShape(EscherShapeBase target, System.Drawing.PointF center, System.Drawing.PointF origin, LayoutOptions3 options, DocumentSettingsSet settings, ShapeOptions shapeOptions)
{
if (!qlk.dpxe(options, outline))
{
return null;
}
return FormatHelper2.dqci(target, center, origin, options, settings, GeometryHelper.djgu(options.FirstOptions().dzyr()), shapeOptions);
}

private ShapeGroup InflateOutline(ShapeOptions options, ShapeGroup group)
{
RenderContext6 context = options.exdy();
System.Drawing.RectangleF bounds = context.cxze();
// The group is returned untouched when there is no outline, its cupa() is 0, or efpi holds for the
// bounds width or height.
if (outline == null || outline.cupa() == 0d || MathUtil.efpi(bounds.Width) || MathUtil.efpi(bounds.Height))
{
return group;
}
ColorValue2 color = ColorValue2.dhwv;
if (outline.cuox() != null)
{
color = outline.cuox().fbvb(context.cxzc(), context.cxzd());
}
NodeWriter2 writer = new NodeWriter2(color, (float)outline.cupa());
return ShapeOutlineInflater.Apply(group, writer, bounds);
}

/// <summary>
/// The reciprocal of the ancestors' scale is returned only after GetShapeScale enlarged this group
/// shape and its dqgw() is a ShapeBase; X 2 and Y 0.5 give 0.5 and 2. Every other case yields 1 by
/// 1.
/// </summary>
private System.Drawing.SizeF GetEffectiveScale()
{
if (!scaleApplied || !shape.IsGroup())
{
return new System.Drawing.SizeF(1f, 1f);
}
if (!(shape.dqgw() is ZenbeMex.Drawing.ShapeBase))
{
return new System.Drawing.SizeF(1f, 1f);
}
return GetInverseScale(shape.dqgz());
}

protected void ApplyPairTransforms(DrawingShape drawing, wkp transformer)
{
ApplyMatrixTo(drawing.dbye(), transformer);
ApplyMatrixTo(drawing.dbyd(), transformer);
}

protected void ApplyMatrixTo(PathData path, wkp transformer)
{
path.aegy(GetTransformMatrix(transformer, true));
}

protected TransformMatrix GetTransformMatrix(wkp transformer, bool keepRotation)
{
System.Drawing.SizeF scale = GetEffectiveScale();
return transformer.etuq(scale.Width, scale.Height, keepRotation).ecgd();
}

protected internal static System.Drawing.SizeF GetInverseScale(ZenbeMex.Drawing.ShapeBase target)
{
System.Drawing.SizeF scale = ComputeGroupScale(target);
// An axis for which efpi holds gets 1 instead of a reciprocal; a scale of 4 on X gives 0.25.
float inverseWidth = !MathUtil.efpi(scale.Width) ? 1f / scale.Width : 1f;
float inverseHeight = !MathUtil.efpi(scale.Height) ? 1f / scale.Height : 1f;
return new System.Drawing.SizeF(inverseWidth, inverseHeight);
}

/// <summary>
/// Multiplies in the scale of each GroupShape ancestor; with no group parent the result is 1 by 1.
/// The swap flag flips whenever the level below a group is quarter-turned after flip correction,
/// and while set that group's Y scale feeds X. If only the shape itself is quarter-turned, a parent
/// scaling X by 2 and Y by 3 contributes 3 to X and 2 to Y.
/// </summary>
protected internal static System.Drawing.SizeF ComputeGroupScale(ZenbeMex.Drawing.ShapeBase target)
{
ZenbeMex.Drawing.ShapeBase current = target;
ZenbeMex.Drawing.GroupShape group = current.ParentNode as ZenbeMex.Drawing.GroupShape;
float scaleX = 1f;
float scaleY = 1f;
bool swapped = false;
for (; group != null; group = group.ParentNode as ZenbeMex.Drawing.GroupShape)
{
if (ShapeTransformer.IsQuarterTurned(GetFlippedRotation((float)current.Rotation, current.FlipOrientation)))
{
swapped = !swapped;
}
if (swapped)
{
scaleX *= group.feqe().fkgs.GetScaleY();
scaleY *= group.feqe().fkgs.GetScaleX();
}
else
{
scaleX *= group.feqe().fkgs.GetScaleX();
scaleY *= group.feqe().fkgs.GetScaleY();
}
current = group;
}
return new System.Drawing.SizeF(scaleX, scaleY);
}

private static float GetFlippedRotation(float rotation, ZenbeMex.Drawing.FlipOrientation flip)
{
if (flip == ZenbeMex.Drawing.FlipOrientation.Horizontal || flip == ZenbeMex.Drawing.FlipOrientation.Vertical)
{
rotation = -rotation;
}
return rotation;
}

/// <summary>
/// Unless elga() holds for the parent matrix, a translation is appended by minus the shape's left
/// or top plus the shift between its mapped center and its midpoint: center and midpoint (50, 50)
/// mapped by scale 2 to (100, 100) shift by 50, so left 10 gives -60 on X.
/// </summary>
protected static TransformMatrix GetShapeMatrix(EscherShapeBase target)
{
TransformMatrix matrix = GetParentGroupMatrix((CloneableNode3)target);
if (matrix.elga())
{
return matrix;
}
ShapeTransform2 transform = target.fkgs;
System.Drawing.PointF midpoint;
float offsetX, offsetY;
System.Drawing.PointF center = matrix.elfp(transform.GetCenter());
float centerX = center.X;
midpoint = transform.GetMidpoint();
offsetX = centerX - midpoint.X;
float centerY = center.Y;
midpoint = transform.GetMidpoint();
offsetY = centerY - midpoint.Y;
matrix.elfp(-(offsetX + (float)transform.GetLeft()), -(offsetY + (float)transform.GetTop()), System.Drawing.Drawing2D.MatrixOrder.Append);
return matrix;
}

private static TransformMatrix GetParentGroupMatrix(CloneableNode3 node)
{
ZenbeMex.Drawing.GroupShape group = node.dqgw() as ZenbeMex.Drawing.GroupShape;
if (group == null)
{
return new TransformMatrix();
}
ShapeTransform2 transform = group.feqe().fkgs;
TransformMatrix matrix = new TransformMatrix();
matrix.elfq(transform.GetScaleX(), transform.GetScaleY(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
if (group.ParentNode != null && group.ParentNode.NodeType == ZenbeMex.NodeType.GroupShape)
{
// GetShapeMatrix and this method call each other once per nested ancestor group.
matrix.elfp(GetShapeMatrix(group.feqe()), System.Drawing.Drawing2D.MatrixOrder.Append);
}
return matrix;
}

private void ApplyMatrixTo(FillSource2 source, wkp transformer)
{
if (source == null)
{
return;
}
// Image fills take the transformer matrix without rotation; every other kind takes the shape's
// position matrix. Nothing changes when TransformMatrix.elfp(matrix) returns true.
TransformMatrix matrix = source.efxw() == ShapeKind2.Image ? GetTransformMatrix(transformer, false) : GetShapeMatrix(shape);
if (TransformMatrix.elfp(matrix))
{
return;
}
ShapeKind2 kind = source.efxw();
GradientSource gradient;
switch (kind)
{
case ShapeKind2.PathGradient:
if (((BrushTarget)source).byju() == System.Drawing.Drawing2D.WrapMode.Clamp)
{
((BrushTarget)source).byjt().elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
}
return;
case ShapeKind2.LinearGradient:
gradient = (GradientSource)source;
// An aquv() of 0 or 180 maps the gradient's dspv value through the matrix; other values append the
// matrix instead.
if (MathUtil.efpr(shape.Brush().aquv()) || MathUtil.efpg(180d, shape.Brush().aquv()))
{
gradient.dspv(GeometryHelper3.evjb(gradient.dspv(), matrix));
}
else
{
gradient.byjt().elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
}
return;
case ShapeKind2.Texture:
((TextureBrush2)source).byjt().elfp(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
return;
case ShapeKind2.Image:
BitmapImage image = (BitmapImage)source;
image.doht().aegy(matrix);
image.doht(matrix.elfp(image.dohu()));
return;
default:
return;
}
}

protected virtual void RenderNode(Drawable node, wkp transformer)
{
}
}
