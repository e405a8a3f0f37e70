/*
 * Builds a color matrix effect by reading a fixed 5×5 grid of 32-bit integers from a binary
 * reader, which gives 100 bytes in all.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class ColorMatrixEffectReader
{
    public ColorMatrixEffectReader()
    {
    }

    public static EmfPlusColorMatrixEffect ReadColorMatrixEffect(System.IO.BinaryReader reader)
    {
        int row, column;
        EmfPlusColorMatrixEffect effect = new EmfPlusColorMatrixEffect();
        int[][] matrix = new int[5][];
        // The values are read row by row, so the first five integers become row 0. A stream that
        // ends early makes ReadInt32 throw.
        for (row = 0; row < 5; row++)
        {
            int[] values = new int[5];
            for (column = 0; column < 5; column++)
            {
                values[column] = reader.ReadInt32();
            }

            matrix[row] = values;
        }

        effect.Matrix = matrix;
        return effect;
    }
}
