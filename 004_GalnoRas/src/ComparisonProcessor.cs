/*
 * Compares two arrays of document nodes, a source and a target, and records the differences on the
 * target tree instead of building a separate result. CompareNodes is the entry point:
 * CompareSequences aligns the two top-level arrays, then CompareChildren walks them pair by pair
 * by index and recurses into child lists. Each pair is handled by node kind: runs, paragraphs,
 * style tags and plain text go to helper comparers, while other elements get style, attribute and
 * child comparison. Results appear as Type, StyleChanged and OldContainer values on target nodes,
 * and as nodes added to or removed from parents' ChildsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Html.Contracts.Style;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Real comparison engine for HTML
/// </summary>
internal sealed partial class ComparisonProcessor
{
    /// <summary>
    /// Holds the options of the latest CompareNodes call; the comparison methods take options as a
    /// parameter, so this field only records the last value and is shared by every call on the same
    /// instance.
    /// </summary>
    private CompareOptions compareOptions;

    /// <summary>
    /// Compare components
    /// </summary>
    /// <param name="source">source Dom element</param>
    /// <param name="target">target Dom element</param>
    /// <param name="options">comparison options</param>
    /// <returns>list of comparision results</returns>
    internal List<IComparisonContainer> CompareNodes(IComparisonContainer[] source, IComparisonContainer[] target, IComparisonContainer root, CompareOptions options)
    {
        // Any exception from alignment or comparison is logged with its message and replaced by a
        // DocumentComparisonException built from a fixed message, so callers only ever see that
        // exception type and the original is not passed to it.
        try
        {
            this.compareOptions = options;
            {
                return this.CompareSequences(source, target, root, compareOptions);
            }
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in CompareComponents" + ex.Message, ex);
            throw new DocumentComparisonException("Error occurred in comparing Html documents");
        }
    }

    /// <summary>
    /// Compares two Dom nodes
    /// </summary>
    /// <param name="source">Source Dom node</param>
    /// <param name="target">target Dom node</param>
    /// <param name="options">comparison options</param>
    /// <returns>list of comparison resutelements</returns>
    private List<IComparisonContainer> CompareSequences(IComparisonContainer[] source, IComparisonContainer[] target, IComparisonContainer root, CompareOptions options)
    {
        // These start as the inputs and are replaced by the aligned lists only when both sides
        // have nodes.
        IComparisonContainer[] source1 = source;
        IComparisonContainer[] target1 = target;
        // Four cases: both sides non-empty are aligned and compared pairwise; only source nodes
        // are all marked Deleted and appended to root; only target nodes are all marked Inserted
        // where they are; both empty records nothing.
        if (source.Length > 0 && target.Length > 0)
        {
            LoggerHub.LogTrace("Start aligning subcomponents.");
            List<IComparisonContainer>[] aligned = AlignComponents(source, target, options);
            LoggerHub.LogTrace("End aligning subcomponents");

            // Index 0 holds the source side and index 1 the target side; CompareChildren treats
            // entries at the same index as counterparts and a null entry as a node with no
            // counterpart.
            source1 = aligned[0].ToArray();
            target1 = aligned[1].ToArray();
            this.CompareChildren(source1, target1, root, options);
        }
        else if (source1.Length > 0)
        {
            MarkAll(ref source1, ref target1, root, ChangeType.Deleted);
        }
        else if (target1.Length > 0)
        {
            MarkAll(ref source1, ref target1, root, ChangeType.Inserted);
        }

        // The list is built from the target array as passed in, not from the aligned arrays; the
        // comparison results live on those nodes and in their parents' child lists.
        return new List<IComparisonContainer>(target);
    }

    private void CompareChildren(IList<IComparisonContainer> sequence1, IList<IComparisonContainer> sequence2, IComparisonContainer parent, CompareOptions options)
    {
        // The loop runs over the source count and reads the target at the same index, so the
        // target side must have at least as many entries; callers pad it with PadTo for this.
        for (int i = 0; i < sequence1.Count; i++)
        {
            if (sequence2[i] != null && sequence1[i] != null)
            {
                // Equal names dispatch on the target's runtime type in this order: IComparisonRun,
                // ParagraphNode2, StyleNode2, IStyledParagraphNode, "#text", then any other
                // element; a node matching several kinds takes the first branch.
                if (sequence2[i].NodeName == sequence1[i].NodeName)
                {
                    if (sequence2[i] is IComparisonRun)
                    {
                        LoggerHub.LogTrace("Start comparing images.");
                        // MarkChanged returns the replacement nodes for the target run;
                        // CompareStyles runs once for every returned item whose Type is not
                        // NotModified.
                        List<IComparisonContainer> aligned = ChangeMarker.MarkChanged(sequence1[i] as IComparisonRun, sequence2[i] as IComparisonRun);
                        for (int z = 0; z < aligned.Count; z++)
                        {
                            if (aligned[z].Type != ChangeType.NotModified)
                            {
                                CompareStyles(sequence1[i], sequence2[i]);
                            }
                        }

                        LoggerHub.LogTrace("End comparing images.");
                        // Remove followed by AddRange places the replacement nodes at the end of
                        // the parent's child list, not at the removed node's former index.
                        sequence2[i].Parent.ChildsList.Remove(sequence2[i]);
                        sequence2[i].Parent.ChildsList.AddRange(aligned);
                    }
                    else if (sequence2[i] is ParagraphNode2)
                    {
                        // Paragraphs where neither side holds a DIV, SPAN or A child are compared
                        // as text runs; otherwise styles are compared and the comparison descends
                        // into the children.
                        if (!HasContainerChildren(sequence2[i]) && !HasContainerChildren(sequence1[i]))
                        {
                            LoggerHub.LogTrace(
                                $"Start comparing paragraph. ({sequence2[i].Text.Substring(0, sequence2[i].Text.Length >= 30 ? 30 : sequence2[i].Text.Length)}). Position {i}.");
                            List<IComparisonContainer> transformations = new RunComparer().CompareRuns(sequence1[i], sequence2[i], options);
                            sequence2[i].Parent.ChildsList.Remove(sequence2[i]);
                            sequence2[i].Parent.ChildsList.AddRange(transformations);
                            LoggerHub.LogTrace($"End comparing paragraph. Position {i}.");
                        }
                        else
                        {
                            CompareStyles(sequence1[i], sequence2[i]);
                            // Three layouts are handled: only the target has container children,
                            // so the whole source paragraph is paired against them; only the
                            // source has them, so they are paired against the target paragraph
                            // padded with nulls; or both have them, so children are paired with
                            // children. Example: three source container children against a target
                            // paragraph without any give the target side [paragraph, null, null],
                            // and positions 1 and 2 go to MarkUnmatched as deletions.
                            if (HasContainerChildren(sequence2[i]) && !HasContainerChildren(sequence1[i]))
                            {
                                this.CompareChildren(
                                    new[] { sequence1[i] },
                                    sequence2[i].ChildsList.ToArray(),
                                    sequence2[i],
                                    options);
                            }
                            else if (!HasContainerChildren(sequence2[i]) && HasContainerChildren(sequence1[i]))
                            {
                                this.CompareChildren(
                                    sequence1[i].ChildsList.ToArray(),
                                    PadTo(new[] { sequence2[i] }, sequence1[i].ChildsList.Count),
                                    sequence2[i],
                                    options);
                            }
                            else
                            {
                                this.CompareChildren(
                                    sequence1[i].ChildsList.ToArray(),
                                    PadTo(sequence2[i].ChildsList.ToArray(), sequence1[i].ChildsList.Count),
                                    sequence2[i],
                                    options);
                            }
                        }
                    }
                    else if (sequence2[i] is StyleNode2)
                    {
                        LoggerHub.LogTrace(
                            $"Start comparing style tag. ({sequence2[i].Text.Substring(0, sequence2[i].Text.Length >= 30 ? 30 : sequence2[i].Text.Length)}). Position {i}.");
                        // The detector's result is cast to a container and replaces the target
                        // style node at the end of its parent's child list.
                        var aligned = new List<IComparisonContainer> { (IComparisonContainer)StyleChangeDetector.CompareStyles(sequence1[i] as StyleNode2, sequence2[i] as StyleNode2, options) };
                        sequence2[i].Parent.ChildsList.Remove(sequence2[i]);
                        sequence2[i].Parent.ChildsList.AddRange(aligned);
                        LoggerHub.LogTrace($"End comparing style tag. Position {i}.");
                    }
                    else if (sequence2[i] is IStyledParagraphNode)
                    {
                        LoggerHub.LogTrace("Start comparing anchors.");
                        // Changes here are marked in place on the nodes; nothing is spliced into
                        // the parent.
                        ComparisonMarker.MarkChanges(sequence1[i] as IStyledParagraphNode, sequence2[i] as IStyledParagraphNode, options);
                        LoggerHub.LogTrace($"End comparing anchors. Position {i}.");
                    }
                    else if (sequence2[i].NodeName == "#text")
                    {
                        // Text pairs are compared only when both parents hold DIV, SPAN or A
                        // children; otherwise no change is recorded for the pair at this point.
                        if (HasContainerChildren(sequence2[i].Parent) && HasContainerChildren(sequence1[i].Parent))
                        {
                            if (sequence1[i].Text != null && sequence2[i].Text != null)
                            {
                                // Each text node receives a clone of itself as a child before
                                // RunComparer runs; if either Text is null this step is skipped
                                // and the nodes are passed on as they are.
                                sequence1[i].ChildsList.Add(sequence1[i].Clone());
                                sequence2[i].ChildsList.Add(sequence2[i].Clone());
                            }

                            List<IComparisonContainer> transformations = new RunComparer().CompareRuns(sequence1[i], sequence2[i], options);
                            sequence2[i].Parent.ChildsList.Remove(sequence2[i]);
                            sequence2[i].Parent.ChildsList.AddRange(transformations);
                        }
                    }
                    else
                    {
                        // Other elements with equal names are compared by style and attributes,
                        // then their children are paired after padding the target side. Example:
                        // four source children against two target children give [t0, t1, null,
                        // null], so source children 2 and 3 are marked Deleted and appended under
                        // the target element.
                        CompareStyles(sequence1[i], sequence2[i]);
                        CompareAttributes(sequence1[i], sequence2[i]);

                        this.CompareChildren(
                            sequence1[i].ChildsList.ToArray(),
                            PadTo(sequence2[i].ChildsList.ToArray(), sequence1[i].ChildsList.Count),
                            sequence2[i],
                            options);
                    }
                }
                else if (sequence2[i] is INamedTag && sequence1[i] is INamedTag)
                {
                    // Both sides are named tags with different names, so CompareStyles records the
                    // name change and sets OldContainer before their children are paired.
                    CompareStyles(sequence1[i], sequence2[i]);
                    this.CompareChildren(
                        sequence1[i].ChildsList.ToArray(),
                        PadTo(sequence2[i].ChildsList.ToArray(), sequence1[i].ChildsList.Count),
                        sequence2[i],
                        options);
                }
                else if (sequence1[i] is INamedTag && !(sequence2[i] is INamedTag))
                {
                    // Only the source is a named tag, so its children are paired against the
                    // target node itself, padded with nulls to the source child count.
                    CompareStyles(sequence1[i], sequence2[i]);
                    this.CompareChildren(
                        sequence1[i].ChildsList.ToArray(),
                        PadTo(new[] { sequence2[i] }, sequence1[i].ChildsList.Count),
                        sequence2[i],
                        options);
                }
                else if (!(sequence1[i] is INamedTag) && sequence2[i] is INamedTag)
                {
                    // Only the target is a named tag, so the source node is paired against the
                    // target's children, padded to at least one entry. A pair with different names
                    // where neither side is a named tag matches no branch and is left unmarked.
                    CompareStyles(sequence1[i], sequence2[i]);
                    this.CompareChildren(
                        new[] { sequence1[i] },
                        PadTo(sequence2[i].ChildsList.ToArray(), 1),
                        sequence2[i],
                        options);
                }
            }
            else
            {
                // Either side is null here, so the present node is recorded as inserted or deleted
                // under the current parent.
                MarkUnmatched(sequence1[i], sequence2[i], parent, i, options);
            }
        }
    }

    private static void CompareAttributes(IComparisonContainer node1, IComparisonContainer node2)
    {
        // Attributes are compared by position: a count difference, or any key or value differing
        // at the same index, marks the target StyleChanged. Example: [class, id] against [id,
        // class] counts as changed even with equal values.
        if (node1.Attributes.Count != node2.Attributes.Count)
        {
            node2.Type = ChangeType.StyleChanged;
        }
        else
        {
            // get key and value of attribute at same position
            // for determining whether changes occur or not
            for (int i = 0; i < node1.Attributes.Count; i++)
            {
                var k = node1.Attributes[i].Key;
                var val = node1.Attributes[i].Value;

                if (k != node2.Attributes[i].Key || val != node2.Attributes[i].Value)
                {
                    node2.Type = ChangeType.StyleChanged;
                }
            }
        }
    }

    /// <summary>
    /// Returns the items extended with null entries up to count, so positions without a match are
    /// treated as unmatched.
    /// </summary>
    private static IComparisonContainer[] PadTo(IComparisonContainer[] items, int count)
    {
        // An array that is already long enough is returned as the same instance and never
        // shortened. Example: [a, b] with count 4 becomes [a, b, null, null].
        if (items.Length >= count)
        {
            return items;
        }

        var padded = new IComparisonContainer[count];
        Array.Copy(items, padded, items.Length);
        return padded;
    }

    /// <summary>
    /// check whether multiple para have class container
    /// or second para is actually inner para
    /// for exiting from recursive loop
    /// </summary>
    /// <param name="node">
    /// node that need to be check
    /// \\par node
    /// </param>
    /// <returns>boolean</returns>
    private static bool HasContainerChildren(IComparisonContainer node)
    {
        // Only direct children are checked, and the names are matched exactly in upper case, so a
        // child named "div" does not count; an empty child list gives false.
        foreach (var child in node.ChildsList)
        {
            var currentChild = child;
            if (currentChild.NodeName == "DIV" || currentChild.NodeName == "SPAN" ||
                currentChild.NodeName == "A")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// marks all nested non-text children with the change type of the node
    /// so all child items can also be styled
    /// </summary>
    private static void MarkNested(IComparisonContainer node)
    {
        // Recurses depth first; text nodes keep their own Type but are still descended into, so a
        // node below a text node takes the text node's Type rather than the starting node's.
        foreach (var child in node.ChildsList)
        {
            if (child.NodeName != "#text")
            {
                child.Type = node.Type;
            }

            if (child.ChildsList.Count > 0)
            {
                MarkNested(child);
            }
        }
    }

    /// <summary>
    /// change node type to inserted or deleted and
    /// also handles nested changes
    /// </summary>
    /// <param name="transformation1">
    /// transformation component of source
    /// \\par transformation1
    /// </param>
    /// <param name="transformation2">
    /// transformation component of target
    /// \\par transformation2
    /// </param>
    /// <param name="parent">
    /// parent of nodes
    /// \\par parent
    /// </param>
    /// <param name="pos">
    /// position of transformation for getting the log
    /// \\par pos
    /// found.
    /// </param>
    /// <param name="options">
    /// comparison options
    /// \\par options
    /// </param>
    private static void MarkUnmatched(IComparisonContainer transformation1, IComparisonContainer transformation2, IComparisonContainer parent, int pos, CompareOptions options)
    {
        // Either or both branches run, depending on which side is present; with both null nothing
        // changes.
        if (transformation2 != null)
        {
            IComparisonContainer node = transformation2;
            node.Type = ChangeType.Inserted;
            node.Parent = parent;
            if (node is ParagraphNode2)
            {
                // Removing and re-adding the target paragraph moves it to the end of the parent's
                // child list.
                parent.ChildsList.Remove(transformation2);
                parent.ChildsList.Add(node);
            }

            LoggerHub.LogTrace(
                $"{node.GetType().Name} was added as {node.Type.ToString()} with position {pos}.");
            // With MarkNestedContent set, every non-text descendant takes the Inserted type too.
            if (options.MarkNestedContent)
            {
                MarkNested(node);
            }
        }

        if (transformation1 != null)
        {
            IComparisonContainer node = transformation1;
            node.Type = ChangeType.Deleted;
            node.Parent = parent;
            // The deleted source node is reparented and appended to the target-side parent, so
            // deletions appear in the target tree after the existing children.
            parent.ChildsList.Add(node);

            LoggerHub.LogTrace(
                $"{node.GetType().Name} was added as {node.Type.ToString()} with position {pos}.");
            if (options.MarkNestedContent)
            {
                MarkNested(node);
            }
        }
    }

    /// <summary>
    /// used for marking the content when content of one file
    /// is empty
    /// </summary>
    /// <param name="childs1">
    /// childs of source
    /// \\par childs1
    /// </param>
    /// <param name="childs2">
    /// childs of target
    /// \\par childs2
    /// </param>
    /// <param name="modifiedElement">source element type changed
    /// \\par modifiedElement
    /// </param>
    private static void MarkAll(
        ref IComparisonContainer[] childs1,
        ref IComparisonContainer[] childs2,
        IComparisonContainer parent,
        ChangeType modifiedElement)
    {
        // Inserted target nodes are already in the target tree, so only their Type changes;
        // Deleted source nodes are also appended to the parent, and the caller's target array is
        // reassigned to the source array through the ref parameter.
        if (modifiedElement == ChangeType.Inserted)
        {
            foreach (var node in childs2)
            {
                node.Type = ChangeType.Inserted;
                LoggerHub.LogTrace("Add " + node.GetType().Name + modifiedElement.ToString());
            }
        }
        else if (modifiedElement == ChangeType.Deleted)
        {
            childs2 = childs1;
            foreach (var node in childs2)
            {
                node.Type = ChangeType.Deleted;
                parent.ChildsList.Add(node);
            }
        }
    }

    /// <summary>
    /// compare old style with new style and set type as style chnaged
    /// </summary>
    /// <param name="sourcenode">source tag</param>
    /// <param name="targetnode">target tag</param>
    internal static void CompareStyles(IComparisonContainer sourcenode, IComparisonContainer targetnode)
    {
        // Style comparison runs only when both nodes exist and neither is a text node; all found
        // differences are gathered in styleChanges before anything is written to the target.
        if (sourcenode != null && targetnode != null && true && true && targetnode.NodeName != "#text" &&
            sourcenode.NodeName != "#text")
        {
            List<StyleChangeInfo> styleChanges = new List<StyleChangeInfo>();

            IComparisonStyle sourceStyle;
            IComparisonStyle targetStyle;

            // The NodeName property is looked up on the source's runtime type and read from both
            // nodes; a difference is recorded and the target keeps a reference to the source as
            // OldContainer.
            PropertyInfo nodeName = sourcenode.GetType().GetProperty("NodeName");
            if (nodeName != null)
            {
                var nodeNameSource = nodeName.GetValue(sourcenode, null);
                var nodeNameTarget = nodeName.GetValue(targetnode, null);
                if (!Equals(nodeNameSource, nodeNameTarget))
                {
                    StyleChangeInfo styleInfo = new StyleChangeInfo();
                    styleInfo.PropertyName = nodeName.Name;
                    if (nodeName.Name == "NodeName")
                    {
                        targetnode.OldContainer = sourcenode;
                    }

                    styleInfo.OldValue = nodeNameSource;
                    styleInfo.NewValue = nodeNameTarget;
                    styleChanges.Add(styleInfo);
                }
            }

            // Differing tag names from GetTagName are recorded under the property name "Align".
            if (sourcenode is INamedTag && targetnode is INamedTag)
            {
                var sourceValue = ((INamedTag)sourcenode).GetTagName();

                var targetValue = ((INamedTag)targetnode).GetTagName();

                if (!Equals(sourceValue, targetValue))
                {
                    StyleChangeInfo styleInfo = new StyleChangeInfo();
                    styleInfo.PropertyName = "Align";
                    styleInfo.OldValue = sourceValue;
                    styleInfo.NewValue = targetValue;
                    styleChanges.Add(styleInfo);
                }
            }

            sourceStyle = sourcenode.Style;
            targetStyle = targetnode.Style;

            // Style properties are compared only when both nodes have a Style object; otherwise
            // only the name and tag checks above count.
            if (sourceStyle != null && targetStyle != null)
            {
                if (sourceStyle != null)
                {
                    foreach (var p in sourceStyle.GetType().GetProperties())
                    {
                        var sType = sourceStyle.GetType();
                        var tType = targetStyle.GetType();

                        if (sType != null)
                        {
                            // A null StyleList on either style is replaced by an empty list before
                            // properties are read, so the list comparison below gets two lists
                            // instead of a null; after the first pass this has no further effect.
                            var sListProp = sType.GetProperty("StyleList");
                            if (sListProp.GetValue(sourceStyle, null) == null)
                            {
                                sListProp.SetValue(
                                    sourceStyle,
                                    new List<KeyValuePair<string, string>>(),
                                    null);
                            }
                        }

                        if (tType != null)
                        {
                            var tListProp = tType.GetProperty("StyleList");
                            if (tListProp.GetValue(targetStyle, null) == null)
                            {
                                tListProp.SetValue(
                                    targetStyle,
                                    new List<KeyValuePair<string, string>>(),
                                    null);
                            }
                        }
                        var pvalue = p.GetGetMethod().Invoke(sourceStyle, null);
                        var pvalue2 = p.GetGetMethod().Invoke(targetStyle, null);
                        // When both values are instances of generic types, StyleListComparer adds
                        // the differences between them; any other pair is compared with Equals on
                        // the boxed values and, if unequal, recorded as one entry with the
                        // property name and old and new values.
                        if (pvalue != null && pvalue2 != null && BoolArrays.AllTrue(new[] { pvalue.GetType().IsGenericType, pvalue2.GetType().IsGenericType }))
                        {
                            StyleListComparer.CompareLists(pvalue, pvalue2, styleChanges);
                        }
                        else if (!Equals(pvalue, pvalue2))
                        {
                            StyleChangeInfo styleInfo = new StyleChangeInfo();
                            styleInfo.PropertyName = p.Name;
                            styleInfo.OldValue = pvalue;
                            styleInfo.NewValue = pvalue2;
                            styleChanges.Add(styleInfo);
                        }
                    }
                }
            }

            // StyleChanged is only overwritten when a difference was found, so earlier entries
            // stay otherwise; any found difference also replaces the target's previous Type with
            // StyleChanged.
            targetnode.StyleChanged = styleChanges.Count > 0 ? styleChanges.ToArray() : targetnode.StyleChanged;
            if (styleChanges.Count > 0)
            {
                targetnode.Type = ChangeType.StyleChanged;
            }
        }
    }
}
