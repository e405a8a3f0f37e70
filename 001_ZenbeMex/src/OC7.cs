/*
 * Turns one control element read through OCZ into document nodes. ReadControl looks up a dC7 by an
 * attribute value and fills it from the remaining attributes, CreateContainer decides whether
 * output goes straight into the parent or into a new text-box shape, and SkipChildren then
 * consumes the element's children. Finally d dispatches on the control's type string: one type
 * goes to VC7.i, and the others become inline StructuredDocumentTags (plain text, multiline text,
 * drop-down list or date). The read and skip steps run before the null check, so the element is
 * consumed even when no control is found.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;
using System;

internal static class OC7
{
    /// <summary>
    /// Entry point. Any type string not matched below, including null, ends in
    /// ArgumentOutOfRangeException after the container and children have already been processed.
    /// </summary>
    internal static void d(OCZ reader, CompositeNode parent, qCF context, Style style)
    {
        reader.mK(null);
        dC7 control = ReadControl(reader);
        // May replace parent with the paragraph inside a new text box, so every insert below
        // targets that paragraph rather than the caller's node.
        parent = CreateContainer(reader, parent, control);
        // Runs before the null check so the element's children are consumed even when the lookup
        // fails.
        SkipChildren(reader);
        // With no control, CreateContainer may already have placed an empty text box when parent
        // was null.
        if (control == null)
        {
            return;
        }
        string type = control.g();
        // This string is the same type that NeedsTextBox checks, so this branch can receive the
        // unwrapped parent.
        if (!(type == YFP.O(-745915181)))
        {
            if (type == YFP.O(-745953499))
            {
                InsertText(reader, parent, (aCZ)control, false);
                return;
            }
            if (type == YFP.O(-746483737))
            {
                InsertText(reader, parent, (aCZ)control, true);
                return;
            }
            if (type == YFP.O(-746561291))
            {
                InsertDropDown(reader, parent, (kC7)control);
                return;
            }
            if (type == YFP.O(-745671110))
            {
                InsertDate(reader, parent, (YC7)control);
                return;
            }
            throw new ArgumentOutOfRangeException();
        }
        else
        {
            VC7.i(reader, parent, (vC7)control, context, style);
        }
    }

    /// <summary>
    /// Returns the node that later inserts should append to: either parent unchanged, or a fresh
    /// Paragraph inside a new TextBox shape.
    /// </summary>
    private static CompositeNode CreateContainer(OCZ reader, CompositeNode parent, dC7 control)
    {
        if (!NeedsTextBox(parent, control))
        {
            return parent;
        }
        // The shape is created on the document from reader.eK(), the same one every new node in
        // this class uses.
        Shape textBox = new Shape(reader.eK(), ShapeType.TextBox);
        // Defaults go into the shape's attributes first, so the control's own values written
        // through F and yC7.t can overwrite them.
        textBox.Om().m(508, false);
        textBox.Om().m(135, TextBoxAnchor.Middle);
        control?.U().F(textBox.Om());
        yC7.t(reader, textBox.Om());
        // Null when control is null; then neither position branch matches and the shape keeps its
        // defaults.
        string position = control?.O();
        if (!(position == YFP.O(-746561285)))
        {
            if (position == YFP.O(-746005450))
            {
                textBox.Om().m(912, RelativeHorizontalPosition.Page);
                textBox.Om().m(914, RelativeVerticalPosition.Page);
            }
        }
        else
        {
            // The first position string makes the text box inline, so the page-relative
            // positioning below is not applied.
            textBox.WrapType = WrapType.Inline;
        }
        // A null parent means no container exists yet, so the shape goes to the reader through cK
        // instead of being appended.
        if (parent == null)
        {
            reader.cK(null, textBox);
        }
        else
        {
            parent.AppendChild(textBox);
        }
        return textBox.AppendChild(new Paragraph(reader.eK()));
    }

    /// <summary>
    /// Only a non-null parent holding a control of the type handled by VC7.i with the first
    /// position string keeps the parent. A missing parent always forces a box, and a missing
    /// control never does unless the parent is missing. Example: a drop-down with a non-null parent
    /// fails the type test at the third check and returns true.
    /// </summary>
    private static bool NeedsTextBox(CompositeNode parent, dC7 control)
    {
        if (parent == null)
        {
            return true;
        }
        if (control == null)
        {
            return false;
        }
        if (control.g() != YFP.O(-745915181))
        {
            return true;
        }
        if (control.O() != YFP.O(-746561285))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up the control by the attribute read through xml.O (empty string if absent) and
    /// returns null without touching the other attributes if none matches. Otherwise each attribute
    /// that reader.i3 does not claim is first passed to reader.p3, then matched by name.
    /// </summary>
    private static dC7 ReadControl(OCZ reader)
    {
        string name;
        bCZ xml = reader.YK();
        dC7 control = reader.UK().v(xml.O(YFP.O(-745753935), string.Empty));
        if (control == null)
        {
            return null;
        }
        xml.K();
        while (xml.I())
        {
            if (!reader.i3(xml))
            {
                reader.p3(reader, control.U(), YFP.O(-745753935));
                name = xml.s();
                if (name != null)
                {
                    // Switching on length and then one character narrows each name to a single
                    // string comparison. A new name must sit under its length and character case,
                    // or it falls through to reader.Y3.
                    switch (name.Length)
                    {
                        case 7:
                            switch (name[0])
                            {
                                case 'c':
                                    {
                                        // This is the same name read by xml.O for the lookup, so
                                        // it is skipped here without a warning.
                                        if (name == YFP.O(-745753935))
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                case 'z':
                                    {
                                        if (name == YFP.O(-745915216))
                                        {
                                            // Names that are recognised but not applied only raise
                                            // a MajorFormattingLoss warning; continue skips the Y3
                                            // call at the end.
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 5:
                            switch (name[4])
                            {
                                case 'h':
                                    {
                                        if (name == YFP.O(-745882745))
                                        {
                                            // One of only four names stored on the control; this
                                            // one and V convert the raw value through HCk.B.
                                            control.I(HCk.B(xml.r()));
                                            continue;
                                        }
                                        break;
                                    }
                                case 'r':
                                    {
                                        if (name == YFP.O(-746562845))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                                case 'x':
                                    {
                                        if (name == YFP.O(-746562857))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                                case 'y':
                                    {
                                        if (name == YFP.O(-746562853))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 11:
                            switch (name[0])
                            {
                                case 'a':
                                    {
                                        if (name == YFP.O(-746564347))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            // This name both warns and keeps its raw value through
                                            // control.N.
                                            control.N(xml.r());
                                            continue;
                                        }
                                        break;
                                    }
                                case 'c':
                                    {
                                        if (name == YFP.O(-746564309))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 10:
                            switch (name[0])
                            {
                                case 'c':
                                    {
                                        if (name == YFP.O(-746564294))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                                case 's':
                                    {
                                        if (name == YFP.O(-746566193))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 1:
                            // Any one-character name 'x' or 'y' is recognised by the character
                            // alone, with no string comparison.
                            switch (name[0])
                            {
                                case 'x':
                                case 'y':
                                    {
                                        reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                        continue;
                                    }
                            }
                            break;
                        case 16:
                            switch (name[0])
                            {
                                case 'e':
                                    {
                                        if (name == YFP.O(-746562865))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                                case 't':
                                    {
                                        if (name == YFP.O(-746562906))
                                        {
                                            reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                            continue;
                                        }
                                        break;
                                    }
                            }
                            break;
                        case 6:
                            {
                                if (name == YFP.O(-745882753))
                                {
                                    control.V(HCk.B(xml.r()));
                                    continue;
                                }
                                break;
                            }
                        case 15:
                            {
                                if (name == YFP.O(-746564276))
                                {
                                    control.Y(xml.r());
                                    continue;
                                }
                                break;
                            }
                        case 2:
                            {
                                if (name == YFP.O(-745882630))
                                {
                                    reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                    continue;
                                }
                                break;
                            }
                        case 4:
                            {
                                if (name == YFP.O(-745893540))
                                {
                                    reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                    continue;
                                }
                                break;
                            }
                        case 9:
                            {
                                if (name == YFP.O(-745830396))
                                {
                                    reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                    continue;
                                }
                                break;
                            }
                        case 18:
                            {
                                if (name == YFP.O(-746562915))
                                {
                                    reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745753935));
                                    continue;
                                }
                                break;
                            }
                    }
                }
                // Reached only by names that no case above handled.
                reader.Y3(YFP.O(-745753935), xml.s());
            }
        }
        return control;
    }

    /// <summary>
    /// Walks the children while xml.t returns true. Three child names report a DataLoss warning,
    /// with true as its flag argument, and every other child is passed to xml.TUbiFb.
    /// </summary>
    private static void SkipChildren(OCZ reader)
    {
        bCZ xml = reader.YK();
        while (xml.t(YFP.O(-745753935)))
        {
            string name = xml.s();
            if (name == YFP.O(-746561303) || name == YFP.O(-746345345) || name == YFP.O(-745852867))
            {
                reader.e3(WarningType.DataLoss, true, YFP.O(-745753935));
            }
            else
            {
                xml.TUbiFb();
            }
        }
    }

    private static void InsertDate(OCZ reader, CompositeNode parent, YC7 control)
    {
        // The date tag is inline, so it sits in a paragraph: either the caller's node or the one
        // CreateContainer placed in the text box.
        StructuredDocumentTag sdt = new StructuredDocumentTag(reader.eK(), SdtType.Date, MarkupLevel.Inline);
        sdt.FullDate = control.v();
        // Can be null when the style table has no matching entry.
        sdt.DateDisplayFormat = GetDateFormat(reader);
        parent.AppendChild(sdt);
    }

    private static void InsertDropDown(OCZ reader, CompositeNode parent, kC7 control)
    {
        StructuredDocumentTag sdt = new StructuredDocumentTag(reader.eK(), SdtType.DropDownList, MarkupLevel.Inline);
        // Items whose t() is null or empty are dropped. When n() is empty the item is built from
        // t() alone; otherwise it also gets n().
        foreach (SC7 item in control.v())
        {
            if (!string.IsNullOrEmpty(item.t()))
            {
                SdtListItem listItem = string.IsNullOrEmpty(item.n()) ? new SdtListItem(item.t()) : new SdtListItem(item.t(), item.n());
                sdt.ListItems.Add(listItem);
                // Each flagged item overwrites SelectedValue, so if several are flagged the last
                // one added stays selected.
                if (item.m())
                {
                    sdt.ListItems.SelectedValue = listItem;
                }
            }
        }
        parent.AppendChild(sdt);
    }

    private static void InsertText(OCZ reader, CompositeNode parent, aCZ control, bool multiline)
    {
        StructuredDocumentTag sdt = new StructuredDocumentTag(reader.eK(), SdtType.PlainText, MarkupLevel.Inline)
        {
            Multiline = multiline
        };
        // When the value is empty the tag keeps the content it was constructed with.
        if (!string.IsNullOrEmpty(control.v()))
        {
            sdt.RemoveAllChildren();
            sdt.AppendChild(new Run(reader.eK(), control.v().Replace('\n', '\u000B')));
        }
        parent.AppendChild(sdt);
    }

    /// <summary>
    /// Resolves a display format in two lookups on the reader's hCk table, returning null as soon
    /// as either lookup finds nothing.
    /// </summary>
    private static string GetDateFormat(OCZ reader)
    {
        hCk table = reader.TK();
        // The indexer takes reader.FK(), a fixed key string, reader.o() and true, and its result
        // is cast to WCY.
        WCY entry = (WCY)(object)table[reader.FK(), YFP.O(-746344655), reader.o(), true];
        if (entry == null)
        {
            return null;
        }
        // The entry's m() value is the key for the second lookup, and its result is cast to gC7.
        gC7 format = (gC7)(object)table.g(((DCk)entry).m(), null);
        if (format == null)
        {
            return null;
        }
        // The format object builds its string from the same table it came from.
        return format.O(table);
    }
}
