/*
 * Turns the text content of a drawing element into positioned text shapes and adds them to a
 * FontResolver3 context. LayoutRun brackets the work with PushElement/PopElement, applies the
 * element's typeface, transform and offsets in SetBiDiState, and walks the children in
 * MakeSdoShape, recursing into groups. Each text node has its whitespace collapsed and a trailing
 * separator held back until the next text is known. The text is then split into direction runs and
 * single-font parts, and each part becomes a ShapeNode2 at the running pen position
 * (mCurrentXOffset, mCurrentYOffset), which advances by the part's width. Shapes also enter
 * mSdoSequence, so each new shape's anchor type can pull the shapes back to the latest root entry.
 * Pen, pending separator and sequence are instance state, so one run must finish before another
 * starts.
 */
using ZenbeMex;
using ZenbeMex.Shaping;
using ZenbeMex.XAttr;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

/// <summary>
/// Lays out the text nodes of a drawing element as positioned text shapes.
/// </summary>
internal sealed class LineLayoutBuilder
{
    /// <summary>
    /// Creates a new builder that adds its shapes to the specified context.
    /// </summary>
    /// <param name="shapeContext">The context that receives the shapes.</param>
    internal LineLayoutBuilder(FontResolver3 shapeContext, IStyledFontFactory metafileGdiGdiCore, ITextShaperFactory textShaperFactory)
    {
        mShapeContext = shapeContext;
        mMetafileGdiGdiCore = metafileGdiGdiCore;
        mTextShaperFactory = textShaperFactory;
    }


    /// <summary>
    /// Lays out the children of the specified node and adds the resulting shapes to the context.
    /// </summary>
    /// <param name="skyDrawObject">The node to lay out.</param>
    internal void LayoutRun(ElementNode5 skyDrawObject)
    {
        mShapeContext.PushElement(true);
        SetBiDiState(skyDrawObject);
        MakeSdoShape(skyDrawObject);
        mShapeContext.PopElement();
        // Clearing the pen, the pending separator, the cached anchor type and the sequence lets
        // the next LayoutRun start at the origin with nothing pending; a separator still deferred
        // here is never drawn.
        ResetObjectInternalState();
        mCachedStartFootRecord = null;
        mSdoSequence.Clear();
    }

    internal static double GetFontSize(ElementNode5 nsyFooDex, FontResolver3 shapeContext)
    {
        // Returns 12.0 when the size attribute is absent, and otherwise parses it with 12.0 as the
        // fallback.
        return nsyFooDex.GetAttributes()[StringTable2.Lookup(-2076936242)] == null ? 12.0 : CssValueParser.ReadDoubleProperty(shapeContext, nsyFooDex, StringTable2.Lookup(-2076936242), 12.0);
    }

    internal static FontBase CreateFont(ElementNode5 nsyFooDex, double fontSize, FontResolver2 nsyFontProvider)
    {
        // The size is narrowed to float, the family comes from the attribute bag and the style
        // from GetFontStyle.
        return nsyFontProvider.CreateLayout(nsyFooDex.GetAttributes().GetFontFamily(null, nsyFontProvider), (float)fontSize, GetFontStyle(nsyFooDex));
    }

    internal static bool IsComplexScript(ElementNode5 nsyFooDex)
    {
        // A match makes MakeSdoWord split the text as right-to-left and makes GetSgdiType swap two
        // anchor keywords.
        return nsyFooDex.GetAttributes().ValueEquals(StringTable2.Lookup(-2076940242), StringTable2.Lookup(-2076849680));
    }

    /// <summary>
    /// Handles the node type specific logic for each child of the node.
    /// </summary>
    /// <param name="skyDrawObject"></param>
    private void MakeSdoShape(ElementNode5 skyDrawObject)
    {
        // Children are dispatched by name: text nodes produce shapes, one element name is skipped
        // silently, group elements recurse through MakeSdoGroup, and any other element is dropped
        // with a DataLoss warning.
        foreach (ElementNode5 child in skyDrawObject.GetChildren3())
        {
            string name = child.GetName();
            // An empty name marks a text node; the first child goes through the per character path
            // when the parent holds position lists.
            if (name == "")
            {
                // ReferenceEquals picks the first child by identity, so only that text node is
                // split per character; later text children of the same parent take the normal path
                // even when the lists are present.
                if (CheckOptimizedMakeOption(skyDrawObject) && ReferenceEquals(child, skyDrawObject.GetChildren3()[0]))
                    MakeChildrenWithSuperSubLanguages(skyDrawObject);
                else
                    MakeSdoWords(child);
            }
            else if (name == StringTable2.Lookup(-2076663931))
            {
                continue;
            }
            else if (name == StringTable2.Lookup(-2076721100))
            {
                MakeSdoGroup(child);
            }
            else
            {
                // The message is formatted with the parent's name; the unrecognised child produces
                // no shape.
                mShapeContext.RaiseWarning(WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076663886), skyDrawObject.GetName()));
            }
        }
    }

    /// <summary>
    /// Returns the baseline shift of the node for the specified font.
    /// </summary>
    /// <param name="nsyFooDex"></param>
    /// <param name="nsyFont"></param>
    /// <returns></returns>
    private float GetXOffset(ElementNode5 nsyFooDex, FontBase nsyFont)
    {
        // Checks run in order. A length or number is read as-is. Next, the first value is tested
        // for the Super and Sub keywords, which derive a shift from the font size, half its
        // descent and the font's own script offset. A percentage then scales the font size: 50 at
        // size 12 gives 6. Anything else is 0. MakeSdoWord adds the result to GetLineSpace and
        // subtracts the sum from the shape's Y.
        PropertyItem2 nsyPosition = nsyFooDex.GetAttributes()[StringTable2.Lookup(-2076439218)];
        if (nsyPosition == null)
            return 0;
        else if (nsyPosition.IsKind(ElementKind.Length) || nsyPosition.IsKind(ElementKind.Number))
            return (float)CssValueParser.ReadDoubleProperty(mShapeContext, nsyFooDex, StringTable2.Lookup(-2076439218), 0.0);
        else if (nsyPosition.GetValues().GetFirst().Is(ValueKind3.Super))
            return -(nsyFont.GetSize() - nsyFont.GetDescent() / 2 - nsyFont.GetFontMatch().ConvertUnits((float)nsyFont.GetFontMatch().GetSuperscriptYOffset(), nsyFont.GetEmSize()));
        else if (nsyPosition.GetValues().GetFirst().Is(ValueKind3.Sub))
            return nsyFont.GetSize() + nsyFont.GetDescent() / 2 - nsyFont.GetFontMatch().ConvertUnits((float)nsyFont.GetFontMatch().GetSubscriptYOffset(), nsyFont.GetSize());
        else if (nsyPosition.IsKind(ElementKind.Percentage))
            return (float)nsyFooDex.GetAttributes().GetNumber(StringTable2.Lookup(-2076439218)) / 100f * nsyFont.GetSize();
        else 
            return 0;
    }

    /// <summary>
    /// Reads the list of numbers held by the specified attribute, or an empty array.
    /// </summary>
    /// <param name="skyDrawObject"></param>
    /// <param name="property"></param>
    private static float[] GetParametersConvertedToFloatArray(ElementNode5 skyDrawObject, string property)
    {
        string param = skyDrawObject.GetAttribute(property);
        float[] floatParams = null;

        if (StringHelper.IsValid(param))
        {
            // Only values that are numeric or contain a given substring are parsed; anything else
            // counts as no list.
            if (StringHelper.IsNumeric(param) || param.Contains(StringTable2.Lookup(-2076897292)))
                floatParams = ListParser.ParseFloats(param, false);
        }

        // Null, unparsable or empty results all collapse to the shared EmptyFloatArray, so callers
        // test Length without a null check.
        return floatParams != null && floatParams.Length >= 1 ? floatParams : EmptyFloatArray;
    }

    private static readonly float[] EmptyFloatArray = new float[0];

    /// <summary>
    /// Indicates whether the node holds per character position lists.
    /// </summary>
    /// <param name="skyDrawObject">The node to check.</param>
    private static bool CheckOptimizedMakeOption(ElementNode5 skyDrawObject)
    {
        // True when any of the four attributes yields at least one number; SetPriorValues reads
        // the same four attributes as pen offsets.
        return (GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076896511)).Length != 0 ||
                GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076317693)).Length != 0 ||
                GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076887426)).Length != 0 ||
                GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076317638)).Length != 0);
    }

    /// <summary>
    /// Handles the per character position lists.  Creates a new node for each character, which
    /// is then laid out by MakeSdoWords.
    /// </summary>
    /// <param name="skyDrawObject">A node with per character position lists.</param>
    private void MakeChildrenWithSuperSubLanguages(ElementNode5 skyDrawObject)
    {
        ElementNode5 firstSDO = skyDrawObject.GetChildren3()[0];
        float[] parLeft = GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076896511));
        float[] parRight = GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076317693));
        float[] super = GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076887426));
        float[] sub = GetParametersConvertedToFloatArray(skyDrawObject, StringTable2.Lookup(-2076317638));
        // minPar is the longest of the four lists, capped at the text length: for the text "abcde"
        // with lists of 3, 0, 2 and 0 numbers it is 3.
        int minPar = Math.Max(Math.Max(parLeft.Length, parRight.Length), Math.Max(super.Length, sub.Length));
        string text = JumpTextAtFieldBoundary(firstSDO.GetText2());
        minPar = Math.Min(minPar, text.Length);
        for (int i = 0; i < minPar; i++)
        {
            ElementNode5 newSdo = firstSDO.Clone(skyDrawObject);
            newSdo.SetAttributes(firstSDO.GetAttributes());
            // Every clone but the last gets one character and the last takes the rest, so the
            // example yields "a", "b" and "cde"; clone i gets entry i of each list that is long
            // enough to have one.
            newSdo.SetText(i < minPar - 1 ? new string(text[i], 1) : text.Substring(minPar - 1));
            if (i < parLeft.Length)
                newSdo.AddAttribute(StringTable2.Lookup(-2076896511), NumberFormatter3.ToInvariantString(parLeft[i]));
            if (i < parRight.Length)
                newSdo.AddAttribute(StringTable2.Lookup(-2076317693), NumberFormatter3.ToInvariantString(parRight[i]));
            if (i < super.Length)
                newSdo.AddAttribute(StringTable2.Lookup(-2076887426), NumberFormatter3.ToInvariantString(super[i]));
            if (i < sub.Length)
                newSdo.AddAttribute(StringTable2.Lookup(-2076317638), NumberFormatter3.ToInvariantString(sub[i]));

            // SetPriorValues reads the clone's own values and moves the pen before its text is
            // laid out.
            SetPriorValues(newSdo);
            MakeSdoWords(newSdo);
        }
    }


    /// <summary>
    /// Resets the current position and the remembered nodes.
    /// </summary>
    private void ResetObjectInternalState()
    {
        mCurrentXOffset = 0;
        mCurrentYOffset = 0;
        
        mLastEffectRecord = null;
        mLastStartFootRecord = null;
    }

    private void SetBiDiState(ElementNode5 skyDrawObject)
    {
        string currentFont = skyDrawObject.GetAttributes().GetString(StringTable2.Lookup(-2076717093));
        PathData charStyle = null;
        
        if (StringHelper.IsValid(currentFont))
            charStyle = mShapeContext.GetTypeface(currentFont);
        
        // The typeface is pushed only when the name resolves through the context; an unknown name
        // leaves the current typeface in place.
        if (charStyle != null)
            mShapeContext.GetCurrentState().PushTypeface(charStyle);   

        
        TransformMatrix parStyle = CssValueParser.ReadTransformDefault(mShapeContext, skyDrawObject, null);
        if (parStyle != null && !parStyle.IsIdentity())
            mShapeContext.GetCurrentState().PushTransform(parStyle);

        
        // An identity transform is not pushed, but any transform that was read, identity included,
        // still returns the pen to the origin and drops a pending separator.
        if (parStyle != null)
            ResetObjectInternalState();  
 
        // The element's own offsets are applied last, after any reset, so they count from the
        // origin.
        SetPriorValues(skyDrawObject);
    }


    private void SetPriorValues(ElementNode5 skyDrawObject)
    {
        // X becomes one attribute's value, falling back to the current X, plus a second attribute,
        // falling back to 0; Y is built the same way from the other two. With the pen at 40, a
        // node with only the second attribute at 5 moves it to 45; adding the first at 10 gives
        // 15.
        float xOffset = CssValueParser.ReadFloatProperty(mShapeContext, skyDrawObject, StringTable2.Lookup(-2076896511), mCurrentXOffset);
        float yOffset = CssValueParser.ReadFloatDefault(mShapeContext, skyDrawObject, StringTable2.Lookup(-2076317693), 0);
        mCurrentXOffset = xOffset + yOffset;

        float xxOffset = CssValueParser.ReadFloatProperty(mShapeContext, skyDrawObject, StringTable2.Lookup(-2076887426), mCurrentYOffset);
        float yyOffset = CssValueParser.ReadFloatDefault(mShapeContext, skyDrawObject, StringTable2.Lookup(-2076317638), 0);            
        mCurrentYOffset = xxOffset + yyOffset;
                    
        // Remembering the node lets InsertPendingSpace re-apply its offsets after a deferred
        // separator is drawn.
        mLastStartFootRecord = skyDrawObject;
    }

    private string GetSgdiType(ElementNode5 skyDrawObject, bool valueIsCached)
    {
        // Words that do not start a field reuse the cached keyword, which is null right after
        // LayoutRun; GetYOffset maps null to 0.
        if (valueIsCached)
        {

            // Only a word that starts a field reads the anchor keyword, which defaults to one
            // keyword when absent; for complex-script nodes that default and the full-width
            // keyword swap places.
            string type = skyDrawObject.GetAttributes().GetKeyword(StringTable2.Lookup(-2076721120));
            if (string.IsNullOrEmpty(type))
                type = StringTable2.Lookup(-2077014167);
            if (IsComplexScript(skyDrawObject))
            {
                if (type == StringTable2.Lookup(-2077014167))
                    type = StringTable2.Lookup(-2076934422);
                else if (type == StringTable2.Lookup(-2076934422))
                    type = StringTable2.Lookup(-2077014167);
            }
            mCachedStartFootRecord = type;

            return type;
        }
        else
            return mCachedStartFootRecord;
    }

    /// <summary>
    /// Moves the shapes of the current sequence by the anchor offset of the specified shape.
    /// </summary>
    /// <param name="lastSdo">An already processed shape.</param>
    /// <param name="word">The anchor type of the sequence.</param>
    private void UpdateXCoordinateInInsertionSequence(ShapeNode2 lastSdo, string word)
    {
        // The shift is none, half or all of the newest shape's width, chosen by the anchor
        // keyword. Every shape since the nearest entry reporting IsRoot, that entry included,
        // moves left by it, and so does the pen. The field therefore keeps ending where it began.
        // With a full-width anchor, parts of width 20 then 30 starting at X0 end at X0-50 and
        // X0-30, and the pen returns to X0; a half-width anchor centres them on X0.
        float wordWidth = GetYOffset(word, lastSdo.GetSize().Width);
        if (MathUtil.IsZero(wordWidth))
            return;
        for (int i = mSdoSequence.Count - 1; i >= 0; --i)
        {
            ContextEntry sequenceHelper = mSdoSequence[i];
            sequenceHelper.GetContext().SetPosition(new PointF(sequenceHelper.GetContext().GetPosition().X - wordWidth, sequenceHelper.GetContext().GetPosition().Y));
            
            if (mSdoSequence[i].IsRoot())
                break;
        }
        mCurrentXOffset -= wordWidth;
    }

    /// <summary>
    /// Lays out the text of a text node. A trailing space is kept back until the next text is known.
    /// </summary>
    /// <param name="textNode">A text node.</param>
    private void MakeSdoWords(ElementNode5 textNode)
    {
        // Collapsing comes first, so text that collapses to nothing is skipped and text that is
        // just the separator is only deferred.
        string text = JumpTextAtFieldBoundary(textNode.GetText2());
        if (!StringHelper.IsValid(text))
            return;

        if (text == StringTable2.Lookup(-2076895500))
        {
            DeferSpace(textNode);
            return;
        }

        // A pending separator is drawn only when the new text does not bring its own leading one;
        // otherwise it is discarded when mLastEffectRecord is cleared below.
        if (mLastEffectRecord != null && !text.StartsWith(StringTable2.Lookup(-2076895500), StringComparison.Ordinal))
        {
            float xOffset = mCurrentXOffset;
            float yOffset = mCurrentYOffset;
            InsertPendingSpace();
            // If the new text starts a field, the pen goes back to where it stood before the
            // separator was drawn, so the separator does not push the field's start.
            if (AddFieldStart(textNode, false))
            {
                mCurrentXOffset = xOffset;
                mCurrentYOffset = yOffset;
            }
        }

        mLastEffectRecord = null;
        // A trailing separator is stripped and deferred, so it is drawn only if later text follows
        // without a leading one.
        bool endsWithSpace = text.EndsWith(StringTable2.Lookup(-2076895500), StringComparison.Ordinal);
        if (endsWithSpace)
            text = text.Remove(text.Length - 1);

        MakeSdoWord(textNode, text, false);

        if (endsWithSpace)
            DeferSpace(textNode);
    }

    private void InsertPendingSpace()
    {
        // Drawing starts from the pen saved at deferral. The separator goes in as an inserted
        // word, so AddFieldStart treats it as no field start unless no shape exists yet.
        // Afterwards the offsets of the last node passed to SetPriorValues are re-applied.
        mCurrentXOffset = mLastXOffset;
        mCurrentYOffset = mLastYOffset;
        MakeSdoWord(mLastEffectRecord, StringTable2.Lookup(-2076895500), true);
        SetPriorValues(mLastStartFootRecord);
    }

    private void DeferSpace(ElementNode5 textNode)
    {
        // Saves the node whose font and colours the separator will use, and the pen position it
        // starts from.
        mLastEffectRecord = textNode;
        mLastXOffset = mCurrentXOffset;
        mLastYOffset = mCurrentYOffset;
    }

    private void MakeSdoGroup(ElementNode5 group)
    {
        // An empty group is ignored entirely, including its typeface, transform and offsets.
        if (group.GetChildren3().Count == 0)
            return;

        // A group gets its own context element only when it has the looked-up attribute or a
        // typeface name; otherwise SetBiDiState pushes onto the enclosing element's state.
        bool hasOwnState = group.HasAttribute(StringTable2.Lookup(-2076587482)) || StringHelper.IsValid(group.GetAttributes().GetString(StringTable2.Lookup(-2076717093)));
        if (hasOwnState)
            mShapeContext.PushElement(true);

        SetBiDiState(group);
        MakeSdoShape(group);

        if (hasOwnState)
            mShapeContext.PopElement();
    }

    private static double GetFontSize(PropertyBag5 attributes)
    {
        // Returns 0 when the attribute is missing, set to Auto or yields NaN; MakeSdo stores this
        // value on each shape beside the font.
        PropertyItem2 item = attributes[StringTable2.Lookup(-2076940039)];
        if (item == null)
            return 0;

        ValueKind3 value = item.GetValues().GetFirst();
        double size = value.Is(ValueKind3.Auto) ? 0 : FontSizeCalculator.GetSize(value);
        if (MathUtil.IsNaN(size))
            return 0;
        return size;
    }

    /// <summary>
    /// Collapses each run of whitespace into a single space.
    /// </summary>        
    private string JumpTextAtFieldBoundary(string word)
    {
        // Turns each whitespace run into one ' ', and input without whitespace is returned
        // unchanged. Leading whitespace survives only when a shape already exists whose text does
        // not end with the looked-up separator. For "  a\t\tb " after such a shape the result is "
        // a b "; with no shape yet it is "a b ".
        if (!CharMap.ContainsWhitespace(word))
            return word;


        StringBuilder sb = new StringBuilder(word.Length);
        int i = 0;
        while (i < word.Length && CharMap.IsWhitespace(word[i]))
            i++;

        if (i > 0 && mSdoSequence.Count > 0 && !mSdoSequence[mSdoSequence.Count - 1].GetContext().GetText().EndsWith(StringTable2.Lookup(-2076895500), StringComparison.Ordinal))
            sb.Append(' ');

        bool tabFound = false;
        for (; i < word.Length; ++i)
        {
            char c = word[i];

            if (CharMap.IsWhitespace(c))
            {
                // tabFound marks any whitespace seen since the last kept character, not only tabs;
                // its single space is written when the next visible character arrives or at the
                // end.
                tabFound = true;
            }
            else
            {
                if (tabFound)
                {
                    sb.Append(' ');
                    tabFound = false;
                }

                sb.Append(c);
            }
        }

        if (tabFound)
            sb.Append(' ');

        return sb.ToString();
    }

    private void MakeSdoWord(ElementNode5 skyDrawObject, string word, bool insertWord)
    {            
        double fontSize = GetFontSize(skyDrawObject, mShapeContext);
        FontBase font = CreateFont(skyDrawObject,  fontSize, mShapeContext.GetTextShaperFactory());
        // Foreground defaults to black and background to empty when the node sets no colour.
        ColorValue2 foreground = GetColor(skyDrawObject, StringTable2.Lookup(-2076715305), ColorValue2.Black);
        ColorValue2 background = GetColor(skyDrawObject, StringTable2.Lookup(-2076718708), ColorValue2.Empty);
        double wordRomanFontSize = GetFontSize(skyDrawObject.GetAttributes());

        // insert is true when this word starts a field; it decides whether the anchor keyword is
        // read fresh or taken from the cache.
        bool insert = AddFieldStart(skyDrawObject, insertWord);

        string includeCharSeq = GetSgdiType(skyDrawObject, insert);

        bool isRightToLeft = IsComplexScript(skyDrawObject);

        FieldRun2[] superStrings = Tokenizer.SplitRuns(word, isRightToLeft);
        Tokenizer.ReorderRuns(superStrings);
        bool endOfSuperLine = true;
        foreach (FieldRun2 superLine in superStrings)
        {
            List<TextLinePart> happyLines = MakeHappyLines(superLine.GetText(), font);
            // Parts of a right-to-left run are reversed, so the last logical part is placed first
            // as the pen moves right.
            if (superLine.IsRightToLeft())
                happyLines.Reverse();

            foreach (TextLinePart superHappyLine in happyLines)
            {
                // Only the first part of the whole word can be a root entry, and only when the
                // word starts a field, so later parts stay inside the same anchored sequence.
                ShapeNode2 sdo = MakeSdo(superHappyLine.GetText(), superHappyLine.GetFont(), superLine.IsRightToLeft(), (float)wordRomanFontSize, endOfSuperLine && insert);
                
                endOfSuperLine = false;
                // The vertical shift is the sum of GetXOffset and GetLineSpace, subtracted from Y:
                // a sum of 3 moves a shape at Y 10 to 7.
                float spaceBefore = (GetXOffset(skyDrawObject, superHappyLine.GetFont()) +
                                  GetLineSpace(skyDrawObject, superHappyLine.GetFont()));
                if (!MathUtil.IsZero(spaceBefore))
                    sdo.SetPosition(new System.Drawing.PointF(sdo.GetPosition().X, sdo.GetPosition().Y - spaceBefore));
                sdo.SetForeground(foreground);
                sdo.SetBackground(background);
                UpdateXCoordinateInInsertionSequence(sdo, includeCharSeq);
            }
        }
    }

    /// <summary>
    /// Makes a text shape from the given input
    /// </summary>
    /// <param name="word"></param>
    /// <param name="font"></param>
    /// <param name="rightToLeft"></param>
    /// <param name="fontSize"></param>
    /// <returns></returns>
    private ShapeNode2 MakeSdo(string word, FontBase font, bool rightToLeft, float fontSize, bool useKernPairsForPrecision)
    {
        Cluster[] clusters = null;
        
        float fontWidth;

        // With a shaper, the word is shaped into clusters, reversed for right-to-left and measured
        // from them. Without one, the string is reversed with UnicodeHelper2.ReverseKeepingPairs
        // and measured directly, and clusters stay null.
        if (mTextShaperFactory != null)
        {
            clusters = StylisticSetMap.ShapeText(word, font, rightToLeft, false, mTextShaperFactory);
            if (rightToLeft)
                Array.Reverse(clusters);

            fontWidth = ClusterMetrics.GetWidth(font, clusters);
        }
        else
        {
            if (rightToLeft)
                word = UnicodeHelper2.ReverseKeepingPairs(word);

            fontWidth = font.GetWidth(word);
        }


        SizeF sdoSize = new SizeF(fontWidth, font.GetLineHeight());
        
        // The shape sits at the current pen with the font's line height, and it joins the context
        // and mSdoSequence before the pen advances by its width.
        ShapeNode2 sdo = new ShapeNode2(font, ColorValue2.Empty, ColorValue2.Empty, new PointF(mCurrentXOffset, mCurrentYOffset), word, sdoSize, fontSize, rightToLeft, clusters);
        mShapeContext.AddElementNode(sdo);

        ContextEntry sdoSequence = new ContextEntry(sdo, useKernPairsForPrecision);
        mSdoSequence.Add(sdoSequence);

        mCurrentXOffset += sdoSize.Width;

        return sdo;
    }

    private bool AddFieldStart(ElementNode5 skyDrawObject, bool insertWord)
    {
        // The first shape of a run always starts a field, even for an inserted separator.
        if (mSdoSequence.Count == 0)
            return true;
        
        if (insertWord)
            return false;
        
        ElementNode5 parentNode = skyDrawObject.GetOwnerElement();
        
        // When the parent carries the first position attribute, the word starts a field only if
        // the parent has one of two element names and this node is its last child.
        if (parentNode.HasAttribute(StringTable2.Lookup(-2076896511)))
            return (parentNode.GetName() == StringTable2.Lookup(-2076721100) || parentNode.GetName() == StringTable2.Lookup(-2076721033)) && (skyDrawObject.NextSibling2 == null);
        
        // Otherwise it starts a field only when the parent is a group whose own owner carries that
        // attribute and the parent is effectively the owner's last child.
        return (parentNode.GetName() == StringTable2.Lookup(-2076721100) && parentNode.GetOwnerElement().HasAttribute(StringTable2.Lookup(-2076896511)) && IsStartOffsetNotLastChild(parentNode));
    }
      
    private bool IsStartOffsetNotLastChild(ElementNode5 skyDrawObject)
    {
        // Counts as last when there is no next sibling, or when the only following sibling is a
        // text node whose collapsed text is not valid.
        ElementNode5 nextSibling = skyDrawObject.NextSibling2;
        if (nextSibling == null)
            return true;
        return nextSibling.IsTextNode() && (!StringHelper.IsValid(JumpTextAtFieldBoundary(nextSibling.GetText2())) && nextSibling.NextSibling2 == null);
    }

    /// <summary>
    /// Splits a word into parts that are each drawn with a single font.
    /// Parts that the font cannot show get a fallback font.
    /// </summary>
    /// <param name="word">The word to process</param>
    /// <param name="font">The font of the word</param>
    /// <returns>The parts of the word</returns>
    private List<TextLinePart> MakeHappyLines(string word, FontBase font)
    {
        LayoutSourceAdapter formattedText = new LayoutSourceAdapter(word, font);
        List<TextLinePart> happyLines = new List<TextLinePart>();
        TextLinePart happyLine = null;
        // Segments needing a fallback get a font chosen by their first code point, and
        // neighbouring segments whose fonts share a font key merge into one part. When no fallback
        // is found the original font is returned, so that segment merges with its neighbours.
        while (formattedText.MoveNext())
        {
            string nextLine = formattedText.GetCurrent();
            FontBase newFont = formattedText.IsFallbackNeeded() ? GetSpacedOutFont(font, nextLine) : font;

            if (happyLine == null)
            {
                happyLine = new TextLinePart(nextLine, newFont);
                happyLines.Add(happyLine);
            }
            else if (happyLine.GetFont().GetFontKey() == newFont.GetFontKey())
            {
                happyLine.Append(nextLine);
            }
            else
            {
                happyLine = new TextLinePart(nextLine, newFont);
                happyLines.Add(happyLine);
            }
        }

        return happyLines;
    }

    private FontBase GetSpacedOutFont(FontBase font, string substring)
    {
        // A found match keeps the original size and style and only swaps the font match.
        FontMatch spacedOutFontParams = ((IFontFactory)mMetafileGdiGdiCore).FindFont(font.GetFontMatch(), UnicodeHelper2.GetCodePointAt(substring, 0), true);
        if (spacedOutFontParams != null)
            return new FontBase(font.GetSize(), font.GetStyle(), spacedOutFontParams);
        return font;
    }

    /// <summary>
    /// Gets the vertical shift for the baseline alignment of the node.
    /// </summary>
    /// <param name="skyDrawObject">The node to check.</param>
    /// <returns>The vertical shift, zero if not specified</returns>
    private static float GetLineSpace(ElementNode5 skyDrawObject, FontBase font)
    {
        // Each recognised keyword derives an offset from the font's size, line height and descent.
        // With size 12 and descent 3 the first gives -3, the fourth -9 and the last two 3. Missing
        // or unrecognised keywords give 0.
        string alignment = skyDrawObject.GetAttributes().GetKeyword(StringTable2.Lookup(-2076426319));
        
        if (!StringHelper.IsValid(alignment))
            return 0;

        if (alignment == StringTable2.Lookup(-2076430504))
            return -(font.GetSize() / 2 - font.GetDescent());
        if (alignment == StringTable2.Lookup(-2076432570))
            return -(font.GetLineHeight() / 2 - font.GetDescent());
        if (alignment == StringTable2.Lookup(-2076432538))
            return -font.GetSize() / 2;
        if (alignment == StringTable2.Lookup(-2076432501))
            return -font.GetSize() + font.GetDescent();
        if (alignment == StringTable2.Lookup(-2076433829))
            return -(font.GetLineHeight() - font.GetDescent());
        if (alignment == StringTable2.Lookup(-2076432528) || alignment == StringTable2.Lookup(-2076433844))
            return font.GetDescent();

        return 0;
    }
    
    private static ColorValue2 GetColor(ElementNode5 skyDrawObject, string keyName, ColorValue2 defaultColor)
    {
        ColorValue2 foreColor = null;
        // The attribute is resolved only when present and not the single None value; an unresolved
        // value falls back to the default.
        if (skyDrawObject.GetAttributes()[keyName] != null && !skyDrawObject.GetAttributes()[keyName].GetValues().IsSingle(ValueKind3.None))
            foreColor = CssValueParser.ResolveStyleValue(skyDrawObject, keyName);
        if (foreColor == null)
            foreColor = defaultColor;
        if (!foreColor.IsEmpty())
        {
            // Opacity comes from the attribute named keyName plus a suffix. Only values from 0 up
            // to but excluding 1 change the alpha, so 0.5 gives 127; empty colours are left as
            // they are.
            double opacity = CssValueParser.ReadOpacity(skyDrawObject, keyName + StringTable2.Lookup(-2076663852));
            if (opacity >= 0 && opacity < 1.0)
                foreColor = new ColorValue2((int)(255 * opacity), foreColor);
        }
        return foreColor;
    }

    /// <summary>
    /// Converts the font attributes of the node into a System font style.
    /// </summary>
    /// <param name="skyDrawObject">The node to read.</param>
    private static FontStyle GetFontStyle(ElementNode5 skyDrawObject)
    {
        FontStyle fontStyle = FontStyle.Regular;
        
        if (skyDrawObject.GetAttributes().ValueEquals(StringTable2.Lookup(-2076939897), StringTable2.Lookup(-2076720490)))
            fontStyle |= FontStyle.Italic;
        
        fontStyle = GetFontSplitStyle(skyDrawObject, fontStyle);

        PropertyItem2 effect = skyDrawObject.GetAttributes()[StringTable2.Lookup(-2076432196)];
        
        if (effect != null)
        {
            // Underline and line-through may both be listed, and then both flags are set.
            if (effect.GetValues().Contains(ValueKind3.Underline))
                fontStyle |= FontStyle.Underline;

            if (effect.GetValues().Contains(ValueKind3.LineThrough))
                fontStyle |= FontStyle.Strikeout;
        }

        return fontStyle;
    }

    private static FontStyle GetFontSplitStyle(ElementNode5 skyDrawObject, FontStyle fontStyle)
    {
        // Bold comes from the Bold or Bolder keyword or a number of 600 or more, so 600 is bold
        // and 500 is not; other value kinds leave the style unchanged.
        PropertyItem2 skySplit = skyDrawObject.GetAttributes()[StringTable2.Lookup(-2076939850)];
        if (skySplit == null)
            return fontStyle;
        
        ValueKind3 parameter = skySplit.GetValues().GetFirst();
        switch (parameter.GetKind())
        {
            case ElementKind.Keyword:
                if (parameter.Is(ValueKind3.Bold) || parameter.Is(ValueKind3.Bolder)) 
                    fontStyle |= FontStyle.Bold;
                break;
            case ElementKind.Number:
                if (parameter.GetNumber() >= 600)
                    fontStyle |= FontStyle.Bold;
                break;
        }
        return fontStyle;
    }

    private static float GetYOffset(string yOffset, float controlHeigth)
    {
        // The half-width keyword gives half the width and the full-width keyword all of it; the
        // default keyword, null and anything else give 0.
        if (yOffset == StringTable2.Lookup(-2076430504))
            return controlHeigth / 2.0f;
        else if (yOffset == StringTable2.Lookup(-2076934422))
            return controlHeigth;
        else if (yOffset == StringTable2.Lookup(-2077014167))
            return 0;
        else
            return 0;
    }

    //=======  Shared Member Variables ======================//
    private readonly ITextShaperFactory mTextShaperFactory;
    /// <summary>
    /// Pen position where MakeSdo places the next shape; each shape's width advances X and anchor
    /// shifts pull it back.
    /// </summary>
    private float mCurrentXOffset;
    private float mCurrentYOffset;
    /// <summary>
    /// Anchor keyword of the current field, set by the word that starts the field.
    /// </summary>
    private string mCachedStartFootRecord;
    [LinkAttribute]
    private readonly FontResolver3 mShapeContext;
    private readonly IStyledFontFactory mMetafileGdiGdiCore;
    /// <summary>
    /// Shapes of this run, oldest first; the anchor shift walks it backward, and its last entry
    /// decides leading whitespace in JumpTextAtFieldBoundary.
    /// </summary>
    private readonly List<ContextEntry> mSdoSequence = new List<ContextEntry>();

    /// <summary>
    /// Node most recently passed to SetPriorValues.
    /// </summary>
    private ElementNode5 mLastStartFootRecord;
    /// <summary>
    /// Pen position saved when the separator was deferred.
    /// </summary>
    private float mLastXOffset;
    private float mLastYOffset;

    /// <summary>
    /// Node whose separator is pending, or null when none is.
    /// </summary>
    private ElementNode5 mLastEffectRecord;
}
