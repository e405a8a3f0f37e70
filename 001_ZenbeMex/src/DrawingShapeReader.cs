/*
 * Parses a drawing element from a TokenReader3 into a Diagram. Read chooses by the root element
 * name: it reads a plain diagram, or it loads a named fragment and reads the outer element's
 * children into the same object. ReadElements walks the child elements and sends each known name
 * to its reader. Unknown elements are skipped. mInputNames collects every input and output
 * parameter name from this reader. After each element's children are read, ValidateSessions uses
 * that set to drop sessions whose values are neither numeric nor declared names.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class DrawingShapeReader : ParserBase2
{
    private readonly TokenReader3 mReader;
    private readonly LoadContext mContext;
    /// <summary>
    /// Names of the accepted input and output parameters. Sessions may refer to them instead of
    /// numbers.
    /// </summary>
    private readonly UniqueSet<string> mInputNames = new UniqueSet<string>();

    private DrawingShapeReader(TokenReader3 reader, LoadContext context)
    {
        mReader = reader;
        mContext = context;
    }

    /// <summary>
    /// Callers pass null for context when reference counting is not needed. RegisterValue then does
    /// nothing.
    /// </summary>
    internal static Diagram ReadDrawing(TokenReader3 reader, LoadContext context)
    {
        DrawingShapeReader drawingReader = new DrawingShapeReader(reader, context);
        return drawingReader.Read();
    }

    private Diagram Read()
    {
        string name = mReader.GetLocalName();
        if (name == StringTable.GetString(1247248659))
        {
            Diagram diagram = new Diagram();
            ReadElements(StringTable.GetString(1247248659), false, diagram);
            return diagram;
        }

        if (name == StringTable.GetString(1247248652))
        {
            // The fragment is built from a separate reader over looked-up text. The outer
            // element's own children are then added to that same Diagram.
            Diagram fragment = ReadFragment(mReader.GetAttribute(StringTable.GetString(1247248637), string.Empty));
            if (fragment == null)
            {
                SkipElement(mReader);
                return new Diagram();
            }

            ReadElements(StringTable.GetString(1247248652), false, fragment);
            return fragment;
        }

        SkipElement(mReader);
        return new Diagram();
    }

    /// <summary>
    /// Returns null when the lookup yields no text, and Read then skips the element. The fragment
    /// reader has a null context and its own name set, separate from the caller's.
    /// </summary>
    internal static Diagram ReadFragment(string name)
    {
        string text = ((ITextEscaper)new ResourceLookupTable()).Escape(name);
        if (!StringHelper.HasText(text))
            return null;

        string rootName = name;
        // For this one name, the first and last five characters of the looked-up text are replaced
        // by other fixed strings, and a different root name is read.
        if (name == StringTable.GetString(1247208258))
        {
            text = StringTable.GetString(1247248618) + text.Substring(5, text.Length - 10) + StringTable.GetString(1247248613);
            rootName = StringTable.GetString(1247248592);
        }

        DrawingShapeReader fragmentReader = new DrawingShapeReader(new TokenReader3(text, (IDictionary<string, string>)null), null);
        Diagram diagram = new Diagram();
        diagram.SetName(name);
        fragmentReader.ReadElements(rootName, true, diagram);
        return diagram;
    }

    /// <summary>
    /// Validation runs only after all children are read, so a session may refer to a parameter
    /// declared later in the same element.
    /// </summary>
    private void ReadElements(string parentName, bool isFragment, Diagram diagram)
    {
        while (mReader.MoveToNextChild(parentName))
        {
            string name = mReader.GetLocalName();
            if (name == StringTable.GetString(1247248588))
                ReadFilters(diagram);
            else if (name == StringTable.GetString(1247248574))
                ReadInputs(diagram.GetInputs(), isFragment, mReader, mInputNames);
            else if (name == StringTable.GetString(1247248554))
                ReadOutputs(diagram, isFragment);
            else if (name == StringTable.GetString(1247208258))
                diagram.SetColor(ReadColor());
            else if (name == StringTable.GetString(1247248550))
                ReadItems(diagram);
            else if (name == StringTable.GetString(1247248530))
                ReadSessions(diagram);
            else
                SkipElement(mReader);
        }

        ValidateSessions(diagram);
    }

    private void ReadSessions(Diagram diagram)
    {
        while (mReader.MoveToNextChild(StringTable.GetString(1247248530)))
        {
            if (mReader.GetLocalName() == StringTable.GetString(1247248525))
                ReadSession(diagram);
            else
                SkipElement(mReader);
        }
    }

    /// <summary>
    /// A session without a name is warned about and skipped. A session without a valid snapshot is
    /// warned about and not added.
    /// </summary>
    private void ReadSession(Diagram diagram)
    {
        string name = mReader.GetAttribute(StringTable.GetString(1247250466), string.Empty);
        if (!CheckValue(name, true))
            return;

        SessionState session = new SessionState(name);
        while (mReader.MoveToNextChild(StringTable.GetString(1247248525)))
        {
            if (mReader.GetLocalName() == StringTable.GetString(1247158299))
                ReadSnapshot(session);
            else
                SkipElement(mReader);
        }

        if (session.GetSnapshot() == null)
        {
            WarningDispatcher.Warn(mReader.GetWarningCallback(), WarningType.UnexpectedContent, WarningSource.DrawingML, StringTable.GetString(1247248507));
            return;
        }

        diagram.GetSessions().Add(session);
    }

    /// <summary>
    /// Both attributes must be non-empty, or no snapshot is set and ReadSession drops the session.
    /// If several snapshots are valid, the last one wins.
    /// </summary>
    private void ReadSnapshot(SessionState session)
    {
        string first = string.Empty;
        string second = string.Empty;
        while (mReader.MoveToNextAttribute())
        {
            string name = mReader.GetLocalName();
            if (name == StringTable.GetString(1247031777))
                first = mReader.GetValue();
            else if (name == StringTable.GetString(1247022065))
                second = mReader.GetValue();
        }

        if (CheckValue(first, false) && CheckValue(second, false))
            session.SetSnapshot(new CoordinatePair(first, second));
    }

    /// <summary>
    /// Rebuilds the session list and keeps only sessions whose three values each parse as a number
    /// or match a collected parameter name. Example: a first value of "12.5" passes, while a
    /// non-numeric value is kept only if a parameter was declared with that exact name. Each
    /// rejected session raises a warning.
    /// </summary>
    private void ValidateSessions(Diagram diagram)
    {
        if (diagram.GetSessions().Count == 0)
            return;

        List<SessionState> validSessions = new List<SessionState>();
        foreach (SessionState session in diagram.GetSessions())
        {
            string documentText = session.GetDocument().GetName();
            CoordinatePair snapshot = session.GetSnapshot();
            string firstText = snapshot.GetFirst().GetText();
            string secondText = snapshot.GetSecond().GetText();
            double first = FormatHelper.ParseDoubleFlexible(firstText);
            double second = FormatHelper.ParseDoubleFlexible(secondText);
            double documentValue = FormatHelper.ParseDoubleFlexible(documentText);

            if ((double.IsNaN(first) && !mInputNames.Contains(firstText)) ||
                (double.IsNaN(second) && !mInputNames.Contains(secondText)) ||
                (double.IsNaN(documentValue) && !mInputNames.Contains(documentText)))
            {
                WarningDispatcher.Warn(mReader.GetWarningCallback(), WarningType.UnexpectedContent, WarningSource.DrawingML, StringTable.GetString(1247248507));
            }
            else
            {
                validSessions.Add(session);
            }
        }

        diagram.SetSessions(validSessions);
    }

    /// <summary>
    /// Returns whether the value has text. Only required values trigger the warning and skip the
    /// rest of the current element.
    /// </summary>
    private bool CheckValue(string value, bool isRequired)
    {
        bool hasValue = StringHelper.HasText(value);
        if (!hasValue && isRequired)
        {
            WarningDispatcher.Warn(mReader.GetWarningCallback(), WarningType.UnexpectedContent, WarningSource.DrawingML, StringTable.GetString(1247248507));
            mReader.SkipCurrent();
        }

        return hasValue;
    }

    /// <summary>
    /// Attributes that are absent stay empty strings, child elements are ignored, and a repeated
    /// attribute keeps its last value.
    /// </summary>
    private ColorSpec2 ReadColor()
    {
        string name;
        string first = string.Empty;
        string second = string.Empty;
        string third = string.Empty;
        string fourth = string.Empty;
        while (mReader.MoveToNextAttribute())
        {
            name = mReader.GetLocalName();
            if (name == StringTable.GetString(1247024209))
            {
                first = mReader.GetValue();
                RegisterValue(first);
            }
            else if (name == StringTable.GetString(1247024145))
            {
                second = mReader.GetValue();
                RegisterValue(second);
            }
            else if (name == StringTable.GetString(1247024161))
            {
                third = mReader.GetValue();
                RegisterValue(third);
            }
            else if (name == StringTable.GetString(1247037710))
            {
                fourth = mReader.GetValue();
                RegisterValue(fourth);
            }
        }

        while (mReader.MoveToNextChild(StringTable.GetString(1247208258)))
            SkipElement(mReader);

        return new ColorSpec2(first, second, third, fourth);
    }

    /// <summary>
    /// Counts only values that TokenReader3 recognizes as references, and only when a context
    /// exists.
    /// </summary>
    private void RegisterValue(string value)
    {
        if (mContext != null && TokenReader3.IsReference(value))
            mContext.RegisterReference();
    }

    /// <summary>
    /// Outputs go into the same InputSet as the inputs, and their names also go into mInputNames,
    /// so sessions can refer to outputs as well.
    /// </summary>
    private void ReadOutputs(Diagram diagram, bool isFragment)
    {
        while (mReader.MoveToNextChild(StringTable.GetString(1247248554)))
        {
            if (mReader.GetLocalName() == StringTable.GetString(1247248460))
                ReadParameter(false, diagram.GetInputs(), isFragment, mReader, mInputNames);
            else
                SkipElement(mReader);
        }
    }

    /// <summary>
    /// A parameter missing its name or value is dropped without a warning, and its name is not
    /// recorded. names is null for calls from the internal overloads.
    /// </summary>
    private static void ReadParameter(bool isInput, InputSet inputSet, bool isFragment, TokenReader3 reader, UniqueSet<string> names)
    {
        string name = reader.GetAttribute(StringTable.GetString(1247144043), string.Empty);
        string value = reader.GetAttribute(StringTable.GetString(1247248443), string.Empty);
        if (value == string.Empty || name == string.Empty)
            return;

        if (isInput)
            inputSet.AddInput(name, value, isFragment);
        else
            inputSet.AddOutput(name, value, isFragment);

        if (names != null)
            names.Add(name);
    }

    internal static void ReadParameter(bool isInput, InputSet inputSet, bool isFragment, TokenReader3 reader)
    {
        ReadParameter(isInput, inputSet, isFragment, reader, null);
    }

    internal static void ReadInputs(InputSet inputSet, bool isFragment, TokenReader3 reader)
    {
        ReadInputs(inputSet, isFragment, reader, null);
    }

    private static void ReadInputs(InputSet inputSet, bool isFragment, TokenReader3 reader, UniqueSet<string> names)
    {
        while (reader.MoveToNextChild(StringTable.GetString(1247248574)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247248460))
                ReadParameter(true, inputSet, isFragment, reader, names);
            else
                SkipElement(reader);
        }
    }

    /// <summary>
    /// Each matching child replaces the diagram's filter, so the last one wins.
    /// </summary>
    private void ReadFilters(Diagram diagram)
    {
        while (mReader.MoveToNextChild(StringTable.GetString(1247248588)))
        {
            if (mReader.GetLocalName() == StringTable.GetString(1247105220))
            {
                FilterSettings filter = ManifestParser.Parse(mReader, mContext);
                diagram.SetFilter(filter);
            }
            else
            {
                SkipElement(mReader);
            }
        }
    }

    /// <summary>
    /// Both item kinds keep their document order, and missing attributes default to empty strings.
    /// </summary>
    private void ReadItems(Diagram diagram)
    {
        while (mReader.MoveToNextChild(StringTable.GetString(1247248550)))
        {
            string name = mReader.GetLocalName();
            if (name == StringTable.GetString(1247248432))
            {
                ColorStopItem colorStop = new ColorStopItem();
                colorStop.SetFirstValue(mReader.GetAttribute(StringTable.GetString(1247248415), string.Empty));
                colorStop.SetSecondValue(mReader.GetAttribute(StringTable.GetString(1247248392), string.Empty));
                diagram.GetItems().Add(colorStop);
            }
            else if (name == StringTable.GetString(1247248418))
            {
                ShapeAnchorItem anchor = new ShapeAnchorItem();
                anchor.SetFirstValue(mReader.GetAttribute(StringTable.GetString(1247250427), string.Empty));
                anchor.SetSecondValue(mReader.GetAttribute(StringTable.GetString(1247250422), string.Empty));
                diagram.GetItems().Add(anchor);
            }
            else
            {
                SkipElement(mReader);
            }
        }
    }
}
