/*
 * Compares two matching fields and decides whether the second replaces the first outright or
 * whether their contents are compared node by node. CompareFieldNodes is the entry point: it
 * lowercases codes when the options ask for it and sends hyperlinks to CompareHyperlinks.
 * Otherwise a code difference, a differing table-of-contents result or a differing form field
 * counts as a replacement and goes through MarkFieldReplaced. Finer comparison builds node ranges
 * around each field's separator and hands them to NodeComparer.eljq with the options returned by
 * eyqq.
 */
using System;
using System.Globalization;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldRevisionComparer : FieldComparerBase
{
    internal FieldRevisionComparer(ComparisonOptions options) : base(options)
    {
    }

    protected override void CompareFieldNodes(Node first, Node second)
    {
        // Both nodes must be FieldStart, or the cast throws InvalidCastException; a start that has
        // no field just ends the comparison.
        Field field = ((FieldStart)first).GetField();
        Field field2 = ((FieldStart)second).GetField();
        if (field == null || field2 == null)
        {
            return;
        }
        string text = field.GetFieldCode();
        string text2 = field2.GetFieldCode();
        FieldComparerBase.eyqp(string.Format(StringTable.cgza(1247273202), new object[]
        {
            FieldComparerBase.eyqq(text),
            FieldComparerBase.eyqq(field.Result),
            FieldComparerBase.eyqq(text2),
            FieldComparerBase.eyqq(field2.Result)
        }));
        // Lowercasing comes after the message is built, so the message keeps the original case
        // while every later comparison sees the normalised codes.
        text = (base.eyqq().etet.IgnoreCaseChanges ? text.ToLower(CultureInfo.InvariantCulture) : text);
        text2 = (base.eyqq().etet.IgnoreCaseChanges ? text2.ToLower(CultureInfo.InvariantCulture) : text2);
        if (field.Type == FieldType.FieldHyperlink && field2.Type == FieldType.FieldHyperlink)
        {
            this.CompareHyperlinks(field, text, field2, text2);
            return;
        }
        if (text != text2)
        {
            this.MarkFieldReplaced(field, field2);
            return;
        }
        // A table-of-contents field with matching code and displayed result stops here with no
        // node-level result comparison; PAGE fields skip that comparison too.
        if (field.Type == FieldType.FieldTOC)
        {
            if (!FieldRevisionComparer.HasSameTocResult(field, field2))
            {
                this.MarkFieldReplaced(field, field2);
                return;
            }
        }
        else
        {
            if (FieldRules.IsFormInputField(field.Type) && !FieldRevisionComparer.HasSameFormField(field, field2))
            {
                this.MarkFieldReplaced(field, field2);
                return;
            }
            if (field.Type != FieldType.FieldPage)
            {
                FieldRevisionComparer.CompareFieldResults(field, field2, base.eyqq());
            }
        }
    }

    private void CompareHyperlinks(Field field, string code, Field field2, string code2)
    {
        bool flag = code.Trim() == code2.Trim();
        bool flag2 = field.Result == field2.Result;
        if (flag && flag2)
        {
            FieldRevisionComparer.CompareFieldResults(field, field2, base.eyqq());
            return;
        }
        // The field is replaced when the codes differ and the preceding length plus the shared
        // code prefix is at most 100. For example, 40 preceding plus a 30-character prefix gives
        // 70, so the field is replaced instead of compared piecewise.
        int num = FieldRevisionComparer.CountPrecedingLength(field.Start);
        int num2 = FieldRevisionComparer.GetCommonPrefixLength(code, code2);
        if (num + num2 <= 100 && !flag)
        {
            this.MarkFieldReplaced(field, field2);
            return;
        }
        FieldRevisionComparer.CompareFieldCodes(field, field2, base.eyqq());
        FieldRevisionComparer.CompareFieldResults(field, field2, base.eyqq());
    }

    private static int CountPrecedingLength(FieldStart start)
    {
        // Sums fcve() over fkws and every earlier sibling. Only nodes that are not IBoundedLayout,
        // or whose Tail and Head are both null, are counted.
        Node node = start.fkws;
        int num = 0;
        while (node != null)
        {
            IBoundedLayout layout = node as IBoundedLayout;
            if (layout == null || (layout.Tail() == null && layout.Head() == null))
            {
                num += node.fcve();
            }
            node = node.PreviousSibling;
        }
        return num;
    }

    private static int GetCommonPrefixLength(string first, string second)
    {
        // Equal strings give 0, not their length; otherwise the result is the count of matching
        // leading characters, e.g. "abc" against "abd" or "ab" gives 2.
        if (first == second)
        {
            return 0;
        }
        int num;
        for (num = 0; num < first.Length; num++)
        {
            if (num >= second.Length || first[num] != second[num])
            {
                break;
            }
        }
        return num;
    }

    private void MarkFieldReplaced(Field field, Field field2)
    {
        DocumentNodeCopier.UpdateFieldParagraphs(field, base.eyqq());
        // The following node is taken only after the first field's paragraphs are updated, so it
        // reflects that update.
        Node nextNode = DocumentNodeCopier.GetNextNode(field.End);
        DocumentNodeCopier.RefreshFieldNodes(field2, nextNode, base.eyqq());
    }

    private static void CompareFieldResults(Field field, Field field2, ComparisonOptions options)
    {
        // Fields without a separator have no result range and are skipped without comparison.
        if (field.Separator == null || field2.Separator == null)
        {
            return;
        }
        NodeRange range = new NodeRange(field.Separator, false, field.End, true);
        NodeRange range2 = new NodeRange(field2.Separator, false, field2.End, true);
        DebugTrace.IncreaseIndent();
        NodeComparer.eljq(range, range2, options);
        DebugTrace.DecreaseIndent();
    }

    private static void CompareFieldCodes(Field field, Field field2, ComparisonOptions options)
    {
        if (field.Separator == null || field2.Separator == null)
        {
            return;
        }
        NodeRange range = new NodeRange(field.Start, false, field.Separator, false);
        NodeRange range2 = new NodeRange(field2.Start, false, field2.Separator, false);
        DebugTrace.IncreaseIndent();
        NodeComparer.eljq(range, range2, options);
        DebugTrace.DecreaseIndent();
    }

    private static bool HasSameTocResult(Field field, Field field2)
    {
        // Returns true when byjn holds for the two separators and false when byjm does not; only
        // otherwise are the displayed results compared.
        if (ArgumentGuard.byjn(field.Separator, field2.Separator))
        {
            return true;
        }
        if (!ArgumentGuard.byjm(field.Separator, field2.Separator))
        {
            return false;
        }
        string text = FieldRevisionComparer.GetDisplayResult(field);
        string text2 = FieldRevisionComparer.GetDisplayResult(field2);
        return text == text2;
    }

    private static string GetDisplayResult(Field field)
    {
        return field.DisplayResult;
    }

    private static bool HasSameFormField(Field field, Field field2)
    {
        FormField formField = field.Start.ffqv();
        FormField formField2 = field2.Start.ffqv();
        // The pair counts as the same unless byjm holds for both form fields and eela rejects
        // their ffup() values.
        return !ArgumentGuard.byjm(formField, formField2) || formField.ffup().eela(formField2.ffup());
    }
}
