/*
 * Turns a tree of OfficeMath nodes into LaTeX-style text as a visitor. Each start visit appends
 * the opening markup for its node type, each end visit appends the closing markup, and VisitRun
 * appends run text. Text inside an equation collects in mBuilder and reaches the output only when
 * the enclosing OMath ends, after optional spacing cleanup by RemoveDigitSpaceAddAlphabet. A depth
 * counter and several flags carry state from start visits to end visits and to runs, so visits
 * must arrive paired and properly nested. Formatting choices come from the FormatOptions2 held as
 * the visitor context.
 */
using System;
using System.Text;

using ZenbeMex;
using ZenbeMex.Math;

/// <summary>
/// Converts OfficeMath objects into the actual text.
/// </summary>
internal sealed class MathTextVisitor : MathVisitorBase
{
    /// <summary>
    /// Counts the OfficeMath nodes currently open: it goes up on every start visit and down on
    /// every end visit, and any non-zero value routes run text into mBuilder.
    /// </summary>
    private int mPrevOfficeMathDepth;
    /// <summary>
    /// Set when a Limit starts and cleared when it ends; together with mPrevUpperLimit it makes
    /// VisitRun skip text already written for an upper limit.
    /// </summary>
    private bool mPrevLimit;
    private bool mPrevLowerLimit;
    private bool mPrevUpperLimit;
    /// <summary>
    /// True between the start and end of a FunctionName, so limits inside it know a function name
    /// is being written.
    /// </summary>
    private bool mPrevFunction;
    /// <summary>
    /// Holds the text of the current equation until its OMath ends, and is emptied after each
    /// flush.
    /// </summary>
    private readonly StringBuilder mBuilder = new StringBuilder();

    internal MathTextVisitor()
    {
    }

    public override VisitorAction VisitOfficeMathStart(OfficeMath obj)
    {
        mPrevOfficeMathDepth++;
        switch (obj.MathObjectType)
        {
            case MathObjectType.OMath:
                // An OMath inside another OfficeMath, such as one inside an OMathPara, gets no
                // delimiter of its own because the outer node already wrote one.
                if (obj.ParentNode.NodeType != NodeType.OfficeMath)
                {
                    string output = LatexSymbolTables.GetStartDelimiter(obj.DisplayType, Options);
                    GetOutput().Append(output);
                }
                break;
            case MathObjectType.OMathPara:
                {
                    string output = LatexSymbolTables.GetStartDelimiter(obj.DisplayType, Options);
                    GetOutput().Append(output);
                }
                break;
            case MathObjectType.Accent:
                {
                    AccentObject accent = (AccentObject)obj.GetMathParaObject();
                    mBuilder.Append(accent.GetChar());
                }
                break;
            case MathObjectType.Delimiter:
                // Writes the opening command of the delimiter pair, then the opening character
                // escaped so it is not read as markup.
                mBuilder.Append(StringTable2.Lookup(-2076249596));
                DelimiterInfo delimiter = (DelimiterInfo)obj.GetMathParaObject();
                mBuilder.Append(LatexSymbolTables.EscapeCharacter(delimiter.GetBeginChar()));
                break;
            case MathObjectType.Degree:
                // A Degree without children writes nothing, so a plain root gets no empty
                // brackets.
                if (obj.HasChildNodes)
                    mBuilder.Append('[');
                break;
            case MathObjectType.Argument:
                {
                    OfficeMath mathParent = (OfficeMath)obj.ParentNode;
                    // Only arguments of these parents are wrapped in braces. Under a Function the
                    // brace is left out while a lower limit is open, because mPrevLowerLimit stays
                    // set until the Function ends.
                    if (mathParent.MathObjectType == MathObjectType.Radical || mathParent.MathObjectType == MathObjectType.Accent 
                        || mathParent.MathObjectType == MathObjectType.GroupCharacter || mathParent.MathObjectType == MathObjectType.UpperLimit 
                        || (mathParent.MathObjectType == MathObjectType.Function && !mPrevLowerLimit))
                    {
                        mBuilder.Append('{');
                    }
                }
                break;
            case MathObjectType.Fraction:
                {
                    FractionMatcher fraction = (FractionMatcher)obj.GetMathParaObject();
                    // A fraction whose bar style is NoBar gets a different command from one with a
                    // bar.
                    mBuilder.Append(fraction.GetFraction() == BarStyle.NoBar ? StringTable2.Lookup(-2076249556) : StringTable2.Lookup(-2076249552));
                }
                break;
            case MathObjectType.Denominator:
                mBuilder.Append('{');
                break;
            case MathObjectType.Numerator:
                mBuilder.Append('{');
                break;
            case MathObjectType.FunctionName:
                mPrevFunction = true;
                mBuilder.Append('\\');
                break;
            case MathObjectType.GroupCharacter:
                GroupCharacterMath groupChar = (GroupCharacterMath)obj.GetMathParaObject();
                mBuilder.Append(groupChar.GroupCharacter());
                break;
            case MathObjectType.Limit:
                mPrevLimit = true;
                // Inside a function name, the Limit under a LowerLimit writes the subscript
                // prefix; outside one, the LowerLimit case below writes it. Either way the prefix
                // appears once.
                if (mPrevFunction && ((OfficeMath)obj.ParentNode).MathObjectType == MathObjectType.LowerLimit)
                {
                    mBuilder.Append(StringTable2.Lookup(-2076249526));
                }
                break;
            case MathObjectType.LowerLimit:
                mPrevLowerLimit = true;
                if (!mPrevFunction)
                {
                    mBuilder.Append(StringTable2.Lookup(-2076249526));
                }

                break;
            case MathObjectType.UpperLimit:
                mPrevUpperLimit = true;
                mBuilder.Append(StringTable2.Lookup(-2076249535));
                // The text of the Limit children is gathered up front and written here in braces.
                // VisitRun then skips those runs while both limit flags are set, so the text is
                // not written twice.
                string limitString = GetMathObjString(obj, MathObjectType.Limit);
                mBuilder.Append('{');
                mBuilder.Append(limitString);
                mBuilder.Append('}');
                break;
            case MathObjectType.Matrix:
                mBuilder.Append(StringTable2.Lookup(-2076249486));
                break;
            case MathObjectType.NAry:
                MathScriptNode nAry = (MathScriptNode)obj.GetMathParaObject();
                mBuilder.Append(nAry.GetOperator());
                break;
            case MathObjectType.Radical:
                mBuilder.Append(StringTable2.Lookup(-2076247164));
                break;
            case MathObjectType.SubscriptPart:
                mBuilder.Append(StringTable2.Lookup(-2076249526));
                break;
            case MathObjectType.SuperscriptPart:
                mBuilder.Append(StringTable2.Lookup(-2076249499));
                break;
            case MathObjectType.Bar:
            case MathObjectType.BorderBox:
            case MathObjectType.Box:
            case MathObjectType.Array:
            case MathObjectType.Function:
            case MathObjectType.MatrixRow:
            case MathObjectType.Phantom:
            case MathObjectType.PreSubSuperscript:
            case MathObjectType.Subscript:
            case MathObjectType.SubSuperscript:
            case MathObjectType.Superscript:
                break;
            default:
                // Any MathObjectType not listed throws, so a new object type has to be added to
                // one of the cases, even as a no-op.
                throw new ArgumentOutOfRangeException();
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitOfficeMathEnd(OfficeMath obj)
    {
        mPrevOfficeMathDepth--;
        switch (obj.MathObjectType)
        {
            case MathObjectType.OMath:
                //If specify SpaceBetweenMathChars Flag, remove all space between in NumberMathRun
                //then add space between NumberMathRun and AlphabetMathRun
                StringBuilder tempBuilder = Options.IsSpaceBetweenMathChars() ? RemoveDigitSpaceAddAlphabet(mBuilder) : mBuilder;

                // tempBuilder can be mBuilder itself when spacing is off, so it is appended before
                // mBuilder is cleared. Clearing stops the next equation from repeating this one's
                // text.
                GetOutput().Append(tempBuilder);
                mBuilder.Length = 0;
                if (obj.ParentNode.NodeType != NodeType.OfficeMath)
                {
                    string output = LatexSymbolTables.GetEndDelimiter(obj.DisplayType, Options);
                    GetOutput().Append(output);
                }
                break;
            case MathObjectType.OMathPara:
                {
                    string output = LatexSymbolTables.GetEndDelimiter(obj.DisplayType, Options);
                    GetOutput().Append(output);
                }
                break;
            case MathObjectType.Accent:
                {
                    AccentObject accent = (AccentObject)obj.GetMathParaObject();
                    // Only an accent whose character code equals 831 writes a closing brace here.
                    if (accent.GetChar() == 831)
                    {
                        mBuilder.Append('}');
                    }
                }
                break;
            case MathObjectType.Delimiter:
                {
                    // Writes the closing command of the delimiter pair, followed by the escaped
                    // end character.
                    mBuilder.Append(StringTable2.Lookup(-2076249444));
                    DelimiterInfo delimiter = (DelimiterInfo)obj.GetMathParaObject();
                    mBuilder.Append(LatexSymbolTables.EscapeCharacter(delimiter.GetEndChar()));
                    break;
                }
            case MathObjectType.Degree:
                if (obj.HasChildNodes)
                    mBuilder.Append(']');
                break;
            case MathObjectType.Argument:
                OfficeMath parentOfficeMath = (OfficeMath)obj.ParentNode;
                // Cells of a matrix row are separated by a looked-up separator, written after
                // every cell except the last.
                if (parentOfficeMath.MathObjectType == MathObjectType.MatrixRow)
                {
                    if (obj.IsLastChild())
                        break;
                    else
                        mBuilder.Append(StringTable2.Lookup(-2076233080));
                }
                else if (parentOfficeMath.MathObjectType == MathObjectType.Radical || parentOfficeMath.MathObjectType == MathObjectType.Accent
                    || parentOfficeMath.MathObjectType == MathObjectType.GroupCharacter
                    || (parentOfficeMath.MathObjectType == MathObjectType.Function && !mPrevLowerLimit))
                {
                    mBuilder.Append('}');
                }
                break;
            case MathObjectType.Denominator:
                mBuilder.Append('}');
                break;
            case MathObjectType.Numerator:
                {
                    mBuilder.Append('}');
                }
                break;
            case MathObjectType.Function:
                // Leaving a Function ends the lower-limit state that suppressed argument braces.
                mPrevLowerLimit = false;
                break;
            case MathObjectType.FunctionName:
                mPrevFunction = false;
                break;
            case MathObjectType.UpperLimit:
                mPrevUpperLimit = false;
                break;
            case MathObjectType.Limit:
                mBuilder.Append('}');
                mPrevLimit = false;
                break;
            case MathObjectType.Matrix:
                mBuilder.Append(StringTable2.Lookup(-2076249457));
                break;
            case MathObjectType.MatrixRow:
                {
                    // Rows are separated the same way: a separator follows each row except the
                    // last.
                    if (obj.IsLastChild())
                        break;
                    else
                        mBuilder.Append(StringTable2.Lookup(-2076896326));
                }
                break;
            case MathObjectType.SubscriptPart:
            case MathObjectType.SuperscriptPart:
                mBuilder.Append('}');
                break;
            case MathObjectType.Bar:
            case MathObjectType.BorderBox:
            case MathObjectType.Box:
            case MathObjectType.Array:
            case MathObjectType.Fraction:
            case MathObjectType.GroupCharacter:
            case MathObjectType.LowerLimit:
            case MathObjectType.NAry:
            case MathObjectType.Phantom:
            case MathObjectType.Radical:
            case MathObjectType.PreSubSuperscript:
            case MathObjectType.Subscript:
            case MathObjectType.SubSuperscript:
            case MathObjectType.Superscript:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRun(Run run)
    {
        // When both flags are set, the run belongs to a Limit whose text the UpperLimit start
        // visit already wrote.
        if (mPrevUpperLimit && mPrevLimit)
            return VisitorAction.Continue;

        (IsNested ? mBuilder : GetOutput()).Append(run.Text);
        return VisitorAction.Continue;
    }

    /// <summary>
    /// 1. Remove all spaces between Math chars, which are generated for each White-space
    /// 2. Add space between Numbers and Alphabet
    /// </summary>
    private StringBuilder RemoveDigitSpaceAddAlphabet(StringBuilder builder)
    {
        // Returns a new builder, which the caller appends instead of mBuilder; a null or empty
        // input gives an empty builder.
        StringBuilder output = new StringBuilder();
        if (builder == null || builder.Length == 0)
            return output;

        var isFormat = Options.IsFormattedOutput;
        // Store alphabets
        var alphabets = new System.Collections.Generic.List<string>();
        // The names are shifted: prevMathChar actually holds the command for the character after
        // the current one, looked up one step ahead, and currMathChar takes it over on the next
        // pass.
        string prevMathChar = LatexSymbolTables.GetCommandForSymbol(builder[0]);

        char currChar, nextChar = '\0';
        string currMathChar;

        // isEnglishWord likewise tells whether the next character's command is escaped, and
        // prevCharIsWord receives that answer for the current character.
        bool isEnglishWord = LatexSymbolTables.IsEscapedCommand(prevMathChar), prevCharIsWord = isEnglishWord;
        for (int i = 0; i < builder.Length; i++)
        {
            currChar = builder[i];
            nextChar = (i < builder.Length - 1 ? builder[i + 1] : '\0');

            currMathChar = prevMathChar;

            // Becomes null at the end of the input, which makes isEnglishWord false for the last
            // character.
            prevMathChar = nextChar != '\0' ? LatexSymbolTables.GetCommandForSymbol(nextChar) : null;

            prevCharIsWord = isEnglishWord;
            isEnglishWord = LatexSymbolTables.IsEscapedCommand(prevMathChar);

            // This character code is always written as a single space and does not flush the
            // collected commands.
            if (currChar == 8289)
            {
                output.Append(' ');
                continue;
            }
            // Commands that are valid but not escaped are collected rather than written, so a run
            // of them can be joined by AddUnCombineCharacters.
            if (StringHelper.IsValid(currMathChar) && prevCharIsWord == false)
            {
                alphabets.Add(currMathChar);
                continue;
            }
            else if (alphabets.Count > 0)
            {
                // With formatting on, a space separates the collected run from earlier output. It
                // is left out when i minus their count is zero, for example when two commands
                // collected from index 0 are flushed at i = 2.
                if (isFormat && i - alphabets.Count != 0)//Not First Add Seperator.
                    output.Append(' ');
                AddUnCombineCharacters(alphabets, output);
                if (isFormat && nextChar != '\0') //Not Last Add Seperator.
                    output.Append(' ');
            }

            // An escaped command is written in place of its character and padded with spaces when
            // formatting is on. No space follows an accent command or the last character.
            if (prevCharIsWord)
            {
                if (isFormat && output.Length > 0)
                    output.Append(' ');
                output.Append(currMathChar);

                if (isFormat && nextChar != '\0' && !LatexSymbolTables.IsAccentCommand(currMathChar))
                    output.Append(' ');
            }
            else
                output.Append(currChar);
        }
        // Commands still collected at the end are flushed. With formatting on and three commands
        // A, B, C after other output, " A B C" is appended; the leading space is dropped only when
        // the commands make up the whole input.
        if (alphabets.Count > 0)
        {
            if (isFormat && builder.Length - alphabets.Count != 0)//Not First Add Seperator.
                output.Append(' ');
            AddUnCombineCharacters(alphabets, output);
        }
        return output;
    }

    /// <summary>
    /// Writes the collected commands in order, separated by spaces only when formatting is on, then
    /// clears the list so the caller can collect the next run.
    /// </summary>
    private void AddUnCombineCharacters(System.Collections.Generic.List<string> alphabets, StringBuilder builder)
    {
        if (alphabets.Count == 0)
            return;
        bool isFormat = Options.IsFormattedOutput;
        builder.Append(alphabets[0]);

        for (int i = 1; i < alphabets.Count; i++)
        {
            if (isFormat)
                builder.Append(' ');
            builder.Append(alphabets[i]);
        }
        alphabets.Clear();
    }

    /// <summary>
    /// Concatenates the text of Run nodes that are direct children of direct OfficeMath children of
    /// the given type. Deeper runs are ignored, and an empty string is returned when nothing
    /// matches.
    /// </summary>
    private static string GetMathObjString(OfficeMath mathPara, MathObjectType mathType)
    {
        StringBuilder text = new StringBuilder();
        foreach (Node child in mathPara)
        {
            OfficeMath officeMath = child as OfficeMath;
            if (officeMath == null || officeMath.MathObjectType != mathType)
                continue;
            foreach (Node node in officeMath)
            {
                if (node.NodeType == NodeType.Run)
                    text.Append(node.GetText());
            }
        }
        return text.ToString();
    }

    private FormatOptions2 Options
    {
        // The visitor context is cast on every read, so a context of another type makes the cast
        // throw InvalidCastException.
        get { return (FormatOptions2)GetContext(); }
    }

    private bool IsNested
    {
        get
        {
            return mPrevOfficeMathDepth != 0;
        }
    }
}
