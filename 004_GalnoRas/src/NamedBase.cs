/// <summary>
/// Abstract change state with a name that can be read and set.
/// </summary>
internal abstract class NamedBase : ChangeStateBase
{
	internal abstract string Name();

	internal abstract void SetName(string name);
}
