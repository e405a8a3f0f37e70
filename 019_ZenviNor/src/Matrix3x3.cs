/*
 * Fills a 3x3 matrix with nine doubles read row by row and returns the struct.
 */
using System.IO;

internal struct Matrix3x3
{
	public double[,] matrix;

	public Matrix3x3 ReadMatrix(BinaryReader br)
	{
		this.matrix = new double[3, 3];
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				this.matrix[i, j] = br.ReadDouble();
			}
		}
		return this;
	}
}
