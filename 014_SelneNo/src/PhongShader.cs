/*
 * Fills a bitmap with one light colour whose alpha channel carries a per-pixel shade: a
 * normal-to-light dot product raised to exponent. Render first scales the light's colour so its
 * strongest channel is 255. A light that is not empty is then interpolated row by row, and a
 * SpotLight also supplies a per-pixel attenuation factor. Otherwise one direction is computed at
 * the origin and reused for every pixel. Each path writes pixels through BitmapPixelHelper in
 * row-major order.
 */
using System;
using System.Security;
using System.Drawing;

[Configuration(FormatKind.Forward)]
internal sealed class PhongShader
{
	public void Render(System.Drawing.Bitmap target)
	{
		float[] lightColor = this.light.GetPoints(this.pointsMode);
		int width = target.Width;
		int height = target.Height;
		// The shading loops write each shaded pixel to the bitmap in row-major order.
		int originX = 0;
		int originY = 0;
		int offset = 0;
		int padding = target.Width - width;
		double startX = this.stepX * originX;
		double startY = this.stepY * originY;
		// Scaling by 255 over the largest channel keeps the hue and makes the brightest channel
		// 255. For example, light (0.5, 0.25, 0) gives scale 510 and, with the +0.5 rounding,
		// colour 0xFF8000.
		double maxComponent = lightColor[0] > lightColor[1] ? ((double)lightColor[0]) : ((double)lightColor[1]);
		maxComponent = maxComponent > (double)lightColor[2] ? maxComponent : ((double)lightColor[2]);
		double scale = 255.0 / maxComponent;
		int color = ((int)(((double)lightColor[0]) * scale + 0.5) << 8 | (int)((double)lightColor[1] * scale + 0.5)) << 8 | (int)((double)lightColor[2] * scale + 0.5);
		// From here maxComponent is the shade multiplier: the largest channel times 255 times
		// intensity, so 0.5 with intensity 1 gives 127.5.
		maxComponent *= 255.0 * this.intensity;
		float[][][] normals = new float[height][][];
		for (int row = 0; row < height; ++row)
		{
			normals[row] = new float[width][];
			for (int column = 0; column < width; ++column)
			{
				normals[row][column] = new float[3];
			}
		}
		if (!this.light.IsEmpty())
		{
			float[][] lightVectors = new float[width][];
			for (int column = 0; column < width; ++column)
			{
				lightVectors[column] = new float[4];
			}
			for (int row = 0; row < height; ++row)
			{
				float[][] rowNormals = normals[row];
				for (int column = 0; column < width; ++column)
				{
					rowNormals[column] = new float[4];
				}
				// Called once per row with that row's y position, stepX and width, and fills the
				// rowNormals and lightVectors arrays that the loop below reads.
				this.light.Interpolate((float)startX, (float)(startY + row * this.stepY), (float)this.stepX, width, rowNormals, lightVectors);
				for (int column = 0; column < width; ++column)
				{
					float[] normal = rowNormals[column];
					float[] vector = lightVectors[column];
					// One is added to the light vector's z before its length is taken. The dot
					// product with the normal is then divided by that length and raised to
					// exponent.
					vector[2] += 1f;
					float length = vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2];
					length = (float)System.Math.Sqrt((double)length);
					length = (float)System.Math.Pow((double)(normal[0] * vector[0] + normal[1] * vector[1] + normal[2] * vector[2]) / (double)length, this.exponent);
					int shade = (int)(maxComponent * (double)length + 0.5);
					// Any bit above the low 8 means the shade left 0..255: the sign bit sends
					// negatives to 0 and everything else to 255, so 300 becomes 255 and -4 becomes
					// 0.
					if ((shade & 0xFFFFFF00L) != 0L)
					{
						shade = (shade & 0x80000000L) != 0L ? 0 : 255;
					}
					// The shade becomes the alpha byte above the packed RGB colour.
					BitmapPixelHelper.SetPixelAt(ref target, offset++, Color.FromArgb(shade << 24 | color));
				}
				offset += padding;
			}
			return;
		}
		if (this.light is SpotLight)
		{
			SpotLight spotLight = (SpotLight)this.light;
			float[][] lightVectors = new float[width][];
			for (int column = 0; column < width; ++column)
			{
				lightVectors[column] = new float[4];
			}
			for (int row = 0; row < height; ++row)
			{
				float[][] rowNormals = normals[row];
				spotLight.Interpolate((float)startX, (float)(startY + row * this.stepY), (float)this.stepX, width, rowNormals, lightVectors);
				for (int column = 0; column < width; ++column)
				{
					float[] normal = rowNormals[column];
					float[] vector = lightVectors[column];
					double factor = (double)vector[3];
					int shade;
					// A zero attenuation factor gives a fully transparent pixel without computing
					// the dot product.
					if (factor == 0.0)
					{
						shade = 0;
					}
					else
					{
						vector[2] += 1f;
						float length = vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2];
						length = (float)System.Math.Sqrt(System.Convert.ToDouble(length));
						double dot = (double)(normal[0] * vector[0] + normal[1] * vector[1] + normal[2] * vector[2]);
						factor *= System.Math.Pow(dot / (double)length, this.exponent);
						shade = (int)(maxComponent * factor + 0.5);
						if ((shade & 0xFFFFFF00L) != 0L)
						{
							shade = (shade & 0x80000000L) != 0L ? 0 : 255;
						}
					}
					BitmapPixelHelper.SetPixelAt(ref target, offset++, Color.FromArgb(shade << 24 | color));
				}
				offset += padding;
			}
			return;
		}
		float[] direction = new float[3];
		// Without per-pixel vectors, one direction is evaluated at the origin, offset by 1 in z
		// and normalised once. If its length is zero, it is left unnormalised.
		this.light.Compute(0f, 0f, 0f, direction);
		direction[2] += 1f;
		float directionLength = (float)System.Math.Sqrt((double)(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]));
		if (directionLength > 0f)
		{
			direction[0] /= directionLength;
			direction[1] /= directionLength;
			direction[2] /= directionLength;
		}
		for (int row = 0; row < height; ++row)
		{
			float[][] rowNormals = normals[row];
			for (int column = 0; column < width; ++column)
			{
				float[] normal = rowNormals[column];
				int shade = (int)(maxComponent * System.Math.Pow((double)(normal[0] * direction[0] + normal[1] * direction[1] + normal[2] * direction[2]), this.exponent) + 0.5);
				if ((shade & 0xFFFFFF00L) != 0L)
				{
					shade = (shade & 0x80000000L) != 0L ? 0 : 255;
				}
				BitmapPixelHelper.SetPixelAt(ref target, offset++, Color.FromArgb(shade << 24 | color));
			}
			offset += padding;
		}
	}
	[DefaultConstructor]
	private PhongShader()
	{
	}
	public PhongShader(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle bounds, double intensity, double exponent, RgbColorBase light, double stepX, double stepY, bool pointsMode)
	{
		this.bitmap = bitmap;
		this.bounds = bounds;
		this.stepX = stepX;
		this.intensity = intensity;
		this.exponent = exponent;
		this.light = light;
		this.stepY = stepY;
		this.pointsMode = pointsMode;
	}
	[Serialized]
	private readonly System.Drawing.Bitmap bitmap;
	[Serialized]
	private readonly double stepX;
	[Serialized]
	private readonly double stepY;
	[Serialized]
	private readonly double intensity;
	[Serialized]
	private readonly double exponent;
	[Serialized]
	private readonly RgbColorBase light;
	[Serialized]
	private readonly System.Drawing.Rectangle bounds;
	[Serialized]
	private readonly bool pointsMode;
}
