/*
 * Describes a light by an azimuth and an elevation in degrees plus a color, and turns those angles
 * into a fixed unit direction vector once in the constructor. The vector does not depend on the
 * point being lit. CopyVector and Interpolate therefore ignore their coordinate arguments and give
 * the same three components for every point. In this class only the angles and the precomputed
 * components are marked for serialization.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

[Configuration(FormatKind.Binary)]
internal sealed class DirectionalLight : RgbColorBase
{
	[Serialized]
	private float azimuth;
	[Serialized]
	private float elevation;
	[Serialized]
	private float directionX;
	[Serialized]
	private float directionY;
	[Serialized]
	private float directionZ;
	[DefaultConstructor]
	private DirectionalLight()
	{
	}
	public DirectionalLight(float azimuth, float elevation, Color color) : base(color)
	{
		this.azimuth = azimuth;
		this.elevation = elevation;
		// 0.017453292519943295 is pi/180 and turns degrees into radians. Azimuth 90 with elevation
		// 0 gives about (0, 1, 0), and elevation 90 gives about (0, 0, 1).
		this.directionX = (float)System.Math.Cos(0.017453292519943295 * (double)azimuth) * (float)System.Math.Cos(0.017453292519943295 * (double)elevation);
		this.directionY = (float)System.Math.Sin(0.017453292519943295 * (double)azimuth) * (float)System.Math.Cos(0.017453292519943295 * (double)elevation);
		this.directionZ = (float)System.Math.Sin(0.017453292519943295 * (double)elevation);
	}

	public override bool IsEmpty()
	{
		return true;
	}

	public float GetAzimuth()
	{
		return this.azimuth;
	}

	public float GetElevation()
	{
		return this.elevation;
	}

	public void CopyVector(float x, float y, float z, float[] destination)
	{
		destination[0] = this.directionX;
		destination[1] = this.directionY;
		destination[2] = this.directionZ;
	}

	public override float[][] Interpolate(float x, float y, float z, int count, float[][] source, float[][] destination)
	{
		float[][] result = destination;
		if (result == null)
		{
			// With no destination, every row refers to one shared array, so writing into any row
			// changes all of them.
			result = new float[count][];
			float[] value = new float[]
			{
				this.directionX,
				this.directionY,
				this.directionZ
			};
			for (int i = 0; i < count; i++)
			{
				result[i] = value;
			}
		}
		else
		{
			float dx = this.directionX;
			float dy = this.directionY;
			float dz = this.directionZ;
			for (int j = 0; j < count; j++)
			{
				result[j][0] = dx;
				result[j][1] = dy;
				result[j][2] = dz;
			}
		}
		return result;
	}
}
