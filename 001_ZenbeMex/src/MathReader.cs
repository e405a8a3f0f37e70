/*
 * Builds a tree of math nodes from a token stream by recursive descent. ReadMathDocument opens a
 * text node, and ReadMathObject matches each child element name to a builder that creates the
 * node, reads its parts and properties, and recurses for nested content. Every builder that opens
 * a node with SetPen or SetPenAndBrush closes it with ResetBorder before returning, so the nesting
 * of nodes follows the nesting of elements. Each builder captures the brush with GetBrush before
 * opening its node and passes it to its property readers. Those readers restore it with SetBrush
 * on the element compared with StringTable.Get(1247595843). The helpers at the end clamp numbers,
 * map enums and pick characters, and they try a list of code pages to re-read text as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex.Math;

/// <summary>
/// Holds no fields of its own; all parse state travels through the IBorderSetter context and the
/// TokenReader3 it hands out from GetBrushResult.
/// </summary>
internal static class MathReader
{
    #region MathObject's child nodes parsing

    /// <summary>
    /// Opens a MathTextNode as the current pen and walks the element's children. One child name
    /// goes to ReadOMath and another to ReadRuns, which only sets the paragraph's justification.
    /// The ResetBorder at the end closes the text node opened here.
    /// </summary>
    internal static void ReadMathDocument(IBorderSetter context)
    {
        MathTextNode paragraph = new MathTextNode();
        context.SetPen(paragraph);


        TokenReader3 reader = context.GetBrushResult();
        reader.MoveToContent();
        // Each pass handles one child reported by ReadNextElement for this tag; unmatched children
        // are skipped so the loop keeps advancing instead of re-reading them.
        while (reader.ReadNextElement(StringTable.Get(1247595877)))
        {
            string name = reader.GetLocalName();
            // ReadOMath works through the context, not through the local paragraph, so its
            // OMathObject is opened while the MathTextNode set above is still the current pen.
            if (name == StringTable.Get(1247595881))
                ReadOMath(context);
            else if (name == StringTable.Get(1247786074))
                ReadRuns(reader, paragraph);
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    internal static void ReadOMath(IBorderSetter context)
    {
        // Passing the same tag as both the element name and the stop tag makes ReadMathObject read
        // until that element ends, opening and closing the OMathObject around it.
        ReadMathObject(context, new OMathObject(), StringTable.Get(1247595881));
    }

    /// <summary>
    /// Reads only the justification child of this element into the paragraph, parsed by
    /// EnumTextMaps.ParseMathJustification; every other child inside it is skipped.
    /// </summary>
    private static void ReadRuns(TokenReader3 reader, MathTextNode paragraph)
    {
        while (reader.ReadNextElement(StringTable.Get(1247786074)))
        {
            if (reader.GetLocalName() == StringTable.Get(1247650751))
            {
                paragraph.SetJustification(EnumTextMaps.ParseMathJustification(reader.ReadStringValue()));
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private static void ReadArgument(IBorderSetter context)
    {
        // An argument is a generic MathObjectFilter of type Argument read through the full
        // ReadMathObject dispatch, so it may hold any nested math object, including further
        // arguments.
        ReadMathObject(context, new MathObjectFilter(MathObjectType.Argument), StringTable.Get(1247024249));
    }

    /// <summary>
    /// Parses a MathObject and build corresponding math object.
    /// </summary>
    /// <param name="context">Document</param>
    /// <param name="mathObject">Math object to wrap into.</param>
    /// <param name="tag">Math object tag.</param>
    private static void ReadMathObject(IBorderSetter context, NodeFilter mathObject, string tag)
    {
        // isStart is true here, so the wrapper node is opened at the start of the call and closed
        // by ResetBorder at its end.
        ReadMathObject(context, mathObject, tag, true);
    }

    /// <summary>
    /// Parses a MathObject and build corresponding math object.
    /// </summary>
    /// <param name="context">Document</param>
    /// <param name="mathObject">Math object to wrap into.</param>
    /// <param name="tag">Math object tag.</param>
    /// <param name="isStart">Start math object tag (false when this is a continuation of math object).</param>
    private static void ReadMathObject(IBorderSetter context, NodeFilter mathObject, string tag, bool isStart)
    {
        string name;
        IAttributeReader properties = context.GetBrush(); // Save all properties before math object's building.

        // Only a start call opens mathObject. A continuation call reuses the node its caller
        // already opened, so it also skips the closing ResetBorder and keeps the opens and closes
        // paired.
        if (isStart) context.SetPenAndBrush(mathObject, properties);
        TokenReader3 reader = context.GetBrushResult();
        // Nodes that hold only an argument and properties go to ReadSimpleObject. Nodes with named
        // parts go to their own readers, and the four script-like nodes share ReadScriptObject.
        // The two document-level names recurse with isStart false, so their children join the
        // current mathObject, and the level element changes mathObject itself.
        while (reader.ReadNextElement(tag))
        {
            name = reader.GetLocalName();
            if (name == StringTable.Get(1247786056))
                ReadSimpleObject(context, new AccentNode(), StringTable.Get(1247786056));
            else if (name == StringTable.Get(1247022033))
                ReadSimpleObject(context, new BarNode(), StringTable.Get(1247022033));
            else if (name == StringTable.Get(1247786054))
                ReadSimpleObject(context, new BorderBoxObject(), StringTable.Get(1247786054));
            else if (name == StringTable.Get(1247606219))
                ReadSimpleObject(context, new BoxNode(), StringTable.Get(1247606219));
            else if (name == StringTable.Get(1247024257))
                ReadSimpleObject(context, new AccentCharacter(), StringTable.Get(1247024257));
            else if (name == StringTable.Get(1247786038))
                ReadSimpleObject(context, new ArrayNode(), StringTable.Get(1247786038));
            else if (name == StringTable.Get(1247024241))
                ReadFraction(context);
            else if (name == StringTable.Get(1247596780))
                ReadFunction(context);
            else if (name == StringTable.Get(1247783910))
                ReadSimpleObject(context, new GroupCharacterNode(), StringTable.Get(1247783910));
            else if (name == StringTable.Get(1247783895))
                ReadLimitObject(context, new LowerLimitNode(), StringTable.Get(1247783895));
            else if (name == StringTable.Get(1247783874))
                ReadLimitObject(context, new LimitNodeFilter(), StringTable.Get(1247783874));
            else if (name == StringTable.Get(1247024201))
                ReadNAry(context);
            else if (name == StringTable.Get(1247785994))
                ReadRadical(context);
            else if (name == StringTable.Get(1247786018))
                ReadSimpleObject(context, new PhantomNode(), StringTable.Get(1247786018));
            else if (name == StringTable.Get(1247136448))
                ReadDegreeObject(context);
            else if (name == StringTable.Get(1247785991))
                ReadScriptObject(context, new RadicalNode(), StringTable.Get(1247785991));
            else if (name == StringTable.Get(1247783932))
                ReadScriptObject(context, new SubscriptFilter(), StringTable.Get(1247783932));
            else if (name == StringTable.Get(1247783869))
                ReadScriptObject(context, new SubSuperscriptPartNode(), StringTable.Get(1247783869));
            else if (name == StringTable.Get(1247783913))
                ReadScriptObject(context, new ScriptNode(), StringTable.Get(1247783913));
            else if (name == StringTable.Get(1247595877) || name == StringTable.Get(1247595881))
                ReadMathObject(context, mathObject, name, false);
            else if (name == StringTable.Get(1247786014))
                ReadLevel(context, mathObject);
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
            {
                // Not all MathML elements are supported, just skip them.
                context.ClearBorder();
                // Clears the current state and then looks at the last child of the current
                // paragraph. If that child is a Run, its text goes to FixRunEncoding, which can
                // record an encoding on the pen for later character reads.
                ZenbeMex.Run rn = context.GetPen().GetCurrentParagraph().LastChild as ZenbeMex.Run;

                if (rn != null)
                    FixRunEncoding(rn.Text, context.GetPen());
            }
        }

        // Closes the node opened at the top of the call; continuation calls leave this to the call
        // that opened it.
        if (isStart) context.ResetBorder();
    }

    /// <summary>
    /// Reads objects whose children are an argument and a properties element. Arguments recurse
    /// through ReadArgument, and every other child goes to the type-checking ReadProperties
    /// dispatcher, which skips anything that does not fit the node.
    /// </summary>
    private static void ReadSimpleObject(IBorderSetter context, NodeFilter mathObject, string tag)
    {
        IAttributeReader properties = context.GetBrush(); // Save all properties before math object's building.
        context.SetPenAndBrush(mathObject, properties);
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(tag))
            if (reader.GetLocalName() == StringTable.Get(1247024249))
                ReadArgument(context);
            else
                ReadProperties(context, mathObject, properties);

        context.ResetBorder();
    }

    /// <summary>
    /// Passes a properties element to the overload for the node's class only when both
    /// GetObjectType and the element name match. Each cast depends on ReadMathObject pairing the
    /// type with that class, such as Delimiter with AccentCharacter. A mismatch, for example a Bar
    /// node meeting the accent-properties name, is skipped whole.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, NodeFilter mathObject, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        if (mathObject.GetObjectType() == MathObjectType.Accent && reader.GetLocalName() == StringTable.Get(1247783855))
            ReadProperties(context, (AccentNode)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.Bar && reader.GetLocalName() == StringTable.Get(1247783835))
            ReadProperties(context, (BarNode)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.BorderBox && reader.GetLocalName() == StringTable.Get(1247783831))
            ReadProperties(context, (BorderBoxObject)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.Box && reader.GetLocalName() == StringTable.Get(1247783813))
            ReadProperties(context, (BoxNode)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.Delimiter && reader.GetLocalName() == StringTable.Get(1247783793))
            ReadProperties(context, (AccentCharacter)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.Array && reader.GetLocalName() == StringTable.Get(1247783791))
            ReadProperties(context, (ArrayNode)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.GroupCharacter && reader.GetLocalName() == StringTable.Get(1247783769))
            ReadProperties(context, (GroupCharacterNode)mathObject, properties);
        else if (mathObject.GetObjectType() == MathObjectType.Phantom && reader.GetLocalName() == StringTable.Get(1247783752))
            ReadProperties(context, (PhantomNode)mathObject, properties);
        else
            reader.Skip();
    }

    /// <summary>
    /// Opens a FractionNode and fills it from its properties and from its numerator and denominator
    /// parts. Each part is a MathObjectFilter tagged with its part type and read in document order,
    /// so a denominator placed first is also built first.
    /// </summary>
    private static void ReadFraction(IBorderSetter context)
    {
        FractionNode fraction = new FractionNode();
        IAttributeReader properties = context.GetBrush();
        context.SetPenAndBrush(fraction, properties);

        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247024241)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783738))
                ReadProperties(context, fraction, properties);
            else if (name == StringTable.Get(1247783728))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.Denominator), StringTable.Get(1247783728));
            else if (name == StringTable.Get(1247653620))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.Numerator), StringTable.Get(1247653620));
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    /// <summary>
    /// The fraction type is parsed with EnumTextMaps.ParseReadingDirection; the brush restore works
    /// as in every other properties reader.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, FractionNode fraction, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783738)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247136171))
                fraction.SetFractionType(EnumTextMaps.ParseReadingDirection(reader.ReadStringValue()));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Opens a FunctionNameFilter. The name part is a MathObjectFilter of type FunctionName and the
    /// body is an Argument, while the control-properties child only restores the captured brush.
    /// </summary>
    private static void ReadFunction(IBorderSetter context)
    {
        FunctionNameFilter function = new FunctionNameFilter();
        IAttributeReader properties = context.GetBrush();
        context.SetPenAndBrush(function, properties);

        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247596780)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783726))
                ReadControlProperties(context, properties, StringTable.Get(1247783726));
            else if (name == StringTable.Get(1247783705))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.FunctionName), StringTable.Get(1247783705));
            else if (name == StringTable.Get(1247024249))
                ReadArgument(context);
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    /// <summary>
    /// Shared by LowerLimitNode and LimitNodeFilter. The limit part is a MathObjectFilter of type
    /// Limit, and two different control-property names are accepted, both of which only restore the
    /// brush.
    /// </summary>
    private static void ReadLimitObject(IBorderSetter context, NodeFilter mathObject, string tag)
    {
        IAttributeReader properties = context.GetBrush();
        context.SetPenAndBrush(mathObject, properties);

        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(tag))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247596471))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.Limit), StringTable.Get(1247596471));
            else if (name == StringTable.Get(1247024249))
                ReadArgument(context);
            else if (name == StringTable.Get(1247783701))
                ReadControlProperties(context, properties, StringTable.Get(1247783701));
            else if (name == StringTable.Get(1247783686))
                ReadControlProperties(context, properties, StringTable.Get(1247783686));
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    /// <summary>
    /// Opens a MatrixRowNode. The argument-list child and the properties child both add items to
    /// the same nary.RowProperties() collection, so the order they appear in changes the final
    /// count (see ReadArgumentList).
    /// </summary>
    private static void ReadNAry(IBorderSetter context)
    {
        MatrixRowNode nary = new MatrixRowNode();
        IAttributeReader properties = context.GetBrush();
        context.SetPenAndBrush(nary, properties);

        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247024201)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247134036))
                ReadArgumentList(context, nary.RowProperties());
            else if (name == StringTable.Get(1247783671))
                ReadProperties(context, nary, properties);
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    /// <summary>
    /// Opens a MatrixContent and counts every child element. It then pads collection with
    /// AlignmentHolder items up to that count. Example: four children and two items already added
    /// by ReadLimitArguments give AddItems(new AlignmentHolder(), 2). If the properties element
    /// comes after this list, its items are added on top of the padding.
    /// </summary>
    private static void ReadArgumentList(IBorderSetter context, IMathCollection collection)
    {
        context.SetPen(new MatrixContent());
        TokenReader3 reader = context.GetBrushResult();
        int superFluousParameter = 0;
        while (reader.ReadNextElement(StringTable.Get(1247134036)))
        {
            // Incremented before the name test, so skipped children count toward the padding as
            // much as arguments do.
            superFluousParameter++;
            if (reader.GetLocalName() == StringTable.Get(1247024249))
                ReadArgument(context);
            else
                reader.Skip();
        }

        // Pads only upward: a collection already holding as many items as children, or more, is
        // left unchanged.
        if (superFluousParameter > collection.GetCount())
            collection.AddItems(new AlignmentHolder(), superFluousParameter - collection.GetCount());

        context.ResetBorder();
    }

    /// <summary>
    /// Maps each property child to a setter on the MatrixRowNode. Integer values pass through
    /// unchecked, group sizes are clamped by ReadGroupSize, and the alignment parse receives the
    /// pen's load context. The limit-arguments child adds items to the shared RowProperties
    /// collection.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, MatrixRowNode nary, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783671)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783661))
                nary.Justification(ReadAlignment(reader, context.GetPen().GetLoadContext()));
            else if (name == StringTable.Get(1247783640))
                nary.Indent(reader.ReadIntValue());
            else if (name == StringTable.Get(1247783600))
                nary.Alignment(ReadGroupSize(reader));
            else if (name == StringTable.Get(1247783638))
                nary.Width(reader.ReadIntValue());
            else if (name == StringTable.Get(1247783628))
                ReadLimitArguments(context, nary.RowProperties());
            else if (name == StringTable.Get(1247783586))
                nary.FitToWidth(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783610))
                nary.Depth(reader.ReadIntValue());
            else if (name == StringTable.Get(1247783580))
                nary.Display(ReadGroupSize(reader));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Descends one wrapper level and reads only children with the item-list name; each of them
    /// holds the items that ReadLimitArgumentItems reads.
    /// </summary>
    private static void ReadLimitArguments(IBorderSetter context, IMathCollection collection)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783628)))
        {
            if (reader.GetLocalName() == StringTable.Get(1247783566))
                ReadLimitArgumentItems(context, collection);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Each matching child leads to one ReadLimitArgument call, so items join the collection in
    /// document order.
    /// </summary>
    private static void ReadLimitArgumentItems(IBorderSetter context, IMathCollection collection)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783566)))
        {
            if (reader.GetLocalName() == StringTable.Get(1247783557))
                ReadLimitArgument(context, collection);
            else
                reader.Skip();
        }
    }

    private static void ReadLimitArgument(IBorderSetter context, IMathCollection collection)
    {
        // Stays 1 when the location child is absent, so each item element adds at least one entry
        // to the collection.
        int obsoleteLimitLocation = 1;
        AlignmentHolder accessLimit = new AlignmentHolder();
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783557)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247038741))
                obsoleteLimitLocation = ReadLimitLocation(reader);
            else if (name == StringTable.Get(1247783538))
                accessLimit.SetAlignment(WordEnumConverter.ParseHorizontalAlignment(reader.ReadStringValue()));
            else
                reader.Skip();
        }

        // The clamped location is passed as AddItems' second argument, the same slot
        // ReadArgumentList fills with its shortfall. A location of 0 is read as 1 and 3 stays 3,
        // so the value is always between 1 and 255.
        collection.AddItems(accessLimit, obsoleteLimitLocation);
    }

    /// <summary>
    /// Opens a MathNAry and reads its argument, its properties, and its subscript and superscript
    /// parts. Each part is a MathObjectFilter of the matching part type.
    /// </summary>
    private static void ReadRadical(IBorderSetter context)
    {
        MathNAry partIsPresent = new MathNAry();
        IAttributeReader properties = context.GetBrush();
        context.SetPenAndBrush(partIsPresent, properties);

        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247785994)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247024249))
                ReadArgument(context);
            else if (name == StringTable.Get(1247783535))
                ReadProperties(context, partIsPresent, properties);
            else if (name == StringTable.Get(1247571635))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.SubscriptPart), StringTable.Get(1247571635));
            else if (name == StringTable.Get(1247609154))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.SuperscriptPart), StringTable.Get(1247609154));
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    /// <summary>
    /// Three children feed SetValue overloads chosen by value type: a character from ReadCharacter,
    /// a bool, and a border kind from EnumTextMaps.ParseBorderKind. Hiding the subscript and
    /// superscript parts is set by separate setters.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, MathNAry radical, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783535)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783514))
                radical.SetValue(ReadCharacter(context));
            else if (name == StringTable.Get(1247597597))
                radical.SetValue(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783504))
                radical.SetValue(EnumTextMaps.ParseBorderKind(reader.ReadStringValue()));
            else if (name == StringTable.Get(1247783491))
                radical.SetHideSubscript(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783485))
                radical.SetHideSuperscript(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Opens a RadicalFilter with an argument, a degree part (a MathObjectFilter of type Degree)
    /// and properties, which only control whether the degree is hidden.
    /// </summary>
    private static void ReadDegreeObject(IBorderSetter context)
    {
        RadicalFilter multiplicationDegree = new RadicalFilter();
        IAttributeReader properties = context.GetBrush();
        context.SetPenAndBrush(multiplicationDegree, properties);

        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247136448)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247024249))
                ReadArgument(context);
            else if (name == StringTable.Get(1247136458))
                ReadMathObject(context, new MathObjectFilter(MathObjectType.Degree), StringTable.Get(1247136458));
            else if (name == StringTable.Get(1247783471))
                ReadProperties(context, multiplicationDegree, properties);
            else
                reader.Skip();
        }

        context.ResetBorder();
    }

    private static void ReadProperties(IBorderSetter context, RadicalFilter radical, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783471)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783451))
                radical.SetHideDegree(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Shared by the four script-like nodes, and the parts read depend on GetObjectType. A
    /// Subscript drops superscript parts, a Superscript drops subscript parts, and only a
    /// SubSuperscript reads the properties element with the align-scripts flag. Three
    /// control-property names only restore the brush.
    /// </summary>
    private static void ReadScriptObject(IBorderSetter context, NodeFilter mathObject, string tag)
    {
        string name;
        TokenReader3 reader;
        IAttributeReader properties = context.GetBrush(); // Save all properties before math object's building.
        context.SetPenAndBrush(mathObject, properties);
        reader = context.GetBrushResult();

        while (reader.ReadNextElement(tag))
        {
            name = reader.GetLocalName();
            if (name == StringTable.Get(1247024249))
                ReadArgument(context);
            else if (name == StringTable.Get(1247609154))
            {
                if (mathObject.GetObjectType() == MathObjectType.Subscript)
                {
                    // Skip consumes the unwanted part whole, and continue keeps it from reaching
                    // ReadMathObject and adding a part the node does not carry.
                    reader.Skip();
                    continue;
                }

                ReadMathObject(context, new MathObjectFilter(MathObjectType.SuperscriptPart), StringTable.Get(1247609154));
            }
            else if (name == StringTable.Get(1247571635))
            {
                if (mathObject.GetObjectType() == MathObjectType.Superscript)
                {
                    reader.Skip();
                    continue;
                }

                ReadMathObject(context, new MathObjectFilter(MathObjectType.SubscriptPart), StringTable.Get(1247571635));
            }
            else if (name == StringTable.Get(1247783445))
                ReadControlProperties(context, properties, StringTable.Get(1247783445));
            else if (name == StringTable.Get(1247783424))
                ReadControlProperties(context, properties, StringTable.Get(1247783424));
            else if (name == StringTable.Get(1247783411))
                ReadControlProperties(context, properties, StringTable.Get(1247783411));
            else if (name == StringTable.Get(1247783406))
            {
                if (mathObject.GetObjectType() == MathObjectType.SubSuperscript)
                {
                    // The cast holds only while the node reporting SubSuperscript is a
                    // SubSuperscriptPartNode; a different class with that type would throw
                    // InvalidCastException here.
                    ReadProperties(context, (SubSuperscriptPartNode)mathObject, properties);
                }
                else
                {
                    reader.Skip();
                    continue;
                }
            }
            else
            {
                reader.Skip();
            }
        }

        context.ResetBorder();
    }

    private static void ReadProperties(IBorderSetter context, SubSuperscriptPartNode mathObject, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        // Only the align-scripts flag and the brush restore are read; other children of the
        // properties element are skipped.
        while (reader.ReadNextElement(StringTable.Get(1247783406)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783390))
                mathObject.SetAlignScripts(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Reads an integer from the matching child; when several are present, the last one wins. Zero
    /// leaves the level unchanged, and only a MathObjectFilter receives it, so for other node types
    /// the element has no effect.
    /// </summary>
    private static void ReadLevel(IBorderSetter context, NodeFilter mathObject)
    {
        int lineLeadingSpaces = 0;
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247786014)))
            if (reader.GetLocalName() == StringTable.Get(1247783369))
                lineLeadingSpaces = reader.ReadIntValue();
            else
                reader.Skip();

        if (lineLeadingSpaces != 0 && mathObject is MathObjectFilter)
            ((MathObjectFilter)mathObject).SetLevel(lineLeadingSpaces);
    }

    /// <summary>
    /// Used for wrapper elements that change nothing here except restoring the brush captured
    /// before the enclosing object was opened; every other child is skipped.
    /// </summary>
    private static void ReadControlProperties(IBorderSetter context, IAttributeReader properties, string tag)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(tag))
            if (reader.GetLocalName() == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
    }

    private static void ReadProperties(IBorderSetter context, AccentNode accent, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783855)))
        {
            string name = reader.GetLocalName();
            // Read with isUnicode true, so a re-decoded value that starts with an accent character
            // also replaces the pen's encoding in DetectEncoding, not only when no encoding was
            // set.
            if (name == StringTable.Get(1247783514))
                accent.SetCharacter(ReadCharacter(context, true));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    private static void ReadProperties(IBorderSetter context, BarNode bar, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783835)))
        {
            string name = reader.GetLocalName();
            // The position is converted by ReadPosition; other bar settings are skipped.
            if (name == StringTable.Get(1247158299))
                bar.SetPosition(ReadPosition(reader));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Maps eight boolean children one to one onto the hide and strike setters of the border box;
    /// unknown children are skipped.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, BorderBoxObject borderBox, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783831)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783365))
                borderBox.HideTop(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783309))
                borderBox.HideLeft(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783294))
                borderBox.HideRight(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783315))
                borderBox.StrikeBottomLeft(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783278))
                borderBox.StrikeHorizontal(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783351))
                borderBox.HideBottom(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783261))
                borderBox.StrikeTopLeft(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783329))
                borderBox.StrikeVertical(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    private static void ReadProperties(IBorderSetter context, BoxNode box, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783813)))
        {
            string name = reader.GetLocalName();
            // Two children both feed SetOperatorEmulator: one as a bool, the other as an
            // IFormatNode that ReadMatrixProps builds from an attribute.
            if (name == StringTable.Get(1247650444))
                box.SetOperatorEmulator(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247650454))
                box.SetOperatorEmulator(ReadMatrixProps(reader));
            else if (name == StringTable.Get(1247783244))
                box.SetDifferential(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783225))
                box.SetNoBreak(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783211))
                box.SetAligned(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// The begin, separator and end characters are read without the isUnicode flag, so they record
    /// an encoding on the pen only when none is set yet.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, AccentCharacter delimiter, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783793)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783207))
                delimiter.SetValue(ReadCharacter(context));
            else if (name == StringTable.Get(1247783186))
                delimiter.SetSeparatorChar(ReadCharacter(context));
            else if (name == StringTable.Get(1247597597))
                delimiter.SetValue(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783181))
                delimiter.SetEndChar(ReadCharacter(context));
            else if (name == StringTable.Get(1247783160))
                delimiter.SetValue(EnumTextMaps.ParseAlignmentSide(reader.ReadStringValue()));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Values go to SetValue overloads by type. The alignment parse uses the pen's load context,
    /// the integer passes through unchecked, and the group size is clamped by ReadGroupSize.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, ArrayNode array, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783791)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783661))
                array.SetValue(ReadAlignment(reader, context.GetPen().GetLoadContext()));
            else if (name == StringTable.Get(1247783136))
                array.SetOption(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783158))
                array.SetValue(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783610))
                array.SetValue(reader.ReadIntValue());
            else if (name == StringTable.Get(1247783580))
                array.SetValue(ReadGroupSize(reader));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// The character, position and mode all go through SetValue overloads chosen by the value's
    /// type.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, GroupCharacterNode groupCharacter, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783769)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247783514))
                groupCharacter.SetValue(ReadCharacter(context));
            else if (name == StringTable.Get(1247158299))
                groupCharacter.SetValue(ReadPosition(reader));
            else if (name == StringTable.Get(1247783122))
                groupCharacter.SetValue(EnumTextMaps.ParseParagraphMode(reader.ReadStringValue()));
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Maps five boolean children onto the phantom's show, zero-width, zero-ascent, zero-descent
    /// and transparency setters.
    /// </summary>
    private static void ReadProperties(IBorderSetter context, PhantomNode phantom, IAttributeReader properties)
    {
        TokenReader3 reader = context.GetBrushResult();
        while (reader.ReadNextElement(StringTable.Get(1247783752)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247211131))
                phantom.SetShow(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783117))
                phantom.SetZeroWidth(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783096))
                phantom.SetZeroAscent(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783082))
                phantom.SetZeroDescent(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247783067))
                phantom.SetTransparent(reader.ReadBoolValue());
            else if (name == StringTable.Get(1247595843))
                context.SetBrush(properties);
            else
                reader.Skip();
        }
    }
    #endregion

    #region Simple values parsing, reading, converting

    /// <summary>
    /// Parses a single node with an attribute that has integer value.
    /// </summary>
    internal static IFormatNode ReadMatrixProps(TokenReader3 reader)
    {
        IFormatNode result = new IFormatNode();
        // The cast throws InvalidCastException if the reader is not a BoolParser; a null default
        // is passed when the attribute is read.
        var val = ((BoolParser)reader).ReadAttribute(StringTable.Get(1247783061), null);
        // A missing or empty attribute gives 0; any other text is left to FormatHelper.ParseInt.
        result.SetValue(StringHelper.IsNotEmpty(val) ? FormatHelper.ParseInt(val) : 0);
        return result;
    }

    private static int ReadLimitLocation(TokenReader3 reader)
    {
        // Clamped to 1..255: 0 and negative values become 1, 300 becomes 255, and 7 stays 7.
        int value = reader.ReadIntValue();
        if (value >= 1 && value <= 255) return value;
        if (value > 255) return 255;
        return 1;
    }

    private static VerticalPosition ReadPosition(TokenReader3 reader)
    {
        // The string value is converted by EnumTextMaps.ParseChartKind into a VerticalPosition.
        return EnumTextMaps.ParseChartKind(reader.ReadStringValue());
    }

    private static GroupSize ReadGroupSize(TokenReader3 reader)
    {
        // Values 0 to 4 are cast straight to GroupSize. Lower values map to Single and higher ones
        // to Multiple, so -2 gives Single, 9 gives Multiple and 3 gives (GroupSize)3.
        int gapSizeStored = reader.ReadIntValue();
        if (gapSizeStored >= 0 && gapSizeStored <= 4) return (GroupSize)gapSizeStored;
        if (gapSizeStored < 0) return GroupSize.Single;
        return GroupSize.Multiple;
    }

    /// <summary>
    /// Gets the alignment value from the current reader element.
    /// </summary>
    /// <returns>The alignment value.</returns>
    private static TextAlignment ReadAlignment(TokenReader3 reader, LoadContext loadContext)
    {
        // Passes the load context along with the string so the parse can take it into account.
        return EnumTextMaps.ParseVerticalAlignment(reader.ReadStringValue(), loadContext);
    }

    private static char ReadCharacter(IBorderSetter context)
    {
        // Defaults isUnicode to false, so only an unset pen encoding is filled in by
        // DetectEncoding.
        return ReadCharacter(context, false);
    }

    private static char ReadCharacter(IBorderSetter context, bool isUnicode)
    {
        string value = context.GetBrushResult().ReadStringValue();
        // Values longer than one character go through DetectEncoding, which can turn several
        // characters that came from one multi-byte sequence into a single character.
        if (value.Length > 1)
            value = DetectEncoding(value, isUnicode, context.GetPen());

        // Returns the first character of the possibly re-decoded value; an empty value gives '\0'.
        if (value.Length > 0)
            return value[0];
        return '\0';
    }

    private static void FixRunEncoding(string data, DocumentBuilder3 font)
    {
        // Text shorter than two characters cannot hold a multi-byte sequence read as separate
        // characters, so it is left alone.
        if (data.Length < 2)
            return;
        // Called for its effect on the builder's encoding, which later character reads in
        // ReadCharacter try first.
        DetectEncoding(data, false, font);
    }

    /// <summary>
    /// Tries each candidate code page in turn: Recode turns data into bytes with that code page and
    /// reads them back as UTF-8. The first non-empty strict result is returned. Example: "Ã©"
    /// encoded with code page 1252 gives bytes C3 A9, which decode as UTF-8 to "é". If no candidate
    /// succeeds, data comes back unchanged.
    /// </summary>
    private static string DetectEncoding(string data, bool isUnicode, DocumentBuilder3 font)
    {
        System.Collections.Generic.List<int> codepages = new System.Collections.Generic.List<int>();
        codepages.AddRange(new int[] { 1252, 1250, 1251, 1253, 1254, 1255, 1256, 1257, 1258, 874 });
        MoveToFront(codepages, Encoding.UTF8.CodePage);
        // Once an encoding is recorded on the builder, it is tried before the others, provided its
        // code page is in the list.
        if (font.GetEncoding() != null)
            MoveToFront(codepages, font.GetEncoding().CodePage);
        foreach (int cp in codepages)
        {
            string tmp = Recode(data, cp);
            if (!string.IsNullOrEmpty(tmp))
            {
                // The encoding is recorded on the first success when the builder has none. It is
                // replaced only when isUnicode is set and the result starts with an accent
                // character.
                if (font.GetEncoding() == null || (isUnicode && StartsWithAccent(tmp)))
                    font.SetEncoding(Encoding.GetEncoding(cp));
                return tmp;
            }
        }
        return data;
    }

    /// <summary>
    /// Moves val to index 0. It does nothing when val is absent (-1) or already first. Example:
    /// with 1251 at index 2, the list becomes 1251, 1252, 1250, and so on.
    /// </summary>
    private static void MoveToFront(System.Collections.Generic.List<int> list, int val)
    {
        int index = list.IndexOf(val);
        if (index > 0)
        {
            list.RemoveAt(index);
            list.Insert(0, val);
        }
    }

    /// <summary>
    /// Returns null on any failure: when either fallback reports use, or when GetEncoding or a
    /// conversion throws, for example for a code page the runtime does not provide.
    /// </summary>
    private static string Recode(string data, int codePage)
    {
        try
        {
            var encoderFallback = new StrictEncoderFallback();
            var decoderFallback = new StrictDecoderFallback();
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding(codePage, encoderFallback, decoderFallback);
            byte[] buf = enc.GetBytes(data);

            // 65001 is the UTF-8 code page, so the bytes produced with codePage are read back as
            // UTF-8 text.
            string res = System.Text.Encoding.GetEncoding(65001, encoderFallback, decoderFallback).GetString(buf);

            // A result counts only if neither fallback reports being used; any substitution in
            // either direction rejects this code page.
            if (!decoderFallback.FallbackOccurred() && !encoderFallback.FallbackOccurred())
                return res;
            return null;
        }
        catch
        {
            return null;
        }
    }

    private static bool StartsWithAccent(string res)
    {
        // DetectEncoding calls this only with a non-empty string, which res[0] needs; the null
        // test covers the other case.
        return res != null && AccentNode.IsAccentCharacter(res[0]);
    }
    #endregion
}
