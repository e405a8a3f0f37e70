/*
 * Serializes a StructuredDocumentTag through the DocumentWriter returned by the WriteContext's
 * fazw(). Both public entry points wrap their output between WriteRevisionStart and
 * WriteRevisionEnd, and the index returned by the start call is handed to the end call.
 * WriteSdtProperties writes the tag's own settings, placeholder and data binding, then a block
 * chosen by WriteControlType's switch on the control's SdtType. Several parts are written only
 * when the writer's bluh() value is nonzero. WriteSdtEndProperties adds a second block only when
 * fhbo() has content.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

/// <summary>
/// Holds no state; the node and writer are passed into every method, so calls share state only
/// through the writer objects.
/// </summary>
internal static class SdtWriter
{
    /// <summary>
    /// Writes the revision start, a named brdo, the property and end-property blocks, a second
    /// named brdo, then the revision end. The revision index must travel from start to end
    /// unchanged; it is -1 when no revision marker was written.
    /// </summary>
    internal static void WriteSdtWithContent(StructuredDocumentTag aNode, WriteContext aWriter)
    {
        DocumentWriter attrSafe = aWriter.fazw();
        int num = SdtWriter.WriteRevisionStart(aNode, aWriter);
        attrSafe.brdo(StringTable.cgza(1247631918));
        SdtWriter.WriteSdtProperties(aNode, aWriter);
        SdtWriter.WriteSdtEndProperties(aNode, aWriter);
        attrSafe.brdo(StringTable.cgza(1247631898));
        SdtWriter.WriteRevisionEnd(aNode, attrSafe, num);
    }

    /// <summary>
    /// Uses the same revision bracketing as WriteSdtWithContent, but emits two argument-less brdo
    /// calls and no property blocks.
    /// </summary>
    internal static void WriteSdtEmpty(StructuredDocumentTag aNode, WriteContext aWriter)
    {
        DocumentWriter attrSafe = aWriter.fazw();
        int num = SdtWriter.WriteRevisionStart(aNode, aWriter);
        attrSafe.brdo();
        attrSafe.brdo();
        SdtWriter.WriteRevisionEnd(aNode, attrSafe, num);
    }

    private static void WriteSdtProperties(StructuredDocumentTag aNode, WriteContext aWriter)
    {
        DocumentWriter attrSafe = aWriter.fazw();
        // The flag is read once here and gates the cached-state controls in WriteControlType as
        // well as the color, appearance and web-extension block at the end.
        bool flag = aWriter.bluh() != 0;
        attrSafe.brdo(StringTable.cgza(1247631887));
        // fhbn() is written through bnq only when its bedi() is nonzero, the same shape
        // WriteSdtEndProperties uses for fhbo().
        if (aNode.fhbn().bedi() != 0)
        {
            bnq.akjo().esmr(aNode.fhbn(), null, false, aWriter);
        }
        attrSafe.eycm(StringTable.cgza(1247631865), aNode.Title);
        attrSafe.eycm(StringTable.cgza(1247631851), aNode.Tag);
        attrSafe.eycm(StringTable.cgza(1247642654), aNode.Id);
        // Example: both flags true gives SdtContentLocked and only LockContents gives
        // ContentLocked; neither gives Unlocked, and then nothing is written.
        LockMode value = SdtWriter.GetLockMode(aNode.LockContentControl, aNode.LockContents);
        if (value != LockMode.Unlocked)
        {
            attrSafe.eycm(StringTable.cgza(1247631847), EnumTextMaps.FormatOutlineKind(value));
        }
        SdtWriter.WritePlaceholder(attrSafe, aNode);
        // Because of && short-circuiting, bxcv.eiea is consulted only for plain-text tags.
        bool flag2 = aNode.SdtType == SdtType.PlainText && aWriter.bwty().bxcv.eiea(aNode);
        // The flag is written once if either the node reports placeholder text or the plain-text
        // check above passed.
        if (aNode.IsShowingPlaceholderText || flag2)
        {
            attrSafe.brds(StringTable.cgza(1247631826));
        }
        // WriteDataBinding gets the raw bluh() value rather than the bool, because it tests that
        // value itself.
        SdtWriter.WriteDataBinding(attrSafe, aNode, aWriter.bluh());
        SdtWriter.WriteControlType(attrSafe, aNode, flag);
        if (aNode.fhbl())
        {
            attrSafe.eycm(StringTable.cgza(1247631812), aNode.fhbk());
        }
        // A zero fhbm() value is left out rather than written.
        if (aNode.fhbm() != 0)
        {
            attrSafe.eycm(StringTable.cgza(1247649847), aNode.fhbm());
        }
        if (aNode.IsTemporary)
        {
            attrSafe.brds(StringTable.cgza(1247631798));
        }
        if (flag)
        {
            SdtWriter.WriteColorProperties(attrSafe, aNode);
            if (aNode.Appearance != SdtAppearance.Default)
            {
                // The object array alternates string-table keys and values, the same layout used
                // by the other multi-value eycm calls here.
                attrSafe.eycm(StringTable.cgza(1247631780), new object[]
                {
                    StringTable.cgza(1247631759),
                    EnumTextMaps.FormatSdtAppearance(aNode.Appearance)
                });
            }
            SdtWriter.WriteWebExtensionSource(aNode, attrSafe);
        }
        attrSafe.brdo();
    }

    /// <summary>
    /// None writes nothing, and each of the two known sources writes one flag. Any other enum value
    /// throws, with the value formatted into the message.
    /// </summary>
    private static void WriteWebExtensionSource(StructuredDocumentTag aNode, DocumentWriter aWriter)
    {
        switch (aNode.fhbj())
        {
            case ExtensionSource.None:
                return;
            case ExtensionSource.CreatedByWebExtension:
                aWriter.brds(StringTable.cgza(1247631737));
                return;
            case ExtensionSource.LinkedToWebExtension:
                aWriter.brds(StringTable.cgza(1247631707));
                return;
            default:
                throw new InvalidOperationException(string.Format(StringTable.cgza(1247631686), aNode.fhbj()));
        }
    }

    private static void WriteColorProperties(DocumentWriter aWriter, StructuredDocumentTag aNode)
    {
        // Nothing is written unless fhbd() or fhbe() is set. fhbd() is converted through
        // ContentFormatter.bphj only when non-null, so a null reaches the writer as null; the
        // other three values go in as they are.
        if (aNode.fhbd() != null || aNode.fhbe() != null)
        {
            aWriter.eycm(StringTable.cgza(1247631625), new object[]
            {
                StringTable.cgza(1247635672),
                aNode.fhbd() != null ? ContentFormatter.bphj(aNode.fhbd()) : null,
                StringTable.cgza(1247631609),
                aNode.fhbe(),
                StringTable.cgza(1247631598),
                aNode.fhbf(),
                StringTable.cgza(1247631571),
                aNode.fhbg()
            });
        }
    }

    private static void WritePlaceholder(DocumentWriter aWriter, StructuredDocumentTag aNode)
    {
        // Only PlaceholderName is written, and only when Placeholder is non-null and dwlf accepts
        // the name.
        if (aNode.Placeholder != null)
        {
            bool flag = StringHelper.dwlf(aNode.PlaceholderName);
            if (flag)
            {
                aWriter.brdo(StringTable.cgza(1247631553));
                aWriter.eycm(StringTable.cgza(1247636713), aNode.PlaceholderName);
                aWriter.brdo();
            }
        }
    }

    private static void WriteDataBinding(DocumentWriter aWriter, StructuredDocumentTag aNode, ExportMode3 aRevisions)
    {
        // When fhea() is true, no binding output is produced at all.
        if (!aNode.XmlMapping.fhea())
        {
            if (aNode.XmlMapping.fheb())
            {
                // If fheb() is true but aRevisions is zero, a DataLoss warning is raised and the
                // method returns before writing any mapping value or the closing brdo, so no
                // unbalanced pair is left.
                if (aRevisions != 0)
                {
                    aWriter.brdo(StringTable.cgza(1247631541));
                }
                else
                {
                    aWriter.RaiseWarning(WarningType.DataLoss, StringTable.cgza(1247631519));
                    return;
                }
            }
            else
            {
                // A non-fheb mapping always opens with this name, whatever aRevisions is.
                aWriter.brdo(StringTable.cgza(1247631434));
            }
            // All four mapping values go through eycp once one of the two opening names has been
            // written.
            aWriter.eycp(StringTable.cgza(1247631422), aNode.XmlMapping.PrefixMappings);
            aWriter.eycp(StringTable.cgza(1247631399), aNode.XmlMapping.XPath);
            aWriter.eycp(StringTable.cgza(1247631377), aNode.XmlMapping.StoreItemId);
            aWriter.eycp(StringTable.cgza(1247631365), aNode.XmlMapping.fhec());
            aWriter.brdo();
        }
    }

    /// <summary>
    /// Reached only from the RepeatingSection case, and only when cached state is being written.
    /// </summary>
    private static void WriteRepeatingSection(RepeatingSectionTag aSdtPr, DocumentWriter aWriter)
    {
        aWriter.brdo(StringTable.cgza(1247633380));
        aWriter.eycm(StringTable.cgza(1247633345), new object[]
        {
            StringTable.cgza(1247635672),
            aSdtPr.XPath()
        });
        // The second entry carries the constant 1 and appears only for repeating sections.
        if (aSdtPr.IsRepeating())
        {
            aWriter.eycm(StringTable.cgza(1247633322), new object[]
            {
                StringTable.cgza(1247635672),
                1
            });
        }
        aWriter.brdo();
    }

    private static void WriteControlType(DocumentWriter aWriter, StructuredDocumentTag aNode, bool aWriteCachedState)
    {
        ControlBase aSdtPr = aNode.fhbp();
        SdtType sdtType = aSdtPr.zww();
        SdtType sdtType2 = sdtType;
        // Each case either writes one flag, delegates to a helper, or writes nothing. Unknown
        // types throw, so adding an SdtType value needs a case here.
        switch (sdtType2)
        {
            case SdtType.Bibliography:
                aWriter.brds(StringTable.cgza(1247633282));
                return;
            case SdtType.Citation:
                aWriter.brds(StringTable.cgza(1247633269));
                return;
            case SdtType.Equation:
                aWriter.brds(StringTable.cgza(1247633252));
                return;
            case SdtType.DropDownList:
            case SdtType.ComboBox:
                // Both list types share WriteListItems. zww() is checked again to choose the
                // element name: DropDownList takes the first string, ComboBox the second. The cast
                // to stu throws InvalidCastException if the control object has another type.
                SdtWriter.WriteListItems(aSdtPr.zww() == SdtType.DropDownList ? StringTable.cgza(1247633210) : StringTable.cgza(1247633227), ((stu)aSdtPr).ebmy(), aWriter);
                return;
            case SdtType.Date:
                SdtWriter.WriteDate((DateContentControlProperties)aSdtPr, aWriter);
                return;
            case SdtType.BuildingBlockGallery:
                SdtWriter.WriteBuildingBlock(StringTable.cgza(1247633197), (azv)aSdtPr, aWriter);
                return;
            case SdtType.DocPartObj:
                SdtWriter.WriteBuildingBlock(StringTable.cgza(1247633169), (azv)aSdtPr, aWriter);
                return;
            case SdtType.Group:
                aWriter.brds(StringTable.cgza(1247633158));
                return;
            case SdtType.Picture:
                aWriter.brds(StringTable.cgza(1247633136));
                return;
            case SdtType.RichText:
            case SdtType.PlainText:
            {
                qde textSdtPr = (qde)aSdtPr;
                // RichText maps to aRichText true and PlainText to false. dogv() supplies the
                // multiline flag.
                SdtWriter.WriteText(aWriter, textSdtPr.zww() == SdtType.RichText, textSdtPr.dogv());
                return;
            }
            case SdtType.Checkbox:
                SdtWriter.WriteCheckBox((CheckBoxSdt)aSdtPr, aWriter);
                return;
            case SdtType.RepeatingSection:
                // The zww() test repeats the case label, so in practice only aWriteCachedState
                // decides whether anything is written.
                if (aNode.fhbp().zww() == SdtType.RepeatingSection && aWriteCachedState)
                {
                    SdtWriter.WriteRepeatingSection((RepeatingSectionTag)aNode.fhbp(), aWriter);
                }
                return;
            case SdtType.RepeatingSectionItem:
                // Like EntityPicker below, this flag is left out entirely when cached state is
                // off.
                if (aWriteCachedState)
                {
                    aWriter.brds(StringTable.cgza(1247633120));
                }
                return;
            case SdtType.EntityPicker:
                if (aWriteCachedState)
                {
                    aWriter.brds(StringTable.cgza(1247633089));
                }
                return;
            case SdtType.None:
                return;
            default:
                throw new InvalidOperationException(StringTable.cgza(1247212125));
        }
    }

    private static void WriteCheckBox(CheckBoxSdt aSdtPr, DocumentWriter aWriter)
    {
        aWriter.brdo(StringTable.cgza(1247633066));
        // The checked state is written as 1 or 0, not as a boolean.
        aWriter.eycm(StringTable.cgza(1247633055), new object[]
        {
            StringTable.cgza(1247587748),
            (aSdtPr.IsChecked() ? 1 : 0)
        });
        // The checked and unchecked symbols use the same layout: cpue() formatted through a shared
        // format string, then cpud() as a second value.
        aWriter.eycm(StringTable.cgza(1247633037), new object[]
        {
            StringTable.cgza(1247587748),
            string.Format(StringTable.cgza(1247633014), aSdtPr.GetCheckedSymbol().cpue()),
            StringTable.cgza(1247632993),
            aSdtPr.GetCheckedSymbol().cpud()
        });
        aWriter.eycm(StringTable.cgza(1247632978), new object[]
        {
            StringTable.cgza(1247587748),
            string.Format(StringTable.cgza(1247633014), aSdtPr.GetUncheckedSymbol().cpue()),
            StringTable.cgza(1247632993),
            aSdtPr.GetUncheckedSymbol().cpud()
        });
        aWriter.brdo();
    }

    private static void WriteText(DocumentWriter aWriter, bool aRichText, bool aMultiline)
    {
        // The element name depends only on aRichText. The multiline flag is left to
        // WriteFlagIfSet, which takes the bool directly.
        aWriter.brdo(aRichText ? StringTable.cgza(1247632948) : StringTable.cgza(1247632953));
        aWriter.WriteFlagIfSet(StringTable.cgza(1247632923), aMultiline);
        aWriter.brdo();
    }

    private static void WriteListItems(string aName, SdtListItemCollection aListItems, DocumentWriter aWriter)
    {
        aWriter.brdo(aName);
        // SelectedValue wins when present. Otherwise fgzl() is used, but only if dwlf accepts it,
        // so a tag may carry no selection at all.
        if (aListItems.SelectedValue != null)
        {
            aWriter.eycp(StringTable.cgza(1247632905), aListItems.SelectedValue.Value);
        }
        else if (StringHelper.dwlf(aListItems.fgzl()))
        {
            aWriter.eycp(StringTable.cgza(1247632905), aListItems.fgzl());
        }
        // Items are written in index order, each inside its own brdo pair. An empty collection
        // yields only the outer pair and any selection value.
        for (int i = 0; i < aListItems.Count; i++)
        {
            aWriter.brdo(StringTable.cgza(1247632895));
            SdtListItem sdtListItem = aListItems[i];
            aWriter.brdp(StringTable.cgza(1247632878), sdtListItem.Value);
            aWriter.eycp(StringTable.cgza(1247632856), sdtListItem.DisplayText);
            aWriter.brdo();
        }
        aWriter.brdo();
    }

    private static void WriteDate(DateContentControlProperties aSdtPr, DocumentWriter aWriter)
    {
        aWriter.brdo(StringTable.cgza(1247642628));
        // DateTime.MinValue counts as "no date" and suppresses this value. The display format,
        // storage format and calendar are always written.
        if (aSdtPr.GetFullDate() != DateTime.MinValue)
        {
            aWriter.eycp(StringTable.cgza(1247632844), FormatHelper.FormatDateLong(aSdtPr.GetFullDate()));
        }
        aWriter.eycm(StringTable.cgza(1247632819), aSdtPr.GetDateDisplayFormat());
        // A locale of -1 counts as unset and is skipped. Any other value goes through
        // CodeFallback.exwh.
        if (aSdtPr.GetDateDisplayLocale() != -1)
        {
            aWriter.eycm(StringTable.cgza(1247632800), CodeFallback.exwh(aSdtPr.GetDateDisplayLocale()));
        }
        aWriter.eycm(StringTable.cgza(1247632796), EnumTextMaps.FormatSdtDateStorageFormat(aSdtPr.GetStorageFormat()));
        aWriter.eycm(StringTable.cgza(1247632762), EnumTextMaps.FormatSdtCalendarType(aSdtPr.GetCalendarType()));
        aWriter.brdo();
    }

    private static void WriteBuildingBlock(string aName, azv aSdtPr, DocumentWriter aWriter)
    {
        aWriter.brdo(aName);
        // Both agyv() and agyw() are always written. agyx() only adds an optional flag.
        aWriter.eycm(StringTable.cgza(1247632745), aSdtPr.agyv());
        aWriter.eycm(StringTable.cgza(1247632721), aSdtPr.agyw());
        if (aSdtPr.agyx())
        {
            aWriter.brds(StringTable.cgza(1247632698));
        }
        aWriter.brdo();
    }

    private static void WriteSdtEndProperties(StructuredDocumentTag aNode, WriteContext aWriter)
    {
        // When fhbo().bedi() is zero, not even the enclosing brdo pair is emitted.
        if (aNode.fhbo().bedi() != 0)
        {
            DocumentWriter attrSafe = aWriter.fazw();
            attrSafe.brdo(StringTable.cgza(1247632684));
            bnq.akjo().esmr(aNode.fhbo(), null, false, aWriter);
            attrSafe.brdo();
        }
    }

    private static LockMode GetLockMode(bool aLockContentControl, bool aLockContents)
    {
        LockMode result;
        if (aLockContentControl && aLockContents)
        {
            result = LockMode.SdtContentLocked;
        }
        else if (aLockContentControl)
        {
            result = LockMode.SdtLocked;
        }
        else if (aLockContents)
        {
            result = LockMode.ContentLocked;
        }
        else
        {
            result = LockMode.Unlocked;
        }
        return result;
    }

    private static int WriteRevisionStart(IBoundedLayout aNode, WriteContext aWriter)
    {
        DocumentWriter attrSafe = aWriter.fazw();
        // Head() is preferred over Tail(). When either exists, a fresh index from blui() is
        // written with the run suffix and returned. The cast to ExportContext2 throws if the
        // writer has another type.
        CloneableEntry entry = (aNode.Head() != null) ? aNode.Head() : aNode.Tail();
        if (entry != null)
        {
            int num = ((ExportContext2)aWriter).blui();
            attrSafe.WriteRunSuffix(entry, num);
            return num;
        }
        // This fallback applies only when there is no run entry. GetBounds() is preferred over
        // GetClip(), and a revision whose frameset is Inherited is ignored.
        TrackedRevision revision = (((IViewport)aNode).GetBounds() != null) ? ((IViewport)aNode).GetBounds() : ((IViewport)aNode).GetClip();
        if (revision != null && revision.GetFrameset() != BindingState.Inherited)
        {
            int num2 = ((ExportContext2)aWriter).blui();
            attrSafe.WriteTablePrefix(revision, num2);
            return num2;
        }
        // -1 signals that no start marker was written, so WriteRevisionEnd writes nothing either.
        return -1;
    }

    private static void WriteRevisionEnd(IBoundedLayout aNode, DocumentWriter aWriter, int aOriginalChangedIndex)
    {
        // This repeats the selection done in WriteRevisionStart. If the node is unchanged between
        // the two calls, the same branch runs and the end marker pairs with the start marker's
        // index.
        CloneableEntry entry = (aNode.Head() != null) ? aNode.Head() : aNode.Tail();
        if (entry != null)
        {
            aWriter.WriteRunMarker(entry, aOriginalChangedIndex);
            return;
        }
        TrackedRevision revision = (((IViewport)aNode).GetBounds() != null) ? ((IViewport)aNode).GetBounds() : ((IViewport)aNode).GetClip();
        if (revision != null && revision.GetFrameset() != BindingState.Inherited)
        {
            aWriter.WriteTableMarker(revision, aOriginalChangedIndex);
        }
    }
}
