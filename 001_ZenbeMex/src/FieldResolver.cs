/// <summary>
/// Decides whether a field node's value can be worked out. A field that is not updatable passes
/// when its type can be evaluated directly; an updatable one passes when its type is in the wider
/// resolvable list, which contains every evaluable type. Any other non-updatable field is judged by
/// a pass over its whole tree that stores a CheckState on every node: resolvable nodes and all
/// their ancestors become Resolved, then the conditional children of an if-root are settled. The
/// pass runs only while the root's state is Unknown, so later queries on the same tree read the
/// stored states.
/// </summary>
internal static class FieldResolver
{

    internal static bool IsResolved(FieldNode2 node)
    {
        if (IsResolvable(node.GetField()))
        {
            return true;
        }
        // An updatable field whose type is not in the resolvable list is rejected outright; the
        // tree pass is only for non-updatable fields that cannot be evaluated directly.
        if (node.GetField().IsUpdatable())
        {
            return false;
        }
        ResolveTree(node.GetRoot());
        // The answer is the state stored on this node by the pass just run, or by an earlier pass
        // over the same root.
        return node.GetState() == CheckState.Resolved;
    }

    private static bool IsResolvable(ZenbeMex.Fields.Field field)
    {
        if (!field.IsUpdatable())
        {
            return CanEvaluate(field);
        }
        return IsResolvableType(field.Type);
    }

    private static void ResolveTree(FieldNode2 root)
    {
        // Any root state other than Unknown means a pass already ran, so it is not repeated;
        // ResetStates replaces Unknown with Unresolved on every node.
        if (root.GetState() != CheckState.Unknown)
        {
            return;
        }
        ResetStates(root);
        System.Collections.Generic.List<FieldNode2> resolvable = CollectResolvable(root);
        // With nothing resolvable, every node stays Unresolved and conditional branches are not
        // examined.
        if (resolvable.Count == 0)
        {
            return;
        }
        foreach (FieldNode2 item in resolvable)
        {
            MarkResolved(item);
        }
        // Runs after the marking so that IsConditionResolved sees the Resolved states just set on
        // descendants.
        ResolveConditionalBranches(root);
    }

    private static System.Collections.Generic.List<FieldNode2> CollectResolvable(FieldNode2 node)
    {
        System.Collections.Generic.List<FieldNode2> result = new System.Collections.Generic.List<FieldNode2>();
        // Collection is depth first, with each child's descendants added before the child; the
        // node passed in is never tested itself, only what lies below it.
        foreach (FieldNode2 child in node)
        {
            result.AddRange(CollectResolvable(child));
            if (IsResolvable(child.GetField()))
            {
                result.Add(child);
            }
        }
        return result;
    }

    private static void ResolveConditionalBranches(FieldNode2 node)
    {
        // Only an if-field root gets its conditional children settled; for any other root type
        // this returns at once.
        if (node.GetField().Type != ZenbeMex.Fields.FieldType.FieldIf)
        {
            return;
        }
        // found turns true at the first if-child whose condition is resolved. Every if-child
        // visited is marked Resolved, but once one has been found, an unresolved one ends the loop
        // unmarked: for children A unresolved, B resolved and C unresolved, A and B are marked and
        // C is not.
        bool found = false;
        foreach (FieldNode2 child in node)
        {
            if (child.GetField().Type == ZenbeMex.Fields.FieldType.FieldIf)
            {
                bool resolved = IsConditionResolved(child);
                if (found && !resolved)
                {
                    return;
                }
                if (resolved)
                {
                    found = true;
                }
                child.SetState(CheckState.Resolved);
            }
        }
    }

    private static bool IsConditionResolved(FieldNode2 node)
    {
        ZenbeMex.Fields.FieldIf field = (ZenbeMex.Fields.FieldIf)node.GetField();
        FieldMarker firstMarker = field.GetFirstMarker();
        FieldMarker secondMarker = field.GetSecondMarker();
        // The condition counts as resolved unless a child at the first or second marker, compared
        // by reference, is not Resolved; children at other markers are ignored, and a node with no
        // children yields true.
        foreach (FieldNode2 child in node)
        {
            if (child.GetState() != CheckState.Resolved)
            {
                if (ReferenceEquals(child.GetMarker(), firstMarker))
                {
                    return false;
                }
                if (ReferenceEquals(child.GetMarker(), secondMarker))
                {
                    return false;
                }
            }
        }
        return true;
    }

    private static void ResetStates(FieldNode2 node)
    {
        node.SetState(CheckState.Unresolved);
        foreach (FieldNode2 child in node)
        {
            ResetStates(child);
        }
    }

    private static void MarkResolved(FieldNode2 node)
    {
        // Sets the node and each ancestor up to the root; an ancestor shared by several resolvable
        // descendants is set again each time, which changes nothing.
        node.SetState(CheckState.Resolved);
        if (node.HasParent())
        {
            MarkResolved(node.GetParent());
        }
    }

    /// <summary>
    /// Types accepted for updatable fields; FieldIf is listed here but not in CanEvaluate.
    /// </summary>
    private static bool IsResolvableType(ZenbeMex.Fields.FieldType type)
    {
        switch (type)
        {
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldSet:
            case ZenbeMex.Fields.FieldType.FieldIf:
            case ZenbeMex.Fields.FieldType.FieldStyleRef:
            case ZenbeMex.Fields.FieldType.FieldSequence:
            case ZenbeMex.Fields.FieldType.FieldInfo:
            case ZenbeMex.Fields.FieldType.FieldTitle:
            case ZenbeMex.Fields.FieldType.FieldSubject:
            case ZenbeMex.Fields.FieldType.FieldAuthor:
            case ZenbeMex.Fields.FieldType.FieldKeyword:
            case ZenbeMex.Fields.FieldType.FieldComments:
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
            case ZenbeMex.Fields.FieldType.FieldEditTime:
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldNumWords:
            case ZenbeMex.Fields.FieldType.FieldNumChars:
            case ZenbeMex.Fields.FieldType.FieldFileName:
            case ZenbeMex.Fields.FieldType.FieldTemplate:
            case ZenbeMex.Fields.FieldType.FieldDate:
            case ZenbeMex.Fields.FieldType.FieldTime:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldFormula:
            case ZenbeMex.Fields.FieldType.FieldQuote:
            case ZenbeMex.Fields.FieldType.FieldPageRef:
            case ZenbeMex.Fields.FieldType.FieldAsk:
            case ZenbeMex.Fields.FieldType.FieldFillIn:
            case ZenbeMex.Fields.FieldType.FieldData:
            case ZenbeMex.Fields.FieldType.FieldDDEAuto:
            case ZenbeMex.Fields.FieldType.FieldGlossary:
            case ZenbeMex.Fields.FieldType.FieldEquation:
            case ZenbeMex.Fields.FieldType.FieldUserName:
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
            case ZenbeMex.Fields.FieldType.FieldUserAddress:
            case ZenbeMex.Fields.FieldType.FieldBarcode:
            case ZenbeMex.Fields.FieldType.FieldDocVariable:
            case ZenbeMex.Fields.FieldType.FieldSection:
            case ZenbeMex.Fields.FieldType.FieldSectionPages:
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
            case ZenbeMex.Fields.FieldType.FieldAutoText:
            case ZenbeMex.Fields.FieldType.FieldCompare:
            case ZenbeMex.Fields.FieldType.FieldAddin:
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
            case ZenbeMex.Fields.FieldType.FieldGreetingLine:
            case ZenbeMex.Fields.FieldType.FieldShape:
            case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
            case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A form text input counts only when a form field at its start has the current date or current
    /// time input type; the other listed types count whenever reached, and unlisted types never do.
    /// </summary>
    internal static bool CanEvaluate(ZenbeMex.Fields.Field field)
    {
        ZenbeMex.Fields.FieldType type = field.Type;
        switch (type)
        {
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldSet:
            case ZenbeMex.Fields.FieldType.FieldStyleRef:
            case ZenbeMex.Fields.FieldType.FieldSequence:
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldDate:
            case ZenbeMex.Fields.FieldType.FieldTime:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldPageRef:
            case ZenbeMex.Fields.FieldType.FieldAsk:
            case ZenbeMex.Fields.FieldType.FieldData:
            case ZenbeMex.Fields.FieldType.FieldDDEAuto:
            case ZenbeMex.Fields.FieldType.FieldEquation:
            case ZenbeMex.Fields.FieldType.FieldBarcode:
            case ZenbeMex.Fields.FieldType.FieldSection:
            case ZenbeMex.Fields.FieldType.FieldSectionPages:
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
            case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
            case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
                return true;
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
                ZenbeMex.Fields.FormField formField = field.Start.GetFormField();
                if (formField == null)
                {
                    return false;
                }
                return IsCurrentDateOrTime(formField.TextInputType);
            default:
                return false;
        }
    }

    private static bool IsCurrentDateOrTime(ZenbeMex.Fields.TextFormFieldType type)
    {
        switch (type)
        {
            case ZenbeMex.Fields.TextFormFieldType.CurrentDate:
            case ZenbeMex.Fields.TextFormFieldType.CurrentTime:
                return true;
            default:
                return false;
        }
    }
}
