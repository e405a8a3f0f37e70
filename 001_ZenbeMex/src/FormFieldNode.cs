/*
 * Wraps a form field as a content node whose displayed text, size and character class come from
 * the field. Refresh fills resultText for drop-down and check-box fields when content changes, and
 * HasText, Kind, Options and CharClass all read that string. For check boxes, UpdateCheckBoxSize
 * either uses the field's exact size or borrows metrics from a later node. FindFieldEnd walks
 * forward through the nodes to the FieldEndNode tied to this field's start, and IsInsideField
 * relies on it.
 */
using System;
using ZenbeMex.Fields;

internal sealed class FormFieldNode : NodeBase
{
    private FormField formField;
    private string resultText;
    private CharClassValue charClass;

    internal FormFieldNode(FormField hy) : base(0)
    {
        // Starting empty keeps HasText false and Options at None until Refresh sets a result.
        this.resultText = string.Empty;
        this.formField = hy;
    }

    internal override bool HasText
    {
        get
        {
            // Kind below applies the same test, so HasText and a non-zero Kind always agree.
            return !StringUtil.v(this.resultText);
        }
    }

    internal override int Kind
    {
        get
        {
            if (!StringUtil.v(this.resultText))
            {
                return 0;
            }
            return 0x2401;
        }
    }

    internal override NodeKind Category()
    {
        return NodeKind.FormField;
    }

    internal override void Refresh(UpdateReason hy)
    {
        // Only content changes alter the result; every other reason leaves resultText and the size
        // as they are.
        if (hy != UpdateReason.Content)
        {
            return;
        }
        FormField hy2 = this.formField;
        switch (hy2.Type)
        {
            case FieldType.FieldFormDropDown:
                // The drop-down result is kept only when both checks pass; otherwise the node
                // shows no text.
                this.resultText = (StringUtil.v(hy2.Result) && this.kUZiFn().N()) ? hy2.Result : string.Empty;
                return;

            case FieldType.FieldFormCheckBox:
                this.resultText = ErrorMessages.d(-1277683469);
                // The size is set after the text, so the box is measured against the updated node.
                this.UpdateCheckBoxSize();
                return;

            case FieldType.FieldFormTextInput:
                // Text inputs, and any type not listed, keep their current resultText.
                return;
        }
    }

    private void UpdateCheckBoxSize()
    {
        CheckBoxSizer q = CheckBoxSizer.v(this.mK());
        if (this.formField.IsCheckBoxExactSize)
        {
            q.d(UnitConverter.R(this.formField.CheckBoxSize));
            q.v(UnitConverter.R(this.formField.CheckBoxSize));
        }
        else
        {
            // Without an exact size, the box takes its metrics from the first following text run
            // whose text matches a fixed string, ignoring case, or from this field's end node. If
            // neither turns up, it uses the last node the enumerator reached.
            NodeEnumerator q2 = this.kUZiFc().g().I(); // create enumerator
            q2.d(this); // start enumerator from this run
            ContentNode fragment = (ContentNode)q2.c();
            while (q2.O()) // next run
            {
                fragment = (ContentNode)q2.c();
                TextRunNode hy3 = fragment as TextRunNode;
                var bLine1 = (hy3 != null) && hy3.IK.Equals(ErrorMessages.d(-1277309753), StringComparison.OrdinalIgnoreCase);
                var bLine2 = (fragment is FieldEndNode) && (fragment == this.e3());
                if (bLine1 || bLine2)
                {
                    break;
                }
            }

            q.d(fragment.mK().t());
            q.v(fragment.mK().n());
        }
        // The converted sizer is stored on this node either way.
        this.d(CheckBoxSizer.c(q));
    }

    internal override NodeOptions Options()
    {
        // This compares by value with the empty string, which is a different test from the one
        // HasText uses.
        return (this.resultText == string.Empty) ? NodeOptions.None : NodeOptions.HasText;
    }

    internal override string ResultText()
    {
        return this.resultText;
    }

    internal override int Depth()
    {
        return 1;
    }

    internal override ContentNode CloneNode()
    {
        // The clone shares the same FormField object but starts with empty text until it is
        // refreshed.
        ContentNode hy = new FormFieldNode(this.formField);
        base.BUiiFv(hy);
        return hy;
    }

    internal override FormFieldType FormType
    {
        get
        {
            return this.formField.c();
        }
    }

    internal override bool IsChecked
    {
        get
        {
            if (this.formField.c() != FormFieldType.CheckBox)
            {
                return false;
            }
            return this.formField.Checked;
        }
    }

    internal FormField GetFormField()
    {
        return this.formField;
    }

    internal FieldEndNode FindFieldEnd()
    {
        FieldStart start = this.formField.t().Start;
        NodeEnumerator q = this.kUZiFc().g().I();
        q.d(this);
        while (q.O())
        {
            // Only an end node whose e().K() is this field's own Start counts, so a nested field's
            // end is skipped. The method returns null when the walk finds no match.
            if (q.c() is FieldEndNode current && current.Category() == NodeKind.FieldEnd && current.e().K() == start)
            {
                return current;
            }
        }
        return null;
    }

    internal override CharClassValue CharClass
    {
        get
        {
            // The class is computed lazily from the first character and cached. It stays Unknown,
            // and is retried on each read, while IK fails the test.
            if ((this.charClass == CharClassValue.Unknown) && StringUtil.v(this.IK))
            {
                this.charClass = CharClassifier.d(this.IK[0]);
            }
            return this.charClass;
        }
    }

    internal override int Measure()
    {
        if (this.formField.Type != FieldType.FieldFormCheckBox)
        {
            return base.FK;
        }
        // Only check boxes report a size from the node's own metrics; other field types use the
        // base value.
        return this.mK().d3().a();
    }

    internal override bool IsInsideField()
    {
        // Because of short-circuiting, FindFieldEnd runs only when the node's own flag is false.
        return base.sK || this.FindFieldEnd().sK;
    }
}
