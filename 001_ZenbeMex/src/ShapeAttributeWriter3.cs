/*
 * Buffers shape text attributes given as tag-value pairs and writes them out as one element.
 * SetAttribute turns the value of each known tag into a string held in its own field, and
 * WriteShapeElement then emits the element: two values through WriteObjectIfDifferent, the font
 * family and thirteen more values packed by a ParameterList into a single attribute, and four more
 * as separate attributes. All SetAttribute calls must come before WriteShapeElement, which reads
 * the fields and does not reset them.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeAttributeWriter3
{
    private readonly ElementWriter4 Store;
    private readonly PropertyWriter4 XmlStore;
    /// <summary>
    /// Counts SetAttribute calls, not distinct tags: unknown tags, repeated tags and false flags
    /// each add one, and any nonzero count makes WriteShapeElement write the element even when
    /// every field is still null.
    /// </summary>
    private int count;
    private object mOn;
    private string mStretch;
    private string mShrinkFit;
    private string mBestFit;
    private string mDxMeasure;
    private string mText;
    private string mFontFamily;
    private string mFontSize;
    private string mBold;
    private string mItalic;
    private string mSmallCaps;
    private string mAlignment;
    private string mSpacing;
    private string mReverseRows;
    private string mVertical;
    private string mKern;
    private string mTight;
    private string mNormalize;
    private string mShadow;
    private string mDecoration;

    internal ShapeAttributeWriter3(ElementWriter4 writer)
    {
        Store = writer;
        XmlStore = new PropertyWriter4(writer);
    }

    internal void SetAttribute(int tag, object value)
    {
        count++;
        switch (tag)
        {
            // Tri-state tags go through FormatNullableBool, while the flag tags below store a
            // fixed string only when the value is true and leave the field unchanged otherwise;
            // each cast throws if the value has a different type.
            case 241:
                mOn = ValueFormatter.FormatNullableBool(value);
                return;
            case 245:
                mStretch = ValueFormatter.FormatNullableBool(value);
                return;
            case 246:
                mShrinkFit = ValueFormatter.FormatNullableBool(value);
                return;
            case 247:
                mBestFit = ValueFormatter.FormatNullableBool(value);
                return;
            case 249:
                mDxMeasure = ValueFormatter.FormatNullableBool(value);
                return;
            case 192:
                // A null value throws here, because Replace is called on the cast string.
                mText = ((string)value).Replace(StringTable.GetString(1247103840), StringTable.GetString(1247032465));
                return;
            case 197:
                mFontFamily = (string)value;
                return;
            case 195:
                // The integer is formatted and a fixed suffix is appended, so once this tag is
                // seen the stored size is never null.
                mFontSize = ValueFormatter.FormatIntDefault((int)value) + StringTable.GetString(1247037521);
                return;
            case 251:
                if (!(bool) value)
                    return;
                mItalic = StringTable.GetString(1247208813);
                return;
            case 250:
                if (!(bool) value)
                    return;
                mBold = StringTable.GetString(1247208816);
                return;
            case 254:
                if (!(bool) value)
                    return;
                mSmallCaps = StringTable.GetString(1247610566);
                return;
            case 252:
                if (!(bool) value)
                    return;
                mDecoration = StringTable.GetString(1247571708);
                return;
            // Tags 252 and 255 share mDecoration, so when both arrive as true the later call's
            // string wins.
            case 255:
                if (!(bool) value)
                    return;
                mDecoration = StringTable.GetString(1247610597);
                return;
            case 253:
                if (!(bool) value)
                    return;
                mShadow = StringTable.GetString(1247159308);
                return;
            case 194:
                mAlignment = EnumTextCodec.FormatTextPathAlignment((TextPathAlignment)value);
                return;
            case 244:
                if (!(bool) value)
                    return;
                mTight = StringTable.GetString(1247386496);
                return;
            case 196:
                mSpacing = ValueFormatter.FormatIntDefault((int)value);
                return;
            case 243:
                mKern = ValueFormatter.FormatNullableBool(value);
                return;
            case 240:
                mReverseRows = ValueFormatter.FormatNullableBool(value);
                return;
            case 248:
                mNormalize = ValueFormatter.FormatNullableBool(value);
                return;
            case 242:
                mVertical = ValueFormatter.FormatNullableBool(value);
                return;
        }
    }

    internal void WriteShapeElement()
    {
        if (count <= 0)
            return;

        Store.StartElement(StringTable.GetString(1247386487));
        // mOn and mStretch are compared against the same default string, unlike the four values
        // after the packed list, which go through WriteObject.
        XmlStore.WriteObjectIfDifferent(StringTable.GetString(1246911145), mOn, StringTable.GetString(1247024145));

        // The quoted family comes first in the list, and only when it has characters, followed by
        // the pairs in the fixed order below; the serialized list becomes one attribute, written
        // between the two compared values.
        ParameterList w = new ParameterList();
        if (StringHelper.HasChars(mFontFamily))
        {
            w.AddQuotedValue(mFontFamily);
        }

        w.AddPair(StringTable.GetString(1247103544), mFontSize);
        w.AddPair(StringTable.GetString(1247207591), mBold);
        w.AddPair(StringTable.GetString(1247207573), mItalic);
        w.AddPair(StringTable.GetString(1247613012), mSmallCaps);
        w.AddPair(StringTable.GetString(1247386470), mAlignment);
        w.AddPair(StringTable.GetString(1247386443), mVertical);
        w.AddPair(StringTable.GetString(1247386428), mNormalize);
        w.AddPair(StringTable.GetString(1247386392), mKern);
        w.AddPair(StringTable.GetString(1247386382), mReverseRows);
        w.AddPair(StringTable.GetString(1247386353), mSpacing);
        w.AddPair(StringTable.GetString(1247386340), mTight);
        w.AddPair(StringTable.GetString(1247386306), mShadow);
        w.AddPair(StringTable.GetString(1247612072), mDecoration);
        Store.WriteAttribute(StringTable.GetString(1247103895), w.Serialize());

        XmlStore.WriteObjectIfDifferent(StringTable.GetString(1247386292), mStretch, StringTable.GetString(1247024145));
        XmlStore.WriteObject(StringTable.GetString(1247386277), mShrinkFit);
        XmlStore.WriteObject(StringTable.GetString(1247386258), mBestFit);
        XmlStore.WriteObject(StringTable.GetString(1247386252), mDxMeasure);
        XmlStore.WriteObject(StringTable.GetString(1247194372), mText);
        // Every attribute write sits between StartElement and this call, so none of them may move
        // below it.
        Store.EndElement();
    }
}
