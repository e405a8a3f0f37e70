/*
 * Converts one VML shape element, read attribute by attribute and child by child from the
 * context's token reader, into a Shape with numbered properties. BuildShape drives the run: it
 * reads the element's attributes, then its children; one kind of child is parsed as a shape-type
 * block whose attributes fill _shapeAttrs and whose path text is split into command and value
 * tokens in _arrayOfFormulas. Formula expressions are turned into postfix tokens by a
 * shunting-yard pass and evaluated on a string stack, with references to other formulas resolved
 * recursively. The evaluated formulas, adjustment values and cached sizes then feed the path
 * segments, points, handles and rectangles, and _shapeAttrs is copied onto the shape before it is
 * inserted into the parent node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// One instance carries state across the helper calls of a build: BuildShape re-creates _shape and
/// _shapeAttrs and resets _isTextPath, while the lists made in the constructor and the caches set
/// by the parsers are filled as parsing goes on and read by later steps.
/// </summary>
internal sealed class VmlShapeConverter
{
    /// <summary>
    /// Creates a converter working on the given document context.
    /// </summary>
    internal VmlShapeConverter(DocumentContext3 context)
    {
        // The context supplies the token reader, the styles and the scale values that every
        // parsing step reads.
        _context = context;
        _textBuffer = new StringBuilder();
        // _arrayOfFormulas holds mixed items: a char for each path command character and a string
        // for each value token, which ParseVmlPath tells apart by type.
        _arrayOfFormulas = new List<object>();
        _formulas = new List<ParsedInfo>();
        // _formulasInProgress lets EvaluateExpression detect formulas that refer back to one
        // another while they are still being evaluated.
        _formulasInProgress = new HashSet<ParsedInfo>();
        _isTextPath = false;
    }

    /// <summary>
    /// Builds a shape from the current VML element and inserts it into the parent node.
    /// </summary>
    internal void BuildShape(CompositeNode parent, PropertyBag4 parentContext, string shapeId)
    {
        // Paired with the czjo(false) call at the end of this method.
        _context.czjo(true);
        // _isTextPath is decided per call from shapeId and later selects which of two string-table
        // formats ParseCoordSize wraps its text in.
        _isTextPath = shapeId == StringTable.cgza(1247748227);
        _context.cziu(1.0);
        _shape = new Shape(_context.GetDocument());
        // The element name is taken before ParseAttributes moves the reader, and
        // ParseChildElements uses it as the bound of its loop.
        string tagName = _context.GetCurrentToken().aavj();
        if (parentContext != null)
        {
            parentContext.eeky(_shape.feup());
        }

        _shapeAttrs = new ShapeAttributes();
        // Key 4155 starts as ShapeType.NonPrimitive; ParseVmlConstants may later overwrite the
        // same key with TextPlainText.
        _shapeAttrs.eekw(4155, (object)ShapeType.NonPrimitive);
        // Attributes are read before children, so the sizes cached by ReadCoordinateValues and the
        // path tokens from ParseCoordSize exist when child blocks are parsed.
        ParseAttributes(shapeId);
        ShapeImporter.ApplyBorderStyle(_context, _shape.fevz());
        ParseChildElements(tagName);
        // Everything collected in _shapeAttrs reaches _shape.fevz() only here, after the children,
        // so properties set while parsing children are included; handles were put on fevz()
        // directly in ParseChildElements.
        _shapeAttrs.eeky(_shape.fevz());
        // ParseAttributes cleared the pending text first, so this style lookup uses whatever value
        // it holds after parsing.
        DrawingImage vmlOShapeTextboxPr = (DrawingImage)_context.GetStyles()[_context.GetPendingText(), StringTable.cgza(1247600415), _context.cziw(), true];
        ShapeImporter.AdjustShapeBounds(_shape, vmlOShapeTextboxPr);
        // The shape is inserted into parent only after its bounds have been adjusted.
        _context.czir(parent, _shape);
        _context.czjo(false);
    }

    /// <summary>
    /// Parses the child elements of the shape.
    /// </summary>
    private void ParseChildElements(string tagName)
    {
        // The loop runs for as long as aaux(tagName) returns true, examining the child the reader
        // is on each time.
        TokenReader4 xmlTokenReader = _context.GetCurrentToken();
        while (xmlTokenReader.aaux(tagName))
        {
            // A child taken by either czir call is skipped; only children that neither claims
            // reach the name checks below.
            if (DocumentContext3.czir(_context, _shape) || _context.czir(_shapeAttrs))
            {
                continue;
            }

            // The shape-type child is parsed in place by ParseCoordArea; the IsHeaderName check
            // below still runs for the same token.
            if (xmlTokenReader.aavj() == StringTable.cgza(1247748220))
            {
                ParseCoordArea();
            }

            // Children whose names satisfy IsHeaderName are not converted; WarningType.DataLoss
            // and the tag name are passed to czir.
            if (DocumentContext3.IsHeaderName(xmlTokenReader.aavj()))
            {
                _context.czir(WarningType.DataLoss, true, tagName);
            }
        }

        // When ParseVmlConstants turned _hasStroke on, the shape's text is stored under key 192
        // and its child nodes are removed, so the text remains only as that property.
        if (_hasStroke)
        {
            _shapeAttrs.eekw(192, (object)_shape.GetText());
            _shape.GetChildNodes(NodeType.Any, false).Clear();
        }

        // Handles go straight onto _shape.fevz() under key 341, not into _shapeAttrs; a null or
        // empty array stores nothing.
        if (_additionalPaths != null && _additionalPaths.Length != 0)
        {
            _shape.fevz().eekw(341, (object)_additionalPaths);
        }
    }

    /// <summary>
    /// Parses the attributes of the shape element.
    /// </summary>
    private void ParseAttributes(string tagName)
    {
        // Clearing the pending text keeps the style lookup at the end of BuildShape from seeing a
        // value left by an earlier shape.
        _context.SetPendingText(null);
        TokenReader4 xmlTokenReader = _context.GetCurrentToken();
        // czir receives the reader, the attributes and the identifier before the loop; the loop
        // then handles one attribute each time aavb() returns true.
        _context.czir(xmlTokenReader, _shapeAttrs, tagName);
        bool flag = false;
        bool num = false;
        while (xmlTokenReader.aavb())
        {
            // Attributes for which cziv returns true are consumed and skip the name checks below.
            if (_context.cziv(_context, _shapeAttrs, tagName))
            {
                continue;
            }

            string text = xmlTokenReader.aavj();
            // This attribute's value goes to czir with _shapeAttrs, and ReadCoordinateValues then
            // refreshes the four cached sizes from keys 4125 to 4128.
            if (text == StringTable.cgza(1247208378))
            {
                _context.czir(xmlTokenReader.aavm(), false, false, _shapeAttrs);
                ReadCoordinateValues();
                flag = true;
            }
            else if (text == StringTable.cgza(1247748196))
            {
                // This attribute's value is turned into path tokens by ParseCoordSize.
                ParseCoordSize(xmlTokenReader.aavm());
                num = true;
            }
            else if (text == StringTable.cgza(1247083293) || text == StringTable.cgza(1247748183))
            {
                // Either of these two names is dropped with a MajorFormattingLoss warning.
                _context.czir(WarningType.MajorFormattingLoss, false, tagName);
            }
            else
            {
                // Any other attribute name goes to czir together with the identifier.
                _context.czir(tagName, xmlTokenReader.aavj());
            }
        }

        // The path is built only when both attributes were seen; with just one, the tokens
        // ParseCoordSize appended stay in _arrayOfFormulas.
        if (flag && num)
        {
            ParseVmlPath();
        }
    }

    /// <summary>
    /// Rewrites the attribute value and splits it into path tokens.
    /// </summary>
    private void ParseCoordSize(string styleValue)
    {
        // text builds up over the space-separated parts: the first part starts it from one
        // string-table text, each later part passes the running text through a format, and a part
        // with exactly one comma appends its two halves through another format.
        string text = null;
        foreach (string text2 in styleValue.Split(' '))
        {
            text = ((text != null) ? string.Format(StringTable.cgza(1247748162), text) : StringTable.cgza(1247024465));
            string[] array = text2.Split(',');
            // A part such as 10,20 splits into two values and is formatted in; a part such as 10
            // or 1,2,3 gets only the step above.
            if (array.Length == 2)
            {
                text = string.Format(StringTable.cgza(1247211027), text, array[0], array[1]);
            }
        }

        if (text != null)
        {
            // The finished text is wrapped by one of two formats chosen by _isTextPath, then
            // tokenized the same way as a path attribute.
            text = ((!_isTextPath) ? string.Format(StringTable.cgza(1247748158), text) : string.Format(StringTable.cgza(1247748136), text));
        }

        ParsePathTokens(text);
    }

    /// <summary>
    /// Parses the shape type element with its formulas, handles and path.
    /// </summary>
    private void ParseCoordArea()
    {
        // Order matters: the attributes set the path tokens, adjustment values and the raw
        // rectangle and point lists; the children add formulas and handles; formulas must be
        // evaluated before ParseVmlPath, ParseTextBoxInfo and ParsePointList, which read their
        // results through GetFormulaValue.
        ParseTransformBlock();
        ParseCoordOrigin();
        ParseGeometryFormulas();
        // ParseVmlPath also reads the adjustment values that SetVmlAdjustValues stored while
        // ParseTransformBlock ran.
        ParseVmlPath();
        ParseTextBoxInfo();
        ParsePointList();
    }

    /// <summary>
    /// Calculates the VML formulas of the shape.
    /// </summary>
    private void ParseGeometryFormulas()
    {
        // Each formula is evaluated in list order; one already evaluated through a reference is
        // evaluated again here, starting from the SecondText that the first evaluation replaced
        // with a number.
        foreach (ParsedInfo formula in _formulas)
        {
            this.CalculateExpression(formula);
        }
    }

    /// <summary>
    /// Marks formula as in progress for the length of its evaluation; the finally block removes the
    /// mark even when evaluation throws, so later passes do not see a stale entry.
    /// </summary>
    private void CalculateExpression(ParsedInfo formula)
    {
        _formulasInProgress.Add(formula);
        try
        {
            this.EvaluateExpression(formula);
        }
        finally
        {
            _formulasInProgress.Remove(formula);
        }
    }

    /// <summary>
    /// Converts SecondText to postfix tokens, replaces references to other formulas with their
    /// computed values, then runs the tokens on a string stack; the result is kept in LastText and
    /// SecondText is overwritten with its rounded form.
    /// </summary>
    private void EvaluateExpression(ParsedInfo formula)
    {
        formula.Items = SplitStringToFormulaParameters(formula.SecondText);
        for (int i = 0; i < formula.Items.Length; i++)
        {
            string text = formula.Items[i];
            // Only tokens starting with the reference prefix are resolved; the name looked up is
            // the token without its first character.
            if (!text.StartsWith(StringTable.cgza(1247271419), StringComparison.Ordinal))
            {
                continue;
            }

            for (int j = 0; j < _formulas.Count; j++)
            {
                ParsedInfo parsedInfo = _formulas[j];
                // When names repeat, the first formula with a matching FirstText is used.
                if (parsedInfo.FirstText == text.Substring(1))
                {
                    // A null LastText means the referenced formula has not been evaluated yet, so
                    // it is evaluated first, recursively.
                    if (parsedInfo.LastText == null)
                    {
                        // A formula already in progress means a cycle, such as two formulas that
                        // refer to each other; the loop stops and the token is left as written
                        // instead of recursing without end.
                        if (_formulasInProgress.Contains(parsedInfo))
                        {
                            break;
                        }

                        this.CalculateExpression(parsedInfo);
                    }

                    formula.Items[i] = parsedInfo.LastText;
                    break;
                }
            }
        }

        // Postfix evaluation: operands are pushed as strings and each operator or function pops
        // its operands and pushes its result, formatted invariantly; for the tokens 10 4 -, the
        // stack holds 10 then 4 and the operator leaves 6.
        Stack<string> stack = new Stack<string>();
        string[] items = formula.Items;
        foreach (string text2 in items)
        {
            // Any token that is neither a function nor a single-character operator counts as an
            // operand, including numbers, constants and unresolved references.
            if (IsConstantName(text2))
            {
                stack.Push(text2);
            }
            else if (ContainsStringOperand(text2) || GetFunctionLength(text2) > 0)
            {
                this.CalculateFormula(stack, text2);
            }
        }

        // The value left on top is the result; an expression that leaves the stack empty makes Pop
        // throw InvalidOperationException.
        formula.LastText = FormatHelper.FormatDoubleInvariant(GetValueFromStack(stack.Pop()));
        double num = FormatHelper.ParseDoubleFlexible(formula.LastText);
        // A NaN result becomes a string-table text; otherwise the number passes through
        // MathUtil.adym and is formatted with the current culture, unlike LastText, which is
        // formatted invariantly.
        formula.SecondText = (double.IsNaN(num) ? StringTable.cgza(1247081335) : FormatHelper.FormatIntCurrent(MathUtil.adym(num)));
    }

    /// <summary>
    /// Applies an operator or a function to the values on the stack.
    /// </summary>
    /// <param name="stack">Previously calculated parameters.</param>
    /// <param name="funcName">Operator or function name.</param>
    private void CalculateFormula(Stack<string> stack, string funcName)
    {
        // A null name leaves the stack unchanged.
        if (funcName == null)
        {
            return;
        }

        // Names are bucketed by length and then by first character before the full string compare,
        // so each name is compared only within its bucket.
        switch (funcName.Length)
        {
            case 3:
                switch (funcName[0])
                {
                    case '[':
                        {
                            // The three-character name beginning with '[' negates its single
                            // operand: 5 becomes -5.
                            if (!(funcName == StringTable.cgza(1247748122)))
                            {
                                break;
                            }

                            string key = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(GetValueFromStack(key) * -1.0));
                            return;
                        }
                    case 's':
                        // Math.Sin here and Math.Cos and Math.Abs below each pop one operand and
                        // push one result; Math.Sin and Math.Cos take radians.
                        if (funcName == StringTable.cgza(1247252089))
                        {
                            string key16 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(Math.Sin(GetValueFromStack(key16))));
                            return;
                        }

                        break;
                    case 'c':
                        if (funcName == StringTable.cgza(1247252127))
                        {
                            string key15 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(Math.Cos(GetValueFromStack(key15))));
                            return;
                        }

                        break;
                    case 'a':
                        if (funcName == StringTable.cgza(1247252139))
                        {
                            string key14 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(Math.Abs(GetValueFromStack(key14))));
                            return;
                        }

                        break;
                    case 'm':
                        // The second pop is the first operand; this branch pushes the smaller of
                        // the two: with 3 then 7 pushed, num4 is 3 and num is 7, and 3 is pushed.
                        if (funcName == StringTable.cgza(1247136070))
                        {
                            double num = GetValueFromStack(stack.Pop());
                            double num4 = GetValueFromStack(stack.Pop());
                            stack.Push(FormatHelper.FormatDoubleInvariant((!(num4 < num)) ? num : num4));
                            return;
                        }

                        // Same operand order as above, but the larger of the two values is pushed.
                        if (funcName == StringTable.cgza(1247136072))
                        {
                            double num2 = GetValueFromStack(stack.Pop());
                            double num3 = GetValueFromStack(stack.Pop());
                            stack.Push(FormatHelper.FormatDoubleInvariant((num3 > num2) ? num3 : num2));
                            return;
                        }

                        break;
                }

                break;
            case 1:
                switch (funcName[0])
                {
                    // For binary operators the first pop is the right operand, so the tokens 10 4
                    // - compute 10 - 4 = 6, not -6.
                    case '+':
                        {
                            string on = stack.Pop();
                            string key10 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(GetValueFromStack(key10) + GetValueFromStack(on)));
                            return;
                        }
                    case '-':
                        {
                            string on2 = stack.Pop();
                            string key11 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(GetValueFromStack(key11) - GetValueFromStack(on2)));
                            return;
                        }
                    case '*':
                        {
                            string on3 = stack.Pop();
                            string key12 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(GetValueFromStack(key12) * GetValueFromStack(on3)));
                            return;
                        }
                    // Division is done in double, so a zero divisor gives infinity or NaN instead
                    // of throwing.
                    case '/':
                        {
                            string on4 = stack.Pop();
                            string key13 = stack.Pop();
                            stack.Push(FormatHelper.FormatDoubleInvariant(GetValueFromStack(key13) / GetValueFromStack(on4)));
                            return;
                        }
                }

                break;
            case 2:
                {
                    // The two-character function pops three values and chooses by the deepest: if
                    // it is greater than 0 the middle one is pushed, otherwise the top one; with 1
                    // 5 7 it pushes 5, with 0 5 7 it pushes 7.
                    if (funcName != StringTable.cgza(1247186080))
                    {
                        break;
                    }

                    string key17 = stack.Pop();
                    string text = stack.Pop();
                    string key18 = stack.Pop();
                    stack.Push(FormatHelper.FormatDoubleInvariant(GetValueFromStack(GetValueFromStack(key18) > 0.0 ? text : key17)));
                    return;
                }
            case 4:
                {
                    if (funcName != StringTable.cgza(1247252057))
                    {
                        break;
                    }

                    // Square root of one operand; a negative operand gives NaN from Math.Sqrt.
                    double @in = GetValueFromStack(stack.Pop());
                    stack.Push(FormatHelper.FormatDoubleInvariant(Math.Sqrt(@in)));
                    return;
                }
            case 5:
                {
                    if (!(funcName == StringTable.cgza(1247748112)))
                    {
                        break;
                    }

                    // Math.Atan2 takes the deeper value as its first argument: operands 1 and 1
                    // give about 0.785, a quarter of pi.
                    double num5 = GetValueFromStack(stack.Pop());
                    double num6 = GetValueFromStack(stack.Pop());
                    stack.Push(FormatHelper.FormatDoubleInvariant(Math.Atan2(num6, num5)));
                    return;
                }
        }

        // A name matched by no case throws InvalidOperationException unless ContainsOperand finds
        // one of its listed substrings in it, in which case the stack is left as is and evaluation
        // continues.
        if (!ContainsOperand(funcName))
        {
            throw new InvalidOperationException(string.Format(StringTable.cgza(1247748108), funcName));
        }
    }

    /// <summary>
    /// Gets the numeric value of a named constant, an adjustment reference or a number.
    /// </summary>
    /// <param name="key">String constant.</param>
    private double GetValueFromStack(string key)
    {
        // A key that StringHelper.dwlf rejects counts as 0.
        if (!StringHelper.dwlf(key))
        {
            return 0.0;
        }

        // Named constants are compared in lower case, so the case used in the formula text does
        // not matter.
        string text = key.ToLowerInvariant();
        if (text == StringTable.cgza(1246911207))
        {
            return Math.PI;
        }

        if (text == StringTable.cgza(1247104941))
        {
            // These two names return the sizes ReadCoordinateValues cached from keys 4125 and
            // 4126; both stay 0 until those keys have been read.
            return _arcSizeY;
        }

        if (text == StringTable.cgza(1247104922))
        {
            return _arcSizeX;
        }

        if (text == StringTable.cgza(1247259727))
        {
            // This name gives GetTableDepth, multiplied by GetScale while czkf() is true: a depth
            // of 1000 with scale 0.5 gives 500.
            bool num2 = _context.czkf();
            int num3 = _context.GetTableDepth();
            double num4 = _context.GetScale();
            return num2 ? ((double)num3 * num4) : ((double)num3);
        }

        if (text == StringTable.cgza(1247259707))
        {
            // This name gives GetCellIndex, divided by GetScale while IsInsideTable() is true:
            // 1000 with scale 0.5 gives 2000; ParsePathValue applies the same scaling to plain
            // numbers equal to these values.
            bool num = _context.IsInsideTable();
            int num5 = _context.GetCellIndex();
            double num6 = _context.GetScale();
            return num ? ((double)num5 / num6) : ((double)num5);
        }

        // A '$' key picks an adjustment value by index from _additionalValues: with the values 5
        // 7, the key $1 gives 7; an index past the end, or no values at all, gives 0.
        if (key[0] == '$')
        {
            int num7 = FormatHelper.ParseIntOrMin(key.Substring(1));
            if (_additionalValues == null || num7 > _additionalValues.Length - 1)
            {
                return 0.0;
            }

            double num8 = FormatHelper.ParseDoubleFlexible(_additionalValues[num7]);
            // If the adjustment text does not parse, the code falls through and tries to parse the
            // key itself.
            if (!double.IsNaN(num8))
            {
                return num8;
            }
        }

        // Unparsable text counts as 0, so an unknown name does not stop evaluation.
        double num9 = FormatHelper.ParseDoubleFlexible(key);
        if (double.IsNaN(num9))
        {
            return 0.0;
        }

        return num9;
    }

    /// <summary>
    /// Collects the formulas and handles from the child elements.
    /// </summary>
    private void ParseCoordOrigin()
    {
        // Walks the shape-type block's children while aaux returns true for the same string-table
        // name ParseChildElements tested; formulas are appended to _formulas in document order and
        // each handle that parses is collected.
        TokenReader4 xmlTokenReader = _context.GetCurrentToken();
        List<ShapeGeometry3> list = new List<ShapeGeometry3>();
        while (xmlTokenReader.aaux(StringTable.cgza(1247748220)))
        {
            string text = xmlTokenReader.aavj();
            if (text == StringTable.cgza(1247649877))
            {
                // Formula order matters: ParseCoordinateOrigin refers to a formula by its position
                // in this list.
                _formulas.Add(this.ParseVmlFormula(_context));
            }
            else if (text == StringTable.cgza(1247750092))
            {
                ShapeGeometry3 vmlPathSegment = this.ParseCoordOriginSegment(_context);
                if (vmlPathSegment != null)
                {
                    list.Add(vmlPathSegment);
                }
            }
        }

        // _additionalPaths is replaced only when at least one handle was kept.
        if (list.Count > 0)
        {
            _additionalPaths = list.ToArray();
        }
    }

    /// <summary>
    /// Parses a single handle of the shape.
    /// </summary>
    private ShapeGeometry3 ParseCoordOriginSegment(DocumentContext3 context)
    {
        // Reads the attributes of one handle into a ShapeGeometry3 whose bounds start at the
        // extremes set by GetCoordOriginSegment.
        TokenReader4 xmlTokenReader = context.GetCurrentToken();
        ShapeGeometry3 mse = GetCoordOriginSegment();
        while (xmlTokenReader.aavb())
        {
            string text = xmlTokenReader.aavm();
            string name = xmlTokenReader.aavj();
            if (name == StringTable.cgza(1247750079))
            {
                // The position attribute sets cwth and cwti through ParseVmlFormulas.
                ParseVmlFormulas(mse);
            }
            else if (name == StringTable.cgza(1247750027))
            {
                // These three flags become true only when the value equals one string-table text;
                // any other value sets them false, and without the attribute they keep their
                // initial value.
                mse.cwtf = text == StringTable.cgza(1247031850);
            }
            else if (name == StringTable.cgza(1247750004))
            {
                mse.cwtg = text == StringTable.cgza(1247031850);
            }
            else if (name == StringTable.cgza(1247750049))
            {
                mse.cwte = text == StringTable.cgza(1247031850);
            }
            else if (name == StringTable.cgza(1247749975))
            {
                // Each of the four range attributes sets cwtb and replaces one bound; cwtl and
                // cwtm are parsed as horizontal, cwtn and cwto as vertical.
                mse.cwtb = true;
                mse.cwtl = ParseCoordinateOrigin(text, true);
            }
            else if (name == StringTable.cgza(1247749938))
            {
                mse.cwtb = true;
                mse.cwtm = ParseCoordinateOrigin(text, true);
            }
            else if (name == StringTable.cgza(1247749917))
            {
                mse.cwtb = true;
                mse.cwtn = ParseCoordinateOrigin(text, false);
            }
            else if (name == StringTable.cgza(1247749880))
            {
                mse.cwtb = true;
                mse.cwto = ParseCoordinateOrigin(text, false);
            }
            else if (name == StringTable.cgza(1247749851) || name == StringTable.cgza(1247749832) || name == StringTable.cgza(1247749806))
            {
                // Three names are dropped with a MajorFormattingLoss warning; any other name goes
                // to czir.
                context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247749772));
            }
            else
            {
                _context.czir(StringTable.cgza(1247750092), xmlTokenReader.aavj());
            }
        }

        // A handle whose position did not yield both parts is discarded; the caller receives null
        // and skips it.
        if (mse.cwth == null || mse.cwti == null)
        {
            return null;
        }

        return mse;
    }

    /// <summary>
    /// Bounds start at int.MinValue and int.MaxValue, so a handle without a range attribute keeps
    /// the full int range on that axis.
    /// </summary>
    private static ShapeGeometry3 GetCoordOriginSegment()
    {
        return new ShapeGeometry3
        {
            cwtl = new FormulaValue(int.MinValue),
            cwtm = new FormulaValue(int.MaxValue),
            cwtn = new FormulaValue(int.MinValue),
            cwto = new FormulaValue(int.MaxValue)
        };
    }

    /// <summary>
    /// Parses the position of a handle.
    /// </summary>
    /// <param name="segment">Handle being read.</param>
    private void ParseVmlFormulas(ShapeGeometry3 segment)
    {
        // Reads the current attribute's value, expected as two space-separated parts, x then y.
        string text = _context.GetCurrentToken().aavm();
        // When the whole value is one of the names IsOperand lists, a MajorFormattingLoss warning
        // is issued, but splitting still goes ahead.
        if (IsOperand(text))
        {
            _context.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247749772), StringTable.cgza(1247749746), text);
        }

        string[] array = text.Split(' ');
        // Exactly two parts are required: 10 20 sets both values, while 10 alone, or two values
        // separated by two spaces (three parts), sets neither.
        if (array.Length == 2)
        {
            segment.cwth = this.ParseCoordOriginFromString(array[0], true);
            segment.cwti = this.ParseCoordOriginFromString(array[1], false);
        }
    }

    /// <summary>
    /// Checks if the input string is one of the reserved names defined for VML shapes.
    /// </summary>
    /// <param name="xmlCommand">String with xml mapping command.</param>
    private static bool IsOperand(string xmlCommand)
    {
        // Compares the whole string with eight string-table names, bucketed by length and first
        // character; null or any other string gives false, and unlike ContainsOperand no substring
        // search is done.
        if (xmlCommand != null)
        {
            switch (xmlCommand.Length)
            {
                case 9:
                    switch (xmlCommand[0])
                    {
                        case 'h':
                            if (xmlCommand == StringTable.cgza(1247749705))
                            {
                                return true;
                            }

                            break;
                        case 'l':
                            if (xmlCommand == StringTable.cgza(1247749689))
                            {
                                return true;
                            }

                            break;
                    }

                    break;
                case 8:
                    switch (xmlCommand[0])
                    {
                        case 'l':
                            if (xmlCommand == StringTable.cgza(1247749673))
                            {
                                return true;
                            }

                            break;
                        case 'x':
                            if (xmlCommand == StringTable.cgza(1247749658))
                            {
                                return true;
                            }

                            break;
                        case 'y':
                            if (xmlCommand == StringTable.cgza(1247749643))
                            {
                                return true;
                            }

                            break;
                    }

                    break;
                case 7:
                    if (xmlCommand == StringTable.cgza(1247749727))
                    {
                        return true;
                    }

                    break;
                case 5:
                    if (!(xmlCommand == StringTable.cgza(1247139337)))
                    {
                        break;
                    }
                    return true;
                case 6:
                    if (xmlCommand == StringTable.cgza(1247139313))
                    {
                        return true;
                    }

                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Parses a handle range value (coordinate, constant or formula reference).
    /// </summary>
    /// <param name="xmlCommand">XML string from the VML command.</param>
    /// <param name="x">'true' for a horizontal value, 'false' for a vertical one.</param>
    private FormulaValue ParseCoordinateOrigin(string xmlCommand, bool x)
    {
        // The second FormulaValue argument is true for named sizes and references and false for
        // plain numbers; text that dwlf rejects gives 0 with false.
        if (!StringHelper.dwlf(xmlCommand))
        {
            return new FormulaValue(0, false);
        }

        // Each named size gives one value per axis from the cached sizes: with _arcSizeY 10 and
        // _sadjy 2, this name yields 12 vertically and 0 horizontally.
        if (xmlCommand == StringTable.cgza(1247104941))
        {
            return new FormulaValue(x ? 0 : (_arcSizeY + _sadjy), true);
        }

        if (xmlCommand == StringTable.cgza(1247104922))
        {
            return new FormulaValue(x ? _arcSizeX : 0, true);
        }

        if (xmlCommand == StringTable.cgza(1247259727))
        {
            return new FormulaValue(x ? 1 : (_arcSizeY + _sadjy), true);
        }

        if (xmlCommand == StringTable.cgza(1247259707))
        {
            return new FormulaValue(x ? (_arcSizeX + _sadjx) : 1, true);
        }

        // A '?' reference becomes the formula's list index plus 3, so the third formula (index 2)
        // gives 5; a name matching no formula falls through to the number parse below.
        if (xmlCommand[0] == '?')
        {
            int num = 0;
            while (true)
            {
                if (num >= _formulas.Count)
                {
                    break;
                }

                if (_formulas[num].FirstText == xmlCommand.Substring(1))
                {
                    return new FormulaValue(num + 3, true);
                }

                num++;
            }
        }

        // A '$' reference becomes its index plus 256, so $1 gives 257; if its digits do not parse,
        // it falls through as well.
        if (xmlCommand[0] == '$')
        {
            int value;
            if ((value = FormatHelper.ParseIntOrMin(xmlCommand.Substring(1))) != int.MinValue)
            {
                return new FormulaValue(value + 256, true);
            }
        }

        // A number is scaled by ScaleByFactor with the context's ScaleFactor; when ParseIntOrMin
        // returns int.MinValue the result is 0.
        int value2;
        if ((value2 = FormatHelper.ParseIntOrMin(xmlCommand)) == int.MinValue)
        {
            return new FormulaValue(0, false);
        }

        return new FormulaValue(WordValueConverter.ScaleByFactor(value2, _context.ScaleFactor()), false);
    }

    /// <summary>
    /// Parses a handle position value (coordinate, constant or formula reference).
    /// </summary>
    private ValueIndex ParseCoordOriginFromString(string xmlCommand, bool x)
    {
        // Maps one position part to a ValueIndex of kind 1, 2, 5 or 6 with a value; the four named
        // sizes use the same cached sums as ParseCoordinateOrigin but swap kinds between the axes.
        if (xmlCommand == StringTable.cgza(1247104941))
        {
            return new ValueIndex(x ? ((ValueKind3)1) : ((ValueKind3)6), x ? 0 : (_arcSizeY + _sadjy));
        }

        if (xmlCommand == StringTable.cgza(1247104922))
        {
            return new ValueIndex(x ? ((ValueKind3)6) : ((ValueKind3)1), x ? _arcSizeX : 0);
        }

        if (xmlCommand == StringTable.cgza(1247259727))
        {
            return new ValueIndex(x ? ((ValueKind3)2) : ((ValueKind3)6), x ? 0 : (_arcSizeY + _sadjy));
        }

        if (xmlCommand == StringTable.cgza(1247259707))
        {
            return new ValueIndex(x ? ((ValueKind3)6) : ((ValueKind3)2), x ? (_arcSizeX + _sadjx) : 0);
        }

        // A '?' reference is resolved now through GetFormulaValue and stored as kind 6; handles
        // are parsed before ParseGeometryFormulas runs, so this sees LastText as it stands at that
        // point.
        if (xmlCommand[0] == '?')
        {
            return new ValueIndex((ValueKind3)6, GetFormulaValue(xmlCommand.Substring(1)));
        }

        int num;
        // A '$' reference keeps its index unscaled as kind 5; digits that do not parse give kind 6
        // with value 0.
        if (xmlCommand[0] == '$')
        {
            if ((num = FormatHelper.ParseIntOrMin(xmlCommand.Substring(1))) == int.MinValue)
            {
                return new ValueIndex((ValueKind3)6, 0);
            }

            return new ValueIndex((ValueKind3)5, num);
        }

        // A plain number is scaled as in ParseCoordinateOrigin; text that does not parse gives a
        // default ValueIndex.
        if ((num = FormatHelper.ParseIntOrMin(xmlCommand)) == int.MinValue)
        {
            return new ValueIndex();
        }

        return new ValueIndex((ValueKind3)6, WordValueConverter.ScaleByFactor(num, _context.ScaleFactor()));
    }

    /// <summary>
    /// Parses a single formula defined for VML shapes.
    /// </summary>
    /// <param name="context">Context of VML shape.</param>
    private ParsedInfo ParseVmlFormula(DocumentContext3 context)
    {
        // Reads one formula's name into FirstText and its expression into SecondText; LastText
        // stays null until EvaluateExpression sets it, which is how the formula is recognised as
        // not yet evaluated.
        TokenReader4 xmlTokenReader = context.GetCurrentToken();
        ParsedInfo obj = new ParsedInfo();
        while (xmlTokenReader.aavb())
        {
            string name = xmlTokenReader.aavj();
            if (name == StringTable.cgza(1247144043))
            {
                obj.FirstText = xmlTokenReader.aavm();
            }
            else if (name == StringTable.cgza(1247251372))
            {
                obj.SecondText = xmlTokenReader.aavm();
                // Each expression is checked for listed names as soon as it is read, before any
                // evaluation.
                CheckFormulaOperands(obj.SecondText);
            }
        }

        return obj;
    }

    /// <summary>
    /// Lowercases before ContainsOperand, so the check ignores case, and issues one
    /// MajorFormattingLoss warning if any listed name appears.
    /// </summary>
    private void CheckFormulaOperands(string expression)
    {
        if (ContainsOperand(expression.ToLowerInvariant()))
        {
            _context.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247749636));
        }
    }

    /// <summary>
    /// Looks for any of seven string-table substrings, also inside longer text; the test itself is
    /// case-sensitive, so its callers decide whether to lowercase first.
    /// </summary>
    private static bool ContainsOperand(string expression)
    {
        if (expression.Contains(StringTable.cgza(1247139313)) || expression.Contains(StringTable.cgza(1247139337)))
        {
            return true;
        }

        if (expression.Contains(StringTable.cgza(1247749658)) || expression.Contains(StringTable.cgza(1247749643)) || expression.Contains(StringTable.cgza(1247749727)) || expression.Contains(StringTable.cgza(1247749705)) || expression.Contains(StringTable.cgza(1247026534)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parses the attributes of the shape type element.
    /// </summary>
    private void ParseTransformBlock()
    {
        // Walks the shape-type block's attributes, offering each to three handlers in turn; the
        // first one that returns true consumes it.
        TokenReader4 xmlTokenReader = _context.GetCurrentToken();
        FlipOrientation flipOrientation = FlipOrientation.None;
        // style starts from a string-table default and is replaced when the style attribute
        // appears; noXLoc and noYLoc start false and can only be switched on.
        string style = StringTable.cgza(1247749420);
        bool noXLoc = false;
        bool noYLoc = false;
        while (xmlTokenReader.aavb())
        {
            string text = xmlTokenReader.aavj();
            string value = xmlTokenReader.aavm();
            if (!this.ParseVmlProportions(text, value) && !this.ParseVmlTransportationSequence(text, value) && !this.ParseVmlTransportationBlocks(_context, value, ref style, ref flipOrientation, ref noXLoc, ref noYLoc))
            {
                string name = xmlTokenReader.aavj();
                // Ten names not handled above are dropped with a MajorFormattingLoss warning; any
                // other name goes to czir.
                if (name == StringTable.cgza(1247749359) || name == StringTable.cgza(1247749335) || name == StringTable.cgza(1247749311)
                    || name == StringTable.cgza(1247749287) || name == StringTable.cgza(1247749257) || name == StringTable.cgza(1247749398)
                    || name == StringTable.cgza(1247749235) || name == StringTable.cgza(1247749195) || name == StringTable.cgza(1247749182)
                    || name == StringTable.cgza(1247136171))
                {
                    _context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247749138));
                }
                else
                {
                    _context.czir(StringTable.cgza(1247749138), xmlTokenReader.aavj());
                }
            }
        }

        // After the loop the style and both flags go to czir together, then ReadCoordinateValues
        // refreshes the cached sizes that ParseCoordinateOrigin, ParseCoordOriginFromString and
        // GetValueFromStack read later.
        _context.czir(style, noXLoc, noYLoc, _shapeAttrs);
        this.ReadCoordinateValues();
        // The flip is stored once, after both flip attributes may have been seen.
        _shapeAttrs.eekw(4096, (object)flipOrientation);
    }

    /// <summary>
    /// Parses a group of shape type attributes.
    /// </summary>
    /// <param name="context">Shape context.</param>
    /// <param name="xmlCommand">Value of VML command.</param>
    /// <param name="style">Style value.</param>
    /// <param name="flipOrientation">Flip orientation.</param>
    /// <param name="noXLoc">"No horizontal position."</param>
    /// <param name="noYLoc">"No vertical position."</param>
    private bool ParseVmlTransportationBlocks(DocumentContext3 context, string xmlCommand, ref string style, ref FlipOrientation flipOrientation, ref bool noXLoc, ref bool noYLoc)
    {
        // Handles the attributes that need more than one property write and returns false for any
        // other name so the caller can report it.
        TokenReader4 xmlTokenReader = context.GetCurrentToken();
        string name = xmlTokenReader.aavj();
        if (name == StringTable.cgza(1247208378))
        {
            style = xmlCommand;
            return true;
        }

        if (name == StringTable.cgza(1247747069))
        {
            // The path is tokenized unless aavi() equals one string-table value; either way the
            // attribute counts as handled.
            if (xmlTokenReader.aavi() != StringTable.cgza(1247746902))
            {
                ParsePathTokens(xmlCommand);
            }

            return true;
        }

        if (name == StringTable.cgza(1247747041))
        {
            SetVmlAdjustValues(xmlCommand);
            return true;
        }

        if (name == StringTable.cgza(1247747025))
        {
            ParseVmlConstants(xmlCommand);
            return true;
        }

        if (name == StringTable.cgza(1247747009))
        {
            // Rectangle values are kept raw, split on single spaces, and turned into rectangles by
            // ParseTextBoxInfo after the formulas are evaluated.
            _formulaValues = xmlCommand.Trim().Split(' ');
            return true;
        }

        if (name == StringTable.cgza(1247746992))
        {
            // The flip state is carried through ref, so seeing both flip attributes gives Both
            // whichever comes first.
            flipOrientation = ParseVmlFlipY(flipOrientation);
            return true;
        }

        if (name == StringTable.cgza(1247746968))
        {
            flipOrientation = ParseVmlFlipX(flipOrientation);
            return true;
        }

        if (name == StringTable.cgza(1247746946))
        {
            noXLoc = true;
            return true;
        }

        if (name == StringTable.cgza(1247746920))
        {
            noYLoc = true;
            return true;
        }

        if (name == StringTable.cgza(1247752956))
        {
            ParseVmlMove(xmlCommand);
            return true;
        }

        if (name == StringTable.cgza(1247752973))
        {
            // Key 765 is set to false only for one particular value; any other value is consumed
            // without effect.
            if (xmlCommand == StringTable.cgza(1247604502))
            {
                _shapeAttrs.eekw(765, (object)false);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Horizontal becomes Both; any other incoming state becomes Vertical.
    /// </summary>
    private static FlipOrientation ParseVmlFlipX(FlipOrientation flipOrientation)
    {
        if (flipOrientation != FlipOrientation.Horizontal)
        {
            return FlipOrientation.Vertical;
        }

        return FlipOrientation.Both;
    }

    /// <summary>
    /// Vertical becomes Both; any other incoming state becomes Horizontal.
    /// </summary>
    private static FlipOrientation ParseVmlFlipY(FlipOrientation flipOrientation)
    {
        if (flipOrientation != FlipOrientation.Vertical)
        {
            return FlipOrientation.Horizontal;
        }

        return FlipOrientation.Both;
    }

    /// <summary>
    /// Parses another group of shape type attributes.
    /// </summary>
    /// <param name="declaration">Declaration of the VML command.</param>
    /// <param name="xmlCommand">Value of VML command.</param>
    private bool ParseVmlTransportationSequence(string declaration, string xmlCommand)
    {
        // Handles three names: one parsed by DocumentCodeTables.ParseJwu into key 344, one kept as
        // space-split values for ParsePointList, and one passed to ParseVmlPolarGrid.
        if (declaration == StringTable.cgza(1247746880))
        {
            _shapeAttrs.eekw(344, (object)DocumentCodeTables.ParseJwu(xmlCommand));
            return true;
        }

        if (declaration == StringTable.cgza(1247746858))
        {
            _pathValues = xmlCommand.Trim().Split(' ');
            return true;
        }

        if (declaration == StringTable.cgza(1247746840))
        {
            ParseVmlPolarGrid(xmlCommand);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parses the shape type attributes that map directly to shape properties.
    /// </summary>
    /// <param name="declaration">Declaration of the VML command.</param>
    /// <param name="xmlCommand">Value of VML command.</param>
    private bool ParseVmlProportions(string declaration, string xmlCommand)
    {
        // Maps attributes straight to numbered keys; flag-like attributes write their key only for
        // one specific value and are otherwise consumed silently, since every recognised name
        // returns true whether or not a value was written.
        if (declaration == StringTable.cgza(1247746812))
        {
            if (xmlCommand == StringTable.cgza(1247031850))
            {
                _shapeAttrs.eekw(700, (object)true);
            }

            return true;
        }

        if (declaration == StringTable.cgza(1247746796))
        {
            _shapeAttrs.eekw(722, (object)WordValueConverter.ParsePercentage(xmlCommand));
            return true;
        }

        if (declaration == StringTable.cgza(1247746761))
        {
            if (xmlCommand == StringTable.cgza(1247031870))
            {
                _shapeAttrs.eekw(703, (object)false);
            }

            return true;
        }

        if (declaration == StringTable.cgza(1247746742))
        {
            ParseVmlTransform(xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746716))
        {
            _shapeAttrs.eekw(641, (object)WordValueConverter.ParsePercentage(xmlCommand));
            return true;
        }

        if (declaration == StringTable.cgza(1247746682))
        {
            ParseVmlTextEffects(xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746656))
        {
            _shapeAttrs.eekw(640, (object)WordValueConverter.ParsePercentage(xmlCommand));
            return true;
        }

        if (declaration == StringTable.cgza(1247746636))
        {
            if (xmlCommand == StringTable.cgza(1247031850))
            {
                _shapeAttrs.eekw(701, (object)true);
            }

            return true;
        }

        if (declaration == StringTable.cgza(1247746614))
        {
            ParseVmlShape(xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746584))
        {
            // SetPropertyValues spreads a space-separated value over up to three keys; -1 means no
            // key for that position, so 705 and 704 take only the first two parts.
            SetPropertyValues(_shapeAttrs, 705, 704, -1, xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746553))
        {
            SetPropertyValues(_shapeAttrs, 718, 719, -1, xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746530))
        {
            SetPropertyValues(_shapeAttrs, 723, 724, 725, xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746500))
        {
            SetPropertyValues(_shapeAttrs, 727, 728, 729, xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746461))
        {
            SetPropertyValues(_shapeAttrs, 710, 711, 712, xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746429))
        {
            ParseVmlSkew(xmlCommand);
            return true;
        }

        if (declaration == StringTable.cgza(1247746400))
        {
            _shapeAttrs.eekw(726, (object)WordValueConverter.ParseNumericValue(xmlCommand));
            return true;
        }

        if (declaration == StringTable.cgza(1247746374))
        {
            if (xmlCommand == StringTable.cgza(1247031870))
            {
                _shapeAttrs.eekw(766, (object)false);
            }

            return true;
        }

        if (declaration == StringTable.cgza(1247746340))
        {
            _shapeAttrs.eekw(730, (object)WordValueConverter.ParseNumericValue(xmlCommand));
            return true;
        }

        if (declaration == StringTable.cgza(1247746297))
        {
            if (xmlCommand == StringTable.cgza(1247031850))
            {
                _shapeAttrs.eekw(767, (object)true);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Key 713 gets ChannelKind2 1 for the one recognised value; any other value stores 0 and is
    /// reported with a MajorFormattingLoss warning.
    /// </summary>
    private void ParseVmlMove(string xmlCommand)
    {
        if (xmlCommand == StringTable.cgza(1247746270))
        {
            _shapeAttrs.eekw(713, (object)(ChannelKind2)1);
            return;
        }

        _shapeAttrs.eekw(713, (object)(ChannelKind2)0);
        _context.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247746250), StringTable.cgza(1247746226), xmlCommand);
    }

    /// <summary>
    /// Removes one string-table substring, parses the rest as an int and stores a tenth of it under
    /// key 642 using integer division, so 455 gives 45; an unparsable value stores nothing.
    /// </summary>
    private void ParseVmlTransform(string xmlCommand)
    {
        int num = FormatHelper.ParseIntOrMin(xmlCommand.Replace(StringTable.cgza(1247031633), string.Empty));
        if (num != int.MinValue)
        {
            _shapeAttrs.eekw(642, num / 10);
        }
    }

    /// <summary>
    /// Needs exactly two space-separated parts: the first goes to key 721 if it parses, the second
    /// always goes to key 720 through ParseAngleOrLength; any other part count stores nothing.
    /// </summary>
    private void ParseVmlSkew(string xmlCommand)
    {
        string[] array = xmlCommand.Split(' ');
        if (array.Length == 2)
        {
            int num = FormatHelper.ParseIntOrMin(array[0]);
            if (num != int.MinValue)
            {
                _shapeAttrs.eekw(721, num);
            }

            _shapeAttrs.eekw(720, WordValueConverter.ParseAngleOrLength(array[1]));
        }
    }

    /// <summary>
    /// With exactly two parts, the first goes through NumberConverter.dcbh into key 645 and the
    /// second, parsed as a double or 0, through UnitConverter4.dosw into key 644.
    /// </summary>
    private void ParseVmlShape(string xmlCommand)
    {
        string[] array = xmlCommand.Split(' ');
        if (array.Length != 2)
        {
            return;
        }

        _shapeAttrs.eekw(645, NumberConverter.dcbh(array[0]));
        _shapeAttrs.eekw(644, UnitConverter4.dosw(FormatHelper.ParseDoubleOrZero(array[1])));
    }

    /// <summary>
    /// Removes two string-table substrings, then requires exactly three space-separated parts,
    /// which go to keys 715, 716 and 717 through NumberConverter.dcbh.
    /// </summary>
    private void ParseVmlTextEffects(string xmlCommand)
    {
        string[] array = xmlCommand.Replace(StringTable.cgza(1247083904), string.Empty).Replace(StringTable.cgza(1247083896), string.Empty).Split(' ');
        if (array.Length == 3)
        {
            _shapeAttrs.eekw(715, NumberConverter.dcbh(array[0]));
            _shapeAttrs.eekw(716, NumberConverter.dcbh(array[1]));
            _shapeAttrs.eekw(717, NumberConverter.dcbh(array[2]));
        }
    }

    /// <summary>
    /// Splits on commas, trims spaces from each part and converts it with ParseAngleOrLength; the
    /// int array, one entry per part, goes to key 338, and an empty value still gives one entry.
    /// </summary>
    private void ParseVmlPolarGrid(string xmlCommand)
    {
        string[] array = xmlCommand.Split(',');
        int[] array2 = new int[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array2[i] = WordValueConverter.ParseAngleOrLength(array[i].Trim(' '));
        }

        _shapeAttrs.eekw(338, array2);
    }

    /// <summary>
    /// _hasStroke is true only for one specific value; it is stored under key 241 and, when true,
    /// replaces the shape type under key 4155 with TextPlainText, after which ParseChildElements
    /// moves the shape text into key 192.
    /// </summary>
    private void ParseVmlConstants(string xmlCommand)
    {
        _hasStroke = xmlCommand == StringTable.cgza(1247031850);
        _shapeAttrs.eekw(241, _hasStroke);
        if (_hasStroke)
        {
            _shapeAttrs.eekw(4155, (object)ShapeType.TextPlainText);
        }
    }

    /// <summary>
    /// Sets up to three properties from the space separated values.
    /// </summary>
    private static void SetPropertyValues(BorderStyleTarget target, int first, int second, int third, string xmlCommand)
    {
        // array[0] always exists because Split returns at least one element, so the first key is
        // written whenever it is not -1; later keys need enough parts, so 1 2 with three keys
        // writes two.
        string[] array = xmlCommand.Replace(StringTable.cgza(1247083904), string.Empty).Replace(StringTable.cgza(1247083896), string.Empty).Split(' ');
        if (first != -1)
        {
            SetPropertyValue(target, first, array[0]);
        }

        if (array.Length > 1 && second != -1)
        {
            SetPropertyValue(target, second, array[1]);
        }

        if (array.Length > 2 && third != -1)
        {
            SetPropertyValue(target, third, array[2]);
        }
    }

    private static void SetPropertyValue(BorderStyleTarget target, int key, string value)
    {
        // Parts that StringHelper.dwlf rejects are skipped, leaving their key unset.
        if (StringHelper.dwlf(value))
        {
            target.eekw(key, (object)WordValueConverter.ParseNumericValue(value));
        }
    }

    /// <summary>
    /// Parses a path value: an adjustment reference, a formula reference or a number.
    /// </summary>
    /// <param name="value">Raw value.</param>
    /// <param name="isRaw">Keeps the number unscaled.</param>
    /// <param name="isHorizontal">The value is a horizontal coordinate.</param>
    private FormulaValue ParsePathValue(string value, bool isRaw, bool isHorizontal)
    {
        int num;
        // An adjustment reference reads the value stored under key 327 plus its index, for indexes
        // 0 to 9, and marks it as a reference; outside that range, or with nothing stored, it
        // falls to the default FormulaValue at the end.
        if (value.StartsWith(StringTable.cgza(1247241588), StringComparison.Ordinal))
        {
            int index = FormatHelper.ParseIntOrMin(value.Substring(1));
            if (index >= 0 && index < 10)
            {
                object adjustValue = _shapeAttrs.eekw(327 + index);
                if (adjustValue != null)
                {
                    return new FormulaValue((int)adjustValue, true);
                }
            }
        }
        else
        {
            // A formula reference resolves to the evaluated and scaled value from GetFormulaValue.
            if (value.StartsWith(StringTable.cgza(1247271419), StringComparison.Ordinal))
            {
                return new FormulaValue(GetFormulaValue(value.Substring(1)), false);
            }

            num = FormatHelper.ParseIntOrMin(value);
            bool flag = _context.czkf();
            bool flag2 = _context.IsInsideTable();
            int num2 = _context.GetTableDepth();
            int num3 = _context.GetCellIndex();
            double scale = _context.GetScale();
            // A number equal to the table depth on the horizontal axis is multiplied by the scale
            // while czkf() is true, and one equal to the cell index on the vertical axis is
            // divided by it while IsInsideTable() is true; with scale 0.5, a horizontal 1000 equal
            // to the depth becomes 500, and the int cast truncates.
            if (flag && isHorizontal && num == num2)
            {
                num = (int)(num * scale);
            }

            if (flag2 && !isHorizontal && num == num3)
            {
                num = (int)(num / scale);
            }

            // isRaw skips ScaleByFactor, which ReadSegmentPoints uses for the third point of some
            // segments; unparsable text gives the default FormulaValue.
            if (num != int.MinValue)
            {
                return new FormulaValue(isRaw ? num : WordValueConverter.ScaleByFactor(num, _context.ScaleFactor()));
            }
        }

        return new FormulaValue();
    }

    private void ReadCoordinateValues()
    {
        // A missing key leaves the earlier cached value in place; a stored value that is not an
        // int makes the cast throw.
        object value = _shapeAttrs.eekw(4125);
        object value2 = _shapeAttrs.eekw(4126);
        object value3 = _shapeAttrs.eekw(4127);
        object value4 = _shapeAttrs.eekw(4128);
        if (value != null)
        {
            _arcSizeY = (int)value;
        }

        if (value2 != null)
        {
            _arcSizeX = (int)value2;
        }

        if (value3 != null)
        {
            _sadjy = (int)value3;
        }

        if (value4 != null)
        {
            _sadjx = (int)value4;
        }
    }

    private void SetVmlAdjustValues(string xmlCommand)
    {
        // All values stay in _additionalValues for '$' lookups in GetValueFromStack, but only the
        // first eight are written, to keys 327 to 334, each rounded by MathUtil.adym and scaled; a
        // value that does not parse leaves its key untouched.
        _additionalValues = xmlCommand.Trim().Split(' ');
        for (int i = 0; i < _additionalValues.Length && i < 8; i++)
        {
            double num = FormatHelper.ParseDoubleFlexible(_additionalValues[i]);
            if (!double.IsNaN(num))
            {
                _shapeAttrs.eekw(327 + i, (object)WordValueConverter.ScaleByFactor(MathUtil.adym(num), _context.ScaleFactor()));
            }
        }
    }

    /// <summary>
    /// Splits the path string into commands and values.
    /// </summary>
    private void ParsePathTokens(string xmlCommand)
    {
        // Splits path text into command characters, stored as chars, and value tokens, stored as
        // strings: digits, letters and '-' extend the current token, '$' and '?' start a new one,
        // and any other character such as a space or comma ends it, so 10,-20 yields 10 and -20.
        string text = xmlCommand;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // The command test comes first, so a character that CharToRu maps to a kind is never
            // part of a value token.
            if (DocumentCodeTables.CharToRu(c) != (ColorIndex2)(-1))
            {
                FlushToken();
                _arrayOfFormulas.Add(c);
            }
            else if (c == '$' || c == '?')
            {
                FlushToken();
                _textBuffer.Append(c);
            }
            else if (char.IsDigit(c) || c == '-' || char.IsLetter(c))
            {
                _textBuffer.Append(c);
            }
            else
            {
                FlushToken();
            }
        }

        // Flushes the last token, which no separator followed.
        FlushToken();
    }

    private void FlushToken()
    {
        // Only non-empty text is added, so runs of separators produce no empty tokens; the buffer
        // is then cleared for the next token.
        string text = _textBuffer.ToString();
        if (text.Length > 0)
        {
            _arrayOfFormulas.Add(text);
        }

        _textBuffer.Length = 0;
    }

    private void ParseTextBoxInfo()
    {
        // Fewer than four values store nothing.
        if (_formulaValues == null || _formulaValues.Length < 4)
        {
            return;
        }

        // Values are read four at a time as x, y, x, y and leftovers are dropped: nine values give
        // two rectangles and the ninth is ignored.
        QuadValue2[] array = new QuadValue2[_formulaValues.Length / 4];
        for (int i = 0; i + 3 < _formulaValues.Length; i += 4)
        {
            QuadValue2 quad = new QuadValue2();
            quad.FirstValue = this.ParsePathValue(_formulaValues[i], false, true);
            quad.SecondValue = this.ParsePathValue(_formulaValues[i + 1], false, false);
            quad.ThirdValue = this.ParsePathValue(_formulaValues[i + 2], false, true);
            quad.FourthValue = this.ParsePathValue(_formulaValues[i + 3], false, false);
            array[i / 4] = quad;
        }

        _shapeAttrs.eekw(343, (object)array);
    }

    private void ParsePointList()
    {
        // Values pair up as x then y and an odd trailing value is dropped, so five values give two
        // points; unlike ParseTextBoxInfo, a short list still stores an empty array under key 337.
        if (_pathValues == null)
        {
            return;
        }

        PointPair[] array = new PointPair[_pathValues.Length / 2];
        for (int i = 0; i < array.Length; i++)
        {
            FormulaValue x = this.ParsePathValue(_pathValues[i * 2], false, true);
            FormulaValue y = this.ParsePathValue(_pathValues[i * 2 + 1], false, false);
            array[i] = new PointPair(x, y);
        }

        _shapeAttrs.eekw(337, (object)array);
    }

    /// <summary>
    /// Builds the path segments and points from the path tokens.
    /// </summary>
    private void ParseVmlPath()
    {
        // Walks _arrayOfFormulas once: a command char starts a segment, and each run of values
        // that follows is read as points for the current command, so further values after one
        // command repeat its segment.
        List<PointPair> points = new List<PointPair>();
        List<Segment> segments = new List<Segment>();
        ColorIndex2 command = (ColorIndex2)(-1);
        ColorIndex2 previous = (ColorIndex2)(-1);
        int index = 0;
        Segment segment = new Segment();
        bool isNewCommand = true;
        while (index < _arrayOfFormulas.Count)
        {
            // IsPathCommand accepts only chars, so value strings always take the else branch.
            if (IsPathCommand(_arrayOfFormulas[index]))
            {
                isNewCommand = true;
                command = this.StartSegment(index, segments, previous, out segment);
                index++;
            }
            else
            {
                int start = index;
                // ReadSegmentValues moves index by two per point; when it consumed nothing, as for
                // values before any command, index is moved by one so the loop cannot stall.
                command = this.ReadSegmentValues(isNewCommand, segments, points, previous, command, ref segment, ref index);
                isNewCommand = false;
                if (index == start)
                {
                    index++;
                }
            }

            // previous holds the command after any arc toggle, which StartSegment and AddSegment
            // compare against.
            previous = command;
        }

        // Points go under key 325 and segments under key 326.
        this.StorePoints(points);
        this.StoreSegments(segments);
    }

    private void StoreSegments(List<Segment> segments)
    {
        Segment[] array = segments.ToArray();
        _shapeAttrs.eekw(326, (object)array);
    }

    private void StorePoints(List<PointPair> points)
    {
        PointPair[] array = points.ToArray();
        _shapeAttrs.eekw(325, (object)array);
    }

    private ColorIndex2 ReadSegmentValues(bool isNewCommand, List<Segment> segments, List<PointPair> points, ColorIndex2 previous, ColorIndex2 command, ref Segment segment, ref int index)
    {
        // Values before any command are skipped here and stepped over by the caller.
        if (command == (ColorIndex2)(-1))
        {
            return command;
        }

        AddSegment(isNewCommand, segments, previous, ref command, ref segment);
        this.ReadSegmentPoints(points, segment, ref index);
        return command;
    }

    private void ReadSegmentPoints(List<PointPair> points, Segment segment, ref int index)
    {
        for (int i = 0; i < segment.GetTotalLength(); i++)
        {
            bool isAngle = IsAngleArgument(i, segment);
            FormulaValue x = this.ParsePathValue((string)_arrayOfFormulas[index++], isAngle, true);
            FormulaValue y = this.ParsePathValue((string)_arrayOfFormulas[index++], isAngle, false);
            // For the third point of kinds 161 and 162, both coordinates are read unscaled and
            // their atxa() values are multiplied by 65536.
            if (isAngle)
            {
                x = new FormulaValue(x.atxa() * 65536);
                y = new FormulaValue(y.atxa() * 65536);
            }

            points.Add(new PointPair(x, y));
        }
    }

    private static bool IsAngleArgument(int index, Segment segment)
    {
        ColorIndex2 kind = segment.GetKind();
        // index is the point number inside the segment, so only the third point of kinds 161 and
        // 162 is selected.
        return (kind == (ColorIndex2)161 || kind == (ColorIndex2)162) && index == 2;
    }

    private static void AddSegment(bool isNewCommand, List<Segment> segments, ColorIndex2 previous, ref ColorIndex2 command, ref Segment segment)
    {
        // The first value run after a command adds the segment built by StartSegment; later runs
        // add the same Segment object again, except for kinds 167 and 168, which switch to the
        // other kind and get a new Segment with the same count.
        if (!isNewCommand && command == previous && IsRepeatedArc(previous, command))
        {
            command = command == (ColorIndex2)167 ? (ColorIndex2)168 : (ColorIndex2)167;
            segment = new Segment(command, segment.GetCount());
        }

        segments.Add(segment);
    }

    private static bool IsRepeatedArc(ColorIndex2 previous, ColorIndex2 command)
    {
        // True only when kind 167 or 168 follows itself.
        return (command == (ColorIndex2)167 || command == (ColorIndex2)168) && command == previous;
    }

    private ColorIndex2 StartSegment(int index, List<Segment> segments, ColorIndex2 previous, out Segment segment)
    {
        char c = (char)_arrayOfFormulas[index];
        ColorIndex2 command = DocumentCodeTables.CharToRu(c);
        // A command repeating the previous 167 or 168 switches to the other, so a run of the same
        // arc character gives 167, 168, 167, 168.
        if (IsRepeatedArc(previous, command))
        {
            command = command == (ColorIndex2)167 ? (ColorIndex2)168 : (ColorIndex2)167;
        }

        segment = new Segment(command, GetPointsPerCommand(command));
        // Commands without points are added at once, because no value run will follow to add them
        // through AddSegment.
        if (segment.GetTotalLength() == 0)
        {
            segments.Add(segment);
        }

        return command;
    }

    /// <summary>
    /// Kinds 2 to 4 take no points, 161 and 162 take three, 163 to 166 take four, and all others
    /// take one. Each point is two value tokens.
    /// </summary>
    private static int GetPointsPerCommand(ColorIndex2 command)
    {
        int value = (int)command;
        if (value >= 2 && value <= 4)
        {
            return 0;
        }

        if (value >= 161 && value <= 162)
        {
            return 3;
        }

        if (value >= 163 && value <= 166)
        {
            return 4;
        }

        return 1;
    }

    private int GetFormulaValue(string name)
    {
        // Returns the first formula with this name whose LastText parses, cast to int and scaled
        // with ScaleFactor; with no such formula the result is 0, so a name read before
        // ParseGeometryFormulas runs does not reflect its expression.
        foreach (ParsedInfo formula in _formulas)
        {
            if (formula.FirstText == name)
            {
                double num = FormatHelper.ParseDoubleFlexible(formula.LastText);
                if (!double.IsNaN(num))
                {
                    return WordValueConverter.ScaleByFactor((int)num, _context.ScaleFactor());
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Splits string with raw coordinates and custom functions to substrings in postfix order.
    /// </summary>
    /// <param name="commandXml">String with xml mapping command.</param>
    private static string[] SplitStringToFormulaParameters(string commandXml)
    {
        // A shunting-yard pass: the stack holds '(' and operators as chars, function names and the
        // negation token as strings; flag is true while a '?' reference name is read, flag2 once
        // operand characters have been written, and flag3 while the previous significant character
        // was '(', an operator or a function start.
        Stack<object> stack = new Stack<object>();
        StringBuilder stringBuilder = new StringBuilder();
        bool flag = false;
        bool flag2 = false;
        bool flag3 = true;
        // Leading signs are rewritten first, so the loop below sees any unary sign in its
        // rewritten form.
        commandXml = FixForLeadingOperator(commandXml);
        for (int i = 0; i < commandXml.Length; i++)
        {
            char c = commandXml[i];
            // Computed from the text at i before AppendFunctionIndex may move i.
            int functionIndex = GetFunctionLength(commandXml.Substring(i));
            if (IsStarting(c))
            {
                // A negation waiting on the stack is written right after its operand, once that
                // operand's characters end.
                if (IsStarting(stack, flag2))
                {
                    stringBuilder.AppendFormat(StringTable.cgza(1247236964), stack.Pop());
                }

                flag2 = false;
            }

            if (IsPartOfParameterName(c, flag))
            {
                stringBuilder.Append(c);
                flag2 = true;
            }

            // Constants and functions are only searched for outside a reference, so a reference
            // name is copied as written even when it contains a function name.
            if (!flag)
            {
                i = AppendFunctionIndex(commandXml, i, stringBuilder, functionIndex, stack);
            }

            flag = ProcessCharacter(c, i, stack, stringBuilder, flag3, flag);
            // flag3 carries across spaces that follow '(' or an operator, so a sign after them
            // still counts as having no left operand.
            flag3 = c == '(' || IsOperation(c) || functionIndex != 0 || (c == ' ' && flag3);
        }

        AppendStackToFormula(stringBuilder, stack);
        // The postfix text is split on single spaces into the tokens EvaluateExpression runs.
        return stringBuilder.ToString().Split(' ');
    }

    private static bool IsPartOfParameterName(char c, bool isDot)
    {
        // Outside a reference, digits and '.' are written out, so 1.5 stays one token; inside one,
        // letters and digits are accepted but not '.'.
        if (char.IsDigit(c) || c == '.')
        {
            if (!isDot)
            {
                return true;
            }
        }

        if (char.IsLetterOrDigit(c) && isDot)
        {
            return true;
        }

        return false;
    }

    private static bool IsStarting(char c)
    {
        // Characters that end an operand: separators, letters and operators.
        return IsSeparator(c) || char.IsLetter(c) || IsOperation(c);
    }

    private static bool IsSeparator(char c)
    {
        // Space, ')', ',' and '?' count as separators.
        if (c != ' ' && c != ')' && c != ',')
        {
            return c == '?';
        }

        return true;
    }

    private static bool IsStarting(Stack<object> context, bool isOperator)
    {
        // True when the stack top is the negation token and operand characters have been written
        // since, which is when that token must be emitted.
        if (context.Count <= 0)
        {
            return false;
        }

        if (!(context.Peek() is string text))
        {
            return false;
        }

        if (text != StringTable.cgza(1247748122))
        {
            return false;
        }

        return isOperator;
    }

    private static int AppendFunctionIndex(string xmlCommand, int index, StringBuilder formula, int formulaIndex, Stack<object> context)
    {
        // A constant's characters are copied to the output without moving index; its later letters
        // are not copied again because IsPartOfParameterName takes letters only inside a
        // reference.
        int constantLength = GetConstantLength(xmlCommand.Substring(index));
        if (constantLength != 0)
        {
            formula.Append(xmlCommand, index, constantLength);
        }

        // A function name is pushed and index moves to its last character, so the caller's i++
        // lands just after the name.
        if (formulaIndex != 0)
        {
            string item = xmlCommand.Substring(index, formulaIndex);
            context.Push(item);
            index += formulaIndex - 1;
        }

        return index;
    }

    /// <summary>
    /// Handles brackets, separators, references and operators.
    /// </summary>
    /// <returns>'true' while a reference name is being read.</returns>
    private static bool ProcessCharacter(char c, int index, Stack<object> context, StringBuilder formula, bool prevIsOperator, bool isReference)
    {
        // The returned value becomes the caller's flag, telling whether a reference name is being
        // read.
        switch (c)
        {
            case ' ':
                // A space ends a reference name.
                return false;
            case '(':
                context.Push(c);
                break;
            case ')':
            case ',':
                // Both ')' and ',' flush operators down to '('; after ')', a function name then on
                // top is written, so its arguments come before it in postfix.
                CloseBracket(context, formula, c);
                if (IsFunctionEnd(c, context))
                {
                    formula.AppendFormat(StringTable.cgza(1247236964), context.Pop());
                }

                return false;
            // '$' is copied and its digits follow through IsPartOfParameterName; '?' is copied and
            // starts a reference whose letters and digits are accepted next.
            case '$':
                formula.Append(c);
                return false;
            case '?':
                formula.Append(c);
                return true;
            default:
                if (IsOperation(c))
                {
                    PrepareFormula(c, formula, context, index == 0, prevIsOperator);
                    return false;
                }

                break;
        }

        // Any other character keeps the reference state, so letters continue a reference name.
        return isReference;
    }

    private static bool IsFunctionEnd(char c, Stack<object> context)
    {
        // True only after ')' and only when a function name is on top once the matching '(' has
        // been popped.
        if (c != ')')
        {
            return false;
        }

        if (context.Count <= 0)
        {
            return false;
        }

        if (GetFunctionLength(context.Peek().ToString()) <= 0)
        {
            return false;
        }

        return true;
    }

    private static string FixForLeadingOperator(string expression)
    {
        // A '+' or '-' at the very start, after '(' or an operator, or after spaces following
        // those, is written through a string-table format instead of as itself; every other
        // character is copied unchanged.
        bool flag = true;
        StringBuilder stringBuilder = new StringBuilder();
        foreach (char c in expression)
        {
            if ((c == '+' || c == '-') && flag)
            {
                stringBuilder.AppendFormat(StringTable.cgza(1247746212), c);
                flag = false;
            }
            else
            {
                stringBuilder.Append(c);
            }

            flag = IsPreviousChar(c, flag);
        }

        return stringBuilder.ToString();
    }

    private static bool IsPreviousChar(char c, bool isOperator)
    {
        // Decides whether the next sign has no left operand: true after '(' or an operator, and it
        // stays true across spaces.
        if (c == '(')
        {
            return true;
        }

        if (IsOperation(c))
        {
            return true;
        }

        if (c == ' ' && isOperator)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parses operations and custom functions.
    /// </summary>
    /// <param name="c">Current character in the string.</param>
    /// <param name="formula">String containing constants and parameters.</param>
    /// <param name="context">Stack with previous detected parameters or functions.</param>
    /// <param name="isFirst">Current character is the first in the string.</param>
    /// <param name="prevIsOperator">Previous character is operator.</param>
    private static void PrepareFormula(char c, StringBuilder formula, Stack<object> context, bool isFirst, bool prevIsOperator)
    {
        // A '+' or '-' with no left operand gets a '0' written first, so it still has two operands
        // when evaluated.
        if (ShouldInsertZero(c, isFirst, prevIsOperator))
        {
            formula.Append('0');
        }

        formula.Append(' ');
        bool flag = true;
        // Pops operators of equal or higher priority before pushing c, which keeps left
        // associativity: 8-2-1 gives the order 8 2 - 1 -, and 1+2*3 gives 1 2 3 * +; popping stops
        // at '(' or at a string such as a function name.
        while (context.Count != 0 && context.Peek() is char value && flag)
        {
            flag = IsOperation(value) && !(GetPriority(c) > GetPriority(value));
            if (flag)
            {
                formula.AppendFormat(StringTable.cgza(1247209682), context.Pop());
            }
        }

        context.Push(c);
    }

    private static bool ShouldInsertZero(char c, bool isFirst, bool prevIsOperator)
    {
        // Only '+' and '-' at index 0 or right after an operator need the leading zero.
        switch (c)
        {
            case '+':
            case '-':
                if (!isFirst && !prevIsOperator)
                {
                    return false;
                }

                return true;
        }

        return false;
    }

    /// <summary>
    /// Writes the remaining operators and functions to the formula.
    /// </summary>
    /// <param name="formula">String containing constants and parameters.</param>
    /// <param name="context">Stack with previous detected parameters or functions.</param>
    private static void AppendStackToFormula(StringBuilder formula, Stack<object> context)
    {
        while (context.Count != 0)
        {
            // Operators left on the stack are written in pop order; any other item is handled by
            // GetBracketParams.
            formula.AppendFormat(StringTable.cgza(1247236964), IsStarting(context.Peek()) ? context.Pop() : GetBracketParams(context));
        }
    }

    /// <summary>
    /// Collects the function names left on the stack.
    /// </summary>
    /// <param name="context">Stack with previous detected parameters or functions.</param>
    private static StringBuilder GetBracketParams(Stack<object> context)
    {
        // Pops until an operator, keeping function names and discarding anything else, such as an
        // unclosed '('; when no function name was found it throws InvalidOperationException, so an
        // unclosed '(' with no function ends the parse.
        StringBuilder stringBuilder = new StringBuilder();
        while (context.Count != 0 && !IsStarting(context.Peek()))
        {
            if (context.Peek() is string && GetFunctionLength(context.Peek().ToString()) != 0)
            {
                stringBuilder.Append(context.Pop());
            }
            else
            {
                context.Pop();
            }
        }

        if (GetFunctionLength(stringBuilder.ToString()) == 0)
        {
            throw new InvalidOperationException(StringTable.cgza(1247746199));
        }

        return stringBuilder;
    }

    private static bool IsConstantName(string name)
    {
        // Any token that is neither a function nor a single operator character is treated as an
        // operand.
        if (GetFunctionLength(name) == 0)
        {
            return !ContainsStringOperand(name);
        }

        return false;
    }

    private static bool IsOperation(char str)
    {
        switch (str)
        {
            case '+':
            case '-':
            case '*':
            case '/':
                return true;
            default:
                return false;
        }
    }

    private static bool ContainsStringOperand(string gd)
    {
        // True only for a one-character string holding +, -, * or /.
        if (gd.Length == 1)
        {
            return IsOperation(gd[0]);
        }

        return false;
    }

    private static bool IsStarting(object name)
    {
        // Stack items that are operators, whether stored as a char or as a one-character string.
        if (name is char)
        {
            return IsOperation((char)name);
        }

        if (name is string expression)
        {
            return ContainsStringOperand(expression);
        }

        return false;
    }

    /// <summary>
    /// Writes the operators up to the opening bracket to the formula.
    /// </summary>
    /// <param name="content">Stack with previous detected parameters or functions.</param>
    /// <param name="formula">String containing constants and parameters.</param>
    /// <param name="active">Closing bracket or argument separator.</param>
    private static void CloseBracket(Stack<object> content, StringBuilder formula, char active)
    {
        // A string on top, such as a function name, stops the flush at once.
        if (!(content.Peek() is char))
        {
            return;
        }

        // For ',' the '(' stays on the stack so the next argument stays inside the call; for ')'
        // it is popped.
        bool flag = active == ',';
        char c = (char)(flag ? content.Peek() : content.Pop());
        while (c != '(')
        {
            if (flag)
            {
                content.Pop();
            }

            formula.AppendFormat(StringTable.cgza(1247236964), c);
            if (content.Count == 0)
            {
                // A ')' or ',' with no '(' below runs out of stack and throws
                // InvalidOperationException.
                throw new InvalidOperationException(StringTable.cgza(1247746199));
            }

            c = (char)(flag ? content.Peek() : content.Pop());
        }

        // After ',' a space is written so the next argument's tokens start separately.
        if (flag)
        {
            formula.Append(' ');
        }
    }

    private static int GetPriority(char str)
    {
        // '*' and '/' bind tighter than '+' and '-'; any other character, such as '(', has
        // priority 0 and is never popped by PrepareFormula.
        switch (str)
        {
            case '+':
            case '-':
                return 1;
            case '*':
            case '/':
                return 2;
            default:
                return 0;
        }
    }

    private static int GetConstantLength(string name)
    {
        // Returns a fixed length for each named constant the text starts with, tested in order, so
        // the first match wins when several apply; 0 means the text starts with no constant.
        string text = name.ToLowerInvariant();
        if (text.StartsWith(StringTable.cgza(1246911207), StringComparison.Ordinal))
        {
            return 2;
        }

        if (text.StartsWith(StringTable.cgza(1247104922), StringComparison.Ordinal))
        {
            return 3;
        }

        if (text.StartsWith(StringTable.cgza(1247104941), StringComparison.Ordinal))
        {
            return 4;
        }

        if (text.StartsWith(StringTable.cgza(1247259727), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247139337), StringComparison.Ordinal))
        {
            return 5;
        }

        if (text.StartsWith(StringTable.cgza(1247259707), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247139313), StringComparison.Ordinal))
        {
            return 6;
        }

        if (text.StartsWith(StringTable.cgza(1247749727), StringComparison.Ordinal))
        {
            return 7;
        }

        if (text.StartsWith(StringTable.cgza(1247749658), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247749643), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247749673), StringComparison.Ordinal))
        {
            return 8;
        }

        if (text.StartsWith(StringTable.cgza(1247749705), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247749689), StringComparison.Ordinal))
        {
            return 9;
        }

        return 0;
    }

    private static int GetFunctionLength(string name)
    {
        // Returns a fixed length for each function name the text starts with, compared
        // case-insensitively; 0 means no function starts here, which is how callers test for one.
        string text = name.ToLowerInvariant();
        if (text.StartsWith(StringTable.cgza(1247748122), StringComparison.Ordinal))
        {
            return 3;
        }

        if (text.StartsWith(StringTable.cgza(1247746172), StringComparison.Ordinal))
        {
            return 3;
        }

        if (text.StartsWith(StringTable.cgza(1247186080), StringComparison.Ordinal))
        {
            return 2;
        }

        if (text.StartsWith(StringTable.cgza(1247252139), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247252089), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247252127), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247026534), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247136070), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247136072), StringComparison.Ordinal))
        {
            return 3;
        }

        if (text.StartsWith(StringTable.cgza(1247748112), StringComparison.Ordinal))
        {
            return 5;
        }

        if (text.StartsWith(StringTable.cgza(1247252057), StringComparison.Ordinal) || text.StartsWith(StringTable.cgza(1247746154), StringComparison.Ordinal))
        {
            return 4;
        }

        return 0;
    }

    private static bool IsPathCommand(object item)
    {
        // True for a char found in one string-table list of command characters; value strings
        // always give false.
        if (item is char)
        {
            return StringTable.cgza(1247746151).IndexOf((char)item) != -1;
        }

        return false;
    }

    /// <summary>
    /// Formulas defined for the shape.
    /// </summary>
    private readonly List<ParsedInfo> _formulas;

    /// <summary>
    /// Formulas whose evaluation has started and not yet finished.
    /// </summary>
    private readonly HashSet<ParsedInfo> _formulasInProgress;

    /// <summary>
    /// Attributes collected for the shape.
    /// </summary>
    private ShapeAttributes _shapeAttrs;

    /// <summary>
    /// Handles defined for the shape.
    /// </summary>
    private ShapeGeometry3[] _additionalPaths;

    /// <summary>
    /// Characters of the path value being read.
    /// </summary>
    private readonly StringBuilder _textBuffer;

    /// <summary>
    /// Path commands and values.
    /// </summary>
    private readonly List<object> _arrayOfFormulas;

    /// <summary>
    /// Values that are read by four into rectangles.
    /// </summary>
    private string[] _formulaValues;

    /// <summary>
    /// Values that are read by two into points.
    /// </summary>
    private string[] _pathValues;

    /// <summary>
    /// Adjustment values of the shape.
    /// </summary>
    private string[] _additionalValues;

    /// <summary>
    /// Value of shape property 4126.
    /// </summary>
    private int _arcSizeX;

    /// <summary>
    /// Value of shape property 4125.
    /// </summary>
    private int _arcSizeY;

    /// <summary>
    /// Value of shape property 4128.
    /// </summary>
    private int _sadjx;

    /// <summary>
    /// Value of shape property 4127.
    /// </summary>
    private int _sadjy;

    /// <summary>
    /// Indicates the shape identifier names the text path kind.
    /// </summary>
    private bool _isTextPath;

    /// <summary>
    /// Indicates the shape text is kept as plain text of a text path.
    /// </summary>
    private bool _hasStroke;

    /// <summary>
    /// Represents the VML shape.
    /// </summary>
    private Shape _shape;

    /// <summary>
    /// Context of the document being read.
    /// </summary>
    private readonly DocumentContext3 _context;
}
