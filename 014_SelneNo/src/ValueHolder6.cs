/// <summary>
/// Holds a decoder, an enabled flag and a label
/// </summary>
internal sealed class ValueHolder6
{
	/// <summary>
	/// The decoder
	/// </summary>
	private ITextDecoder target;
	/// <summary>
	/// Indicates whether the holder is enabled
	/// </summary>
	private bool enabled;
	/// <summary>
	/// The label
	/// </summary>
	private string label;
	/// <summary>
	/// Initializes a new instance of the <see cref="ValueHolder6"/> class
	/// </summary>
	public ValueHolder6()
	{
	}
	/// <summary>
	/// Gets the decoder
	/// </summary>
	/// <returns>The decoder</returns>
	public ITextDecoder GetTarget()
	{
		// May be null until SetTarget is called.
		return target;
	}
	/// <summary>
	/// Sets the decoder
	/// </summary>
	/// <param name="value">The decoder</param>
	public void SetTarget(ITextDecoder value)
	{
		target = value;
	}
	/// <summary>
	/// Gets whether the holder is enabled
	/// </summary>
	/// <returns>The enabled flag</returns>
	public bool GetEnabled()
	{
		// False until set, as the default for bool.
		return enabled;
	}
	/// <summary>
	/// Sets whether the holder is enabled
	/// </summary>
	/// <param name="value">The enabled flag</param>
	public void SetEnabled(bool value)
	{
		enabled = value;
	}
	/// <summary>
	/// Gets the label
	/// </summary>
	/// <returns>The label</returns>
	public string GetLabel()
	{
		return label;
	}
	/// <summary>
	/// Sets the label
	/// </summary>
	/// <param name="value">The label</param>
	public void SetLabel(string value)
	{
		this.label = value;
	}
}
