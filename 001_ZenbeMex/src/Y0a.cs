/*
 * Reads one shape element from an X0a reader into a new Shape appended to parent, with reader.Hb
 * set true for the duration. Attributes are read first, then the child elements. Properties are
 * gathered in an rca, seeded with a Rectangle shape type, and applied to shape.kd() only after all
 * the content has been read.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class Y0a
{
	internal static void a(X0a reader, CompositeNode parent, jbb target)
	{
		reader.Hb(true);
		Shape shape = new Shape(reader.lb());
		if (target != null)
		{
			target.w(shape.B());
		}
		rca properties = new rca();
		properties.h(4155, ZenbeMex.Drawing.ShapeType.Rectangle);
		ReadAttributes(reader, properties);
		q0a.d(reader, shape.kd());
		ReadContent(reader, iEb.i(-613124542), shape, properties);
		// Applied only after the content is read, because reader.Ia can add to the same rca while
		// the children are processed.
		properties.w(shape.kd());
		parent.AppendChild<Shape>(shape);
		reader.Hb(false);
	}

	private static void ReadContent(X0a reader, string elementName, Shape shape, rca properties)
	{
		V0a source = reader.nb();
		while (source.f(elementName, (Heb)7))
		{
			// A child that none of the three readers handles raises a DataLoss warning only when
			// X0a.db returns true for its name.
			if (!X0a.Oa(reader, shape) && !reader.Ia(properties) && !X0a.Pa(reader, shape) && X0a.db(source.z()))
			{
				reader.la(WarningType.DataLoss, true, elementName);
			}
		}
		RemoveEmptyParagraph(shape);
	}

	private static void RemoveEmptyParagraph(Shape shape)
	{
		NodeCollection childNodes = shape.GetChildNodes(NodeType.Any, false);
		// A single empty Paragraph left as the only child is removed, so the shape ends with no
		// children.
		if (childNodes.Count == 1 && childNodes[0] is Paragraph && !childNodes[0].HasChildNodes)
		{
			shape.GetChildNodes(NodeType.Any, false).Clear();
		}
	}

	private static void ReadAttributes(X0a reader, rca properties)
	{
		reader.hb(null);
		V0a source = reader.nb();
		reader.Aa(source, properties, iEb.i(-613124542));
		while (source.r())
		{
			if (!reader.za(reader, properties, iEb.i(-613124542)))
			{
				string text = source.z();
				// Unclaimed attributes with these three names raise a MajorFormattingLoss warning,
				// and any other unclaimed name is passed to reader.na.
				if (text == iEb.i(-612396316) || text == iEb.i(-612398011) || text == iEb.i(-612398148))
				{
					reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-613124542));
				}
				else
				{
					reader.na(iEb.i(-613124542), source.z());
				}
			}
		}
	}
}
