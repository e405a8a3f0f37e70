/*
 * Builds placement data for a floating shape: the static factory c makes a bUJ only for kUi nodes
 * whose nr().V().E() holds and hands it to XAttr.bCM.v. The overrides then answer layout queries,
 * choosing between in-flow, Q()-based cell rules and page-relative rules, mostly by checking Q(),
 * p3().N().h3() and the j3() positioning values. Horizontal ranges come from GU5iFi3 or
 * GetCellHorizontalRange and are moved past overlapping floating shapes by GetWrapShift; vertical
 * limits come from GU5iFZ, GU5iFd3 and GU5iFq3. GU5iFM3 combines k3 and P3 results into the final
 * frame box and passes it to tUJ.B.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

namespace ZenbeMex.Layout
{
    /// <summary>
    /// Lays out a floating shape.
    /// </summary>
    internal sealed class bUJ : GU5
    {
        /// <summary>
        /// Private, so instances come only from c; the shape goes to the base three times together
        /// with its nr().V() value.
        /// </summary>
        private bUJ(kUi shape)
            : base(shape, shape.nr().V(), shape, shape)
        {
		}

		/// <summary>
		/// Returns null when the node is not a kUi or its nr().V().E() is false; otherwise the
		/// result of XAttr.bCM.v for the new builder is returned, not the builder itself.
		/// </summary>
		internal static bUJ c(GUZ node)
		{
			var shape = node as kUi;
			if (shape == null || !shape.nr().V().E())
				return null;

			var builder = new bUJ(shape);
			return XAttr.bCM.v<bUJ, kUi>(builder, shape);
        }

        internal override void GU5iFT()
        {
        }
		
        /// <summary>
        /// GetAnchorParagraph checks for this code to recognise another bUJ among the items scanned
        /// in GetWrapShift.
        /// </summary>
        internal override int GU5iFh()
        {
            return 25604;
        }
        internal override bool GU5iFH()
        {
            // True only while the shape's SUZiFO() is null.
            return p().SUZiFO() == null;
        }
        internal override fU5 GU5iFt3()
        {
            return p().GUZiFn3();
        }
        internal override qUZ GU5iFN3()
        {
            return g3();
        }
        internal override int GU5iFo()
        {
            return 0;
        }
        internal override int GU5iFJ()
        {
            return 0;
        }
        /// <summary>
        /// Tight and Through wraps use 9; other wraps use 19.2 or 18.3 depending on uUqiFT(), and
        /// Ru.C turns the double into an int. GetWrapShift compares other shapes' edge distances
        /// against this value.
        /// </summary>
        internal override int GU5iFC()
        {
            double penalty;

            if (p().nr().V().z() == WrapType.Tight || p().nr().V().z() == WrapType.Through)
                penalty = 9;
            else
                penalty = p().i().uUqiFT() ? 19.2 : 18.3;

            return Ru.C(penalty);
        }
        internal override bool GU5iFy()
        {
            return true;
        }

        /// <summary>
        /// When the cell format's s() is false this is just the offset in the cell; otherwise the
        /// vertical offset is mapped onto the horizontal axis. Example: vertical offset 130 and
        /// table.v 100 give overhang 30, so Upward with table.d 50 returns 80, while Downward
        /// returns j() minus 30 minus the frame's m().
        /// </summary>
        internal int n()
        {
            var table = (vU5)p3();
            if (!table.SUZiFI().s())
                return GetOffsetInCell();

            int overhang = GetVerticalOffset() - table.v;
            switch (table.SUZiFI().i().Z())
            {
                case TextOrientation.Upward:
                    return table.d + overhang;
                case TextOrientation.Downward:
                case TextOrientation.VerticalFarEast:
                    return ((ZUZ)table).j() - overhang - GetFrameBounds().m();
                case TextOrientation.Horizontal:
                case TextOrientation.HorizontalRotatedFarEast:
                    return 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Mirror of n: outside a vertical cell it is the vertical offset; inside, the horizontal
        /// offset minus table.d becomes the overhang, counted down from the content height for
        /// Upward and added to table.v for Downward.
        /// </summary>
        internal int B()
        {
            if (!IsInVerticalCell())
                return GetVerticalOffset();

            var table = (vU5)p3();

            int overhang = GetOffsetInCell() - table.d;
            switch (table.SUZiFI().i().Z())
            {
                case TextOrientation.Upward:
                    return GetCellContentHeight() - overhang - GetFrameBounds().N();
                case TextOrientation.Downward:
                case TextOrientation.VerticalFarEast:
                    return table.v + overhang;
                case TextOrientation.Horizontal:
                case TextOrientation.HorizontalRotatedFarEast:
                    return 0;
                default:
                    return 0;
            }
        }

        internal override FU0 GU5iFa3(ZUZ il)
        {
            return new jU0(il, p());
        }

        /// <summary>
        /// With N().h3() set or j3().x() false the base rectangle is used; otherwise the shape
        /// bounds keep their O() by N() size and move by g3()'s offset from the frame bounds.
        /// Example: g3 at (120,40) and frame at (100,30) shift the shape by (20,10).
        /// </summary>
        internal override Rectangle GU5iFH3()
        {
            if (p3().N().h3() || !j3().x())
            {
                return base.GU5iFH3();
            }

            qUZ n = g3();
            int num = n.b() - GetFrameBounds().b();
            int num2 = n.g() - GetFrameBounds().g();
            return new Rectangle(GetShapeBounds().b() + num, GetShapeBounds().g() + num2, GetShapeBounds().O(), GetShapeBounds().N());
        }
        internal override bool GU5iFw3(int position)
        {
            return false;
        }
        /// <summary>
        /// Shapes outside the flow keep the value; only in-flow shapes get the base adjustment.
        /// </summary>
        protected override int GU5iFx3(int value, int offset)
        {
            if (!IsInFlow())
                return value;

            return base.GU5iFx3(value, offset);
        }
        /// <summary>
        /// Without i() the answer is false and with Q() true. When N().h3() holds, a() is required
        /// plus a vertical Paragraph anchor, or a Line anchor paired with a horizontal Column or
        /// Character anchor. Otherwise a Column or Paragraph anchor suffices.
        /// </summary>
        protected override bool GU5iFS()
        {
            if (!i())
                return false;

            if (Q())
                return true;

            if (((SUZ)p()).N().h3())
            {
                bool num = false;
                if (a())
                {
                    num = j3().Z() == RelativeVerticalPosition.Paragraph;
                    if (!num)
                    {
                        num = j3().Z() == RelativeVerticalPosition.Line && (j3().W() == RelativeHorizontalPosition.Column || j3().W() == RelativeHorizontalPosition.Character);
                    }
                }
                return num;
            }
            return IsColumnOrParagraphRelative();
        }
        protected override bool GU5iFR()
        {
            return IsInFlow();
        }

        /// <summary>
        /// Decides whether the shape is laid out with the text; GU5iFR, GU5iFx3, GU5iFZ and GU5iFd3
        /// all depend on it.
        /// </summary>
        private bool IsInFlow()
        {
            if (!i())
                return false;

            bool h = p3().N().h3();

            // Under Q(), a GUZiFB3 tile that itself sits in a Cell and whose SUZiFK().z().I() is
            // zero keeps the shape out of the flow.
            if (!h && Q())
            {
                var tile = ((vU5)p3()).GUZiFB3();
                WUq c = tile.SUZiFK().z();

                if (tile.GUZiFg().GUZiFu() == jUQ.Cell && c.I() == 0)
                    return false;
            }

            if (!h)
                return Q() || IsColumnOrParagraphRelative();

            // With h3 set, only a() shapes anchored vertically to Paragraph or Line are in the
            // flow.
            return (a() && ((j3().Z() == RelativeVerticalPosition.Paragraph) || (j3().Z() == RelativeVerticalPosition.Line)));
        }

        private bool IsColumnOrParagraphRelative()
        {
            // Either anchor alone is enough; both need not hold.
            return j3().W() == RelativeHorizontalPosition.Column ||
             j3().Z() == RelativeVerticalPosition.Paragraph;
        }

        /// <summary>
        /// Reads the page's V() flag (kept as isOddPage) and answers from the vertical anchor.
        /// BottomMargin is always true, Inside and Outside flip on the flag, and for Margin the
        /// vertical alignment decides, with Center and Bottom true and Top false.
        /// </summary>
        internal override bool GU5iFr()
        {
            bool isOddPage = ((IUQ)v3().GUZiFa(jUQ.Page)).V();
            switch (j3().Z())
            {
                case RelativeVerticalPosition.BottomMargin:
                    return true;
                case RelativeVerticalPosition.Margin:
                    switch (j3().J())
                    {
                        case VerticalAlignment.Center:
                        case VerticalAlignment.Bottom:
                            return true;
                        case VerticalAlignment.Inside:
                            return !isOddPage;
                        case VerticalAlignment.Outside:
                            return isOddPage;
                    }
                    return false;
                case RelativeVerticalPosition.InsideMargin:
                    return !isOddPage;
                case RelativeVerticalPosition.OutsideMargin:
                    return isOddPage;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Counterpart of GU5iFr: TopMargin is true and Margin is true except for Bottom or an
        /// Inside or Outside alignment on the wrong page flag. Margin with Center answers true in
        /// both methods.
        /// </summary>
        internal override bool GU5iFL()
        {
            switch (j3().Z())
            {
                case RelativeVerticalPosition.Margin:
                    bool isOddPage = ((IUQ)v3().GUZiFa(jUQ.Page)).V();
                    switch (j3().J())
                    {
                        case VerticalAlignment.Bottom:
                            return false;
                        case VerticalAlignment.Inside:
                            return isOddPage;
                        case VerticalAlignment.Outside:
                            return !isOddPage;
                        default:
                            return true;
                    }
                case RelativeVerticalPosition.TopMargin:
                    return true;
                default:
                    return false;
            }
        }

        protected override qUZ GU5iFM3()
        {
            // t() must run before the frame bounds are read; k3 gets the width and left edge, P3
            // the height and top edge, and the frame is moved to the returned (x, y).
            t();
            int b = GetFrameBounds().O();

            int x = k3(b, GetFrameBounds().b());
            int a = GetFrameBounds().N();

            int y = P3(a, GetFrameBounds().g());

            qUZ floatingResult = GetFrameBounds().j(x, y);

            return tUJ.B(this, floatingResult);
        }


        protected override int GU5iFD3(int value, int offset)
        {
            // A lower bound: half the cell's S() value past the offset. Example: S() 20 and offset
            // 100 give 110, so 90 is raised to 110 and 130 stays.
            int num = ((vU5)p3()).SUZiFI().S() / 2 + offset;

            return Math.Max(value, num);
        }
        protected override int GU5iFR3(int value, int offset)
        {
            // Only Q() shapes with i() are clamped; others pass through.
            if (!Q() || !i())
            {
				return value;
			}

            int a = GetCellRightLimit();
            int b = offset + GetFrameBounds().b();

            // Clamps between the frame's left edge at this offset and the cell's right limit via
            // l3.
            return l3(value, b, a);
        }

        /// <summary>
        /// Uses the cell holding the shape's paragraph. The space left is the width minus the
        /// larger of L()+Q() and the two half values, then added to the larger of S()/2 and L().
        /// Example: S=R=20, L=Q=100, width 1000 give 1000-200=800, returning 900.
        /// </summary>
        private int GetCellContentRight()
        {
            vU5 cell = (vU5)p().GUZiFn3().GUZiFg();

			int num = cell.SUZiFI().S() / 2;
            int num2 = cell.SUZiFI().R() / 2;
            int num3 = num + num2;

            int num4 = cell.SUZiFI().i().Q();
            int num5 = cell.SUZiFI().i().L();
            int num6 = cell.GUZiFz() - Math.Max(num5 + num4, num3);
            return Math.Max(num, num5) + num6;
        }

        /// <summary>
        /// height and height2 are L() and Q() each minus half of S() and R(); only when their signs
        /// differ is the smaller magnitude added back. Example: L=5, S=20 gives -5; Q=30, R=20
        /// gives 20; the product is negative, so 5 is added and a width of 1000 yields 995.
        /// </summary>
        private int GetCellRightLimit()
        {
            vU5 cell = (vU5)p3();

			oUZ format = cell.SUZiFI();
            int num = format.S() / 2;
            int num2 = format.R() / 2;
            int num3 = format.i().L();
            int num4 = format.i().Q();
            int num5 = 0;
            int height = num3 - num;
            int height2 = num4 - num2;
            if (height * height2 < 0)
            {
                num5 = Math.Min(Math.Abs(height), Math.Abs(height2));
            }
            return cell.GUZiFz() - num2 + num5;
        }

        private qUZ GetFrameBounds()
        {
            return d;
        }

        private qUZ GetShapeBounds()
        {
            return v;
        }

        /// <summary>
        /// When j3().x() holds, the box is replaced by the shape bounds moved by the box's offset
        /// from the frame bounds, then y applies the wrap type with Tight.
        /// </summary>
        protected override qUZ GU5iFZ3(qUZ box)
        {
            qUZ value = box;
            if (j3().x())
            {
                value = GetShapeBounds().j(box.b() - GetFrameBounds().b(), box.g() - GetFrameBounds().g());
            }

            value = value.y(j3().z(), WrapType.Tight);
            // Distances are added unless j3().x() holds with an empty size and h3 is false; with
            // h3 false and x() true the second and fourth distances are zeroed.
            if (!j3().x() || (value.N() > 0 && value.O() > 0) || p3().SUZiFt().N().h3())
            {
                int num = j3().j();
                int num2 = j3().y();
                if (!p3().SUZiFt().N().h3() && j3().x())
                {
                    num = 0;
                    num2 = 0;
                }
                value = value.p(j3().F(), num, j3().p(), num2);
            }
            return value;
        }
        /// <summary>
        /// Starts from the shape's paragraph and walks back through N3() while the paragraph's y()
        /// shares its container; the object casts force a reference comparison.
        /// </summary>
        internal override int GU5iFG()
        {
            rUq paragraph = p().GUZiFn3();
            while (paragraph.N3() != null && (object)((GUZ)paragraph).y().GUZiFg() == (object)paragraph.GUZiFg())
            {
                paragraph = paragraph.N3();
            }

            int num;
            // The base is fUQ.U of that paragraph outside a vertical cell; inside, it is the
            // content height for Upward, h.v for Downward and 0 for horizontal text.
            if (!IsInVerticalCell())
            {
                num = fUQ.U(paragraph);
            }
            else
            {
                vU5 h = (vU5)p3();
                switch (h.SUZiFI().i().Z())
                {
                    case TextOrientation.Upward:
                        num = GetCellContentHeight();
                        break;
                    case TextOrientation.Downward:
                    case TextOrientation.VerticalFarEast:
                        num = h.v;
                        break;
                    case TextOrientation.Horizontal:
                    case TextOrientation.HorizontalRotatedFarEast:
                        num = 0;
                        break;
                    default:
                        num = 0;
                        break;
                }
            }

            // fUQ.u paragraphs add their own m(); otherwise the container's GUZiFW().Y is added
            // unless Q() holds.
            if (fUQ.u(paragraph))
                return num + paragraph.m();

			return num + (Q() ? 0 : paragraph.GUZiFg().GUZiFW().Y);
		}

		/// <summary>
		/// For shapes without Q() that satisfy E(), the range is collapsed to one value, the g() of
		/// the node's paragraph n().g3() used for both ends.
		/// </summary>
		protected override SUQ GU5iFL3()
        {
            if (!Q())
            {
                GUZ node = b3();
                if (E())
                {
                    int num = ((kUi)node).GUZiFn3().n().g3().g();
                    int num2 = num;
                    return new SUQ(num, num2);
                }
            }
            return base.GU5iFL3();
        }

        /// <summary>
        /// Zero unless p3() is a Cell; otherwise JUZ.e minus the r() of the wUQ row for Shared G(),
        /// or of the cell's GUZiFB3() row for any other G().
        /// </summary>
        private int GetCellContentHeight()
        {
            if (p3().GUZiFu() != jUQ.Cell)
                return 0;

            vU5 cell = (vU5)p3();
            int c = JUZ.e(cell);
            HUQ row = wUQ.U(cell);
            return c - (cell.SUZiFI().G() == mUQ.Shared ? row.r() : cell.GUZiFB3().r());
        }

        protected override Point GU5iFnK(nUQ item, bool calcMarkup)
        {
            return item.r(oU7.ShapeEnd, calcMarkup);
        }

        /// <summary>
        /// Q() shapes use the cell range. Otherwise the base range is moved to start at the owner
        /// frame's left edge, keeping its width. Example: base (100,400) with the owner at 150
        /// becomes (150,450).
        /// </summary>
        protected override SUQ GU5iFi3()
        {
            if (Q())
                return GetCellHorizontalRange();

            SUQ t = base.GU5iFi3();
            int num = t.u();
            int num2 = t.g();

            rUq paragraph = p().GUZiFn3();
            GU5 ownerFrame = GetOwnerFrame(paragraph);

            if (ownerFrame != null)
            {
                int num3 = ownerFrame.g3().b();
				// For owners reporting 21595, v3() is cast to HUQ and its i().d is added to the
				// start.
				if (ownerFrame.GU5iFh() == 21595)
				{
					HUQ row = (HUQ)ownerFrame.v3();
					num3 = num3 + row.i().d;
				}
				num2 = num2 + num3 - num;
                num = num3;
            }
            else
            {
                ZUZ tile = paragraph.GUZiFg();
                if (tile.GUZiFu() == jUQ.Cell)
                {
                    // In a cell the range runs from the cell's J3 X plus L() to that start plus
                    // the width less Q(), but only when p().e() holds.
                    if (p().e())
                    {
                        var table = (vU5)tile;
                        num = J3(table).X + table.SUZiFI().i().L();
                        num2 = num + (table.GUZiFz() - table.SUZiFI().i().Q());
                    }
                }
                else
                {
                    // A nonzero wrap shift moves the start past other floating shapes and keeps
                    // the range length.
                    int currentShift = GetWrapShift(t.u());
                    if (currentShift != 0)
                    {
                        int additionalShift = num2 - num;
                        num = currentShift;
                        num2 = num + additionalShift;
                    }

                    // With h3 false, Left alignment pushes the start in by I3().z() and Right
                    // pulls the end in by I3().l().
                    if (!paragraph.N().h3())
                    {
                        switch (j3().h())
                        {
                            case HorizontalAlignment.Left:
                                num += paragraph.I3().z();
                                break;
                            case HorizontalAlignment.Right:
                                num2 -= paragraph.I3().l();
                                break;
                        }
                    }
                }
            }

            return new SUQ(num, num2);
        }
		
        /// <summary>
        /// In a vertical cell the range collapses to one point derived from the paragraph position
        /// minus il.v, using the same orientation mapping as n.
        /// </summary>
        private SUQ GetCellHorizontalRange()
        {
            vU5 il = (vU5)p().GUZiFn3().GUZiFg();
			if (il.SUZiFI().s())
			{
				int currentX = fUQ.U(p().GUZiFn3().I3().p());
				currentX -= il.v;
				int num;
				switch (il.SUZiFI().i().Z())
				{
					case TextOrientation.Upward:
						num = il.d + currentX;
						break;
					case TextOrientation.Downward:
					case TextOrientation.VerticalFarEast:
						num = ((ZUZ)il).j() - currentX;
						break;
					default:
						num = 0;
						break;
				}
				int num2 = num;
				return new SUQ(num, num2);
			}
			else
			{
				// Otherwise the start is the larger of half the right border and L() when A()
				// holds, else il.d; the end is GetCellContentRight, and a wrap shift moves both by
				// the same amount.
				int num0 = JUZ.T(il.SUZiFI(), BorderType.Right) / 2;
				int num1 = il.SUZiFI().i().L();
				int num2 = il.SUZiFI().A() ? System.Math.Max(num0, num1) : il.d;
				int num = GetCellContentRight();
				int currentShift = GetWrapShift(num2);
				if (currentShift != 0)
				{
					var lenShift = num - num2;
					num2 = currentShift;
					num = num2 + lenShift;
				}
				return new SUQ(num2, num);
			}
		}

        /// <summary>
        /// The outermost row's n() when the paragraph is inside cells, else the paragraph's own
        /// n().
        /// </summary>
        private static GU5 GetOwnerFrame(rUq m)
        {
            HUQ il = GetOutermostRow(m);

            if (il != null)
                return il.n();

			return m.n();
        }

        /// <summary>
        /// Climbs from cell to the row holding it (GUZiFB3) and on to that row's container until
        /// the container is not a Cell; returns null when the start node's container is not a cell.
        /// </summary>
        private static HUQ GetOutermostRow(GUZ node)
        {
            HUQ il = null;
            ZUZ tile = node.GUZiFg();
            while (tile.GUZiFu() == jUQ.Cell)
            {
                il = ((vU5)tile).GUZiFB3();
                tile = il.GUZiFg();
            }
            return il;
        }

        private string GetOrientationName()
        {
            // Produces text such as TextOrientation.Upward from the cell's orientation.
            return $"TextOrientation.{((vU5)p3()).SUZiFI().i().Z()}";
        }

        private int GetOffsetInCell()
        {
            // Horizontal position relative to the left edge of p3() from J3.
            return g() - J3(p3()).X;
        }

        internal int g()
        {
            // The plain J3 X is returned unless the horizontal anchor is Character and the
            // paragraph's ZUZiFN() is false.
            if (j3().W() != RelativeHorizontalPosition.Character || p().GUZiFn3().ZUZiFN())
            {
                Point position = J3(p());
                return position.X;
            }

            int dropDown = 0;

            // Under uUqiFT(), runs after the shape are scanned: a Q() run sets readDropCap and a
            // second one ends the scan once widths are summed. The f() runs that count must be kUi
            // with T() and come after a Q() run, and any other such run stops the scan.
            if (p().i().uUqiFT())
			{
                bool readDropCap = false;
                int num = 0;
                bUi run = p().l3();
                while (run != null)
                {
                    if (run.Q())
                    {
                        if (num > 0)
                        {
                            break;
                        }

                        readDropCap = true;
                    }
                    else if (run.f() && !run.bUiiFx() && run.bUiiFXK() != XU0.ifh)
                    {
                        kUi shape = run as kUi;
                        if (shape == null || !shape.T())
                            break;

                        if (!readDropCap)
                            break;
						
                        num += run.GUZiFz();
                    }
                    run = run.l3();
                }

                // The summed width is used when positive; otherwise bUiiFlK of the stopping run's
                // last index, or 0 when the scan ran past the last run.
                dropDown = (num > 0) ? num : (run == null ? 0 : run.bUiiFlK(run.m - 1));
            }

            Point num3 = J3(p());
            return num3.X - dropDown;
        }

        private bool IsInVerticalCell()
        {
            // Requires both Q() and the cell format's s().
            return Q() && ((vU5)p3()).SUZiFI().s();
        }

        private int GetVerticalOffset()
        {
            rUq paragraph = p().GUZiFn3();

            // The start is 0 under Q(), the paragraph's m() when it has an n(), or else its
            // container's J3 Y.
            int num;
            if (Q())
                num = 0;
            else if (paragraph.n() != null)
                num = paragraph.m();
            else
                num = J3(paragraph.GUZiFg()).Y;

            int num3 = paragraph.i();
            int num2;
            // With h3 set the paragraph's i() is added; otherwise U() or fUQ.U plus GUZiFw() minus
            // i().
            if (p3().N().h3())
            {
                num2 = num3;
            }
            else
            {
                if (paragraph.m3())
                {
                    num2 = paragraph.U();
                }
                else
                {
                    num2 = fUQ.U(paragraph);
                }
                num2 += paragraph.GUZiFw() - num3;
            }
            return num + num2;
        }

		internal kUi p()
        {
            // A cast, so a b3() that is not a kUi throws InvalidCastException.
            return (kUi)b3();
        }

        /// <summary>
        /// Moves the shape up by X3 only when topFloating lies above g3().u(); it never moves down.
        /// Example: u() 200 and topFloating 150 call X3(-50).
        /// </summary>
        internal void y(int topFloating)
        {
            int num = g3().u();
            int num2 = topFloating - num;
            if (num2 < 0)
            {
                X3(num2);
            }
        }

        internal bool T()
        {
            if (!w())
                return false;

			// Requires w(), not Q(), a(), j3().S() and N().h3() together, and a g3().e() larger
			// than the shape's Z().w().
			return !Q() && a() && !(!j3().S() || !((SUZ)p()).N().h3()) && g3().e() > p().Z().w();
		}

        protected override bool GU5iFP()
        {
            return base.GU5iFP() && !p3().N().h3();
        }

        /// <summary>
        /// Returns the largest m() among other floating shapes overlapping the strip from column to
        /// the paragraph origin, or 0; callers use it as the new range start.
        /// </summary>
        private int GetWrapShift(int column)
        {
            rUq fl = p().GUZiFn3();
            // No shift with h3 set, without a(), for x() paragraphs, or when OU0.l rejects the
            // paragraph.
            if (fl.N().h3() || !a())
                return 0;

            if (fl.x())
                return 0;

            if (OU0.l(fl))
                return 0;

            OU0 cells;
            Point origin;
            int left;

            if (Q())
            {
                var table = (vU5)fl.t();
                cells = table.X(false);
                origin = new Point(fl.GUZiFH(), fl.GUZiFw());
                left = table.d;
            }
            else
            {
                cells = ((GUZ)fl).Z().D(false);
                origin = J3(fl);
                left = fl.GUZiFg().GUZiFH();
            }

            if (cells == null)
                return 0;

            int num2 = fl.GUZiFl();
            int num3 = fl.r3().s();
            int num4 = fl.r3().A();
            // The second probe starts num3 lower and drops num3 and num4 from the height, floored
            // at 0; h() paragraphs use height 1 for both probes.
            int num5 = origin.Y + num3;
            int val = Math.Max(0, num2 - num3 - num4);
            if (fl.h())
            {
                num2 = 1;
                val = 1;
            }

            // The probe is at least one unit wide even when the origin lies left of column.
            int width = Math.Max(1, origin.X - column);
            qUZ floatingShape = new qUZ(column, origin.Y, width, num2);
            qUZ floatingShapeWithTopSpacing = new qUZ(column, num5, width, val);

            int maxSize = 0;

            for (int i = cells.Y(); i < cells.N().b(); i++)
            {
                GU5 border = cells.N().Y(i);

                if (border.w())
                {
                    // Shapes anchored to this same paragraph are skipped when bUiiFz() holds;
                    // GetAnchorParagraph gives null for non-bUJ items, so they are not skipped.
                    if ((object)fl.I3() != (object)GetAnchorParagraph(border) || !p().bUiiFz())
                    {
                        qUZ borderRect = border.e3();
                        qUZ topRect = border.j3().x() ? floatingShapeWithTopSpacing : floatingShape;

                        qUZ[] array = DUZ.d(borderRect, topRect);
                        bool flag = array != null && array.Length > 0;

                        bool flag2 = true;
                        if (fl.ZUZiFN())
                        {
                            // For ZUZiFN() paragraphs a Square-wrapped shape counts only when its
                            // right edge is within its own GU5iFC distance of left.
                            flag2 = borderRect.B() - left <= border.GU5iFC() || border.j3().z() != WrapType.Square;
                        }

                        if (flag && flag2)
                        {
                            int num28 = borderRect.m();
                            if (num28 > maxSize)
                            {
                                maxSize = num28;
                            }
                        }
                    }
                }
            }

            return maxSize;
        }

        /// <summary>
        /// Shapes out of the flow get a very large limit. Under Q() the limit is tK().w() minus the
        /// container top, and without a() that top comes from the header or footer origin plus
        /// n3().
        /// </summary>
        protected override int GU5iFZ()
        {
            if (!GU5iFR())
                return 1073741823;

            if (Q())
            {
                rUq paragraph = p().GUZiFn3();
                int num;

                if (a())
                    num = J3(paragraph.GUZiFg()).Y;
                else
                {
                    int num2 = tK().IU5iFn().F().n3();
                    num = GUZ.m3(paragraph.GUZiFg(), Point.Empty, jUQ.HeaderFooter, false, false).Y + num2;
                }

                return tK().w() - num;
            }

            if (p3().N().h3())
                return tK().w();

            return base.GU5iFZ();
        }

        /// <summary>
        /// Out of the flow gives int.MinValue, Q() gives 0, h3 set gives tK().H(), else the base
        /// value.
        /// </summary>
        protected override int GU5iFd3()
        {
            if (!GU5iFR())
                return int.MinValue;

            if (Q())
                return 0;

            if (!p3().N().h3())
                return base.GU5iFd3();

            return tK().H();
        }

        /// <summary>
        /// Passes the value through for h3 or an overflowing cell; otherwise l3 clamps it between
        /// offset and GU5iFZ().
        /// </summary>
        protected override int GU5iFq3(int value, int offset)
        {
            if (p3().N().h3())
                return value;

            if (IsOverflowingCell())
                return value;

            int num = GU5iFZ();

            value = l3(value, offset, num);
            return value;
        }

		/// <summary>
		/// True only for a cell that is not nested, has z().I() zero, lacks a top and bottom border
		/// both present and not V(), and whose z().U() exceeds the page's w() minus H().
		/// </summary>
		private bool IsOverflowingCell()
        {
            var frame = GU5iFt3().GUZiFa(jUQ.Cell) as vU5;
            if (frame == null)
                return false;

            if (frame.GUZiFg().GUZiFa(jUQ.Cell) != null)
                return false;

            if (frame.SUZiFI().SUZiFK().z().I() != 0)
                return false;

            PUq borders = frame.SUZiFI().i();
            if (borders.n3()[BorderType.Top] != null && !borders.n3()[BorderType.Top].V() && borders.n3()[BorderType.Bottom] != null && !borders.n3()[BorderType.Bottom].V())
                return false;

            int num = frame.SUZiFI().SUZiFK().z().U();
            IUQ page = frame.GUZiFa(jUQ.Page) as IUQ;
            if (num <= page.w() - page.H())
                return false;

            return true;
        }

		/// <summary>
		/// Returns vr() of the item's node for bUJ items (code 25604), otherwise null.
		/// </summary>
		private static XUQ GetAnchorParagraph(GU5 e)
        {
            XUQ result = null;
            if (e.GU5iFh() == 25604)
            {
                result = ((kUi)e.b3()).vr();
            }
            return result;
        }
    }
}
