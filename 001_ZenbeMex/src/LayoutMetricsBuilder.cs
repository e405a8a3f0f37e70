/*
 * Computes cumulative edge offsets for nested nodes during a tree walk that calls EnterNode and
 * ExitNode in matched pairs. EnterNode may first change the modes on the current top of the
 * metrics stack. It then builds metrics for the node from its name, level and properties, pushes
 * them, and can also push a frame. ExitNode pops the frame opened by the exiting node, may fold
 * that node's lower and upper offsets into the frame, and pops the metrics. The four offsets are
 * walked from the stack on demand, cached behind the dirty flag, and packed by BuildMetrics into a
 * Point2D3.
 */
using System.Collections.Generic;
using System;
using ZenbeMex;

internal sealed class LayoutMetricsBuilder
{
	private readonly MatchContext matchContext;

	private readonly bool applyDefaultScale;

	private readonly bool useFixedDefault;

	/// <summary>
	/// Set by every EnterNode and ExitNode, and cleared only when Recalculate recomputes all four
	/// offsets. Stack changes therefore always cause a recompute on the next read.
	/// </summary>
	private bool dirty;

	/// <summary>
	/// Frames are pushed only for nodes that pass StartsNewFrame. Each frame records the metrics
	/// that opened it, so ExitNode can tell when that node leaves.
	/// </summary>
	private readonly Stack<lqm> metricsStack = new Stack<lqm>();

	private readonly Stack<syi> frameStack = new Stack<syi>();

	private Fragment startOffset = Fragment.cqmm;

	private Fragment endOffset = Fragment.cqmm;

	private Fragment lowerOffset = Fragment.cqmm;

	private Fragment upperOffset = Fragment.cqmm;

	internal LayoutMetricsBuilder(MatchContext context, bool applyScale, bool fixedDefault)
	{
		matchContext = context;
		applyDefaultScale = applyScale;
		useFixedDefault = fixedDefault;
		// A root entry sits on both stacks, so CurrentMetrics and CurrentFrame can Peek before any
		// node is entered. Calling ExitNode more often than EnterNode would pop the root.
		lqm rootMetrics = new lqm();
		metricsStack.Push(rootMetrics);
		frameStack.Push(new syi(rootMetrics, true));
	}

	internal void EnterNode(IEditableNameTree node, PropertyBag2 properties, FrameLevel level, FrameLevel parentLevel, bool skip)
	{
		// These changes hit the parent's metrics, still on top at this point. The builders below
		// copy the parent's cqoj() and cqok() modes into the new node's lower and upper edges, so
		// setting mode 2 here makes the child's edge stop the Accumulate walk.
		if (CurrentMetrics().cqom())
		{
			CurrentMetrics().cqoj((pc)2);
		}
		if (node.Value() == StringTable.cgza(1247037775))
		{
			CurrentMetrics().cqoj((pc)1);
		}
		if (node.IsHidden() && !CurrentMetrics().cqon())
		{
			CurrentMetrics().cqok(CurrentMetrics().cqol() ? ((pc)1) : ((pc)0));
		}
		string name = node.Value();
		// Branches are tried in order, so a name match wins over the level tests and skip only
		// matters when no earlier branch applies. Level 13 is caught by the cell branch before any
		// name check below.
		lqm metrics;
		if (name == StringTable.cgza(1247037744) || name == StringTable.cgza(1247037743))
		{
			metrics = CreateMarkerMetrics(node);
		}
		else if ((int)level == 13)
		{
			metrics = CreateCellMetrics(node, properties);
		}
		else if (name == StringTable.cgza(1247037764))
		{
			metrics = CreatePaddedMetrics(node, properties);
		}
		else if (name == StringTable.cgza(1247618107))
		{
			metrics = CreateIsolatedMetrics(node, properties);
		}
		else if (name == StringTable.cgza(1247618101) || name == StringTable.cgza(1247618092))
		{
			bool isItemLevel;
			switch (level)
			{
			case (FrameLevel)0:
			case (FrameLevel)8:
			case (FrameLevel)13:
			case (FrameLevel)11:
			case (FrameLevel)12:
			case (FrameLevel)14:
				isItemLevel = true;
				break;
			default:
				isItemLevel = false;
				break;
			}
			// The levels that count as item levels are exactly those for which HasSpacing returns
			// false.
			metrics = (isItemLevel ? CreateItemMetrics(node, properties, level) : CreateBlockMetrics(node, properties));
		}
		else if (name == StringTable.cgza(1247618075))
		{
			if (node.Last() != null)
			{
				CurrentMetrics().cqoj((pc)2);
			}
			metrics = ((!HasSpacing(level)) ? CreateEmptyMetrics(node) : CreateBlockMetrics(node, properties));
		}
		else if (name == StringTable.cgza(1247618066) && useFixedDefault)
		{
			metrics = new lqm();
		}
		else if (skip)
		{
			metrics = new lqm();
		}
		else
		{
			metrics = ((!HasSpacing(level)) ? CreateEmptyMetrics(node) : CreateBlockMetrics(node, properties));
		}
		// This runs only after the node's metrics are built, so the block builder has already read
		// the frame's stored fragment.
		CurrentFrame().ecll((Fragment)null);
		metrics.cqoj(!node.IsLocked() && (int)level == 1);
		// Decided before the node is pushed. A locked node that opens a frame leaves the parent's
		// modes as they are.
		bool startsFrame = StartsNewFrame(name, level, properties);
		if (node.IsLocked() && !startsFrame)
		{
			if (node.Last() == null && node.Value() == StringTable.cgza(1247618075) && (int)level == 0)
			{
				if ((int)parentLevel == 0)
				{
					CurrentMetrics().cqoj((pc)2);
				}
			}
			else
			{
				CurrentMetrics().cqoj((pc)2);
			}
		}
		if (node.IsHidden())
		{
			if (node.Value() == StringTable.cgza(1247618075) && (int)parentLevel == 0)
			{
				CurrentMetrics().cqoj((pc)2);
			}
			else
			{
				CurrentMetrics().cqok((pc)1);
			}
		}
		if (startsFrame)
		{
			// The new frame stores these metrics, which is how ExitNode later recognizes the node
			// that opened it.
			frameStack.Push(new syi(metrics, IsFullWidth(properties)));
		}
		if (node.IsEmpty())
		{
			metrics.cqok((pc)2);
		}
		metricsStack.Push(metrics);
		dirty = true;
	}

	internal void ExitNode()
	{
		// Exiting the node that opened the current frame closes that frame. The frame below is
		// then marked 2 or 1, depending on the closed frame's eclm() value.
		if ((object)CurrentFrame().ecll() == CurrentMetrics())
		{
			bool flag = CurrentFrame().eclm();
			frameStack.Pop();
			CurrentFrame().ecll(flag ? (nmm)2 : (nmm)1);
		}
		else
		{
			CurrentFrame().ecll((nmm)0);
		}
		CurrentFrame().ecll(CurrentFrame().eclp());
		if (CurrentMetrics().cqoq())
		{
			Recalculate();
			// The exiting node's lower and upper offsets are merged by taking the larger value and
			// OR-ing the flags. For example, lower (8, false) and upper (12, true) become (12,
			// true).
			Fragment combined = new Fragment(Math.Max(lowerOffset.cqmp(), upperOffset.cqmp()), lowerOffset.cqmq() || upperOffset.cqmq());
			if (CurrentFrame().eclq() == null)
			{
				CurrentFrame().ecll(combined);
			}
			else
			{
				// Merges with any fragment already held by the frame in the same way, by larger
				// value and OR of flags. CreateBlockMetrics later raises a block's lower value to
				// this fragment when the fragment is larger.
				CurrentFrame().ecll(new Fragment(Math.Max(CurrentFrame().eclq().cqmp(), combined.cqmp()), CurrentFrame().eclq().cqmq() || combined.cqmq()));
			}
		}
		metricsStack.Pop();
		dirty = true;
	}

	internal bool HasStartFlag()
	{
		// Skips the current node and walks only its ancestors, and returns just the flag of the
		// result.
		return AccumulateParents((gov)0, true).cqmq();
	}

	internal bool HasEndFlag()
	{
		return AccumulateParents((gov)1, true).cqmq();
	}

	internal Fragment GetStartOffset()
	{
		Recalculate();
		return startOffset;
	}

	internal Fragment GetEndOffset()
	{
		Recalculate();
		return endOffset;
	}

	internal Fragment GetLowerOffset()
	{
		Recalculate();
		return lowerOffset;
	}

	internal Fragment GetUpperOffset()
	{
		Recalculate();
		return upperOffset;
	}

	internal Point2D3 BuildMetrics()
	{
		// The arguments run lower, end, upper, start, and the Has flags follow the same order:
		// lower to left, end to top, upper to right, start to bottom.
		Point2D3 point = new Point2D3(GetLowerOffset().cqmp(), GetEndOffset().cqmp(), GetUpperOffset().cqmp(), GetStartOffset().cqmp());
		point.SetHasLeft(GetLowerOffset().cqmq());
		point.SetHasTop(GetEndOffset().cqmq());
		point.SetHasRight(GetUpperOffset().cqmq());
		point.SetHasBottom(GetStartOffset().cqmq());
		return point;
	}

	private static bool HasSpacing(FrameLevel level)
	{
		switch (level)
		{
		case (FrameLevel)0:
		case (FrameLevel)8:
		case (FrameLevel)11:
		case (FrameLevel)12:
		case (FrameLevel)13:
		case (FrameLevel)14:
			return false;
		case (FrameLevel)1:
		case (FrameLevel)2:
		case (FrameLevel)3:
		case (FrameLevel)4:
		case (FrameLevel)5:
		case (FrameLevel)6:
		case (FrameLevel)7:
		case (FrameLevel)9:
		case (FrameLevel)10:
		case (FrameLevel)15:
			return true;
		// Levels not listed fall back to no spacing, the same as the item levels.
		default:
			return false;
		}
	}

	private void Recalculate()
	{
		if (dirty)
		{
			// Runs in a fixed order: start, end, lower, then upper. The upper step also writes its
			// value into the current frame.
			UpdateStartOffset();
			UpdateEndOffset();
			UpdateLowerOffset();
			UpdateUpperOffset();
			dirty = false;
		}
	}

	private void UpdateStartOffset()
	{
		startOffset = Accumulate((gov)0, true);
	}

	private void UpdateEndOffset()
	{
		endOffset = Accumulate((gov)1, true);
	}

	private void UpdateLowerOffset()
	{
		// When the current metrics have cqop() set and a lower mode of 2, the lower offset is
		// reset to Fragment.cqmm and nothing is accumulated.
		if (!CurrentMetrics().cqop() || CurrentMetrics().cqoj() != (pc)2)
		{
			lowerOffset = Accumulate((gov)2, false);
			if (CurrentFrame().ecln() == (nmm)1)
			{
				// Frame mark 1 subtracts the frame's eclo() and floors the result at zero. A lower
				// of 15 with eclo 20 gives 0, and a lower of 15 with eclo 5 gives 10. Frame mark 2
				// forces the value to 0, and both cases keep the flag.
				double value = Math.Max(lowerOffset.cqmp() - CurrentFrame().eclo(), 0.0);
				lowerOffset = new Fragment(value, lowerOffset.cqmq());
			}
			else if (CurrentFrame().ecln() == (nmm)2)
			{
				lowerOffset = new Fragment(0.0, lowerOffset.cqmq());
			}
		}
		else
		{
			lowerOffset = Fragment.cqmm;
		}
	}

	private void UpdateUpperOffset()
	{
		if (!CurrentMetrics().cqop() || CurrentMetrics().cqok() != (pc)2)
		{
			upperOffset = Accumulate((gov)3, false);
		}
		else
		{
			upperOffset = Fragment.cqmm;
		}
		// The upper value is stored on the frame even when it was reset instead of accumulated.
		CurrentFrame().eclm(upperOffset.cqmp());
	}

	private Fragment Accumulate(gov side, bool allowNegative)
	{
		return Accumulate(0, side, allowNegative);
	}

	private Fragment AccumulateParents(gov side, bool allowNegative)
	{
		return Accumulate(1, side, allowNegative);
	}

	/// <summary>
	/// Walks the stack from the top node outward, skipping the first skip entries. A run collects
	/// the largest positive and the most negative value. An edge in mode 1 carries the run on to
	/// the next outer node. An edge in mode 2 ends the walk and decides whether to collapse. Any
	/// other mode adds the run to total and starts a new run. Example with top to bottom 10 (mode
	/// 1), 6 (mode 1), -4 (mode 2, eukt false): positive 10, negative -4, and the result is 6.
	/// </summary>
	private Fragment Accumulate(int skip, gov side, bool allowNegative)
	{
		double total = 0.0;
		double positive = 0.0;
		double negative = 0.0;
		bool allZero = true;
		bool hasValue = false;
		// The lower side starts out collapsible. This default holds only if no mode-2 edge is
		// reached, because such an edge replaces it with its own eukt().
		bool collapse = side == (gov)2;
		int index = -1;
		foreach (lqm item in metricsStack)
		{
			index++;
			if (index >= skip)
			{
				wlz edge = item.cqoj(side);
				Fragment fragment = edge.eukr();
				if (fragment.cqmq())
				{
					// allZero is cleared only by flagged fragments for which MathUtil.adyp returns
					// false, and a closed run resets it.
					if (!MathUtil.adyp(fragment.cqmp()))
					{
						allZero = false;
					}
					hasValue = true;
				}
				// Positive and negative extremes are tracked separately, so in one run 5 and -3
				// add up to 2 instead of one cancelling the other.
				if (fragment.cqmp() > 0.0 && fragment.cqmp() > positive)
				{
					positive = fragment.cqmp();
				}
				else if (fragment.cqmp() < 0.0 && fragment.cqmp() < negative)
				{
					negative = fragment.cqmp();
				}
				if (edge.euks() == (pc)2)
				{
					collapse = edge.eukt();
					break;
				}
				if (edge.euks() != (pc)1)
				{
					total += positive + negative;
					positive = 0.0;
					negative = 0.0;
					allZero = true;
				}
			}
		}
		// Collapsing drops only the open run. Values already moved into total are kept.
		if (collapse & allZero)
		{
			positive = 0.0;
			negative = 0.0;
		}
		double result = total + positive + negative;
		// The lower and upper sides are called with allowNegative false, so for example -3 becomes
		// 0. The start and end sides keep negative results.
		if (!allowNegative && result < 0.0)
		{
			result = 0.0;
		}
		return new Fragment(result, hasValue);
	}

	private lqm CreateBlockMetrics(IEditableNameTree node, PropertyBag2 properties)
	{
		// The start and end values add up margin, padding and border width. They are flagged when
		// the margin or padding key holds an explicit value; the border key does not count toward
		// the flag.
		Fragment start = new Fragment(GetOuterSpacing(StringTable.cgza(1247618061), StringTable.cgza(1247615987), StringTable.cgza(1247105012), properties), HasAnyExplicitValue(StringTable.cgza(1247618061), StringTable.cgza(1247615987), properties));
		Fragment end = new Fragment(GetOuterSpacing(StringTable.cgza(1247615968), StringTable.cgza(1247615957), StringTable.cgza(1247618185), properties), HasAnyExplicitValue(StringTable.cgza(1247615968), StringTable.cgza(1247615957), properties));
		Fragment lower = new Fragment(GetMarginOrDefault(StringTable.cgza(1247615929), node, properties), HasValue(StringTable.cgza(1247615929), properties));
		Fragment upper = new Fragment(GetMarginOrDefault(StringTable.cgza(1247615912), node, properties), HasValue(StringTable.cgza(1247615912), properties));
		// A fragment carried in the frame from exited nodes raises this block's lower value but
		// never lowers it.
		if (CurrentFrame().eclq() != null && CurrentFrame().eclq().cqmp() > lower.cqmp())
		{
			lower = CurrentFrame().eclq();
		}
		// The upper edge is flagged when the parent has cqoo() set, the node is locked, and the
		// upper value is unflagged but not zero by MathUtil.adyp. A special node under match
		// context 2 is exempt unless the parent's upper mode is 2.
		if (CurrentMetrics().cqoo() && !upper.cqmq() && !MathUtil.adyp(upper.cqmp()) && node.IsLocked())
		{
			if (!IsSpecialNode(node) || matchContext != (MatchContext)2 || CurrentMetrics().cqok() == (pc)2)
			{
				upper = new Fragment(upper.cqmp(), true);
			}
		}
		PropertyValue startBorder = properties[StringTable.cgza(1247617259)];
		// A border property counts unless it is TextSymbol002 or TextSymbol120. When present, the
		// new metrics' matching mode is reset to 0, so that edge closes its run in Accumulate
		// instead of joining the parent's.
		bool hasStartBorder = startBorder != null && !startBorder.bmlt().cssb(Value2.TextSymbol002) && !startBorder.bmlt().cssb(Value2.TextSymbol120);
		PropertyValue endBorder = properties[StringTable.cgza(1247618971)];
		bool hasEndBorder = endBorder != null && !endBorder.bmlt().cssb(Value2.TextSymbol002) && !endBorder.bmlt().cssb(Value2.TextSymbol120);
		wlz startEdge = wlz.eukr(start, (pc)0, false);
		wlz endEdge = wlz.eukr(end, (pc)0, false);
		wlz lowerEdge = wlz.eukr(lower, CurrentMetrics().cqoj(), false);
		wlz upperEdge = wlz.eukr(upper, CurrentMetrics().cqok(), false);
		lqm metrics = new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), !hasEndBorder, CurrentMetrics().cqoo(), true);
		if (hasStartBorder)
		{
			metrics.cqoj((pc)0);
		}
		if (hasEndBorder)
		{
			metrics.cqok((pc)0);
		}
		return metrics;
	}

	private lqm CreateEmptyMetrics(IEditableNameTree node)
	{
		wlz startEdge = wlz.eukr(Fragment.cqmm, (pc)0, false);
		wlz endEdge = wlz.eukr(Fragment.cqmm, (pc)0, false);
		wlz lowerEdge = wlz.eukr(Fragment.cqmm, CurrentMetrics().cqoj(), false);
		wlz upperEdge = wlz.eukr(Fragment.cqmm, CurrentMetrics().cqok(), false);
		return new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), true, CurrentMetrics().cqoo(), true);
	}

	private lqm CreateIsolatedMetrics(IEditableNameTree node, PropertyBag2 properties)
	{
		// Every edge uses mode 2, so an Accumulate walk that reaches this node stops here and
		// ignores every outer node. The lower and upper edges are flagged only when their value is
		// not zero by MathUtil.adyp.
		wlz startEdge = wlz.eukr(new Fragment(GetMargin(StringTable.cgza(1247618061), properties), true), (pc)2, false);
		wlz endEdge = wlz.eukr(new Fragment(GetMargin(StringTable.cgza(1247615968), properties), true), (pc)2, false);
		double lowerValue = GetMargin(StringTable.cgza(1247615929), properties);
		wlz lowerEdge = wlz.eukr(new Fragment(lowerValue, !MathUtil.adyp(lowerValue)), (pc)2, true);
		double upperValue = GetMargin(StringTable.cgza(1247615912), properties);
		wlz upperEdge = wlz.eukr(new Fragment(upperValue, !MathUtil.adyp(upperValue)), (pc)2, true);
		return new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), true, CurrentMetrics().cqoo(), true);
	}

	private lqm CreatePaddedMetrics(IEditableNameTree node, PropertyBag2 properties)
	{
		// The start and end edges use mode 0 and always close their own run. The lower and upper
		// edges inherit the parent's modes.
		wlz startEdge = wlz.eukr(new Fragment(GetMargin(StringTable.cgza(1247618061), properties), true), (pc)0, false);
		wlz endEdge = wlz.eukr(new Fragment(GetMargin(StringTable.cgza(1247615968), properties), true), (pc)0, false);
		double lowerValue = GetMargin(StringTable.cgza(1247615929), properties);
		wlz lowerEdge = wlz.eukr(new Fragment(lowerValue, !MathUtil.adyp(lowerValue)), CurrentMetrics().cqoj(), true);
		double upperValue = GetMargin(StringTable.cgza(1247615912), properties);
		wlz upperEdge = wlz.eukr(new Fragment(upperValue, !MathUtil.adyp(upperValue)), CurrentMetrics().cqok(), true);
		return new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), true, CurrentMetrics().cqoo(), false);
	}

	private lqm CreateMarkerMetrics(IEditableNameTree node)
	{
		wlz collapsing = wlz.eukr(Fragment.cqmm, (pc)2, true);
		wlz plain = wlz.eukr(Fragment.cqmm, (pc)2, false);
		wlz startEdge = plain;
		wlz endEdge = plain;
		wlz upperEdge = collapsing;
		// Under match context 2, or for an unlocked node, the lower edge uses the collapsing form,
		// like the upper edge.
		wlz lowerEdge = ((matchContext == (MatchContext)2 || !node.IsLocked()) ? collapsing : plain);
		return new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), true, true, true);
	}

	private lqm CreateItemMetrics(IEditableNameTree node, PropertyBag2 properties, FrameLevel level)
	{
		wlz startEdge = wlz.eukr(Fragment.cqmm, (pc)0, false);
		wlz endEdge = wlz.eukr(Fragment.cqmm, (pc)0, false);
		// Only level 0 gives the item a lower margin, which falls back to the scaled default.
		// Every other edge value is Fragment.cqmm.
		wlz lowerEdge = wlz.eukr(((int)level == 0) ? new Fragment(GetMarginOrDefault(StringTable.cgza(1247615929), node, properties), HasValue(StringTable.cgza(1247615929), properties)) : Fragment.cqmm, CurrentMetrics().cqoj(), false);
		wlz upperEdge = wlz.eukr(Fragment.cqmm, CurrentMetrics().cqok(), false);
		return new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), true, CurrentMetrics().cqoo(), true);
	}

	private static lqm CreateCellMetrics(IEditableNameTree node, PropertyBag2 properties)
	{
		// Cells use padding plus border width only, with no margin. Their lower and upper edges
		// are Fragment.cqmm in mode 2, so a walk ends at the cell.
		Fragment start = new Fragment(GetInnerSpacing(StringTable.cgza(1247615987), StringTable.cgza(1247618775), properties), HasExplicitValue(StringTable.cgza(1247615987), properties));
		Fragment end = new Fragment(GetInnerSpacing(StringTable.cgza(1247615957), StringTable.cgza(1247617072), properties), HasExplicitValue(StringTable.cgza(1247615957), properties));
		wlz startEdge = wlz.eukr(start, (pc)0, false);
		wlz endEdge = wlz.eukr(end, (pc)0, false);
		wlz lowerEdge = wlz.eukr(Fragment.cqmm, (pc)2, false);
		wlz upperEdge = wlz.eukr(Fragment.cqmm, (pc)2, true);
		return new lqm(startEdge, endEdge, lowerEdge, upperEdge, node.IsDirty(), node.IsReadOnly(), true, true, true);
	}

	private static bool HasAnyExplicitValue(string firstKey, string secondKey, PropertyBag2 properties)
	{
		return HasExplicitValue(firstKey, properties) || HasExplicitValue(secondKey, properties);
	}

	private static bool HasExplicitValue(string key, PropertyBag2 properties)
	{
		// A value counts as explicit only when it is present and byyc reports false for the key.
		// HasValue checks presence alone.
		return properties[key] != null && !properties.byyc(key);
	}

	private static bool HasValue(string key, PropertyBag2 properties)
	{
		return properties[key] != null;
	}

	private static double GetOuterSpacing(string marginKey, string paddingKey, string borderKey, PropertyBag2 properties)
	{
		return GetFiniteValue(properties, marginKey) + GetComputedValue(properties, paddingKey) + GetBorderWidth(properties, borderKey);
	}

	private static double GetInnerSpacing(string paddingKey, string borderKey, PropertyBag2 properties)
	{
		return GetComputedValue(properties, paddingKey) + GetBorderWidth(properties, borderKey);
	}

	private static double GetBorderWidth(PropertyBag2 properties, string borderKey)
	{
		// The border width counts only when the style property is present and not TextSymbol002.
		// Otherwise, or when the width property is missing, the result is 0.
		PropertyValue style = properties[borderKey + StringTable.cgza(1247615900)];
		if (style != null && !style.bmlt().cssb(Value2.TextSymbol002))
		{
			PropertyValue width = properties[borderKey + StringTable.cgza(1247615887)];
			if (width != null)
			{
				return BorderHelper2.GetDefaultWidth(width.bmlt());
			}
		}
		return 0.0;
	}

	private static double GetComputedValue(PropertyBag2 properties, string key)
	{
		PropertyValue value = properties[key];
		if (value != null)
		{
			return ValueParserBase.ComputeValue(value.bmlt());
		}
		return 0.0;
	}

	private static double GetFiniteValue(PropertyBag2 properties, string key)
	{
		PropertyValue value = properties[key];
		if (value != null)
		{
			return SafeNumericBase.ToFiniteDouble(value.bmlt());
		}
		return 0.0;
	}

	private double GetMarginOrDefault(string key, IEditableNameTree node, PropertyBag2 properties)
	{
		PropertyValue value = properties[key];
		if (value != null)
		{
			return SafeNumericBase.ToFiniteDouble(value.bmlt());
		}
		double scale = GetDefaultScale(node);
		// A missing property falls back to scale times base. With applyDefaultScale true, a scale
		// factor of 0.5 and useFixedDefault set, this gives 0.5 × 12 = 6. With applyDefaultScale
		// false the scale is 0, so the default is 0 whatever the base.
		double baseValue = (useFixedDefault ? 12.0 : ((double)BorderHelper2.ReadWidth(properties)));
		return scale * baseValue;
	}

	private static double GetMargin(string key, PropertyBag2 properties)
	{
		PropertyValue value = properties[key];
		if (value == null)
		{
			return 0.0;
		}
		return SafeNumericBase.ToFiniteDouble(value.bmlt());
	}

	private double GetDefaultScale(IEditableNameTree node)
	{
		if (!applyDefaultScale)
		{
			return 0.0;
		}
		return ScaleFactors.GetScaleFactor(node);
	}

	private static bool IsSpecialNode(IEditableNameTree node)
	{
		if (!(node.Value() == StringTable.cgza(1247024177)) && !(node.Value() == StringTable.cgza(1247103568)) && !(node.Value() == StringTable.cgza(1247615866)) && !(node.Value() == StringTable.cgza(1247615860)))
		{
			return node.Value() == StringTable.cgza(1247615842);
		}
		return true;
	}

	private static bool StartsNewFrame(string name, FrameLevel level, PropertyBag2 properties)
	{
		// Only this one name at level 5 can start a frame, and only when the checked property
		// equals TextSymbol044 or TextSymbol045.
		if (name != StringTable.cgza(1247037764) || level != (FrameLevel)5)
		{
			return false;
		}
		PropertyValue value = properties[StringTable.cgza(1247194453)];
		if (value == null)
		{
			return false;
		}
		MergeResult result = value.bmlt();
		if (!result.cssb(Value2.TextSymbol044))
		{
			return result.cssb(Value2.TextSymbol045);
		}
		return true;
	}

	private static bool IsFullWidth(PropertyBag2 properties)
	{
		PropertyValue value = properties[StringTable.cgza(1247139337)];
		if (value != null)
		{
			// Only an exact match with 100 percent counts. Any other value, or no value at all,
			// gives false.
			return value.bmlt().cssb(new PercentValue(100.0));
		}
		return false;
	}

	private lqm CurrentMetrics()
	{
		return metricsStack.Peek();
	}

	private syi CurrentFrame()
	{
		return frameStack.Peek();
	}
}
