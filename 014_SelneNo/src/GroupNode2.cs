/// <summary>
/// Copies state from another instance through the base constructor, and adds an integer field and
/// an encoder state field.
/// </summary>
internal sealed class GroupNode2 : InstanceState
{
	public int value;

	public EncoderState state;

	public GroupNode2(InstanceState source)
		: base(source)
	{
	}
}
