/*
 * Static helpers that spread a change from one layout node to related nodes by setting
 * ContentDirty or StructureDirty flags, by invalidating, or by clearing visibility. Each method
 * handles one kind of change and reads only its arguments and the nodes it reaches from them, so
 * there is no shared state and no call order. Several methods cast nodes to gla or doa, so callers
 * must pass nodes of those runtime types.
 */
namespace ZenbeMex.Layout
{
    /// <summary>
    /// Propagates dirty state between related layout nodes.
    /// </summary>
    sealed class Spa
    {
        /// <summary>
        /// Propagates the dirty state to the story of the text box.
        /// </summary>
        internal static void RegisterTextBox(Rpa anchor, Ema textBox)
        {
            // A null text box means there is nothing to update.
            if (textBox == null)
                return;

            // The story is marked only when the anchor carries the Text flag, and the anchor
            // itself is passed on as the dirty state.
            if (anchor.HasFlag(Rpa.Text))
                textBox.Story().SetDirty(anchor);
        }

        internal static void OnRowDirty(jla row)
        {
            row.SetDirty(Rpa.StructureDirty);
        }

        internal static void OnCellDirty(Bla cell)
        {
            // Walks the partner cells starting from the cell itself, as long as each one's
            // FirstElement is the starting cell; if the starting cell's own FirstElement differs,
            // nothing is marked.
            for (Bla cur = cell; cur != null && cur.FirstElement() == cell; cur = cur.PartnerCell())
                cur.SetDirty(Rpa.StructureDirty);
        }

        internal static void OnRunWithMarginsDirty(qoa para)
        {
            if (para.IsParagraphChild() == false)
                return;

            // Content is marked dirty unless the paragraph is a TOC bookmark point whose field has
            // no paragraph node.
            if (!((gla)para).IsTocBookmarkPoint() || NeedsParagraphFormatting(para.Field()))
                para.SetDirty(Rpa.ContentDirty);
        }

        internal static void OnParaChildDirty(gla child)
        {
            // Marks the child and each following sibling, stopping at the first one that is not a
            // paragraph child.
            while (child != null && child.IsParagraphChild())
            {
                child.SetDirty(Rpa.ContentDirty);

                child = child.NextElement();
            }
        }

        internal static void OnRowChildDirty(int tag, kna from, kna to)
        {
            // The tag is compared before the loop below reassigns from.
            bool location = (from.Tag() != tag);

            // Climbs outward through split outer rows, stopping early if it reaches to.
            while (from != to && from.OuterRow() != null && from.OuterRow().IsSplit())
                from = from.OuterRow();

            // The following footer is dirtied only when the tags differed and the climb ended
            // exactly at to.
            if (location && from == to)
            {
                gla partner = from.NextElement();
                if (partner != null && partner.IsParagraphChild() && partner.IsFooter())
                    partner.SetDirty(Rpa.ContentDirty);
            }
        }

        internal static void OnFieldEndDirty(Nna p)
        {
            if (p.End() != null)
            {
                p.End().ClearVisibility();
                if (p.End().Separator() != null)
                    p.End().Separator().SetDirty(Rpa.ContentDirty);
            }
        }

        internal static void OnFldParaChildDirty(Bla owner)
        {
            if (owner == null)
                return;

            Nna field = owner.Field();

            if (field.IsVisible())
                owner.SetDirty(Rpa.ContentDirty);
        }

        internal static void ToExMarkDirty(Nna p)
        {
            if (p.Token() != null)
            {
                Nna separator = p.RenderPart();
                // The mark can be invalidated only when the render part exists and has a mark.
                bool format = separator != null && separator.Mark() != null;

                if (format && p.IsVisible())
                    ((gla)separator.Mark()).Invalidate();
            }
        }

        internal static void OnTableIfParaChanged(cla shape)
        {
            if (shape == null || shape.ShapeType() != Xma.TextBox)
                return;

            doa dir = (doa)(object)shape;
            
            // Requires the exact neighbourhood: a Text owner, a StructuralElement before the
            // shape, and an activated doa after it.
            if (dir.Owner() != null && dir.Owner().ShapeType() == Xma.Text
                && dir.PreviousShape() != null && dir.PreviousShape().ShapeType() == Xma.StructuralElement
                && dir.NextShape() != null && dir.NextShape().IsActivated() && dir.NextShape() is doa)
            {
                doa coll = (doa)(object)dir.NextShape();

                // A collapsed range, where the start anchor equals the end anchor.
                if (coll.IsUnset() == false && coll.StartAnchor() == coll.EndAnchor())
                {
                    kna row = coll.Row();

                    // The row must be owned, visible and single-line; its line code must also
                    // match 21577.
                    if (row != null && row.Owner() != null && !row.IsHidden() && row.FirstLine() == row.LastLine() && row.FirstLine().Code == 21577)
                        row.SetDirty(Rpa.ContentDirty);
                }
            }
        }

        internal static void OnDirtyShapeCell(cla shape)
        {
            // Marks the shape's row and each outer row in turn, up to the outermost.
            for (kna root = ((doa)(object)shape).Row(); root != null; root = root.OuterRow())
            {
                root.SetDirty(Rpa.ContentDirty);
            }
        }

        static bool NeedsParagraphFormatting(ooa field)
        {
            // The last node is never tested, because the loop requires each checked node to have a
            // successor.
            for (ela n = field.FirstNode(); n != null && n.Next() != null; n = n.Next())
            {
                if (n.Node().IsParagraph())
                    return true;
            }

            return false;
        }

        internal static void OnParaModMark(Qoa mag)
        {
            if (mag.Kind() == Ypa.ModNext)
                return;

            // Only the parent is null-checked; the lookup then assumes three further ancestor
            // levels exist.
            if (mag.Parent() != null && mag.Style().IsReplace() && mag.Parent().Parent().Parent().IsStart()
                && mag.Parent().Parent().Parent().Parent().ParaID() != null)
                mag.Parent().Parent().Parent().Parent().ParaID().Invalidate();
        }

        internal static void OnGlyphModified(Qoa mag)
        {
            if (10754 == mag.Code || Bpa.IsGlyphCode(mag.Code))
            {
                if (mag.Parent() != null && ((gla)mag.Parent()).FirstChild() != null)
                    ((gla)mag.Parent()).FirstChild().Invalidate();
            }
        }

        internal static void OnFieldDocumentChild(Qoa mag)
        {
            if (mag.Parent() != null && ((gla)mag.Parent()).FirstChild() != null && ((gla)mag.Parent()).FirstChild().IsParagraphChild() && !mag.Parent().IsConsumed())
                ((gla)mag.Parent()).FirstChild().Invalidate();
        }

        internal static void OnApplyOnRun(Bla p, Bla run, int tag)
        {
            gla con = null;
            gla end = null;

            // When the tags differ and both share a parent, marking starts at the run's instance
            // parent and ends at its root node. If there is no instance parent, it starts at the
            // run with no end, so the run and every following element are marked.
            if (p.Tag() != tag && run.Parent() == p.Parent())
            {
                con = ((ila)run).InstanceParent();
                if (con == null)
                    con = run;
                else
                    end = run.RootNode();
            }
            else if (run.Disposition().IsSplit())
            {
                con = run;
                end = run;
            }

            // With end null, the loop runs to the end of the sibling chain.
            while (con != null)
            {
                con.SetDirty(Rpa.ContentDirty);
                if (con == end)
                    break;
                con = con.NextElement();
            }
        }

        internal static void OnSynHeightDirty(qoa p)
        {
            bool flag = p.Owner().IsActivated();
            if (!flag)
                return;

            // Steps back from p within its parent, past child macros, to find the node to mark.
            gla con = noa.BackwardPastChildrenMacros(p, p.Parent());

            if (con != null && con.IsParagraphChild())
                con.SetDirty(Rpa.ContentDirty);

            // A kna result goes through the paragraph-child check a second time, this time as a
            // row.
            if (!(con is kna))
                return;

            kna row = (kna)con;

            if (row.IsParagraphChild())
                row.SetDirty(Rpa.ContentDirty);
        }
    }
}
