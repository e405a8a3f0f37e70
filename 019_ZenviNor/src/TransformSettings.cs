/*
 * Read-only settings holding a size, a flip flag, a segment count and a six-value affine matrix.
 * When no matrix is given, the matrix is built from the size.
 */
#nullable disable
internal sealed class TransformSettings
{
	private readonly float size;
	private readonly bool flipped;
	private readonly AffineMatrix matrix;
	private readonly int segments;

	public TransformSettings()
	{
		// The default constructor leaves size at 0 and every matrix value at zero.
		matrix = new AffineMatrix(new double[6]);
	}

	public TransformSettings(float size, bool flipped, int segments, AffineMatrix matrix = null)
	{
		this.size = size;
		this.flipped = flipped;
		this.segments = segments;
		this.matrix = matrix;
		// For example, size 2 gives {2,0,0,2,0,0}: size in positions 0 and 3 and zeros elsewhere.
		if (GetMatrix() == null)
		{
			this.matrix = new AffineMatrix(new double[]
			{
				size,
				0,
				0,
				size,
				0,
				0
			});
		}
	}

	public float GetSize()
	{
		return size;
	}

	public bool GetFlipped()
	{
		return flipped;
	}

	public AffineMatrix GetMatrix()
	{
		return matrix;
	}

	public int GetSegments()
	{
		return segments;
	}
}
