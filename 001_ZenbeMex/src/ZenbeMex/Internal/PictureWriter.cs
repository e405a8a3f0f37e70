/*
 * Writes a picture shape's markup. It rejects non-picture data and opens an element whose prefix
 * changes under a locked-canvas parent. Then it writes one attribute, runs the child writers in
 * order and closes the element.
 */
using System;
using ZenbeMex.Drawing;

namespace ZenbeMex.Internal
{
	internal static class PictureWriter
	{
		internal static void Write(ShapeBase shape, tUR context)
		{
			D1 shapeData = shape.jm();
			bool flag = shapeData.D1iFY() != EU4.Picture;
			if (flag)
			{
				throw new ArgumentException(YFP.O(-746331393));
			}
			string text = YFP.O(-746060266);
			ShapeBase parentShape = shape.V4();
			// The parent is null for a top-level shape; only a locked-canvas parent swaps the
			// prefix.
			bool flag2 = parentShape != null && parentShape.jm().D1iFY() == EU4.LockedCanvas;
			if (flag2)
			{
				text = YFP.O(-745837186);
			}
			string text2 = string.Format(YFP.O(-746331425), text);
			CU4 picture = (CU4)shapeData;
			VCk writer = context.a3();
			bool isStrict = context.cURiFB() == cCb.Strict;
			writer.jpiFv(text2);
			writer.O(YFP.O(-746331443), hUN.n(picture.D1iFY(), isStrict));
			CUN.d(text, picture, context);
			SUN.c(text, picture.c(), context);
			GUN.v(text, picture, context);
			kUN.d(picture.DXiFd(), context);
			ZUN.d(picture, context);
			// Closes the element opened above, so every helper call between them writes inside it.
			writer.jpiFc(text2);
		}
	}
}
