/// <summary>
/// Binds a name to an OperationBase and a FrameCallback. IsApplicable asks the operation set about
/// that name, while Execute invokes the callback without consulting IsApplicable. The constructor
/// rejects an empty name or null parts, and the opt-in Json attributes mark all three private
/// fields for serialization.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]

internal sealed class OperatorRule
{

	[Newtonsoft.Json.JsonPropertyAttribute()]

	private string operatorName;

	[Newtonsoft.Json.JsonPropertyAttribute()]

	private OperationBase operatorSet;

	[Newtonsoft.Json.JsonPropertyAttribute()]

	private FrameCallback operatorAction;

	public OperatorRule(string name, OperationBase operationSet, FrameCallback action)
	{
		if (string.IsNullOrEmpty(name))

		{
			throw new System.ArgumentException(StringDecoder.DecodeString(312945362));

		}

		if (operationSet == null)

		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312945900));

		}

		if (action == null)

		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312945891));

		}

		this.operatorName = name;
		this.operatorSet = operationSet;
		this.operatorAction = action;
	}

	public bool IsApplicable()
	{
		return this.operatorSet.IsApplicable(this.operatorName);
	}

	public void Execute()
	{
		this.operatorAction();
	}
}
