/*
 * Turns an element's path data into drawable shapes, adds styled and clipped shapes to a drawing
 * group, and grows a bounds rectangle the caller passes by ref. RenderPath splits the path text
 * with TokenizePathData and groups the values into per-command segments stored under their index.
 * It then replays those segments into figures. The other Render methods get their geometry from
 * the shared CurveGeometryBuilder instead. Each Render method then builds a clip with
 * BuildReferencedContent, styles the shape through SvgPainter, and adds it to the group directly
 * or through AddReferencedOutput. Finally it measures the shape by drawing it onto a 1x1 bitmap.
 * The definitions table is only read here, and GetDefinitions hands out that same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Drawing.Imaging;
using System.Globalization;
using System.IO;



internal sealed class SvgRenderer2
{
	/// <summary>
	/// Returns the live table rather than a copy, so entries added through it are the ones
	/// BuildReferencedContent finds when it looks up element nodes by reference id.
	/// </summary>
	public Hashtable GetDefinitions()
	{
		return this.definitions;
	}

	internal SvgRenderer2(SvgRenderer renderer, ExpressionEvaluator evaluator, TransformParser transformParser)
	{
		this.renderer = renderer;
		this.evaluator = evaluator;
		this.geometryBuilder = new CurveGeometryBuilder(evaluator, transformParser);
		this.transformParser = transformParser;
		// The painter receives this instance, and the geometry builder shares the same evaluator
		// and transform parser, so lengths and transforms resolve through the same objects in
		// every component.
		this.painter = new SvgPainter(this, this.evaluator, this.transformParser);
	}

	internal ExpressionEvaluator GetLengthResolver()
	{
		return this.evaluator;
	}

	public CurveGeometryBuilder GetShapeBuilder()
	{
		return this.geometryBuilder;
	}

	public SvgPainter GetStyleApplier()
	{
		return this.painter;
	}

	public SvgRenderer GetRenderContext()
	{
		return this.renderer;
	}

	/// <summary>
	/// Works in two passes: tokens first become segments that hold a command kind and its raw
	/// numbers, then the segments are replayed through a PathBuilder6 into figures of one
	/// ShapeElement4. BuildReferencedContent and MeasureElement also call this, not only
	/// RenderElement.
	/// </summary>
	internal ShapeElement4 RenderPath(ElementNode6 element, SizeF size)
	{
		ShapeElement4 shape = new ShapeElement4();
		// The element must carry this pooled attribute; its text is split into one-letter command
		// tokens and number strings.
		ArrayList tokens = TokenizePathData(element.GetAttributes()[StringPool.Lookup(-187799174)].ToString());
		// Segments live under consecutive integer keys, so segments.Count is both the size and the
		// next free key. Each SessionState3 keeps the raw numbers in primaryMap and the
		// coordinates recorded during replay in secondaryMap.
		Hashtable segments = new Hashtable();
		PathCommand currentCommand = PathCommand.ErrorCommand;
		bool pairPending = false;
		string token = string.Empty;
		bool implicitMoveTo = false;
		int tokenIndex = 0;
		foreach (object obj in tokens)
		{
			token = (string)obj;
			PathCommand command = this.ParseCommand(token);
			// When the path opens with a relative move, a number in the fourth token, after the
			// command and one pair, starts a relative line segment. So "m 1 2 3 4" becomes a move
			// to (1,2) and a relative line by (3,4).
			if (implicitMoveTo && tokenIndex == 3 && command == PathCommand.ErrorCommand)
			{
				segments.Add(segments.Count, new SessionState3(PathCommand.RelativeLinePosition, new Hashtable()));
				implicitMoveTo = false;
				currentCommand = PathCommand.RelativeLinePosition;
			}
			if (command != PathCommand.ErrorCommand)
			{
				// A leading relative move is measured from the origin, which gives the same point
				// as an absolute move, so it is stored as absolute.
				if (segments.Count == 0 && command == PathCommand.RelativeMoveTo)
				{
					command = PathCommand.AbsoluteMoveTo;
					implicitMoveTo = true;
				}
				segments.Add(segments.Count, new SessionState3(command, new Hashtable()));
				currentCommand = command;
				pairPending = false;
			}
			else if (segments.Count != 0)
			{
				// Numbers that arrive before any command never reach this branch and are dropped.
				// Each value is evaluated through bakr with an empty second argument and stored
				// under the next index of the last segment.
				int count = ((SessionState3)segments[segments.Count - 1]).primaryMap.Count;
				// Both branches append the value the same way. pairPending only alternates for
				// non-arc commands and is cleared whenever a command token arrives.
				if (pairPending)
				{
					((SessionState3)segments[segments.Count - 1]).primaryMap.Add(count, this.evaluator.bakr(token, string.Empty, element));
					pairPending = false;
				}
				else
				{
					((SessionState3)segments[segments.Count - 1]).primaryMap.Add(count, this.evaluator.bakr(token, string.Empty, element));
					if (currentCommand != PathCommand.AbsoluteArc && currentCommand != PathCommand.RelativeArc)
					{
						pairPending = true;
					}
				}
			}
			// Runs after every token, so a move with extra coordinates or a curve with more than
			// six values is split as soon as the extra value arrives.
			SplitSegment(ref segments, ref currentCommand);
			tokenIndex++;
		}
		// Replay state: currentX/currentY are the pen position, startX/startY the start of the
		// current subpath used by ClosePath, and subpathStart the segment index after the last
		// close.
		PathBuilder6 builder = new PathBuilder6();
		float currentX = 0f;
		float currentY = 0f;
		float startX = 0f;
		float startY = 0f;
		int subpathStart = 0;
		PathCollection figure = new PathCollection();
		int i = 0;
		while (i < segments.Count)
		{
			// Neighbouring segments are fetched so line commands can tell whether anything came
			// before, and curves can see whether a move follows.
			SessionState3 previous = null;
			SessionState3 segment = (SessionState3)segments[i];
			SessionState3 next = null;
			if (i < segments.Count - 1)
			{
				next = (SessionState3)segments[i + 1];
			}
			if (i > 0)
			{
				previous = (SessionState3)segments[i - 1];
			}
			if (segment.kind == PathCommand.AbsoluteMoveTo)
			{
				// Before a new subpath starts, an aivb result of true moves the builder's aivg
				// result into the figure. The figure is then marked closed, stored in the shape
				// when non-empty, and replaced by a fresh one.
				if (builder.aivb())
				{
					figure.aroh(builder.aivg());
					figure.IsClosed(true);
					builder.aivf();
					if (figure.aroh() > 0)
					{
						shape.aroh(figure);
					}
					figure = new PathCollection();
				}
				// Values are read in pairs. The pen is read back from aivd/aive only when aivf
				// accepts the point, and the accepted point is also recorded in secondaryMap,
				// where ClosePath can find it for segment 0.
				for (int j = 0; j < segment.primaryMap.Count; j += 2)
				{
					if (builder.aivf((float)segment.primaryMap[j], (float)segment.primaryMap[j + 1]))
					{
						currentX = builder.aivd();
						currentY = builder.aive();
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
					}
				}
				// The last point of the move becomes the subpath start, which ClosePath later
				// swaps back into the pen position.
				startX = currentX;
				startY = currentY;
			}
			else if (segment.kind == PathCommand.RelativeMoveTo)
			{
				if (builder.aivb())
				{
					figure.aroh(builder.aivg());
					figure.IsClosed(true);
					builder.aivf();
					if (figure.aroh() > 0)
					{
						shape.aroh(figure);
					}
					figure = new PathCollection();
				}
				for (int k = 0; k < segment.primaryMap.Count; k += 2)
				{
					// Each pair is an offset from the pen, e.g. pen (10,10) with values 5,-2 moves
					// to (15,8).
					if (builder.aivf(currentX + (float)segment.primaryMap[k], currentY + (float)segment.primaryMap[k + 1]))
					{
						currentX = builder.aivd();
						currentY = builder.aive();
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
					}
				}
				startX = currentX;
				startY = currentY;
			}
			else if (segment.kind == PathCommand.AbsoluteLinePosition)
			{
				// An absolute line needs at least one pair; fewer values raise ArgumentException
				// with a pooled message.
				if (segment.primaryMap.Count < 2)
				{
					throw new ArgumentException(StringPool.Lookup(-188055019));
				}
				// When aivc reports true after an earlier segment, the pen position is given to
				// the builder again before the line points.
				if (previous != null && builder.aivc())
				{
					builder.aivf(currentX, currentY);
				}
				// lineX/lineY are seeded with the first pair. After the loop the pen takes the
				// last pair as read, not the value read back from the builder.
				float lineX = (float)segment.primaryMap[0];
				float lineY = (float)segment.primaryMap[1];
				for (int l = 0; l < segment.primaryMap.Count; l += 2)
				{
					lineX = (float)segment.primaryMap[l];
					lineY = (float)segment.primaryMap[l + 1];
					if (builder.aivf(lineX, lineY))
					{
						segment.secondaryMap.Add(segment.secondaryMap.Count, lineX);
						segment.secondaryMap.Add(segment.secondaryMap.Count, lineY);
					}
				}
				currentX = lineX;
				currentY = lineY;
			}
			else if (segment.kind == PathCommand.RelativeLinePosition)
			{
				if (previous != null && builder.aivc())
				{
					builder.aivf(currentX, currentY);
				}
				// Each pair is relative to the pen after the previous pair, so values 5,0,0,5 from
				// (0,0) visit (5,0) and then (5,5).
				for (int m = 0; m < segment.primaryMap.Count; m += 2)
				{
					if (builder.aivf(currentX + (float)segment.primaryMap[m], currentY + (float)segment.primaryMap[m + 1]))
					{
						currentX = builder.aivd();
						currentY = builder.aive();
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
					}
				}
			}
			else if (segment.kind == PathCommand.AbsoluteHorizontalLineTo)
			{
				// Keeps currentY and takes each value as a new x. Unlike the next three cases, it
				// also draws when no segment precedes it.
				if (previous != null)
				{
					builder.aivf(currentX, currentY);
				}
				for (int n = 0; n < segment.primaryMap.Count; n++)
				{
					if (builder.aivf((float)segment.primaryMap[n], currentY))
					{
						currentX = builder.aivd();
						currentY = builder.aive();
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
						segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
					}
				}
			}
			else if (segment.kind == PathCommand.RelativeHorizontalLineTo)
			{
				// Relative horizontal, absolute vertical and relative vertical lines add nothing
				// when they are the first segment.
				if (previous != null)
				{
					builder.aivf(currentX, currentY);
					for (int index = 0; index < segment.primaryMap.Count; index++)
					{
						// Example: pen (10,4) with values 3,3 visits (13,4) and then (16,4).
						if (builder.aivf(currentX + (float)segment.primaryMap[index], currentY))
						{
							currentX = builder.aivd();
							currentY = builder.aive();
							segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
							segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
						}
					}
				}
			}
			else if (segment.kind == PathCommand.AbsoluteVerticalLineTo)
			{
				if (previous != null)
				{
					builder.aivf(currentX, currentY);
					for (int index = 0; index < segment.primaryMap.Count; index++)
					{
						if (builder.aivf(currentX, (float)segment.primaryMap[index]))
						{
							currentX = builder.aivd();
							currentY = builder.aive();
							segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
							segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
						}
					}
				}
			}
			else if (segment.kind == PathCommand.RelativeVerticalLineTo)
			{
				if (previous != null)
				{
					builder.aivf(currentX, currentY);
					for (int index = 0; index < segment.primaryMap.Count; index++)
					{
						if (builder.aivf(currentX, currentY + (float)segment.primaryMap[index]))
						{
							currentX = builder.aivd();
							currentY = builder.aive();
							segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
							segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
						}
					}
				}
			}
			else if (segment.kind == PathCommand.AbsoluteArc || segment.kind == PathCommand.RelativeArc)
			{
				// Builder content goes into the figure first, because ArcRenderer2 appends the
				// arcs to the figure directly.
				if (builder.aivb())
				{
					figure.aroh(builder.aivg());
				}
				int arcIndex = 0;
				// Each arc takes seven values in SVG arc order: x and y radius, rotation, two
				// flags read as non-zero, and the end point. The pen then moves to that end point.
				while (arcIndex < segment.primaryMap.Count)
				{
					float offsetX = 0f;
					float offsetY = 0f;
					// For a relative arc only the end point is shifted by the pen, while radii and
					// rotation are used as given; e.g. pen (10,10) with end values 20,0 ends at
					// (30,10).
					if (segment.kind == PathCommand.RelativeArc)
					{
						offsetX = currentX;
						offsetY = currentY;
					}
					ArcRenderer2.cbao(new PointF(currentX, currentY), new PointF((float)segment.primaryMap[arcIndex + 5] + offsetX, (float)segment.primaryMap[arcIndex + 6] + offsetY), new SizeF((float)segment.primaryMap[arcIndex], (float)segment.primaryMap[arcIndex + 1]), (float)segment.primaryMap[arcIndex + 2], (float)segment.primaryMap[arcIndex + 3] != 0f, (float)segment.primaryMap[arcIndex + 4] != 0f, figure);
					currentX = (float)segment.primaryMap[arcIndex + 5] + offsetX;
					currentY = (float)segment.primaryMap[arcIndex + 6] + offsetY;
					arcIndex += 7;
				}
				builder.aivf();
			}
			else if (segment.kind == PathCommand.AbsoluteCurveTo || segment.kind == PathCommand.RelativeCurveTo || segment.kind == PathCommand.AbsoluteSTo || segment.kind == PathCommand.RelativeSTo || segment.kind == PathCommand.AbsoluteQTo || segment.kind == PathCommand.RelativeQTo || segment.kind == PathCommand.AbsoluteTTo || segment.kind == PathCommand.RelativeTTo)
			{
				if (builder.aivb())
				{
					figure.aroh(builder.aivg());
				}
				// BuildPath receives the segment by ref, the previous segment and the pen
				// position, and returns BezierSegment objects that are appended to the figure in
				// order.
				ArrayList curveSegments = this.geometryBuilder.BuildPath(element, ref segment, previous, true, currentX, currentY);
				foreach (object obj2 in curveSegments)
				{
					BezierSegment bezier = (BezierSegment)obj2;
					figure.aroh(bezier);
				}
				// When a move follows, the figure goes to the shape now without being marked
				// closed, so the next subpath starts in a fresh figure.
				if (next != null && (next.kind == PathCommand.AbsoluteMoveTo || next.kind == PathCommand.RelativeMoveTo))
				{
					if (figure.aroh() > 0)
					{
						shape.aroh(figure);
					}
					figure = new PathCollection();
				}
				builder.aivf();
				// The pen is taken from the end of the last returned segment, so BuildPath has to
				// return at least one segment here.
				BezierSegment lastSegment = (BezierSegment)curveSegments[curveSegments.Count - 1];
				currentX = lastSegment.bbek().aqfk().X;
				currentY = lastSegment.bbek().aqfk().Y;
			}
			else if (segment.kind == PathCommand.ClosePath)
			{
				// The pen position goes to the builder first. Only for the first subpath, while
				// subpathStart is still 0, is the first coordinate recorded by segment 0 added as
				// well.
				builder.aivf(currentX, currentY);
				if (subpathStart == 0 && builder.aivf((float)((SessionState3)segments[0]).secondaryMap[0], (float)((SessionState3)segments[0]).secondaryMap[1]))
				{
					currentX = builder.aivd();
					currentY = builder.aive();
					segment.secondaryMap.Add(segment.secondaryMap.Count, currentX);
					segment.secondaryMap.Add(segment.secondaryMap.Count, currentY);
				}
				if (builder.aivb())
				{
					figure.aroh(builder.aivg());
				}
				// The figure is marked closed and stored in the shape whatever kinds of segments
				// filled it.
				figure.IsClosed(true);
				if (figure.aroh() > 0)
				{
					shape.aroh(figure);
				}
				figure = new PathCollection();
				currentX = builder.aivd();
				currentY = builder.aive();
				// The pen returns to the subpath start, and startX/startY take the builder's last
				// point; e.g. start (0,0) with pen (10,10) becomes pen (0,0) and start (10,10).
				float swapX = currentX;
				currentX = startX;
				startX = swapX;
				float swapY = currentY;
				currentY = startY;
				startY = swapY;
				builder.aivf();
				// subpathStart moves past this close only when more segments follow. Once it is
				// non-zero, later closes skip the extra return point.
				if (i < segments.Count - 1)
				{
					subpathStart = i + 1;
				}
			}
			i++;
		}
		// Whatever remains after the last segment is flushed, and this final figure is not marked
		// closed.
		if (builder.aivb())
		{
			figure.aroh(builder.aivg());
		}
		if (figure.aroh() > 0)
		{
			shape.aroh(figure);
		}
		// The transform applies to the whole shape, and only when the element has this pooled
		// attribute; RenderElement may have appended text to it first.
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
		{
			this.transformParser.ApplyTransform(element, shape, size);
		}
		return shape;
	}

	internal void RenderElement(ElementNode6 element, DrawingGroup group, SizeF size, ref RectangleF bounds, RenderOptions4 options)
	{
		string translation = string.Empty;
		// When either of two pooled attributes is present, their evaluated values (0 when absent)
		// are formatted into text. That text is appended to, or stored as, the attribute
		// RenderPath reads for transforms, so the offset takes effect through TransformParser.
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187886137)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-187830158)))
		{
			float offsetX = 0f;
			float offsetY = 0f;
			if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187886137)))
			{
				offsetX = this.evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187886137)].ToString(), StringPool.Lookup(-187886137), element);
			}
			if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187830158)))
			{
				offsetY = this.evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187830158)].ToString(), StringPool.Lookup(-187830158), element);
			}
			// Numbers are formatted with the invariant culture, so the decimal separator stays a
			// dot whatever the thread culture.
			translation = StringPool.Lookup(-188054830) + offsetX.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187749600) + offsetY.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187749573);
			if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
			{
				// The element's attribute table is changed in place, so rendering the same element
				// again appends the text a second time.
				element.GetAttributes()[StringPool.Lookup(-187748663)] = string.Concat(new object[]
				{
					element.GetAttributes()[StringPool.Lookup(-187748663)],
					translation
				});
			}
			else
			{
				element.GetAttributes().Add(StringPool.Lookup(-187748663), translation);
			}
		}
		ShapeElement4 shape = this.RenderPath(element, size);
		// BuildReferencedContent returns null when no referenced definition yields geometry.
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054868)))
		{
			shape.SetClip(this.BuildReferencedContent(size, element));
		}
		this.painter.ApplyStyles(shape, element, size, group, options);
		// After painting, a style whose azqr value is zero gets azqq(1f).
		if (shape.GetStyle() != null && shape.GetStyle().azqr() == 0f)
		{
			shape.GetStyle().azqq(1f);
		}
		// With this pooled attribute present, AddReferencedOutput decides what reaches the group:
		// the shape itself, only blurred images, or nothing. Without it the shape is added as is.
		if (element.GetAttributes().Contains(StringPool.Lookup(-187951022)))
		{
			this.AddReferencedOutput((string)element.GetAttributes()[StringPool.Lookup(-187951022)], group, size, shape);
		}
		else
		{
			group.aroh(shape);
		}
		// The three effect renderers run after the shape is in the group. Each receives this
		// renderer, the evaluator and the bounds by ref.
		new PathRotationEffect().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		new MatrixPathBuilder().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		new ArrowLineCap().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		// The shape is measured with inPoints set, and the box is passed with the shape's
		// transform to TransformBounds, which updates bounds by ref.
		RectangleF shapeBounds = this.MeasureContent(shape, true);
		GeometryUtil.TransformBounds(shape.GetTransform(), shapeBounds, ref bounds);
	}

	/// <summary>
	/// Only one-character tokens are commands: upper case gives the absolute kind, lower case the
	/// relative kind, and both z cases close. Every other token, numbers included, yields
	/// ErrorCommand, which RenderPath treats as a value.
	/// </summary>
	private PathCommand ParseCommand(string token)
	{
		if (token != null && token.Length == 1)
		{
			switch (token[0])
			{
			case 'M':
				return PathCommand.AbsoluteMoveTo;
			case 'm':
				return PathCommand.RelativeMoveTo;
			case 'Z':
			case 'z':
				return PathCommand.ClosePath;
			case 'L':
				return PathCommand.AbsoluteLinePosition;
			case 'l':
				return PathCommand.RelativeLinePosition;
			case 'H':
				return PathCommand.AbsoluteHorizontalLineTo;
			case 'h':
				return PathCommand.RelativeHorizontalLineTo;
			case 'V':
				return PathCommand.AbsoluteVerticalLineTo;
			case 'v':
				return PathCommand.RelativeVerticalLineTo;
			case 'C':
				return PathCommand.AbsoluteCurveTo;
			case 'c':
				return PathCommand.RelativeCurveTo;
			case 'S':
				return PathCommand.AbsoluteSTo;
			case 's':
				return PathCommand.RelativeSTo;
			case 'Q':
				return PathCommand.AbsoluteQTo;
			case 'q':
				return PathCommand.RelativeQTo;
			case 'T':
				return PathCommand.AbsoluteTTo;
			case 't':
				return PathCommand.RelativeTTo;
			case 'A':
				return PathCommand.AbsoluteArc;
			case 'a':
				return PathCommand.RelativeArc;
			}
		}
		return PathCommand.ErrorCommand;
	}

	/// <summary>
	/// Moves the newest value out of an over-full last segment into a new segment and updates
	/// command, so later values follow it. A move that gets a third value starts a line of the
	/// matching kind; e.g. "M 0 0 10 10" becomes a move to (0,0) and an absolute line to (10,10).
	/// </summary>
	internal static void SplitSegment(ref Hashtable segments, ref PathCommand command)
	{
		SessionState3 last = (SessionState3)segments[segments.Count - 1];
		if (command == PathCommand.RelativeMoveTo || command == PathCommand.AbsoluteMoveTo)
		{
			if (last.primaryMap.Count > 2)
			{
				SessionState3 lineSegment = new SessionState3(command, new Hashtable());
				if (command == PathCommand.RelativeMoveTo)
				{
					lineSegment.kind = PathCommand.RelativeLinePosition;
				}
				if (command == PathCommand.AbsoluteMoveTo)
				{
					lineSegment.kind = PathCommand.AbsoluteLinePosition;
				}
				command = lineSegment.kind;
				lineSegment.primaryMap.Add(lineSegment.primaryMap.Count, last.primaryMap[last.primaryMap.Count - 1]);
				// Removing key Count-1 keeps the last segment's keys contiguous from 0.
				last.primaryMap.Remove(last.primaryMap.Count - 1);
				segments.Add(segments.Count, lineSegment);
			}
		}
		// A curve keeps six values, and a seventh starts another curve of the same kind. So twelve
		// values after one C become two C segments.
		if (command == PathCommand.RelativeCurveTo || command == PathCommand.AbsoluteCurveTo)
		{
			if (last.primaryMap.Count > 6)
			{
				SessionState3 curveSegment = new SessionState3(command, new Hashtable());
				if (command == PathCommand.RelativeCurveTo)
				{
					curveSegment.kind = PathCommand.RelativeCurveTo;
				}
				if (command == PathCommand.AbsoluteCurveTo)
				{
					curveSegment.kind = PathCommand.AbsoluteCurveTo;
				}
				command = curveSegment.kind;
				curveSegment.primaryMap.Add(curveSegment.primaryMap.Count, last.primaryMap[last.primaryMap.Count - 1]);
				last.primaryMap.Remove(last.primaryMap.Count - 1);
				segments.Add(segments.Count, curveSegment);
			}
		}
	}

	/// <summary>
	/// Geometry comes from BuildFromHeadings with the closed flag. The clip is applied, then the
	/// transform, then styles.
	/// </summary>
	internal void RenderSimpleShape(ElementNode6 element, DrawingGroup group, SizeF size, ref RectangleF bounds, bool closed, RenderOptions4 options)
	{
		ShapeElement4 shape = new ShapeElement4();
		shape.aroh(this.geometryBuilder.BuildFromHeadings(element, closed, size));
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054868)))
		{
			shape.SetClip(this.BuildReferencedContent(size, element));
		}
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
		{
			this.transformParser.ApplyTransform(element, shape, size);
		}
		this.painter.ApplyStyles(shape, element, size, group, options);
		if (element.GetAttributes().Contains(StringPool.Lookup(-187951022)))
		{
			this.AddReferencedOutput((string)element.GetAttributes()[StringPool.Lookup(-187951022)], group, size, shape);
		}
		else
		{
			group.aroh(shape);
		}
		RectangleF shapeBounds = this.MeasureContent(shape, true);
		GeometryUtil.TransformBounds(shape.GetTransform(), shapeBounds, ref bounds);
	}

	/// <summary>
	/// Geometry comes from BuildRectangle. Styles are applied before the clip, and this method
	/// makes no ApplyTransform call and runs no effect renderers.
	/// </summary>
	internal void RenderGeometryShape(ElementNode6 element, DrawingGroup group, SizeF size, ref RectangleF bounds, bool closed, RenderOptions4 options)
	{
		PathCollection figure = this.geometryBuilder.BuildRectangle(element, size);
		ShapeElement4 shape = new ShapeElement4();
		shape.aroh(figure);
		this.painter.ApplyStyles(shape, element, size, group, options);
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054868)))
		{
			shape.SetClip(this.BuildReferencedContent(size, element));
		}
		if (element.GetAttributes().Contains(StringPool.Lookup(-187951022)))
		{
			this.AddReferencedOutput((string)element.GetAttributes()[StringPool.Lookup(-187951022)], group, size, shape);
		}
		else
		{
			group.aroh(shape);
		}
		RectangleF shapeBounds = this.MeasureContent(shape, true);
		GeometryUtil.TransformBounds(shape.GetTransform(), shapeBounds, ref bounds);
	}

	/// <summary>
	/// BuildWrapped returns a complete shape. There is no ApplyTransform call here, but the same
	/// three effect renderers as in RenderElement run afterwards.
	/// </summary>
	internal void RenderWithEffects(ElementNode6 element, DrawingGroup group, SizeF size, ref RectangleF bounds, bool closed, RenderOptions4 options)
	{
		ShapeElement4 shape = this.geometryBuilder.BuildWrapped(element, size, closed);
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054868)))
		{
			shape.SetClip(this.BuildReferencedContent(size, element));
		}
		this.painter.ApplyStyles(shape, element, size, group, options);
		if (element.GetAttributes().Contains(StringPool.Lookup(-187951022)))
		{
			this.AddReferencedOutput((string)element.GetAttributes()[StringPool.Lookup(-187951022)], group, size, shape);
		}
		else
		{
			group.aroh(shape);
		}
		new PathRotationEffect().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		new MatrixPathBuilder().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		new ArrowLineCap().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		RectangleF shapeBounds = this.MeasureContent(shape, true);
		GeometryUtil.TransformBounds(shape.GetTransform(), shapeBounds, ref bounds);
	}

	/// <summary>
	/// Same order as RenderSimpleShape, but the geometry comes from BuildFromAngles and no closed
	/// flag is taken.
	/// </summary>
	internal void RenderContainer(ElementNode6 element, DrawingGroup group, SizeF size, ref RectangleF bounds, RenderOptions4 options)
	{
		ShapeElement4 shape = new ShapeElement4();
		shape.aroh(this.geometryBuilder.BuildFromAngles(element, size));
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054868)))
		{
			shape.SetClip(this.BuildReferencedContent(size, element));
		}
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
		{
			this.transformParser.ApplyTransform(element, shape, size);
		}
		this.painter.ApplyStyles(shape, element, size, group, options);
		if (element.GetAttributes().Contains(StringPool.Lookup(-187951022)))
		{
			this.AddReferencedOutput((string)element.GetAttributes()[StringPool.Lookup(-187951022)], group, size, shape);
		}
		else
		{
			group.aroh(shape);
		}
		RectangleF shapeBounds = this.MeasureContent(shape, true);
		GeometryUtil.TransformBounds(shape.GetTransform(), shapeBounds, ref bounds);
	}

	internal void RenderRectangle(ElementNode6 element, DrawingGroup group, SizeF size, ref RectangleF bounds, RenderOptions4 options)
	{
		ShapeElement4 shape = new ShapeElement4();
		float[] coordinates = new float[4];
		// Four pooled attributes fill coordinates 0 to 3 by name, whatever order the table
		// enumerates in. Missing ones stay 0, and the four numbers build one BezierCurve in a
		// single figure.
		foreach (object obj in element.GetAttributes().Keys)
		{
			string name = obj.ToString();
			if (name == StringPool.Lookup(-187829939))
			{
				coordinates[0] = this.evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187829939)].ToString(), StringPool.Lookup(-187829939), element);
			}
			else if (name == StringPool.Lookup(-187829932))
			{
				coordinates[1] = this.evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187829932)].ToString(), StringPool.Lookup(-187829932), element);
			}
			else if (name == StringPool.Lookup(-187858914))
			{
				coordinates[2] = this.evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187858914)].ToString(), StringPool.Lookup(-187858914), element);
			}
			else if (name == StringPool.Lookup(-187829921))
			{
				coordinates[3] = this.evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187829921)].ToString(), StringPool.Lookup(-187829921), element);
			}
		}
		BezierCurve curve = new BezierCurve(coordinates);
		PathCollection figure = new PathCollection();
		figure.aroh(curve);
		shape.aroh(figure);
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
		{
			this.transformParser.ApplyTransform(element, shape, size);
		}
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054868)))
		{
			shape.SetClip(this.BuildReferencedContent(size, element));
		}
		this.painter.ApplyStyles(shape, element, size, group, options);
		// This shape always goes straight into the group: the pooled reference attribute is not
		// consulted, and MatrixPathBuilder does not run.
		group.aroh(shape);
		new PathRotationEffect().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		new ArrowLineCap().Render(element, shape, group, size, ref bounds, this, this.evaluator, options);
		RectangleF shapeBounds = this.MeasureContent(shape, true);
		// A width or height of zero or less is replaced by the style's azqr value, so the bounds
		// still grow; GetStyle must be non-null here.
		if (0f >= shapeBounds.Width)
		{
			shapeBounds.Width = shape.GetStyle().azqr();
		}
		if (0f >= shapeBounds.Height)
		{
			shapeBounds.Height = shape.GetStyle().azqr();
		}
		GeometryUtil.TransformBounds(shape.GetTransform(), shapeBounds, ref bounds);
	}

	/// <summary>
	/// A null value gives false. Otherwise the result is true when the value starts with either of
	/// two pooled prefixes.
	/// </summary>
	public bool IsFragmentReference(string value)
	{
		if (value != null && (value.StartsWith(StringPool.Lookup(-187829842)) || value.StartsWith(StringPool.Lookup(-188054855))))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Strips every occurrence of a pooled text, cuts at the first ')', trims single quotes and
	/// drops one leading '#'. So "'#a')" gives "a" when the pooled text does not occur in it. The
	/// text left after trimming must be non-empty for the '#' check.
	/// </summary>
	public string ExtractReferenceId(string reference)
	{
		string text = string.Empty;
		text = reference.Replace(StringPool.Lookup(-188054900), string.Empty);
		int end = text.IndexOf(')');
		if (end != -1)
		{
			text = text.Substring(0, end);
		}
		text = text.Trim(new char[]
		{
			'\''
		});
		if (text[0] == '#')
		{
			text = text.Remove(0, 1);
		}
		return text;
	}

	/// <summary>
	/// Returns null when the pooled attribute is missing, no listed id is in definitions, or the
	/// built clip reports zero from aroh().
	/// </summary>
	internal ShapeElement4 BuildReferencedContent(SizeF size, ElementNode6 element)
	{
		ShapeElement4 clip = null;
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187829794)))
		{
			// The attribute may list several references split on a pooled separator. Each matched
			// one starts a new clip, so the result holds the children of the last matched
			// definition.
			foreach (string reference in GeometryUtil.SplitByAny(element.GetAttributes()[StringPool.Lookup(-187829794)].ToString(), new string[]
			{
				StringPool.Lookup(-187745842)
			}))
			{
				string key = this.ExtractReferenceId(reference);
				if (this.definitions.ContainsKey(key))
				{
					ElementNode6 clipPath = (ElementNode6)this.definitions[key];
					// When the definition's pooled attribute equals a pooled value, certain child
					// coordinates are multiplied by the element's measured width or height.
					// MeasureElement supplies only a size, with the location at 0,0.
					bool useBoundingBox = clipPath.GetAttributes().ContainsKey(StringPool.Lookup(-188054895)) && clipPath.GetAttributes()[StringPool.Lookup(-188054895)].ToString() == StringPool.Lookup(-188054163);
					RectangleF box = default(RectangleF);
					if (useBoundingBox)
					{
						box = this.MeasureElement(element, size);
					}
					clip = new ShapeElement4();
					foreach (object childKey in clipPath.GetChildren().Keys)
					{
						ElementNode6 child = (ElementNode6)clipPath.GetChildren()[childKey];
						Hashtable savedAttributes = null;
						if (useBoundingBox)
						{
							string childTag = child.GetTag();
							if (childTag == StringPool.Lookup(-187927175) || childTag == StringPool.Lookup(-187856374) || childTag == StringPool.Lookup(-187829817) || childTag == StringPool.Lookup(-188054612) || childTag == StringPool.Lookup(-187826442))
							{
								// Attributes are cloned before scaling and restored afterwards.
								// ScaleToBoundingBox rewrites the child's values in place, so
								// without this the definition would be rescaled at every use.
								savedAttributes = (Hashtable)child.GetAttributes().Clone();
								this.ScaleToBoundingBox(ref child, box);
							}
						}
						string tag = child.GetTag();
						// Three child kinds append figures to the clip, but path and wrapped
						// children replace it with a new shape, so earlier children of the same
						// definition are dropped.
						if (tag == StringPool.Lookup(-187927175))
						{
							clip.aroh(this.GetShapeBuilder().BuildFromHeadings(child, true, size));
						}
						else if (tag == StringPool.Lookup(-187856374))
						{
							clip.aroh(this.GetShapeBuilder().BuildFromAngles(child, size));
						}
						else if (tag == StringPool.Lookup(-187829817))
						{
							clip = this.RenderPath(child, size);
						}
						else if (tag == StringPool.Lookup(-188054612))
						{
							clip = this.GetShapeBuilder().BuildWrapped(child, size, true);
						}
						else if (tag == StringPool.Lookup(-187826442))
						{
							clip.aroh(this.GetShapeBuilder().BuildRectangle(child, size));
						}
						if (savedAttributes != null)
						{
							child.SetAttributes(savedAttributes);
						}
					}
				}
			}
		}
		if (clip == null || clip.aroh() == 0)
		{
			return null;
		}
		return clip;
	}

	/// <summary>
	/// With the first pooled prefix and an id found in the painter's element table, each child with
	/// a pooled tag is rasterized, and only those images reach the group. The shape itself is then
	/// not added, and if no child matches, nothing is added. Any other reference adds the shape
	/// unchanged.
	/// </summary>
	internal void AddReferencedOutput(string reference, DrawingGroup group, SizeF size, ShapeElement4 shape)
	{
		if (reference.StartsWith(StringPool.Lookup(-187829842)))
		{
			string key = this.ExtractReferenceId(reference);
			if (this.painter.GetElementsById().ContainsKey(key))
			{
				ElementNode6 filter = (ElementNode6)this.painter.GetElementsById()[key];
				foreach (object childKey in filter.GetChildren().Keys)
				{
					ElementNode6 child = (ElementNode6)filter.GetChildren()[childKey];
					if (child.GetTag() == StringPool.Lookup(-188054203))
					{
						this.RasterizeToImage(child, group, size, shape);
					}
				}
				return;
			}
			group.aroh(shape);
			return;
		}
		group.aroh(shape);
	}

	/// <summary>
	/// Draws the shape into a transparent bitmap covering its bounds plus the blur radius and blurs
	/// it. The result is added to the group as a PNG image element at the converted area.
	/// </summary>
	internal void RasterizeToImage(ElementNode6 filter, DrawingGroup group, SizeF size, ShapeElement4 shape)
	{
		RectangleF pathBounds = RectangleF.Empty;
		// The 1x1 bitmap exists only so the shape can be drawn once to obtain its path bounds in
		// pixels.
		Bitmap measureBitmap = new Bitmap(1, 1);
		Graphics graphics = Graphics.FromImage(measureBitmap);
		graphics.Clear(Color.Transparent);
		graphics.PageUnit = GraphicsUnit.Pixel;
		ContainerShape container = new ContainerShape(new FontFallbackResolver());
		container.BeginWithGraphics(shape, graphics);
		pathBounds = container.GetPath().GetBounds();
		graphics.Dispose();
		measureBitmap.Dispose();
		RectangleF area = new RectangleF(pathBounds.X, pathBounds.Y, pathBounds.Width, pathBounds.Height);
		float blurRadius = 1f;
		if (filter.GetAttributes().Contains(StringPool.Lookup(-188054192)))
		{
			// The radius defaults to 1. Otherwise it is parsed from the pooled attribute with the
			// invariant culture, and Convert throws FormatException on non-numeric text.
			blurRadius = Convert.ToSingle((string)filter.GetAttributes()[StringPool.Lookup(-188054192)], CultureInfo.InvariantCulture);
		}
		// Inflating by the radius on every side leaves room for the blur; e.g. bounds
		// (10,10,50,20) with radius 2 become (8,8,54,24). The bitmap size then truncates width and
		// height to integers.
		area.Inflate(blurRadius, blurRadius);
		Bitmap bitmap = new Bitmap((int)area.Width, (int)area.Height, PixelFormat.Format32bppArgb);
		// The bitmap, canvas and blurred image are released in finally blocks, so an exception
		// while drawing or blurring still disposes them.
		try
		{
			Graphics canvas = Graphics.FromImage(bitmap);
			try
			{
				canvas.Clear(Color.Transparent);
				canvas.PageUnit = GraphicsUnit.Pixel;
				// Translating by -area.X,-area.Y maps the top-left of the inflated area to pixel
				// (0,0).
				canvas.Transform = new Matrix(1f, 0f, 0f, 1f, -area.X, -area.Y);
				new ContainerShape(new FontFallbackResolver()).BeginWithGraphics(shape, canvas);
			}
			finally
			{
				if (canvas != null)
				{
					((IDisposable)canvas).Dispose();
				}
			}
			// Blur receives the radius truncated to an int, so 2.7 becomes 2.
			Bitmap blurred = new GaussianBlurFilter(bitmap).Blur((int)blurRadius);
			try
			{
				MemoryStream memoryStream = new MemoryStream();
				blurred.Save(memoryStream, ImageFormat.Png);
				byte[] imageData = memoryStream.ToArray();
				// All four values, including Y and Height, go through bqzx with the blurred
				// image's horizontal resolution.
				area.X = (float)UnitConverter2.bqzx((double)area.X, (double)blurred.HorizontalResolution);
				area.Y = (float)UnitConverter2.bqzx((double)area.Y, (double)blurred.HorizontalResolution);
				area.Width = (float)UnitConverter2.bqzx((double)area.Width, (double)blurred.HorizontalResolution);
				area.Height = (float)UnitConverter2.bqzx((double)area.Height, (double)blurred.HorizontalResolution);
				ImageElement image = new ImageElement(area.Location, area.Size, imageData);
				group.aroh(image);
			}
			finally
			{
				if (blurred != null)
				{
					((IDisposable)blurred).Dispose();
				}
			}
		}
		finally
		{
			((IDisposable)bitmap).Dispose();
		}
	}

	/// <summary>
	/// Multiplies four pooled attributes by the box width and three others by the box height,
	/// writing them back with a pooled suffix; e.g. 0.5 with width 200 becomes 100 plus the suffix.
	/// Each value must parse as a plain invariant number, otherwise Convert throws FormatException.
	/// </summary>
	private void ScaleToBoundingBox(ref ElementNode6 element, RectangleF box)
	{
		// Keys are copied into an ArrayList first, because assigning through the Hashtable indexer
		// while enumerating its own Keys would invalidate the enumerator.
		foreach (object key in new ArrayList(element.GetAttributes().Keys))
		{
			string name = key.ToString();
			if (name == StringPool.Lookup(-187886137) || name == StringPool.Lookup(-188021666) || name == StringPool.Lookup(-187705481) || name == StringPool.Lookup(-187870036))
			{
				float value = Convert.ToSingle((string)element.GetAttributes()[key], CultureInfo.InvariantCulture);
				value *= box.Width;
				element.GetAttributes()[name] = value.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187822018);
			}
			else if (name == StringPool.Lookup(-187830158) || name == StringPool.Lookup(-188021727) || name == StringPool.Lookup(-187869850))
			{
				float value = Convert.ToSingle((string)element.GetAttributes()[key], CultureInfo.InvariantCulture);
				value *= box.Height;
				element.GetAttributes()[name] = value.ToString(CultureInfo.InvariantCulture) + StringPool.Lookup(-187822018);
			}
		}
	}

	/// <summary>
	/// Builds the geometry for one of six pooled tags the same way the Render methods do, and
	/// returns only its unconverted size at location 0,0. Any other tag gives an all-zero
	/// rectangle.
	/// </summary>
	internal RectangleF MeasureElement(ElementNode6 element, SizeF size)
	{
		RectangleF measured = RectangleF.Empty;
		RectangleF result = new RectangleF(0f, 0f, 0f, 0f);
		string tag = element.GetTag();
		if (tag == StringPool.Lookup(-187927175))
		{
			ShapeElement4 shape = new ShapeElement4();
			shape.aroh(this.GetShapeBuilder().BuildFromHeadings(element, true, size));
			measured = this.MeasureContent(shape, false);
			result.Size = measured.Size;
		}
		else if (tag == StringPool.Lookup(-187856374))
		{
			ShapeElement4 shape = new ShapeElement4();
			shape.aroh(this.GetShapeBuilder().BuildFromAngles(element, size));
			measured = this.MeasureContent(shape, false);
			result.Size = measured.Size;
		}
		else if (tag == StringPool.Lookup(-187829817))
		{
			ShapeElement4 shape = this.RenderPath(element, size);
			measured = this.MeasureContent(shape, false);
			result.Size = measured.Size;
		}
		else if (tag == StringPool.Lookup(-188054612))
		{
			ShapeElement4 shape = this.GetShapeBuilder().BuildWrapped(element, size, true);
			measured = this.MeasureContent(shape, false);
			result.Size = measured.Size;
		}
		else if (tag == StringPool.Lookup(-188054227))
		{
			ShapeElement4 shape = this.GetShapeBuilder().BuildWrapped(element, size, true);
			measured = this.MeasureContent(shape, false);
			result.Size = measured.Size;
		}
		else if (tag == StringPool.Lookup(-187826442))
		{
			PathCollection figure = this.GetShapeBuilder().BuildRectangle(element, size);
			ShapeElement4 shape = new ShapeElement4();
			shape.aroh(figure);
			measured = this.MeasureContent(shape, false);
			result.Size = measured.Size;
		}
		return result;
	}

	/// <summary>
	/// Measures by drawing the shape through ContainerShape onto a transparent, pixel-unit 1x1
	/// bitmap and reading the bounds of its path. With inPoints each value goes through bqzx at 96;
	/// otherwise the pixel values are returned.
	/// </summary>
	internal RectangleF MeasureContent(ShapeElement4 shape, bool inPoints)
	{
		Bitmap bitmap = new Bitmap(1, 1);
		Graphics graphics = Graphics.FromImage(bitmap);
		graphics.Clear(Color.Transparent);
		graphics.PageUnit = GraphicsUnit.Pixel;
		ContainerShape container = new ContainerShape(new FontFallbackResolver());
		container.BeginWithGraphics(shape, graphics);
		graphics.Dispose();
		bitmap.Dispose();
		if (inPoints)
		{
			return new RectangleF((float)UnitConverter2.bqzx((double)container.GetPath().GetBounds().X, 96.0), (float)UnitConverter2.bqzx((double)container.GetPath().GetBounds().Y, 96.0), (float)UnitConverter2.bqzx((double)container.GetPath().GetBounds().Width, 96.0), (float)UnitConverter2.bqzx((double)container.GetPath().GetBounds().Height, 96.0));
		}
		return new RectangleF((float)container.GetPath().GetBounds().X, (float)container.GetPath().GetBounds().Y, (float)container.GetPath().GetBounds().Width, (float)container.GetPath().GetBounds().Height);
	}

	/// <summary>
	/// Splits path text into one-letter command tokens and number strings, treating carriage
	/// returns, line feeds and tabs as spaces.
	/// </summary>
	internal static ArrayList TokenizePathData(string data)
	{
		ArrayList tokens = new ArrayList();
		string text = data.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ') + StringPool.Lookup(-187746057);
		int argumentIndex = 0;
		bool hasDecimalPoint = false;
		bool inArc = false;
		string current = string.Empty;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			switch (c)
			{
			case ' ':
			case ',':
				// Spaces and commas end a pending number, and runs of separators produce no empty
				// tokens.
				if (current == string.Empty)
				{
					break;
				}
				if (inArc)
				{
					if (argumentIndex == 7)
					{
						argumentIndex = 0;
					}
					argumentIndex++;
				}
				hasDecimalPoint = false;
				tokens.Add(current);
				current = string.Empty;
				break;
			// A minus starts a new number unless the token is empty or ends in an exponent marker,
			// so "10-5" yields "10" and "-5" while "1e-5" stays whole.
			case '-':
				if (current != string.Empty && current[current.Length - 1] != 'e' && current[current.Length - 1] != 'E')
				{
					if (inArc)
					{
						if (argumentIndex == 7)
						{
							argumentIndex = 0;
						}
						argumentIndex++;
					}
					hasDecimalPoint = false;
					tokens.Add(current);
					current = string.Empty + c.ToString();
				}
				else
				{
					current += c.ToString();
				}
				break;
			// A second decimal point starts a new number, so "0.5.5" yields "0.5" and ".5".
			case '.':
				if (hasDecimalPoint)
				{
					if (inArc)
					{
						if (argumentIndex == 7)
						{
							argumentIndex = 0;
						}
						argumentIndex++;
					}
					tokens.Add(current);
					current = c.ToString() + string.Empty;
				}
				else
				{
					hasDecimalPoint = true;
					current += c.ToString();
				}
				break;
			case 'A':
			case 'C':
			case 'H':
			case 'L':
			case 'M':
			case 'Q':
			case 'S':
			case 'T':
			case 'V':
			case 'Z':
			case 'a':
			case 'c':
			case 'h':
			case 'l':
			case 'm':
			case 'q':
			case 's':
			case 't':
			case 'v':
			case 'z':
				// A command letter ends any pending number, becomes its own token and resets the
				// argument counter. Only A and a switch arc mode on.
				if (c == 'A' || c == 'a')
				{
					inArc = true;
				}
				else
				{
					inArc = false;
				}
				argumentIndex = 0;
				hasDecimalPoint = false;
				if (current != string.Empty)
				{
					tokens.Add(current);
					current = string.Empty;
				}
				tokens.Add(c.ToString());
				break;
			default:
				// In arc mode argumentIndex counts finished arguments and wraps after seven. The
				// two flag arguments are taken one character at a time, so packed flags split;
				// e.g. "a5 5 0 1120 0" gives the tokens 5, 5, 0, 1, 1 and 20 before the last
				// value.
				if (inArc && (argumentIndex == 3 || argumentIndex == 4))
				{
					hasDecimalPoint = false;
					tokens.Add(c.ToString());
					current = string.Empty;
					argumentIndex++;
				}
				else
				{
					current += c.ToString();
				}
				break;
			}
		}
		return tokens;
	}

	/// <summary>
	/// Resolves length and number strings for path values and attribute coordinates, and is shared
	/// with the geometry builder and the painter.
	/// </summary>
	[Tracked]
	private ExpressionEvaluator evaluator;

	/// <summary>
	/// Created in the constructor; it supplies the geometry for every shape kind except path data,
	/// which RenderPath replays itself.
	/// </summary>
	private CurveGeometryBuilder geometryBuilder;

	/// <summary>
	/// Maps reference ids to ElementNode6 definitions. BuildReferencedContent reads it, and
	/// GetDefinitions returns this same instance.
	/// </summary>
	private readonly Hashtable definitions = new Hashtable();

	[Tracked]
	private readonly TransformParser transformParser;

	/// <summary>
	/// Created in the constructor with this instance; AddReferencedOutput also searches its id
	/// table for the referenced element.
	/// </summary>
	private SvgPainter painter = null;

	[Tracked]
	private SvgRenderer renderer;
}
