/// <summary>
/// Module-level marker attribute, allowed once per module, holding one integer Value.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Module, AllowMultiple=false, Inherited=false)]
[MarkerAttribute]
internal sealed class ModuleMarkerAttribute : System.Attribute
{
	public readonly int Value;
	public ModuleMarkerAttribute(int value)
	{
		this.Value = value;
	}
}
