/*
 * Combines a 3-by-3 linear matrix, built from the first vector of each of three rows, with a
 * per-component transform built from three keys. In the forward direction the component transform
 * runs before the matrix. Otherwise the matrix is inverted and applied first, and the component
 * transform is built for the reverse direction.
 */
using System.Numerics;
namespace ZenbeMex
{
	internal sealed class ProjectionTransform : IVectorTransform
	{
		private xcl componentTransform;
		private Matrix4x4 matrix;
		private bool matrixAfter;
		public ProjectionTransform(vja row1, vja row2, vja row3, KeyBase key1, KeyBase key2, KeyBase key3, bool forward)
		{
			this.matrixAfter = forward;
			this.componentTransform = new xcl(new KeyBase[]
			{
				key1,
				key2,
				key3
			}, !forward);
			System.Numerics.Vector3 vector = row1.enrw()[0];
			System.Numerics.Vector3 vector2 = row2.enrw()[0];
			System.Numerics.Vector3 vector3 = row3.enrw()[0];
			// Each row becomes a matrix row, and Vector4.Transform multiplies the vector on the
			// left, so row1 sets how the input X contributes to the output.
			this.matrix = new Matrix4x4(vector.X, vector.Y, vector.Z, 0f, vector2.X, vector2.Y, vector2.Z, 0f, vector3.X, vector3.Y, vector3.Z, 0f, 0f, 0f, 0f, 1f);
			if (!forward)
			{
				Matrix4x4.Invert(this.matrix, out this.matrix);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public Vector4 Transform(Vector4 value)
		{
			if (this.matrixAfter)
			{
				value = this.componentTransform.avan(value);
				return Vector4.Transform(value, this.matrix);
			}
			value = Vector4.Transform(value, this.matrix);
			return this.componentTransform.avan(value);
		}
	}
}
