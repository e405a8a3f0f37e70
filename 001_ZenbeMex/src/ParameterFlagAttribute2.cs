/// <summary>
/// Attribute for parameters only, not inherited, carrying one bool fixed by its constructor and
/// read through GetFlag; the field is hidden from debugger displays.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute2 : System.Attribute {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly bool flag;

	public ParameterFlagAttribute2(bool value) {
		flag = value;
	}

	public bool GetFlag() {
		return flag;
	}
}
