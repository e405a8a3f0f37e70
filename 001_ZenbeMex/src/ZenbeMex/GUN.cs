/*
 * Writes a drawing shape as an element. d maps the shape's kind to an element name, picking a
 * different name for wordprocessing shapes under strict conformance. c then emits the start tag
 * and an attribute from nHiFc, writes each part of the shape through its own writer in a fixed
 * order, and closes the tag.
 */
using System;

namespace ZenbeMex
{
    internal static class GUN
    {
        internal static void d(hU4 shape, bUV writer)
        {
            bool isStrict = writer.cURiFB() == cCb.Strict;
            EU4 shapeKind = shape.D1iFY();
            string name;
            switch (shapeKind)
            {
                case EU4.Shape:
                case EU4.GroupShape:
                    name = YFP.O(-745837186);
                    break;
                case EU4.Picture:
                    name = YFP.O(-746060266);
                    break;
                case EU4.WordprocessingShape:
                    name = isStrict ? YFP.O(-746338457) : YFP.O(-745847383);
                    break;
                default:
                    // Kinds other than the four listed throw ArgumentException, so nothing is
                    // written for them.
                    throw new ArgumentException(YFP.O(-746331393));
            }
            v(name, shape, writer);
        }

        internal static void v(string name, nH shape, bUV writer)
        {
            c(name, shape, writer, false);
        }

        internal static void c(string name, nH shape, bUV writer, bool isShapeWithText)
        {
            // A null shape writes nothing at all, not even an empty element.
            if (shape == null)
            {
                return;
            }

            kUR xmlWriter = writer.cURiFt();
            string elementName = string.Format(YFP.O(-746331164), name);
            xmlWriter.jpiFv(elementName);
            xmlWriter.O(YFP.O(-746345292), fU4.G(shape.nHiFc()));
            BUV.d(shape.nHiFd(), writer);
            RUN.d(shape.nHiFn(), writer);
            // The shape must also be a BH for this call and the next; any other nH fails the cast.
            SUN.v(((BH)shape).nHiFb(), writer, false, isShapeWithText);
            WUN.d(YFP.O(-746339104), ((BH)shape).BHiFc(), writer);
            JUN.d(shape.nHiFN(), writer, false);
            TUN.d(shape.nHiFM(), writer, false);
            TUN.b(shape.nHiFK(), writer, false);
            kUN.d(shape.nHiFV(), writer);
            xmlWriter.jpiFc(elementName);
        }
    }
}
