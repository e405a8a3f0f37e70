internal sealed partial class MathParagraphNormalizer
{
    /// <summary>
    /// The math every instance method reads and rewrites; each static entry point builds a fresh
    /// normalizer, so no state carries between calls.
    /// </summary>
    private readonly ZenbeMex.Math.OfficeMath officeMath;

    private MathParagraphNormalizer(ZenbeMex.Math.OfficeMath math)
    {
        officeMath = math;
    }

    internal static void UnwrapParagraph(ZenbeMex.Math.OfficeMath math)
    {
        MathParagraphNormalizer normalizer = new MathParagraphNormalizer(math);
        normalizer.Unwrap();
    }

    internal static void WrapInParagraph(ZenbeMex.Math.OfficeMath math)
    {
        MathParagraphNormalizer normalizer = new MathParagraphNormalizer(math);
        normalizer.Wrap();
    }

    /// <summary>
    /// Replaces a top-level shape holding serialized math data with the parsed OfficeMath; shapes
    /// that are not top level or have no such data are left alone.
    /// </summary>
    internal static void ImportShapeMath(ZenbeMex.Drawing.Shape shape, ZenbeMex.IWarningCallback callback)
    {
        byte[] data = GetShapeMathData(shape);
        if (!shape.IsTopLevel || data == null)
        {
            return;
        }
        ZenbeMex.Math.OfficeMath math = DocumentLoaderFactory.CreateFrjWriter().ReadMath(data, shape.GetOwnerDocument().OriginalLoadFormat);
        if (math != null)
        {
            // The parsed math is imported into the shape's document first, and the shape is
            // removed only after its replacement is in place.
            ZenbeMex.Node imported = shape.Document.ImportNode((ZenbeMex.Node)math, true);
            shape.InsertSibling(imported);
            shape.Remove();
            return;
        }
        // When parsing yields null, a data-loss warning goes to the callback and the shape stays.
        WarningReporter2.Warn(callback, ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Validator, StringTable2.Lookup(-2076995462));
    }

    internal static byte[] GetShapeMathData(ZenbeMex.Drawing.Shape shape)
    {
        // Null when the value stored under key 780 is not a byte array.
        return shape.GetShapeAttributes()[780] as byte[];
    }

    internal static bool IsSimpleMath(ZenbeMex.Math.OfficeMath math)
    {
        ZenbeMex.Math.OfficeMath root = math.GetRootMath();
        ZenbeMex.Math.MathObjectType type = root.MathObjectType;
        // True only when the root math is OMath or OMathPara and has text or a table boundary
        // beside it in its paragraph.
        return (type == ZenbeMex.Math.MathObjectType.OMath || type == ZenbeMex.Math.MathObjectType.OMathPara) && HasSurroundingContent(root);
    }

    private void Unwrap()
    {
        // Only top-level math whose node is OMathPara is flattened; anything else is left as is.
        if (officeMath.IsTopLevelMath() && officeMath.GetMathNode().GetMathObjectType() == ZenbeMex.Math.MathObjectType.OMathPara)
        {
            // The first child must be an OfficeMath or the cast throws; its node and children move
            // to the outer math, in order, because the first child is taken each time.
            ZenbeMex.Math.OfficeMath child = (ZenbeMex.Math.OfficeMath)(object)officeMath.FirstChild;
            officeMath.SetMathNode(child.GetMathNode());
            while (child.HasChildNodes)
            {
                officeMath.AppendChild<ZenbeMex.Node>(child.FirstChild);
            }
            child.Remove();
            this.RemoveLineBreaks();
        }
    }

    private void Wrap()
    {
        if (officeMath.IsTopLevelMath())
        {
            MathNode node = officeMath.GetMathNode();
            // Math that is already OMathPara is skipped, so wrapping twice does not nest
            // paragraphs.
            if (node.GetMathObjectType() != ZenbeMex.Math.MathObjectType.OMathPara)
            {
                // The outer math takes a new paragraph node, while a new inner math takes the
                // original node and, below, all of the outer math's children.
                DefaultSchema paragraphNode = new DefaultSchema();
                ZenbeMex.Math.OfficeMath inner = new ZenbeMex.Math.OfficeMath(officeMath.Document, node);
                officeMath.SetMathNode((MathNode)paragraphNode);
                while (officeMath.HasChildNodes)
                {
                    inner.AppendChild<ZenbeMex.Node>(officeMath.FirstChild);
                }
                officeMath.AppendChild<ZenbeMex.Math.OfficeMath>(inner);
                this.AddLineBreak(inner, true);
                this.AddLineBreak(inner, false);
            }
        }
    }

    private void AddLineBreak(ZenbeMex.Math.OfficeMath inner, bool after)
    {
        ZenbeMex.Node sibling = after ? officeMath.NextSibling : officeMath.PreviousSibling;
        if (sibling != null)
        {
            ZenbeMex.NodeType type = sibling.NodeType;
            // Siblings are those of the outer math; a missing sibling, or one that is not a run,
            // shape or group shape, gets no break.
            if (type == ZenbeMex.NodeType.Run || type == ZenbeMex.NodeType.Shape || type == ZenbeMex.NodeType.GroupShape)
            {
                ZenbeMex.Run lineBreak = new ZenbeMex.Run(officeMath.Document, ZenbeMex.ControlChar.LineBreak);
                if (type == ZenbeMex.NodeType.Run)
                {
                    ZenbeMex.Run siblingRun = (ZenbeMex.Run)(object)sibling;
                    // Next to a run, the break is a clone of that run with its text replaced, so
                    // it carries the run's formatting.
                    lineBreak = (ZenbeMex.Run)(object)siblingRun.Clone(false);
                    lineBreak.Text = ZenbeMex.ControlChar.LineBreak;
                    // One space on the edge touching the math is trimmed: a following run " y"
                    // becomes "y", and a preceding run "x " becomes "x".
                    if (StartsWithSpace(siblingRun) & after)
                    {
                        TrimFirstChar(siblingRun);
                    }
                    if (EndsWithSpace(siblingRun) && !after)
                    {
                        TrimLastChar(siblingRun);
                    }
                }
                this.InsertLineBreak(inner, lineBreak, after);
            }
        }
    }

    private void InsertLineBreak(ZenbeMex.Math.OfficeMath inner, ZenbeMex.Run lineBreak, bool after)
    {
        // The trailing break goes inside the inner math as its last child; the leading one is
        // placed through InsertSibling on the outer math.
        if (after)
        {
            inner.AppendChild<ZenbeMex.Run>(lineBreak);
            return;
        }
        officeMath.InsertSibling((ZenbeMex.Node)lineBreak);
    }

    /// <summary>
    /// These edge tests return false for a null run or empty text.
    /// </summary>
    private static bool EndsWithSpace(ZenbeMex.Run run)
    {
        return run != null && run.Text.Length > 0 && run.Text[run.Text.Length - 1] == ' ';
    }

    private static bool StartsWithSpace(ZenbeMex.Run run)
    {
        return run != null && run.Text.Length > 0 && run.Text[0] == ' ';
    }

    private static bool EndsWithLineBreak(ZenbeMex.Run run)
    {
        return run != null && run.Text.Length > 0 && run.Text[run.Text.Length - 1] == 11;
    }

    private static bool StartsWithLineBreak(ZenbeMex.Run run)
    {
        return run != null && run.Text.Length > 0 && run.Text[0] == 11;
    }

    private static void TrimLastChar(ZenbeMex.Run run)
    {
        if (run != null && run.Text.Length > 0)
        {
            run.Text = run.Text.Substring(0, run.Text.Length - 1);
        }
    }

    private static void TrimFirstChar(ZenbeMex.Run run)
    {
        if (run != null && run.Text.Length > 0)
        {
            run.Text = run.Text.Substring(1, run.Text.Length - 1);
        }
    }

    private static bool HasSurroundingContent(ZenbeMex.Math.OfficeMath math)
    {
        // Display math, or math outside a paragraph, never counts as surrounded.
        if (math.IsDisplayMath() || math.ParentParagraph == null)
        {
            return false;
        }
        int index;
        ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)(object)math.GetAncestor(ZenbeMex.NodeType.Paragraph);
        // A paragraph directly inside a StructuredDocumentTag counts as surrounded without any
        // scan.
        if (paragraph != null && paragraph.ParentNode != null && paragraph.ParentNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag)
        {
            return true;
        }
        // The scan covers the paragraph's direct children between the two boundaries; a line break
        // on one side of the math leaves that side out.
        int start = GetBoundaryIndex(math, true);
        {
            ZenbeMex.Node node;
            ZenbeMex.Run run;
            int end = GetBoundaryIndex(math, false);
            index = start;
            for (; index < end; index++)
            {
                // The first table boundary, or run with valid text, in range ends the scan with
                // true.
                node = math.ParentParagraph.GetChildNodes(ZenbeMex.NodeType.Any, false)[index];
                if (NodeUtils.IsTableBoundary(node))
                {
                    return true;
                }
                run = (object)node as ZenbeMex.Run;
                if (run != null && StringHelper.IsValid(run.Text))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static int GetBoundaryIndex(ZenbeMex.Math.OfficeMath math, bool fromStart)
    {
        int position = math.ParentParagraph.GetChildNodes(ZenbeMex.NodeType.Any, false).IndexOf(math);
        int limit = fromStart ? 0 : math.ParentParagraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Count;
        // Example with the math at index 2 of 5 children: with no breaks the range is 0 to 5, a
        // break before gives 3 to 5, and breaks on both sides give 3 to 2, an empty scan.
        int boundary = fromStart ? position + 1 : position;
        if (HasTextAtEdge((ZenbeMex.Node)math, fromStart))
        {
            return boundary;
        }
        if (HasTextAtEdge(fromStart ? math.PreviousSibling : math.NextSibling, !fromStart))
        {
            return boundary;
        }
        return limit;
    }

    /// <summary>
    /// True only when a run's edge character has code 11; an OfficeMath is checked through its
    /// first or last child recursively, and other nodes or null give false.
    /// </summary>
    internal static bool HasTextAtEdge(ZenbeMex.Node node, bool atStart)
    {
        if (node == null)
        {
            return false;
        }
        bool result = false;
        ZenbeMex.NodeType type = node.NodeType;
        if (type != ZenbeMex.NodeType.Run)
        {
            if (type == ZenbeMex.NodeType.OfficeMath)
            {
                ZenbeMex.Math.OfficeMath math = (ZenbeMex.Math.OfficeMath)(object)node;
                if (math.HasChildNodes)
                {
                    result = HasTextAtEdge(atStart ? math.FirstChild : math.LastChild, atStart);
                }
            }
        }
        else
        {
            result = HasLineBreakAtEdge(node, atStart);
        }
        return result;
    }

    private static bool HasLineBreakAtEdge(ZenbeMex.Node node, bool atStart)
    {
        ZenbeMex.Run run = (object)node as ZenbeMex.Run;
        if (!atStart)
        {
            return EndsWithLineBreak(run);
        }
        return StartsWithLineBreak(run);
    }
}
