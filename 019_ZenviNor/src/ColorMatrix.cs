/*
 * Builds 4-by-5 float colour matrices tagged with a kind code: 0 for a matrix copied from caller
 * arrays, 1 for saturation, 2 for hue rotation and 3 for identity. Each factory makes a fresh
 * instance and sets its fields directly. GetMatrix hands back the stored array itself.
 */
using System;

internal sealed class ColorMatrix
{
    private float[,] matrix;
    private RasterImage3 effect;
    private int kind;
    private static float[,] identityMatrix;

    // Creates a new ColorMatrix from a 
    // rectangular array of values.
    public static ColorMatrix FromArray(float[][] values)
    {
        // Anything other than exactly four rows of exactly five values yields a default instance,
        // whose matrix is null and kind is 0.
        if (values == null || values.Length != 4)
        {
            return new ColorMatrix();
        }
        // Values are copied one by one, so later edits to the caller's arrays leave this matrix
        // unchanged.
        float[,] result = new float[4, 5];
        for (int row = 0; row < 4; row++)
        {
            float[] rowValues = values[row];
            if (rowValues == null || rowValues.Length != 5)
            {
                return new ColorMatrix();
            }
            for (int column = 0; column < 5; column++)
            {
                result[row, column] = rowValues[column];
            }
        }
        return new ColorMatrix
        {
            kind = 0,
            matrix = result
        };
    }
    public RasterImage3 GetEffect()
    {
        return effect;
    }

    public static ColorMatrix Identity()
    {
        ColorMatrix result = new ColorMatrix();
        result.kind = 3;
        result.matrix = identityMatrix;
        return result;
    }
    public int GetKind()
    {
        return kind;
    }
    public float[,] GetMatrix()
    {
        return matrix;
    }

    public static ColorMatrix Saturation(float amount)
    {
        ColorMatrix result = new ColorMatrix();
        result.kind = 1;
        // With amount 1 the diagonal is 1 and every other colour entry is 0 (0.213 + 0.787 = 1,
        // 0.715 - 0.715 = 0). With amount 0 all three colour rows become 0.213, 0.715, 0.072, so
        // every channel gets the same weighted sum.
        float[,] values = new float[,] { { 0.213f + 0.787f * amount, 0.715f - 0.715f * amount, 0.072f - 0.072f * amount, 0f, 0f }, { 0.213f - 0.213f * amount, 0.715f + 0.285f * amount, 0.072f - 0.072f * amount, 0f, 0f }, { 0.213f - 0.213f * amount, 0.715f - 0.715f * amount, 0.072f + 0.928f * amount, 0f, 0f }, { 0f, 0f, 0f, 1f, 0f } };
        result.matrix = values;
        return result;
    }
    public void SetEffect(RasterImage3 value)
    {
    }

    public static ColorMatrix HueRotation(float angle)
    {
        ColorMatrix result = new ColorMatrix();
        result.kind = 2;
        // The angle goes straight to Math.Cos and Math.Sin, so it is in radians. At 0, cos is 1
        // and sin is 0, which makes m00, m11 and m22 equal 1 and the other colour terms 0.
        float cos = (float)Math.Cos((double)angle);
        float sin = (float)Math.Sin((double)angle);
        float m00 = 0.213f + cos * 0.787f - sin * 0.213f;
        float m10 = 0.213f - cos * 0.213f + sin * 0.143f;
        float m20 = 0.213f - cos * 0.213f - sin * 0.787f;
        float m01 = 0.715f - cos * 0.715f - sin * 0.715f;
        float m11 = 0.715f + cos * 0.285f + sin * 0.14f;
        float m21 = 0.715f - cos * 0.715f + sin * 0.715f;
        float m02 = 0.072f - cos * 0.072f + sin * 0.928f;
        float m12 = 0.072f - cos * 0.072f - sin * 0.283f;
        float m22 = 0.072f + cos * 0.928f + sin * 0.072f;
        result.matrix = new float[,] { { m00, m01, m02, 0f, 0f }, { m10, m11, m12, 0f, 0f }, { m20, m21, m22, 0f, 0f }, { 0f, 0f, 0f, 1f, 0f } };
        return result;
    }
}
