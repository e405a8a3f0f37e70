/*
 * Transforms 4D vectors with a component transform built from three keys and a matrix whose rows
 * are the first vertices of three geometries. With componentsFirst, the component step runs before
 * the matrix. Otherwise the matrix is inverted and applied first.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

internal sealed class ProjectiveTransform : IVectorTransform2
{
	private ComponentTransform componentTransform;

	private Matrix4x4 matrix;

	private bool componentsFirst;

	public ProjectiveTransform(VertexGeometry first, VertexGeometry second, VertexGeometry third, KeyBase firstKey, KeyBase secondKey, KeyBase thirdKey, bool componentsFirst)
	{
		this.componentsFirst = componentsFirst;
		componentTransform = new ComponentTransform(new KeyBase[3] { firstKey, secondKey, thirdKey }, !componentsFirst);
		Vector3 vector = first.GetVertices()[0];
		Vector3 vector2 = second.GetVertices()[0];
		Vector3 vector3 = third.GetVertices()[0];
		matrix = new Matrix4x4(vector.X, vector.Y, vector.Z, 0f, vector2.X, vector2.Y, vector2.Z, 0f, vector3.X, vector3.Y, vector3.Z, 0f, 0f, 0f, 0f, 1f);
		if (!componentsFirst)
		{
			Matrix4x4.Invert(matrix, out matrix);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public Vector4 Transform(Vector4 value)
	{
		if (componentsFirst)
		{
			value = componentTransform.Transform(value);
			// Vector4.Transform multiplies the row vector by the matrix, so (a, b, c, w) becomes
			// a·v1 + b·v2 + c·v3, with w unchanged.
			value = Vector4.Transform(value, matrix);
			return value;
		}
		value = Vector4.Transform(value, matrix);
		return componentTransform.Transform(value);
	}
}
