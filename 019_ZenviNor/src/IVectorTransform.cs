/*
 * Reads and writes a position, direction, colour and 4x4 matrix as System.Numerics types. The Try
 * forms report through their bool result whether they gave a value. Setters take their arguments
 * as readonly references. MultiplyBy combines with another transform into an IVisitor, and
 * ApplyTransform takes an IVisitor.
 */
using System.Numerics;

internal interface IVectorTransform {

	Vector3 GetPosition();

	bool TryGetPosition(out Vector3 vector);

	bool TryGetColor(out Vector4 vector);

	void SetPosition(in Vector3 vector);

	void SetDirection(in Vector3 vector);

	void SetColor(in Vector4 vector);

	void SetTransform(in Matrix4x4 matrix);

	IVisitor MultiplyBy(IVectorTransform vector);

	void ApplyTransform(in IVisitor scale);
}
