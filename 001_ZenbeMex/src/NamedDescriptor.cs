/// <summary>
/// Abstract base that pairs a DescriptorInfo fixed at construction with a label, which stays null
/// until SetLabel.
/// </summary>
internal abstract class NamedDescriptor
{
	private string label;

	private readonly DescriptorInfo descriptor;

	protected NamedDescriptor(DescriptorInfo descriptor)
	{
		this.descriptor = descriptor;
	}

	internal DescriptorInfo GetDescriptor()
	{
		return this.descriptor;
	}

	internal string GetLabel()
	{
		return this.label;
	}

	internal void SetLabel(string value)
	{
		this.label = value;
	}
}
