/*
 * Turns a parsed technique block into a technique object: a DUp becomes a CUL holding its value,
 * and a zUp literal becomes a WUL built from a technique id and a reference point.
 * ResolveTechnique maps a CUL to the techniqueList entry at that value and passes a WUL through.
 * In a literal, the first element names the technique and the second selects which later elements
 * give x and y.
 */
using System;
using System.Drawing;

namespace ZenbeMex
{
    internal static class TechniqueParsingHelper
    {
        internal static qUL ParseTechnique(bUL techniqueBlock, tUp techniqueParser)
        {
            if (techniqueBlock is DUp techniqueReference)
            {
                CUL referencedTechnique = new CUL();
                referencedTechnique.c(techniqueReference.v());
                return referencedTechnique;
            }
            else
            {
                if (techniqueBlock is zUp techniqueLiteral)
                    return ParseTechniqueLiteral(techniqueLiteral, techniqueParser);
            }

            // Reached for any other block type, while a zUp with no resolvable id gets null from
            // ParseTechniqueLiteral.
            return null;
        }

        internal static WUL ResolveTechnique(qUL foundTechnique, oUL techniqueList)
        {
            // A qUL that is neither CUL nor WUL resolves to null, and a CUL's stored value is used
            // directly as the list index.
            return !(foundTechnique is CUL referencedTechnique) ? foundTechnique as WUL : techniqueList[referencedTechnique.v()];
        }

        internal static WUL ParseTechniqueLiteral(zUp literal, tUp techniqueParser)
        {
            int techniqueId = GetTechniqueId(literal, techniqueParser);

            // Catches the -1 from GetTechniqueId as well as any negative value techniqueParser.m
            // returns.
            if (techniqueId < 0)
                return null;

            PointF referencePointXY = ParseReferencePoint(literal);

            WUL ret = new WUL(techniqueId, referencePointXY);

            return ret;
        }


        private static int GetTechniqueId(zUp techniqueLiteral, tUp techniqueParser)
        {
            if (techniqueLiteral != null)
            {
                if (techniqueLiteral.v().Length > 0)
                {
                    if (techniqueLiteral.v()[0] is PUp techniqueName)
                        return techniqueParser.m(techniqueName);
                }
            }

            // Returned for a null or empty literal, or when its first element is not a PUp.
            return -1;
        }


        private static PointF ParseReferencePoint(zUp techniqueLiteral)
        {
            // Parse the reference coordinates of the technique
            double x = 0.0;
            double y = 0.0;

            // At least three elements are needed, so [name, kind] gives (0, 0).
            if (techniqueLiteral.v().Length > 2)
            {
                if (techniqueLiteral.v()[1] is hUp pointKind)
                {
                    string text = pointKind.v();
                    if (text == YFP.O(-745717587))
                    {
                        // Example: [name, kind, 3.5, 7] with this kind gives (3.5, 7), and a
                        // missing or non-SUp element leaves its coordinate 0.
                        x = (techniqueLiteral.v()[2] as SUp)?.SUpiFd() ?? 0.0;
                        if (techniqueLiteral.v().Length > 3 && techniqueLiteral.v()[3] is SUp yValue)
                            y = yValue.SUpiFd();
                    }
                    else if (text == YFP.O(-745717609))
                    {
                        x = (techniqueLiteral.v()[2] as SUp)?.SUpiFd() ?? 0.0;
                        // This form reads y from the sixth element, and y stays 0 when the
                        // literal is shorter than six elements.
                        if (techniqueLiteral.v().Length > 5 && techniqueLiteral.v()[5] is SUp yValue)
                            y = yValue.SUpiFd();
                    }
                    else if (text == YFP.O(-745717606) || text == YFP.O(-745717619))
                    {
                        // These two kinds set only y from the third element, and x stays 0.
                        if (techniqueLiteral.v().Length > 2 && techniqueLiteral.v()[2] is SUp yOnly)
                            y = yOnly.SUpiFd();
                    }
                    else if (text == YFP.O(-745717647) || text == YFP.O(-745717660))
                    {
                        // These kinds set only x, and a kind matching no branch leaves (0, 0).
                        if (techniqueLiteral.v().Length > 2 && techniqueLiteral.v()[2] is SUp xOnly)
                            x = xOnly.SUpiFd();
                    }
                }
            }

            // Convert.ToSingle narrows each double to float, which drops precision.
            return new PointF(Convert.ToSingle(x), Convert.ToSingle(y));
        }
    }
}
