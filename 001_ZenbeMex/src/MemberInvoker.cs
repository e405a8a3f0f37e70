/// <summary>
/// Binds a target object, a member kind, a member descriptor and a parameter list, and forwards
/// every Invoke overload to binder.aptu and Assign to binder.aptw, passing itself first. The public
/// constructors chain to the protected one: a raw member plus Type becomes a descriptor through
/// DescriptorFactory.CreateDescriptor, and a missing parameter list defaults to ArgumentInfo2.dnye.
/// Only the binder can be swapped later. GetVarArgIndex returns -1 unless the last parameter's
/// cdsm() is true. Otherwise it returns argumentCount - length + 1 when that many arguments are
/// given, so 3 parameters and 5 arguments give 3; with fewer arguments it returns 0. IsExpanded and
/// CanBind default to false.
/// </summary>
internal class MemberInvoker
{
	private Accessor binder;

	private readonly object target;

	private readonly MemberKind2 site;

	private readonly Argument2 memberInfo;

	private readonly ArgumentInfo2[] parameters;

	protected MemberInvoker(MemberInvoker other)
		: this(other.binder, other.target, other.site, other.memberInfo, other.parameters)
	{
	}

	internal MemberInvoker(Accessor binder, object target, MemberKind2 site, object member, System.Type type)
		: this(binder, target, site, member, type, ArgumentInfo2.dnye)
	{
	}

	internal MemberInvoker(Accessor binder, object target, MemberKind2 site, object member, System.Type type, ArgumentInfo2[] parameters)
		: this(binder, target, site, DescriptorFactory.CreateDescriptor(type, member), parameters)
	{
	}

	internal MemberInvoker(Accessor binder, object target, MemberKind2 site, Argument2 memberInfo)
		: this(binder, target, site, memberInfo, ArgumentInfo2.dnye)
	{
	}

	protected MemberInvoker(Accessor binder, object target, MemberKind2 site, Argument2 memberInfo, ArgumentInfo2[] parameters)
	{
		this.binder = binder;
		this.target = target;
		this.site = site;
		this.memberInfo = memberInfo;
		this.parameters = parameters;
	}

	internal object Invoke(object arg1)
	{
		return binder.aptu(this, target, arg1);
	}

	internal object Invoke(object arg1, object arg2)
	{
		return binder.aptu(this, target, arg1, arg2);
	}

	internal object Invoke(object arg1, object arg2, object arg3)
	{
		return binder.aptu(this, target, arg1, arg2, arg3);
	}

	internal object Invoke(object arg1, object arg2, object arg3, object arg4)
	{
		return binder.aptu(this, target, arg1, arg2, arg3, arg4);
	}

	internal object Invoke(object arg1, object arg2, object arg3, object arg4, object arg5)
	{
		return binder.aptu(this, target, arg1, arg2, arg3, arg4, arg5);
	}

	internal object Invoke(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6)
	{
		return binder.aptu(this, target, arg1, arg2, arg3, arg4, arg5, arg6);
	}

	internal object Invoke(object instance, object[] args)
	{
		return binder.aptu(this, target, instance, args);
	}

	internal void Assign(object instance, object value)
	{
		binder.aptw(this, target, instance, value);
	}

	[kkr(fjwp = hu.Preserve)]
	internal int GetVarArgIndex(int argumentCount)
	{
		if (!HasParamsArray())
		{
			return -1;
		}
		int length = GetParameters().Length;
		if (argumentCount >= length)
		{
			return argumentCount - length + 1;
		}
		return 0;
	}

	[kkr(fjwp = hu.Skip)]
	internal virtual bool IsExpanded()
	{
		return false;
	}

	protected Accessor GetBinder()
	{
		return binder;
	}

	protected void SetBinder(Accessor value)
	{
		binder = value;
	}

	internal MemberKind2 GetSite()
	{
		return site;
	}

	internal Argument2 GetMemberInfo()
	{
		return memberInfo;
	}

	internal ArgumentInfo2[] GetParameters()
	{
		return parameters;
	}

	internal bool HasParamsArray()
	{
		int length = parameters.Length;
		return length != 0 && parameters[length - 1].cdsm();
	}

	internal virtual bool CanBind()
	{
		return false;
	}
}
