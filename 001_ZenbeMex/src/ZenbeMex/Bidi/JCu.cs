/*
 * Turns a shape's fill into an MC3 fill description, or null when there is nothing to draw. The
 * fill kind read from the shape picks the path: solid and background fills copy one colour,
 * picture, pattern and texture fills take a string from the image source, and the ShadeScale kind
 * builds a gradient. The gradient helper sets an angle and then adds colour stops in an order set
 * by a second shape value.
 */
using ZenbeMex.Drawing;
using System;
namespace ZenbeMex.Bidi
{
    internal static class JCu
    {
        internal static MC3 d(Shape shape, VCh imageSource)
        {
            // The null and Filled checks come first, because every later branch calls shape.cm().
            if (shape == null || !shape.Filled)
            {
                return null;
            }

            KUe type = shape.cm().jUmiFf();
            switch (type)
            {
            case KUe.ShadeScale:
                return JCu.CreateGradient(shape);

            case KUe.Background:
            case KUe.Solid:
            {
                MC3 result = new MC3();
                result.N(shape.cm().jUmiFv());
                return result;
            }

            case KUe.Picture:
            case KUe.Pattern:
            case KUe.Texture:
            {
                // A null or empty string from the image source means there is no image, so no fill
                // is returned rather than an empty one.
                string imageBase64 = imageSource.T(shape);
                if (string.IsNullOrEmpty(imageBase64))
                {
                    return null;
                }
                MC3 result = new MC3();
                result.t(YFP.O(-746429481), imageBase64);
                return result;
            }

            // These shade kinds get no fill, the same as any kind not listed.
            case KUe.Shade:
            case KUe.ShadeCenter:
            case KUe.ShadeShape:
            case KUe.ShadeTitle:
            case KUe.ShadeUnscale:
                return null;

            default:
                return null;
            }
        }

        private static MC3 CreateGradient(Shape shape)
        {
            double num = shape.cm().jUmiFu();
            ue left = shape.cm().jUmiFv();
            ue right = IA.d(shape.cm().jUmiFt(), shape);
            PC3 pC = new PC3();
            // The angle is cut to an int, so only -45, -135, -90 and 0 match; any other angle
            // leaves pC with no angle and no stops, yet it is still wrapped and returned.
            switch ((int)num)
            {
            case -45:
                // For example, -45 becomes 45 and -135 becomes -45, while -90 and 0 are shifted by
                // 180 to 90 and 180.
                num += 90.0;
                pC.u(new RU9(num));
                // The value read here decides which colour comes first; near 100 puts the second
                // colour first for -45, but the first colour first in the other cases.
                if (IsFull(shape.cm().jUmiFL()))
                {
                    AddThreeStops(pC, right, left);
                }
                else
                {
                    AddThreeStops(pC, left, right);
                }

                break;
            case -135:
                num += 90.0;
                pC.u(new RU9(num));
                if (IsFull(shape.cm().jUmiFL()))
                {
                    AddThreeStops(pC, left, right);
                }
                else
                {
                    AddThreeStops(pC, right, left);
                }

                break;
            case -90:
                num += 180.0;
                pC.u(new RU9(num));
                if (IsFull(shape.cm().jUmiFL()))
                {
                    AddThreeStops(pC, left, right);
                }
                else
                {
                    AddThreeStops(pC, right, left);
                }

                break;
            case 0:
                num += 180.0;
                pC.u(new RU9(num));
                if (IsFull(shape.cm().jUmiFL()))
                {
                    AddFourStops(pC, left, right);
                }
                else
                {
                    AddFourStops(pC, right, left);
                }

                break;
            }

            MC3 result = new MC3();
            result.F(pC);
            return result;
        }

		/// <summary>
		/// This is true within 1 of 100, so 99.5 counts but 98.9 does not.
		/// </summary>
		private static bool IsFull(double value)
        {
            return System.Math.Abs(value - 100.0) < 1.0;
        }

		/// <summary>
		/// The two colours alternate as first, second, first, second.
		/// </summary>
		private static void AddFourStops(PC3 gradient, ue first, ue second)
        {
            gradient.u(rUX.v(first));
            gradient.u(rUX.v(second));
            gradient.u(rUX.v(first));
            gradient.u(rUX.v(second));
        }

		private static void AddThreeStops(PC3 gradient, ue first, ue second)
        {
            gradient.u(rUX.v(first));
            gradient.u(rUX.v(second));
            gradient.u(rUX.v(first));
        }
    }
}
