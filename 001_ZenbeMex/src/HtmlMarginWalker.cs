/*
 * Walks an HTML element tree to find where nested blocks' start and end margins fall below zero,
 * then rewrites the affected elements' styles. Run builds a walker, and Process does a depth-first
 * Visit. Block-like elements push a BlockFrame whose EdgeMargins keep the lowest margin reached
 * beneath them; each frame moves to completed when its element finishes. After the walk,
 * ApplyMargin rewrites each completed frame's margins and reports a warning. The writer keeps a
 * style frame per visited element, so each BuildWith must be matched by a PopFrame.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed partial class HtmlMarginWalker
{
	private readonly FrameWriter writer;

	private readonly ick matcher;

	private readonly IWarningCallback warningCallback;

	private readonly Stack<BlockFrame> frames = new Stack<BlockFrame>();

	private readonly List<BlockFrame> completed = new List<BlockFrame>();

	private HtmlMarginWalker(ICollection<FieldInstruction2> rules, HtmlSaveOptions options, IWarningCallback callback)
	{
		// Uses Full when options.fhvf() returns its default value, otherwise Default.
		CssWriterContext context = new CssWriterContext(options.fhvf() == default ? MatchContext.Full : MatchContext.Default);
		writer = context.cspy(rules);
		matcher = context.cspy();
		warningCallback = callback;
	}

	internal static void Run(ElementNode4 root, ICollection<FieldInstruction2> rules, HtmlSaveOptions options, IWarningCallback callback)
	{
		HtmlMarginWalker walker = new HtmlMarginWalker(rules, options, callback);
		walker.Process(root);
	}

	private void Process(ElementNode4 root)
	{
		Visit(root, 0d, 0d, 0d, false);
		// Rewrites each completed frame's start edge and then its end edge, in completion order.
		foreach (BlockFrame frame in completed)
		{
			ApplyMargin(frame, true);
			ApplyMargin(frame, false);
		}
		completed.Clear();
	}

	private void Visit(ElementNode4 element, double startOffset, double endOffset, double parentIndent, bool inside)
	{
		// Elements with this name are skipped along with their subtrees, before the writer is
		// touched.
		if (element.GetName2() == StringTable2.Lookup(-2076910653))
		{
			return;
		}
		writer.BuildWith(element, null);
		if (IsWrappedGroup(element))
		{
			inside = true;
		}
		// A frame is pushed only when there is no current frame or the current frame's bgjb holds.
		// It takes the current frame as parent only if bgje holds, and this decides whether its
		// margins chain upward.
		if (bgit() == null || bgit().bgjb())
		{
			if (element.GetMetadata() == Metadata3.Block || element.GetMetadata() == Metadata3.TableCell || CharMap.arkg(element.GetName2()) || element.GetName2() == StringTable2.Lookup(-2076873820) || element.GetName2() == StringTable2.Lookup(-2076441969))
			{
				bool isListLike = element.GetName2() == StringTable2.Lookup(-2076873820) || element.GetName2() == StringTable2.Lookup(-2076441969);
				BlockFrame parent = bgit() != null && bgit().bgje() ? bgit() : null;
				frames.Push(new BlockFrame(element, parent, isListLike));
			}
		}
		if (element.GetName2() == StringTable2.Lookup(-2076873776))
		{
			if (bgit() != null)
			{
				bgit().bgja(false);
			}
			// Under elements of this name the offsets restart at zero, and the current frame's
			// bgja is set to false.
			startOffset = 0d;
			endOffset = 0d;
		}
		double childStart = startOffset;
		double childEnd = endOffset;
		double indent = 0d;
		PropertyBag5 style = writer.GetMainContent();
		bool inheritsIndent = style.fbeb(StringTable2.Lookup(-2076936298)) == StringTable2.Lookup(-2076936313);
		// Inside a wrapped group, margins are read when the matcher accepts the element or the
		// indent is inherited; the non-short-circuit | keeps bxph called either way. Outside one,
		// they are read only for the element that owns the current frame.
		if (inside ? matcher.bxph(element, style) | inheritsIndent : bgit() != null && bgit().bgja() == element)
		{
			double outerStart = GetLength(style, StringTable2.Lookup(-2076441935));
			double outerEnd = GetLength(style, StringTable2.Lookup(-2076441900));
			double innerStart = GetLength(style, StringTable2.Lookup(-2076441945));
			double innerEnd = GetLength(style, StringTable2.Lookup(-2076441863));
			indent = GetLength(style, StringTable2.Lookup(-2076432237));
			bool reversed = style.fbeb(StringTable2.Lookup(-2076940242)) == StringTable2.Lookup(-2076849680);
			if (bgit() != null)
			{
				// Example: startOffset 10, outerStart -30 and indent 5, not reversed, give
				// absoluteStart -20, firstLine -15 and minStart -20. That lowers the frame's start
				// Margin if it was above -20. A reversed direction applies the first-line indent
				// to the end edge instead.
				double absoluteStart = startOffset + outerStart;
				if (inheritsIndent)
				{
					absoluteStart += parentIndent;
				}
				double absoluteEnd = endOffset + outerEnd;
				double firstLine = reversed ? absoluteEnd + indent : absoluteStart + indent;
				double minStart = Math.Min(0d, absoluteStart);
				if (!reversed)
				{
					minStart = Math.Min(minStart, firstLine);
					if (element.GetName2() == StringTable2.Lookup(-2076441969))
					{
						minStart = Math.Min(minStart, -element.GetWeight());
					}
				}
				double minEnd = Math.Min(0d, absoluteEnd);
				if (reversed)
				{
					minEnd = Math.Min(minEnd, firstLine);
					if (element.GetName2() == StringTable2.Lookup(-2076441969))
					{
						minEnd = Math.Min(minEnd, -element.GetWeight());
					}
				}
				bgit().bgjc().Margin = Math.Min(bgit().bgjc().Margin, minStart);
				bgit().bgjd().Margin = Math.Min(bgit().bgjd().Margin, minEnd);
			}
			// Children see the accumulated outer plus inner offsets. indent reaches them as
			// parentIndent only when margins were read here; otherwise it is 0.
			childStart += outerStart + innerStart;
			childEnd += outerEnd + innerEnd;
		}
		if (element.GetChildren2().dksk() > 0)
		{
			foreach (TreeNode3 child in element.GetChildren2())
			{
				ElementNode4 childElement = child as ElementNode4;
				if (childElement != null)
				{
					Visit(childElement, childStart, childEnd, indent, inside);
				}
			}
		}
		writer.PopFrame();
		// Frames pop after their children, so completed lists inner frames before outer ones.
		if (bgit() != null && bgit().bgja() == element)
		{
			CaptureMargins(element, style);
			BlockFrame done = frames.Pop();
			completed.Add(done);
		}
	}

	private static bool IsWrappedGroup(ElementNode4 element)
	{
		if (element.GetMetadata() != Metadata3.Container)
		{
			return false;
		}
		// Accepts a container whose children are all elements, made of at most one item, exactly
		// one marker-named child, then at most one item. [item, marker, item] gives true; [item]
		// or an empty container gives false.
		bool itemAllowed = true;
		bool markerAllowed = true;
		foreach (TreeNode3 child in element.GetChildren2())
		{
			ElementNode4 childElement = child as ElementNode4;
			if (childElement == null)
			{
				return false;
			}
			if (childElement.GetMetadata() == Metadata3.Item)
			{
				if (!itemAllowed)
				{
					return false;
				}
				itemAllowed = false;
				continue;
			}
			if (childElement.GetName2() == StringTable2.Lookup(-2076887490) && markerAllowed)
			{
				markerAllowed = false;
				itemAllowed = true;
				continue;
			}
			return false;
		}
		return !markerAllowed;
	}

	private void CaptureMargins(ElementNode4 element, PropertyBag5 style)
	{
		BlockFrame frame = bgit();
		// Captures nothing when efpr holds for both edges' bgjj.
		if (MathUtil.efpr(frame.bgjc().bgjj()) && MathUtil.efpr(frame.bgjd().bgjj()))
		{
			return;
		}
		Attribute3 styleAttribute = element.GetAttributes()[StringTable2.Lookup(-2076937115)];
		PropertyBag5 baseStyle;
		// The inline attribute is removed, the style rebuilt and the attribute put back. As a
		// result Target is the margin without the attribute and Position the margin with it.
		if (styleAttribute != null)
		{
			element.GetAttributes().aiij(StringTable2.Lookup(-2076937115));
			writer.Build(element);
			baseStyle = writer.GetMainContent();
			writer.PopFrame();
			element.GetAttributes().aiij(styleAttribute);
		}
		else
		{
			baseStyle = style;
		}
		frame.bgjc().Position = GetLength(style, StringTable2.Lookup(-2076441935));
		frame.bgjd().Position = GetLength(style, StringTable2.Lookup(-2076441900));
		frame.bgjc().Target = GetLength(baseStyle, StringTable2.Lookup(-2076441935));
		frame.bgjd().Target = GetLength(baseStyle, StringTable2.Lookup(-2076441900));
	}

	private void ApplyMargin(BlockFrame frame, bool start)
	{
		EdgeMargins margins = start ? frame.bgjc() : frame.bgjd();
		double shift = margins.bgjj();
		if (MathUtil.efpr(shift))
		{
			return;
		}
		string property = start ? StringTable2.Lookup(-2076441935) : StringTable2.Lookup(-2076441900);
		RuleSink sink = new RuleSink(frame.bgja().GetSource());
		sink.afsj(property);
		// Example: a Position of -20 and a bgjj of -20 give 0. If Target is also 0 by efpg, no
		// declaration is written for this edge.
		double value = margins.Position - shift;
		if (!MathUtil.efpg(value, margins.Target))
		{
			sink.afsj(new NamedAttribute(property, new EvalResult(new CssNumber(value, LengthUnit.Point))));
		}
		frame.bgja().GetAttributes().aiij(StringTable2.Lookup(-2076937115));
		frame.bgja().GetAttributes().aiij(new NamedSourceNode(sink.afsl()));
		Warn(start, margins.Position);
	}

	private void Warn(bool start, double value)
	{
		if (warningCallback == null)
		{
			return;
		}
		string message = (start ? StringTable2.Lookup(-2077214139) : StringTable2.Lookup(-2077214135)) + StringTable2.Lookup(-2076258891) + NumberFormatter3.dxgr(value);
		warningCallback.Warning(new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Html, message));
	}

	private static double GetLength(PropertyBag5 style, string name)
	{
		double value = style.fbdz(name);
		// fbdz returns double.MinValue when there is no value; that maps to 0.
		if (value != double.MinValue)
		{
			return value;
		}
		return 0d;
	}

	private sealed partial class BlockFrame
	{
		private readonly ElementNode4 element;

		private readonly bool isListLike;

		private readonly EdgeMargins startMargins;

		private readonly EdgeMargins endMargins;

		private bool open;

		internal BlockFrame(ElementNode4 aElement, BlockFrame parent, bool aIsListLike)
		{
			element = aElement;
			isListLike = aIsListLike;
			// Each edge chains to the parent frame's matching edge, or to none for a top-level
			// frame.
			startMargins = new EdgeMargins(parent != null ? parent.bgjc() : null);
			endMargins = new EdgeMargins(parent != null ? parent.bgjd() : null);
			bgja(true);
		}
	}

	private sealed partial class EdgeMargins
	{
		internal double Margin;

		internal double Position;

		internal double Target;

		private readonly EdgeMargins parent;

		internal EdgeMargins(EdgeMargins aParent)
		{
			parent = aParent;
		}
	}
}
