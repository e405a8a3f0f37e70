/*
 * Imports a path element as a Shape. Attributes are read first, and path data is split into char
 * command tokens and string number tokens. Those tokens are replayed into a point list and a
 * segment list. The two lists are stored as shape attributes 325 and 326 before child elements are
 * read and the attributes are applied to the shape. Relative commands add the last point, and S
 * and T reflect the previous control point. All parsing state lives in fields and is never
 * cleared.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using System.Text;
using System.Collections.Generic;

internal sealed class SvgPathBuilder
{
	private ShapeAttributes attributes;

	private readonly StringBuilder tokenBuilder;

	private readonly List<object> tokens;

	private readonly DocumentContext3 context;

	private int tokenIndex;

	private readonly List<PointPair> points = new List<PointPair>();

	private readonly List<Segment> segments = new List<Segment>();

	private ColorIndex2 currentKind = (ColorIndex2)(-1);

	private Segment currentSegment = new Segment();

	private PointPair lastPoint = new PointPair();

	private PointPair lastControlPoint = new PointPair();

	private PointPair lastQuadControlPoint = new PointPair();

	private char command = 'M';

	internal SvgPathBuilder(DocumentContext3 documentContext)
	{
		context = documentContext;
		tokenBuilder = new StringBuilder();
		tokens = new List<object>();
	}

	internal void InsertShape(CompositeNode parent, PropertyBag4 properties)
	{
		// czjo(true) at the start and czjo(false) at the end enclose the whole import.
		context.czjo(true);
		context.cziu(1.0);
		string elementName = context.GetCurrentToken().aavj();
		Shape shape = new Shape((DocumentBase)context.GetDocument());
		if (properties != null)
		{
			properties.eeky((BorderStyleTarget)shape.feup());
		}
		attributes = new ShapeAttributes();
		// Attributes are created before ReadPathAttributes, because path parsing writes its points
		// and segments into this object.
		attributes.eekw(4155, ShapeType.NonPrimitive);
		ReadPathAttributes();
		ShapeImporter.ApplyBorderStyle(context, shape.fevz());
		ReadChildElements(elementName, shape);
		attributes.eeky((BorderStyleTarget)shape.fevz());
		ShapeImporter.AdjustShapeBounds(shape, (DrawingImage)(object)context.GetStyles()[context.GetPendingText(), StringTable.cgza(1247600415), context.cziw(), true]);
		parent.AppendChild<Shape>(shape);
		context.czjo(false);
	}

	private void ReadChildElements(string elementName, Shape shape)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.aaux(elementName))
		{
			// Each child is offered to the shape handler and then to the attribute handler. A
			// header-named child that neither handles causes a data-loss warning.
			if (!DocumentContext3.czir(context, shape) && !context.czir(attributes) && DocumentContext3.IsHeaderName(reader.aavj()))
			{
				context.czir(WarningType.DataLoss, true, elementName);
			}
		}
	}

	private void ReadPathAttributes()
	{
		context.SetPendingText(null);
		TokenReader4 reader = context.GetCurrentToken();
		context.czir(reader, attributes, StringTable.cgza(1247105220));
		bool hasPath = false;
		while (reader.aavb())
		{
			if (!context.cziv(context, attributes, StringTable.cgza(1247105220)))
			{
				if (reader.aavj() == StringTable.cgza(1247024257))
				{
					Tokenize(reader.aavm());
					hasPath = true;
				}
				else if (reader.aavj() == StringTable.cgza(1247208378))
				{
					context.czir(reader.aavm(), false, false, attributes);
				}
			}
		}
		if (hasPath)
		{
			// BuildPath runs only if a path attribute was read.
			BuildPath();
		}
	}

	private FormulaValue ParseCoordinate(string text)
	{
		int value = WordValueConverter.ScaleByFactor(FormatHelper.ParseIntOrMin(text), context.ScaleFactor());
		// Unparsable text yields int.MinValue, and the check is made after scaling. In that case
		// an empty FormulaValue is returned.
		if (value == int.MinValue)
		{
			return new FormulaValue();
		}
		return new FormulaValue(value, false);
	}

	private void Tokenize(string path)
	{
		for (int i = 0; i < path.Length; i++)
		{
			char c = path[i];
			// A character that CharToRuLoose recognizes becomes its own char token. Digits,
			// letters and '-' build up a string token, '-' first flushes the previous one, and any
			// other character only separates tokens. For example, "10-20 5" yields "10", "-20" and
			// "5".
			if (DocumentCodeTables.CharToRuLoose(c) != (ColorIndex2)(-1))
			{
				FlushToken();
				tokens.Add(c);
			}
			else if (char.IsDigit(c) || c == '-' || char.IsLetter(c))
			{
				if (c == '-')
				{
					FlushToken();
				}
				tokenBuilder.Append(c);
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
		if (tokenBuilder.ToString().Length > 0)
		{
			tokens.Add(tokenBuilder.ToString());
		}
		tokenBuilder.Length = 0;
	}

	private void BuildPath()
	{
		while (tokenIndex < tokens.Count)
		{
			if (IsCommand(tokens[tokenIndex]))
			{
				ReadCommand();
			}
			else
			{
				ReadCommandArguments();
			}
		}
		// The segment with kind 170 is put at the front whenever the last segment read is not of
		// kind 3.
		if (currentSegment.GetKind() != (ColorIndex2)3)
		{
			segments.Insert(0, new Segment((ColorIndex2)170, 1));
		}
		PointPair[] pointArray = new PointPair[points.Count];
		int index;
		for (index = 0; index < points.Count; index++)
		{
			pointArray[index] = points[index];
		}
		Segment[] segmentArray = new Segment[segments.Count];
		for (int i = 0; i < segments.Count; i++)
		{
			segmentArray[i] = segments[i];
		}
		attributes.eekw(325, pointArray);
		attributes.eekw(326, segmentArray);
	}

	private void ReadCommand()
	{
		command = (char)tokens[tokenIndex];
		currentKind = DocumentCodeTables.CharToRuLoose(command);
		// A kind-163 command leaves the current segment in place. Because ReadCommandArguments
		// rejects kind 163, the numbers after it are skipped. A segment with a total length of 0
		// takes no arguments, so it is added at once.
		if (currentKind != (ColorIndex2)163)
		{
			currentSegment = new Segment(currentKind, 1);
			if (currentSegment.GetTotalLength() == 0)
			{
				segments.Add(currentSegment);
			}
		}
		tokenIndex++;
	}

	private void ReadCommandArguments()
	{
		// Each run of numbers adds the same segment object again and reads a point count equal to
		// its total length. Numbers following a command are thus consumed one group at a time. For
		// example, a 1-point command followed by four numbers adds the segment twice.
		if (currentKind != (ColorIndex2)(-1) && currentKind != (ColorIndex2)163 && currentSegment.GetTotalLength() != 0)
		{
			segments.Add(currentSegment);
			for (int count = currentSegment.GetTotalLength(), i = 0; i < count; i++)
			{
				ReadPoint(i, count);
			}
		}
		else
		{
			// With no usable command, or one that takes no points, a stray token is skipped one
			// at a time so the loop still ends.
			tokenIndex++;
		}
	}

	private void ReadPoint(int index, int count)
	{
		PointPair point = new PointPair();
		char upper = char.ToUpper(command);
		// For S and T the first point is the reflection of the stored control point and uses no
		// tokens. Every other point reads tokens.
		if (upper == 'S' && index == 0)
		{
			point = ReflectPoint(lastPoint, lastControlPoint);
		}
		else if (upper == 'T' && index == 0)
		{
			point = ReflectPoint(lastPoint, lastQuadControlPoint);
		}
		else
		{
			// V keeps the last x and reads only y. H reads x and keeps the last y. Lowercase
			// commands add the last point, so last point (100, 50) with "l 10 -5" becomes (110,
			// 45).
			if (upper == 'V')
			{
				point = new PointPair(lastPoint.Horizontal(), point.Vertical());
			}
			else
			{
				point = new PointPair(ParseCoordinate((string)tokens[tokenIndex++]), point.Vertical());
				if (char.IsLower(command))
				{
					point = new PointPair(point.Horizontal().atxa() + lastPoint.Horizontal().atxa(), point.Vertical().atxa());
				}
			}
			if (upper == 'H')
			{
				point = new PointPair(point.Horizontal(), lastPoint.Vertical());
			}
			else
			{
				point = new PointPair(point.Horizontal(), ParseCoordinate((string)tokens[tokenIndex++]));
				if (char.IsLower(command))
				{
					point = new PointPair(point.Horizontal().atxa(), point.Vertical().atxa() + lastPoint.Vertical().atxa());
				}
			}
		}
		UpdateLastPoints(index, count, point);
		points.Add(point);
	}

	private void UpdateLastPoints(int index, int count, PointPair point)
	{
		// The last point changes only on the final point of a group. The else branches below run
		// afterwards and see the new end point.
		if (index == count - 1)
		{
			lastPoint = point;
		}
		// For kind 1 the second point, at index 1, becomes the control point for a later S. For
		// kind 169 the first point becomes the control point for a later T. Any other kind resets
		// both to the end point, so reflecting gives the end point itself.
		if (currentKind == (ColorIndex2)1)
		{
			if (index == 1)
			{
				lastControlPoint = point;
			}
		}
		else
		{
			lastControlPoint = lastPoint;
		}
		if (currentKind == (ColorIndex2)169)
		{
			if (index == 0)
			{
				lastQuadControlPoint = point;
			}
		}
		else
		{
			lastQuadControlPoint = lastPoint;
		}
	}

	private static PointPair ReflectPoint(PointPair center, PointPair point)
	{
		return new PointPair(new System.Drawing.Point(Reflect(center.Horizontal().atxa(), point.Horizontal().atxa()), Reflect(center.Vertical().atxa(), point.Vertical().atxa())));
	}

	private static int Reflect(int center, int value)
	{
		// Mirrors value through center. For example, center 100 and control 80 give 120.
		return 2 * center - value;
	}

	private static bool IsCommand(object token)
	{
		return token is char && StringTable.cgza(1247341853).IndexOf((char)token) != -1;
	}
}
