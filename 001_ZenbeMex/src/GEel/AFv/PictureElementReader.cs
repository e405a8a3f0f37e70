/*
 * Builds a picture object from the element's position, size and image bytes, and passes it to
 * reader.V. The bytes are loaded by the element's reference text. A frame format or named style,
 * if either is present, wraps that call.
 */
using System.Drawing;
using ZenbeMex;

namespace GEel.AFv
{
	internal static class PictureElementReader
	{
		internal static void Read(uC0 reader, WCi element)
		{
			float num = TC0.m(reader, element, YFP.O(-745846577), 0f);
			float num2 = TC0.m(reader, element, YFP.O(-745835818), 0f);
			byte[] buffer = null;
			string text = element.ZCriFB(YFP.O(-745916337));
			bool flag = MN.t(text);
			if (flag)
			{
				buffer = reader.L(text);
				bool flag2 = reader.h();
				if (flag2)
				{
					element.J(text, buffer);
				}
			}
			ae frameFormat = TC0.c(reader, element, null);
			string styleName = element.t3().e(YFP.O(-745954863));
			Ly forcedStyle = null;
			bool flag3 = MN.t(styleName);
			if (flag3)
			{
				forcedStyle = reader.U(styleName);
			}
			// The buffer is null when the reference text fails MN.t or reader.L returned nothing;
			// a data-loss warning is then logged and c7.o3() fills in.
			bool flag4 = buffer == null;
			if (flag4)
			{
				reader.I(WarningType.DataLoss, string.Format(YFP.O(-746138664), text));
				buffer = c7.o3();
			}
			float w = (float)TC0.n(reader, element, YFP.O(-745882745), 0.0);
			float h = (float)TC0.n(reader, element, YFP.O(-745882753), 0.0);
			j0 j = new j0(new PointF(num, num2), new SizeF(w, h), buffer);
			bool flag5 = frameFormat != null || forcedStyle != null;
			if (flag5)
			{
				// The frame format and style are set on the Y0 from reader.A(true) before V, and
				// reader.r() follows, closing that scope.
				Y0 y0 = reader.A(true);
				y0.e0iFv(frameFormat);
				y0.N0iFv(forcedStyle);
				reader.V(j);
				reader.r();
			}
			else
			{
				reader.V(j);
			}
		}
	}
}
