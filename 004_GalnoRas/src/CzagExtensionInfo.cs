/// <summary>
/// Text of a CZAG extension.
/// </summary>
public sealed class CzagExtensionInfo : Utf8Text
{
	/// <summary>
	/// The to string.
	/// </summary>
	/// <returns>
	/// The <see cref="string"/>.
	/// </returns>
	public override string ToString()
	{
		// The label ends with a space, so the text follows it directly.
		return "VerisignCzagExtension: " + this.Text();
	}
}
