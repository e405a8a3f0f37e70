/*
 * Reads one shape group from the RTF stream and appends it as a Shape to aParentNode. a turns the
 * parser flag Hb on for the duration and builds two attribute sets. ReadShapeAttributes fills the
 * second set, which starts with a default shape type, and q0a.d fills the first. ReadShapeContent
 * then consumes the rest of the group before both sets are applied to the shape.
 */
namespace ZenbeMex
{
    internal static class KZa
    {
        /// <summary>
        /// Keys decoded through iEb.i; a control word that matches any of them is skipped with a
        /// formatting-loss warning.
        /// </summary>
        private static readonly int[] IgnoredKeywordKeys = new int[]
        {
            -612396373, -612396399, -612389927, -612396416, -612396302, -612396344,
            -612396348, -612396496, -612396500, -612396523, -612396316, -612939285,
            -612926691, -612993573, -612903354, -612396422
        };

        internal static void a(X0a aRtfParser, CompositeNode aParentNode, jbb aImportContext)
        {
            aRtfParser.Hb(true);
            ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(aRtfParser.lb());
            if (aImportContext != null)
            {
                aImportContext.w(shape.B());
            }
            rca rca = new rca();
            rca rca2 = new rca();
            // Defaults go in first; ReadShapeAttributes then reads from and adds to this same set.
            rca2.h(4155, ZenbeMex.Drawing.ShapeType.BorderCallout2);
            KZa.ReadShapeAttributes(aRtfParser, rca2);
            q0a.d(aRtfParser, rca);
            KZa.ReadShapeContent(aRtfParser, shape, rca2);
            rca.h(190, false);
            shape.ld(rca);
            rca2.w(shape.kd());
            aParentNode.AppendChild(shape);
            aRtfParser.Hb(false);
        }

        private static void ReadShapeAttributes(X0a aRtfParser, rca rtfShapeAttributes)
        {
            aRtfParser.hb(null);
            V0a aRtfTokenizer = aRtfParser.nb();
            // The value under 4126, or 21600 when absent, seeds keys 328 and 330 with half of it,
            // while 327 starts at 0. Example: 21600 gives 10800.
            int num = 21600;
            object obj = rtfShapeAttributes.e(4126);
            if (obj != null)
            {
                num = (int)obj;
            }
            rtfShapeAttributes.h(327, 0);
            rtfShapeAttributes.h(328, num / 2);
            rtfShapeAttributes.h(330, num / 2);
            aRtfParser.Aa(aRtfTokenizer, rtfShapeAttributes, iEb.i(-613180026));
            while (aRtfTokenizer.r())
            {
                // Tokens that za consumes are skipped; anything left, including a null word, ends
                // at na unless a branch below handles it.
                if (!aRtfParser.za(aRtfParser, rtfShapeAttributes, iEb.i(-613180026)))
                {
                    string text = aRtfTokenizer.z();
                    if (text != null)
                    {
                        if (text == iEb.i(-612396193))
                        {
                            int width = 21600;
                            object obj2 = rtfShapeAttributes.e(4125);
                            if (obj2 != null)
                            {
                                width = (int)obj2;
                            }
                            // The value under 4131 must be a boxed double, since unboxing null or
                            // another type throws. Example: a width of 21600 over 10800.0 gives 2,
                            // so a parsed 500 stores 1000 under 331 and 500 under 329.
                            double num2 = (double)width / (double)rtfShapeAttributes.e(4131);
                            int num3 = (int)(GYa.f(aRtfTokenizer.B()) * num2);
                            rtfShapeAttributes.h(331, num3);
                            rtfShapeAttributes.h(329, num3 / 2);
                            continue;
                        }
                        if (text == iEb.i(-612396219))
                        {
                            // Same scaling on the other axis: num over the value under 4132,
                            // stored under 332.
                            double num4 = (double)num / (double)rtfShapeAttributes.e(4132);
                            rtfShapeAttributes.h(332, (int)(GYa.f(aRtfTokenizer.B()) * num4));
                            continue;
                        }
                        if (KZa.IsIgnoredKeyword(text))
                        {
                            aRtfParser.la(WarningType.MajorFormattingLoss, false, iEb.i(-613180026));
                            continue;
                        }
                    }
                    aRtfParser.na(iEb.i(-613180026), aRtfTokenizer.z());
                }
            }
        }

        /// <summary>
        /// Decodes and compares every key in turn on each call and stops at the first match.
        /// </summary>
        private static bool IsIgnoredKeyword(string text)
        {
            foreach (int key in KZa.IgnoredKeywordKeys)
            {
                if (text == iEb.i(key))
                {
                    return true;
                }
            }
            return false;
        }

        private static void ReadShapeContent(X0a aRtfParser, ZenbeMex.Drawing.Shape aShape, rca aAttribute)
        {
            V0a aRtfTokenizer = aRtfParser.nb();
            // Each token is offered to Oa, then Ia; a leftover control word accepted by db raises
            // a DataLoss warning, and any other is dropped.
            while (aRtfTokenizer.d(iEb.i(-613180026)))
            {
                if (!X0a.Oa(aRtfParser, aShape) && !aRtfParser.Ia(aAttribute))
                {
                    string aControlWord = aRtfTokenizer.z();
                    if (X0a.db(aControlWord))
                    {
                        aRtfParser.la(WarningType.DataLoss, true, iEb.i(-613180026));
                    }
                }
            }
        }
    }
}
