/*
 * Writes a StructuredDocumentTag through the writer returned by context.a3(). d wraps the tag in
 * range start and end output, opens a block, writes the common properties and then the end
 * properties, and closes the block. v writes only the range markers around two jpiFO calls.
 * WriteCommonProperties writes identity fields, lock kind, placeholder, mapping and type-specific
 * data, and adds further items only when context.cURiFB() is nonzero. The id returned by
 * WriteRangeStart must be passed to WriteRangeEnd so that both ends refer to the same range.
 */
using ZenbeMex.Markup;
using System;
using ZenbeMex;

internal static class FUR
{
    // -----------------------------------------------------------------------
    // Top-level dispatch: start / end
    // -----------------------------------------------------------------------

    internal static void d(StructuredDocumentTag sdt, tUR context)
    {
        VCk writer = context.a3();
        // rangeId is -1 when the node has neither kind of range; WriteRangeEnd then writes
        // nothing, so -1 never reaches the writer.
        int rangeId = WriteRangeStart(sdt, context);
        writer.jpiFv(YFP.O(-746444734));

        // The common properties go first and open and close their own nested block inside the
        // block opened above.
        WriteCommonProperties(sdt, context);
        WriteEndProperties(sdt, context);

        writer.jpiFv(YFP.O(-746444746));
        WriteRangeEnd(sdt, writer, rangeId);
    }

    internal static void v(StructuredDocumentTag sdt, tUR context)
    {
        VCk writer = context.a3();
        int rangeId = WriteRangeStart(sdt, context);

        // Unlike d, no properties are written and this method calls jpiFV nowhere, only these two
        // jpiFO calls between the range markers.
        writer.jpiFO();
        writer.jpiFO();

        WriteRangeEnd(sdt, writer, rangeId);
    }

    // -----------------------------------------------------------------------
    // Body of SDT properties (id, title, tag, appearance, etc.)
    // -----------------------------------------------------------------------
    private static void WriteCommonProperties(StructuredDocumentTag sdt, tUR context)
    {
        VCk writer           = context.a3();
        // Any nonzero cURiFB() value turns on origin info, appearance, the web-extension link and
        // the repeating-section, repeating-section-item and entity-picker data.
        bool extendedOutput  = context.cURiFB() != 0;

        writer.jpiFv(YFP.O(-746444767));

        // f3() is handed to VUR.v().d only when its EgiFI() is nonzero, so nothing is written for
        // it otherwise.
        if (sdt.f3().EgiFI() != 0)
            VUR.v().d(sdt.f3(), null, false, context);

        writer.B(YFP.O(-746444777), sdt.Title);
        writer.B(YFP.O(-746444795), sdt.Tag);
        writer.e(YFP.O(-746452430), sdt.Id);
        // Both lock flags collapse into one VUS value, and 0, meaning neither flag is set, writes
        // no entry.
        VUS lockKind = GetLockKind(sdt.LockContentControl, sdt.LockContents);
        if (lockKind != 0)
            writer.B(YFP.O(-746444791), nUb.B3(lockKind));

        WritePlaceholder(writer, sdt);

        // For plain-text tags, dURiFB().f.OgiFv(sdt) can cause the placeholder flag to be written
        // even when IsShowingPlaceholderText is false.
        bool showsPlaceholder = sdt.SdtType == SdtType.PlainText && context.dURiFB().f.OgiFv(sdt);
        if (sdt.IsShowingPlaceholderText || showsPlaceholder)
            writer.jpiFB(YFP.O(-746444290));

        // The raw cURiFB() value is passed rather than extendedOutput, and WriteXmlMapping
        // compares it with zero itself.
        WriteXmlMapping(writer, sdt, context.cURiFB());
        WriteTypeData(writer, sdt, extendedOutput);

        if (sdt.v3())
            writer.e(YFP.O(-746444332), sdt.p3());

        // y3() is written only when nonzero, while p3() depends on the separate v3() check.
        if (sdt.y3() != 0)
            writer.e(YFP.O(-746396071), sdt.y3());

        if (sdt.IsTemporary)
            writer.jpiFB(YFP.O(-746444326));

        if (extendedOutput)
        {
            WriteOriginInfo(writer, sdt);

            if (sdt.Appearance != 0)
                writer.p(YFP.O(-746444364), YFP.O(-746444383), nUb.g3(sdt.Appearance));

            WriteWebExtensionLink(sdt, writer);
        }

        writer.jpiFO();
    }

    private static void WriteWebExtensionLink(StructuredDocumentTag sdt, VCk writer)
    {
        // None writes nothing, and any value outside the three listed cases throws with that value
        // formatted into the message.
        switch (sdt.L3())
        {
            case AUS.CreatedByWebExtension:
                writer.jpiFB(YFP.O(-746444393));
                break;
            case AUS.LinkedToWebExtension:
                writer.jpiFB(YFP.O(-746444427));
                break;
            case AUS.None:
                break;
            default:
                throw new System.InvalidOperationException(
                    string.Format(YFP.O(-746444438), sdt.L3()));
        }
    }

    private static void WriteOriginInfo(VCk writer, StructuredDocumentTag sdt)
    {
        // The block is written when either A3() or m3() is non-null. A3() goes through IUb.V only
        // when it is non-null, and m3(), O3() and u3() are passed as they are.
        if (sdt.A3() != null || sdt.m3() != null)
        {
            writer.p(YFP.O(-746444505),
                YFP.O(-746447120),
                sdt.A3() != null ? IUb.V(sdt.A3()) : null,
                YFP.O(-746444521),
                sdt.m3(),
                YFP.O(-746444542),
                sdt.O3(),
                YFP.O(-746443011),
                sdt.u3());
        }
    }

    private static void WritePlaceholder(VCk writer, StructuredDocumentTag sdt)
    {
        // Nothing is written unless Placeholder is non-null and MN.t accepts PlaceholderName, and
        // the block then holds only the name.
        if (sdt.Placeholder == null || !MN.t(sdt.PlaceholderName))
            return;

        writer.jpiFv(YFP.O(-746443025));
        writer.B(YFP.O(-746447609), sdt.PlaceholderName);
        writer.jpiFO();
    }

    // -----------------------------------------------------------------------
    // XmlMapping
    // -----------------------------------------------------------------------
    private static void WriteXmlMapping(VCk writer, StructuredDocumentTag sdt, cCb options)
    {
        // When Y() is true nothing is written. When N() is true and options is zero, a DataLoss
        // warning replaces the whole mapping. Otherwise one of two element names is chosen and the
        // same four values follow.
        if (sdt.XmlMapping.Y())
            return;

        if (sdt.XmlMapping.N())
        {
            if (options == 0)
            {
                writer.F(WarningType.DataLoss, YFP.O(-746443087));
                return;
            }
            writer.jpiFv(YFP.O(-746443045));
        }
        else
            writer.jpiFv(YFP.O(-746443162));

        writer.O(YFP.O(-746443182), sdt.XmlMapping.PrefixMappings);
        writer.O(YFP.O(-746443191), sdt.XmlMapping.XPath);
        writer.O(YFP.O(-746443201), sdt.XmlMapping.StoreItemId);
        writer.O(YFP.O(-746443221), sdt.XmlMapping.j());
        writer.jpiFO();
    }

    // -----------------------------------------------------------------------
    // Repeating section
    // -----------------------------------------------------------------------
    private static void WriteRepeatingSection(pUS data, VCk writer)
    {
        writer.jpiFv(YFP.O(-746442764));
        // t() is always written, and a second entry with the value 1 is added only when B() is
        // true.
        writer.p(YFP.O(-746442769), YFP.O(-746447120), data.t());
        if (data.B())
            writer.p(YFP.O(-746442810), YFP.O(-746447120), 1);
        writer.jpiFO();
    }

    // -----------------------------------------------------------------------
    // SDT-type-specific data block
    // -----------------------------------------------------------------------
    private static void WriteTypeData(VCk writer, StructuredDocumentTag sdt, bool extendedOutput)
    {
        dUS data = sdt.w3();

        // Each case casts data to the type that belongs to the reported SdtType, so the cast
        // requires data's runtime type to match dUSiFd().
        switch (data.dUSiFd())
        {
            case SdtType.Bibliography:
                writer.jpiFB(YFP.O(-746442834));
                break;

            case SdtType.Citation:
                writer.jpiFB(YFP.O(-746442853));
                break;

            case SdtType.Equation:
                writer.jpiFB(YFP.O(-746442892));
                break;

            case SdtType.DropDownList:
            case SdtType.ComboBox:
                // DropDownList and ComboBox share one writer and differ only in the element name
                // passed to it.
                WriteListItems(data.dUSiFd() == SdtType.DropDownList ? YFP.O(-746442922)
                                                                     : YFP.O(-746442907),
                  ((mUS)data).v(), writer);
                break;

            case SdtType.Date:
                WriteDate((eUS)data, writer);
                break;

            case SdtType.BuildingBlockGallery:
                WriteDocPart(YFP.O(-746442941), (cUS)data, writer);
                break;

            case SdtType.DocPartObj:
                WriteDocPart(YFP.O(-746442945), (cUS)data, writer);
                break;

            case SdtType.Group:
                writer.jpiFB(YFP.O(-746442966));
                break;

            case SdtType.Picture:
                writer.jpiFB(YFP.O(-746442984));
                break;

            case SdtType.RichText:
            case SdtType.PlainText:
                sUS textData = (sUS)data;
                // The RichText flag selects the element name, and t() is passed as the multiline
                // value.
                WriteText(writer, textData.dUSiFd() == SdtType.RichText, textData.t());
                break;

            case SdtType.Checkbox:
                WriteCheckbox((nUS)data, writer);
                break;

            case SdtType.RepeatingSection:
                // A repeating section writes no type data unless extendedOutput is true.
                if (sdt.w3().dUSiFd() == SdtType.RepeatingSection && extendedOutput)
                    WriteRepeatingSection((pUS)sdt.w3(), writer);
                break;

            case SdtType.RepeatingSectionItem:
                if (extendedOutput)
                    writer.jpiFB(YFP.O(-746443000));
                break;

            case SdtType.EntityPicker:
                if (extendedOutput)
                    writer.jpiFB(YFP.O(-746443537));
                break;

            // Any SdtType not listed throws. None sits after default but is still matched as its
            // own case and writes nothing.
            default:
                throw new System.InvalidOperationException(YFP.O(-745957722));

            case SdtType.None:
                break;
        }
    }

    private static void WriteCheckbox(nUS data, VCk writer)
    {
        writer.jpiFv(YFP.O(-746443578));
        // The checked state is written as 1 or 0. Each of the next two entries formats b() of one
        // state object with the same format string and passes that object's B() alongside.
        writer.p(YFP.O(-746443599), YFP.O(-746332748), data.t() ? 1 : 0);
        writer.p(YFP.O(-746443613), YFP.O(-746332748), string.Format(YFP.O(-746443622), data.B().b()), YFP.O(-746443633), data.B().B());
        writer.p(YFP.O(-746443650), YFP.O(-746332748), string.Format(YFP.O(-746443622), data.b().b()), YFP.O(-746443633), data.b().B());
        writer.jpiFO();
    }

    private static void WriteText(VCk writer, bool isRichText, bool multiline)
    {
        writer.jpiFv(isRichText ? YFP.O(-746443708) : YFP.O(-746443689));
        writer.kURiFF(YFP.O(-746443723), multiline);
        writer.jpiFO();
    }

    private static void WriteListItems(string elementName, SdtListItemCollection items, VCk writer)
    {
        writer.jpiFv(elementName);

        // SelectedValue.Value takes precedence, u() is used only when MN.t accepts it, and
        // otherwise no selection entry is written.
        if (items.SelectedValue != null)
            writer.O(YFP.O(-746443737), items.SelectedValue.Value);
        else if (MN.t(items.u()))
            writer.O(YFP.O(-746443737), items.u());

        // Items are written in index order, each in its own block holding its Value and
        // DisplayText.
        for (int index = 0; index < items.Count; index++)
        {
            writer.jpiFv(YFP.O(-746443759));
            SdtListItem item = items[index];
            writer.jpiFY(YFP.O(-746443774), item.Value);
            writer.O(YFP.O(-746443280), item.DisplayText);
            writer.jpiFO();
        }

        writer.jpiFO();
    }

    private static void WriteDate(eUS data, VCk writer)
    {
        writer.jpiFv(YFP.O(-746452460));

        // DateTime.MinValue marks an absent date, and no entry is written for it, just as a b() of
        // -1 is skipped below.
        if (data.N() != System.DateTime.MinValue)
            writer.O(YFP.O(-746443284), bu.e(data.N()));

        writer.B(YFP.O(-746443299), data.O());

        if (data.b() != -1)
            writer.B(YFP.O(-746443320), NJ.m(data.b()));

        writer.B(YFP.O(-746443332), nUb.O3(data.M()));
        writer.B(YFP.O(-746443370), nUb.t3(data.g()));
        writer.jpiFO();
    }

    private static void WriteDocPart(string elementName, cUS data, VCk writer)
    {
        writer.jpiFv(elementName);
        writer.B(YFP.O(-746443385), data.t());
        writer.B(YFP.O(-746443393), data.n());
        if (data.m())
            writer.jpiFB(YFP.O(-746443434));
        writer.jpiFO();
    }

    private static void WriteEndProperties(StructuredDocumentTag sdt, tUR context)
    {
        // This uses the same EgiFI() gate as f3() in the common properties, but here the output is
        // wrapped in its own block.
        if (sdt.Q3().EgiFI() != 0)
        {
            VCk writer = context.a3();
            writer.jpiFv(YFP.O(-746443444));
            VUR.v().d(sdt.Q3(), null, false, context);
            writer.jpiFO();
        }
    }

    // -----------------------------------------------------------------------
    // Utilities
    // -----------------------------------------------------------------------
    private static VUS GetLockKind(bool lockControl, bool lockContents)
    {
        // Worked example: both flags true gives 2, control only gives 3, contents only gives 1,
        // and neither gives 0.
        VUS kind;
        if (lockControl && lockContents)
            kind = (VUS)2;
        else if (lockControl)
            kind = (VUS)3;
        else if (lockContents)
            kind = (VUS)1;
        else
            kind = (VUS)0;
        return kind;
    }

    private static int WriteRangeStart(DV node, tUR context)
    {
        VCk writer = context.a3();
        // An sCF range from DViFd, or DViFv when that is null, takes priority. A QCF range is used
        // only when no sCF exists and its c() is not 2. Because context is cast to vUR to draw the
        // id, a context of any other type throws.
        sCF range = node.DViFd() ?? node.DViFv();

        if (range != null)
        {
            int id = ((vUR)context).cURiFv();
            writer.kURiFd3(range, id);
            return id;
        }

        QCF otherRange = node.qViFd() ?? node.qViFv();
        if (otherRange != null && (int)otherRange.c() != 2)
        {
            int otherId = ((vUR)context).cURiFv();
            writer.kURiFn3(otherRange, otherId);
            return otherId;
        }

        return -1;
    }

    private static void WriteRangeEnd(DV node, VCk writer, int id)
    {
        // The same selection as WriteRangeStart is repeated here, so the end call goes to the same
        // range kind that received the id.
        sCF range = node.DViFd() ?? node.DViFv();

        if (range != null)
        {
            writer.kURiFv3(range, id);
            return;
        }

        QCF otherRange = node.qViFd() ?? node.qViFv();
        if (otherRange != null && (int)otherRange.c() != 2)
            writer.kURiFB3(otherRange, id);
    }
}
