/*
 * Decides which fields get updated while a document is walked, and sends field output through a
 * TextRunEmitter and a link state. UpdateField opens state that OnFieldEnd closes, so the two must
 * come in pairs. Hyperlink, Ref and NoteRef fields begin a link in one and end it in the other. A
 * TOC field sets insideToc, and its end clears it. ShouldUpdateField and IsPageRefRun read that
 * flag, so page references count only between those two calls. Derived classes supply the
 * separator and form-field handling.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal abstract class FieldUpdaterBase
{
    protected FieldUpdaterBase(Document document, bool ignorePageRefs, bool ignoreFormFields, bool createBookmarkLinks, TextRunEmitter emitter, ScopedState linkState)
    {
        this.ignorePageRefs = ignorePageRefs;
        this.ignoreFormFields = ignoreFormFields;
        this.createBookmarkLinks = createBookmarkLinks;
        this.emitter = emitter;
        this.linkState = linkState;
        fieldsByNode = DocumentVisitor2.akeg(document);
    }

    internal virtual void OnFieldEnd(FieldEnd fieldEnd)
    {
        // A Ref or NoteRef end closes a link only when createBookmarkLinks is set, which matches
        // UpdateField, where a link begins only then. A hyperlink end closes one in every case.
        switch (fieldEnd.FieldType)
        {
            case FieldType.FieldRef:
            case FieldType.FieldNoteRef:
                if (createBookmarkLinks)
                    linkState.End();
                break;
            case FieldType.FieldTOC:
                // Ending the TOC span means later PAGEREF fields are no longer updated and
                // IsPageRefRun returns false.
                insideToc = false;
                break;
            case FieldType.FieldHyperlink:
                linkState.End();
                break;
        }
    }

    internal abstract void OnFieldSeparator(FieldSeparator p0);
    internal abstract VisitorAction OnFormField(FormField p0);

    internal bool ShouldUpdateField(Field field)
    {
        // Set, Ask and Symbol fields are updated. A text form field is updated only if
        // IsInlineField accepts it, and a PAGEREF only inside a TOC when page references are not
        // ignored. Every other type is not updated.
        switch (field.Type)
        {
            case (FieldType.FieldSet):
            case (FieldType.FieldAsk):
            case (FieldType.FieldSymbol):
                return true;

            case (FieldType.FieldFormTextInput):
                return IsInlineField(field);

            case (FieldType.FieldPageRef):
                if (insideToc && !ignorePageRefs)
                    return true;
                return false;

            default:
                return false;
        }
    }

    internal bool IsPageRefRun(Run run)
    {
        // A run counts only when page references are not ignored, a TOC is open, the run's next
        // sibling is a PAGEREF field start, and StringHelper.brpw accepts the run text.
        if (ignorePageRefs || !insideToc)
            return false;

        FieldStart fieldStart = run.NextSibling as FieldStart;
        if (fieldStart == null || fieldStart.FieldType != FieldType.FieldPageRef)
            return false;

        return StringHelper.brpw(run.Text);
    }

    protected virtual void UpdateField(Field field)
    {
        switch (field.Start.FieldType)
        {
            case FieldType.FieldHyperlink:
                FieldHyperlink h = (FieldHyperlink)field;
                linkState.Begin(h.ffdc(), h.Target, h.ScreenTip, false, false);
                break;

            case FieldType.FieldNoteRef:
                if (createBookmarkLinks)
                {
                    FieldNoteRef noteRef = (FieldNoteRef)field;
                    // Without InsertHyperlink the link still begins, but it targets
                    // "#InvalidBookmarkName" instead of the bookmark. A bookmark named Intro with
                    // InsertHyperlink gives "#Intro".
                    string target = noteRef.InsertHyperlink ? String.Format("#{0}", noteRef.BookmarkName) : String.Format("#{0}", "InvalidBookmarkName");
                    linkState.Begin(target, false, true);
                }
                break;

            case FieldType.FieldRef:
                if (createBookmarkLinks)
                {
                    FieldRef fieldRef = (FieldRef)field;
                    string target = fieldRef.InsertHyperlink ? String.Format("#{0}", fieldRef.BookmarkName) : String.Format("#{0}", "InvalidBookmarkName");
                    linkState.Begin(target, false, true);
                }
                break;

            case FieldType.FieldGoToButton:
            case FieldType.FieldMacroButton:
                emitter.AppendField(field);
                break;

            case FieldType.FieldSymbol:
                emitter.AppendFieldResult(field);
                break;

            case FieldType.FieldTOC:
                // Opens the TOC span that OnFieldEnd closes. ShouldUpdateField and IsPageRefRun
                // read this flag.
                insideToc = true;
                break;

            case FieldType.FieldDate:
            case FieldType.FieldTime:
                field.Start.GetField().Update();
                break;

            case FieldType.FieldPage:
                // Every PAGE field result becomes "1". The check skips the assignment when the
                // result is already "1".
                if (field.Result != "1")
                    field.Result = "1";
                break;

            default:
                // Other types are emitted as runs only when FieldHelper.ayoh accepts the type. The
                // rest produce no output here.
                if (FieldHelper.ayoh(field.Start.FieldType))
                {
                    emitter.AppendFieldRuns(field);
                }
                break;
        }
    }

    protected bool IsInlineField(Field field)
    {
        if (ignoreFormFields)
            return false;

        // One table, row or cell node among those from field.fevu() is enough to reject the field.
        // If none is found, the field counts as inline.
        foreach (Node node in field.fevu())
        {
            switch (node.NodeType)
            {
                case NodeType.Table:
                case NodeType.Row:
                case NodeType.Cell:
                    return false;
            }
        }

        return true;
    }

    private readonly IDictionary<Node, Field> fieldsByNode;
    private readonly bool ignorePageRefs;
    private readonly bool ignoreFormFields;
    private readonly bool createBookmarkLinks;

    private readonly TextRunEmitter emitter;
    private readonly ScopedState linkState;
    private bool insideToc;
}
