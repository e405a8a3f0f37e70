/*
 * Writes a shape's part as a start and end pair through tUR: WriteStart sends the formatted name
 * to a3().jpiFv and CUN.d, while WriteEnd writes kUN.d and then calls a3().jpiFO. BUV.v output
 * goes after the start when N() is false, or just before the end when it is true.
 */
using ZenbeMex.Drawing;

internal static class ShapeExtensionWriter
{
	internal static void WriteStart(ShapeBase shape, tUR writer)
	{
		D1 part = shape.jm();
		string elementName = GetElementName(writer, part);
		writer.a3().jpiFv(string.Format(YFP.O(-746332650), elementName));
		wU4 partData = (wU4)(object)part;
		CUN.d(elementName, partData, writer);
		if (!partData.N())
		{
			BUV.v(string.Format(YFP.O(-746332659), elementName), partData.t(), writer);
		}
	}

	internal static void WriteEnd(tUR writer, ShapeBase shape)
	{
		D1 part = shape.jm();
		wU4 partData = (wU4)(object)part;
		string elementName = GetElementName(writer, part);
		if (partData.N())
		{
			BUV.v(string.Format(YFP.O(-746332659), elementName), partData.t(), writer);
		}
		kUN.d(((wU4)(object)shape.jm()).DXiFd(), writer);
		writer.a3().jpiFO();
	}

	private static string GetElementName(tUR writer, D1 part)
	{
		cCb mode = writer.cURiFB();
		string result;
		if (((wU4)(object)part).N())
		{
			result = YFP.O(-745837186);
		}
		else
		{
			// The writer's mode matters only when N() is false, and mode 2 picks a different name.
			if (mode != (cCb)2)
			{
				return YFP.O(-746332164);
			}
			result = YFP.O(-746338457);
		}
		return result;
	}
}
