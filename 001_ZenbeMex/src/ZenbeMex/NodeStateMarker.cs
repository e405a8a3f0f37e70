/*
 * Static helpers that each test a node, or a pair of nodes, and when their conditions hold either
 * set a flag on a related node through GUZiFU or call m() on it. Most of them set
 * NU0.OrphanMarker; PropagateState forwards the given state and MarkRowEnd sets NU0.EndRowMarker.
 * The class keeps no state, and none of the methods calls another except MarkInline, which uses
 * HasFlaggedAncestor, so callers may use them in any order.
 */
namespace ZenbeMex
{
    internal sealed class NodeStateMarker
    {
        public NodeStateMarker()
        {
        }

        /// <summary>
        /// A null holder is ignored. When the state has the NU0.Propagated bit, the whole state
        /// value is passed to holder.Z(), not just that bit.
        /// </summary>
        static internal void PropagateState(NU0 state, yUJ holder)
        {
            if (holder == null)
            {
                return;
            }

            if ((state & NU0.Propagated) != 0)
            {
                holder.Z().GUZiFU(state);
            }
        }

        static internal void MarkRowEnd(vU5 row)
        {
            row.GUZiFU(NU0.EndRowMarker);
        }

        /// <summary>
        /// The inline is flagged only when SUZiFv() holds; if Q() is also true, HasFlaggedAncestor
        /// must find a match from SUZiFK() or the inline is left alone.
        /// </summary>
        static internal void MarkInline(HUQ inline)
        {
            if (!inline.SUZiFv())
            {
                return;
            }

            if (((GUZ)inline).Q() && !HasFlaggedAncestor(inline.SUZiFK()))
            {
                return;
            }

            inline.GUZiFU(NU0.OrphanMarker);
        }

        /// <summary>
        /// Flags start and each node after it through X(), stopping at the first null node or the
        /// first one for which SUZiFv() is false.
        /// </summary>
        static internal void MarkChain(GUZ start)
        {
            for (GUZ node = start; node != null && node.SUZiFv(); node = node.X())
            {
                node.GUZiFU(NU0.OrphanMarker);
            }
        }

        static internal void MarkAfterRange(int value, rUq first, rUq last)
        {
            // changed is read before the loop because the loop moves first. The loop advances
            // along e3() while the next node exists and z() holds, and it stops at last. Only a
            // changed value plus a walk that reached last flags the node after last, and only if
            // that node has SUZiFv() and f(). If first.GUZiFl() already equals value, nothing is
            // flagged.
            bool changed = first.GUZiFl() != value;

            for (; first != last && (first.e3() != null && first.e3().z()); first = (rUq)(first.e3()))
            {
            }

            if (changed && first == last)
            {
                GUZ next = ((GUZ)first).X();

                if (next != null && next.SUZiFv() && next.f())
                    next.GUZiFU(NU0.OrphanMarker);
            }
        }

        static internal void MarkLinked(nUQ node)
        {
            if (node.U() != null)
            {
                // CUZiFu runs on U() before its u() is flagged.
                node.U().CUZiFu();

                if (node.U().u() != null)
                {
                    node.U().u().GUZiFU(NU0.OrphanMarker);
                }
            }
        }

        static internal void MarkCell(VU5 cell)
        {
            if (cell != null && cell.IU5iFn().b())
            {
                cell.GUZiFU(NU0.OrphanMarker);
            }
        }

        /// <summary>
        /// Each check returns early, so only one exact pattern flags anything. The node must be a
        /// FieldStart whose SUZiFO() is a Run and whose i() is a Bookmark. Its L() must be an XUQ
        /// with K(), with CUZiFT() false and CUZiFX() equal to CUZiFF(). That shadow's p()
        /// separator must have SUZiFO(), g() false, V3() equal to F3(), and c equal to 0x5449.
        /// </summary>
        static internal void MarkShadowField(CUZ node)
        {
            if (node == null || node.CUZiFU() != YUq.FieldStart)
            {
                return;
            }

            XUQ start = (XUQ)node;

            if (start.SUZiFO() == null || start.SUZiFO().CUZiFU() != YUq.Run || start.i() == null || start.i().CUZiFU() != YUq.Bookmark)
            {
                return;
            }

            if (((CUZ)start).L() == null || !((CUZ)start).L().K() || !(((CUZ)start).L() is XUQ))
            {
                return;
            }

            XUQ shadow = (XUQ)((CUZ)start).L();

            if ((!shadow.CUZiFT()) && shadow.CUZiFX() == shadow.CUZiFF())
            {
                rUq separator = shadow.p();

                if (separator != null && separator.SUZiFO() != null && !separator.g() && separator.V3() == separator.F3() && separator.V3().c == 0x5449)
                {
                    separator.GUZiFU(NU0.OrphanMarker);
                }
            }
        }

        /// <summary>
        /// The node is cast to XUQ without a check. Then every separator from p() onward through
        /// e3() is flagged until e3() returns null.
        /// </summary>
        static internal void MarkFieldSeparators(CUZ node)
        {
            for (rUq separator = ((XUQ)node).p(); separator != null; separator = (rUq)(separator.e3()))
            {
                separator.GUZiFU(NU0.OrphanMarker);
            }
        }

        /// <summary>
        /// Climbs through M() from node.i() and returns true at the first item whose i().E() holds.
        /// The item with no M() ends the loop before it is tested.
        /// </summary>
        static private bool HasFlaggedAncestor(QUQ node)
        {
            for (oUZ item = node.i(); item != null && item.M() != null; item = item.M())
            {
                if (item.i().E())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Skipped annotations return at once. Of the GUZiFg() chain, only the first parent is
        /// null-checked before the fourth ancestor's w() gets m().
        /// </summary>
        static internal void MarkTableBelow(bUi annotation)
        {
            if (annotation.bUiiFXK() == XU0.Skipped)
            {
                return;
            }

            if (annotation.GUZiFg() != null &&
                annotation.GUZiFn3().k() &&
                annotation.GUZiFg().GUZiFg().GUZiFg().L() &&
                annotation.GUZiFg().GUZiFg().GUZiFg().GUZiFg().w() != null)
            {
                ((GUZ)annotation.GUZiFg().GUZiFg().GUZiFg().GUZiFg().w()).m();
            }
        }

        static internal void MarkNextBlock(bUi annotation)
        {
            // Acts only when c is 10754 or DUi.m accepts c, and then only if the parent and its
            // y() exist.
            if (10754 == annotation.c || DUi.m(annotation.c))
            {
                if (annotation.GUZiFg() != null && annotation.GUZiFg().y() != null)
                {
                    annotation.GUZiFg().y().m();
                }
            }
        }

        /// <summary>
        /// It has the same target as MarkNextBlock but a different gate: y() must pass SUZiFv() and
        /// the parent's e() must be false, whatever c is.
        /// </summary>
        static internal void MarkNextBlockIfNeeded(bUi annotation)
        {
            if (annotation.GUZiFg() != null && annotation.GUZiFg().y() != null && annotation.GUZiFg().y().SUZiFv() && !annotation.GUZiFg().e())
            {
                annotation.GUZiFg().y().m();
            }
        }

        /// <summary>
        /// Only nodes with F() qualify; node.b() must also hold for the K() of X() to get m().
        /// </summary>
        static internal void MarkNextPageStart(nUQ node)
        {
            if (node.F() != null)
            {
                nUQ next = node.X();

                if (next != null && next.K() != null && node.b())
                {
                    ((GUZ)next.K()).m();
                }
            }
        }

        static internal void MarkCellRange(VU5 cell, VU5 other, int value)
        {
            GUZ current = null;
            GUZ last = null;

            // If GUZiFl() already equals value, or the cells have different GUZiFg(), current
            // stays null and the loop flags nothing. Otherwise it flags from other.Y() through
            // other.N() along X(); if N() is never met, it runs until X() returns null.
            if (cell.GUZiFl() != value && other.GUZiFg() == cell.GUZiFg())
            {
                current = ((dU5)other).Y();

                if (current == null)
                {
                    // Without a Y() start, only the other cell itself is flagged; last is set to it,
                    // so the loop stops right after flagging it.
                    current = other;
                    last = other;
                }
                else
                {
                    last = ((dU5)other).N();
                }
            }

            while (current != null)
            {
                current.GUZiFU(NU0.OrphanMarker);

                if (current == last)
                {
                    break;
                }

                current = current.X();
            }
        }

        static internal void MarkInsertedInline(HUQ inline)
        {
            // Returns unless SUZiFO().K() holds. The node found by fUQ.d is flagged when SUZiFv()
            // holds, and when it is an rUq the same test and flag are applied through that type.
            if (!inline.SUZiFO().K())
            {
                return;
            }

            GUZ node = fUQ.d(inline, inline.GUZiFg());

            if (node != null && node.SUZiFv())
            {
                node.GUZiFU(NU0.OrphanMarker);
            }

            if (!(node is rUq))
            {
                return;
            }

            rUq separator = (rUq)node;

            if (separator.SUZiFv())
            {
                separator.GUZiFU(NU0.OrphanMarker);
            }
        }
    }
}
