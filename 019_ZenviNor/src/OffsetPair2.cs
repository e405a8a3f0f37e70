/// <summary>
/// Holds two percentage offsets parsed from text and applies them to a document body's horizontal
/// and vertical layouts. IndexOf fills both values and sets IsEnabled, Accept scales them by the
/// body bounds, and ToString writes them back after a resource prefix.
/// </summary>
internal sealed class OffsetPair2 : NumericFormatBase {
    /// <summary>
    /// -32769 lies just outside the range that Accept checks, so it marks a value as unset;
    /// ToString checks only the lower bound.
    /// </summary>
    private float first = -32769f;

    private float second = -32769f;

    public OffsetPair2() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return ResourceStrings2.GetString(-922800683);
    }

    public float GetFirst() {
        return first;
    }

    public void SetFirst(float value) {
        first = value;
    }

    public float GetSecond() {
        return second;
    }

    public void SetSecond(float value) {
        second = value;
    }

    public override int IndexOf(string text) {
        // Text of two or fewer characters changes nothing. Otherwise both tokens after the first
        // two characters must be present and must parse, and the method always returns 0.
        if (text.Length > 2) {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            first = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            second = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            IsEnabled = true;
        }
        return 0;
    }

    public override void Accept(IDocumentState state) {
        float defaultFirst, defaultSecond, secondOffset, firstOffset;
        FloatRect bounds = state.GetBody().GetBounds();
        state.GetBody().GetHorizontalLayout().SetExplicit(true);
        if (!IsEnabled) {
            // With no parsed values, the defaults are 0.75 percent of the width and 1.5 percent of
            // the height; a width of 400 gives 3, and a height of 200 gives 3.
            defaultFirst = (float)(0.75f * bounds.GetWidth() / 100f);
            defaultSecond = (float)(1.5f * bounds.GetHeight() / 100f);
            state.GetBody().GetVerticalLayout().SetOffset(defaultSecond, state.GetBody().GetUnit());
            state.GetBody().GetHorizontalLayout().SetOffset(defaultFirst);
        }
        if (second >= -32768f && second <= 32767f) {
            // The values are percentages of the bounds, so second = 10 on a height of 300 gives an
            // offset of 30.
            secondOffset = (float)(second * bounds.GetHeight() / 100f);
            state.GetBody().GetVerticalLayout().SetOffset(secondOffset, state.GetBody().GetUnit());
        }
        if (first >= -32768f && first <= 32767f) {
            firstOffset = (float)(first * bounds.GetWidth() / 100f);
            state.GetBody().GetHorizontalLayout().SetOffset(firstOffset);
        }
    }

    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-922800683));
        if (IsEnabled) {
            if (first >= -32768f) {
                builder.Append(FormatSingle(first, null));
                builder.Append(',');
            }
            if (second >= -32768f) {
                builder.Append(FormatSingle(second, null));
            }
            // Drops the trailing comma left when only the first value is set.
            if (builder[builder.Length - 1] == ',') {
                builder.Remove(builder.Length - 1, 1);
            }
        }
        builder.Append(';');
        return builder.ToString();
    }
}
