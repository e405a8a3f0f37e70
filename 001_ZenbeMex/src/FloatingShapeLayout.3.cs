/*
 * Lays out a floating wUQ entry for the oUZ layout engine. TryCreate wraps an entry only when its
 * Br().V().E() holds. The overrides answer the engine's questions: layout kind 25604, wrap
 * padding, clipping, whether text wraps, and vertical margin alignment. GetLayoutPosition moves
 * the base position onto the outermost enclosing iUq's layout, the edges of a cell, or past
 * overlapping floaters found by GetObstacleRight. GetAvailableHeight, GetMinimumHeight and
 * ClampToAvailable set height limits, and the first two return fixed extremes when HasFloatingWrap
 * is false.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;
using System;
using System.Drawing;

internal sealed class FloatingShapeLayout : oUZ
{
	private FloatingShapeLayout(wUQ shape)
		: base(shape, shape.Br().V(), shape, shape)
	{
	}

	/// <summary>
	/// Returns null when the entry is not a wUQ or its Br().V().E() is false, so callers must check
	/// for null. Otherwise the new layout goes to aCt.v with the shape, and that call's result is
	/// returned.
	/// </summary>
	internal static FloatingShapeLayout TryCreate(oU7 entry)
	{
		wUQ shape = entry as wUQ;
		if (shape == null || !shape.Br().V().E())
		{
			return null;
		}
		return ZenbeMex.XAttr.aCt.v<FloatingShapeLayout, wUQ>(new FloatingShapeLayout(shape), shape);
	}

	internal override void ResetLayout()
	{
	}

	internal override int GetLayoutKind()
	{
		// GetAnchorReference checks for this same 25604 before casting b3() to wUQ, so a change
		// here needs a matching change there.
		return 25604;
	}

	internal override bool IsDetached()
	{
		return this.GetHostParagraph().xU7iFO() == null;
	}

	internal override LUZ GetContainer()
	{
		return this.GetHostParagraph().oU7iFn3();
	}

	internal override PU7 GetLayoutRect()
	{
		return this.g3();
	}

	internal override int GetLeftOffset()
	{
		return 0;
	}

	internal override int GetTopOffset()
	{
		return 0;
	}

	/// <summary>
	/// Tight and Through wraps use 9.0. Other wrap types use 19.2 or 18.3, chosen by i().BUJiFT().
	/// The value is converted by qu.h, and GetObstacleRight compares other floaters' distances
	/// against it.
	/// </summary>
	internal override int GetWrapPadding()
	{
		WrapType wrapType = this.GetHostParagraph().Br().V().z();
		double num;
		if (wrapType == WrapType.Tight || wrapType == WrapType.Through)
		{
			num = 9.0;
		}
		else
		{
			num = this.GetHostParagraph().i().BUJiFT() ? 19.2 : 18.3;
		}
		return qu.h(num);
	}

	internal override bool IsWrapAllowed()
	{
		return true;
	}

	internal override IUi CreateView(JU7 shape)
	{
		return new VUi(shape, this.GetHostParagraph());
	}

	/// <summary>
	/// Falls back to the base bounds under p3().N().h3() or when j3().x() is false. Otherwise the
	/// reference clip rect keeps its size and moves by the current rect's offset from the reference
	/// rect. For example, a rect at (120,80), a reference at (100,50) and a clip at (90,40,200,150)
	/// give (110,70,200,150).
	/// </summary>
	internal override Rectangle GetClipBounds()
	{
		if (this.p3().N().h3() || !this.j3().x())
		{
			return base.GetClipBounds();
		}
		PU7 obj = this.g3();
		int num = obj.b() - this.GetReferenceRect().b();
		int num2 = obj.g() - this.GetReferenceRect().g();
		return new Rectangle(this.GetReferenceClipRect().b() + num, this.GetReferenceClipRect().g() + num2, this.GetReferenceClipRect().O(), this.GetReferenceClipRect().N());
	}

	internal override bool IsBreakAllowed(int e)
	{
		return false;
	}

	/// <summary>
	/// Without text-flow wrapping, d passes through unchanged, and only wrapped shapes get the base
	/// adjustment.
	/// </summary>
	protected override int AdjustLeadingOffset(int d, int e)
	{
		if (!this.IsTextFlowWrapped())
		{
			return d;
		}
		return base.AdjustLeadingOffset(d, e);
	}

	/// <summary>
	/// Matches the non-h3 branch of IsTextFlowWrapped but has no cell exception, and both still
	/// require i().
	/// </summary>
	protected override bool IsFloatingAnchored()
	{
		return (this.Q() || this.j3().W() == RelativeHorizontalPosition.Column || this.j3().Z() == RelativeVerticalPosition.Paragraph) && this.i();
	}

	protected override bool HasFloatingWrap()
	{
		return this.IsTextFlowWrapped();
	}

	private bool IsTextFlowWrapped()
	{
		bool result;
		// In the h3 case, wrapping needs a() and a vertical position relative to Paragraph or
		// Line.
		if (this.p3().N().h3())
		{
			result = this.a() && (this.j3().Z() == RelativeVerticalPosition.Paragraph || this.j3().Z() == RelativeVerticalPosition.Line);
		}
		else
		{
			// With Q(), the iUq from oU7iFB3() never wraps when its own oU7iFg() is a Cell and its
			// xU7iFK().l().I() is 0. The method then returns before i() is consulted.
			if (this.Q())
			{
				iUq obj = ((ZU7)this.p3()).oU7iFB3();
				qUJ obj2 = obj.xU7iFK().l();
				bool flag = obj.oU7iFg().oU7iFu() == VUq.Cell;
				if (flag && obj2.I() == 0)
				{
					return false;
				}
			}
			result = this.Q() || this.j3().W() == RelativeHorizontalPosition.Column || this.j3().Z() == RelativeVerticalPosition.Paragraph;
		}
		return result && this.i();
	}

	/// <summary>
	/// Page V() flips the Inside and Outside cases. For example, Margin with Inside is true only
	/// when V() is false, while BottomMargin, and Margin with Center or Bottom, are always true.
	/// </summary>
	internal override bool IsVerticalMarginAligned()
	{
		YUq obj = (YUq)this.v3().oU7iFa(VUq.Page);
		bool flag = obj.V();
		switch (this.j3().Z())
		{
		case RelativeVerticalPosition.BottomMargin:
			return true;
		case RelativeVerticalPosition.Margin:
			switch (this.j3().J())
			{
			case VerticalAlignment.Center:
			case VerticalAlignment.Bottom:
				return true;
			case VerticalAlignment.Inside:
				return !flag;
			case VerticalAlignment.Outside:
				return flag;
			default:
				return false;
			}
		case RelativeVerticalPosition.InsideMargin:
			return !flag;
		case RelativeVerticalPosition.OutsideMargin:
			return flag;
		default:
			return false;
		}
	}

	/// <summary>
	/// Counterpart of IsVerticalMarginAligned for the top edge. Positions other than Margin count
	/// only when they are TopMargin. Under Margin, Bottom is false, Inside and Outside follow page
	/// V() the opposite way, and every other alignment, Center included, is true.
	/// </summary>
	internal override bool IsOnTopEdge()
	{
		RelativeVerticalPosition ability = this.j3().Z();
		if (ability != RelativeVerticalPosition.Margin)
		{
			return ability == RelativeVerticalPosition.TopMargin;
		}
		YUq obj = (YUq)this.v3().oU7iFa(VUq.Page);
		bool flag = obj.V();
		VerticalAlignment verticalAlignment = this.j3().J();
		switch (verticalAlignment)
		{
		case VerticalAlignment.Bottom:
			return false;
		case VerticalAlignment.Inside:
			return flag;
		case VerticalAlignment.Outside:
			return !flag;
		default:
			return true;
		}
	}

	protected override int GetMinTopOffset(int d, int e)
	{
		CU7 obj = ((ZU7)this.p3()).xU7iFI();
		// Integer halving truncates. With S()=11, e=4 and d=6 the floor is 5+4=9, so 9 is
		// returned.
		int num = obj.S() / 2 + e;
		return Math.Max(d, num);
	}

	protected override int ClampToBounds(int d, int e)
	{
		// Clamping applies only when Q() and i() both hold. The range runs from e plus the
		// reference rect's b() to GetCellBottomLimit.
		if (!this.Q() || !this.i())
		{
			return d;
		}
		int v = this.GetCellBottomLimit();
		int v2 = e + this.GetReferenceRect().b();
		return oUZ.l3(d, v2, v);
	}

	/// <summary>
	/// Starts from cell.oU7iFz() minus half of R(). When L() minus half S() and Q() minus half R()
	/// have opposite signs, it adds the smaller of their absolute values. For example, S=8, R=6,
	/// L=10 and Q=1 give 6 and -2, so the result is oU7iFz()-3+2.
	/// </summary>
	private int GetCellBottomLimit()
	{
		ZU7 cell = (ZU7)this.p3();
		CU7 obj = cell.xU7iFI();
		int num = obj.S() / 2;
		int num2 = obj.R() / 2;
		int num3 = obj.i().L();
		int num4 = obj.i().Q();
		int num5 = 0;
		int num6 = num3 - num;
		int num7 = num4 - num2;
		if (num6 * num7 < 0)
		{
			num5 = Math.Min(Math.Abs(num6), Math.Abs(num7));
		}
		return cell.oU7iFz() - num2 + num5;
	}

	private PU7 GetReferenceRect()
	{
		return this.d;
	}

	private PU7 GetReferenceClipRect()
	{
		return this.v;
	}

	protected override PU7 AdjustLayoutRect(PU7 disp)
	{
		PU7 pU = disp;
		// Uses the same offset shift as GetClipBounds, moving the reference clip rect by disp's
		// offset from the reference rect.
		if (this.j3().x())
		{
			pU = this.GetReferenceClipRect().j(disp.b() - this.GetReferenceRect().b(), disp.g() - this.GetReferenceRect().g());
		}
		pU = pU.y(this.j3().z(), WrapType.Tight);
		// The margins from j3() are applied unless x() produced an empty rect, but the
		// xU7iFt().N().h3() case always applies them.
		if (!this.j3().x() || (pU.N() > 0 && pU.O() > 0) || this.p3().xU7iFt().N().h3())
		{
			int e = this.j3().j();
			int num = this.j3().y();
			// Outside that h3 case, an x() layout has its j() and y() margins zeroed, and only F()
			// and p() remain.
			bool flag = !this.p3().xU7iFt().N().h3() && this.j3().x();
			if (flag)
			{
				e = 0;
				num = 0;
			}
			pU = pU.p(this.j3().F(), e, this.j3().p(), num);
		}
		return pU;
	}

	protected override zUq GetMinimumSize()
	{
		// When Q() is false and E() holds, both size values equal the g() of the n() layout
		// belonging to the wUQ's oU7iFn3().
		if (!this.Q() && this.E())
		{
			oUZ layout = ((wUQ)this.b3()).oU7iFn3().n();
			int num = layout.g3().g();
			int item = num;
			return new zUq(num, item);
		}
		return base.GetMinimumSize();
	}

	protected override Point GetEdgePoint(dUq dp, bool forInside)
	{
		return dp.r(WUY.Bottom, forInside);
	}

	protected override zUq GetLayoutPosition()
	{
		// Under Q() the stored I() pair is returned as is. Otherwise the base pair, with u() as
		// start and g() as end, is shifted below.
		if (this.Q())
		{
			return this.I();
		}
		zUq basePosition = base.GetLayoutPosition();
		int item = basePosition.u();
		int num = basePosition.g();
		pUJ paragraph = this.GetHostParagraph().oU7iFn3();
		oUZ gap = FindAnchorLayout(paragraph);
		if (gap != null)
		{
			// The pair moves with its width kept, so that the start lands on the anchor's b().
			// Kind 21595 also adds the iUq's s().d. For example, base (40,140) with anchor b()=100
			// becomes (100,200).
			int num2 = gap.g3().b();
			if (gap.GetLayoutKind() == 21595)
			{
				num2 += ((iUq)gap.v3()).s().d;
			}
			num += num2 - item;
			item = num2;
		}
		else
		{
			JU7 obj = paragraph.oU7iFg();
			if (obj.oU7iFu() == VUq.Cell)
			{
				// With no anchor layout inside a cell, and only when e() holds, the span is
				// rebuilt from the cell's J3 X plus L() to that plus oU7iFz() minus Q().
				if (this.GetHostParagraph().e())
				{
					ZU7 cell = (ZU7)obj;
					item = oUZ.J3(cell).X + cell.xU7iFI().i().L();
					num = item + cell.oU7iFz() - cell.xU7iFI().i().Q();
				}
			}
			else
			{
				// The span jumps past overlapping floaters with its width kept. For example,
				// (40,140) with an obstacle right edge of 90 becomes (90,190).
				int num3 = this.GetObstacleRight(basePosition.u());
				if (num3 != 0)
				{
					int num4 = num - item;
					item = num3;
					num = item + num4;
				}
				if (!paragraph.N().h3())
				{
					// Unless h3() holds, Left alignment adds K3().x() to the start and Right
					// subtracts K3().k() from the end.
					switch (this.j3().h())
					{
					case HorizontalAlignment.Left:
						item += paragraph.K3().x();
						break;
					case HorizontalAlignment.Right:
						num -= paragraph.K3().k();
						break;
					}
				}
			}
		}
		return new zUq(item, num);
	}

	private static oUZ FindAnchorLayout(pUJ d)
	{
		// Prefers the n() layout of the outermost iUq. When d's parent is not a cell, d's own n()
		// is used.
		iUq table = GetOutermostTable(d);
		if (table != null)
		{
			return table.n();
		}
		return d.n();
	}

	private static iUq GetOutermostTable(oU7 d)
	{
		iUq result = null;
		JU7 parent = d.oU7iFg();
		// Climbs through nested cells, from each ZU7 to its oU7iFB3() and then to that object's
		// parent, so the last iUq reached is returned.
		while (parent.oU7iFu() == VUq.Cell)
		{
			result = ((ZU7)parent).oU7iFB3();
			parent = result.oU7iFg();
		}
		return result;
	}

	internal int GetHorizontalOrigin()
	{
		// Only Character-relative shapes in a paragraph that is not JU7iFN() can be shifted left
		// of the J3 origin.
		if (this.j3().W() != RelativeHorizontalPosition.Character)
		{
			return oUZ.J3(this.GetHostParagraph()).X;
		}
		pUJ paragraph = this.GetHostParagraph().oU7iFn3();
		if (paragraph.JU7iFN())
		{
			return oUZ.J3(this.GetHostParagraph()).X;
		}
		int num = 0;
		if (this.GetHostParagraph().i().BUJiFT())
		{
			bool flag = false;
			int num2 = 0;
			// Walks forward with l3(). A Q() node sets flag, or ends the walk once widths have
			// been summed. Other nodes that are f(), not cUQiFx() and not FormField must be wUQ
			// with T() after a Q() node, and their oU7iFz() is added. Any other such node stops
			// the walk.
			cUQ node = this.GetHostParagraph().l3();
			while (node != null)
			{
				if (node.Q())
				{
					if (num2 > 0)
					{
						break;
					}
					flag = true;
				}
				else if (node.f() && !node.cUQiFx() && node.cUQiFFK() != KUi.FormField)
				{
					if (!(node is wUQ shape) || !shape.T() || !flag)
					{
						break;
					}
					num2 = num2 + node.oU7iFz();
				}
				node = node.l3();
			}
			// The summed widths take priority. Otherwise the stopping node's cUQiFxK(m - 1) is
			// used, or 0 when the walk ran off the end. For example, two shapes of 30 and 20 shift
			// X left by 50.
			num = ((num2 > 0) ? num2 : ((node != null) ? node.cUQiFxK(node.m - 1) : 0));
		}
		return oUZ.J3(this.GetHostParagraph()).X - num;
	}

	internal wUQ GetHostParagraph()
	{
		return (wUQ)this.b3();
	}

	internal void ApplyLeftShift(int item)
	{
		// Only ever moves left: with g3().u()=50, item 30 calls X3(-20), while item 70 does
		// nothing.
		int v = this.g3().u();
		int num = item - v;
		if (num < 0)
		{
			this.X3(num);
		}
	}

	internal bool NeedsRepositioning()
	{
		if (!this.w())
		{
			return false;
		}
		// Repositioning needs w(), a(), j3().S() and the entry's N().h3() to hold, with Q() false.
		// It then happens only when g3().e() exceeds Z().w().
		if (this.Q() || !this.a() || !this.j3().S() || !((xU7)this.GetHostParagraph()).N().h3())
		{
			return false;
		}
		return this.g3().e() > this.GetHostParagraph().Z().w();
	}

	protected override bool ShouldRender()
	{
		return base.ShouldRender() && !this.p3().N().h3();
	}

	private int GetObstacleRight(int d)
	{
		// Returns the largest m() among floaters that overlap a probe rect spanning from d to the
		// origin X. It returns 0 under h3(), when a() is false, when x() holds, or when nUi.x
		// accepts the paragraph.
		pUJ obj = this.GetHostParagraph().oU7iFn3();
		if (obj.N().h3() || !this.a())
		{
			return 0;
		}
		if (obj.x())
		{
			return 0;
		}
		if (nUi.x(obj))
		{
			return 0;
		}
		nUi floaters;
		Point origin;
		int baseTop;
		// Under Q(), floaters, origin and baseTop come from the enclosing cell. Otherwise they
		// come from Z().q(false), J3 and the parent's oU7iFH().
		if (this.Q())
		{
			ZU7 cell = (ZU7)obj.t();
			floaters = cell.U(false);
			origin = new Point(obj.oU7iFH(), obj.oU7iFw());
			baseTop = cell.d;
		}
		else
		{
			floaters = ((oU7)obj).Z().q(false);
			origin = oUZ.J3(obj);
			baseTop = obj.oU7iFg().oU7iFH();
		}
		if (floaters == null)
		{
			return 0;
		}
		int num = 0;
		int y = origin.Y;
		int num2 = obj.oU7iFl();
		int num3 = obj.A3().s();
		int num4 = obj.A3().A();
		// contentRect starts s() below lineRect and drops s() and A() from the height, with the
		// result floored at 0. For example, oU7iFl()=40, s()=6 and A()=4 give a height of 30, and
		// h() forces both heights to 1.
		int y2 = y + num3;
		int num5 = Math.Max(0, num2 - num3 - num4);
		if (obj.h())
		{
			num2 = 1;
			num5 = 1;
		}
		// The probe is at least 1 wide, so an origin X left of d still gives a usable rect.
		int num6 = Math.Max(1, origin.X - d);
		PU7 lineRect = new PU7(d, y, num6, num2);
		PU7 contentRect = new PU7(d, y2, num6, num5);
		for (int i = floaters.Y(); i < floaters.N().b(); i++)
		{
			oUZ layout = floaters.N().Y(i);
			if (!layout.w())
			{
				continue;
			}
			bool sameAnchor = object.ReferenceEquals(obj.K3(), GetAnchorReference(layout));
			// With cUQiFz(), floaters anchored to this paragraph's own K3() reference are ignored.
			if (sameAnchor && this.GetHostParagraph().cUQiFz())
			{
				continue;
			}
			PU7 bounds = layout.e3();
			PU7 probe = layout.j3().x() ? contentRect : lineRect;
			PU7[] overlaps = EU7.d(bounds, probe);
			bool overlapping = overlaps != null && overlaps.Length != 0;
			bool counts = true;
			// In a JU7iFN() paragraph, a Square-wrapped floater is ignored when its B() lies
			// further below baseTop than its own wrap padding.
			if (obj.JU7iFN())
			{
				bool farBelow = bounds.B() - baseTop > layout.GetWrapPadding();
				counts = !farBelow || layout.j3().z() != WrapType.Square;
			}
			if (overlapping && counts)
			{
				int right = bounds.m();
				if (right > num)
				{
					num = right;
				}
			}
		}
		return num;
	}

	protected override int GetAvailableHeight()
	{
		if (!this.HasFloatingWrap())
		{
			// Without floating wrap this returns the fixed 1073741823, and GetMinimumHeight
			// returns int.MinValue in the same case.
			return 1073741823;
		}
		int num;
		if (this.Q())
		{
			// Under Q(), the top is subtracted from tK().w(). With a(), the top is the parent's J3
			// Y; otherwise it is the HeaderFooter-relative m3 point plus n3().
			pUJ paragraph = this.GetHostParagraph().oU7iFn3();
			int num2;
			if (this.a())
			{
				num2 = oUZ.J3(paragraph.oU7iFg()).Y;
			}
			else
			{
				int num3 = this.tK().TUZiFn().F()
					.n3();
				num2 = oU7.m3(paragraph.oU7iFg(), Point.Empty, VUq.HeaderFooter, false, false).Y + num3;
			}
			num = this.tK().w() - num2;
		}
		else
		{
			num = ((!this.p3().N().h3()) ? base.GetAvailableHeight() : this.tK().w());
		}
		return num;
	}

	protected override int GetMinimumHeight()
	{
		if (!this.HasFloatingWrap())
		{
			return int.MinValue;
		}
		// The checks run in order: no wrap, then Q() giving 0, then the base value when not h3(),
		// and finally tK().H().
		if (this.Q())
		{
			return 0;
		}
		if (!this.p3().N().h3())
		{
			return base.GetMinimumHeight();
		}
		return this.tK().H();
	}

	protected override int ClampToAvailable(int d, int e)
	{
		// d is left unclamped under h3() or when the enclosing cell already exceeds the page
		// height.
		if (this.p3().N().h3())
		{
			return d;
		}
		if (this.ExceedsPageHeight())
		{
			return d;
		}
		int c = this.GetAvailableHeight();
		return oUZ.l3(d, e, c);
	}

	private bool ExceedsPageHeight()
	{
		// True only for a top-level cell whose xU7iFK().l().I() is 0 and whose top or bottom
		// border is null or V(). That cell's U() must also exceed the page's w() minus H().
		if (!(this.GetContainer().oU7iFa(VUq.Cell) is ZU7 cell))
		{
			return false;
		}
		if (cell.oU7iFg().oU7iFa(VUq.Cell) != null)
		{
			return false;
		}
		if (cell.xU7iFI().xU7iFK().l().I() != 0)
		{
			return false;
		}
		xUJ obj = cell.xU7iFI().i();
		if (obj.c3()[BorderType.Top] != null && !obj.c3()[BorderType.Top].V() && obj.c3()[BorderType.Bottom] != null && !obj.c3()[BorderType.Bottom].V())
		{
			return false;
		}
		int num = cell.xU7iFI().xU7iFK().l().U();
		YUq yUq = cell.oU7iFa(VUq.Page) as YUq;
		if (num <= yUq.w() - yUq.H())
		{
			return false;
		}
		return true;
	}

	private static KUq GetAnchorReference(oUZ d)
	{
		KUq result = null;
		// Layouts of other kinds yield null for the K3() comparison in GetObstacleRight.
		if (d.GetLayoutKind() == 25604)
		{
			wUQ obj = (wUQ)d.b3();
			result = obj.cr();
		}
		return result;
	}
}
