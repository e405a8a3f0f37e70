using System;
using System.Collections.Generic;

/// <summary>
/// Holds the start and end points, scale and rotation read from shape attributes.
/// </summary>
[Tag]
internal sealed class ArcTransform : ShapeBase
{
	// Fields
	private Vector4D startPoint;
	private Vector4D endPoint;
	private float scaleX;
	private float scaleY;
	private SweptSurfaceEntity owner;
	private Matrix4 rotation;

	/// <summary>
	/// Gets the owner.
	/// </summary>
	public SweptSurfaceEntity GetOwner()
	{
		return this.owner;
	}

	/// <summary>
	/// Sets the owner.
	/// </summary>
	public void SetOwner(SweptSurfaceEntity value)
	{
		this.owner = value;
	}

	/// <summary>
	/// Gets the start point.
	/// </summary>
	public Vector4D GetStartPoint()
	{
		return this.startPoint;
	}

	/// <summary>
	/// Sets the start point.
	/// </summary>
	public void SetStartPoint(Vector4D value)
	{
		this.startPoint = value;
	}

	/// <summary>
	/// Gets the end point.
	/// </summary>
	public Vector4D GetEndPoint()
	{
		return this.endPoint;
	}

	/// <summary>
	/// Sets the end point.
	/// </summary>
	public void SetEndPoint(Vector4D value)
	{
		this.endPoint = value;
	}

	/// <summary>
	/// Gets the horizontal scale.
	/// </summary>
	public float GetScaleX()
	{
		return this.scaleX;
	}

	/// <summary>
	/// Sets the horizontal scale.
	/// </summary>
	public void SetScaleX(float value)
	{
		this.scaleX = value;
	}

	/// <summary>
	/// Gets the vertical scale.
	/// </summary>
	public float GetScaleY()
	{
		return this.scaleY;
	}

	/// <summary>
	/// Sets the vertical scale.
	/// </summary>
	public void SetScaleY(float value)
	{
		this.scaleY = value;
	}

	/// <summary>
	/// Gets the rotation matrix.
	/// </summary>
	public Matrix4 GetRotation()
	{
		return this.rotation;
	}

	/// <summary>
	/// Sets the rotation matrix.
	/// </summary>
	public void SetRotation(Matrix4 value)
	{
		this.rotation = value;
	}

	public override string ElementName
	{
		get
		{
			return StringDecoder.DecodeString(312958103);
		}
	}

	public override void AppendAttribute(string localName, List<int> intArgs, List<float> floatArgs, List<string> stringArgs)
	{
		base.AppendAttribute(localName, intArgs, floatArgs, stringArgs);
		// floatArgs needs at least 11 values: 0–2 origin, 3–5 start point, 6–7 scale, 8–10 end
		// point. W is fixed at 1.
		this.SetOrigin(new Vector4D(floatArgs[0], floatArgs[1], floatArgs[2], 1d));
		this.scaleX = floatArgs[6];
		this.scaleY = floatArgs[7];
		this.startPoint = new Vector4D(floatArgs[3], floatArgs[4], floatArgs[5], 1d);
		this.endPoint = new Vector4D(floatArgs[8], floatArgs[9], floatArgs[10], 1d);
		// This must come after the start point is set, because the rotation is derived from the
		// start point alone.
		this.CalculateRotation();
	}

	private void CalculateRotation()
	{
		var tolerance = .0001f;
		var shearX = 0f;
		var shearY = 1f;
		var shearZ = 0f;
		var rotationMatrix = new Matrix4();

		double startX = this.startPoint.GetX();
		double startY = this.startPoint.GetY();
		// The reference vector is (0, 1, 0), so vectorLength is 1 and phase works out to π/2.
		var vectorLength = (float)Math.Sqrt(shearX * shearX + shearY * shearY);

		// If |startY| is above 1, Acos would be undefined, so the default-constructed matrix is
		// kept.
		if (Math.Abs(startY) <= vectorLength)
		{
			if (Math.Abs(vectorLength) > tolerance)
			{
				var phase = (float)(Math.Sign(shearY) * Math.Acos(shearX / vectorLength));
				// For example, startY = 0 gives angle 0 and startY = 1 gives angle -π/2.
				var angle = (float)(Math.Acos(startY / vectorLength) - phase);
				var rotatedY = (float)(shearX * Math.Sin(angle) + shearY * Math.Cos(angle));
				var rotatedLength = Math.Sqrt(shearZ * shearZ + rotatedY * rotatedY);
				var zPhase = (float)Math.Acos(shearZ / rotatedLength);
				// Since shearZ is zero, zPhase is π/2, so startX = 0 with rotatedLength 1 gives a
				// first rotation of 0.
				var angleFirstRotate = (float)Math.Acos(startX / rotatedLength) - zPhase;

				// A start point behind the plane (negative Z) flips the sign of both angles.
				if (this.startPoint.GetZ() < 0d)
				{
					angle *= -1;
					angleFirstRotate *= -1;
				}

				var angleDegrees = GeometryMath.RadiansToDegrees(angle);
				// Matrix products do not commute, so swapping the two factors changes the
				// resulting rotation.
				rotationMatrix = Matrix4.RotationY(-GeometryMath.RadiansToDegrees(angleFirstRotate)) * Matrix4.RotationX(angleDegrees);
			}
		}

		this.rotation = rotationMatrix;
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}

		ArcTransform other = obj as ArcTransform;
		if (other == null)
		{
			return false;
		}

		// Rotation is not compared because it is derived only from startPoint. Owner takes no part
		// in equality.
		return this.startPoint == other.startPoint && this.endPoint == other.endPoint &&
			this.scaleX == other.scaleX && this.scaleY == other.scaleY;
	}

	public override int GetHashCode()
	{
		// Equals also requires base equality, so hashing only the base state keeps equal objects
		// on equal hashes.
		return base.GetHashCode();
	}
}
