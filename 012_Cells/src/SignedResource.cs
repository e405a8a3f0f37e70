/// <summary>
/// Holds a label, two BigNumber2 values and two BigNumber2 arrays. The constructor rejects a null
/// for any of the five arguments through RequireNotNull and copies both arrays, so later edits to
/// the caller's arrays do not reach it. GetInputs and GetOutputs likewise return fresh copies. The
/// copies are shallow, so elements are shared, and label and the two numbers are returned directly.
/// </summary>
internal sealed class SignedResource
{
	private readonly string label;

	private readonly BigNumber2 primary;

	private readonly BigNumber2 secondary;

	private readonly BigNumber2[] inputs;

	private readonly BigNumber2[] outputs;

	public SignedResource(string label, BigNumber2 primary, BigNumber2 secondary, BigNumber2[] inputs, BigNumber2[] outputs)
	{
		ExchangeHelpers.RequireNotNull(label, StringPool.Lookup(-188409244));
		ExchangeHelpers.RequireNotNull(primary, StringPool.Lookup(-188388612));
		ExchangeHelpers.RequireNotNull(secondary, StringPool.Lookup(-188388666));
		ExchangeHelpers.RequireNotNull(inputs, StringPool.Lookup(-188388664));
		ExchangeHelpers.RequireNotNull(outputs, StringPool.Lookup(-188388702));
		this.label = label;
		this.primary = primary;
		this.secondary = secondary;
		this.inputs = new BigNumber2[inputs.Length];
		System.Array.Copy(inputs, this.inputs, inputs.Length);
		this.outputs = new BigNumber2[outputs.Length];
		System.Array.Copy(outputs, this.outputs, outputs.Length);
	}

	public string GetLabel()
	{
		return label;
	}

	public BigNumber2 GetPrimary()
	{
		return primary;
	}

	public BigNumber2 GetSecondary()
	{
		return secondary;
	}

	public BigNumber2[] GetInputs()
	{
		BigNumber2[] a = new BigNumber2[inputs.Length];
		System.Array.Copy(inputs, a, inputs.Length);
		return a;
	}

	public BigNumber2[] GetOutputs()
	{
		BigNumber2[] a = new BigNumber2[outputs.Length];
		System.Array.Copy(outputs, a, outputs.Length);
		return a;
	}
}
