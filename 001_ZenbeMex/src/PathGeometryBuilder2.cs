/*
 * Reads one shape element from the document context into a new Shape, turns its path attribute
 * into point and segment arrays, and appends the shape to a parent node. InsertShape reads the
 * path attributes first, then the rest of the element, and copies the collected drawing defaults
 * onto the shape last. Tokenize splits the path string into command characters and number strings.
 * BuildPath then walks those tokens with a shared cursor, while ReadCommand, ReadPoints, ReadPoint
 * and UpdateControlPoints share the current command, the last point and the last control points.
 * Tokens, points, segments and the cursor are not reset between calls, so one path's state carries
 * into any later call on the same instance.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class PathGeometryBuilder2
{
	internal PathGeometryBuilder2(DocumentContext9 pDoc)
	{
		this.context = pDoc;
		this.tokenBuilder = new StringBuilder();
		this.tokens = new List<object>();
	}
	internal void InsertShape(CompositeNode parent, FontProperties properties)
	{
		// The flag set here stays on while the shape is read and is turned off again as the last
		// step.
		context.eofp(true);
		context.eoeu(1d);
		// The element's name is taken before any attribute is read, so ReadRemainingAttributes can
		// keep reading until the reader leaves this element.
		string index = context.eofa().GetLocalName();
		Shape shape = new Shape((DocumentBase)context.eoey());
		if (properties != null)
		{
			properties.CopyEntriesTo(shape.fent());
		}
		// Each call starts a new set of drawing defaults. The path arrays that BuildPath stores go
		// into it, and they reach the shape only when it is copied after the remaining attributes.
		this.drawingDefaults = new DrawingDefaults();
		this.drawingDefaults.SetValue(4155, ShapeType.NonPrimitive);
		this.ReadPathAttributes();
		ShapeUtils.dzho(context, shape.fepd());
		this.ReadRemainingAttributes(index, shape);
		this.drawingDefaults.CopyEntriesTo(shape.fepd());
		ShapeUtils.dzho(shape, (ElementWrapper)context.eofb()[context.eofe(), StringTable2.Lookup(-2076313213), context.eoew(), true]);
		parent.AppendChild(shape);
		context.eofp(false);
	}
	private void ReadRemainingAttributes(string elementName, Shape shape)
	{
		var reader = context.eofa();
		// Each item goes first to the shape-level handler and then to the drawing-defaults
		// handler. Only an item that neither one takes, and whose name eoeu accepts, raises a
		// data-loss warning naming this element.
		while (reader.bcub(elementName))
		{
			if (!DocumentContext9.eoes(context, shape) && !context.eoes(drawingDefaults))
			{
				string directive = reader.GetLocalName();
				if (DocumentContext9.eoeu(directive))
					context.eoes(WarningType.DataLoss, true, elementName);
			}
		}
	}
	private void ReadPathAttributes()
	{
		context.eoff(null);
		var reader = context.eofa();
		context.eoes(reader, drawingDefaults, StringTable2.Lookup(-2076937315));
		bool hasPath = false;
		while (reader.HasAttributes())
		{
			if (!context.eoew(context, drawingDefaults, StringTable2.Lookup(-2076937315)))
			{
				// The path attribute is only tokenized here. BuildPath runs after the whole
				// attribute loop, and only if a path attribute was seen.
				if (reader.GetLocalName() == StringTable2.Lookup(-2076887090))
				{
					Tokenize(reader.GetValue());
					hasPath = true;
				}
				else if (reader.GetLocalName() == StringTable2.Lookup(-2076717210))
				{
					context.eoes(reader.GetValue(), false, false, drawingDefaults);
				}
			}
		}
		if (hasPath)
			BuildPath();
	}
	private BorderLine2 ParseCoordinate(string sCoordinate)
	{
		// int.MinValue marks a value that could not be parsed, and it gives an empty BorderLine2.
		int iCoordinateWidthStyle = FormatHelper3.ParseScaledValue(NumberFormatter3.dxhc(sCoordinate), context.eoge());
		if (iCoordinateWidthStyle == int.MinValue)
		{
			return new BorderLine2();
		}
		else
		{
			return new BorderLine2(iCoordinateWidthStyle, false);
		}
	}
	private void Tokenize(String str)
	{
		// A command character ends the pending number and becomes its own char token. A minus sign
		// also starts a new number, and any other character that is not a digit or letter only
		// separates. If 'M' and 'L' are commands, "M10-20,5L3" gives 'M', "10", "-20", "5", 'L',
		// "3".
		for (int i = 0; i < str.Length; i++)
		{
			char ch = str[i];
			if (ValueConverter2.bnsb(ch) != PathCommand.bInvalidCommand)
			{
				FlushToken();
				tokens.Add(ch);
			}
			else if (Char.IsDigit(ch) || ch == '-' || Char.IsLetter(ch))
			{
				if (ch == '-')
				{
					FlushToken();
				}
				tokenBuilder.Append(ch);
			}
			else
			{
				FlushToken();
			}
		}
		FlushToken();
	}
	private void FlushToken()
	{
		// Only non-empty text becomes a token, so a run of separators adds nothing.
		if (tokenBuilder.ToString().Length > 0)
		{
			tokens.Add(tokenBuilder.ToString());
		}
		tokenBuilder.Length = 0;
	}
	private void BuildPath()
	{
		// Command tokens change the current command, and each run of numbers is read in groups of
		// the current segment's point count.
		while (tokenIndex < tokens.Count)
		{
			if (IsCommand(tokens[tokenIndex]))
			{
				ReadCommand();
			}
			else
			{
				ReadPoints();
			}
		}
		// If the last segment is not a close, a no-fill segment, which takes no point, is put
		// first so the open path is not filled.
		if (this.currentSegment.dzcm() != PathCommand.Close)
		{
			this.segments.Insert(0, new PathSegment3(PathCommand.NoFill, 1));
		}
		// Points and segments are stored under keys 325 and 326 as arrays, in the order they were
		// read.
		CoordinatePair[] pointArray = new CoordinatePair[points.Count];
		for (int i = 0; i < points.Count; i++)
		{
			pointArray[i] = points[i];
		}
		PathSegment3[] segmentInfoArray = new PathSegment3[segments.Count];
		for (int i = 0; i < segments.Count; i++)
		{
			segmentInfoArray[i] = segments[i];
		}
		drawingDefaults.SetValue(325, pointArray);
		drawingDefaults.SetValue(326, segmentInfoArray);
	}
	private void ReadCommand()
	{
		commandChar = (char)tokens[tokenIndex];
		currentCommand = ValueConverter2.bnsb(commandChar);
		// A new-path command adds no segment and leaves currentSegment unchanged. A command whose
		// segment takes no points is added at once, because no numbers will follow to trigger
		// ReadPoints.
		if (currentCommand != PathCommand.bNewPath)
		{
			currentSegment = new PathSegment3(currentCommand, 1);
			if (currentSegment.dzco() == 0)
			{
				segments.Add(currentSegment);
			}
		}
		tokenIndex++;
	}
	private void ReadPoints()
	{
		// Numbers that come before any command, or after a new-path command or a command that
		// takes no points, are skipped one token at a time.
		if (currentCommand != PathCommand.bInvalidCommand && currentCommand != PathCommand.bNewPath && currentSegment.dzco() != 0)
		{
			// The segment is added again for every group of numbers. If L's segment takes one
			// point, "L 1 2 3 4" adds two segments and the points (1,2) and (3,4).
			segments.Add(currentSegment);
			int iCountPoint = currentSegment.dzco();
			for (int i = 0; i < iCountPoint; i++)
			{
				ReadPoint(i, iCountPoint);
			}
		}
		else
		{
			tokenIndex++;
		}
	}
	private void ReadPoint(int iRepeat, int iCountPoint)
	{
		CoordinatePair point = new CoordinatePair();
		// Case is dropped only for the shape tests; the lower-case checks below still use
		// commandChar to make coordinates relative.
		char cCom = Char.ToUpper(commandChar);
		if (cCom == 'S' && iRepeat == 0)
		{
			// The first point of an S or T group reads no tokens. It mirrors the previous control
			// point about the last end point.
			point = Reflect(lastPoint, lastCurveControl);
		}
		else if (cCom == 'T' && iRepeat == 0)
		{
			point = Reflect(lastPoint, lastQuadControl);
		}
		else
		{
			if (cCom == 'V')
			{
				// V keeps the last x and reads only y, while H reads only x and keeps the last y.
				point = new CoordinatePair(lastPoint.eqqk(), point.eqql());
			}
			else
			{
				point = new CoordinatePair(ParseCoordinate((string)tokens[tokenIndex++]), point.eqql());
				if (Char.IsLower(commandChar))
				{
					// For a lower-case command, each parsed value is offset by the last end point,
					// so with last point (10,20), "l 5 5" gives (15,25). lastPoint changes only
					// after a group's final point, so every point in a group is relative to the
					// same point.
					point = new CoordinatePair(point.eqqk().dkyl() + lastPoint.eqqk().dkyl(), point.eqql().dkyl());
				}
			}
			if (cCom == 'H')
			{
				point = new CoordinatePair(point.eqqk(), lastPoint.eqql());
			}
			else
			{
				point = new CoordinatePair(point.eqqk(), ParseCoordinate((string)tokens[tokenIndex++]));
				if (Char.IsLower(commandChar))
				{
					point = new CoordinatePair(point.eqqk().dkyl(), point.eqql().dkyl() + lastPoint.eqql().dkyl());
				}
			}
		}

		UpdateControlPoints(iRepeat, iCountPoint, point);
		points.Add(point);
	}
	private void UpdateControlPoints(int iRepeat, int iCountPoint, CoordinatePair pointRes)
	{
		// Only the final point of a group becomes the new end point.
		if (iRepeat == iCountPoint - 1)
		{
			lastPoint = pointRes;
		}
		if (currentCommand == PathCommand.bCurveTo)
		{
			// For a bCurveTo group, the second point is kept as the control that S mirrors; for a
			// QuadraticBezier group, the first point is kept for T.
			if (iRepeat == 1)
			{
				lastCurveControl = pointRes;
			}
		}
		else
		{
			// After any other command the control point collapses to the end point, so a following
			// reflection returns that end point itself.
			lastCurveControl = lastPoint;
		}
		if (currentCommand == PathCommand.QuadraticBezier)
		{
			if (iRepeat == 0)
			{
				lastQuadControl = pointRes;
			}
		}
		else
		{
			lastQuadControl = lastPoint;
		}
	}
	private static CoordinatePair Reflect(CoordinatePair p1, CoordinatePair p2)
	{
		return new CoordinatePair(new System.Drawing.Point(ReflectValue(p1.eqqk().dkyl(), p2.eqqk().dkyl()), ReflectValue(p1.eqql().dkyl(), p2.eqql().dkyl())));
	}
	private static int ReflectValue(int p1, int p2)
	{
		// Mirrors p2 through p1: with p1 = 10 and p2 = 4 the result is 16.
		return (2 * p1) - p2;
	}
	private static bool IsCommand(Object token)
	{
		if (token is char)
		{
			char t = (char)token;
			// A char token counts as a command only if it appears in the looked-up command set; a
			// string token never does.
			if (StringTable2.Lookup(-2076587665).IndexOf(t) != -1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	private readonly List<CoordinatePair> points = new List<CoordinatePair>();
	private readonly List<PathSegment3> segments = new List<PathSegment3>();
	private readonly StringBuilder tokenBuilder;
	private readonly List<object> tokens;
	/// <summary>
	/// Because this starts as invalid, ReadPoints skips any numbers that come before the first
	/// command.
	/// </summary>
	private PathCommand currentCommand = PathCommand.bInvalidCommand;
	private DrawingDefaults drawingDefaults;
	PathSegment3 currentSegment = new PathSegment3();
	CoordinatePair lastPoint = new CoordinatePair();
	CoordinatePair lastCurveControl = new CoordinatePair();
	CoordinatePair lastQuadControl = new CoordinatePair();
	private readonly DocumentContext9 context;
	char commandChar = 'M';
	/// <summary>
	/// The shared read position in tokens, used by BuildPath and every method it calls.
	/// </summary>
	private int tokenIndex;
}
