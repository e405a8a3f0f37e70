/*
 * Turns the name/value pairs of shape properties into settings on a drawing shape. ReadValue
 * stores the lowercased property name and the raw value text as the parser reports them.
 * ProcessPropertyValue then matches the name against string-table entries. It is reached through
 * Execute, or through Dispatch when a nested ShapeProperty word arrives. It converts the text to
 * an integer, boolean, color, string or array and stores it in the shape's drawing defaults, on
 * the shape itself, or in fields of this handler. Flip, bounds, crop, flag and last-argument
 * fields are only collected here, so ApplyFlip and the getters must be called after all properties
 * are read. Nested groups go to a PictureHandler or an ImageShapeHandler, chosen by the property
 * name last read.
 */
using System;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Each instance serves one shape, and its name and value fields carry state from ReadValue to
/// ProcessPropertyValue. A value is therefore applied under whichever name was read most recently.
/// </summary>
sealed class ShapeControlWord : ControlWordHandler
{
    /// <summary>
    /// The shape that receives every value. GetProperties fetches this shape's drawing defaults, so
    /// all SetValue calls below write into this one shape's store.
    /// </summary>
    readonly ShapeBase mShape;
    /// <summary>
    /// Set only in ReadValue, already lowercased. It is not cleared after use, so a later value
    /// with no new name is matched against the same name again.
    /// </summary>
    string mPropertyName;
    /// <summary>
    /// Raw value text as read. ParsePropertyValue overwrites it in place with the regex capture, so
    /// binary-reading getters see the extracted text rather than the original.
    /// </summary>
    string mPropertyValue;
    /// <summary>
    /// Either of two property names sets this flag. It has no effect until ApplyFlip combines it
    /// with mFlipY into one orientation value.
    /// </summary>
    bool mFlipX;
    bool mFlipY;
    /// <summary>
    /// mLeft, mRight, mTop and mBottom hold raw integers and start at zero. The getters turn them
    /// into a size; for example, left 100 and right 350 give width 250.
    /// </summary>
    int mLeft;
    int mRight;
    int mTop;
    int mBottom;
    /// <summary>
    /// The crop values are stored the same way as the bounds and read back through GetCropLeft,
    /// GetCropTop, GetCropWidth and GetCropHeight.
    /// </summary>
    int mCropLeft;
    int mCropRight;
    int mCropTop;
    int mCropBottom;
    /// <summary>
    /// Holds only the parsed integer. HasFlag reduces it to nonzero or zero, so any nonzero value,
    /// such as 1 or 7, reads as true.
    /// </summary>
    int mFlagValue;
    /// <summary>
    /// Keeps the raw value text unparsed, for GetLastArgument to return.
    /// </summary>
    string mLastArgument;

    /// <summary>
    /// Removes parentheses from both ends of each element before it is split on commas, so
    /// "(10,20)" becomes "10,20".
    /// </summary>
    static readonly char[] subParaTrim = new char[] { '(', ')' };
    /// <summary>
    /// Built once and shared by all instances. ParsePropertyValue keeps only its first capture
    /// group from the value text.
    /// </summary>
    static readonly Regex mValueRegex = new Regex(StringTable2.Lookup(-2076635479));

    /// <summary>
    /// The shape is stored as given; every later property write goes through it.
    /// </summary>
    internal ShapeControlWord(ParserContext parser, ShapeBase shape) : base(parser)
    {
        this.mShape = shape;
    }

    /// <summary>
    /// Sets both the start and the end offset of the group on top of the parser's group stack to
    /// -1. The buffer argument is not read.
    /// </summary>
    internal override void ResetOffsets(ByteBuffer3 buffer)
    {
        mParser.GetGroupStack().Peek().SetStartOffset(-1);
        mParser.GetGroupStack().Peek().SetEndOffset(-1);
    }

    internal override void Execute()
    {
        // Only a ShapeProperty word triggers processing; for any other current word kind, nothing
        // is written.
        if (GetCurrentControlWord().GetKind() != NodeKind4.ShapeProperty)
            return;

        ProcessPropertyValue();
    }

    /// <summary>
    /// A long chain of string comparisons against table entries, where the first match wins. The
    /// value is converted inside the matching branch, so mPropertyValue must already hold the value
    /// for this name. A name with no matching branch is reported with WarnUnsupported and changes
    /// nothing.
    /// </summary>
    void ProcessPropertyValue()
    {
        // Compares against a local copy of the name field; nothing in this method assigns that
        // field.
        string name = mPropertyName;
        if (name == StringTable2.Lookup(-2076635427))
        {
            // The shape type is taken only when none is set yet and the shape is not a group.
            // Later values for this name are ignored, and the integer is cast to ShapeType without
            // a range check.
            if (!mShape.HasShapeTypeSet() && !mShape.IsGroup)
                mShape.SetShapeType((ShapeType)GetIntegerPropertyValue());
        }
        else if (name == StringTable2.Lookup(-2076635443))
            GetProperties().SetValue(924, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076635401))
            GetProperties().SetValue(926, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076638952))
            GetProperties().SetValue(923, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076638973))
            GetProperties().SetValue(925, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076638933))
            GetProperties().SetValue(912, (RelativeHorizontalPosition)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638939))
            GetProperties().SetValue(914, (RelativeVerticalPosition)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638889))
            GetProperties().SetValue(911, (HorizontalAlignment)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638900))
            GetProperties().SetValue(913, (VerticalAlignment)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638855))
            GetProperties().SetValue(950, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638867))
            GetProperties().SetValue(1984, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638818))
            GetProperties().SetValue(1985, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638840))
            GetProperties().SetValue(1986, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638786))
            GetProperties().SetValue(1987, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638803))
            GetProperties().SetValue(1988, (RelativeHorizontalSize)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638754))
            GetProperties().SetValue(1989, (RelativeVerticalSize)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638769))
        {
            // Stored only when the parser option is enabled and the value is nonzero. A zero
            // value, or a disabled option, leaves any earlier stored value in place.
            bool value = GetBooleanPropertyValue();
            // IsOptionEnabled is checked together with the value, so a true value with the option
            // off is discarded.
            if (mParser.IsOptionEnabled() && value)
                GetProperties().SetValue(945, value);
        }
        else if (name == StringTable2.Lookup(-2076638721))
            GetProperties().SetValue(4, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638744) || name == StringTable2.Lookup(-2076639205))
            this.mFlipX = GetBooleanPropertyValue();
        else if (name == StringTable2.Lookup(-2076639221) || name == StringTable2.Lookup(-2076639226))
            this.mFlipY = GetBooleanPropertyValue();
        else if (name == StringTable2.Lookup(-2076639178))
            GetProperties().SetValue(896, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076639199))
            GetProperties().SetIfNotNull(897, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076639147))
            GetProperties().SetValue(900, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076639112))
            GetProperties().SetValue(902, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076639134))
            GetProperties().SetValue(901, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076639082))
            GetProperties().SetValue(903, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076639041))
            GetProperties().SetValue(954, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076639071))
            GetProperties().SetValue(956, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076639023))
            GetProperties().SetValue(958, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076639037))
            GetProperties().SetValue(507, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638985))
            GetProperties().SetValue(830, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638445))
            GetProperties().SetValue(953, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638463))
            GetProperties().SetValue(444, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638410))
            GetProperties().SetValue(509, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638373))
            GetProperties().SetValue(447, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638386))
            GetProperties().SetValue(511, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638352))
            GetProperties().SetValue(826, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638367))
            GetProperties().SetValue(955, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638327))
            GetProperties().SetValue(957, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638331))
            GetProperties().SetValue(827, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638303))
            GetProperties().SetValue(959, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638244))
            GetProperties().SetValue(138, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638258))
            GetProperties().SetValue(952, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638222))
            GetProperties().SetValue(910, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076638237))
            GetProperties().SetValue(919, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076638699))
            GetProperties().SetValue(920, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638716))
            GetProperties().SetValue(922, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076638675))
            GetProperties().SetValue(119, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638639))
            GetProperties().SetValue(121, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638651))
            GetProperties().SetValue(120, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638610))
            GetProperties().SetValue(122, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638571))
            GetProperties().SetValue(123, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638535))
            GetProperties().SetValue(124, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638548))
            GetProperties().SetValue(125, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638500))
            GetProperties().SetValue(126, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638469))
            GetProperties().SetValue(127, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638496))
            GetProperties().SetValue(828, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637941))
            GetProperties().SetValue(129, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637894))
            GetProperties().SetValue(131, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637912))
            GetProperties().SetValue(130, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637864))
            GetProperties().SetValue(132, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637875))
            GetProperties().SetValue(133, (TextBoxWrapMode)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637826))
            GetProperties().SetValue(135, (TextBoxAnchor)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637843))
            GetProperties().SetValue(136, (LayoutFlow)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637806))
            GetProperties().SetValue(137, (EnumCode)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637821))
            GetProperties().SetValue(188, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637771))
            GetProperties().SetValue(134, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637787))
            GetProperties().SetValue(128, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637743))
            GetProperties().SetValue(189, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637753))
            GetProperties().SetValue(187, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637707))
            GetProperties().SetValue(190, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638177))
            GetProperties().SetValue(191, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638207))
            GetProperties().SetValue(192, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076638154))
            GetProperties().SetValue(195, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638170))
            GetProperties().SetValue(196, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076638133))
            GetProperties().SetValue(197, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076638085))
            GetProperties().SetValue(241, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638090))
            GetProperties().SetValue(242, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638055))
            GetProperties().SetValue(243, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638072))
            GetProperties().SetValue(244, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638018))
            GetProperties().SetValue(245, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076638046))
            GetProperties().SetValue(246, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637996))
            GetProperties().SetValue(247, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637960))
            GetProperties().SetValue(248, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637982))
            GetProperties().SetValue(249, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637420))
            GetProperties().SetValue(250, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637381))
            GetProperties().SetValue(251, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637400))
            GetProperties().SetValue(252, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637358))
            GetProperties().SetValue(253, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637369))
            GetProperties().SetValue(254, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637335))
            GetProperties().SetValue(255, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637289))
            GetProperties().SetValue(240, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637249))
            GetProperties().SetValue(193, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076637272))
        {
            // The new left is set first. If key 4127 exists, width is then recomputed as GetRight
            // minus the new GetLeft; for example, with right 500 a new left of 200 gives width
            // 300.
            mShape.SetLeft(GetIntegerPropertyValue());
            // Width is only recomputed when key 4127 is already present in the drawing defaults;
            // otherwise only left changes.
            if (GetProperties().HasKey(4127))
                mShape.SetWidth(mShape.GetRight() - mShape.GetLeft());
        }
        else if (name == StringTable2.Lookup(-2076637222))
        {
            // Does the same for the vertical edge: top is set, then height becomes GetBottom minus
            // GetTop when key 4128 exists.
            mShape.SetTop(GetIntegerPropertyValue());
            // Without key 4128 the height stays as it was and only top moves.
            if (GetProperties().HasKey(4128))
                mShape.SetHeight(mShape.GetBottom() - mShape.GetTop());
        }
        else if (name == StringTable2.Lookup(-2076637227))
            mShape.SetWidth(GetIntegerPropertyValue() - mShape.GetLeft());
        else if (name == StringTable2.Lookup(-2076637242))
            mShape.SetHeight(GetIntegerPropertyValue() - mShape.GetTop());
        else if (name == StringTable2.Lookup(-2076637194))
            GetProperties().SetValue(325, GetComplexAdjustHandles());
        else if (name == StringTable2.Lookup(-2076637211))
            GetProperties().SetValue(326, GetSegmentsPropertyValue());
        else if (name == StringTable2.Lookup(-2076637686))
            GetProperties().SetValue(344, (OpaqueBucket)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637696))
            GetProperties().SetValue(337, GetComplexAdjustHandles());
        else if (name == StringTable2.Lookup(-2076637655))
            GetProperties().SetValue(324, (PathKind)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637607))
            GetProperties().SetValue(341, GetLineGeometries());
        else if (name == StringTable2.Lookup(-2076637620))
            GetProperties().SetValue(342, GetStampGeometries());
        else if (name == StringTable2.Lookup(-2076637570))
            GetProperties().SetValue(343, GetProtectionKeys());
        else if (name == StringTable2.Lookup(-2076637586))
            GetProperties().SetValue(327, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637540))
            GetProperties().SetValue(328, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637567))
            GetProperties().SetValue(329, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637514))
            GetProperties().SetValue(330, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637477))
            GetProperties().SetValue(331, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637496))
            GetProperties().SetValue(332, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637443))
            GetProperties().SetValue(333, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076637470))
            GetProperties().SetValue(334, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624617))
            GetProperties().SetValue(335, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624636))
            GetProperties().SetValue(336, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624600))
            GetProperties().SetValue(381, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624551))
            GetProperties().SetValue(383, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624565))
            GetProperties().SetValue(382, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624525))
            GetProperties().SetValue(380, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624531))
            GetProperties().SetValue(378, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624483))
            GetProperties().SetValue(379, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624503))
            GetProperties().SetValue(339, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624507))
            GetProperties().SetValue(340, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624463))
            GetProperties().SetValue(904, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624480))
            GetProperties().SetValue(258, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624427))
            GetProperties().SetValue(259, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624391))
            GetProperties().SetValue(256, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624401))
            GetProperties().SetValue(257, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624878))
            GetProperties().SetValue(263, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624839))
            GetProperties().SetValue(264, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624861))
            GetProperties().SetValue(265, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624821))
            GetProperties().SetValue(266, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624776))
            GetProperties().SetValue(317, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624786))
            GetProperties().SetValue(318, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624751))
            GetProperties().SetValue(319, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624763))
            GetProperties().SetValue(268, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624721))
            GetProperties().SetValue(269, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624688))
            GetProperties().SetValue(270, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624647))
            GetProperties().SetValue(267, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624663))
            GetProperties().SetValue(384, (ChoiceSetFourteen)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624102))
            GetProperties().SetValue(385, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624118))
            GetProperties().SetValue(386, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624072))
            GetProperties().SetValue(387, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624084))
            GetProperties().SetValue(388, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624042))
            GetProperties().SetValue(391, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076624005))
            GetProperties().SetValue(395, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624021))
            GetProperties().SetValue(396, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623973))
            GetProperties().SetValue(397, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623990))
            GetProperties().SetValue(399, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623944))
            GetProperties().SetValue(398, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623960))
            GetProperties().SetValue(400, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623907))
            GetProperties().SetValue(407, GetGradientStops());
        else if (name == StringTable2.Lookup(-2076623929) || name == StringTable2.Lookup(-2076625223))
            return;
        else if (name == StringTable2.Lookup(-2076623895))
            GetProperties().SetValue(412, (FillStyle4)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624355))
            GetProperties().SetValue(408, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624381))
            GetProperties().SetValue(409, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624335))
            GetProperties().SetValue(410, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624294))
            GetProperties().SetValue(411, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624317))
            GetProperties().SetValue(443, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624259))
            GetProperties().SetValue(389, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624275))
            GetProperties().SetValue(405, (ChoiceSetTwo)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624228))
            GetProperties().SetValue(445, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624244))
            GetProperties().SetValue(446, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624206))
            GetProperties().SetValue(441, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624162))
            GetProperties().SetValue(442, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624192))
            GetProperties().SetValue(448, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076624144))
            GetProperties().SetValue(449, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624154))
            GetProperties().SetValue(450, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076623606))
            GetProperties().SetValue(452, (OpaqueTier)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623557))
            GetProperties().SetValue(458, (ChoiceSetTwo)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623570))
            GetProperties().SetValue(459, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623522))
            GetProperties().SetValue(461, (ShapeLineStyle)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623538))
            GetProperties().SetValue(462, (DashStyle)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623492))
            GetProperties().SetValue(471, (EndCap)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623514))
            GetProperties().SetValue(470, (JoinStyle)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623478))
            GetProperties().SetValue(460, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623427))
            GetProperties().SetValue(454, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076623450))
            GetProperties().SetValue(456, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623414))
            GetProperties().SetValue(457, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623363))
            GetProperties().SetValue(508, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076623383))
            GetProperties().SetValue(464, (ArrowType)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623856))
            GetProperties().SetValue(465, (ArrowType)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623815))
            GetProperties().SetValue(466, (ArrowWidth)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623833))
            GetProperties().SetValue(468, (ArrowWidth)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623793))
            GetProperties().SetValue(467, (ArrowLength)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623756))
            GetProperties().SetValue(469, (ArrowLength)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623725))
            GetProperties().SetValue(512, (ChoiceSetSeven)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623742))
            GetProperties().SetValue(513, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076623696))
            GetProperties().SetValue(514, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076623654))
            GetProperties().SetValue(516, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623666))
            GetProperties().SetValue(517, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623630))
            GetProperties().SetValue(518, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623642))
            GetProperties().SetValue(519, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623092))
            GetProperties().SetValue(520, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623062))
            GetProperties().SetValue(521, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623012))
            GetProperties().SetValue(522, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623034))
            GetProperties().SetValue(523, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623000))
            GetProperties().SetValue(524, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076622958))
            GetProperties().SetValue(525, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076622919))
            GetProperties().SetValue(526, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076622944))
            GetProperties().SetValue(527, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076622891))
            GetProperties().SetValue(528, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076622855))
            GetProperties().SetValue(529, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076622867))
            GetProperties().SetValue(574, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076623329))
            GetProperties().SetValue(515, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623347))
            GetProperties().SetValue(575, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076623305))
            GetProperties().SetValue(640, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623270))
            GetProperties().SetValue(641, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623282))
            GetProperties().SetValue(642, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623245))
            GetProperties().SetValue(643, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623260))
            GetProperties().SetValue(644, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623220))
            GetProperties().SetValue(645, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623189))
            GetProperties().SetValue(647, GetColorPropertyValue());
        else if (name == StringTable2.Lookup(-2076623149))
            GetProperties().SetValue(700, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076623159))
            GetProperties().SetValue(701, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076623106))
            GetProperties().SetValue(646, (OpaqueMode)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076623136))
            GetProperties().SetValue(702, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076626676))
            GetProperties().SetValue(703, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076626640))
            GetProperties().SetValue(705, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626600))
            GetProperties().SetValue(704, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626624))
            GetProperties().SetValue(706, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626583))
            GetProperties().SetValue(707, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626542))
            GetProperties().SetValue(708, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626501))
            GetProperties().SetValue(709, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626516))
            GetProperties().SetValue(764, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076626481))
            GetProperties().SetValue(710, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626442))
            GetProperties().SetValue(711, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626915))
            GetProperties().SetValue(712, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626940))
            GetProperties().SetValue(713, (ChoiceSetNineteen)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626904))
            GetProperties().SetValue(715, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626852))
            GetProperties().SetValue(716, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626880))
            GetProperties().SetValue(717, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626828))
            GetProperties().SetValue(718, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626789))
            GetProperties().SetValue(719, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626806))
            GetProperties().SetValue(720, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626753))
            GetProperties().SetValue(721, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626781))
            GetProperties().SetValue(722, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626743))
            GetProperties().SetValue(723, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626693))
            GetProperties().SetValue(724, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626699))
            GetProperties().SetValue(725, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626713))
            GetProperties().SetValue(726, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626167))
            GetProperties().SetValue(727, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626118))
            GetProperties().SetValue(728, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626133))
            GetProperties().SetValue(729, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626140))
            GetProperties().SetValue(730, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626099))
            GetProperties().SetValue(765, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076626062))
            GetProperties().SetValue(766, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076626073))
            GetProperties().SetValue(767, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076626037))
            GetProperties().SetValue(648, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626044))
            GetProperties().SetValue(714, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626007))
            GetProperties().SetValue(763, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625963))
            GetProperties().SetValue(577, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625924))
            GetProperties().SetValue(578, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626405))
            GetProperties().SetValue(586, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626430))
            GetProperties().SetValue(587, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626391))
            GetProperties().SetValue(583, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626357))
            GetProperties().SetValue(584, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626315))
            GetProperties().SetValue(579, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626286))
            GetProperties().SetValue(581, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626241))
            GetProperties().SetValue(580, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626268))
            GetProperties().SetValue(582, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626239))
            GetProperties().SetValue(576, (CharStyle)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076626197))
            GetProperties().SetValue(585, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625645))
            GetProperties().SetValue(639, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625664))
            GetProperties().SetValue(832, (OpaqueLevel)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625604))
            GetProperties().SetValue(833, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625632))
            GetProperties().SetValue(834, (AnchorKind)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625572))
            GetProperties().SetValue(835, (ImageWrap)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625592))
            GetProperties().SetValue(836, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625558))
            GetProperties().SetValue(837, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625526))
            GetProperties().SetValue(889, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625477))
            GetProperties().SetValue(890, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625501))
            GetProperties().SetValue(891, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625462))
            GetProperties().SetValue(894, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625421))
            GetProperties().SetValue(895, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625891))
            GetProperties().SetValue(892, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625920))
            GetProperties().SetValue(893, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625877))
            GetProperties().SetValue(771, (ImageKind)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625883))
            GetProperties().SetValue(1280, (CykKind)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625838))
            GetProperties().SetValue(1281, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625854))
            GetProperties().SetValue(1284, GetSetupVertices());
        else if (name == StringTable2.Lookup(-2076625801))
            GetProperties().SetValue(1285, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625817))
            GetProperties().SetValue(1286, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625769))
            GetProperties().SetValue(1287, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625730))
            GetProperties().SetValue(1288, GetComplexIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625755))
            GetProperties().SetValue(1342, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625707))
            GetProperties().SetValue(1340, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625723))
            GetProperties().SetValue(777, (ChoiceSetFifteen)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625675))
            GetProperties().SetValue(778, (ChoiceSetThree)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625125))
            GetProperties().SetValue(1341, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625132))
            GetProperties().SetValue(772, (ChoiceSetThirteen)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625145))
            GetProperties().SetValue(774, (ChoiceSetThirteen)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625104))
            GetProperties().SetValue(773, (ChoiceSetThirteen)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625115))
            GetProperties().SetValue(948, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625068))
            mShape.SetRotation(UnitConverter.FixedToDouble(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076625084))
            GetProperties().SetValue(917, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625045))
            GetProperties().SetValue(916, (HorizontalRuleAlignment)GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076625051))
            GetProperties().SetValue(947, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625004))
            GetProperties().SetValue(946, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624966))
            GetProperties().SetValue(915, GetIntegerPropertyValue());
        else if (name == StringTable2.Lookup(-2076624970))
            GetProperties().SetValue(909, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076624986))
            GetProperties().SetValue(944, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076624950))
            mLeft = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076624902))
            mRight = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076624919))
            mTop = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625382))
            mBottom = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625400))
            mCropLeft = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625350))
            mCropRight = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625365))
            mCropTop = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625370))
            mCropBottom = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625322))
            mFlagValue = GetIntegerPropertyValue();
        else if (name == StringTable2.Lookup(-2076625337))
            mLastArgument = this.mPropertyValue;
        else if (name == StringTable2.Lookup(-2076625295))
            GetProperties().SetValue(1343, true);
        else if (name == StringTable2.Lookup(-2076625307))
        {
            // The value text is wrapped in a BinaryReader2, and whatever ReadData returns is
            // stored as one value under 1792.
            BinaryReader2 reader = new BinaryReader2(this.mPropertyValue);
            // The reader is created here and read once with ReadData; nothing else in this branch
            // uses it.
            GetProperties().SetValue(1792, reader.ReadData());
        }
        else if (name == StringTable2.Lookup(-2076625258))
            GetProperties().SetValue(1855, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625240))
            GetProperties().SetValue(1927, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076625200))
            GetProperties().SetValue(1981, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076625165))
            GetProperties().SetValue(1921, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076625184))
            GetProperties().SetValue(1983, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076628727))
            GetProperties().SetValue(1922, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076628686))
            GetProperties().SetValue(1980, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076628642))
            GetProperties().SetValue(1926, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076628667))
            GetProperties().SetValue(1928, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076628627))
            GetProperties().SetValue(1923, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076628598))
            GetProperties().SetValue(1924, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076628554))
            GetProperties().SetValue(1925, this.mPropertyValue);
        else if (name == StringTable2.Lookup(-2076628522))
            GetProperties().SetValue(1982, GetBooleanPropertyValue());
        else if (name == StringTable2.Lookup(-2076628493))
            GetProperties().SetValue(899, GetComplexAdjustHandles());
        else if (name == StringTable2.Lookup(-2076628968))
            mShape.SetShapeProperty(414, ColorPalette.UnpackColor(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628979))
            mShape.SetShapeProperty(418, ColorPalette.UnpackColor(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628938))
            mShape.SetShapeProperty(473, ColorPalette.UnpackColor(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628901))
            mShape.SetShapeProperty(477, ColorPalette.UnpackColor(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628916))
            mShape.SetShapeProperty(416, ColorPalette.DecodeMarker(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628874))
            mShape.SetShapeProperty(420, ColorPalette.DecodeMarker(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628836))
            mShape.SetShapeProperty(475, ColorPalette.DecodeMarker(GetIntegerPropertyValue()));
        else if (name == StringTable2.Lookup(-2076628858))
            mShape.SetShapeProperty(479, ColorPalette.DecodeMarker(GetIntegerPropertyValue()));
        else
            mParser.WarnUnsupported(mPropertyName);
    }

    /// <summary>
    /// Stores the text of the current control word into the field that matches its kind; kinds not
    /// listed are ignored.
    /// </summary>
    internal override void ReadValue(ByteBuffer3 buffer)
    {
        switch (GetCurrentControlWord().GetKind())
        {
            case NodeKind4.PropertyName:
                // The name is lowercased with String.ToLower, which uses the current culture,
                // before every comparison in ProcessPropertyValue.
                mPropertyName = buffer.GetText().ToLower();
                break;
            // Both value kinds share one field, and the text is stored untrimmed. Trimming happens
            // later, only in the array parsers.
            case NodeKind4.PropertyValue:
            case NodeKind4.PropertyValueText:
                // A new value replaces the previous one. A value arriving before any name is
                // matched under the last name, or under null if none was read.
                mPropertyValue = buffer.GetText();
                break;
            // Binary data is not stored. Only a warning is raised, with its text looked up from
            // the string table.
            case NodeKind4.BinaryData:
                mParser.WarnUnsupported(StringTable2.Lookup(-2076630058));
                break;
        }
    }

    /// <summary>
    /// Picks the handler for the next control word. Returning this keeps the current handler, a new
    /// handler takes over a nested group, and null means this handler does not take the word.
    /// </summary>
    internal override ControlWordHandler Dispatch(ControlWord controlWord)
    {
        switch (controlWord.GetKind())
        {
            // These kinds need no new handler, because ReadValue on this instance deals with their
            // text.
            case NodeKind4.PropertyName:
            case NodeKind4.PropertyValue:
            case NodeKind4.Ignorable:
            case NodeKind4.PropertyValueText:
            case NodeKind4.BinaryData:
                return this;

            // A value group opens a PictureHandler only when the current name equals one specific
            // table entry. For any other name it falls through to null.
            case NodeKind4.PropertyValueGroup:
                if (mPropertyName == StringTable2.Lookup(-2076630068))
                    return new PictureHandler(this.mParser, mShape);
                break;
            // A picture is handed on only for a shape that is not a group; group shapes fall
            // through to null.
            case NodeKind4.Picture:
                if (this.mShape.IsGroup == false)
                    return GetDestination_Pict();
                break;
            // A nested ShapeProperty word closes the pending property: the value is applied and
            // the group is popped, then this handler stays active.
            case NodeKind4.ShapeProperty:
                ProcessControlWord();
                return this;
        }
        return null;
    }

    /// <summary>
    /// The pending name and value are applied before the group is popped. A name read but never
    /// closed this way or by Execute is never stored.
    /// </summary>
    void ProcessControlWord()
    {
        ProcessPropertyValue();
        // Removes the group pushed for this property, so the top of the group stack is the
        // enclosing group again.
        this.mParser.GetGroupStack().Pop();
    }

    /// <summary>
    /// Picks an image handler by the current name; names with no match return null and the picture
    /// is not handled. Each match casts the shape to Shape, which throws InvalidCastException when
    /// it is some other ShapeBase type.
    /// </summary>
    ImageShapeHandler GetDestination_Pict()
    {
        string name = mPropertyName;
        // For this name the shape type becomes Image, but only when no type was set earlier. A
        // type set earlier keeps precedence.
        if (name == StringTable2.Lookup(-2076630020))
        {
            if (!mShape.HasShapeTypeSet())
                mShape.SetShapeType(ShapeType.Image);
            return new ImageShapeHandler(this.mParser, (Shape)this.mShape);
        }
        // The other two names create handlers with the extra arguments 4110 and 4111, and leave
        // the shape type unchanged.
        if (name == StringTable2.Lookup(-2076630038))
            return new ImageShapeHandler(this.mParser, (Shape)this.mShape, 4110);
        if (name == StringTable2.Lookup(-2076630501))
            return new ImageShapeHandler(this.mParser, (Shape)this.mShape, 4111);
        return null;
    }

    /// <summary>
    /// Folds the two flip flags into one orientation: both set gives Both, only X gives Horizontal,
    /// only Y gives Vertical, neither gives None.
    /// </summary>
    internal void ApplyFlip()
    {
        FlipOrientation orientation = FlipOrientation.None;
        if (mFlipX && mFlipY)
            orientation = FlipOrientation.Both;
        else if (mFlipX)
            orientation = FlipOrientation.Horizontal;
        else if (mFlipY)
            orientation = FlipOrientation.Vertical;

        // Written whether or not a flip was seen, so calling this with both flags false stores
        // None under 4096.
        GetProperties().SetValue(4096, orientation);
    }

    /// <summary>
    /// Text that fails to parse becomes 0 through ConvertStringToInt32, so a missing or malformed
    /// value behaves like an explicit 0.
    /// </summary>
    int GetIntegerPropertyValue()
    {
        return ConvertStringToInt32(mPropertyValue);
    }

    /// <summary>
    /// Any nonzero integer is true; for example, "1" and "-1" are true, while "0" and unparsable
    /// text are false.
    /// </summary>
    bool GetBooleanPropertyValue()
    {
        return (GetIntegerPropertyValue() != 0);
    }

    /// <summary>
    /// Parses the value as an integer and lets ColorPalette.UnpackColor turn that packed integer
    /// into a color value.
    /// </summary>
    ColorValue2 GetColorPropertyValue()
    {
        return ColorPalette.UnpackColor(GetIntegerPropertyValue());
    }

    /// <summary>
    /// Expects text such as "8;3;1;2;3". The first element is skipped, the second is the count, and
    /// the values start at index 2, so this example yields segments built from 1, 2 and 3.
    /// </summary>
    PathSegment3[] GetSegmentsPropertyValue()
    {
        string[] values = mPropertyValue.Trim().Split(new char[] { ';' });
        // GetElementCount limits the loop to the elements that are actually present, so values[2 +
        // i] stays inside the array.
        int count = GetElementCount(values);

        PathSegment3[] retValues = new PathSegment3[count];
        for (int i = 0; i < count; i++)
        {
            // Uses NumberFormatter3.ParseInt directly, unlike the scalar getters, which go through
            // TryParseInt and fall back to 0.
            int value = NumberFormatter3.ParseInt(values[2 + i]);
            // Each parsed integer becomes one PathSegment3 through ConnectorIndexer.CreateSegment,
            // keeping the order of the text.
            retValues[i] = ConnectorIndexer.CreateSegment(value);
        }

        return retValues;
    }

    /// <summary>
    /// Uses the same layout as the segment parser but keeps plain integers; for example,
    /// "4;2;10;20" returns {10, 20}.
    /// </summary>
    int[] GetComplexIntegerPropertyValue()
    {
        string[] values = mPropertyValue.Trim().Split(new char[] { ';' });
        int count = GetElementCount(values);

        // Sized by the limited count, so a text with fewer values than its count gives a shorter
        // array, never a longer one.
        int[] retValues = new int[count];
        for (int i = 0; i < count; i++)
            retValues[i] = NumberFormatter3.ParseInt(values[2 + i]);

        return retValues;
    }

    /// <summary>
    /// Parses elements written as "(x,y)" into a flat array with two slots per element. For
    /// example, "8;2;(10,20);(30,40)" gives {10, 20, 30, 40}.
    /// </summary>
    int[] GetComplexIntegerPropertyValueSubPara()
    {
        string[] values = mPropertyValue.Trim().Split(new char[] { ';' });
        int count = GetElementCount(values);

        // Twice the element count, and each element fills slots 2i and 2i+1, so callers can halve
        // the length to get pairs.
        int[] retValues = new int[count * 2];
        for (int i = 0; i < count; i++)
        {
            // Each element is trimmed of parentheses at both ends only, then split on commas;
            // parts after the second are ignored.
            string[] subValues = values[2 + i].Trim(subParaTrim).Split(new char[] { ',' });
            // An element with fewer than two parts stops parsing. The remaining slots stay 0, so
            // "(10,20);(5)" gives {10, 20, 0, 0} and one warning.
            if (subValues.Length < 2)
            {
                // The warning format from the string table is filled with the raw value and the
                // property name, and reported as data loss.
                RtfReaderWarning(string.Format(StringTable2.Lookup(-2076630520), this.mPropertyValue, this.mPropertyName));
                break;
            }
            // Each half goes through ConvertStringToInt32, so a part that does not parse, such as
            // "x", becomes 0 instead of stopping.
            retValues[i * 2] = ConvertStringToInt32(subValues[0]);
            retValues[i * 2 + 1] = ConvertStringToInt32(subValues[1]);
        }
        return retValues;
    }

    /// <summary>
    /// Gives the number of usable elements after the two leading ones, keeping the declared count
    /// within what the split actually produced.
    /// </summary>
    static int GetElementCount(string[] values)
    {
        // With fewer than two parts there is no count to read, so the result is 0 and no array is
        // filled.
        if (values.Length < 2)
            return 0;

        // The count is the second element. It is taken from the text rather than from the number
        // of parts produced by the split.
        int count = NumberFormatter3.ParseInt(values[1]);
        // Limited to the range 0 to length - 2. For example, "8;5;1;2" has 4 parts, so a declared
        // 5 becomes 2, and a declared -3 becomes 0.
        return Math.Max(0, Math.Min(count, values.Length - 2));
    }

    /// <summary>
    /// Converts text to an int, treating int.MinValue from TryParseInt as failure and returning 0
    /// in its place.
    /// </summary>
    static int ConvertStringToInt32(string value)
    {
        int retValue = NumberFormatter3.TryParseInt(value);
        // A text that really holds int.MinValue also ends up as 0, because this check cannot tell
        // it apart from a failed parse.
        if (retValue == int.MinValue)
            retValue = 0;

        return retValue;
    }

    /// <summary>
    /// Sends a data-loss warning through the parser's warning callback, with the source set to Rtf
    /// and no format arguments.
    /// </summary>
    void RtfReaderWarning(string text)
    {
        WarningReporter2.WarnDataLoss(mParser.GetWarningCallback(), WarningSource.Rtf, text, Array.Empty<object>());
    }

    /// <summary>
    /// Reads a three-field header of Int16 values and returns the first one as the element count.
    /// Reading the other two moves the reader onto the first element.
    /// </summary>
    static int ConvertStringToInt32(BinaryReader2 reader)
    {
        // Because the count is a short, it can be negative; each caller wraps the result in
        // Math.Max(0, ...) before using it as an array size.
        short length = reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();

        return length;
    }

    /// <summary>
    /// Turns each (x,y) pair from the sub-parameter parser into a CoordinatePair, unpacking both
    /// halves with RecordTable.UnpackOffset.
    /// </summary>
    CoordinatePair[] GetComplexAdjustHandles()
    {
        int[] integers = GetComplexIntegerPropertyValueSubPara();
        // The integer array always has an even length, so halving it gives exactly one pair per
        // element.
        CoordinatePair[] complexIntegers = new CoordinatePair[integers.Length / 2];
        for (int i = 0; i < complexIntegers.Length; i++)
        {
            // Element i takes slots 2i and 2i+1; for example, {10, 20, 30, 40} becomes two pairs
            // built from (10,20) and (30,40).
            complexIntegers[i] = new CoordinatePair(RecordTable.UnpackOffset(integers[i * 2]), RecordTable.UnpackOffset(integers[i * 2 + 1]));
        }
        return complexIntegers;
    }

    /// <summary>
    /// Replaces the value text with the first capture group of the shared regex. It changes the
    /// field itself, so getters that call it consume the text.
    /// </summary>
    void ParsePropertyValue()
    {
        // Match returns an unsuccessful Match rather than null when nothing matches, so Groups[1]
        // can be read either way.
        Match m = mValueRegex.Match(mPropertyValue);
        mPropertyValue = m.Groups[1].Value;
    }

    /// <summary>
    /// Reads a binary list: a header with the count, then nine Int32 values per entry. These are
    /// one flag word, two offsets and six lines.
    /// </summary>
    StyleFlags[] GetLineGeometries()
    {
        // The regex extraction must come first, because BinaryReader2 reads mPropertyValue as it
        // stands at construction.
        ParsePropertyValue();

        StyleFlags lvcGeo;
        BinaryReader2 bsr = new BinaryReader2(mPropertyValue);

        // A negative header count becomes 0, which yields an empty array and no further reads.
        int lineLength = Math.Max(0, ConvertStringToInt32(bsr));
        StyleFlags[] retVal = new StyleFlags[lineLength];
        for (int i = 0; i < lineLength; i++)
        {
            lvcGeo = new StyleFlags();
            // The flag word is read first; its bits fill the boolean fields and also the second
            // argument of each BorderLine2.
            int value = bsr.ReadInt32();
            // Bit 13 sets IsCompact and bits 5 down to 0 set the other flags. For example, 0x2003
            // sets IsCompact, IsFirstRow and IsBandedColumns.
            lvcGeo.IsCompact = (value & (1 << 13)) != 0;
            lvcGeo.IsHeaderRow = (value & (1 << 5)) != 0;
            lvcGeo.IsFirstColumn = (value & (1 << 4)) != 0;
            lvcGeo.IsLastColumn = (value & (1 << 3)) != 0;
            lvcGeo.IsBandedRows = (value & (1 << 2)) != 0;
            lvcGeo.IsFirstRow = (value & (1 << 1)) != 0;
            lvcGeo.IsBandedColumns = (value & (1 << 0)) != 0;

            // The two offsets follow the flag word in this order and are wrapped as OffsetValue
            // without conversion.
            lvcGeo.FirstOffset = new OffsetValue(bsr.ReadInt32());
            lvcGeo.SecondOffset = new OffsetValue(bsr.ReadInt32());

            // The first two lines take their booleans from bits 11 and 12; the next four take
            // theirs from bits 7 to 10.
            lvcGeo.FirstLine = new BorderLine2(bsr.ReadInt32(), ((value & (1 << 11)) != 0));
            lvcGeo.SecondLine = new BorderLine2(bsr.ReadInt32(), ((value & (1 << 12)) != 0));

            // Reading must stay in this order, because each ReadInt32 moves the reader forward and
            // the next entry starts right after the sixth line.
            lvcGeo.ThirdLine = new BorderLine2(bsr.ReadInt32(), ((value & (1 << 7)) != 0));
            lvcGeo.FourthLine = new BorderLine2(bsr.ReadInt32(), ((value & (1 << 8)) != 0));
            lvcGeo.FifthLine = new BorderLine2(bsr.ReadInt32(), ((value & (1 << 9)) != 0));
            lvcGeo.SixthLine = new BorderLine2(bsr.ReadInt32(), ((value & (1 << 10)) != 0));

            retVal[i] = lvcGeo;
        }
        return retVal;
    }

    /// <summary>
    /// Unpacks each (first,second) pair into a FlagHolder by bit fields. For example, first
    /// 0x00050302 gives Kind 2, Flags 3 and Position 5, and second 0x00040010 gives Limit 16 and
    /// Length 4.
    /// </summary>
    FlagHolder[] GetStampGeometries()
    {
        int[] arrayValue = GetComplexIntegerPropertyValueSubPara();
        FlagHolder[] retValue = new FlagHolder[arrayValue.Length / 2];
        for (int i = 0; i < retValue.Length; i++)
        {
            // The pairs come from GetComplexIntegerPropertyValueSubPara, so a bad element leaves
            // the pair at 0,0 and all its fields zero.
            int first = arrayValue[i * 2];
            int second = arrayValue[i * 2 + 1];
            FlagHolder holder = new FlagHolder();
            // The low byte of first is cast to ChoiceSetNine without a range check.
            holder.Kind = (ChoiceSetNine)(first & 0xFF);
            // Shift binds tighter than &, so this is (first >> 8) & 0xFF. The mask also removes
            // sign bits that an arithmetic shift of a negative value brings in.
            holder.Flags = first >> 8 & 0xFF;
            // Takes the upper 16 bits of first; masking with 0xFFFF keeps the result between 0 and
            // 65535 even for negative input.
            holder.Position = first >> 16 & 0xFFFF;
            // Limit and Length split second into its low and high 16-bit halves, each masked to 0
            // through 65535.
            holder.Limit = second & 0xFFFF;
            holder.Length = second >> 16 & 0xFFFF;
            retValue[i] = holder;
        }
        return retValue;
    }

    /// <summary>
    /// Reads a binary list of keys after the regex extraction. Each key is four Int32 values in the
    /// order left, top, right, bottom.
    /// </summary>
    ProtectionKey[] GetProtectionKeys()
    {
        ParsePropertyValue();

        BinaryReader2 reader = new BinaryReader2(mPropertyValue);
        // Uses the same header as the other binary lists; a negative count gives an empty array.
        int length = Math.Max(0, ConvertStringToInt32(reader));
        ProtectionKey[] keys = new ProtectionKey[length];
        for (int i = 0; i < length; i++)
        {
            ProtectionKey key = new ProtectionKey();
            // Each edge goes through RecordTable.UnpackOffset, and the reading order must match
            // the field order in the data.
            key.Left = RecordTable.UnpackOffset(reader.ReadInt32());
            key.Top = RecordTable.UnpackOffset(reader.ReadInt32());
            key.Right = RecordTable.UnpackOffset(reader.ReadInt32());
            key.Bottom = RecordTable.UnpackOffset(reader.ReadInt32());
            keys[i] = key;
        }
        return keys;
    }

    /// <summary>
    /// Builds gradient stops from (color,position) pairs. For example, "(255,0)" gives one stop
    /// whose color is UnpackColor(255) and whose position is 0.
    /// </summary>
    GradientStopInfo[] GetGradientStops()
    {
        // Parsing and the warning for a short element come from the sub-parameter parser; the
        // stops for the unread pairs get color UnpackColor(0) and position 0.
        int[] integers = GetComplexIntegerPropertyValueSubPara();
        GradientStopInfo[] stops = new GradientStopInfo[integers.Length / 2];
        for (int i = 0; i < stops.Length; i++)
        {
            GradientStopInfo stop = new GradientStopInfo();
            stop.Color = ColorPalette.UnpackColor(integers[i * 2]);
            // The position is stored as the raw integer, with no scaling.
            stop.Position = integers[i * 2 + 1];
            stops[i] = stop;
        }
        return stops;
    }

    /// <summary>
    /// Reads a binary list of three Int32 values per entry, mapped in order to Width, Height and
    /// Depth.
    /// </summary>
    DimensionSet[] GetSetupVertices()
    {
        // The regex extraction has to happen before the reader is built over mPropertyValue.
        ParsePropertyValue();

        BinaryReader2 reader = new BinaryReader2(mPropertyValue);
        int i;

        // A negative header count is limited to 0 here, the same as in the other binary list
        // readers.
        int length = Math.Max(0, ConvertStringToInt32(reader));
        DimensionSet[] vertices = new DimensionSet[length];
        for (i = 0; i < length; i++)
        {
            DimensionSet vertice = new DimensionSet();
            // Each entry takes exactly three Int32 values, so the next entry starts twelve bytes
            // later.
            vertice.Width = reader.ReadInt32();
            vertice.Height = reader.ReadInt32();
            vertice.Depth = reader.ReadInt32();

            vertices[i] = vertice;
        }
        return vertices;
    }

    internal int GetLeft()
    {
        return mLeft;
    }

    internal int GetTop()
    {
        return mTop;
    }

    internal int GetWidth()
    {
        // Both fields start at 0 until their properties arrive; with left 100 and no right seen,
        // this returns -100.
        return mRight - mLeft;
    }

    internal int GetHeight()
    {
        // Subtracts top from bottom; for example, top 50 and bottom 300 give height 250.
        return mBottom - mTop;
    }

    internal int GetCropLeft()
    {
        return mCropLeft;
    }

    internal int GetCropTop()
    {
        return mCropTop;
    }

    internal int GetCropWidth()
    {
        // Crop width is the right crop minus the left crop; for example, 20 and 120 give 100.
        return mCropRight - mCropLeft;
    }

    internal int GetCropHeight()
    {
        // Crop height is the bottom crop minus the top crop; for example, 10 and 60 give 50.
        return mCropBottom - mCropTop;
    }

    internal bool HasFlag()
    {
        // True for any nonzero integer; text that fails to parse was stored as 0 and reads as
        // false.
        return mFlagValue != 0;
    }

    internal string GetLastArgument()
    {
        // Returns the raw text stored for the last-argument name, or null if that name never
        // appeared.
        return mLastArgument;
    }

    /// <summary>
    /// Fetched from the shape on every call rather than cached, so writes always go to the shape's
    /// current defaults object.
    /// </summary>
    DrawingDefaults GetProperties()
    {
        return mShape.GetDrawingDefaults();
    }
}
