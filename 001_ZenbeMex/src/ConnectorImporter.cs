/*
 * Reads a connector element from the context's reader and appends it to the given parent as a new
 * Shape. The element's attributes go into a property set seeded as a straight connector, common
 * shape properties go into a second set, and child elements are read last. Both sets are applied
 * to the shape only after all three steps, and only then is the shape appended.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Provides internal functions for readers.
/// </summary>
internal static class ConnectorImporter
{
	internal static void InsertConnectorShape(DocumentContext9 context, CompositeNode destinationParent, FontProperties fontProperties)
	{
		Shape shape = new Shape(context.GetDocument());
		if (fontProperties != null)
			fontProperties.CopyEntriesTo(shape.GetRunProperties());

		// shapeProperties is applied through ApplyProperties, while properties is copied into the
		// shape's attributes.
		DrawingDefaults shapeProperties = new DrawingDefaults();
		DrawingDefaults properties = new DrawingDefaults();
		properties.SetValue(4155, ShapeType.StraightConnector1);

		ReadStyleAttributes(context, properties);
		ShapeUtils.ReadCommonProperties(context, shapeProperties);
		ReadChildElements(context, properties);

		shape.ApplyProperties(shapeProperties);
		properties.CopyEntriesTo(shape.GetShapeAttributes());

		destinationParent.AppendChild(shape);
	}

	/// <summary>
	/// ReadCommonAttribute handles some attributes. For the rest, one name is parsed as a rotation,
	/// seven names raise a major-formatting-loss warning, and any other name is reported. Every
	/// unhandled attribute is also passed to CoordinateHelper, and the four collected coordinates
	/// are written into properties once the loop ends.
	/// </summary>
	private static void ReadStyleAttributes(DocumentContext9 context, DrawingDefaults properties)
	{
		context.SetStyleName(null);
		PathDataStream reader = context.GetReader();
		double[] coordinates = new double[4];
		context.ReadCommonAttributes(reader, properties, StringTable2.Lookup(-2076288774));

		while (reader.HasAttributes())
		{
			if (!context.ReadCommonAttribute(context, properties, StringTable2.Lookup(-2076288774)))
			{
				string name = reader.GetLocalName();
				if (name == StringTable2.Lookup(-2076907344))
				{
					properties.SetValue(771, ValueConverter2.ParseRotation(reader.GetValue()));
				}
				else if (name == StringTable2.Lookup(-2076308563)
					|| name == StringTable2.Lookup(-2076308515)
					|| name == StringTable2.Lookup(-2076308550)
					|| name == StringTable2.Lookup(-2076308531)
					|| name == StringTable2.Lookup(-2076308490)
					|| name == StringTable2.Lookup(-2076887090)
					|| name == StringTable2.Lookup(-2076717210))
				{
					context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076288774));
				}
				else
				{
					context.Warn(StringTable2.Lookup(-2076288774), reader.GetLocalName());
				}

				CoordinateHelper.Update(reader, coordinates);
			}
		}

		CoordinateHelper.Update(properties, coordinates);
	}

	private static void ReadChildElements(DocumentContext9 context, DrawingDefaults properties)
	{
		PathDataStream reader = context.GetReader();
		// Children that ReadCommonChild does not handle raise a data-loss warning only if they are
		// extension elements or match one of two names. Other unknown children get no warning.
		while (reader.ReadChild(StringTable2.Lookup(-2076288774)))
		{
			if (!context.ReadCommonChild(properties))
			{
				string name = reader.GetLocalName();
				if (DocumentContext9.IsExtensionElement(name) || name == StringTable2.Lookup(-2076872756) || name == StringTable2.Lookup(-2076887490))
					context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076288774));
			}
		}
	}
}
