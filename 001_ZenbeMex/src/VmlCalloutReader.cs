/*
 * Reads one callout element into a new Shape that is appended to the parent. Callout defaults and
 * extent-scaled attribute values fill one property bag, and generic shape values fill another.
 * Container attributes are read last, and unsupported attributes raise warnings. shapeProperties
 * is applied with um only after all attributes are read.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class VmlCalloutReader
{
	internal static void ReadCallout(OCZ reader, CompositeNode parent, qCF shapeHandler)
	{
		reader.HK(true);
		Shape shape = new Shape(reader.eK());
		if (shapeHandler != null)
		{
			shapeHandler.j(shape.f());
		}
		mUy shapeProperties = new mUy();
		mUy calloutProperties = new mUy();
		calloutProperties.m(4155, ShapeType.BorderCallout2);
		VmlCalloutReader.ReadCalloutAttributes(reader, calloutProperties);
		yC7.t(reader, shapeProperties);
		VmlCalloutReader.ReadContainerAttributes(reader, shape, calloutProperties);
		shapeProperties.m(190, (object)false);
		shape.um(shapeProperties);
		calloutProperties.j(shape.Om());
		parent.AppendChild(shape);
		reader.HK(false);
	}

	private static void ReadCalloutAttributes(OCZ reader, mUy properties)
	{
		reader.mK(null);
		bCZ attributes = reader.YK();
		int verticalExtent = 21600;
		object verticalExtentValue = properties.n(4126);
		if (verticalExtentValue != null)
		{
			verticalExtent = (int)verticalExtentValue;
		}
		properties.m(327, (object)0);
		// With the default extent of 21600, both halves are 10800.
		properties.m(328, verticalExtent / 2);
		properties.m(330, verticalExtent / 2);
		reader.A3(attributes, properties, YFP.O(-746427819));
		while (attributes.I())
		{
			// An attribute that the s3 call consumes is skipped by the name checks below.
			if (reader.s3(reader, properties, YFP.O(-746427819)))
			{
				continue;
			}
			string name = attributes.s();
			if (name == YFP.O(-746564232))
			{
				int horizontalExtent = 21600;
				object horizontalExtentValue = properties.n(4125);
				if (horizontalExtentValue != null)
				{
					horizontalExtent = (int)horizontalExtentValue;
				}
				// Worked example: an extent of 21600 and a value of 1000 under 4131 give a scale
				// of 21.6. An attribute of 50 then stores 1080 under 331 and half of it, 540,
				// under 329. The int casts and the integer halving truncate.
				double scale = horizontalExtent / (double)properties.n(4131);
				int offset = (int)(HCk.B(attributes.r()) * scale);
				properties.m(331, offset);
				properties.m(329, offset / 2);
			}
			else if (name == YFP.O(-746564266))
			{
				double scale = verticalExtent / (double)properties.n(4132);
				properties.m(332, (int)(HCk.B(attributes.r()) * scale));
			}
			else if (name == YFP.O(-746562825)
				|| name == YFP.O(-745882630)
				|| name == YFP.O(-745893540)
				|| name == YFP.O(-745830396)
				|| name == YFP.O(-745915216)
				|| name == YFP.O(-746562915)
				|| name == YFP.O(-746564276)
				|| name == YFP.O(-746564294)
				|| name == YFP.O(-746566193)
				|| name == YFP.O(-746564309)
				|| name == YFP.O(-746564347)
				|| name == YFP.O(-746562845)
				|| name == YFP.O(-746562857)
				|| name == YFP.O(-746562853)
				|| name == YFP.O(-746562865)
				|| name == YFP.O(-746562906))
			{
				// These attributes are recognised but not kept, so each one costs a
				// formatting-loss warning. Unknown names go to Y3 instead.
				reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-746427819));
			}
			else
			{
				reader.Y3(YFP.O(-746427819), attributes.s());
			}
		}
	}

	private static void ReadContainerAttributes(OCZ reader, Shape shape, mUy properties)
	{
		bCZ attributes = reader.YK();
		while (attributes.t(YFP.O(-746427819)))
		{
			// R3 is tried first, and w3 only when R3 returns false. A DataLoss warning follows
			// only when both return false and tK holds for the attribute name.
			if (!OCZ.R3(reader, shape) && !reader.w3(properties) && OCZ.tK(attributes.s()))
			{
				reader.e3(WarningType.DataLoss, true, YFP.O(-746427819));
			}
		}
	}
}
