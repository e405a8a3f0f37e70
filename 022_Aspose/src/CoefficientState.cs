/// <summary>
/// Mutable state fields, including TIFF directories, a scale and a coefficient array preallocated
/// to 100 entries.
/// </summary>
internal sealed class CoefficientState
{
	private int index;

	private int count;

	private int start;

	private int end;

	private uint mask;

	private TiffDirectoryInfo[] directories;

	private int position;

	private double scale;

	private uint flags;

	private double[] coefficients = new double[100];
}
