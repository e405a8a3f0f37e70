/*
 * Turns path-drawing text into arrays of OdGraphicObject steps owned by a given OdObject.
 * ParsePath runs NormalizePathString, splits the result on single spaces and walks the tokens with
 * a running index. A one-character token from the recognised set switches the current command.
 * Each pass hands the index to a Read* helper, which parses that command's numbers, applies scale
 * and offset, fills the step object and returns the index of the next unread token. The command
 * stays in force, so extra numbers become another step of the same kind. BuildEllipsePath makes a
 * closed full-ellipse path without any text.
 */
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using System;
using SelneNo;
using System.Collections.Generic;
using SelneNo.FileFormats.OpenDocument;

/// <summary>
/// Has no fields, so every method works only on its arguments and calls may come in any order.
/// </summary>
internal static class PathDataParser
{
    /// <summary>
    /// Returns an empty array unless shapeType equals one decoded name. For that name it returns
    /// three steps: an arc-kind ellipse sweeping 0 to 360 degrees over bounds in absolute
    /// coordinates, a close step and an end step. bounds is used as given, with no scale or offset.
    /// </summary>
    internal static OdGraphicObject[] BuildEllipsePath(string shapeType, OdObject owner, RectangleF bounds)
    {
        List<OdGraphicObject> result = new List<OdGraphicObject>();
        if (shapeType == StringDecoder.DecodeString(312997708))
        {
            var ellipse = new OdAngleEllipse(owner)
            {
                AbsoluteCoordinates = true,
                Kind = Enums.OdObjectKind.Arc,
                Rectangle = bounds,
                StartAngle = 0,
                EndAngle = 360
            };
            result.Add(ellipse);
        }
        // Close and end steps are appended only when a shape was produced, so an unmatched type
        // yields an empty array rather than a bare close/end pair.
        if (result.Count > 0)
        {
            result.Add(new OdClosePath(owner));
            result.Add(new OdEndPath(owner));
        }
        return result.ToArray();
    }
    /// <summary>
    /// svgCommands changes the meaning of two letters. With it, V/v is a vertical line and S/s a
    /// short curve; without it, V/v is a clockwise arc and S/s a no-stroke step. Scale applies to
    /// every coordinate, but offset is added only to absolute steps, because each Read* helper
    /// clears it for relative ones. Throws when a token falls under no command or an unhandled one,
    /// and the helpers throw ArgumentException for missing or non-numeric operands.
    /// </summary>
    internal static OdGraphicObject[] ParsePath(string path, OdObject owner, double scaleX, double scaleY, PointF offset, bool svgCommands)
    {
        int index;
        OdGraphicObject item;
        string command;
        string[] tokens;
        List<OdGraphicObject> result = new List<OdGraphicObject>();
        // A blank or all-whitespace path yields an empty array. path must not be null, since Trim
        // is called on it.
        if (path.Trim() == string.Empty)
        {
            return result.ToArray();
        }
        // Splitting on single spaces keeps an empty string wherever spaces are doubled. Such
        // tokens are never taken as commands and go to the current command's reader.
        tokens = NormalizePathString(path).Split(' ');
        index = 0;
        // Starting with an empty command makes a leading number fall through the switch with no
        // item, so a path must open with a command letter.
        command = string.Empty;
        while (index < tokens.Length)
        {
            int start = index;
            string token = tokens[index].Trim();
            // Only a single-character token found in the decoded command set switches the command
            // and is consumed. Anything else stays at index as an operand for the command already
            // in force.
            if (token.Length == 1)
            {
                if (StringDecoder.DecodeString(312997726).Contains(token))
                {
                    index += 1;
                    command = token;
                }
            }
            item = null;
            if (command != null)
            {
                // Only one-character commands reach a case. Any other length, including the
                // initial empty command, leaves item null.
                switch (command.Length)
                {
                    case 1:
                        switch (command[0])
                        {
                            case 'L':
                            case 'l':
                                OdLineTo lineTo = new OdLineTo(owner);
                                // Each case picks absolute mode by comparing the command with one
                                // decoded string. The matching Read* helper then consumes operands
                                // from index on and returns where the next pass starts.
                                lineTo.AbsoluteCoordinates = command == StringDecoder.DecodeString(312713815);
                                index = ReadLineTo(tokens, index, lineTo, (float)scaleX, (float)scaleY, offset);
                                item = lineTo;
                                break;
                            case 'M':
                            case 'm':
                                OdMoveTo moveTo = new OdMoveTo(owner);
                                moveTo.AbsoluteCoordinates = command == StringDecoder.DecodeString(312713789);
                                index = ReadMoveTo(tokens, index, moveTo, (float)scaleX, (float)scaleY, offset);
                                item = moveTo;
                                break;
                            case 'U':
                            case 'u':
                                // Six operands: centre x and y, radii x and y, start and end
                                // angle. See ReadAngleEllipse for how they become a bounding
                                // rectangle.
                                OdAngleEllipse ellipse = new OdAngleEllipse(owner);
                                ellipse.AbsoluteCoordinates = command == StringDecoder.DecodeString(312715152);
                                index = ReadAngleEllipse(tokens, index, ellipse, (float)scaleX, (float)scaleY, offset);
                                ellipse.Kind = Enums.OdObjectKind.Arc;
                                item = ellipse;
                                break;
                            case 'C':
                            case 'c':
                                OdCurveTo curveTo = new OdCurveTo(owner);
                                curveTo.AbsoluteCoordinates = command == StringDecoder.DecodeString(312713502);
                                // Reads as many coordinate pairs as will parse, so one curve step
                                // can carry any number of points.
                                index = ReadCurvePoints(tokens, index, curveTo, (float)scaleX, (float)scaleY, offset);
                                item = curveTo;
                                break;
                            case 'B':
                            case 'b':
                                // Reads eight numbers giving four points. This form leaves
                                // ClockWise and IsArcTo as OdArc starts them, while the V (without
                                // svgCommands) and W cases set both.
                                OdArc arc = new OdArc(owner);
                                arc.AbsoluteCoordinates = command == StringDecoder.DecodeString(312641505);
                                index = ReadArc(tokens, index, arc, (float)scaleX, (float)scaleY, offset);
                                item = arc;
                                break;
                            case 'V':
                            case 'v':
                                if (svgCommands)
                                {
                                    OdLineTo verticalLine = new OdLineTo(owner);
                                    verticalLine.AbsoluteCoordinates = command == StringDecoder.DecodeString(312641441);
                                    verticalLine.Vertical = true;
                                    index = ReadVerticalLineTo(tokens, index, verticalLine, (float)scaleX, (float)scaleY, offset);
                                    item = verticalLine;
                                }
                                else
                                {
                                    OdArc clockwiseArc = new OdArc(owner);
                                    clockwiseArc.AbsoluteCoordinates = command == StringDecoder.DecodeString(312641441);
                                    index = ReadArc(tokens, index, clockwiseArc, (float)scaleX, (float)scaleY, offset);
                                    clockwiseArc.ClockWise = true;
                                    clockwiseArc.IsArcTo = false;
                                    item = clockwiseArc;
                                }
                                break;
                            case 'H':
                            case 'h':
                                OdLineTo horizontalLine = new OdLineTo(owner);
                                horizontalLine.AbsoluteCoordinates = command == StringDecoder.DecodeString(312641441);
                                horizontalLine.Horizontal = true;
                                index = ReadHorizontalLineTo(tokens, index, horizontalLine, (float)scaleX, (float)scaleY, offset);
                                item = horizontalLine;
                                break;
                            case 'W':
                            case 'w':
                                OdArc clockwiseArcTo = new OdArc(owner);
                                clockwiseArcTo.AbsoluteCoordinates = command == StringDecoder.DecodeString(312641465);
                                index = ReadArc(tokens, index, clockwiseArcTo, (float)scaleX, (float)scaleY, offset);
                                clockwiseArcTo.ClockWise = true;
                                clockwiseArcTo.IsArcTo = true;
                                item = clockwiseArcTo;
                                break;
                            case 'Z':
                            case 'z':
                                // Close, end, no-fill and no-stroke steps take no operands.
                                item = new OdClosePath(owner);
                                break;
                            case 'N':
                            case 'n':
                                item = new OdEndPath(owner);
                                break;
                            case 'F':
                            case 'f':
                                item = new OdNoFillPath(owner);
                                break;
                            case 'S':
                            case 's':
                                // Without svgCommands this is a no-stroke step with no operands.
                                // With it, the break is skipped and the step reads curve points
                                // like C, but into an OdShortCurveTo.
                                if (!svgCommands)
                                {
                                    item = new OdNoStrokePath(owner);
                                    break;
                                }
                                OdShortCurveTo shortCurve = new OdShortCurveTo(owner);
                                shortCurve.AbsoluteCoordinates = command == StringDecoder.DecodeString(312714343);
                                index = ReadCurvePoints(tokens, index, shortCurve, (float)scaleX, (float)scaleY, offset);
                                item = shortCurve;
                                break;
                            case 'Y':
                            case 'y':
                                // Y and X each read one point into an elliptical quadrant and
                                // differ only in AxisX.
                                OdEllipticalQundrant quadrantY = new OdEllipticalQundrant(owner);
                                quadrantY.AbsoluteCoordinates = command == StringDecoder.DecodeString(312715048);
                                quadrantY.AxisX = false;
                                index = ReadEllipticalQuadrant(tokens, index, quadrantY, (float)scaleX, (float)scaleY, offset);
                                item = quadrantY;
                                break;
                            case 'X':
                            case 'x':
                                OdEllipticalQundrant quadrantX = new OdEllipticalQundrant(owner);
                                quadrantX.AbsoluteCoordinates = command == StringDecoder.DecodeString(312641457);
                                quadrantX.AxisX = true;
                                index = ReadEllipticalQuadrant(tokens, index, quadrantX, (float)scaleX, (float)scaleY, offset);
                                item = quadrantX;
                                break;
                        }
                        break;
                }
            }
            // A null item means the current command has no case here, including numbers before any
            // command. The whole parse then fails rather than dropping the step.
            if (item != null)
            {
                result.Add(item);
            }
            else
            {
                throw new Exception(string.Format(StringDecoder.DecodeString(312997751), command));
            }
            // A pass that consumed no token, such as a stray operand after a close step, skips it.
            if (index == start)
            {
                // Without this, a step that reads nothing, such as a curve whose first operand
                // fails to parse, would repeat on the same token forever. The item from that pass
                // was already added, so each stray token after a close step adds one more close
                // step.
                index += 1;
            }
        }
        return result.ToArray();
    }
    /// <summary>
    /// Pads each occurrence of the first 35 characters of a decoded character set with a decoded
    /// separator, so those characters come apart as tokens when the result is split. Each insertion
    /// builds a new string, and scanning for a character resumes after the occurrence just handled.
    /// </summary>
    internal static string NormalizePathString(string path)
    {
        string result = path;
        {
            int position, i = 0;
            // The loop bound is fixed at 35, so the decoded set must hold at least that many
            // characters.
            for (; i < 35; i++)
            {
                position = result.IndexOf(StringDecoder.DecodeString(312997657)[i], 0);
                while (position > -1)
                {
                    int next, searchFrom = position, previous = position - 1;
                    next = position + 1;
                    if (result.Length > next)
                    {
                        // A separator goes after the character unless a space already follows or
                        // the character itself is '-', which stays attached to what follows.
                        // searchFrom moves past the character whenever text follows it.
                        if (result[next] != ' ' && result[position] != '-') result = result.Insert(next, StringDecoder.DecodeString(312691584));
                        searchFrom = next;
                    }
                    // A separator goes in front only when the preceding character is not a space
                    // and the occurrence sits at index 2 or later. Characters at index 0 or 1
                    // never get one in front.
                    if (previous > 0 && result[previous] != ' ') result = result.Insert(position, StringDecoder.DecodeString(312691584));
                    // Searching resumes at searchFrom + 1, and searchFrom is computed before any
                    // insertion in front of the character.
                    position = result.IndexOf(StringDecoder.DecodeString(312997657)[i], searchFrom + 1);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Needs two tokens from index, and both must parse. Example: for an absolute step, tokens
    /// ["L","10","20"] with index 1, scale 2 and offset (5,5) give (25,45) and return 3.
    /// </summary>
    private static int ReadLineTo(string[] tokens, int index, OdLineTo target, float scaleX, float scaleY, PointF offset)
    {
        // Relative steps get scale but not offset; every helper below starts the same way.
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        // The check wants index and index + 1 in range. Each parse failure then throws with its
        // own message.
        if (index + 1 >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312997583));

        if (!FloatParser.TryParse(tokens[index++], out float x)) throw new ArgumentException(StringDecoder.DecodeString(312997610));
        if (!FloatParser.TryParse(tokens[index++], out float y)) throw new ArgumentException(StringDecoder.DecodeString(312997535));
        target.Coordinates = new PointF(x * scaleX + offset.X, y * scaleY + offset.Y);
        return index;
    }
    private static int ReadVerticalLineTo(string[] tokens, int index, OdLineTo target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        if (index >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312997552));

        if (!FloatParser.TryParse(tokens[index++], out float y)) throw new ArgumentException(StringDecoder.DecodeString(312997535));
        // Only one operand is read. The unused X is stored as 0, with no scale or offset.
        target.Coordinates = new PointF(0, y * scaleY + offset.Y);
        return index;
    }
    private static int ReadHorizontalLineTo(string[] tokens, int index, OdLineTo target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        if (index >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312997552));

        if (!FloatParser.TryParse(tokens[index++], out float x)) throw new ArgumentException(StringDecoder.DecodeString(312997610));
        // The mirror of ReadVerticalLineTo: only X is read, and Y is stored as 0.
        target.Coordinates = new PointF(x * scaleX + offset.X, 0);
        return index;
    }
    /// <summary>
    /// Same rules as ReadLineTo: two operands, scaled, with offset only for absolute steps.
    /// </summary>
    private static int ReadMoveTo(string[] tokens, int index, OdMoveTo target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        if (index + 1 >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312997481));

        if (!FloatParser.TryParse(tokens[index++], out float x)) throw new ArgumentException(StringDecoder.DecodeString(312997381));
        if (!FloatParser.TryParse(tokens[index++], out float y)) throw new ArgumentException(StringDecoder.DecodeString(312997430));
        target.Coordinates = new PointF(x * scaleX + offset.X, y * scaleY + offset.Y);
        return index;
    }
    private static int ReadAngleEllipse(string[] tokens, int index, OdAngleEllipse target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        // index + 5 must be in range, which means all six operands are present.
        if (index + 5 >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312998379));

        if (!FloatParser.TryParse(tokens[index++], out float centerX)) throw new ArgumentException(StringDecoder.DecodeString(312998298));
        if (!FloatParser.TryParse(tokens[index++], out float centerY)) throw new ArgumentException(StringDecoder.DecodeString(312998217));
        if (!FloatParser.TryParse(tokens[index++], out float radiusX)) throw new ArgumentException(StringDecoder.DecodeString(312998260));
        if (!FloatParser.TryParse(tokens[index++], out float radiusY)) throw new ArgumentException(StringDecoder.DecodeString(312998207));
        if (!FloatParser.TryParse(tokens[index++], out float startAngle)) throw new ArgumentException(StringDecoder.DecodeString(312998119));
        if (!FloatParser.TryParse(tokens[index++], out float endAngle)) throw new ArgumentException(StringDecoder.DecodeString(312998059));
        centerX *= scaleX;
        centerY *= scaleY;
        radiusX *= scaleX;
        radiusY *= scaleY;
        // Stepping back by the scaled radii turns the centre into the top-left corner. Example:
        // centre (100,50), radii (20,10), scale 1 and no offset give x 80, y 40, width 40, height
        // 20.
        centerX -= radiusX;
        centerY -= radiusY;
        target.Rectangle = new RectangleF(offset.X + centerX, offset.Y + centerY, radiusX * 2, radiusY * 2);
        // Angles pass through with no scaling.
        target.StartAngle = startAngle;
        target.EndAngle = endAngle;
        return index;
    }
    /// <summary>
    /// Reads x,y pairs until a token fails to parse or the tokens run out, and returns the index of
    /// the first token not used. There is no count limit and no bounds exception, so zero pairs
    /// give an empty Points array. Example: ["C","1","2","3","4","Z"] from index 1 yields two
    /// points and returns 5, and the next pass reads Z as a command.
    /// </summary>
    private static int ReadCurvePoints(string[] tokens, int index, OdCurveTo target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        int next = index;
        List<PointF> points = new List<PointF>();
        for (int i = next; i < tokens.Length; i += 2)
        {
            next = i;
            if (!FloatParser.TryParse(tokens[i], out float x)) break;
            next = i + 1;
            // A lone x at the very end is consumed (next = i + 1) but adds no point.
            if (tokens.Length > i + 1)
            {
                if (!FloatParser.TryParse(tokens[i + 1], out float y)) break;
                PointF point = new PointF(x * scaleX, y * scaleY);
                point = new PointF(point.X + offset.X, point.Y + offset.Y);
                points.Add(point);
                next = i + 2;
            }
        }
        target.Points = points.ToArray();
        return next;
    }
    /// <summary>
    /// Needs eight numbers, read in order as four points. Each point is scaled and, for absolute
    /// steps, offset.
    /// </summary>
    private static int ReadArc(string[] tokens, int index, OdArc target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        if (index + 7 >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312997969));

        if (!FloatParser.TryParse(tokens[index++], out float x1)) throw new ArgumentException(StringDecoder.DecodeString(312997918));
        if (!FloatParser.TryParse(tokens[index++], out float y1)) throw new ArgumentException(StringDecoder.DecodeString(312998858));
        if (!FloatParser.TryParse(tokens[index++], out float x2)) throw new ArgumentException(StringDecoder.DecodeString(312998902));
        if (!FloatParser.TryParse(tokens[index++], out float y2)) throw new ArgumentException(StringDecoder.DecodeString(312998818));
        if (!FloatParser.TryParse(tokens[index++], out float x3)) throw new ArgumentException(StringDecoder.DecodeString(312998766));
        if (!FloatParser.TryParse(tokens[index++], out float y3)) throw new ArgumentException(StringDecoder.DecodeString(312998682));
        if (!FloatParser.TryParse(tokens[index++], out float x4)) throw new ArgumentException(StringDecoder.DecodeString(312998598));
        if (!FloatParser.TryParse(tokens[index++], out float y4)) throw new ArgumentException(StringDecoder.DecodeString(312998642));
        x1 = x1 * scaleX + offset.X;
        y1 = y1 * scaleY + offset.Y;
        x2 = x2 * scaleX + offset.X;
        y2 = y2 * scaleY + offset.Y;
        x3 = x3 * scaleX + offset.X;
        y3 = y3 * scaleY + offset.Y;
        x4 = x4 * scaleX + offset.X;
        y4 = y4 * scaleY + offset.Y;
        target.Point1 = new PointF(x1, y1);
        target.Point2 = new PointF(x2, y2);
        target.Point3 = new PointF(x3, y3);
        target.Point4 = new PointF(x4, y4);
        return index;
    }
    /// <summary>
    /// Needs two tokens from index, giving one point scaled and offset like the other helpers.
    /// </summary>
    private static int ReadEllipticalQuadrant(string[] tokens, int index, OdEllipticalQundrant target, float scaleX, float scaleY, PointF offset)
    {
        if (!target.AbsoluteCoordinates) offset = PointF.Empty;
        if (index + 1 >= tokens.Length) throw new ArgumentException(StringDecoder.DecodeString(312997969));

        if (!FloatParser.TryParse(tokens[index++], out float x)) throw new ArgumentException(StringDecoder.DecodeString(312998298));
        if (!FloatParser.TryParse(tokens[index++], out float y)) throw new ArgumentException(StringDecoder.DecodeString(312998217));
        x = x * scaleX + offset.X;
        y = y * scaleY + offset.Y;
        target.Point = new PointF(x, y);
        return index;
    }
}
