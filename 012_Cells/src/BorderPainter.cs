/*
 * Builds a GraphicsPath holding at most one straight segment and draws it with anti-aliasing.
 * CreatePath picks the segment's axis by comparing bfma() and bfmb() against bckf(): vertical,
 * horizontal or diagonal. It then moves or trims the segment's ends by multiples of bckf(), based
 * on the arrow-head types reported by bckg() and bckj(). The integer bfjz picks which diagonal is
 * used and which way the segment runs. Draw and CreatePath both skip all work when
 * bssi.bfmk().bcjx() is true. All geometry is read from the inherited bssi object, and Draw works
 * through the inherited bsse object.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
/// <summary>
/// Sealed subclass of ShapeBase3 that overrides only CreatePath and Draw. It keeps no fields of its
/// own, so every input comes from members inherited from the base class.
/// </summary>
internal sealed class BorderPainter : ShapeBase3 {
    /// <summary>
    /// Only bounds.Width and bounds.Height are read; the segment's position comes from bfmc() as
    /// the left edge and bfme() as the top edge, and bounds.X and bounds.Y are never used. A new
    /// GraphicsPath is created on every call and returned undisposed, so the caller owns it and
    /// must dispose it. The path holds zero or one line: none when bcjx() is true or when the
    /// diagonal branch meets a bfjz outside 1 to 4.
    /// </summary>
    internal override GraphicsPath CreatePath(RectangleF bounds) {
        // offsetX and offsetY are set to zero here and never changed, so every "+ offsetX" and "+
        // offsetY" below adds nothing. Giving either one a value would shift the whole segment by
        // that amount in every branch.
        float offsetX = 0f;
        float offsetY = 0f;
        // hasBeginArrow is set only when bckg() is not None, and hasEndArrow only when bckj() is
        // not None. The two flags are read separately from arrowHead, so they still describe both
        // ends when arrowHead holds only one type.
        bool hasBeginArrow = false;
        bool hasEndArrow = false;
        // arrowHead keeps a single type. bckj() is checked second and overwrites bckg(), so when
        // both ends are set the bckj() type drives the switches. For example, bckg() Stealth with
        // bckj() Oval takes the Oval cases, with both flags true. arrowHead stays None only when
        // neither flag is set.
        ArrowHeadType arrowHead = ArrowHeadType.None;
        // bckg() and bckj() are each called twice, once to test and once to assign. The code
        // relies on both calls returning the same value.
        if (bssi.bfmk().bckg() != ArrowHeadType.None) {
            arrowHead = bssi.bfmk().bckg();
            hasBeginArrow = true;
        }
        if (bssi.bfmk().bckj() != ArrowHeadType.None) {
            arrowHead = bssi.bfmk().bckj();
            hasEndArrow = true;
        }
        // The path starts empty. It is returned with no figure when bcjx() is true, and also when
        // the diagonal branch gets a bfjz value other than 1, 2, 3 or 4, because no inner switch
        // has a default.
        GraphicsPath graphicsPath = new GraphicsPath();
        // The whole geometry step runs only when bcjx() is false. The same test guards the
        // DrawFillPath call in Draw.
        if (!bssi.bfmk().bcjx()) {
            // Both points start at (0,0) but are overwritten before use: each case of the two
            // switches that follow assigns both start and end on every path.
            PointF start = default(PointF);
            PointF end = default(PointF);
            // Vertical case, taken whenever bfma() is no larger than bckf(), whatever bfmb() is.
            // The segment runs down the horizontal middle of bounds, from bfme() to bfme() +
            // bfmb(). For example, with bfmc() 10, bounds.Width 4, bfme() 20 and bfmb() 50, it
            // runs from (12,20) to (12,70) before any arrow adjustment. This test comes first, so
            // it also wins when bfmb() is small too.
            if (bssi.bfma() <= bssi.bfmk().bckf()) {
                // Only Stealth, Diamond and Oval get their own geometry here. Triangle, Open and
                // None fall to the default and get the unadjusted segment.
                switch (arrowHead) {
                case ArrowHeadType.Stealth:
                    // The shift comes from one of two formulas. A bckf() of 1 or less uses bckf()
                    // × 5, and a larger bckf() uses 1.5 × bckf() + 1. So bckf() 1 gives 5, bckf()
                    // 2 gives 4 and bckf() 4 gives 7; the formulas do not meet at 1.
                    if (bssi.bfmk().bckf() <= 1f) {
                        // The expression (hasBeginArrow && hasEndArrow) || (hasBeginArrow &&
                        // !hasEndArrow) reduces to hasBeginArrow alone, so the value of
                        // hasEndArrow makes no difference here.
                        if (hasBeginArrow && hasEndArrow || (hasBeginArrow && !hasEndArrow)) {
                            // Start and end get the same downward shift, so the segment keeps its
                            // length bfmb() and moves as a whole. With bfme() 20, bfmb() 50 and
                            // bckf() 1, it runs from y 25 to y 75.
                            start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 5f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb() + bssi.bfmk().bckf() * 5f);
                        } else {
                            // Inside the Stealth case at least one flag is set, so this else
                            // branch means only the bckj() end has a head. That end-only case
                            // leaves the vertical segment unshifted.
                            start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb());
                        }
                    } else if (hasBeginArrow && hasEndArrow || (hasBeginArrow && !hasEndArrow)) {
                        // Thick form of the same translation. With bckf() 2 the shift is 1.5 × 2 +
                        // 1 = 4, so a segment at bfme() 20 and bfmb() 50 runs from y 24 to y 74.
                        start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + 1.5f * bssi.bfmk().bckf() + 1f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb() + 1.5f * bssi.bfmk().bckf() + 1f);
                    } else {
                        start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb());
                    }
                    break;
                // In this vertical branch Diamond uses exactly the same formulas and flag tests as
                // Stealth. A change to one of the two does not carry over to the other.
                case ArrowHeadType.Diamond:
                    if (bssi.bfmk().bckf() <= 1f) {
                        if (hasBeginArrow && hasEndArrow || (hasBeginArrow && !hasEndArrow)) {
                            start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 5f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb() + bssi.bfmk().bckf() * 5f);
                        } else {
                            start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb());
                        }
                    } else if (hasBeginArrow && hasEndArrow || (hasBeginArrow && !hasEndArrow)) {
                        start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + 1.5f * bssi.bfmk().bckf() + 1f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb() + 1.5f * bssi.bfmk().bckf() + 1f);
                    } else {
                        start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb());
                    }
                    break;
                // Oval ignores both flags. A bckf() of 1 or less leaves the segment in place, and
                // a larger bckf() moves both ends down by bckf() / 2; with bckf() 4 that is 2
                // pixels.
                case ArrowHeadType.Oval:
                    if (bssi.bfmk().bckf() <= 1f) {
                        start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb());
                    } else {
                        start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb() + bssi.bfmk().bckf() / 2f);
                    }
                    break;
                // Also covers Triangle, Open and None, and any enum value not named above. The
                // full-length vertical segment is used with no shift.
                default:
                    start = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY);
                    end = new PointF(bssi.bfmc() + offsetX + bounds.Width / 2f, bssi.bfme() + offsetY + bssi.bfmb());
                    break;
                }
                // bfjz decides the direction only. Values 1 and 4 run top to bottom (start then
                // end), and every other value, including ones outside 1 to 4, runs bottom to top.
                // The direction matters because the path's first point is where any begin cap
                // drawn on it would sit.
                if (bssi.bfjz == 1 || bssi.bfjz == 4) {
                    graphicsPath.AddLine(start, end);
                } else {
                    graphicsPath.AddLine(end, start);
                }
            } else if (bssi.bfmb() <= bssi.bfmk().bckf()) {
                // As in the vertical branch, only Stealth, Diamond and Oval get their own
                // geometry. Triangle, Open and None take the default full-width segment.
                switch (arrowHead) {
                case ArrowHeadType.Stealth:
                    if (bssi.bfmk().bckf() <= 1f) {
                        // With both ends flagged, each end is pulled inward by 5 × bckf(). For
                        // example, bfmc() 0, bounds.Width 100 and bckf() 1 give x 5 to x 95, a
                        // segment 10 shorter than the width.
                        if (hasBeginArrow && hasEndArrow) {
                            start = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            start = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        } else {
                            start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width - 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height / 2f);
                        }
                    } else if (hasBeginArrow && hasEndArrow) {
                        start = new PointF(bssi.bfmc() + offsetX + 1.5f * bssi.bfmk().bckf() + 1f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width - (1.5f * bssi.bfmk().bckf() + 1f), bssi.bfme() + offsetY + bounds.Height / 2f);
                    } else if (hasBeginArrow && !hasEndArrow) {
                        // Thick begin-only form. Both x values move right by 1.5 × bckf() + 1, so
                        // with bckf() 2 the segment runs from 4 to 104 for a width of 100.
                        start = new PointF(bssi.bfmc() + offsetX + 1.5f * bssi.bfmk().bckf() + 1f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width + 1.5f * bssi.bfmk().bckf() + 1f, bssi.bfme() + offsetY + bounds.Height / 2f);
                    } else {
                        start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                        // Thick end-only form. The left end stays put and the right end is pulled
                        // in by 1.5 × bckf() + 1.
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width - (1.5f * bssi.bfmk().bckf() + 1f), bssi.bfme() + offsetY + bounds.Height / 2f);
                    }
                    break;
                // Diamond gives the same numbers as Stealth in this branch for every flag
                // combination. Only the order of the operands is written differently, which does
                // not change any result.
                case ArrowHeadType.Diamond:
                    if (bssi.bfmk().bckf() <= 1f) {
                        if (hasBeginArrow && hasEndArrow) {
                            start = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            start = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        } else {
                            start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                            end = new PointF(bssi.bfmc() + offsetX + bounds.Width - 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height / 2f);
                        }
                    } else if (hasBeginArrow && hasEndArrow) {
                        start = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 1.5f + 1f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width - (bssi.bfmk().bckf() * 1.5f + 1f), bssi.bfme() + offsetY + bounds.Height / 2f);
                    } else if (hasBeginArrow && !hasEndArrow) {
                        start = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 1.5f + 1f, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width + bssi.bfmk().bckf() * 1.5f + 1f, bssi.bfme() + offsetY + bounds.Height / 2f);
                    } else {
                        start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width - (bssi.bfmk().bckf() * 1.5f + 1f), bssi.bfme() + offsetY + bounds.Height / 2f);
                    }
                    break;
                // Oval ignores the flags here. A thin bckf() keeps the full width, while a thicker
                // one pulls only the right end in by bckf() / 2; with bckf() 4 and Width 100 that
                // gives x 0 to x 98. The left end is never moved.
                case ArrowHeadType.Oval:
                    if (bssi.bfmk().bckf() <= 1f) {
                        start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height / 2f);
                    } else {
                        start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                        end = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bounds.Height / 2f);
                    }
                    break;
                // Default full-width segment, used for Triangle, Open, None and any other enum
                // value.
                default:
                    start = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bounds.Height / 2f);
                    end = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height / 2f);
                    break;
                }
                // Direction rule for the horizontal segment: bfjz 1 or 2 runs left to right, and
                // any other value runs right to left. The values that run forward differ from the
                // vertical branch, where they are 1 and 4.
                if (bssi.bfjz == 1 || bssi.bfjz == 2) {
                    graphicsPath.AddLine(start, end);
                } else {
                    graphicsPath.AddLine(end, start);
                }
            } else {
                // Each array holds four slots, but only one pair is ever filled in a case: 0 and 3
                // for one diagonal, 1 and 2 for the other. All five arrays are allocated on every
                // diagonal call, whichever one the chosen case uses.
                PointF[] corners = new PointF[4];
                PointF[] altCorners = new PointF[4];
                PointF[] stealthCorners = new PointF[4];
                PointF[] ovalCorners = new PointF[4];
                PointF[] diamondCorners = new PointF[4];
                // Unlike the two earlier branches, this switch has its own cases for Triangle and
                // Open. Diamond, Stealth and Oval also get their own diagonal formulas here.
                switch (arrowHead) {
                case ArrowHeadType.Triangle:
                    // Across the Triangle cases, the 4 × bckf() trim lands on whichever end of the
                    // drawn path has a head. A begin-only head trims the path's first point, and
                    // an end-only head trims its last point. In cases 3 and 4 the line is added in
                    // reverse, so those trims sit on the opposite array index from cases 1 and 2.
                    switch (bssi.bfjz) {
                    case 1:
                        // A bckf() above 1 skips the flag tests entirely, so the trim depends only
                        // on how bfma() compares with bfmb(), not on which ends carry heads.
                        if (bssi.bfmk().bckf() > 1f) {
                            // When bfma() exceeds bfmb(), the thick Triangle segment spans the
                            // full corner-to-corner diagonal. Otherwise the start moves right by
                            // bckf() / 2 and the end moves up by bckf().
                            if (bssi.bfma() > bssi.bfmb()) {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height);
                            } else {
                                corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf());
                            }
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                // Both ends flagged: the top end moves down and the bottom end
                                // moves up by 4 × bckf() each. With bfme() 0, Height 60 and bckf()
                                // 1, y runs from 4 to 56.
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                // Begin-only: the first point, which is the top, is trimmed by 4 ×
                                // bckf(), and the bottom end only by bckf(). With bckf() 1 and
                                // Height 60 that gives y 4 to 59.
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf());
                            } else {
                                // End-only within Triangle: the top stays at the corner and only
                                // the bottom end, the path's last point, is trimmed by 4 × bckf().
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            // Begin-only along x: the start moves right by 4 × bckf() and the end
                            // moves left by bckf().
                            corners[0] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        } else {
                            // End-only along x: the start stays at the left corner and the end is
                            // pulled left by 4 × bckf().
                            corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        }
                        // Drawn from top-left to bottom-right for bfjz 1.
                        graphicsPath.AddLine(corners[0], corners[3]);
                        break;
                    // bfjz 2 uses the other diagonal, from bottom-left (index 1) to top-right
                    // (index 2). With a thick pen both branches of the bfma() test give the same
                    // full diagonal, so that test has no effect here.
                    case 2:
                        if (bssi.bfmk().bckf() > 1f) {
                            if (bssi.bfma() > bssi.bfmb()) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                            } else {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            }
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            } else {
                                // End-only form. The bottom-left start moves right by a fixed 1
                                // pixel, whatever bckf() is, and the top-right end moves down by 4
                                // × bckf().
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX + 1f, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else {
                            // End-only along x. The same fixed 1-pixel start nudge appears, while
                            // the top-right end is pulled left by 4 × bckf().
                            altCorners[1] = new PointF(bssi.bfmc() + 1f + offsetX, bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                        }
                        // Added forward, from bottom-left to top-right.
                        graphicsPath.AddLine(altCorners[1], altCorners[2]);
                        break;
                    // bfjz 3 uses the same diagonal as case 1 but adds it reversed, from
                    // corners[3] to corners[0]. Unlike case 1, the thick form here does no bfma()
                    // versus bfmb() test: it always insets the start x by bckf() / 2 and raises
                    // the end by bckf().
                    case 3:
                        if (bssi.bfmk().bckf() > 1f) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf());
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                // Both ends flagged along y: each end is trimmed by 4 × bckf(),
                                // the same as case 1.
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                // Begin-only: the path starts at corners[3], so that bottom end
                                // takes the 4 × bckf() trim and corners[0] stays at the top-left
                                // corner.
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            } else {
                                // End-only: the path ends at corners[0], so the top end takes the
                                // 4 × bckf() trim and the bottom end moves up by a fixed 1 pixel.
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 1f);
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            // Begin-only along x: the start of the path, corners[3], is pulled
                            // left by 4 × bckf(), and corners[0] moves right by only bckf().
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        } else {
                            // End-only along x: corners[0], the last point, moves right by 4 ×
                            // bckf(), and corners[3] is pulled left by bckf().
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        }
                        // Reversed order: the path runs from bottom-right to top-left.
                        graphicsPath.AddLine(corners[3], corners[0]);
                        break;
                    // bfjz 4 uses the bottom-left to top-right diagonal, added in reverse. The
                    // thick form is always the full corner-to-corner span.
                    case 4:
                        if (bssi.bfmk().bckf() > 1f) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                // Begin-only: the path starts at altCorners[2], so that top-right
                                // end moves down by 4 × bckf() and the bottom-left end is left at
                                // the corner.
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            } else {
                                // End-only: the last point, altCorners[1], moves up by 4 × bckf()
                                // and the top-right start stays at the corner.
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width - 4f * bssi.bfmk().bckf() + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            // Begin-only along x: the top-right start is pulled left by 4 × bckf()
                            // and the bottom-left end stays at the corner.
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + bssi.bfme() + offsetY);
                            altCorners[2] = new PointF(bounds.Width - 4f * bssi.bfmk().bckf() + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        } else {
                            altCorners[1] = new PointF(bssi.bfmc() + 4f * bssi.bfmk().bckf() + offsetX, bounds.Height + bssi.bfme() + offsetY);
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        }
                        // Reversed order: the path runs from top-right to bottom-left.
                        graphicsPath.AddLine(altCorners[2], altCorners[1]);
                        break;
                    }
                    break;
                // Stealth diagonals ignore both flags. They also ignore the bfma() versus bfmb()
                // comparison, so only bckf() and bfjz shape the result.
                case ArrowHeadType.Stealth:
                    switch (bssi.bfjz) {
                    case 1:
                        // Thick form: the start is inset by bckf() / 2 on both axes. The end's y
                        // comes from bfmb() rather than bounds.Height. With bfme() 0, bfmb() 60
                        // and bckf() 4, the points are (2,2) and (Width, 60).
                        if (bssi.bfmk().bckf() > 1f) {
                            stealthCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            stealthCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bssi.bfmb());
                        } else {
                            // Thin form: the start is inset by 4 × bckf() on both axes. The end
                            // moves left by 4 × bckf() but goes 4 × bckf() below bfme() + bfmb().
                            // With bckf() 1 and bfmb() 60, y runs from 4 to 64.
                            stealthCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                            stealthCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bssi.bfmb() + 4f * bssi.bfmk().bckf());
                        }
                        // Drawn from the top-left inset point to the lower right for bfjz 1.
                        graphicsPath.AddLine(stealthCorners[0], stealthCorners[3]);
                        break;
                    // Thick form spans the full bottom-left to top-right diagonal. Thin form pulls
                    // each end 4 × bckf() toward the centre on both axes; with Width 100, Height
                    // 60 and bckf() 1, that gives (4,56) to (96,4).
                    case 2:
                        if (bssi.bfmk().bckf() > 1f) {
                            stealthCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            stealthCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else {
                            stealthCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                            stealthCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                        }
                        graphicsPath.AddLine(stealthCorners[1], stealthCorners[2]);
                        break;
                    // Same two points as case 1, added in reverse so the path starts at the
                    // lower-right point.
                    case 3:
                        if (bssi.bfmk().bckf() > 1f) {
                            stealthCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            stealthCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bssi.bfmb());
                        } else {
                            stealthCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                            stealthCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bssi.bfmb() + 4f * bssi.bfmk().bckf());
                        }
                        graphicsPath.AddLine(stealthCorners[3], stealthCorners[0]);
                        break;
                    // Same points as case 2, added in reverse so the path runs from top-right to
                    // bottom-left.
                    case 4:
                        if (bssi.bfmk().bckf() > 1f) {
                            stealthCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            stealthCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else {
                            stealthCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                            stealthCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                        }
                        graphicsPath.AddLine(stealthCorners[2], stealthCorners[1]);
                        break;
                    }
                    break;
                // Oval diagonals ignore the flags. With a bckf() above 1, cases 1 and 3 inset both
                // ends by bckf() / 2 on both axes; with bckf() 4, Width 100 and Height 60, that
                // gives (2,2) to (98,58).
                case ArrowHeadType.Oval:
                    switch (bssi.bfjz) {
                    case 1:
                        if (bssi.bfmk().bckf() > 1f) {
                            ovalCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            ovalCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf() / 2f);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            ovalCorners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                            ovalCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf() * 4f);
                        } else {
                            ovalCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            ovalCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        }
                        // Drawn from top-left to bottom-right for bfjz 1.
                        graphicsPath.AddLine(ovalCorners[0], ovalCorners[3]);
                        break;
                    // bfjz 2: the thick pen gives the full bottom-left to top-right diagonal, with
                    // no inset at all.
                    case 2:
                        if (bssi.bfmk().bckf() > 1f) {
                            ovalCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            ovalCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            ovalCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - bssi.bfmk().bckf() * 4f);
                            ovalCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                        } else {
                            ovalCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            ovalCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                        }
                        graphicsPath.AddLine(ovalCorners[1], ovalCorners[2]);
                        break;
                    // Same geometry as case 1, added in reverse.
                    case 3:
                        if (bssi.bfmk().bckf() > 1f) {
                            ovalCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            ovalCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf() / 2f);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            ovalCorners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                            ovalCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf() * 4f);
                        } else {
                            ovalCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            ovalCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        }
                        graphicsPath.AddLine(ovalCorners[3], ovalCorners[0]);
                        break;
                    case 4:
                        if (bssi.bfmk().bckf() > 1f) {
                            // Only case 4 checks bfma() against bfmb() for a thick Oval pen. Both
                            // branches span the full corner to corner.
                            if (bssi.bfma() > bssi.bfmb()) {
                                ovalCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                ovalCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            } else {
                                ovalCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                ovalCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            }
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            ovalCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - bssi.bfmk().bckf() * 4f);
                            ovalCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                        } else {
                            ovalCorners[1] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bounds.Height + offsetY + bssi.bfme());
                            ovalCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                        }
                        // Reverse of case 2's order, from top-right to bottom-left.
                        graphicsPath.AddLine(ovalCorners[2], ovalCorners[1]);
                        break;
                    }
                    break;
                // Diamond diagonals ignore the flags. For bfjz 1 and 3, a thick pen insets the
                // start by bckf() / 2 and the end by 1.5 × bckf() + 1 on both axes. With bckf() 2,
                // Width 100 and Height 60, that gives (1,1) to (96,56).
                case ArrowHeadType.Diamond:
                    switch (bssi.bfjz) {
                    case 1:
                        if (bssi.bfmk().bckf() > 1f) {
                            diamondCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            diamondCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 1.5f * bssi.bfmk().bckf() - 1f, bssi.bfme() + offsetY + bounds.Height - 1.5f * bssi.bfmk().bckf() - 1f);
                        } else {
                            // Thin pen insets both ends by 5 × bckf() on both axes. The trim is
                            // larger than the 4 × bckf() used by the other head types; with bckf()
                            // 1 it gives (5,5) to (Width − 5, Height − 5).
                            diamondCorners[0] = new PointF(bssi.bfmc() + offsetX + 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + 5f * bssi.bfmk().bckf());
                            diamondCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height - 5f * bssi.bfmk().bckf());
                        }
                        // Drawn from top-left to bottom-right for bfjz 1.
                        graphicsPath.AddLine(diamondCorners[0], diamondCorners[3]);
                        break;
                    // bfjz 2: a thick pen gives the full diagonal. With a thin pen, both branches
                    // of the bfma() test produce the same 5 × bckf() inset, so the comparison
                    // changes nothing.
                    case 2:
                        if (bssi.bfmk().bckf() > 1f) {
                            diamondCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            diamondCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            diamondCorners[1] = new PointF(bssi.bfmc() + offsetX + 5f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme() - 5f * bssi.bfmk().bckf());
                            diamondCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + 5f * bssi.bfmk().bckf());
                        } else {
                            diamondCorners[1] = new PointF(bssi.bfmc() + offsetX + 5f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme() - 5f * bssi.bfmk().bckf());
                            diamondCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX - 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + 5f * bssi.bfmk().bckf());
                        }
                        graphicsPath.AddLine(diamondCorners[1], diamondCorners[2]);
                        break;
                    // Same points as case 1, added in reverse.
                    case 3:
                        if (bssi.bfmk().bckf() > 1f) {
                            diamondCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            diamondCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 1.5f * bssi.bfmk().bckf() - 1f, bssi.bfme() + offsetY + bounds.Height - 1.5f * bssi.bfmk().bckf() - 1f);
                        } else {
                            diamondCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 5f);
                            diamondCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 5f, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf() * 5f);
                        }
                        graphicsPath.AddLine(diamondCorners[3], diamondCorners[0]);
                        break;
                    // Thick pen gives the full diagonal; thin pen insets both ends by 5 × bckf()
                    // toward the centre. The line is added from top-right to bottom-left.
                    case 4:
                        if (bssi.bfmk().bckf() > 1f) {
                            diamondCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            diamondCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else {
                            diamondCorners[1] = new PointF(bssi.bfmc() + offsetX + 5f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme() - 5f * bssi.bfmk().bckf());
                            diamondCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 5f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + 5f * bssi.bfmk().bckf());
                        }
                        graphicsPath.AddLine(diamondCorners[2], diamondCorners[1]);
                        break;
                    }
                    break;
                // Open diagonals ignore the flags and follow the Oval pattern, with one
                // difference. With a thick pen in cases 1 and 3, only the start is inset by bckf()
                // / 2 and the end reaches the full bottom-right corner.
                case ArrowHeadType.Open:
                    switch (bssi.bfjz) {
                    case 1:
                        if (bssi.bfmk().bckf() > 1f) {
                            altCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            altCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            altCorners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                            altCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                        } else {
                            altCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            altCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        }
                        graphicsPath.AddLine(altCorners[0], altCorners[3]);
                        break;
                    // bfjz 2: the thick pen gives the full diagonal, and the thin pen uses the
                    // same y-or-x 4 × bckf() trim as case 1.
                    case 2:
                        if (bssi.bfmk().bckf() > 1f) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - bssi.bfmk().bckf() * 4f);
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                        } else {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                        }
                        graphicsPath.AddLine(altCorners[1], altCorners[2]);
                        break;
                    // Same points as case 1, added in reverse from bottom-right to top-left.
                    case 3:
                        if (bssi.bfmk().bckf() > 1f) {
                            altCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY + bssi.bfmk().bckf() / 2f);
                            altCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            altCorners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                            altCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf() * 4f);
                        } else {
                            altCorners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            altCorners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        }
                        graphicsPath.AddLine(altCorners[3], altCorners[0]);
                        break;
                    case 4:
                        // With a thick pen both branches of the bfma() test give the full
                        // corner-to-corner diagonal.
                        if (bssi.bfmk().bckf() > 1f) {
                            if (bssi.bfma() > bssi.bfmb()) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                            } else {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + bssi.bfme() + offsetY);
                                altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                            }
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + bssi.bfme() + offsetY - 4f * bssi.bfmk().bckf());
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                        } else {
                            altCorners[1] = new PointF(bssi.bfmc() + 4f * bssi.bfmk().bckf() + offsetX, bounds.Height + bssi.bfme() + offsetY);
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                        }
                        // Reversed order, from top-right to bottom-left.
                        graphicsPath.AddLine(altCorners[2], altCorners[1]);
                        break;
                    }
                    break;
                // Default diagonal geometry, used for None and for any enum value without its own
                // case. Its formulas match the Triangle block line for line, so a change to one
                // block leaves the other unchanged. With None both flags are false, so each flag
                // test here lands in its final else branch. A thin pen therefore still gets the
                // single 4 × bckf() trim even when no head is set.
                default:
                    switch (bssi.bfjz) {
                    case 1:
                        if (bssi.bfmk().bckf() > 1f) {
                            if (bssi.bfma() > bssi.bfmb()) {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height);
                            } else {
                                corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf());
                            }
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + bssi.bfmk().bckf() * 4f);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf());
                            } else {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                                // No-arrow or end-only case: only the bottom end is trimmed. For
                                // example, bckf() 1 and Height 60 give y 0 to y 56.
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        } else {
                            corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        }
                        graphicsPath.AddLine(corners[0], corners[3]);
                        break;
                    case 2:
                        if (bssi.bfmk().bckf() > 1f) {
                            if (bssi.bfma() > bssi.bfmb()) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                            } else {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            }
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            } else {
                                // Same fixed 1-pixel start nudge as the Triangle case 2 end-only
                                // branch.
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX + 1f, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else {
                            altCorners[1] = new PointF(bssi.bfmc() + 1f + offsetX, bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc() - 4f * bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                        }
                        graphicsPath.AddLine(altCorners[1], altCorners[2]);
                        break;
                    case 3:
                        if (bssi.bfmk().bckf() > 1f) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() / 2f, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - bssi.bfmk().bckf());
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 4f * bssi.bfmk().bckf());
                            } else {
                                corners[0] = new PointF(bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                                // Same fixed 1-pixel lift of the lower end as the Triangle case 3
                                // end-only branch.
                                corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width, bssi.bfme() + offsetY + bounds.Height - 1f);
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf(), bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY + bounds.Height);
                        } else {
                            corners[0] = new PointF(bssi.bfmc() + offsetX + bssi.bfmk().bckf() * 4f, bssi.bfme() + offsetY);
                            corners[3] = new PointF(bssi.bfmc() + offsetX + bounds.Width - bssi.bfmk().bckf(), bssi.bfme() + offsetY + bounds.Height);
                        }
                        graphicsPath.AddLine(corners[3], corners[0]);
                        break;
                    case 4:
                        if (bssi.bfmk().bckf() > 1f) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                        } else if (bssi.bfma() > bssi.bfmb()) {
                            if (hasBeginArrow && hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            } else if (hasBeginArrow && !hasEndArrow) {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme());
                                altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY + 4f * bssi.bfmk().bckf());
                            } else {
                                altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + offsetY + bssi.bfme() - 4f * bssi.bfmk().bckf());
                                altCorners[2] = new PointF(bounds.Width + offsetX + bssi.bfmc(), bssi.bfme() + offsetY);
                            }
                        } else if (hasBeginArrow && hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX + 4f * bssi.bfmk().bckf(), bounds.Height + offsetY + bssi.bfme());
                            altCorners[2] = new PointF(bounds.Width - 4f * bssi.bfmk().bckf() + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        } else if (hasBeginArrow && !hasEndArrow) {
                            altCorners[1] = new PointF(bssi.bfmc() + offsetX, bounds.Height + bssi.bfme() + offsetY);
                            altCorners[2] = new PointF(bounds.Width - 4f * bssi.bfmk().bckf() + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        } else {
                            altCorners[1] = new PointF(bssi.bfmc() + 4f * bssi.bfmk().bckf() + offsetX, bounds.Height + bssi.bfme() + offsetY);
                            altCorners[2] = new PointF(bounds.Width + bssi.bfmc() + offsetX, bssi.bfme() + offsetY);
                        }
                        graphicsPath.AddLine(altCorners[2], altCorners[1]);
                        break;
                    }
                    break;
                }
            }
        }
        // Returns the path with either one line or no figure. The caller is left to dispose it.
        return graphicsPath;
    }

    /// <summary>
    /// Wraps DrawFillPath in an anti-aliased drawing scope. The width and height passed come from
    /// bssi.bfnl(), not from the bounds given to CreatePath.
    /// </summary>
    internal override void Draw() {
        // The GraphicsState returned here is handed back to lpn after drawing, so this call and
        // that one must stay paired around the drawing step.
        GraphicsState state = bsse.lpx();
        // Turns on SmoothingMode.AntiAlias before drawing, so diagonal segments are drawn with
        // smoothed edges.
        bsse.lpn(SmoothingMode.AntiAlias, true);
        // Same bcjx() test that makes CreatePath return an empty path. When it is true nothing is
        // drawn, but the state is still handed back below.
        if (!bssi.bfmk().bcjx()) {
            // Passes bsse, the inherited originX and originY, and the bfnl() size on to
            // DrawFillPath.
            DrawFillPath(bsse, originX, originY, bssi.bfnl().Width, bssi.bfnl().Height);
        }
        // Runs whether or not DrawFillPath was called, so the smoothing change from the earlier
        // lpn call is paired with this hand-back on both paths.
        bsse.lpn(state);
    }
}
