/*
 * Base visitor that decides which fields and runs to skip and reacts to field starts and ends
 * while a document is walked. ProcessField opens links through HyperlinkWriter.epvm and
 * VisitFieldEnd closes them with epvo. Both test the same readonly pageRefAllowed for REF and
 * NOTEREF, so openings and closings stay paired. A TOC start sets insideToc and a TOC end clears
 * it. ShouldSkipField and ShouldSkipRun read that flag to drop PAGEREF fields and blank runs just
 * before them. Subclasses supply separator and form field handling.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Fields;
using ZenbeMex;

internal abstract class FieldVisitor
{
    private readonly bool disableMiscFields;
    private readonly bool disableChildFields;
    private readonly bool pageRefAllowed;
    private readonly FieldButtonHandler buttonHandler;
    private readonly HyperlinkWriter hyperlinkWriter;
    private readonly IDictionary<Node, ZenbeMex.Fields.Field> fieldMap;
    /// <summary>
    /// A flag, not a counter: the first TOC end seen clears it, even after two TOC starts.
    /// </summary>
    private bool insideToc;

    internal abstract void VisitSeparator(FieldSeparator d);
    internal abstract VisitorAction VisitFormField(FormField d);

    protected FieldVisitor(Document doc, bool disableMiscFields, bool disableChildFields, bool pageRefAllowed, FieldButtonHandler textBuilder, HyperlinkWriter hyperlinkProvider)
    {
        this.disableMiscFields = disableMiscFields;
        this.disableChildFields = disableChildFields;
        this.pageRefAllowed = pageRefAllowed;
        buttonHandler = textBuilder;
        hyperlinkWriter = hyperlinkProvider;
        fieldMap = FieldMapBuilder.cjeb(doc);
    }

    internal virtual void VisitFieldEnd(FieldEnd fieldEnd)
    {
        FieldType type = fieldEnd.FieldType;
        switch (type)
        {
            case FieldType.FieldRef:
            case FieldType.FieldNoteRef:
                // Closes only what ProcessField opened, since REF and NOTEREF links are written
                // only when pageRefAllowed is true.
                if (pageRefAllowed)
                {
                    hyperlinkWriter.epvo();
                }
                break;

            case FieldType.FieldTOC:
                insideToc = false;
                break;

            case FieldType.FieldHyperlink:
                // Always closes, matching the unconditional epvm call for hyperlinks in
                // ProcessField.
                hyperlinkWriter.epvo();
                break;
        }
    }

    internal bool ShouldSkipField(ZenbeMex.Fields.Field field)
    {

        // SET, ASK and SYMBOL are always skipped. Form text inputs depend on IsOutsideTables.
        // PAGEREF is skipped only inside a TOC and only while disableMiscFields is false.
        switch (field.Type)
        {
            case FieldType.FieldSet:
            case FieldType.FieldAsk:
            case FieldType.FieldSymbol:
                return true;

            case FieldType.FieldFormTextInput:
                return IsOutsideTables(field);

            case FieldType.FieldPageRef:
                return (insideToc && !disableMiscFields);

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns true only for a run that TextUtilities.IsBlank accepts, that sits inside a TOC and
    /// is followed directly by a PAGEREF field start. With disableMiscFields set, nothing is
    /// skipped.
    /// </summary>
    internal bool ShouldSkipRun(Run run)
    {
        if (disableMiscFields || !insideToc)
        {
            return false;
        }

        FieldStart prevField = run.NextSibling as FieldStart;
        if (prevField == null || prevField.FieldType != FieldType.FieldPageRef)
        {
            return false;
        }

        return TextUtilities.IsBlank(run.Text);
    }

    protected virtual void ProcessField(ZenbeMex.Fields.Field field)
    {
        FieldType type = field.Start.FieldType;
        switch (type)
        {
            case FieldType.FieldHyperlink:
                FieldHyperlink fieldHyperlink = (FieldHyperlink)field;
                hyperlinkWriter.epvm(fieldHyperlink.ffjy(), fieldHyperlink.Target, fieldHyperlink.ScreenTip, false, false);
                break;

            case FieldType.FieldNoteRef:
                if (pageRefAllowed)
                {
                    FieldNoteRef fnr = (FieldNoteRef)field;
                    // Both branches use the same format string, filled with the bookmark name when
                    // InsertHyperlink is set and with a fixed string otherwise.
                    string href = fnr.InsertHyperlink ? string.Format(StringTable.cgza(1247204582), fnr.BookmarkName) : string.Format(StringTable.cgza(1247204582), StringTable.cgza(1247789720));
                    hyperlinkWriter.epvm(href, false, true);
                }
                break;
            case FieldType.FieldRef:
                if (pageRefAllowed)
                {
                    FieldRef fr = (FieldRef)field;
                    string href2 = fr.InsertHyperlink ? string.Format(StringTable.cgza(1247204582), fr.BookmarkName) : string.Format(StringTable.cgza(1247204582), StringTable.cgza(1247789720));
                    hyperlinkWriter.epvm(href2, false, true);
                }
                break;

            case FieldType.FieldGoToButton:
            case FieldType.FieldMacroButton:
                buttonHandler.bvme(field);
                // return and break act the same here, as nothing follows the switch.
                return;
            case FieldType.FieldSymbol:
                buttonHandler.bvmg(field);
                break;

            case FieldType.FieldTOC:
                insideToc = true;
                break;

            case FieldType.FieldPage:
                // Forces the PAGE result to one fixed string, assigning only when it differs.
                if (field.Result != StringTable.cgza(1247029289))
                {
                    field.Result = StringTable.cgza(1247029289);
                }

                break;

            case FieldType.FieldDate:
            case FieldType.FieldTime:
                // Re-reads the field from its start node and updates it.
                field.Start.GetField().Update();
                break;

            default:
                // Any other type reaches bvmh only when FieldTypeClassifier.ampq accepts it; the
                // rest are left alone.
                if (FieldTypeClassifier.ampq(field.Start.FieldType))
                {
                    buttonHandler.bvmh(field);
                }

                break;
        }
    }

    /// <summary>
    /// Returns false when disableChildFields is set or when any node from field.ffcq() is a table,
    /// row or cell. Otherwise it returns true, also when ffcq yields nothing.
    /// </summary>
    protected bool IsOutsideTables(ZenbeMex.Fields.Field field)
    {
        if (disableChildFields)
            return false;

        foreach (Node child in field.ffcq())
        {
            if (child.NodeType == NodeType.Table || child.NodeType == NodeType.Row || child.NodeType == NodeType.Cell)
                return false;
        }

        return true;
    }
}
