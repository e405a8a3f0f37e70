/*
 * Converts OpenDocument path strings into arrays of OdGraphicObject commands. ParsePathData first
 * runs SpacePathTokens to separate symbols from numbers, splits the result on spaces, then walks
 * the tokens. A single-letter token found in a StringTable entry selects the current command, and
 * that command's Read helper consumes its numbers. Each helper scales the numbers, shifts them by
 * the offset for absolute commands, and returns the index of the next unread token.
 * BuildEllipsePath instead makes a closed full-circle arc from a rectangle.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

static class OdPathConverter {

  /// <summary>
  /// Only a kind equal to the StringTable entry produces output: an absolute arc from 0 to 360
  /// degrees filling the rectangle, followed by close and end markers. Any other kind returns an
  /// empty array.
  /// </summary>
  internal static OdGraphicObject[] BuildEllipsePath(string kind, OdObject owner, RectangleF rectangle) {
    List<OdGraphicObject> result = new List<OdGraphicObject>();
    if (kind == StringTable.GetString(1522704386))  {
      OdAngleEllipse ellipse = new OdAngleEllipse(owner);
      ellipse.AbsoluteCoordinates = true;
      ellipse.Kind = OdObjectKind.Arc;
      ellipse.Rectangle = rectangle;
      ellipse.StartAngle = 0;
      ellipse.EndAngle = 360;
      result.Add(ellipse);
    } 

    // The markers are added only when a shape was produced, so an unknown kind yields no stray
    // close or end objects.
    if (result.Count > 0)  {
      result.Add(new OdClosePath(owner));

      result.Add(new OdEndPath(owner));
    } 

    return result.ToArray();
  }

  /// <summary>
  /// scaleX and scaleY multiply every coordinate, and offset is added only for absolute commands.
  /// extendedCommands turns V from a clockwise arc into a vertical line, and S from a no-stroke
  /// marker into a short curve. Null data throws NullReferenceException inside SpacePathTokens.
  /// </summary>
  internal static OdGraphicObject[] ParsePathData(string data, OdObject owner, double scaleX, double scaleY, PointF offset, bool extendedCommands) {
    OdGraphicObject item;
    string command;
    string[] tokens;
    OdArc arc, clockwiseArc, arcTo;
    OdAngleEllipse ellipse;
    OdLineTo verticalLine, horizontalLine;
    tokens = SpacePathTokens(data).Split(' ');
    int index = 0;
    command = string.Empty;
    List<OdGraphicObject> result = new List<OdGraphicObject>();
    // Checked after tokenizing, so whitespace-only data returns an empty array instead of reaching
    // the loop.
    if (data.Trim() == string.Empty)  {
      return result.ToArray();
    } 
    
    while(index < tokens.Length) {
      int start = index;
      string token = tokens[index].Trim();
      // A token that is not a command letter leaves command unchanged, so extra numbers repeat the
      // last command. For example, L 1 2 3 4 yields two line-to objects: the first reads 1 2, then
      // 3 is not a letter and L reads 3 4.
      if (token.Length == 1 && StringTable.GetString(1522704624).Contains(token))  {
        index++;
        command = token;
      } 
      item = null;
      // Matching is exact and case-sensitive. In each case AbsoluteCoordinates is true only when
      // command equals that case's StringTable entry.
      switch (command) {
        case "L":
        case "l":
          OdLineTo lineTo = new OdLineTo(owner);
          lineTo.AbsoluteCoordinates = command == StringTable.GetString(1522990768);
          index = ReadLineTo(tokens, index, lineTo, ((float)scaleX), ((float)scaleY), offset);
          item = lineTo;
          break;
        case "M":
        case "m":
          OdMoveTo moveTo = new OdMoveTo(owner);
          moveTo.AbsoluteCoordinates = command == StringTable.GetString(1522989418);
          index = ReadMoveTo(tokens, index, moveTo, ((float)scaleX), ((float)scaleY), offset);
          item = moveTo;
          break;
        case "U":
        case "u":
          ellipse = new OdAngleEllipse(owner);
          ellipse.AbsoluteCoordinates = command == StringTable.GetString(1522990079);
          index = ReadAngleEllipse(tokens, index, ellipse, ((float)scaleX), ((float)scaleY), offset);
          ellipse.Kind = OdObjectKind.Arc;
          item = ellipse;
          break;
        case "C":
        case "c":
          OdCurveTo curveTo = new OdCurveTo(owner);
          curveTo.AbsoluteCoordinates = command == StringTable.GetString(1522990473);
          index = ReadCurvePoints(tokens, index, curveTo, ((float)scaleX), ((float)scaleY), offset);
          item = curveTo;
          break;
        case "B":
        case "b":
          arc = new OdArc(owner);
          arc.AbsoluteCoordinates = command == StringTable.GetString(1523047182);
          index = ReadArc(tokens, index, arc, ((float)scaleX), ((float)scaleY), offset);
          item = arc;
          break;
        case "V":
        case "v":
          // With extended commands V reads a single y value. Otherwise it is parsed like B, then
          // marked clockwise and not arc-to.
          if (extendedCommands)  {
            verticalLine = new OdLineTo(owner);
            verticalLine.AbsoluteCoordinates = command == StringTable.GetString(1523047374);
            verticalLine.Vertical = true;
            index = ReadVerticalLineTo(tokens, index, verticalLine, ((float)scaleX), ((float)scaleY), offset);
            item = verticalLine;
          } else {
            clockwiseArc = new OdArc(owner);
            clockwiseArc.AbsoluteCoordinates = command == StringTable.GetString(1523047374);
            index = ReadArc(tokens, index, clockwiseArc, ((float)scaleX), ((float)scaleY), offset);
            clockwiseArc.ClockWise = true;
            clockwiseArc.IsArcTo = false;
            item = clockwiseArc;
          } 

          break;
        case "H":
        case "h":
          horizontalLine = new OdLineTo(owner);
          horizontalLine.AbsoluteCoordinates = command == StringTable.GetString(1523047374);
          horizontalLine.Horizontal = true;
          index = ReadHorizontalLineTo(tokens, index, horizontalLine, ((float)scaleX), ((float)scaleY), offset);
          item = horizontalLine;
          break;
        case "W":
        case "w":
          arcTo = new OdArc(owner);
          arcTo.AbsoluteCoordinates = command == StringTable.GetString(1523047350);
          index = ReadArc(tokens, index, arcTo, ((float)scaleX), ((float)scaleY), offset);
          // W differs from the V arc only in IsArcTo being true. B leaves both flags at OdArc's
          // defaults.
          arcTo.ClockWise = true;
          arcTo.IsArcTo = true;
          item = arcTo;
          break;
        case "Z":
        case "z":
          // Z, N and F read no numbers. When one of them is repeated on a plain number, index
          // stays at start and the guard below skips that token after adding another object.
          item = new OdClosePath(owner);
          break;
        case "N":
        case "n":
          item = new OdEndPath(owner);
          break;
        case "F":
        case "f":
          item = new OdNoFillPath(owner);
          break;
        case "S":
        case "s":
          // OdShortCurveTo is passed where an OdCurveTo is expected, so it reads coordinate pairs
          // the same way as C.
          if (!extendedCommands)  {
            item = new OdNoStrokePath(owner);
          } else {
            OdShortCurveTo shortCurveTo = new OdShortCurveTo(owner);
            shortCurveTo.AbsoluteCoordinates = command == StringTable.GetString(1522989216);
            index = ReadCurvePoints(tokens, index, shortCurveTo, ((float)scaleX), ((float)scaleY), offset);
            item = shortCurveTo;
          } 

          break;
        case "Y":
        case "y":
          OdEllipticalQundrant quadrantY = new OdEllipticalQundrant(owner);
          quadrantY.AbsoluteCoordinates = command == StringTable.GetString(1522989671);
          // Y and X both read one point, differing only in AxisX.
          quadrantY.AxisX = false;
          index = ReadEllipticalQuadrant(tokens, index, quadrantY, ((float)scaleX), ((float)scaleY), offset);
          item = quadrantY;
          break;
        case "X":
        case "x":
          OdEllipticalQundrant quadrantX = new OdEllipticalQundrant(owner);
          quadrantX.AbsoluteCoordinates = command == StringTable.GetString(1523047358);
          quadrantX.AxisX = true;
          index = ReadEllipticalQuadrant(tokens, index, quadrantX, ((float)scaleX), ((float)scaleY), offset);
          item = quadrantX;
          break;
      } 

      if (item != null)  {
        result.Add(item);
      } else {
        // Reached when no command letter has been seen yet, as with data beginning with a number,
        // or when command matches no case. The message includes the command.
        throw new Exception(string.Format(StringTable.GetString(1522704603), command));
      } 

      // Guarantees progress. Without it, a repeated zero-argument command, or a curve repeated on
      // a token that is not a number, would loop forever on the same token.
      if (index == start)  {
        index++;
      } 

    } 

    return result.ToArray();
  }

  /// <summary>
  /// Each occurrence of the first 35 characters of a StringTable entry gets a separator string
  /// inserted after it, unless the next character is already a space or the character is '-'. A
  /// separator is also inserted before it when its position is at least 2 and the preceding
  /// character is not a space. The search then continues beyond that occurrence.
  /// </summary>
  internal static string SpacePathTokens(string data) {
    string text = data;
    // The StringTable entry must hold at least 35 characters, or indexing it throws
    // IndexOutOfRangeException.
    for (int symbolIndex = 0; symbolIndex < 35; symbolIndex++)  {
      int position = text.IndexOf(StringTable.GetString(1522704569) [symbolIndex], 0);
      while (position > -1)  {
        int searchFrom = position;
        int previous = position - 1;
        int next = position + 1;
        if (text.Length > next)  {
          if (text[next] != ' ' && text[position] != '-')  {
            text = text.Insert(next, StringTable.GetString(1522931482));
          } 

          searchFrom = next;
        } 

        if (previous > 0 && text[previous] != ' ')  {
          text = text.Insert(position, StringTable.GetString(1522931482));
        } 

        position = text.IndexOf(StringTable.GetString(1522704569) [symbolIndex], searchFrom + 1);
      } 

    } 

    return text;
  }

  /// <summary>
  /// Needs two tokens from index: with 5 tokens, index 3 reads tokens 3 and 4, while index 4
  /// throws. A token that is not a number throws ArgumentException. The point is x*scaleX+offset.X
  /// by y*scaleY+offset.Y, so x 10 with scaleX 2 and offset.X 5 gives 25 when absolute and 20 when
  /// relative.
  /// </summary>
  static int ReadLineTo(string[] tokens, int index, OdLineTo lineTo, float scaleX, float scaleY, PointF offset) {
    // Relative commands ignore the offset by clearing this parameter. PointF is a struct, so the
    // caller's offset is not changed.
    if (!lineTo.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index + 1 >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522704515));
    } 

    float x;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x))  {
      throw new ArgumentException(StringTable.GetString(1522705260));
    } 

    float y;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y))  {
      throw new ArgumentException(StringTable.GetString(1522705203));
    } 

    lineTo.Coordinates = new PointF(x * scaleX + offset.X, y * scaleY + offset.Y);
    return index;
  }

  /// <summary>
  /// Reads one value. X stays 0, and only y is scaled and, for absolute commands, shifted.
  /// </summary>
  static int ReadVerticalLineTo(string[] tokens, int index, OdLineTo lineTo, float scaleX, float scaleY, PointF offset) {
    if (!lineTo.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522705158));
    } 

    float y;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y))  {
      throw new ArgumentException(StringTable.GetString(1522705203));
    } 

    lineTo.Coordinates = new PointF(0, y * scaleY + offset.Y);
    return index;
  }

  /// <summary>
  /// Mirror of ReadVerticalLineTo: reads one x value and leaves Y at 0.
  /// </summary>
  static int ReadHorizontalLineTo(string[] tokens, int index, OdLineTo lineTo, float scaleX, float scaleY, PointF offset) {
    if (!lineTo.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522705158));
    } 

    float x;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x))  {
      throw new ArgumentException(StringTable.GetString(1522705260));
    } 

    lineTo.Coordinates = new PointF(x * scaleX + offset.X, 0);
    return index;
  }

  /// <summary>
  /// Same two-token requirement and transform as ReadLineTo, with its own error messages.
  /// </summary>
  static int ReadMoveTo(string[] tokens, int index, OdMoveTo moveTo, float scaleX, float scaleY, PointF offset) {
    if (!moveTo.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index + 1 >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522705385));
    } 

    float x;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x))  {
      throw new ArgumentException(StringTable.GetString(1522705333));
    } 

    float y;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y))  {
      throw new ArgumentException(StringTable.GetString(1522705304));
    } 

    moveTo.Coordinates = new PointF(x * scaleX + offset.X, y * scaleY + offset.Y);
    return index;
  }

  /// <summary>
  /// Needs six tokens: center x and y, radii x and y, then start and end angles. The scaled center
  /// and radii become a bounding rectangle, so center (10,10) with radii (4,2), scale 1 and no
  /// offset gives Rectangle(6,8,8,4). The angles are stored unscaled.
  /// </summary>
  static int ReadAngleEllipse(string[] tokens, int index, OdAngleEllipse ellipse, float scaleX, float scaleY, PointF offset) {
    if (!ellipse.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index + 5 >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522705007));
    } 

    float centerX;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out centerX))  {
      throw new ArgumentException(StringTable.GetString(1522704956));
    } 

    float centerY;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out centerY))  {
      throw new ArgumentException(StringTable.GetString(1522704905));
    } 

    float radiusX;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out radiusX))  {
      throw new ArgumentException(StringTable.GetString(1522705114));
    } 

    float radiusY;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out radiusY))  {
      throw new ArgumentException(StringTable.GetString(1522705043));
    } 

    float startAngle;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out startAngle))  {
      throw new ArgumentException(StringTable.GetString(1522720107));
    } 

    float endAngle;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out endAngle))  {
      throw new ArgumentException(StringTable.GetString(1522720047));
    } 

    centerX = centerX * scaleX;
    centerY = centerY * scaleY;
    radiusX = radiusX * scaleX;
    radiusY = radiusY * scaleY;
    centerX = centerX - radiusX;
    centerY = centerY - radiusY;
    ellipse.Rectangle = new RectangleF(offset.X + centerX, offset.Y + centerY, (radiusX * 2), (radiusY * 2));
    ellipse.StartAngle = startAngle;
    ellipse.EndAngle = endAngle;
    return index;
  }

  /// <summary>
  /// Unlike the fixed-count readers, this one never throws. It reads x,y pairs until a token is not
  /// a number or the tokens run out, and returns the index where it stopped. That index equals the
  /// starting index when the first token fails, which leaves Points empty.
  /// </summary>
  static int ReadCurvePoints(string[] tokens, int index, OdCurveTo curveTo, float scaleX, float scaleY, PointF offset) {
    if (!curveTo.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    int next = index;
    List<PointF> points = new List<PointF>();
    for (int i = next; i < tokens.Length; i = i + 2)  {
      next = i;
      float x;
      if (!ExpressionEvaluator.TryParseFloat(tokens[i], out x))  {
        break;
      } 

      next = i + 1;
      if (tokens.Length > i + 1)  {
        float y;
        if (!ExpressionEvaluator.TryParseFloat(tokens[i + 1], out y))  {
          break;
        } 

        PointF point = new PointF(x * scaleX, y * scaleY);
        point = new PointF(point.X + offset.X, point.Y + offset.Y);
        points.Add(point);
        next = i + 2;
      } 

    } 

    curveTo.Points = points.ToArray();
    return next;
  }

  /// <summary>
  /// Needs eight tokens forming four points, each scaled and shifted like a line-to point.
  /// ClockWise and IsArcTo are set by the caller afterwards.
  /// </summary>
  static int ReadArc(string[] tokens, int index, OdArc arc, float scaleX, float scaleY, PointF offset) {
    if (!arc.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index + 7 >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522720225));
    } 

    float x1;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x1))  {
      throw new ArgumentException(StringTable.GetString(1522720176));
    } 

    float y1;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y1))  {
      throw new ArgumentException(StringTable.GetString(1522720140));
    } 

    float x2;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x2))  {
      throw new ArgumentException(StringTable.GetString(1522719832));
    } 

    float y2;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y2))  {
      throw new ArgumentException(StringTable.GetString(1522719764));
    } 

    float x3;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x3))  {
      throw new ArgumentException(StringTable.GetString(1522719968));
    } 

    float y3;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y3))  {
      throw new ArgumentException(StringTable.GetString(1522719932));
    } 

    float x4;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x4))  {
      throw new ArgumentException(StringTable.GetString(1522719880));
    } 

    float y4;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y4))  {
      throw new ArgumentException(StringTable.GetString(1522720580));
    } 

    x1 = x1 * scaleX + offset.X;
    y1 = y1 * scaleY + offset.Y;
    x2 = x2 * scaleX + offset.X;
    y2 = y2 * scaleY + offset.Y;
    x3 = x3 * scaleX + offset.X;
    y3 = y3 * scaleY + offset.Y;
    x4 = x4 * scaleX + offset.X;
    y4 = y4 * scaleY + offset.Y;
    arc.Point1 = new PointF(x1, y1);
    arc.Point2 = new PointF(x2, y2);
    arc.Point3 = new PointF(x3, y3);
    arc.Point4 = new PointF(x4, y4);
    return index;
  }

  /// <summary>
  /// Reads one x,y point with the usual scale and offset. Which axis it refers to is set by the
  /// caller through AxisX.
  /// </summary>
  static int ReadEllipticalQuadrant(string[] tokens, int index, OdEllipticalQundrant quadrant, float scaleX, float scaleY, PointF offset) {
    if (!quadrant.AbsoluteCoordinates)  {
      offset = PointF.Empty;
    } 

    if (index + 1 >= tokens.Length)  {
      throw new ArgumentException(StringTable.GetString(1522720225));
    } 

    float x;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out x))  {
      throw new ArgumentException(StringTable.GetString(1522704956));
    } 

    float y;
    if (!ExpressionEvaluator.TryParseFloat(tokens[index++], out y))  {
      throw new ArgumentException(StringTable.GetString(1522704905));
    } 

    x = x * scaleX + offset.X;
    y = y * scaleY + offset.Y;
    quadrant.Point = new PointF(x, y);
    return index;
  }

}
