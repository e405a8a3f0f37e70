/*
 * Reads an EMF+ colour matrix effect as 25 consecutive Int32 values (100 bytes), filling a 5 by 5
 * jagged array row by row, so the fifth value read lands in row 0, column 4.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class ColorMatrixEffectReader
{
    public static EmfPlusColorMatrixEffect ReadColorMatrix(BinaryReader reader)
    {
        EmfPlusColorMatrixEffect effect = new EmfPlusColorMatrixEffect();
        int[][] matrix = new int[5][];
        for (int row = 0; row < 5; row++)
        {
            int[] values = new int[5];
            for (int column = 0; column < 5; column++)
            {
                values[column] = reader.ReadInt32();
            }

            matrix[row] = values;
        }

        effect.Matrix = matrix;
        return effect;
    }
}
