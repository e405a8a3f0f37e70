/// <summary>
/// A data node that finds a member of a type that matches the given argument nodes. When evaluated,
/// it invokes that member with those arguments, passing null as the instance. Its result type,
/// minimum and maximum all come from the found member's info.
/// </summary>
internal sealed class GenericTypeBinder : IDataNode
{
	private readonly MemberInvoker invoker;

	private readonly IDataNode[] arguments;

	private GenericTypeBinder(MemberInvoker invoker, IDataNode[] arguments) : base(invoker.GetMemberInfo().GetResultType())
	{
		this.invoker = invoker;
		this.arguments = arguments;
	}

	/// <summary>
	/// Throws CryptoException, with the type in the message, when no matching member is found, so a
	/// binder never holds a null invoker.
	/// </summary>
	internal static GenericTypeBinder Create(System.Type type, IDataNode[] arguments, ISettingsSource settings)
	{
		MemberInvoker found;
		found = TypeConverters.FindMember(type, arguments, settings);
		return (found != null)
			? new GenericTypeBinder(found, arguments)
			: throw new CryptoException(string.Format(StringTable2.Lookup(-2076732784), type));
	}

	public override object Evaluate()
	{
		return ParameterBinder.InvokeWithArguments(invoker, null, arguments);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override MemberKind GetMode()
	{
		return (MemberKind)23;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetMinimum()
	{
		return invoker.GetMemberInfo().GetMinimum();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetMaximum()
	{
		return invoker.GetMemberInfo().GetMaximum();
	}
}
