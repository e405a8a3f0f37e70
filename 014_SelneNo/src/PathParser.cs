/*
 * Turns a path-data string of single-letter commands and numbers into nodes added to a Drawable,
 * tracking the pen position as it goes. Parse scans the characters and collects numbers and
 * separators into a buffer until the next command letter. FlushSegment then runs the previous
 * command's handler on that buffer, and the final command runs once the loop ends if it has
 * parameters or closes the path. The handlers share currentX/currentY and the subpath start, and
 * curve handlers store their last control point on their PathCommand so that a following smooth
 * command can mirror it through the current point. Quadratic segments are emitted as cubic nodes,
 * and a parse error ends parsing quietly, keeping the nodes added so far.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
internal sealed partial class PathParser
{
    /// <summary>
    /// Handlers receive the command's buffered parameter text plus the command object itself, so
    /// that a curve handler can store its last control point on that object.
    /// </summary>
    private delegate void CommandHandler(string parameters, PathParser.PathCommand currentPathSegment);
    /// <summary>
    /// PointAction and ValueAction move the pen for one pair or one value, and FinishAction runs
    /// after each move.
    /// </summary>
    private delegate void PointAction(double x, double y);
    private delegate void ValueAction(double x);
    private delegate bool CommandPredicate(PathParser.CommandKind segmentType);
    private delegate void FinishAction();
    /// <summary>
    /// One parsed command letter. Commands link backward through Previous, so a smooth curve's
    /// handler can read the kind and the stored control point of the command just before it.
    /// </summary>
    private sealed class PathCommand
    {
        public PathParser.CommandKind Kind;
        /// <summary>
        /// Set through SetControlPoint by the curve handlers and 0,0 otherwise. Reflection reads it
        /// only when the previous kind passes IsCubic or IsQuadratic, and every handler of those
        /// kinds sets it.
        /// </summary>
        public double ControlX;
        public double ControlY;
        public PathParser.CommandHandler Handler;
        public PathParser.PathCommand Previous;
        public PathCommand(PathParser.CommandKind type, PathParser.CommandHandler action, PathParser.PathCommand lastPathSegment)
        {
            this.Kind = type;
            this.Handler = action;
            this.Previous = lastPathSegment;
        }
        public void SetControlPoint(double x, double y)
        {
            this.ControlX = x;
            this.ControlY = y;
        }
    }
    /// <summary>
    /// Pairs one pen-moving delegate, for a single value or for a point, with a finish step; every
    /// caller here passes AddPoint as that step.
    /// </summary>
    private sealed class ArgumentDispatcher
    {
        private PathParser.ValueAction valueAction;
        private PathParser.PointAction pointAction;
        private PathParser.FinishAction finishAction;
        /// <summary>
        /// Only the delegate matching the constructor is set, so calling the other Invoke overload
        /// would call a null delegate.
        /// </summary>
        public ArgumentDispatcher(PathParser.ValueAction callback, PathParser.FinishAction action)
        {
            this.valueAction = callback;
            this.finishAction = action;
        }
        public ArgumentDispatcher(PathParser.PointAction callback, PathParser.FinishAction action)
        {
            this.pointAction = callback;
            this.finishAction = action;
        }
        public void Invoke(double x)
        {
            this.valueAction(x);
            this.finishAction();
        }
        public void Invoke(double x, double y)
        {
            this.pointAction(x, y);
            this.finishAction();
        }
    }
    private string pathData;
    private Drawable path;
    /// <summary>
    /// Set to Command after each letter and to Parameters on each parameter character; FlushSegment
    /// reads it to reject two letters with nothing between them.
    /// </summary>
    private PathParser.ParseState state;
    /// <summary>
    /// Pen position shared by the handlers. Relative commands offset from it, and each drawing
    /// handler leaves it at its last end point.
    /// </summary>
    private double currentX;
    private double currentY;
    /// <summary>
    /// Start of the current subpath, set by M and m and copied back into the pen position by
    /// ClosePath.
    /// </summary>
    private double subpathStartX;
    private double subpathStartY;
    /// <summary>
    /// Splits a parameter buffer into number strings; SplitValues, SplitCoordinatePairs and
    /// SplitParameters all use it.
    /// </summary>
    private Regex separatorRegex = new Regex(StringTable.GetString(1522868721));
    private readonly NumberFormatInfo numberFormat = new NumberFormatInfo();
    /// <summary>
    /// str must not be null, because it is trimmed at once. The decimal separator is fixed here, so
    /// ParseDouble does not depend on the current culture.
    /// </summary>
    public PathParser(string str, Drawable path)
    {
        this.pathData = str.Trim();
        this.numberFormat.NumberDecimalSeparator = StringTable.GetString(1522932884);
        this.path = path;
    }
    public void Parse()
    {
        // buffer holds the parameter text collected since the last command letter, and command is
        // the pending command whose handler has not yet run on that text.
        int position = 0;
        this.SetState(PathParser.ParseState.Initial);
        string buffer = string.Empty;
        PathParser.PathCommand command = null;
        // A ParseException2 from any handler, split or conversion ends the whole parse. It is
        // caught below and swallowed, so the nodes already added stay and Parse returns normally.
        try
        {
            while (position < this.pathData.Length)
            {
                char c = this.pathData[position];
                // Digits, signs, decimal points, commas and whitespace count as parameter text;
                // any other character is treated as a command letter below.
                if (char.IsDigit(c) || c == '+' || c == '-' || c == '.' || c == ',' || char.IsWhiteSpace(c))
                {
                    this.SetState(PathParser.ParseState.Parameters);
                    buffer += c.ToString();
                    position++;
                }
                else
                {
                    if (c == '\r' || c == '\n')
                    {
                        this.SetState(PathParser.ParseState.Parameters);
                        position++;
                    }
                    else
                    {
                        // The pending command runs on the buffered text before the new letter
                        // replaces it, and FlushSegment steps past the letter, so each handler
                        // sees only its own numbers; for 'M 0 0 L 5 5', MoveTo receives ' 0 0 '
                        // when 'L' is reached.
                        this.FlushSegment(command, ref buffer, ref position);
                        switch (c)
                        {
                            case 'M':
                                // continue skips the error throw after the switch; position was
                                // already moved past the letter.
                                command = new PathParser.PathCommand(PathParser.CommandKind.MoveTo, new PathParser.CommandHandler(this.MoveTo), command);
                                continue;
                            case 'm':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeMoveTo, new PathParser.CommandHandler(this.RelativeMoveTo), command);
                                continue;
                            case 'L':
                                command = new PathParser.PathCommand(PathParser.CommandKind.LineTo, new PathParser.CommandHandler(this.LineTo), command);
                                continue;
                            case 'l':
                                // Relative line: each pair offsets the pen and adds a point,
                                // through AddRelativeLines starting at index 0.
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeLineTo, new PathParser.CommandHandler(delegate(string parameters, PathParser.PathCommand currentPathSegment)
                                {
                                    string[] coordinates = this.SplitCoordinatePairs(parameters);
                                    this.AddRelativeLines(coordinates, 0);
                                }), command);
                                continue;
                            case 'H':
                                // Absolute horizontal line: each value replaces currentX, keeps
                                // currentY and adds a point, so 'H 3 7' adds points at x 3 and
                                // then at x 7.
                                command = new PathParser.PathCommand(PathParser.CommandKind.HorizontalLineTo, new PathParser.CommandHandler(delegate(string parameters, PathParser.PathCommand currentPathSegment)
                                {
                                    this.ApplyValues(this.SplitValues(parameters), new PathParser.ArgumentDispatcher(new PathParser.ValueAction(delegate(double x)
                                    {
                                        this.currentX = x;
                                    }), new PathParser.FinishAction(this.AddPoint)));
                                }), command);
                                continue;
                            case 'h':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeHorizontalLineTo, new PathParser.CommandHandler(this.RelativeHorizontalLineTo), command);
                                continue;
                            case 'V':
                                command = new PathParser.PathCommand(PathParser.CommandKind.VerticalLineTo, new PathParser.CommandHandler(this.VerticalLineTo), command);
                                continue;
                            case 'v':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeVerticalLineTo, new PathParser.CommandHandler(this.RelativeVerticalLineTo), command);
                                continue;
                            case 'C':
                                command = new PathParser.PathCommand(PathParser.CommandKind.CurveTo, new PathParser.CommandHandler(this.CurveTo), command);
                                continue;
                            case 'c':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeCurveTo, new PathParser.CommandHandler(this.RelativeCurveTo), command);
                                continue;
                            case 'Q':
                                command = new PathParser.PathCommand(PathParser.CommandKind.QuadraticCurveTo, new PathParser.CommandHandler(this.QuadraticCurveTo), command);
                                continue;
                            case 'q':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeQuadraticCurveTo, new PathParser.CommandHandler(this.RelativeQuadraticCurveTo), command);
                                continue;
                            case 'S':
                                // Smooth cubic: each segment takes four numbers (second control
                                // point and end point). The first control point of the first
                                // segment mirrors the previous cubic's last control point through
                                // the current point. Later segments mirror the previous segment's
                                // second control point through the current point.
                                command = new PathParser.PathCommand(PathParser.CommandKind.SmoothCurveTo, new PathParser.CommandHandler(delegate(string parameters, PathParser.PathCommand currentPathSegment)
                                {
                                    string[] array = this.SplitParameters(parameters);
                                    // Four numbers per segment, so six numbers, for example, leave
                                    // a partial segment and end the parse.
                                    bool flag = array.Length % 4 != 0;
                                    if (flag)
                                    {
                                        this.ThrowParseError();
                                    }
                                    double x2 = 0.0;
                                    double y2 = 0.0;
                                    double x1;
                                    double y1;
                                    // The previous command's stored control point is mirrored only
                                    // when that command is a cubic kind; otherwise the first
                                    // control point is the current point.
                                    this.GetReflectedControlPoint(this.currentX, this.currentY, currentPathSegment, this.currentX, this.currentY, new PathParser.CommandPredicate(this.IsCubic), out x1, out y1);
                                    int i;
                                    for (i = 0; i < array.Length; i += 4)
                                    {
                                        bool flag2 = i > 3;
                                        if (flag2)
                                        {
                                            x1 = 2.0 * this.currentX - x2;
                                            y1 = 2.0 * this.currentY - y2;
                                        }
                                        x2 = this.ParseDouble(array[i]);
                                        y2 = this.ParseDouble(array[i + 1]);
                                        double endX = this.ParseDouble(array[i + 2]);
                                        double endY = this.ParseDouble(array[i + 3]);
                                        // TriangleBounds receives the two control points and the
                                        // end point; the segment starts at the pen position before
                                        // it.
                                        this.path.GetNodes().cfbw().Add(new TriangleBounds(x1, y1, x2, y2, endX, endY));
                                        this.currentX = endX;
                                        this.currentY = endY;
                                    }
                                    // Stores the last second control point on this command so that
                                    // a following S or s can mirror it.
                                    currentPathSegment.SetControlPoint(x2, y2);
                                }), command);
                                continue;
                            case 's':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeSmoothCurveTo, new PathParser.CommandHandler(this.RelativeSmoothCurveTo), command);
                                continue;
                            case 'T':
                                command = new PathParser.PathCommand(PathParser.CommandKind.SmoothQuadraticCurveTo, new PathParser.CommandHandler(delegate(string parameters, PathParser.PathCommand currentPathSegment)
                                {
                                    string[] array2 = this.SplitParameters(parameters);
                                    // Two numbers per segment, giving the end point only.
                                    bool flag3 = array2.Length % 2 != 0;
                                    if (flag3)
                                    {
                                        this.ThrowParseError();
                                    }
                                    double x2;
                                    double y2;
                                    // The first control point is the previous quadratic's control
                                    // point mirrored through the pen. When the previous command is
                                    // missing or not quadratic, it is the pen itself.
                                    this.GetReflectedControlPoint(this.currentX, this.currentY, currentPathSegment, this.currentX, this.currentY, new PathParser.CommandPredicate(this.IsQuadratic), out x2, out y2);
                                    double endX = 0.0;
                                    double endY = 0.0;
                                    int i;
                                    for (i = 0; i < array2.Length; i += 2)
                                    {
                                        endX = this.ParseDouble(array2[i]);
                                        endY = this.ParseDouble(array2[i + 1]);
                                        bool flag4 = i > 1;
                                        if (flag4)
                                        {
                                            x2 = this.currentX;
                                            y2 = this.currentY;
                                        }
                                        // Each segment starts at the pen and is converted to a
                                        // cubic node.
                                        this.AddQuadraticCurve(this.currentX, this.currentY, x2, y2, endX, endY);
                                        this.currentX = endX;
                                        this.currentY = endY;
                                    }
                                    // Stored so that a following T or t can mirror it.
                                    currentPathSegment.SetControlPoint(x2, y2);
                                }), command);
                                continue;
                            case 't':
                                command = new PathParser.PathCommand(PathParser.CommandKind.RelativeSmoothQuadraticCurveTo, new PathParser.CommandHandler(this.RelativeSmoothQuadraticCurveTo), command);
                                continue;
                            case 'Z':
                            case 'z':
                                command = new PathParser.PathCommand(PathParser.CommandKind.ClosePath, new PathParser.CommandHandler(this.ClosePath), command);
                                continue;
                            case 'A':
                            case 'a':
                                // Arc letters leave no pending command, so FlushSegment runs
                                // nothing for the arc's numbers. A smooth curve right after an arc
                                // finds no Previous and uses the pen as its control point.
                                command = null;
                                continue;
                        }
                        // Reached only for a letter that no case above matches.
                        this.ThrowParseError();
                    }
                }
            }
            // The last command still needs a run after the loop. Z runs even without parameters;
            // any other trailing letter with an empty buffer is not run.
            bool shouldFinish = command != null && (command.Kind == PathParser.CommandKind.ClosePath || !string.IsNullOrEmpty(buffer));
            if (shouldFinish)
            {
                command.Handler(buffer, command);
            }
        }
        catch (ParseException2)
        {
        }
    }
    private void SetState(PathParser.ParseState expected)
    {
        this.state = expected;
    }
    /// <summary>
    /// Runs the pending command on the buffer, then resets the buffer and moves on for the letter
    /// at position.
    /// </summary>
    private void FlushSegment(PathParser.PathCommand lastPathSegment, ref string buffer, ref int position)
    {
        // Command state means no parameter character came after the previous letter. Two letters
        // in a row are allowed only right after a close path, so 'ZM' passes but 'ML' throws; the
        // first letter passes because the state is still Initial.
        bool flag = this.state == PathParser.ParseState.Command;
        if (flag)
        {
            bool flag2 = lastPathSegment == null || lastPathSegment.Kind != PathParser.CommandKind.ClosePath;
            if (flag2)
            {
                this.ThrowParseError();
            }
        }
        // Null for the first letter and after an arc; the buffered text is then dropped.
        bool flag3 = lastPathSegment != null;
        if (flag3)
        {
            lastPathSegment.Handler(buffer, lastPathSegment);
        }
        this.SetState(PathParser.ParseState.Command);
        buffer = string.Empty;
        // Steps past the command letter; without this, Parse would read the same letter again.
        position++;
    }
    /// <summary>
    /// The first pair sets the pen and the subpath start and adds a Point2D node; any further pairs
    /// become absolute lines, as with L.
    /// </summary>
    private void MoveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitCoordinatePairs(parameters);
        this.currentX = this.ParseDouble(array[0]);
        this.currentY = this.ParseDouble(array[1]);
        this.subpathStartX = this.currentX;
        this.subpathStartY = this.currentY;
        this.path.GetNodes().cfbw().Add(new Point2D(this.currentX, this.currentY));
        bool flag = array.Length > 2;
        if (flag)
        {
            this.AddLines(array, 2);
        }
    }
    /// <summary>
    /// Like MoveTo, but it offsets the pen, and later pairs are relative lines. From (0,0), 'm 10
    /// 10 5 0' moves to (10,10) and adds a line point at (15,10).
    /// </summary>
    private void RelativeMoveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitCoordinatePairs(parameters);
        double x = this.ParseDouble(array[0]);
        double y = this.ParseDouble(array[1]);
        this.currentX += x;
        this.currentY += y;
        this.subpathStartX = this.currentX;
        this.subpathStartY = this.currentY;
        this.path.GetNodes().cfbw().Add(new Point2D(this.currentX, this.currentY));
        bool flag = array.Length > 2;
        if (flag)
        {
            this.AddRelativeLines(array, 2);
        }
    }
    /// <summary>
    /// Takes no parameters. The close node records the current point, and the pen then goes back
    /// to the start of the subpath.
    /// </summary>
    private void ClosePath(string parameters, PathParser.PathCommand currentPathSegment)
    {
        this.path.GetNodes().cfbw().Add(new ClosePathSegment(this.currentX, this.currentY));
        // Because the subpath start is restored here, a following relative command is measured
        // from that start.
        this.currentX = this.subpathStartX;
        this.currentY = this.subpathStartY;
    }
    private void LineTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        this.AddLines(this.SplitCoordinatePairs(parameters), 0);
    }
    /// <summary>
    /// startIndex 2 lets MoveTo skip its first pair; the even-count check in SplitCoordinatePairs
    /// keeps i + 1 in range.
    /// </summary>
    private void AddLines(string[] coordinates, int startIndex)
    {
        this.ApplyPairs(coordinates, startIndex, new PathParser.ArgumentDispatcher(new PathParser.PointAction(this.SetPosition), new PathParser.FinishAction(this.AddPoint)));
    }
    private void AddRelativeLines(string[] coordinates, int startIndex)
    {
        this.ApplyPairs(coordinates, startIndex, new PathParser.ArgumentDispatcher(new PathParser.PointAction(this.MoveBy), new PathParser.FinishAction(this.AddPoint)));
    }
    /// <summary>
    /// From x 0, 'h 5 5' adds points at x 5 and at x 10 with y unchanged.
    /// </summary>
    private void RelativeHorizontalLineTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        this.ApplyValues(this.SplitValues(parameters), new PathParser.ArgumentDispatcher(new PathParser.ValueAction(this.MoveHorizontallyBy), new PathParser.FinishAction(this.AddPoint)));
    }
    /// <summary>
    /// Each value replaces currentY and leaves x as it is.
    /// </summary>
    private void VerticalLineTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        this.ApplyValues(this.SplitValues(parameters), new PathParser.ArgumentDispatcher(new PathParser.ValueAction(this.SetY), new PathParser.FinishAction(this.AddPoint)));
    }
    private void RelativeVerticalLineTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        this.ApplyValues(this.SplitValues(parameters), new PathParser.ArgumentDispatcher(new PathParser.ValueAction(this.MoveVerticallyBy), new PathParser.FinishAction(this.AddPoint)));
    }
    /// <summary>
    /// Adds a MutablePoint node at the pen position; the line commands call it once per value or
    /// pair, after the pen moves.
    /// </summary>
    private void AddPoint()
    {
        this.path.GetNodes().cfbw().Add(new MutablePoint(this.currentX, this.currentY));
    }
    /// <summary>
    /// Trims and splits. An empty buffer splits into one empty string, which ParseDouble then
    /// rejects.
    /// </summary>
    private string[] SplitValues(string parameters)
    {
        parameters = parameters.Trim();
        string[] array = this.separatorRegex.Split(parameters);
        bool flag = array.Length == 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        return array;
    }
    /// <summary>
    /// Same split, but it also needs an even count so that every x has a y; 'L 1 2 3' throws.
    /// </summary>
    private string[] SplitCoordinatePairs(string parameters)
    {
        parameters = parameters.Trim();
        string[] array = this.separatorRegex.Split(parameters);
        bool flag = array.Length == 0 || array.Length % 2 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        return array;
    }
    /// <summary>
    /// Same split with no count rule; each curve handler checks its own multiple of 6, 4 or 2.
    /// </summary>
    private string[] SplitParameters(string parameters)
    {
        parameters = parameters.Trim();
        string[] array = this.separatorRegex.Split(parameters);
        bool flag = array.Length == 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        return array;
    }
    /// <summary>
    /// Converts with numberFormat. Any conversion failure, such as an empty string, becomes a parse
    /// error that keeps the original exception as its inner exception.
    /// </summary>
    private double ParseDouble(string input)
    {
        double result = 0.0;
        try
        {
            result = Convert.ToDouble(input, this.numberFormat);
        }
        catch (Exception innerException)
        {
            this.ThrowParseError(innerException);
        }
        return result;
    }
    /// <summary>
    /// Parses the values in input order and hands each one to the dispatcher, which moves the pen
    /// and adds a point.
    /// </summary>
    private void ApplyValues(string[] coordinates, PathParser.ArgumentDispatcher converter)
    {
        for (int i = 0; i < coordinates.Length; i++)
        {
            double x = this.ParseDouble(coordinates[i]);
            converter.Invoke(x);
        }
    }
    /// <summary>
    /// Steps two at a time from startIndex and parses x, then y, for each dispatch.
    /// </summary>
    private void ApplyPairs(string[] coordinates, int startIndex, PathParser.ArgumentDispatcher converter)
    {
        for (int i = startIndex; i < coordinates.Length; i += 2)
        {
            double x = this.ParseDouble(coordinates[i]);
            double y = this.ParseDouble(coordinates[i + 1]);
            converter.Invoke(x, y);
        }
    }
    private void MoveHorizontallyBy(double x)
    {
        this.currentX += x;
    }
    private void SetY(double y)
    {
        this.currentY = y;
    }
    private void MoveVerticallyBy(double y)
    {
        this.currentY += y;
    }
    private void SetPosition(double x, double y)
    {
        this.currentX = x;
        this.currentY = y;
    }
    private void MoveBy(double x, double y)
    {
        this.currentX += x;
        this.currentY += y;
    }
    /// <summary>
    /// Six numbers per segment: first control point, second control point, end point. With 'C 1 1 2
    /// 2 3 3 4 4 5 5 6 6', the stored control point is (5,5) and the pen ends at (6,6).
    /// </summary>
    private void CurveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitParameters(parameters);
        bool flag = array.Length % 6 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        double x = 0.0;
        double y = 0.0;
        int i;
        for (i = 0; i < array.Length; i += 6)
        {
            double x1 = this.ParseDouble(array[i]);
            double y1 = this.ParseDouble(array[i + 1]);
            x = this.ParseDouble(array[i + 2]);
            y = this.ParseDouble(array[i + 3]);
            double endX = this.ParseDouble(array[i + 4]);
            double endY = this.ParseDouble(array[i + 5]);
            this.path.GetNodes().cfbw().Add(new TriangleBounds(x1, y1, x, y, endX, endY));
            this.currentX = endX;
            this.currentY = endY;
        }
        currentPathSegment.SetControlPoint(x, y);
    }
    /// <summary>
    /// All three points of a segment are offsets from the pen at that segment's start; even indexes
    /// fill xs and odd indexes fill ys. From (10,10), 'c 1 2 3 4 5 6' gives (11,12), (13,14) and
    /// (15,16), and the pen moves to (15,16).
    /// </summary>
    private void RelativeCurveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitParameters(parameters);
        bool flag = array.Length % 6 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        double[] xs = new double[3];
        double[] ys = new double[3];
        for (int i = 0; i < array.Length; i += 6)
        {
            double startX = this.currentX;
            double startY = this.currentY;
            for (int j = 0; j < 6; j++)
            {
                bool flag2 = j % 2 == 0;
                if (flag2)
                {
                    xs[j / 2] = startX + this.ParseDouble(array[i + j]);
                }
                else
                {
                    ys[(j - 1) / 2] = startY + this.ParseDouble(array[i + j]);
                }
            }
            this.path.GetNodes().cfbw().Add(new TriangleBounds(xs[0], ys[0], xs[1], ys[1], xs[2], ys[2]));
            this.currentX = xs[2];
            this.currentY = ys[2];
        }
        currentPathSegment.SetControlPoint(xs[1], ys[1]);
    }
    /// <summary>
    /// Four numbers per segment, the control point and the end point. Each segment starts at the
    /// pen, and the last control point is stored for T and t.
    /// </summary>
    private void QuadraticCurveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitParameters(parameters);
        bool flag = array.Length % 4 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        double x = 0.0;
        double y = 0.0;
        int i;
        for (i = 0; i < array.Length; i += 4)
        {
            x = this.ParseDouble(array[i]);
            y = this.ParseDouble(array[i + 1]);
            double x2 = this.ParseDouble(array[i + 2]);
            double y2 = this.ParseDouble(array[i + 3]);
            this.AddQuadraticCurve(this.currentX, this.currentY, x, y, x2, y2);
            this.currentX = x2;
            this.currentY = y2;
        }
        currentPathSegment.SetControlPoint(x, y);
    }
    /// <summary>
    /// The control point and the end point are both offsets from the pen at the segment's start;
    /// from (2,2), 'q 1 1 2 0' uses control (3,3) and end (4,2).
    /// </summary>
    private void RelativeQuadraticCurveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitParameters(parameters);
        bool flag = array.Length % 4 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        double x = 0.0;
        double y = 0.0;
        int i;
        for (i = 0; i < array.Length; i += 4)
        {
            double startX = this.currentX;
            double startY = this.currentY;
            x = startX + this.ParseDouble(array[i]);
            y = startY + this.ParseDouble(array[i + 1]);
            double endX = startX + this.ParseDouble(array[i + 2]);
            double endY = startY + this.ParseDouble(array[i + 3]);
            this.AddQuadraticCurve(this.currentX, this.currentY, x, y, endX, endY);
            this.currentX = endX;
            this.currentY = endY;
        }
        currentPathSegment.SetControlPoint(x, y);
    }
    /// <summary>
    /// Relative form of S. The mirrored first control point is absolute, while the second control
    /// point and the end point are offsets from the pen at each segment's start.
    /// </summary>
    private void RelativeSmoothCurveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitParameters(parameters);
        bool flag = array.Length % 4 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        double x = 0.0;
        double y = 0.0;
        double x1;
        double y1;
        this.GetReflectedControlPoint(this.currentX, this.currentY, currentPathSegment, this.currentX, this.currentY, new PathParser.CommandPredicate(this.IsCubic), out x1, out y1);
        int i;
        for (i = 0; i < array.Length; i += 4)
        {
            // From the second segment on, the first control point mirrors the previous segment's
            // absolute second control point through the pen; end (10,0) and a prior control point
            // of (8,2) give (12,-2).
            bool flag2 = i > 3;
            if (flag2)
            {
                x1 = 2.0 * this.currentX - x;
                y1 = 2.0 * this.currentY - y;
            }
            double startX = this.currentX;
            double startY = this.currentY;
            x = startX + this.ParseDouble(array[i]);
            y = startY + this.ParseDouble(array[i + 1]);
            double endX = startX + this.ParseDouble(array[i + 2]);
            double endY = startY + this.ParseDouble(array[i + 3]);
            this.path.GetNodes().cfbw().Add(new TriangleBounds(x1, y1, x, y, endX, endY));
            this.currentX = endX;
            this.currentY = endY;
        }
        currentPathSegment.SetControlPoint(x, y);
    }
    /// <summary>
    /// Two numbers per segment, an end point offset from the pen at that segment's start. The first
    /// segment's control point comes from GetReflectedControlPoint with IsQuadratic.
    /// </summary>
    private void RelativeSmoothQuadraticCurveTo(string parameters, PathParser.PathCommand currentPathSegment)
    {
        string[] array = this.SplitParameters(parameters);
        bool flag = array.Length % 2 != 0;
        if (flag)
        {
            this.ThrowParseError();
        }
        double x;
        double y;
        this.GetReflectedControlPoint(this.currentX, this.currentY, currentPathSegment, this.currentX, this.currentY, new PathParser.CommandPredicate(this.IsQuadratic), out x, out y);
        for (int i = 0; i < array.Length; i += 2)
        {
            double startX = this.currentX;
            double startY = this.currentY;
            double endX = startX + this.ParseDouble(array[i]);
            double endY = startY + this.ParseDouble(array[i + 1]);
            bool flag2 = i > 1;
            if (flag2)
            {
                x = this.currentX;
                y = this.currentY;
            }
            this.AddQuadraticCurve(this.currentX, this.currentY, x, y, endX, endY);
            this.currentX = endX;
            this.currentY = endY;
        }
        currentPathSegment.SetControlPoint(x, y);
    }
    /// <summary>
    /// Raises a quadratic segment to a cubic node; from (0,0) with control (3,3) to end (6,0), the
    /// node gets (2,2), (4,2) and (6,0).
    /// </summary>
    private void AddQuadraticCurve(double cx0, double cy0, double cx1, double cy1, double cx2, double cy2)
    {
        // Each cubic control point lies two thirds of the way from an end point toward the
        // quadratic control point.
        double cx3 = cx0 + 0.6666666666666666 * (cx1 - cx0);
        double cy3 = cy0 + 0.6666666666666666 * (cy1 - cy0);
        double cx4 = cx2 + 0.6666666666666666 * (cx1 - cx2);
        double cy4 = cy2 + 0.6666666666666666 * (cy1 - cy2);
        this.path.GetNodes().cfbw().Add(new TriangleBounds(cx3, cy3, cx4, cy4, cx2, cy2));
    }
    /// <summary>
    /// Mirrors the point through the stored control point, giving 2x - ControlX on each axis. With
    /// x 10 and ControlX 7, dx is 3 and the result is 13; with x 5 and ControlX 7 the result is 3;
    /// equal values give x.
    /// </summary>
    private void Reflect(double x, double y, PathParser.PathCommand parentSegment, out double reflectionPointX, out double reflectionPointY)
    {
        double dx = Math.Abs(x - parentSegment.ControlX);
        double dy = Math.Abs(y - parentSegment.ControlY);
        reflectionPointX = ((x > parentSegment.ControlX) ? (x + dx) : (x - dx));
        reflectionPointY = ((y > parentSegment.ControlY) ? (y + dy) : (y - dy));
    }
    /// <summary>
    /// parentSegment is the smooth command itself, so Previous is the command just before it, whose
    /// handler has already run in FlushSegment and stored its control point. With no previous
    /// command, or a kind that compareAction rejects, the result is (x, y); every caller passes the
    /// pen position both as source and as fallback.
    /// </summary>
    private void GetReflectedControlPoint(double sourceX, double sourceY, PathParser.PathCommand parentSegment, double x, double y, PathParser.CommandPredicate compareAction, out double reflectionPointX, out double reflectionPointY)
    {
        bool flag = parentSegment.Previous != null;
        if (flag)
        {
            bool flag2 = compareAction(parentSegment.Previous.Kind);
            if (flag2)
            {
                this.Reflect(sourceX, sourceY, parentSegment.Previous, out reflectionPointX, out reflectionPointY);
            }
            else
            {
                reflectionPointX = x;
                reflectionPointY = y;
            }
        }
        else
        {
            reflectionPointX = x;
            reflectionPointY = y;
        }
    }
    /// <summary>
    /// Predicate for T and t: these kinds are the ones whose handlers store a quadratic control
    /// point.
    /// </summary>
    private bool IsQuadratic(PathParser.CommandKind type)
    {
        return type == PathParser.CommandKind.QuadraticCurveTo || type == PathParser.CommandKind.RelativeQuadraticCurveTo || type == PathParser.CommandKind.SmoothQuadraticCurveTo || type == PathParser.CommandKind.RelativeSmoothQuadraticCurveTo;
    }
    /// <summary>
    /// Predicate for S and s: these kinds are the ones whose handlers store a cubic second control
    /// point.
    /// </summary>
    private bool IsCubic(PathParser.CommandKind type)
    {
        return type == PathParser.CommandKind.CurveTo || type == PathParser.CommandKind.RelativeCurveTo || type == PathParser.CommandKind.SmoothCurveTo || type == PathParser.CommandKind.RelativeSmoothCurveTo;
    }
    /// <summary>
    /// Puts the whole path data into the message. Every call path here starts inside Parse's try,
    /// so this exception does not reach Parse's caller.
    /// </summary>
    private void ThrowParseError()
    {
        throw new ParseException2(string.Format(StringTable.GetString(1522868708), this.pathData));
    }
    /// <summary>
    /// Same, but it keeps the conversion failure as the inner exception.
    /// </summary>
    private void ThrowParseError(Exception innerException)
    {
        throw new ParseException2(string.Format(StringTable.GetString(1522868708), this.pathData), innerException);
    }
}
