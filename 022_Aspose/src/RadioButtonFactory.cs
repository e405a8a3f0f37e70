/*
 * Specializes the inherited checkbox field handler for radio buttons by supplying its tag name,
 * accepting only radio button nodes and creating new radio button fields.
 */
using Aspose.Rendering;

internal sealed class RadioButtonFactory : CheckBoxFieldHandler
{
	public RadioButtonFactory()
	{
	}

	protected override string GetTagName()
	{
		return StringTable.DecodeString(2109718099);
	}

	/// <summary>
	/// A type test, so a null node or any other node kind returns false.
	/// </summary>
	public override bool Accepts(GarmenixNode node)
	{
		return node is GarmenixRadioButton;
	}

	protected override GarmenixFormField CreateFormField()
	{
		return new GarmenixRadioButton();
	}
}
