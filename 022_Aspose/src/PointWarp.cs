/*
 * Reads a function-based shading dictionary and maps points through its function. The constructor
 * reads an optional domain of up to four numbers, an optional six-number matrix, and a function
 * reference. That reference is resolved through the context into a CurveSampler made by
 * TransformFactory. TransformPoint undoes the matrix on a point and returns zeros for points
 * outside the domain. Otherwise it passes the mapped point to the function.
 */
using System;

/// <summary>
/// Function based shading that samples a function over a transformed domain
/// </summary>
internal sealed class PointWarp : LayerSourceBinding
{
    private float[] domain;
    private float[] matrix;
    private CurveSampler function;

    public PointWarp(NamedChildren dictionary, ResourceRegistry registry) : base(dictionary, registry)
    {
        resource = adl.FunctionBased;
        ReadParameters();
    }

    private void ReadParameters()
    {
        int i, j;
        GlyphTable glyphTable;
        if (document.ContainsName(StringTable.DecodeString(2109498502)))
        {
            ArrayObject domainArray = document.GetChild(StringTable.DecodeString(2109498502)) as ArrayObject;
            // Missing or non-numeric entries stay 0, and entries after the fourth are ignored.
            domain = new float[4];
            for (i = 0; i < Math.Min(domainArray.aifi().Length, domain.Length); i++)
            {
                NumericValue3 number = domainArray.aifi()[i] as NumericValue3;
                if (number != null)
                {
                    domain[i] = (float)number.GetValue();
                }
            }
        }

        if (document.ContainsName(StringTable.DecodeString(2109505433)))
        {
            ArrayObject matrixArray = document.GetChild(StringTable.DecodeString(2109505433)) as ArrayObject;
            // The matrix is read the same way: six slots, with unread or non-numeric ones left at
            // 0.
            matrix = new float[6];
            for (j = 0; j < Math.Min(matrixArray.aifi().Length, matrix.Length); j++)
            {
                NumericValue3 number = matrixArray.aifi()[j] as NumericValue3;
                if (number != null)
                {
                    matrix[j] = (float)number.GetValue();
                }
            }
        }

        if (document.ContainsName(StringTable.DecodeString(2109498556)))
        {
            // The reference is resolved twice. A NamedChildren result builds the function
            // directly. A GlyphTable result builds it from wur() with the table passed in. If
            // neither matches, function stays null and TransformPoint returns null.
            IndexPairKey reference = document.GetChild(StringTable.DecodeString(2109498556)) as IndexPairKey;
            NamedChildren functionDictionary = context.Resolve(reference.ToKey()).arxm() as NamedChildren;
            if (functionDictionary != null)
            {
                function = TransformFactory.CreateTransform(functionDictionary, context, null);
            }

            glyphTable = context.Resolve(reference.ToKey()).arxm() as GlyphTable;
            if (glyphTable != null)
            {
                function = TransformFactory.CreateTransform(glyphTable.wur(), context, glyphTable);
            }
        }
    }

    internal double[] TransformPoint(float x, float y, int outputCount)
    {
        // There is no result without a function or when no output values are asked for.
        if (function == null)
        {
            return null;
        }

        if (outputCount <= 0)
        {
            return null;
        }

        float u = x;
        float v = y;
        // The matrix maps (u, v) to (a·u + c·v + e, b·u + d·v + f), and this block inverts that
        // mapping. For example, [2 0 0 2 10 0] with point (14, 6) gives dx 4, dy 6, determinant 4,
        // so (u, v) is (2, 3).
        if (matrix != null && matrix.Length >= 6)
        {
            float a = matrix[0];
            float b = matrix[1];
            float c = matrix[2];
            float d = matrix[3];
            float e = matrix[4];
            float f = matrix[5];
            float determinant = a * d - b * c;
            // A matrix whose determinant is below 1e-6 in magnitude cannot be inverted, so null is
            // returned.
            if (Math.Abs(determinant) < 1e-06f)
            {
                return null;
            }

            float dx = x - e;
            float dy = y - f;
            u = (d * dx - c * dy) / determinant;
            v = (-b * dx + a * dy) / determinant;
        }

        if (domain != null && domain.Length >= 4)
        {
            // Each pair of domain bounds is put in order, so [1, 0, 0, 1] covers the same square
            // as [0, 1, 0, 1]; points on the edges count as inside.
            float minX = Math.Min(domain[0], domain[1]);
            float maxX = Math.Max(domain[0], domain[1]);
            float minY = Math.Min(domain[2], domain[3]);
            float maxY = Math.Max(domain[2], domain[3]);
            if (u < minX || u > maxX || v < minY || v > maxY)
            {
                // Outside the domain the result is an array of outputCount zeros, not null.
                return new double[outputCount];
            }
        }

        double[] input = new double[2];
        input[0] = u;
        input[1] = v;
        return function.acnb(input, outputCount);
    }
}
