/*
 * Reads a shape's path data from the reader. It first loops over the current node's name-value
 * entries and stores each recognised one as a shape property under a numeric key. Unknown names
 * produce a warning. It then walks the child elements and turns the point children of each path
 * element into a GU3 array stored under key 1284.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapePathReader : nCo
{
	internal static void Read(ShapeBase shape, KUb reader)
	{
		while (((TUb)reader).I())
		{
			string name = reader.s();
			if (name == YFP.O(-746347931))
			{
				// Entries with this name are skipped without a warning.
				continue;
			}
			if (name == YFP.O(-746096533))
			{
				shape.V3(1285, reader.a());
			}
			else if (name == YFP.O(-746096549))
			{
				shape.V3(1286, reader.a());
			}
			else if (name == YFP.O(-746136739))
			{
				shape.V3(1281, reader.a());
			}
			else if (name == YFP.O(-746136756))
			{
				shape.V3(1287, reader.a());
			}
			else if (name == YFP.O(-746136770))
			{
				// This value is passed through LCo.v with two zero arguments before it is stored.
				shape.V3(1288, LCo.v(((TUb)reader).r(), 0, 0));
			}
			else if (name == YFP.O(-746136812))
			{
				nCo.c(shape, 1340, ((TUb)reader).r());
			}
			else if (name == YFP.O(-746136827))
			{
				nCo.c(shape, 1341, ((TUb)reader).r());
			}
			else
			{
				// Unrecognised entries are not applied to the shape and are reported as minor
				// formatting loss.
				reader.M(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(YFP.O(-746136821), reader.s()));
			}
		}
		while (reader.t(YFP.O(-746137449)))
		{
			if (reader.s() == YFP.O(-746137413))
			{
				ReadPath(shape, reader);
			}
		}
	}

	private static void ReadPath(ShapeBase shape, KUb reader)
	{
		// Points are collected in document order, and children with other names are ignored.
		List<GU3> list = new List<GU3>();
		while (reader.t(YFP.O(-746137413)))
		{
			if (reader.s() == YFP.O(-745916332))
			{
				list.Add(ReadPoint(reader));
			}
		}
		GU3[] value = list.ToArray();
		shape.V3(1284, value);
	}

	private static GU3 ReadPoint(KUb reader)
	{
		// Fields with no matching entry keep their default, so a point with a missing coordinate
		// is still added.
		GU3 result = default(GU3);
		while (((TUb)reader).I())
		{
			string text = ((TUb)reader).r();
			string name = reader.s();
			// One name is skipped, and each of the other three sets one field from the parsed
			// text.
			if (!(name == YFP.O(-746347931)))
			{
				if (!(name == YFP.O(-746137467)))
				{
					if (name == YFP.O(-746137463))
					{
						result.v = LCo.A(text);
					}
					else if (name == YFP.O(-746137474))
					{
						result.c = LCo.A(text);
					}
				}
				else
				{
					result.d = LCo.A(text);
				}
			}
		}
		return result;
	}
}
