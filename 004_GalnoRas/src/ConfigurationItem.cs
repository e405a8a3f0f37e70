/// <summary>
/// Holds an owning ParameterSet, a label and an enabled flag through plain get/set pairs with no
/// checks, and always reports format version 1.
/// </summary>
internal sealed class ConfigurationItem : ConfigurationBase {
	private ParameterSet owner;
	private string label;
	private bool enabled;
	
	public ParameterSet GetOwner() {
		return owner;
	}
	
	public void SetOwner(ParameterSet value) {
		owner = value;
	}
	
	public string GetLabel() {
		return label;
	}
	
	public void SetLabel(string value) {
		label = value;
	}
	
	public bool GetEnabled() {
		return enabled;
	}
	
	public void SetEnabled(bool value) {
		enabled = value;
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	public override byte GetFormatVersion() {
		return 1;
	}
}
