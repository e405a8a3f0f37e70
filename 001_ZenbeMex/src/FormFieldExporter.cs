/*
 * Writes field characters and form-field data as XML through the writer that the context supplies.
 * WriteFieldChar is the main path: it registers the field with the tracker, opens an element, adds
 * dirty and locked flags for field starts, and appends form-field data, binary field data and
 * field-end run data. It then closes the element and notifies the tracker again. Form-field data
 * is written only for form-input field starts and branches into text-input, check-box or drop-down
 * blocks. WriteHyperlink opens an element that CloseField later ends under the same name, so those
 * calls must pair up.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

internal sealed class FormFieldExporter
    : FieldExporterBase
{
    [LinkAttribute]
    private readonly ChartContext3 context;
    /// <summary>
    /// Told of each field char when it is written and again when its element has been closed; see
    /// WriteFieldChar.
    /// </summary>
    private readonly IFieldTracker fieldTracker;

    internal FormFieldExporter(ChartContext3 context, IFieldTracker fieldTracker)
    {
        this.context = context;
        this.fieldTracker = fieldTracker;
    }

    protected override void WriteHyperlink(string name, string param1, string param2, string param3
        , string param4, bool hidden)
    {
        // The element is opened here but not closed; CloseField ends the element of the same name.
        this.GetWriter().efsg(StringTable2.Lookup(-2076420680));

        // The name is added only when it is valid, after it goes through context.clng; the other
        // four values are passed to the writer without any check.
        if (StringHelper.IsValid(name))
        {
            this.GetWriter().cmvb(StringTable2.Lookup(-2076318540), context.clng(name));
        }

        this.GetWriter().cmvb(StringTable2.Lookup(-2076420690), param1);
        this.GetWriter().cmvb(StringTable2.Lookup(-2076420641), param2);
        this.GetWriter().cmvb(StringTable2.Lookup(-2076420658), param3);
        this.GetWriter().cmvb(StringTable2.Lookup(-2076420610), param4);
        this.GetWriter().WriteTrueFlag(StringTable2.Lookup(-2076420638), hidden);
    }

    internal override void CloseField()
    {
        context.afbz().efsh(StringTable2.Lookup(-2076420680));
    }

    internal Shape CloneWithFieldData(Shape shape)
    {
        // The properties are set on the object that Clone(true) returns, not on the shape passed
        // in. Property 898 joins two parts of the current field's code, and 4120 and 909 are set
        // only when their values are valid.
        Shape res = (Shape)shape.Clone(true);
        FieldCode2 options = FieldCode2.ehsv(emoi().GetField().GetFieldCode());
        res.fekm(898, UriPathHelper.AppendSegment(options.ehsx(), options.ehsy()));
        if (StringHelper.IsValid(options.ehta()))
            res.fekm(4120, options.ehta());
        if (StringHelper.IsValid(options.ehsz()))
            res.fekm(909, options.ehsz());
        return res;
    }

    protected override void WriteFieldChar(ZenbeMex.Fields.FieldChar c, string param1)
    {
        // Entry fields register with childrenSignificant false; every other field type registers
        // with true.
        bool childrenSignificant = !FieldTypes.IsEntryField(c.FieldType);
        fieldTracker.fbyp(c.ffyk(), (IPropertyStore)c, childrenSignificant);

        // The flags, form data, binary data and field-end data below are all written inside this
        // element, so they must come before the closing efsh.
        GetWriter().cmva(StringTable2.Lookup(-2076421102), new object[] { StringTable2.Lookup(-2076421118), param1 });
        // Dirty and locked flags apply only to field starts, not to separators or ends.
        if (c.NodeType == NodeType.FieldStart)
        {
            GetWriter().WriteTrueFlag(StringTable2.Lookup(-2076421066), c.IsDirty);
            GetWriter().WriteTrueFlag(StringTable2.Lookup(-2076421088), c.IsLocked);
        }

        WriteFormFieldData(c);
        WriteLocalizedData(c);
        WriteFieldEndData(c);
        GetWriter().efsh(StringTable2.Lookup(-2076421102));
        // The tracker is notified again with the same key once the element has been closed.
        fieldTracker.ekhm(c.ffyk());
    }

    protected override bool ShouldSkipField(ZenbeMex.Fields.FieldChar c)
    {
        // This can only turn a skip into a non-skip. When the base says skip and the node belongs
        // to a ZenbeMex.Document, the field is still written if the sibling before the paragraph
        // of its start is a bookmark marker.
        bool res = base.ShouldSkipField(c);
        if (!(c.Document is ZenbeMex.Document) || !res)
            return res;

        ZenbeMex.Node previous = c.GetField().Start.ParentParagraph.PreviousSibling;
        if (previous != null && NodeUtils.IsBookmarkMarker(previous))
            return false;

        return true;
    }

    private void WriteFormFieldData(ZenbeMex.Fields.FieldChar c)
    {
        // Each guard returns without output, so only form-input field starts that have a form
        // field with a non-null ffnp() write anything.
        if (c.NodeType != NodeType.FieldStart)
            return;

        if (!FieldTypes.IsFormInput(c.FieldType))
            return;

        ZenbeMex.Fields.FormField ff = ((ZenbeMex.Fields.FieldStart)c).ffjz();
        if (ff == null)
            return;

        if (ff.ffnp() == null)
            return;

        GetWriter().efsg(StringTable2.Lookup(-2076421040));
        GetWriter().cmuz(StringTable2.Lookup(-2076419453), ff.Name);
        GetWriter().WriteBoolOrTag(StringTable2.Lookup(-2076421055), ff.Enabled);
        GetWriter().WriteBoolOrTag(StringTable2.Lookup(-2076421007), ff.CalculateOnExit);
        GetWriter().cmuy(StringTable2.Lookup(-2076421018), ff.EntryMacro);
        GetWriter().cmuy(StringTable2.Lookup(-2076420981), ff.ExitMacro);
        // The default flag is the inverse of OwnHelp or OwnStatus; WriteHelpText writes nothing
        // when the text is not valid.
        WriteHelpText(StringTable2.Lookup(-2076420935), !ff.OwnHelp, ff.HelpText);
        WriteHelpText(StringTable2.Lookup(-2076420952), !ff.OwnStatus, ff.StatusText);

        switch (c.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
                WriteTextInputFormFieldData(ff.ffnt());
                break;
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
                WriteCheckBoxFormFieldData(ff.ffnt());
                break;
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
                WriteDropDownFormFieldData(ff.ffnt());
                break;
            default:
                // A form-input type other than the three handled above throws
                // InvalidOperationException.
                throw new InvalidOperationException(StringTable2.Lookup(-2076780466));
        }

        GetWriter().efsh(StringTable2.Lookup(-2076421040));
    }

    private void WriteTextInputFormFieldData(FormFieldData tff)
    {
        GetWriter().efsg(StringTable2.Lookup(-2076420899));
        GetWriter().cmuy(StringTable2.Lookup(-2076421191), EnumStringConverter.FormatTextFormFieldType(tff.ceny()));
        GetWriter().cmuy(StringTable2.Lookup(-2076420925), tff.cenz());
        // Clamped to 32767, so a stored 40000 is written as 32767 while 100 stays 100; values
        // below the limit pass unchanged.
        int maxLength = Convert.ToInt32(tff.cenx());
        maxLength = maxLength > 32767 ? 32767 : maxLength;
        GetWriter().cmuz(StringTable2.Lookup(-2076420877), maxLength);
        GetWriter().cmuy(StringTable2.Lookup(-2076420895), tff.ceoa());
        GetWriter().efsh(StringTable2.Lookup(-2076420899));
    }

    private void WriteCheckBoxFormFieldData(FormFieldData tff)
    {
        GetWriter().efsg(StringTable2.Lookup(-2076420334));
        // Exactly one of the two branches is written, chosen by ceob(): an element with no value,
        // or the formatted ceoc() value.
        if (tff.ceob())
        {
            GetWriter().efsk(StringTable2.Lookup(-2076420351));
        }
        else
        {
            GetWriter().cmuy(StringTable2.Lookup(-2076420304), NumberFormatter3.dxgm(tff.ceoc()));
        }

        GetWriter().WriteBoolAttribute(StringTable2.Lookup(-2076420925), tff.ceod());

        // The second boolean attribute appears only when ceof() is true.
        if (tff.ceof())
        {
            GetWriter().WriteBoolAttribute(StringTable2.Lookup(-2076420317), tff.ceoe());
        }

        GetWriter().efsh(StringTable2.Lookup(-2076420334));
    }

    private void WriteDropDownFormFieldData(FormFieldData tff)
    {
        GetWriter().efsg(StringTable2.Lookup(-2076420269));

        // A zero ceog() is left out rather than written.
        if (tff.ceog() != 0)
        {
            GetWriter().cmuy(StringTable2.Lookup(-2076420925), tff.ceog());
        }

        if (tff.ceoi())
        {
            GetWriter().cmuy(StringTable2.Lookup(-2076420276), tff.ceoh());
        }

        foreach (string item in tff.ceoj())
        {
            // An invalid item is still written after a MinorFormattingLoss warning, so each item
            // gives one entry and at most one warning.
            if (!StringHelper.IsValid(item))
            {
                context.afbk(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076420227));
            }

            GetWriter().cmuy(StringTable2.Lookup(-2076420179), item);
        }

        GetWriter().efsh(StringTable2.Lookup(-2076420269));
    }

    private void WriteHelpText(string name, bool defValue, string stringValue)
    {
        // Nothing is written when stringValue is not valid. Otherwise an element named by name
        // gets one of two fixed strings chosen by defValue, then the text.
        if (StringHelper.IsValid(stringValue))
        {
            GetWriter().efsg(name);
            GetWriter().efsh(StringTable2.Lookup(-2076421191), defValue ? StringTable2.Lookup(-2076420141) : StringTable2.Lookup(-2076721033));
            GetWriter().efsh(StringTable2.Lookup(-2076420148), stringValue);
            GetWriter().efsh(name);
        }
    }

    private XmlWriter GetWriter()
    {
        // The writer is fetched from the context on every call rather than stored.
        return context.clni();
    }

    private void WriteLocalizedData(ZenbeMex.Fields.FieldChar c)
    {
        if (c.NodeType != NodeType.FieldStart)
            return;

        byte[] result = ((ZenbeMex.Fields.FieldStart)c).FieldData;
        if (result == null)
            return;

        // In OoxmlOnly mode the binary field data is dropped with a DataLoss warning instead of
        // written.
        if (context.afca() == CompatMode.OoxmlOnly)
        {
            context.afbk(WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076420104), StringTable2.Lookup(-2076404218)));
            return;
        }

        GetWriter().efsg(StringTable2.Lookup(-2076420576));
        GetWriter().efsh(StringTable2.Lookup(-2076722233), StringTable2.Lookup(-2076722185));
        // The whole array is written from offset 0 to its length.
        GetWriter().efsf(result, 0, result.Length);
        GetWriter().efsg();
    }

    private void WriteFieldEndData(ZenbeMex.Fields.FieldChar t)
    {
        if (t.NodeType != NodeType.FieldEnd)
            return;

        ZenbeMex.Fields.FieldEnd e = (ZenbeMex.Fields.FieldEnd)t;
        // Only field ends with a non-null ffbw() write a run, with context.afbk() as the second
        // argument.
        if (e.ffbw() == null)
            return;

        GetWriter().WriteRun(e.ffbw(), context.afbk());
    }

    /// <summary>
    /// Is the specified node the last one before the end of the current hyperlink field?
    /// </summary>
    internal bool IsHyperlinkEnd(ZenbeMex.Node nd)
    {
        // Works on the current field char from emoi(). It is true only when that char is a
        // hyperlink field and nd's next sibling is that field's end node.
        ZenbeMex.Fields.FieldChar fieldChar = emoi();
        if (fieldChar.FieldType != ZenbeMex.Fields.FieldType.FieldHyperlink)
            return false;

        ZenbeMex.Fields.FieldChar fieldEnd = fieldChar.GetField().End;
        if (nd.NextSibling != fieldEnd)
            return false;

        return true;
    }
}
