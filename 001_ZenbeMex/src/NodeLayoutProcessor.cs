/*
 * Wraps drawing output in shape groups and runs it through optional effect filters, which are
 * chosen from child definitions keyed by NodeKind7. The static Process and ProcessShape methods
 * measure the input's bounds, build a FilterContext, and hand off to ProcessBuilder or
 * AppendShape. Those two skip all work when there is nothing to apply and otherwise call
 * ApplyEffects. ApplyEffects chains the style, shadow, transform, overlay, marker-split,
 * projection, option, stroke and rotated-text passes. It then stacks the resulting groups in a
 * fixed order, either in a new group or inserted into a target group. A filter pass yields null
 * when the theme disables effects or when the matching child is missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;

internal sealed class NodeLayoutProcessor
{
	/// <summary>
	/// Child effect definitions indexed by NodeKind7. When this is null, every filter lookup yields
	/// null.
	/// </summary>
	private readonly ContainerNode children;

	private readonly FilterContext context;

	protected NodeLayoutProcessor(ContainerNode children, FilterContext context)
	{
		this.children = children;
		this.context = context;
	}

	internal static DrawingBuilder Process(ContainerNode children, DrawingBuilder builder, IStyleCollection styles, bool firstFlag)
	{
		// Uses no effects, FillKind.Default and a false second flag; the next overload then
		// supplies ContextOptions2.Point.
		return Process(children, builder, styles, null, FillKind.Default, firstFlag, false);
	}

	internal static DrawingBuilder Process(ContainerNode children, DrawingBuilder builder, IStyleCollection styles, EffectOptions effects, FillKind fillKind, bool firstFlag, bool secondFlag)
	{
		return Process(children, builder, styles, ContextOptions2.Point, effects, fillKind, firstFlag, secondFlag);
	}

	internal static DrawingBuilder Process(ContainerNode children, DrawingBuilder builder, IStyleCollection styles, ContextOptions2 options, EffectOptions effects, FillKind fillKind, bool firstFlag, bool secondFlag)
	{
		// A theme whose eiym is nty.Disabled returns the builder untouched, before any bounds are
		// measured.
		if (styles.GetTheme().eiym() == nty.Disabled)
		{
			return builder;
		}
		BoundsCalculator boundsCalculator = new BoundsCalculator(true);
		RectangleF rect = boundsCalculator.dtwu((Drawable)builder);
		FilterContext filterContext = new FilterContext(styles, rect, options, effects, fillKind, firstFlag, secondFlag);
		NodeLayoutProcessor processor = new NodeLayoutProcessor(children, filterContext);
		return processor.ProcessBuilder(builder);
	}

	internal static void ProcessShape(ContainerNode children, DrawingShape shape, ShapeGroup target, IStyleCollection styles, ContextOptions2 options, EffectOptions effects, bool firstFlag)
	{
		RectangleF rect = new BoundsCalculator().dtwu((Drawable)shape);
		FilterContext filterContext = new FilterContext(styles, rect, options, effects, FillKind.Default, firstFlag, false);
		// There is no up-front disabled check on this path; with effects disabled, each filter
		// pass returns null and the shape still ends up in target.
		new NodeLayoutProcessor(children, filterContext).AppendShape(shape, target);
	}

	private DrawingBuilder ProcessBuilder(DrawingBuilder builder)
	{
		// The builder is returned unchanged only when eiyn is sg.None, there are no children, and
		// aehy is null or its aruw is false.
		if (context.aehp().GetTheme().eiyn() == sg.None && (children == null || children.acac() == 0) && (context.aehy() == null || !context.aehy().aruw()))
		{
			return builder;
		}
		// The builder is wrapped in a new parentless group so that every effect works on one
		// container; the result is a new group, not the builder itself.
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(builder);
		group.bcgj(new TransformMatrix());
		return ApplyEffects(group, null, false);
	}

	private void AppendShape(DrawingShape shape, ShapeGroup target)
	{
		// With no children and no aehy, the shape is appended directly; with no children but an
		// aehy, it still goes through ApplyEffects.
		if (children == null || children.acac() == 0)
		{
			if (context.aehy() == null)
			{
				target.ahsr(shape);
				return;
			}
		}
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(shape);
		group.bcgj(new TransformMatrix());
		ApplyEffects(group, target, true);
	}

	private bool IsRotatedOutOfPlane()
	{
		// Returns true only when aehy exists, is not Inline, has arur false, and has artn or arto
		// whose magnitude passes efpg against 90. ApplyEffects then returns an empty group.
		if (context.aehy() == null || context.aehy().arug() == WrapType2.Inline || context.aehy().arur())
		{
			return false;
		}
		if (!MathUtil.efpg(Math.Abs(context.aehy().artn()), 90f))
		{
			return MathUtil.efpg(Math.Abs(context.aehy().arto()), 90f);
		}
		return true;
	}

	private DrawingBuilder ApplyEffects(ShapeGroup group, ShapeGroup target, bool appendToTarget)
	{
		// Keeps the unfiltered input so it can be returned if marker splitting leaves nothing.
		ShapeGroup original = group;
		ShapeGroup shadowGroup = null;
		ShapeGroup effectGroup = null;
		ShapeGroup overlayGroup = null;
		ShapeGroup strokeGroup = null;
		ShapeGroup rotatedGroup = null;
		ShapeGroup optionGroup = null;
		// The style, shadow, transform and overlay passes run only when HasNoRotation holds;
		// otherwise the group goes straight to marker splitting.
		if (HasNoRotation())
		{
			if (IsRotatedOutOfPlane())
			{
				return new ShapeGroup(null);
			}
			group = ApplyStyle(group);
			shadowGroup = RunFilter(NodeKind7.Shadow, group, true);
			effectGroup = RunFilter(NodeKind7.ShadowEffect, group);
			// When a Transform child exists, the shadow is merged into the main group so that both
			// are transformed together, and it is not stacked again later.
			if (HasChild(NodeKind7.Transform) && shadowGroup != null)
			{
				group = Combine(new ShapeGroup[] { group, shadowGroup });
				shadowGroup = null;
			}
			group = ApplyTransform(group);
			overlayGroup = RunFilter(NodeKind7.Overlay, group);
		}
		ShapeGroup[] parts = SplitMarkers(group);
		group = parts[0];
		ShapeGroup markers = parts[1];
		if (group == null)
		{
			// If nothing remains once the markers are split off, the untouched input group is
			// returned, or appended to the target, and every effect is dropped.
			if (appendToTarget)
			{
				target.ahsr(original);
				return target;
			}
			return original;
		}
		group = ApplyProjection(group);
		// body is the overlay result when one exists, otherwise the projected group.
		ShapeGroup body = overlayGroup ?? group;
		// The option, stroke and rotated-text passes run only for shapes that face the viewer;
		// otherwise those groups stay null and Combine skips them.
		if (IsFacingViewer())
		{
			optionGroup = RunFilter(NodeKind7.Option, group, true);
			if (optionGroup != null)
			{
				context.aehp(true);
			}
			// When aehz is true, the stroke input stacks option, body, shadow and markers;
			// otherwise it holds only the projected group and markers.
			ShapeGroup combined = (context.aehz() ? Combine(new ShapeGroup[] { optionGroup, body, shadowGroup, markers }) : Combine(new ShapeGroup[] { group, markers }));
			// Stroke runs twice on the same input: the rotated result is kept as strokeGroup, and
			// the unrotated one serves only as input to the rotated-text pass.
			strokeGroup = RunFilter(NodeKind7.Stroke, combined, true);
			ShapeGroup strokeOutline = RunFilter(NodeKind7.Stroke, combined);
			ShapeGroup strokeSource = Combine(new ShapeGroup[] { effectGroup, strokeOutline, optionGroup, body, markers });
			rotatedGroup = ApplyRotatedText(strokeSource);
		}
		body = ApplyGeometry(body);
		if (appendToTarget)
		{
			return AssembleInto(target, optionGroup, effectGroup, strokeGroup, body, shadowGroup);
		}
		// Stack order is rotated text, stroke, effect, option, body, shadow, markers; null entries
		// are skipped.
		return Combine(new ShapeGroup[] { rotatedGroup, strokeGroup, effectGroup, optionGroup, body, shadowGroup, markers });
	}

	private bool IsFacingViewer()
	{
		if (context.aehy() == null)
		{
			return true;
		}
		float tiltX = 0f - context.aehy().arto();
		float tiltY = 0f - context.aehy().artn();
		// The cosines of the two converted angles are multiplied, and the shape faces the viewer
		// only if the product exceeds 0.0001. For example, cosines of 0.5 and -0.5 give -0.25 and
		// the shape faces away, while -0.5 and -0.5 give 0.25 and it faces the viewer.
		double angleX = MathUtil.efph(tiltX);
		double angleY = MathUtil.efph(tiltY);
		double cosX = Math.Cos(angleX);
		double cosY = Math.Cos(angleY);
		return cosX * cosY > 0.0001;
	}

	private static ShapeGroup[] SplitMarkers(ShapeGroup group)
	{
		ShapeGroup[] result = new ShapeGroup[2];
		ShapeGroup[] parts = NodeSplitVisitor.SplitAtMarkers(group, LineStyle2.Marker);
		// If the first split part is a leaf, the second part becomes the main group and no markers
		// are returned; otherwise part 0 is the main group and part 1 holds the markers.
		if (TerminalChecker.IsLeaf(parts[0]))
		{
			result[0] = parts[1];
		}
		else
		{
			result[0] = parts[0];
			result[1] = parts[1];
		}
		return result;
	}

	private ShapeGroup ApplyProjection(ShapeGroup group)
	{
		// Projection applies only when aehy exists and either eiyn is sg.Enabled or aruw is true.
		if (context.aehy() != null && (context.aehp().GetTheme().eiyn() == sg.Enabled || context.aehy().aruw()))
		{
			return sbv.dwon(group, true, context.aehr(), context.aehp().bruo());
		}
		return group;
	}

	private ShapeGroup ApplyGeometry(ShapeGroup group)
	{
		// Uses the same condition as ApplyProjection. When it holds, ahsr() is called with no
		// arguments before the geometry is added, and the same group object is returned.
		if (context.aehy() == null || (!context.aehy().aruw() && context.aehp().GetTheme().eiyn() != sg.Enabled))
		{
			return group;
		}
		bool hasItems = context.aehp().GetTheme().eiyq().Count > 0;
		ShapeGroup geometry = GeometryFactory3.czpl(context.aehy(), ContextOptions2.Point, context.aehp().GetTheme().eiyn(), ((Document)context.aehu()).fcwc(), context.aehu().WarningCallback).cgeh(group, hasItems);
		group.ahsr();
		group.ahsr(geometry);
		return group;
	}

	private static ShapeGroup AssembleInto(ShapeGroup target, ShapeGroup optionGroup, ShapeGroup effectGroup, ShapeGroup strokeGroup, ShapeGroup body, ShapeGroup shadowGroup)
	{
		if (optionGroup != null)
		{
			// The option group goes two slots before the end of target's ahss() count, clamped at
			// 0. For example, a count of 5 gives index 3, and a count of 1 gives index 0.
			int index = Math.Max(0, target.ahss() - 2);
			target.ahsr(index, optionGroup);
		}
		if (effectGroup != null)
		{
			// Effect and then stroke are each inserted at index 0, so stroke ends up ahead of
			// effect.
			target.ahsr(0, effectGroup);
		}
		if (strokeGroup != null)
		{
			target.ahsr(0, strokeGroup);
		}
		target.ahsr(Combine(new ShapeGroup[] { body, shadowGroup }));
		return target;
	}

	private ShapeGroup ApplyStyle(ShapeGroup group)
	{
		ShapeGroup styled = RunFilter(NodeKind7.Styled, group);
		if (styled != null)
		{
			group = styled;
		}
		return group;
	}

	private ShapeGroup ApplyTransform(ShapeGroup group)
	{
		// The transform pass is skipped when aehy has arup set, or its aruv fails efpr, or its
		// arti fails efpi.
		if (context.aehy() != null && (context.aehy().arup() || !MathUtil.efpr(context.aehy().aruv()) || !MathUtil.efpi(context.aehy().arti())))
		{
			return group;
		}
		ShapeGroup transformed = RunFilter(NodeKind7.Transform, group);
		if (transformed != null)
		{
			// A successful transform marks the context through aehp(true).
			context.aehp(true);
			group = transformed;
		}
		return group;
	}

	private bool HasNoRotation()
	{
		if (context.aehy() != null)
		{
			// The check uses the sum of the two angles, so 30 and -30 add up to 0 and count as no
			// rotation.
			return MathUtil.efpg(context.aehy().arth() + context.aehy().arti(), 0f);
		}
		return true;
	}

	private ShapeGroup ApplyRotatedText(ShapeGroup group)
	{
		return RunFilter(NodeKind7.RotatedText, group, true);
	}

	private static ShapeGroup Combine(ShapeGroup[] groups)
	{
		ShapeGroup result = new ShapeGroup(null);
		for (int i = 0; i < groups.Length; i++)
		{
			if (groups[i] != null)
			{
				result.ahsr(groups[i]);
			}
		}
		return result;
	}

	private ShapeGroup RunFilter(NodeKind7 kind, ShapeGroup group)
	{
		return RunFilter(kind, group, false);
	}

	private ShapeGroup RunFilter(NodeKind7 kind, ShapeGroup group, bool rotate)
	{
		if (AreEffectsDisabled())
		{
			return null;
		}
		IFilter filter = CreateFilter(kind);
		if (filter == null)
		{
			return null;
		}
		// When arux is set, the filter works on the group returned by ahsu(true, new map) rather
		// than on group. That group is rotated before filtering and flattened by MergeShapes.
		// Otherwise, the filter runs on group and rotation is applied to its output.
		if (context.aehy() != null && context.aehy().arux())
		{
			ShapeGroup copy = (ShapeGroup)group.ahsu(true, new Dictionary<object, object>());
			if (rotate)
			{
				copy = ApplyRotation(kind, copy);
			}
			MergeShapes(copy);
			return filter.Filter(copy);
		}
		ShapeGroup result = filter.Filter(group);
		if (rotate)
		{
			result = ApplyRotation(kind, result);
		}
		return result;
	}

	private static void MergeShapes(ShapeGroup group)
	{
		ShapeGroup current;
		// Descends through ShapeGroups that hold exactly one ShapeGroup until it reaches the first
		// level with zero or several items.
		for (current = group; current.ahss() == 1 && current[0] is ShapeGroup; current = (ShapeGroup)current[0])
		{
		}
		// Merging happens only when that level holds several items and starts with a DrawingShape;
		// items that are not DrawingShape are left alone.
		if (current.ahss() > 1 && (object)current[0] is DrawingShape)
		{
			DrawingShape first = (DrawingShape)current[0];
			for (int i = 1; i < current.ahss(); i++)
			{
				if ((object)current[i] is DrawingShape other)
				{
					for (int j = 0; j < other.dbye().aehc(); j++)
					{
						first.dbye().aeha().Add(other.dbye().aeha()[j]);
					}
					current.ahsr(i);
				}
			}
		}
	}

	private IFilter CreateFilter(NodeKind7 kind)
	{
		if (children == null || AreEffectsDisabled())
		{
			return null;
		}
		ChildShapeData data = children[kind];
		if (data == null)
		{
			return null;
		}
		// Each kind is cast to its expected data type, so a child of the wrong type throws
		// InvalidCastException; kinds not listed return null.
		switch (kind)
		{
		case NodeKind7.Overlay:
			return new BitmapOverlayFilter((WrapperNode2)data, context);
		case NodeKind7.Styled:
			return new ItemOwnerWrapper((StyledElement)data, context);
		case NodeKind7.Option:
			return new FieldResolver((OptionNode)data, context);
		case NodeKind7.Shadow:
			return new ShapeEffectBuilder((ShadowFormat2)data, context);
		case NodeKind7.Stroke:
			return new ShapeStrokeRenderer((ShadowFormat)data, context);
		case NodeKind7.ShadowEffect:
			return new sab((ShadowEffect)data, context);
		case NodeKind7.RotatedText:
			return new RotatedTextRenderer((ShapeStyle)data, context);
		case NodeKind7.Transform:
			return new ImageTransformer((AmountRecord)data, context);
		default:
			return null;
		}
	}

	private bool HasChild(NodeKind7 kind)
	{
		if (children == null)
		{
			return false;
		}
		return children[kind] != null;
	}

	private ShapeGroup ApplyRotation(NodeKind7 kind, ShapeGroup group)
	{
		// Without rotation options, the group is returned unchanged.
		EffectOptions options = GetRotationOptions(kind);
		if (options == null)
		{
			return group;
		}
		return GeometryFactory3.czpl(options, context.aehw(), context.aehp().GetTheme().eiyn(), ((Document)context.aehu()).fcwc(), context.aehu().WarningCallback).cgeh(group);
	}

	private EffectOptions GetRotationOptions(NodeKind7 kind)
	{
		EffectOptions options = null;
		// Options exist only when aehy is present with aruw true. The object returned by artg() is
		// then modified: it gets the negated arti, and for RotatedText also the negated artp.
		if (context.aehy() != null && context.aehy().aruw())
		{
			options = context.aehy().artg();
			options.artg(0f - options.arti());
			if (kind == NodeKind7.RotatedText)
			{
				options.arto(0f - options.artp());
			}
		}
		return options;
	}

	private bool AreEffectsDisabled()
	{
		return context.aehp().GetTheme().eiym() == nty.Disabled;
	}
}
