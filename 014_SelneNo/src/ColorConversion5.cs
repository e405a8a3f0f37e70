/*
 * Converts between colour forms: packed ARGB integers, ArgbColor objects, 0 to 1 RGB and CMYK
 * components, HSV triples and gray levels. ToArgb2 passes a component array through
 * ToRgbComponents, which picks a branch by comparing the colour-model string, and packs the result
 * with System.Drawing.Color. The CMYK-to-ARGB path uses ToByte and Clamp to keep channels within 0
 * to 255, and ColorToCmyk builds on ColorToRgb. All members are static and share no state.
 */
using System;
using System.Drawing;

internal static class ColorConversion5
    {
        public static int ToArgb2(float[] cmyk, string colorModel)
        {
            // The colour model must match one of the three branches; otherwise ToRgbComponents
            // returns null and reading rgb[0] throws a NullReferenceException.
            float[] rgb = ToRgbComponents(cmyk, colorModel);
            // Each component is scaled by 255 and truncated, so 0.5 becomes 127 and 1 becomes 255.
            // The three-argument FromArgb sets alpha to 255 and throws ArgumentException if a
            // channel falls outside 0 to 255.
            return Color.FromArgb((int)(rgb[0] * 0xff), (int)(rgb[1] * 0xff), (int)(rgb[2] * 0xff)).ToArgb();
        }

        private static float[] ToRgbComponents(float[] components, string strColorModel)
        {
            // 1 component colorspaces
            if (strColorModel == StringDecoder.DecodeString(312942942))
            {
                var gray = Math.Max(0, Math.Min(1, components[0]));
                return new[] { gray, gray, gray };
            }

            // 3 components colorspaces
            if (strColorModel == StringDecoder.DecodeString(312943955))
            {
                var r = Math.Max(0, Math.Min(1, components[0]));
                var g = Math.Max(0, Math.Min(1, components[1]));
                var b = Math.Max(0, Math.Min(1, components[2]));
                return new[] { r, g, b };
            }

            // 4 components colorspaces
            if (strColorModel == StringDecoder.DecodeString(312943971))
            {
                // This branch does not clamp: each channel is (1 - ink) times (1 - K), so C=0.2
                // and K=0.5 give R=0.8*0.5=0.4. Components outside 0 to 1 pass straight to the
                // scaling in ToArgb2.
                var r = (1 - components[0]) * (1 - components[3]);
                var g = (1 - components[1]) * (1 - components[3]);
                var b = (1 - components[2]) * (1 - components[3]);
                return new[] { r, g, b };
            }

            return null;
        }

        // convert an HSV color to its RGB equivalent
        public static ArgbColor HsvToColor(float h, float s, float v)
        {
            int vr = 0, vg = 0, vb = 0;

            if (s == 0)
            {
                // Adding 0.5 before the int cast rounds non-negative values to nearest. Zero
                // saturation gives a gray from v alone, whatever the hue.
                var rgb = (int)(v * 255.0f + 0.5f);
                vr = vb = vg = rgb;
            }
            else
            {
                float p, q, t, f;
                // Only the fractional part of h is kept, so the hue wraps: h=1.25 and h=-0.75 both
                // act as 0.25. Multiplying by 6 puts the sector in hf (0 to just under 6), and f
                // is the position within that sector. With h=0.25, s=1 and v=1 this gives hf=1.5,
                // f=0.5, p=0, q=0.5 and t=0.5, so case 1 yields RGB(128,255,0).
                var hf = (h - (float)Math.Floor(h)) * 6.0f;
                f = hf - (float)Math.Floor(hf);
                p = v * (1.0f - s);
                q = v * (1.0f - s * f);
                t = v * (1.0f - s * (1.0f - f));
                switch ((int)hf)
                {
                    case 0:
                        vr = (int)((v * 255.0f) + 0.5f);
                        vg = (int)((t * 255.0f) + 0.5f);
                        vb = (int)((p * 255.0f) + 0.5f);
                        break;
                    case 1:
                        vr = (int)((q * 255.0f) + 0.5f);
                        vg = (int)((v * 255.0f) + 0.5f);
                        vb = (int)((p * 255.0f) + 0.5f);
                        break;
                    case 2:
                        vr = (int)((p * 255.0f) + 0.5f);
                        vg = (int)((v * 255.0f) + 0.5f);
                        vb = (int)((t * 255.0f) + 0.5f);
                        break;
                    case 3:
                        vr = (int)((p * 255.0f) + 0.5f);
                        vg = (int)((q * 255.0f) + 0.5f);
                        vb = (int)((v * 255.0f) + 0.5f);
                        break;
                    case 4:
                        vr = (int)((t * 255.0f) + 0.5f);
                        vg = (int)((p * 255.0f) + 0.5f);
                        vb = (int)((v * 255.0f) + 0.5f);
                        break;
                    case 5:
                        vr = (int)((v * 255.0f) + 0.5f);
                        vg = (int)((p * 255.0f) + 0.5f);
                        vb = (int)((q * 255.0f) + 0.5f);
                        break;
                }
            }

            return ArgbColor.FromRgb(vr, vg, vb);
        }

        public static float[] ColorToHsv(int argb)
        {
            // minRGB holds the blue byte here. The following lines make maxRGB the largest channel
            // and num2 the smallest, and alpha is ignored.
            var r = (byte)(argb >> 0x10);
            var g = (byte)(argb >> 8);
            var minRGB = (byte)argb;
            var maxRGB = r > g ? r : g;

            if (minRGB > maxRGB)
            {
                maxRGB = minRGB;
            }

            var num2 = r < g ? r : g;
            if (minRGB < num2)
            {
                num2 = minRGB;
            }

            var num4 = maxRGB / 255.0f;
            float num3, num5;

            if (maxRGB == 0)
            {
                num3 = 0.0f;
            }
            else
            {
                num3 = ((float)(maxRGB - num2)) / ((float)maxRGB);
            }

            // Gray input, where max equals min, gets hue 0. This also avoids dividing by zero in
            // the distances below.
            if (num3 == 0.0f)
            {
                num5 = 0.0f;
            }
            else
            {
                float num6 = (maxRGB - r) / ((float)(maxRGB - num2));
                float num7 = (maxRGB - g) / ((float)(maxRGB - num2));
                float num8 = (maxRGB - minRGB) / ((float)(maxRGB - num2));

                // Hue comes from each channel's distance to the maximum, offset by 0, 2 or 4
                // sixths depending on which channel is largest. For RGB(255,128,0):
                // num7=127/255≈0.498 and num8=1, so num5≈0.502, and after /6 it is ≈0.084, about
                // 30 degrees.
                if (r == maxRGB)
                {
                    num5 = num8 - num7;
                }
                else if (g == maxRGB)
                {
                    num5 = (2.0f + num6) - num8;
                }
                else
                {
                    num5 = (4.0f + num7) - num6;
                }

                num5 = num5 / 6.0f;
                // A negative hue wraps to the top: RGB(255,0,128) gives num5≈-0.502, then ≈-0.084
                // after /6, then ≈0.916 after adding 1.
                if (num5 < 0.0f)
                {
                    num5 = num5 + 1.0f;
                }
            }

            // Returns hue, saturation and value, each from 0 to 1, in the order HsvToColor takes
            // them.
            return new[] { num5, num3, num4 };
        }

        public static ArgbColor GrayToColor(double level)
        {
            var num = level;
            {
                // Math.Round rounds halves to even by default, so level 0.5 gives 127.5, which
                // becomes 128 in all three channels.
                return ArgbColor.FromRgb((int)Math.Round(num * 255), (int)Math.Round(num * 255), (int)Math.Round(num * 255));
            }
        }

        public static double GetLuminance(ArgbColor color)
        {
            if (color == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312943984));
            }

            // A weighted sum using 0.3, 0.59 and 0.11, divided by 255 to give 0 to 1: pure red
            // gives 0.3 and white gives 1.
            return ((0.3 * color.GetRed()) + (0.59 * color.GetGreen()) + (0.11 * color.GetBlue())) / 255;
        }

        public static ArgbColor RgbToColor(double red, double green, double blue)
        {
            // Unlike GrayToColor this truncates, so 0.5 becomes 127 rather than 128.
            return ArgbColor.FromRgb((int)(255 * red), (int)(255 * green), (int)(255 * blue));
        }

        public static void ColorToRgb(ArgbColor color, out double red, out double green, out double blue)
        {
            if (color == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312943879));
            }

            {
                red = color.GetRed() / 255d;
                green = color.GetGreen() / 255d;
                blue = color.GetBlue() / 255d;
            }
        }

        public static ArgbColor CmykToColor(double cyan, double magenta, double yellow, double black)
        {
            {
                return new ArgbColor(CmykToArgb(cyan, magenta, yellow, black));
            }
        }

        public static int CmykToArgb(double cyan, double magenta, double yellow, double black)
        {
            // ToByte clamps each product to 0 to 255 before truncating, so out-of-range inks
            // cannot wrap. C=0, M=1, Y=1, K=0 gives R=255, G=0, B=0.
            var r = ToByte(255 * (1 - cyan) * (1 - black));
            var g = ToByte(255 * (1 - magenta) * (1 - black));
            var b = ToByte(255 * (1 - yellow) * (1 - black));
            // Alpha is forced to 0xff. The unchecked cast is needed because 0xff000000 exceeds
            // int.MaxValue; the red above becomes 0xFFFF0000.
            return unchecked((int)0xff000000) | (r << 16) | (g << 8) | b;
        }

        public static void ColorToCmyk(ArgbColor color, out double cyan, out double magenta, out double yellow, out double black)
        {
            if (color == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312943898));
            }

            ColorToRgb(color, out var r, out var g, out var b);
            cyan = 1 - r;
            magenta = 1 - g;
            yellow = 1 - b;
            // Black is the part shared by all three inks, and the rest are scaled by 1/(1-K).
            // RGB(128,128,64) gives C=M≈0.498, Y≈0.749 and K≈0.498, and then C=M=0 and Y≈0.5.
            black = Math.Min(Math.Min(cyan, magenta), yellow);
            // For pure black K is 1, which would make the divisor zero. Using 1 instead leaves C,
            // M and Y at 0, since each equals K in that case.
            double d = black < 1 ? 1 - black : 1;

            cyan = Math.Min(1, Math.Max(0, (cyan - black) / d));
            magenta = Math.Min(1, Math.Max(0, (magenta - black) / d));
            yellow = Math.Min(1, Math.Max(0, (yellow - black) / d));
        }

        private static byte ToByte(double v) { return (byte)Clamp(v, 0.0, 255.0); }

        private static double Clamp(double value, double min, double max)
        {
            if (value < min)
                value = min;
            else if (value > max)
                value = max;
            return value;
        }
    }
