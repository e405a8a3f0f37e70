/*
 * Converts between text names and numeric enum values for many document and drawing properties,
 * with one static lookup table per property. The static constructor fills every table once, before
 * any Parse or Format method runs. Each Parse method asks its table for the id of a name and casts
 * it to the enum, passing a fallback id chosen per method. Each Format method asks for the name of
 * an id, with string.Empty as the fallback. Hatch styles use two tables, filled together by
 * AddHatchStyle, so ParseHatchStyleBytes can find a hatch from image bytes by hashing its pixels.
 * Pattern kinds use a number-to-number map instead of names.
 */
using System;
using System.Drawing.Drawing2D;

/// <summary>
/// Mapping class.
/// </summary>
internal sealed class EnumTextCodec
{
    /// <summary>
    /// Runs once, after the static field initializers below have created every table and read
    /// mCrossHatchName, so each Add, Link and AddHatchStyle call here finds its table ready. The
    /// number in each Add is the enum value that Parse casts to and Format casts from. Calls within
    /// a table are not in numeric order. The same string id may appear in several tables with
    /// different values, since each table is separate.
    /// </summary>
    static EnumTextCodec()
    {
        // The first wrap-type entry takes id 3, which is also the fallback ParseWrapType passes,
        // so this name and unknown text both parse to 3.
        mWrapTypes.Add(StringTable.GetString(1247103498), 3);
        mWrapTypes.Add(StringTable.GetString(1247183858), 0);
        mWrapTypes.Add(StringTable.GetString(1247208862), 2);
        mWrapTypes.Add(StringTable.GetString(1247798567), 4);
        mWrapTypes.Add(StringTable.GetString(1247391530), 1);
        mWrapTypes.Add(StringTable.GetString(1247798547), 5);

        // Flip orientations start at 1 and no name is registered for 0, the fallback
        // ParseFlipOrientation passes, so FormatFlipOrientation(0) has no table entry to return.
        mFlipOrientations.Add(StringTable.GetString(1247031777), 1);
        mFlipOrientations.Add(StringTable.GetString(1247022065), 2);
        mFlipOrientations.Add(StringTable.GetString(1247391519), 3);

        // Position kinds cover ids 0 to 6. ParsePositionKind passes -1, outside that range, for
        // unmatched text.
        mPositionKinds.Add(StringTable.GetString(1247738902), 0);
        mPositionKinds.Add(StringTable.GetString(1247391509), 1);
        mPositionKinds.Add(StringTable.GetString(1247157208), 2);
        mPositionKinds.Add(StringTable.GetString(1247158749), 3);
        mPositionKinds.Add(StringTable.GetString(1247606776), 4);
        mPositionKinds.Add(StringTable.GetString(1247391494), 5);
        mPositionKinds.Add(StringTable.GetString(1247012072), 6);

        // This string id also heads the wrap types. Here it maps to 3, which is ParseCellKind's
        // fallback.
        mCellKinds.Add(StringTable.GetString(1247103498), 3);
        mCellKinds.Add(StringTable.GetString(1247391475), 0);
        mCellKinds.Add(StringTable.GetString(1247391468), 1);
        mCellKinds.Add(StringTable.GetString(1247391448), 2);

        // Id 0 is paired with string.Empty, so FormatWrapSide(0) returns the same text as its
        // fallback. Parsing an empty string gives 0, which is also ParseWrapSide's fallback.
        mWrapSides.Add(string.Empty, 0);
        mWrapSides.Add(StringTable.GetString(1247104941), 1);
        mWrapSides.Add(StringTable.GetString(1247259727), 2);
        mWrapSides.Add(StringTable.GetString(1247259686), 3);

        // Only ids 2 and 0 are registered for text-box wrap modes. ParseTextBoxWrapMode falls back
        // to 0, the second of these entries.
        mTextBoxWrapModes.Add(StringTable.GetString(1247103498), 2);
        mTextBoxWrapModes.Add(StringTable.GetString(1247208862), 0);

        // Anchors cover ids 0 to 9 with no gaps.
        mTextBoxAnchors.Add(StringTable.GetString(1247104922), 0);
        mTextBoxAnchors.Add(StringTable.GetString(1247608852), 1);
        mTextBoxAnchors.Add(StringTable.GetString(1247259707), 2);
        mTextBoxAnchors.Add(StringTable.GetString(1247391435), 3);
        mTextBoxAnchors.Add(StringTable.GetString(1247391418), 4);
        mTextBoxAnchors.Add(StringTable.GetString(1247391406), 5);
        mTextBoxAnchors.Add(StringTable.GetString(1247391378), 6);
        mTextBoxAnchors.Add(StringTable.GetString(1247391367), 7);
        mTextBoxAnchors.Add(StringTable.GetString(1247391337), 8);
        mTextBoxAnchors.Add(StringTable.GetString(1247391319), 9);

        // Layout flows register 0, 3, 1 and 4. Id 2 has no name, so FormatLayoutFlow of 2 gets the
        // string.Empty fallback.
        mLayoutFlows.Add(StringTable.GetString(1247391282), 0);
        mLayoutFlows.Add(StringTable.GetString(1247751489), 3);
        mLayoutFlows.Add(StringTable.GetString(1247391265), 1);
        mLayoutFlows.Add(StringTable.GetString(1247391246), 4);

        // Section kinds use ids 1 to 4 and register nothing for 0. ParseSectionKind falls back to
        // 2, the id of this first entry.
        mSectionKinds.Add(StringTable.GetString(1247391209), 2);
        mSectionKinds.Add(StringTable.GetString(1247391192), 3);
        mSectionKinds.Add(StringTable.GetString(1247391183), 4);
        mSectionKinds.Add(StringTable.GetString(1247391164), 1);

        // List kinds cover 0 to 5. The string at 0 is also the first shape line style and the line
        // style registered as 1.
        mListKinds.Add(StringTable.GetString(1246932860), 0);
        mListKinds.Add(StringTable.GetString(1247136140), 1);
        mListKinds.Add(StringTable.GetString(1247604502), 2);
        mListKinds.Add(StringTable.GetString(1247391139), 3);
        mListKinds.Add(StringTable.GetString(1247391127), 4);
        mListKinds.Add(StringTable.GetString(1247650576), 5);

        // The string at 0 here is also registered as 0 among comment kinds and dash styles, and
        // FormatAlignmentKind returns it for TopLeft.
        mTabKinds.Add(StringTable.GetString(1247257348), 0);
        mTabKinds.Add(StringTable.GetString(1247391097), 1);
        mTabKinds.Add(StringTable.GetString(1247391081), 2);

        // Paragraph kinds cover 0 to 2, and ParseParagraphKind falls back to 0.
        mParagraphKinds.Add(StringTable.GetString(1247391070), 0);
        mParagraphKinds.Add(StringTable.GetString(1247391061), 1);
        mParagraphKinds.Add(StringTable.GetString(1247391052), 2);

        // Comment kinds use the same four string ids that FormatAlignmentKind returns for TopLeft,
        // TopCenter, BottomCenter and BottomRight, but the numbers here are their own.
        mCommentKinds.Add(StringTable.GetString(1247257348), 0);
        mCommentKinds.Add(StringTable.GetString(1247594983), 2);
        mCommentKinds.Add(StringTable.GetString(1247210993), 1);
        mCommentKinds.Add(StringTable.GetString(1247262717), 3);

        // Arrow types cover 0 to 5. The string at 0 is the one that heads the wrap types and cell
        // kinds and is also 0 among line styles and shape fill kinds.
        mArrowTypes.Add(StringTable.GetString(1247103498), 0);
        mArrowTypes.Add(StringTable.GetString(1247391035), 2);
        mArrowTypes.Add(StringTable.GetString(1247012613), 1);
        mArrowTypes.Add(StringTable.GetString(1247262872), 3);
        mArrowTypes.Add(StringTable.GetString(1247257260), 4);
        mArrowTypes.Add(StringTable.GetString(1247791079), 5);

        // Arrow lengths and arrow widths share the middle string at value 1. That value is also
        // the fallback of both ParseArrowLength and ParseArrowWidth. Their outer entries use
        // different strings.
        mArrowLengths.Add(StringTable.GetString(1247194397), 0);
        mArrowLengths.Add(StringTable.GetString(1247738496), 1);
        mArrowLengths.Add(StringTable.GetString(1247194420), 2);

        mArrowWidths.Add(StringTable.GetString(1247391029), 0);
        mArrowWidths.Add(StringTable.GetString(1247738496), 1);
        mArrowWidths.Add(StringTable.GetString(1247391008), 2);

        // End caps are registered from 2 down to 0. ParseEndCap falls back to 2, the first entry.
        mEndCaps.Add(StringTable.GetString(1247259924), 2);
        mEndCaps.Add(StringTable.GetString(1247208862), 1);
        mEndCaps.Add(StringTable.GetString(1247208866), 0);

        // Shape line styles register 0, 1, 3, 2 and 4. Several of these strings appear in
        // mLineStyles under other ids; for example, the one given 3 here is given 14 there.
        mShapeLineStyles.Add(StringTable.GetString(1246932860), 0);
        mShapeLineStyles.Add(StringTable.GetString(1247391005), 1);
        mShapeLineStyles.Add(StringTable.GetString(1247259956), 3);
        mShapeLineStyles.Add(StringTable.GetString(1247259940), 2);
        mShapeLineStyles.Add(StringTable.GetString(1247390990), 4);

        // ParseJoinStyle falls back to 2, the id of this first entry.
        mJoinStyles.Add(StringTable.GetString(1247208866), 2);
        mJoinStyles.Add(StringTable.GetString(1247208841), 0);
        mJoinStyles.Add(StringTable.GetString(1247207845), 1);

        // Dash styles cover 0 to 10 with no gaps.
        mDashStyles.Add(StringTable.GetString(1247257348), 0);
        mDashStyles.Add(StringTable.GetString(1247390967), 1);
        mDashStyles.Add(StringTable.GetString(1247390951), 2);
        mDashStyles.Add(StringTable.GetString(1247390941), 3);
        mDashStyles.Add(StringTable.GetString(1247390914), 4);
        mDashStyles.Add(StringTable.GetString(1247034141), 5);
        mDashStyles.Add(StringTable.GetString(1247257421), 6);
        mDashStyles.Add(StringTable.GetString(1247390900), 7);
        mDashStyles.Add(StringTable.GetString(1247257402), 8);
        mDashStyles.Add(StringTable.GetString(1247390885), 9);
        mDashStyles.Add(StringTable.GetString(1247390859), 10);

        // Object kinds cover 0 to 4. The string at 0 here is registered as 1 among field kinds,
        // which is ParseFieldKind's fallback.
        mObjectKinds.Add(StringTable.GetString(1247159308), 0);
        mObjectKinds.Add(StringTable.GetString(1247407500), 1);
        mObjectKinds.Add(StringTable.GetString(1247390846), 2);
        mObjectKinds.Add(StringTable.GetString(1247390837), 3);
        mObjectKinds.Add(StringTable.GetString(1247763007), 4);

        // Text directions register only 0, 1 and 2, while ParseTextDirection falls back to 3, so
        // unmatched text parses to a value with no name in this table.
        mTextDirections.Add(StringTable.GetString(1247104922), 0);
        mTextDirections.Add(StringTable.GetString(1247037715), 1);
        mTextDirections.Add(StringTable.GetString(1247259707), 2);

        // Line styles run from 0 to 27 but skip 4, so no text parses to 4 and FormatLineStyle of 4
        // gets string.Empty.
        mLineStyles.Add(StringTable.GetString(1247103498), 0);
        mLineStyles.Add(StringTable.GetString(1246932860), 1);
        mLineStyles.Add(StringTable.GetString(1246932847), 2);
        mLineStyles.Add(StringTable.GetString(1247136140), 3);
        mLineStyles.Add(StringTable.GetString(1247738472), 5);
        mLineStyles.Add(StringTable.GetString(1247034141), 6);
        mLineStyles.Add(StringTable.GetString(1247257421), 7);
        mLineStyles.Add(StringTable.GetString(1247256864), 8);
        mLineStyles.Add(StringTable.GetString(1247390828), 9);
        mLineStyles.Add(StringTable.GetString(1246932822), 10);
        mLineStyles.Add(StringTable.GetString(1247390803), 11);
        mLineStyles.Add(StringTable.GetString(1247390790), 12);
        mLineStyles.Add(StringTable.GetString(1247390761), 13);
        mLineStyles.Add(StringTable.GetString(1247259956), 14);
        mLineStyles.Add(StringTable.GetString(1247259940), 15);
        mLineStyles.Add(StringTable.GetString(1247390990), 16);
        mLineStyles.Add(StringTable.GetString(1247390741), 17);
        mLineStyles.Add(StringTable.GetString(1247388664), 18);
        mLineStyles.Add(StringTable.GetString(1247388643), 19);
        mLineStyles.Add(StringTable.GetString(1247261319), 20);
        mLineStyles.Add(StringTable.GetString(1247262854), 21);
        mLineStyles.Add(StringTable.GetString(1247388623), 22);
        mLineStyles.Add(StringTable.GetString(1246932559), 23);
        mLineStyles.Add(StringTable.GetString(1246932530), 24);
        mLineStyles.Add(StringTable.GetString(1246932519), 25);
        mLineStyles.Add(StringTable.GetString(1247388605), 26);
        mLineStyles.Add(StringTable.GetString(1247388588), 27);

        // Shape fill kinds register 0, 3, 1 and 2. ParseShapeFillKind falls back to 0.
        mShapeFillKinds.Add(StringTable.GetString(1247103498), 0);
        mShapeFillKinds.Add(StringTable.GetString(1247208258), 3);
        mShapeFillKinds.Add(StringTable.GetString(1247770257), 1);
        mShapeFillKinds.Add(StringTable.GetString(1246927456), 2);

        // Text-path alignments cover 0 to 5. Their first three strings are also registered as
        // horizontal-rule alignments below, mostly under different ids: the one given 2 here is 0
        // there, the one given 3 here is 2 there, and the one given 1 is 1 in both.
        mTextPathAlignments.Add(StringTable.GetString(1247104941), 2);
        mTextPathAlignments.Add(StringTable.GetString(1247259727), 3);
        mTextPathAlignments.Add(StringTable.GetString(1247037715), 1);
        mTextPathAlignments.Add(StringTable.GetString(1247610403), 5);
        mTextPathAlignments.Add(StringTable.GetString(1247388572), 4);
        mTextPathAlignments.Add(StringTable.GetString(1247388551), 0);

        mHorizontalRuleAlignments.Add(StringTable.GetString(1247104941), 0);
        mHorizontalRuleAlignments.Add(StringTable.GetString(1247037715), 1);
        mHorizontalRuleAlignments.Add(StringTable.GetString(1247259727), 2);

        // Border kinds cover 0 to 5, registered out of order. ParseBorderKind falls back to 0.
        mBorderKinds.Add(StringTable.GetString(1247388521), 1);
        mBorderKinds.Add(StringTable.GetString(1247036459), 2);
        mBorderKinds.Add(StringTable.GetString(1247388516), 0);
        mBorderKinds.Add(StringTable.GetString(1247034104), 3);
        mBorderKinds.Add(StringTable.GetString(1246951091), 4);
        mBorderKinds.Add(StringTable.GetString(1247295289), 5);

        // Field kinds cover 0 to 10 with no gaps. ParseFieldKind falls back to 1, the id of this
        // first entry.
        mFieldKinds.Add(StringTable.GetString(1247159308), 1);
        mFieldKinds.Add(StringTable.GetString(1247027257), 8);
        mFieldKinds.Add(StringTable.GetString(1247388502), 6);
        mFieldKinds.Add(StringTable.GetString(1247388478), 7);
        mFieldKinds.Add(StringTable.GetString(1247139333), 0);
        mFieldKinds.Add(StringTable.GetString(1247388451), 2);
        mFieldKinds.Add(StringTable.GetString(1247388435), 5);
        mFieldKinds.Add(StringTable.GetString(1247388417), 10);
        mFieldKinds.Add(StringTable.GetString(1247388403), 4);
        mFieldKinds.Add(StringTable.GetString(1247388385), 3);
        mFieldKinds.Add(StringTable.GetString(1247026445), 9);

        // Chart kinds cover every id from 0 to 16, so ParseChartKind's fallback of 0 is also a
        // named kind.
        mChartKinds.Add(StringTable.GetString(1247252139), 3);
        mChartKinds.Add(StringTable.GetString(1247748112), 8);
        mChartKinds.Add(StringTable.GetString(1247252127), 10);
        mChartKinds.Add(StringTable.GetString(1247388372), 11);
        mChartKinds.Add(StringTable.GetString(1247139200), 15);
        mChartKinds.Add(StringTable.GetString(1247186080), 6);
        mChartKinds.Add(StringTable.GetString(1247136072), 5);
        mChartKinds.Add(StringTable.GetString(1247160137), 2);
        mChartKinds.Add(StringTable.GetString(1247136070), 4);
        mChartKinds.Add(StringTable.GetString(1247252117), 7);
        mChartKinds.Add(StringTable.GetString(1247388357), 1);
        mChartKinds.Add(StringTable.GetString(1247252089), 9);
        mChartKinds.Add(StringTable.GetString(1247388338), 12);
        mChartKinds.Add(StringTable.GetString(1247252057), 13);
        mChartKinds.Add(StringTable.GetString(1247388323), 0);
        mChartKinds.Add(StringTable.GetString(1247388313), 14);
        mChartKinds.Add(StringTable.GetString(1247026534), 16);

        // The only content kind. Its string is also what FormatBoxedValue returns for null.
        mContentKinds.Add(StringTable.GetString(1247322929), 4);

        // Image kinds fall into two ranges, 0 to 4 and 161 to 182. ParseImageKind falls back to
        // -1, which lies outside both.
        mImageKinds.Add(StringTable.GetString(1247024201), 2);
        mImageKinds.Add(StringTable.GetString(1247024209), 0);
        mImageKinds.Add(StringTable.GetString(1247031683), 1);
        mImageKinds.Add(StringTable.GetString(1247031777), 3);
        mImageKinds.Add(StringTable.GetString(1247024249), 4);
        mImageKinds.Add(StringTable.GetString(1247603762), 170);
        mImageKinds.Add(StringTable.GetString(1247612592), 171);
        mImageKinds.Add(StringTable.GetString(1247021266), 161);
        mImageKinds.Add(StringTable.GetString(1247388298), 162);
        mImageKinds.Add(StringTable.GetString(1247024562), 163);
        mImageKinds.Add(StringTable.GetString(1247039434), 164);
        mImageKinds.Add(StringTable.GetString(1247388289), 165);
        mImageKinds.Add(StringTable.GetString(1247388280), 166);
        mImageKinds.Add(StringTable.GetString(1247388279), 167);
        mImageKinds.Add(StringTable.GetString(1247388270), 168);
        mImageKinds.Add(StringTable.GetString(1247388261), 169);
        mImageKinds.Add(StringTable.GetString(1247388252), 172);
        mImageKinds.Add(StringTable.GetString(1247388235), 173);
        mImageKinds.Add(StringTable.GetString(1247251692), 174);
        mImageKinds.Add(StringTable.GetString(1247388226), 175);
        mImageKinds.Add(StringTable.GetString(1247038023), 176);
        mImageKinds.Add(StringTable.GetString(1247388217), 177);
        mImageKinds.Add(StringTable.GetString(1247388208), 178);
        mImageKinds.Add(StringTable.GetString(1247086745), 179);
        mImageKinds.Add(StringTable.GetString(1247134567), 180);
        mImageKinds.Add(StringTable.GetString(1247388207), 181);
        mImageKinds.Add(StringTable.GetString(1247388198), 182);

        // Links integer codes to pattern kinds 0 to 13, each used once, and
        // ConvertIntToPatternKind reads them through Forward. For example, 4140 is linked to 8,
        // and 120 is linked to 3, the same value Forward is given as its fallback.
        mPatternKinds.Link(127, 0);
        mPatternKinds.Link(122, 1);
        mPatternKinds.Link(119, 2);
        mPatternKinds.Link(120, 3);
        mPatternKinds.Link(121, 4);
        mPatternKinds.Link(124, 6);
        mPatternKinds.Link(126, 7);
        mPatternKinds.Link(828, 9);
        mPatternKinds.Link(118, 11);
        mPatternKinds.Link(123, 12);
        mPatternKinds.Link(125, 13);
        mPatternKinds.Link(4140, 8);
        mPatternKinds.Link(4141, 5);
        mPatternKinds.Link(4142, 10);

        // Each call passes a name, the HatchStyle it stands for and a pixel hash. Six calls pass
        // hash 0: this one and those for DiagonalCross, BackwardDiagonal, Horizontal,
        // ForwardDiagonal and Vertical. They register only a name, so no texture hash leads to
        // them. Cross is still reached through the last call's hash, and Horizontal through the 0
        // fallback. Cross is registered twice: here under its own name, and at the end under
        // mCrossHatchName's string id.
        AddHatchStyle(StringTable.GetString(1247258546), System.Drawing.Drawing2D.HatchStyle.Cross, 0);
        AddHatchStyle(StringTable.GetString(1247388189), System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal, 708767958);
        AddHatchStyle(StringTable.GetString(1247388158), System.Drawing.Drawing2D.HatchStyle.DashedHorizontal, -902166618);
        AddHatchStyle(StringTable.GetString(1247388134), System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal, 1943013054);
        AddHatchStyle(StringTable.GetString(1247388097), System.Drawing.Drawing2D.HatchStyle.DashedVertical, 907995120);
        AddHatchStyle(StringTable.GetString(1247388075), System.Drawing.Drawing2D.HatchStyle.DiagonalBrick, 1442594541);
        AddHatchStyle(StringTable.GetString(1247388062), System.Drawing.Drawing2D.HatchStyle.DiagonalCross, 0);
        AddHatchStyle(StringTable.GetString(1247258152), System.Drawing.Drawing2D.HatchStyle.Divot, 584574198);
        AddHatchStyle(StringTable.GetString(1247388033), System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal, 703509273);
        AddHatchStyle(StringTable.GetString(1247388012), System.Drawing.Drawing2D.HatchStyle.DarkHorizontal, -1645040544);
        AddHatchStyle(StringTable.GetString(1247387990), System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal, 1516936182);
        AddHatchStyle(StringTable.GetString(1247387955), System.Drawing.Drawing2D.HatchStyle.DarkVertical, -1484066896);
        AddHatchStyle(StringTable.GetString(1247387943), System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, 0);
        AddHatchStyle(StringTable.GetString(1247387919), System.Drawing.Drawing2D.HatchStyle.DottedDiamond, -738923971);
        AddHatchStyle(StringTable.GetString(1247387890), System.Drawing.Drawing2D.HatchStyle.DottedGrid, 1695561988);
        AddHatchStyle(StringTable.GetString(1247391282), System.Drawing.Drawing2D.HatchStyle.Horizontal, 0);
        AddHatchStyle(StringTable.GetString(1247387872), System.Drawing.Drawing2D.HatchStyle.HorizontalBrick, 1723978230);
        AddHatchStyle(StringTable.GetString(1247387849), System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard, 577586775);
        AddHatchStyle(StringTable.GetString(1247387831), System.Drawing.Drawing2D.HatchStyle.LargeConfetti, 400097116);
        AddHatchStyle(StringTable.GetString(1247387802), System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal, -233870241);
        AddHatchStyle(StringTable.GetString(1247387780), System.Drawing.Drawing2D.HatchStyle.LightHorizontal, -2144098250);
        AddHatchStyle(StringTable.GetString(1247387757), System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal, -516687836);
        AddHatchStyle(StringTable.GetString(1247387721), System.Drawing.Drawing2D.HatchStyle.LightVertical, -1060290979);
        AddHatchStyle(StringTable.GetString(1247387708), System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal, 811627745);
        AddHatchStyle(StringTable.GetString(1247387684), System.Drawing.Drawing2D.HatchStyle.NarrowVertical, 971821860);
        AddHatchStyle(StringTable.GetString(1247387662), System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond, -1273002823);
        AddHatchStyle(StringTable.GetString(1247389683), System.Drawing.Drawing2D.HatchStyle.Percent05, -612221790);
        AddHatchStyle(StringTable.GetString(1247389674), System.Drawing.Drawing2D.HatchStyle.Percent10, -120615383);
        AddHatchStyle(StringTable.GetString(1246829625), System.Drawing.Drawing2D.HatchStyle.Percent20, -1500494643);
        AddHatchStyle(StringTable.GetString(1247389664), System.Drawing.Drawing2D.HatchStyle.Percent25, 2062819310);
        AddHatchStyle(StringTable.GetString(1247389662), System.Drawing.Drawing2D.HatchStyle.Percent30, -1266175546);
        AddHatchStyle(StringTable.GetString(1247389652), System.Drawing.Drawing2D.HatchStyle.Percent40, 1597532706);
        AddHatchStyle(StringTable.GetString(1247389634), System.Drawing.Drawing2D.HatchStyle.Percent50, 146870144);
        AddHatchStyle(StringTable.GetString(1247389624), System.Drawing.Drawing2D.HatchStyle.Percent60, -1074143645);
        AddHatchStyle(StringTable.GetString(1247389622), System.Drawing.Drawing2D.HatchStyle.Percent70, 1811227497);
        AddHatchStyle(StringTable.GetString(1247389612), System.Drawing.Drawing2D.HatchStyle.Percent75, -69754362);
        AddHatchStyle(StringTable.GetString(1247389594), System.Drawing.Drawing2D.HatchStyle.Percent80, 732808692);
        AddHatchStyle(StringTable.GetString(1247389584), System.Drawing.Drawing2D.HatchStyle.Percent90, -679324745);
        AddHatchStyle(StringTable.GetString(1247258197), System.Drawing.Drawing2D.HatchStyle.Plaid, -842645683);
        AddHatchStyle(StringTable.GetString(1247258148), System.Drawing.Drawing2D.HatchStyle.Shingle, 1346777725);
        AddHatchStyle(StringTable.GetString(1247389582), System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard, -1374783248);
        AddHatchStyle(StringTable.GetString(1247389556), System.Drawing.Drawing2D.HatchStyle.SmallConfetti, 1379582820);
        AddHatchStyle(StringTable.GetString(1247389535), System.Drawing.Drawing2D.HatchStyle.SmallGrid, -1324759092);
        AddHatchStyle(StringTable.GetString(1247389518), System.Drawing.Drawing2D.HatchStyle.SolidDiamond, 1673964194);
        AddHatchStyle(StringTable.GetString(1247258177), System.Drawing.Drawing2D.HatchStyle.Sphere, -1815305409);
        AddHatchStyle(StringTable.GetString(1247258134), System.Drawing.Drawing2D.HatchStyle.Trellis, 1984576894);
        AddHatchStyle(StringTable.GetString(1247389490), System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, 0);
        AddHatchStyle(StringTable.GetString(1247751489), System.Drawing.Drawing2D.HatchStyle.Vertical, 0);
        AddHatchStyle(StringTable.GetString(1247261319), System.Drawing.Drawing2D.HatchStyle.Wave, 652020124);
        AddHatchStyle(StringTable.GetString(1247389476), System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal, 136926604);
        AddHatchStyle(StringTable.GetString(1247389447), System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal, 1944184317);
        AddHatchStyle(StringTable.GetString(1247258172), System.Drawing.Drawing2D.HatchStyle.Weave, -1278091726);
        AddHatchStyle(StringTable.GetString(1247389420), System.Drawing.Drawing2D.HatchStyle.ZigZag, -1753090367);
        // mCrossHatchName is read from this same string id. When the lower-cased name equals it,
        // AddHatchStyle adds the entry only to mHatchStyleHashes. A texture hashing to this value
        // is then turned back into Cross by the name check in ParseHatchStyleBytes, and
        // FormatHatchStyle returns this name for Cross.
        AddHatchStyle(StringTable.GetString(1247391547), System.Drawing.Drawing2D.HatchStyle.Cross, -550909115);
    }


    /// <summary>
    /// Content kinds hold one name, mapped to 4, so the result is 4 for that name and the -1
    /// fallback for any other text, including text given for other IndentState values.
    /// </summary>
    internal static IndentState ParseContentKind(string d)
    {
        return (IndentState)mContentKinds.GetIdOrDefault(d, -1);
    }

    internal static string FormatContentKind(IndentState d)
    {
        // Only value 4 has a name here, so every other value is looked up with string.Empty as its
        // fallback.
        return mContentKinds.GetNameOrDefault((int)d, string.Empty);
    }

    /// <summary>
    /// Formats a content kind that arrives boxed as object.
    /// </summary>
    internal static string FormatBoxedValue(object d)
    {
        // Null is treated like content kind 4: the returned string is the one registered for 4.
        if (d == null)
            return StringTable.GetString(1247322929);

        // The is-int test passes only for a boxed int. A boxed IndentState is not an int to this
        // test, so passing one throws.
        if (!(d is int))
        {
            throw new InvalidOperationException(StringTable.GetString(1247389406));
        }

        // Unboxes to int, then casts to IndentState. For example, a boxed 4 yields the same text
        // as null, and any other int goes to the lookup with its string.Empty fallback.
        return FormatContentKind((IndentState)(int)d);
    }

    internal static TokenKind3 ParseChartKind(string d)
    {
        // Unmatched text falls back to 0. Because every id from 0 to 16 is registered, 0 is itself
        // a named chart kind.
        return (TokenKind3)mChartKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatChartKind(TokenKind3 d)
    {
        return mChartKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static WeightKind2 ParseFieldKind(string d)
    {
        // The fallback 1 is the first field-kind entry, so unmatched text parses as that kind.
        return (WeightKind2)mFieldKinds.GetIdOrDefault(d, 1);
    }

    internal static string FormatFieldKind(WeightKind2 d)
    {
        return mFieldKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static MarkerState ParseBorderKind(string d)
    {
        // The fallback 0 is one of the six registered border kinds.
        return (MarkerState)mBorderKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatBorderKind(MarkerState d)
    {
        return mBorderKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.HorizontalRuleAlignment ParseHorizontalRuleAlignment(string d)
    {
        // The fallback 0 is the first registered horizontal-rule alignment.
        return (ZenbeMex.Drawing.HorizontalRuleAlignment)mHorizontalRuleAlignments.GetIdOrDefault(d, 0);
    }

    internal static string FormatHorizontalRuleAlignment(ZenbeMex.Drawing.HorizontalRuleAlignment d)
    {
        return mHorizontalRuleAlignments.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.TextPathAlignment ParseTextPathAlignment(string d)
    {
        // The fallback 2 belongs to the first text-path entry, whose string the horizontal-rule
        // table registers as 0.
        return (ZenbeMex.Drawing.TextPathAlignment)mTextPathAlignments.GetIdOrDefault(d, 2);
    }

    internal static string FormatTextPathAlignment(ZenbeMex.Drawing.TextPathAlignment d)
    {
        return mTextPathAlignments.GetNameOrDefault((int)d, string.Empty);
    }

    internal static JwuKind ParseShapeFillKind(string d)
    {
        // The fallback 0 is the first registered shape fill kind.
        return (JwuKind)mShapeFillKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatShapeFillKind(JwuKind d)
    {
        return mShapeFillKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.LineStyle ParseLineStyle(string d)
    {
        // The fallback 0 is the first line-style entry. Because of the gap at 4, no text parses to
        // 4.
        return (ZenbeMex.LineStyle)mLineStyles.GetIdOrDefault(d, 0);
    }

    internal static string FormatLineStyle(ZenbeMex.LineStyle d)
    {
        // A LineStyle of 4, or any value above 27, has no entry and gets string.Empty.
        return mLineStyles.GetNameOrDefault((int)d, string.Empty);
    }

    internal static TextDirection ParseTextDirection(string d)
    {
        // The fallback 3 lies outside the registered 0 to 2, so formatting what unmatched text
        // parses to also yields string.Empty rather than a name.
        return (TextDirection)mTextDirections.GetIdOrDefault(d, 3);
    }

    internal static string FormatTextDirection(TextDirection d)
    {
        return mTextDirections.GetNameOrDefault((int)d, string.Empty);
    }

    internal static GroupState ParseObjectKind(string d)
    {
        // Object kinds cover 0 to 4, and the fallback is 0.
        return (GroupState)mObjectKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatObjectKind(GroupState d)
    {
        return mObjectKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.DashStyle ParseDashStyle(string d)
    {
        // Dash styles cover 0 to 10, and unmatched text falls back to 0.
        return (ZenbeMex.Drawing.DashStyle)mDashStyles.GetIdOrDefault(d, 0);
    }

    internal static string FormatDashStyle(ZenbeMex.Drawing.DashStyle d)
    {
        return mDashStyles.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.JoinStyle ParseJoinStyle(string d)
    {
        // The fallback 2 is the id of the first join-style entry.
        return (ZenbeMex.Drawing.JoinStyle)mJoinStyles.GetIdOrDefault(d, 2);
    }

    internal static string FormatJoinStyle(ZenbeMex.Drawing.JoinStyle d)
    {
        return mJoinStyles.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.ShapeLineStyle ParseShapeLineStyle(string d)
    {
        // The fallback 0 is the first shape line style, whose string is also line style 1 in the
        // other table.
        return (ZenbeMex.Drawing.ShapeLineStyle)mShapeLineStyles.GetIdOrDefault(d, 0);
    }

    internal static string FormatShapeLineStyle(ZenbeMex.Drawing.ShapeLineStyle d)
    {
        return mShapeLineStyles.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.EndCap ParseEndCap(string d)
    {
        // The fallback 2 is the id of the first end-cap entry.
        return (ZenbeMex.Drawing.EndCap)mEndCaps.GetIdOrDefault(d, 2);
    }

    internal static string FormatEndCap(ZenbeMex.Drawing.EndCap d)
    {
        return mEndCaps.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.ArrowWidth ParseArrowWidth(string d)
    {
        // The fallback 1 matches the middle width entry, whose string is also the middle arrow
        // length.
        return (ZenbeMex.Drawing.ArrowWidth)mArrowWidths.GetIdOrDefault(d, 1);
    }

    internal static string FormatArrowWidth(ZenbeMex.Drawing.ArrowWidth d)
    {
        return mArrowWidths.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.ArrowLength ParseArrowLength(string d)
    {
        // The fallback 1 matches the middle length entry, shared with arrow widths.
        return (ZenbeMex.Drawing.ArrowLength)mArrowLengths.GetIdOrDefault(d, 1);
    }

    internal static string FormatArrowLength(ZenbeMex.Drawing.ArrowLength d)
    {
        return mArrowLengths.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.ArrowType ParseArrowType(string d)
    {
        // The fallback 0 is the arrow type whose string heads several other tables.
        return (ZenbeMex.Drawing.ArrowType)mArrowTypes.GetIdOrDefault(d, 0);
    }

    internal static string FormatArrowType(ZenbeMex.Drawing.ArrowType d)
    {
        return mArrowTypes.GetNameOrDefault((int)d, string.Empty);
    }

    internal static CommentKind ParseCommentKind(string d)
    {
        // The fallback 0 is the comment kind whose string FormatAlignmentKind also returns for
        // TopLeft.
        return (CommentKind)mCommentKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatCommentKind(CommentKind d)
    {
        return mCommentKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ParagraphKind ParseParagraphKind(string d)
    {
        // The fallback is 0, the first of the three paragraph kinds.
        return (ParagraphKind)mParagraphKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatParagraphKind(ParagraphKind d)
    {
        return mParagraphKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ChannelKind2 ParseTabKind(string d)
    {
        // Tab kinds cover 0 to 2, and the fallback is 0.
        return (ChannelKind2)mTabKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatTabKind(ChannelKind2 d)
    {
        return mTabKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static WorkStage ParseListKind(string d)
    {
        // List kinds cover 0 to 5, and the fallback is 0.
        return (WorkStage)mListKinds.GetIdOrDefault(d, 0);
    }

    internal static string FormatListKind(WorkStage d)
    {
        return mListKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static SectionKind ParseSectionKind(string d)
    {
        // The fallback 2 is the first section entry. Because nothing is registered for 0, a
        // SectionKind of 0 is neither parsed from text nor given a name.
        return (SectionKind)mSectionKinds.GetIdOrDefault(d, 2);
    }

    internal static string FormatSectionKind(SectionKind d)
    {
        return mSectionKinds.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.LayoutFlow ParseLayoutFlow(string d)
    {
        // The fallback 0 is the first layout-flow entry.
        return (ZenbeMex.Drawing.LayoutFlow)mLayoutFlows.GetIdOrDefault(d, 0);
    }

    internal static string FormatLayoutFlow(ZenbeMex.Drawing.LayoutFlow d)
    {
        return mLayoutFlows.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.TextBoxAnchor ParseTextBoxAnchor(string d)
    {
        // The fallback 0 is the first of the ten anchors.
        return (ZenbeMex.Drawing.TextBoxAnchor)mTextBoxAnchors.GetIdOrDefault(d, 0);
    }

    internal static string FormatTextBoxAnchor(ZenbeMex.Drawing.TextBoxAnchor d)
    {
        return mTextBoxAnchors.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.TextBoxWrapMode ParseTextBoxWrapMode(string d)
    {
        // The fallback is 0; only 0 and 2 are named.
        return (ZenbeMex.Drawing.TextBoxWrapMode)mTextBoxWrapModes.GetIdOrDefault(d, 0);
    }

    internal static string FormatTextBoxWrapMode(ZenbeMex.Drawing.TextBoxWrapMode d)
    {
        return mTextBoxWrapModes.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.WrapSide ParseWrapSide(string d)
    {
        // Both the empty-string entry and unmatched text give 0.
        return (ZenbeMex.Drawing.WrapSide)mWrapSides.GetIdOrDefault(d, 0);
    }

    internal static string FormatWrapSide(ZenbeMex.Drawing.WrapSide d)
    {
        return mWrapSides.GetNameOrDefault((int)d, string.Empty);
    }

    internal static LinkState ParseCellKind(string d)
    {
        // The fallback 3 is the cell kind whose string also heads the wrap types.
        return (LinkState)mCellKinds.GetIdOrDefault(d, 3);
    }

    internal static string FormatCellKind(LinkState d)
    {
        return mCellKinds.GetNameOrDefault((int)d, string.Empty);
    }

    /// <summary>
    /// Only Top and Center get a name. None and every other value format as string.Empty.
    /// </summary>
    internal static string FormatTextKind(ShapeGeometry5 d)
    {
        switch (d)
        {
            case ShapeGeometry5.Top: return StringTable.GetString(1247788272);
            case ShapeGeometry5.Center: return StringTable.GetString(1247389347);
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Inverse of FormatTextKind using case-sensitive ordinal ==. Any other text, including null,
    /// gives None. A format-then-parse round trip keeps Top and Center and turns every other value
    /// into None.
    /// </summary>
    internal static ShapeGeometry5 ParseTextKind(string d)
    {
        if (d == StringTable.GetString(1247788272))
            return ShapeGeometry5.Top;
        if (d == StringTable.GetString(1247389347))
            return ShapeGeometry5.Center;
        return ShapeGeometry5.None;
    }

    /// <summary>
    /// The fallback -1 lies outside the registered 0 to 6.
    /// </summary>
    internal static ImageState ParsePositionKind(string d)
    {
        return (ImageState)mPositionKinds.GetIdOrDefault(d, -1);
    }

    internal static string FormatPositionKind(ImageState d)
    {
        return mPositionKinds.GetNameOrDefault((int)d, string.Empty);
    }

    /// <summary>
    /// Several values share one string: CenterLeft and BottomLeft share one, and CenterRight,
    /// TopRight and Right share another. Values not listed format as string.Empty.
    /// </summary>
    internal static string FormatAlignmentKind(ToneKind d)
    {
        switch (d)
        {
            case ToneKind.TopLeft: return StringTable.GetString(1247257348);
            case ToneKind.CenterLeft:
            case ToneKind.BottomLeft: return StringTable.GetString(1247389342);
            case ToneKind.CenterRight:
            case ToneKind.TopRight:
            case ToneKind.Right: return StringTable.GetString(1247209041);
            case ToneKind.BottomCenter: return StringTable.GetString(1247210993);
            case ToneKind.BottomRight: return StringTable.GetString(1247262717);
            case ToneKind.TopCenter: return StringTable.GetString(1247594983);
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Returns one value per string, in the order the checks appear. A round trip therefore turns
    /// CenterLeft into BottomLeft, and CenterRight or Right into TopRight. Values that formatted as
    /// string.Empty come back as TopLeft through the last return.
    /// </summary>
    internal static ToneKind ParseAlignmentKind(string d)
    {
        // The checks use case-sensitive ==, and null matches none of them.
        if (d == StringTable.GetString(1247257348))
            return ToneKind.TopLeft;
        if (d == StringTable.GetString(1247389342))
            return ToneKind.BottomLeft;
        if (d == StringTable.GetString(1247209041))
            return ToneKind.TopRight;
        if (d == StringTable.GetString(1247210993))
            return ToneKind.BottomCenter;
        if (d == StringTable.GetString(1247262717))
            return ToneKind.BottomRight;
        if (d == StringTable.GetString(1247594983))
            return ToneKind.TopCenter;
        // Unmatched text gets TopLeft, the same result as the first string.
        return ToneKind.TopLeft;
    }

    internal static ZenbeMex.Drawing.FlipOrientation ParseFlipOrientation(string d)
    {
        // The fallback 0 has no registered name, because flip orientations start at 1.
        return (ZenbeMex.Drawing.FlipOrientation)mFlipOrientations.GetIdOrDefault(d, 0);
    }

    internal static string FormatFlipOrientation(ZenbeMex.Drawing.FlipOrientation d)
    {
        return mFlipOrientations.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ZenbeMex.Drawing.WrapType ParseWrapType(string d)
    {
        // The fallback 3 is the id of the first wrap-type entry.
        return (ZenbeMex.Drawing.WrapType)mWrapTypes.GetIdOrDefault(d, 3);
    }

    internal static string FormatWrapType(ZenbeMex.Drawing.WrapType d)
    {
        // None and Inline are caught before the lookup, so they format as string.Empty whatever
        // names the table holds for their values.
        if (d == ZenbeMex.Drawing.WrapType.None || d == ZenbeMex.Drawing.WrapType.Inline)
            return string.Empty;

        return mWrapTypes.GetNameOrDefault((int)d, string.Empty);
    }

    internal static ColorIndex2 ParseImageKind(string d)
    {
        // The fallback -1 lies outside both registered ranges.
        return (ColorIndex2)mImageKinds.GetIdOrDefault(d, -1);
    }

    internal static string FormatImageKind(ColorIndex2 d)
    {
        return mImageKinds.GetNameOrDefault((int)d, string.Empty);
    }

    /// <summary>
    /// Turns a HatchStyle back into the name its image hash was registered under, so Cross uses a
    /// special path.
    /// </summary>
    internal static string FormatHatchStyle(System.Drawing.Drawing2D.HatchStyle d)
    {
        // Cross is answered from mCrossHatchName directly, because AddHatchStyle keeps that name
        // out of mHatchStyles. The other Cross name is in mHatchStyles, but it is not what this
        // method returns.
        if (d == System.Drawing.Drawing2D.HatchStyle.Cross)
            return mCrossHatchName;

        // Every other style uses mHatchStyles, and unregistered values get string.Empty.
        return mHatchStyles.GetNameOrDefault((int)d, string.Empty);
    }

    /// <summary>
    /// Finds a hatch style from encoded image bytes by hashing the decoded pixels; the bytes carry
    /// no name that is read here.
    /// </summary>
    internal static System.Drawing.Drawing2D.HatchStyle ParseHatchStyleBytes(byte[] d)
    {
        // Null returns before any Bitmap2 is created.
        if (d == null)
            return System.Drawing.Drawing2D.HatchStyle.Horizontal; // It has value 0

        // The bitmap is disposed in finally, so it is released whether ReadTexture returns or
        // throws. An exception from ReadTexture still propagates.
        Bitmap2 bitmap = new Bitmap2(d);
        EncodedTexture texture;

        try
        {
            texture = bitmap.ReadTexture(true);
        }
        finally { ((IDisposable)bitmap).Dispose(); }

        // The pixels are digested and then reduced to an int with GetHashCode. This int is the key
        // matched against the hashes passed to AddHatchStyle.
        int hashCode = DigestHelper.ComputeHash(texture.GetPixels()).GetHashCode();
        // The name found for the hash is lower-cased before both comparisons below. A hash with no
        // entry gives string.Empty.
        string name = mHatchStyleHashes.GetNameOrDefault(hashCode, string.Empty).ToLower();
        // The Cross check must come first, because the hashed Cross name has no entry in
        // mHatchStyles and the lookup below would not give Cross for it.
        if (name == mCrossHatchName)
            return System.Drawing.Drawing2D.HatchStyle.Cross;

        // Any other name is looked up with 0 as the fallback, and 0 is HatchStyle.Horizontal. This
        // also covers a hash that had no entry.
        return (System.Drawing.Drawing2D.HatchStyle)mHatchStyles.GetIdOrDefault(name, 0);
    }

    /// <summary>
    /// Combines hatch detection with FillMappings.PatternFromHatchStyle, so null bytes give
    /// whatever pattern that method maps Horizontal to.
    /// </summary>
    internal static ZenbeMex.Drawing.PatternType ParsePatternType(byte[] d)
    {
        return FillMappings.PatternFromHatchStyle(ParseHatchStyleBytes(d));
    }

    /// <summary>
    /// Maps a linked integer code to its pattern kind through Forward, passing 3 as the fallback.
    /// For example, 4141 gives 5 and 127 gives 0.
    /// </summary>
    internal static PatternKind ConvertIntToPatternKind(int d)
    {
        return (PatternKind)mPatternKinds.Forward(d, 3);
    }

    /// <summary>
    /// Registers one hatch style. It is private and called only by the static constructor.
    /// </summary>
    private static void AddHatchStyle(string d, System.Drawing.Drawing2D.HatchStyle e, int x)
    {
        // Only d is lower-cased, so a name is skipped only when its lower-case form equals
        // mCrossHatchName. That name is handled by FormatHatchStyle and by the Cross check in
        // ParseHatchStyleBytes instead.
        if (d.ToLower() != mCrossHatchName)
        {
            mHatchStyles.Add(d, (int)e);
        }
        // A hash of 0 means the name has no pixel hash, so it is kept out of mHatchStyleHashes.
        // The six zero-hash calls rely on this.
        if (x != 0)
        {
            mHatchStyleHashes.Add(d, x);
        }
    }

    /// <summary>
    /// The tables are created by field initializers, which run before the static constructor body
    /// fills them. Each table is private and filled only there.
    /// </summary>
    private static readonly SymbolTable mContentKinds = new SymbolTable();
    private static readonly SymbolTable mChartKinds = new SymbolTable();
    private static readonly SymbolTable mFieldKinds = new SymbolTable();
    private static readonly SymbolTable mBorderKinds = new SymbolTable();
    private static readonly SymbolTable mHorizontalRuleAlignments = new SymbolTable();
    private static readonly SymbolTable mTextPathAlignments = new SymbolTable();
    private static readonly SymbolTable mShapeFillKinds = new SymbolTable();
    private static readonly SymbolTable mLineStyles = new SymbolTable();
    private static readonly SymbolTable mTextDirections = new SymbolTable();
    private static readonly SymbolTable mObjectKinds = new SymbolTable();
    /// <summary>
    /// The only table built with a false argument; the others use the parameterless constructor.
    /// </summary>
    private static readonly SymbolTable mDashStyles = new SymbolTable(false);
    private static readonly SymbolTable mJoinStyles = new SymbolTable();
    private static readonly SymbolTable mShapeLineStyles = new SymbolTable();
    private static readonly SymbolTable mEndCaps = new SymbolTable();
    private static readonly SymbolTable mArrowWidths = new SymbolTable();
    private static readonly SymbolTable mArrowLengths = new SymbolTable();
    private static readonly SymbolTable mArrowTypes = new SymbolTable();
    private static readonly SymbolTable mCommentKinds = new SymbolTable();
    private static readonly SymbolTable mParagraphKinds = new SymbolTable();
    private static readonly SymbolTable mTabKinds = new SymbolTable();
    private static readonly SymbolTable mListKinds = new SymbolTable();
    private static readonly SymbolTable mSectionKinds = new SymbolTable();
    private static readonly SymbolTable mLayoutFlows = new SymbolTable();
    private static readonly SymbolTable mTextBoxAnchors = new SymbolTable();
    private static readonly SymbolTable mTextBoxWrapModes = new SymbolTable();
    private static readonly SymbolTable mWrapSides = new SymbolTable();
    private static readonly SymbolTable mCellKinds = new SymbolTable();
    private static readonly SymbolTable mPositionKinds = new SymbolTable();
    private static readonly SymbolTable mFlipOrientations = new SymbolTable();
    private static readonly SymbolTable mWrapTypes = new SymbolTable();
    private static readonly SymbolTable mImageKinds = new SymbolTable();
    /// <summary>
    /// Name-to-HatchStyle table, read by FormatHatchStyle and ParseHatchStyleBytes. It never holds
    /// the entry whose lower-cased name equals mCrossHatchName.
    /// </summary>
    private static readonly SymbolTable mHatchStyles = new SymbolTable();
    /// <summary>
    /// Name-to-hash table, searched by hash in ParseHatchStyleBytes. It holds only entries whose
    /// hash was nonzero.
    /// </summary>
    private static readonly SymbolTable mHatchStyleHashes = new SymbolTable();
    /// <summary>
    /// Integer-to-integer links for ConvertIntToPatternKind, filled with Link in the static
    /// constructor.
    /// </summary>
    private static readonly BidirectionalMap mPatternKinds = new BidirectionalMap();
    /// <summary>
    /// Read from the same string id as the last AddHatchStyle call. It is initialized before the
    /// static constructor body runs, which AddHatchStyle depends on when it compares names.
    /// </summary>
    private static readonly string mCrossHatchName = StringTable.GetString(1247391547);
}
