using ZenbeMex.Drawing;

/// <summary>
/// Helper class.
/// </summary>
internal sealed class OrientationConverter
{
	public OrientationConverter() { }

	/// <summary>
	/// Returns the rotation angle of the given orientation.
	/// </summary>
	internal static double GetRotationAngle(OADGeneralDir dir)
	{
		// Directions not listed below, including the plain flips, give 0.
		double angle = 0;

		switch (dir)
		{
			// Combined flip-and-rotate values share the angle of a plain rotation. Their flip part
			// comes from GetFlipOrientation.
			case OADGeneralDir.RotRgt90:
			case OADGeneralDir.FlipXRot90:
				angle = 270;
				break;
			case OADGeneralDir.RotCCW90:
			case OADGeneralDir.FlipYRot90:
				angle = 90;
				break;
			case OADGeneralDir.Rot180:
				angle = 180;
				break;
		}
		return angle;
	}

	/// <summary>
	/// Returns horizontal or vertical orientation of telling what gets flipped.
	/// </summary>
	internal static FlipOrientation GetFlipOrientation(OADGeneralDir dir)
	{
		FlipOrientation orientation = FlipOrientation.None;

		switch (dir)
		{
			// FlipX and both flip-rotate values give Vertical, and FlipY gives Horizontal. Pure
			// rotations give None.
			case OADGeneralDir.FlipX:
			case OADGeneralDir.FlipXRot90:
			case OADGeneralDir.FlipYRot90:
				orientation = FlipOrientation.Vertical;
				break;
			case OADGeneralDir.FlipY:
				orientation = FlipOrientation.Horizontal;
				break;
		}
		return orientation;
	}
}
