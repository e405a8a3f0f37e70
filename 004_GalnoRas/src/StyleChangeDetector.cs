/*
 * Compares two style sheets rule by rule, records the differences on the second container's rules
 * and returns that second container. CompareStyles wraps the work so that any failure is logged
 * and rethrown. When both sides have rules, AlignRules pairs them by selector, CompareMatchedRules
 * walks the paired lists by index, and CompareAttributes collects the changes for each property.
 * When only one side has rules, MarkAll flags every rule. Both containers' rule lists are replaced
 * along the way, so the inputs are mutated.
 */
using GalnoRas.Comparison.Options;
using StyleChangeInfo = GalnoRas.Comparison.Result.StyleChangeInfo;

internal static class StyleChangeDetector
{
    internal static StyleNode2 CompareStyles(StyleNode2 firstContainer, StyleNode2 secondContainer, CompareOptions options)
    {
        StyleNode2 target;
        try
        {
            target = CompareStylesCore(firstContainer, secondContainer, options);
        }
        catch (System.Exception e)
        {
            // The new ApplicationException carries no inner exception, so the original message and
            // stack are kept only in this log entry.
            string str = "fatal error in StyleSheetsComparer " + e.Message;
            LoggerHub.LogError(str, e);
            throw new System.ApplicationException("Error:: StyleSheet comparer return exception.");
        }

        return target;
    }

    private static StyleNode2 CompareStylesCore(StyleNode2 firstContainer, StyleNode2 secondContainer, CompareOptions options)
    {
        // With detection off, the second container is returned untouched, and the first is never
        // read.
        if (!options.DetectStyleChanges)
            return secondContainer;
        // Alignment and comparison run only when AllTrue holds for both rule counts being
        // positive. If neither side has rules, no branch runs and the second container comes back
        // as it was.
        if (BoolArrays.AllTrue(new[] { firstContainer.Rules().Count > 0,
            secondContainer.Rules().Count > 0 }))
        {
            var firstItems = new System.Collections.Generic.List<IStyledNode>(0);
            var secondItems = new System.Collections.Generic.List<IStyledNode>(0);
            // This test amounts to second count >= first count, so the else-if covers exactly the
            // remaining case. One branch always runs, and the empty placeholder lists are always
            // replaced.
            if (secondContainer.Rules().Count.Equals(firstContainer.Rules().Count) || secondContainer.Rules().Count > firstContainer.Rules().Count)
            {
                // For example, with first rules (a, b) and second rules (a, b, c), the result is
                // first = [a1, b1, lookup of c] and second = [a2, b2, c2]. Both lists have the
                // same length, which the index loop relies on.
                var temporaryList = AlignRules(firstContainer, secondContainer, 0);
                firstItems = temporaryList[0];
                secondItems = temporaryList[1];
            }
            else if (secondContainer.Rules().Count < firstContainer.Rules().Count)
            {
                var temporaryList = AlignRules(secondContainer, firstContainer, 1);
                firstItems = temporaryList[0];
                secondItems = temporaryList[1];
            }

            firstContainer.SetRules(firstItems);
            secondContainer.SetRules(secondItems);
            // The arguments are passed in swapped order. Inside CompareMatchedRules, its
            // firstContainer parameter is this second container, and that container receives the
            // merged result.
            CompareMatchedRules(secondContainer, firstContainer);
        }
        else if (firstContainer.Rules().Count > 0)
            MarkAll(secondContainer, firstContainer.Rules(), ChangeType.Deleted);
        else if (secondContainer.Rules().Count > 0)
            MarkAll(secondContainer, secondContainer.Rules(), ChangeType.Inserted);


        return secondContainer;
    }

    /// <summary>
    /// Both change types set Type to StyleChanged. The type argument decides only OldContainer,
    /// which is the rule itself for Deleted and null otherwise, and the trace text.
    /// </summary>
    private static void MarkAll(StyleNode2 container, System.Collections.Generic.ICollection<IStyledNode> items, ChangeType type)
    {
        // Items are copied before Clear runs. This matters for the Inserted call, where items is
        // the container's own rule list, which Clear would otherwise empty before it is rebuilt.
        var temporaryList = new System.Collections.Generic.List<IStyledNode>(items.Count);
        foreach (IStyledNode item in items)
        {
            IStyledNode richItem = item;
            if (type.Equals(ChangeType.Deleted))
            {
                richItem.Type = ChangeType.StyleChanged;
                richItem.OldContainer = richItem;
            }
            else
            {
                richItem.Type = ChangeType.StyleChanged;
                richItem.OldContainer = null;
            }

            temporaryList.Add(richItem);
            LoggerHub.LogTrace("Add " + richItem.GetType().Name + type.ToString());
        }

        container.Rules().Clear();
        container.SetRules(temporaryList);
    }

    private static void CompareMatchedRules(StyleNode2 firstContainer, StyleNode2 secondContainer)
    {
        var frag = new System.Collections.Generic.List<IStyledNode>();
        // The index runs over the first parameter's list, which has the same length as the other
        // list after alignment.
        for (int i = 0; i < firstContainer.Rules().Count; i++)
        {
            if (firstContainer.Rules()[i] != null && secondContainer.Rules()[i] != null)
            {
                var styles = new System.Collections.Generic.List<StyleChangeInfo>();
                // The second container's attributes are passed as the old map, so its values end
                // up as NewValue. The first container's values end up as OldValue.
                if (!CompareAttributes(firstContainer.Rules()[i].GetAttributeMap(), (System.Collections.Generic.IDictionary<string, string>)secondContainer.Rules()[i].GetAttributeMap(), styles))
                {
                    firstContainer.Rules()[i].Type = ChangeType.StyleChanged;
                    firstContainer.Rules()[i].StyleChanged = styles.ToArray();
                    firstContainer.Rules()[i].OldContainer = secondContainer;
                    frag.Add(firstContainer.Rules()[i]);
                    firstContainer.Selectors().Add(firstContainer.Rules()[i].GetSelector());
                }
                else
                {
                    frag.Add(firstContainer.Rules()[i]);
                }
            }
            else if (secondContainer.Rules()[i] == null)
            {
                firstContainer.Rules()[i].Type = ChangeType.StyleChanged;
                firstContainer.Rules()[i].OldContainer = secondContainer.Rules()[i];
                frag.Add(firstContainer.Rules()[i]);
                firstContainer.Selectors().Add(firstContainer.Rules()[i].GetSelector());
            }
            else if (firstContainer.Rules()[i] == null)
            {
                secondContainer.Rules()[i].Type = ChangeType.StyleChanged;
                secondContainer.Rules()[i].OldContainer = firstContainer.Rules()[i];
                frag.Add(secondContainer.Rules()[i]);
                firstContainer.Selectors().Add(secondContainer.Rules()[i].GetSelector());
            }
        }

        firstContainer.SetRules(frag);
    }

    /// <summary>
    /// Returns true when every key in oldStyles exists in newStyles with an equal value. Keys that
    /// are present only in newStyles are never visited, so they add no entry.
    /// </summary>
    private static bool CompareAttributes(System.Collections.Generic.Dictionary<string, string> oldStyles, System.Collections.Generic.IDictionary<string, string> newStyles, System.Collections.Generic.ICollection<StyleChangeInfo> styles)
    {
        var resultIsEqual = true;
        StyleChangeInfo info;
        foreach (var style in oldStyles)
        {
            if (!newStyles.ContainsKey(style.Key))
            {
                // A missing key is recorded with an empty OldValue. For example, color=red present
                // only in oldStyles gives ("color", "", "red").
                info = new StyleChangeInfo { PropertyName = style.Key, OldValue = string.Empty, NewValue = style.Value };
                styles.Add(info);
                resultIsEqual = false;
                continue;
            }

            // The comparison uses string Equals, so it is ordinal and case-sensitive. "Red" and
            // "red" therefore count as a change.
            if (!style.Value.Equals(newStyles[style.Key]))
            {
                info = new StyleChangeInfo
                {
                    PropertyName = style.Key,
                    OldValue = newStyles[style.Key],
                    NewValue = style.Value
                };
                styles.Add(info);
                resultIsEqual = false;
            }
        }

        return resultIsEqual;
    }

    /// <summary>
    /// Walks only secondFragments and looks up a match for each selector in firstFragments. A rule
    /// that exists only in firstFragments gets no slot. The mark value only chooses the order of
    /// the two returned lists: 0 gives [looked-up, walked] and 1 gives [walked, looked-up].
    /// </summary>
    private static System.Collections.Generic.List<IStyledNode>[] AlignRules(StyleNode2 firstFragments, StyleNode2 secondFragments, int mark)
    {
        var list = new System.Collections.Generic.List<IStyledNode>();
        var listAux = new System.Collections.Generic.List<IStyledNode>();
        foreach (IStyledNode item in secondFragments.Rules())
        {
            listAux.Add(item);
            list.Add(firstFragments.FindRule(item.GetSelector()));
        }

        return mark.Equals(0) ? new System.Collections.Generic.List<IStyledNode>[] { list, listAux } : new System.Collections.Generic.List<IStyledNode>[] { listAux, list };
    }
}
