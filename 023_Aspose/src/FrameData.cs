/// <summary>
/// Holds the size, components, coefficients and samples of a frame.
/// </summary>
internal sealed class FrameData {
	private int width;

	private int height;

	private ColorComponent[] components;

	private double[] coefficients;

	private double[] samples;

	/// <summary>
	/// Nothing is initialised. The array getters return null until set, and no size is checked
	/// against width or height.
	/// </summary>
	public FrameData() { }

	/// <summary>
	/// Gets the width.
	/// </summary>
	public int GetWidth() {
		return width;
	}

	/// <summary>
	/// Sets the width.
	/// </summary>
	public void SetWidth(int value) {
		width = value;
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	public int GetHeight() {
		return height;
	}

	/// <summary>
	/// Sets the height.
	/// </summary>
	public void SetHeight(int value) {
		height = value;
	}

	/// <summary>
	/// Gets the array of components.
	/// </summary>
	public ColorComponent[] GetComponents() {
		return components;
	}

	/// <summary>
	/// Sets the array of components.
	/// </summary>
	public void SetComponents(ColorComponent[] value) {
		components = value;
	}

	/// <summary>
	/// Gets the coefficients.
	/// </summary>
	public double[] GetCoefficients() {
		return coefficients;
	}

	/// <summary>
	/// Sets the coefficients.
	/// </summary>
	public void SetCoefficients(double[] value) {
		coefficients = value;
	}

	/// <summary>
	/// Gets the samples.
	/// </summary>
	public double[] GetSamples() {
		return samples;
	}

	/// <summary>
	/// Sets the samples.
	/// </summary>
	public void SetSamples(double[] value) {
		// Stored by reference, so later changes by the caller show through.
		samples = value;
	}
}
