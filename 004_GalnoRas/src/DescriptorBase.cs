/*
 * Describes either one reflected member or a bare type to construct, as an invocation binding. The
 * member constructor reads the name, the static, readable and writable flags and the declaring
 * type from the MemberInfo. It also hands the base a type mapping built from the member's value
 * type and its default. CloneDescriptor copies every field through the copy constructor. SetOwner
 * must attach a BindingResolverBase before GetDepth is called.
 */
using System;
using System.Reflection;

internal partial class DescriptorBase : InvocationBase
{
	// Fields
	private readonly String memberName;
	private readonly bool isStatic;
	private readonly bool isReadable;
	private readonly bool isWritable;
	private readonly System.Type declaringType;
	
	
	// Constructors
	protected DescriptorBase(DescriptorBase other)
		: base(other)
	{
		this.memberName = other.memberName;
		this.isStatic = other.isStatic;
		this.isReadable = other.isReadable;
		this.isWritable = other.isWritable;
		this.declaringType = other.declaringType;
	}

    /// <summary>
    /// In this type-only form there is no member name, all flags are false and the mapping is null,
    /// and the type goes to the base as its last argument.
    /// </summary>
    [LabelAttribute2("Do not need this ctor on Java.")]
	internal DescriptorBase(object target, System.Type type)
		: base((DynamicInvokerBase)null, target, BindingKind.Constructor, (object)null, type)
	{
		this.memberName = null;
		this.isStatic = false;
		this.isReadable = false;
		this.isWritable = false;
		this.declaringType = type;
	}
	
	internal DescriptorBase(object target, MemberInfo member, BindingKind kind, ArgumentBinding[] arguments)
		: base((DynamicInvokerBase)null, target, kind, CreateMapping(member, kind), arguments)
	{
		// Constructors carry no name, so GetMemberName returns null for them.
		this.memberName = (kind == BindingKind.Constructor) ? null : member.Name;
		this.isStatic = ReflectionHelper3.IsStaticMember(member);
		this.isReadable = ReflectionHelper3.IsReadableMember(member);
		this.isWritable = ReflectionHelper3.IsWritableMember(member);
		this.declaringType = member.DeclaringType;
	}
	
	
	// Methods
	private static TypeMapping CreateMapping(MemberInfo member, BindingKind memberType)
	{
		return TypedValueFactory.Create(GetMemberType(member, memberType), null, ReflectionHelper3.GetMemberDefault(member));
	}
	
	private static System.Type GetMemberType(MemberInfo member, BindingKind memberType)
	{
		// Picks the value type for each kind: the declaring type for constructors, the return type
		// for methods, the property type for properties and indexers, and the field type for
		// fields. The member must be the matching reflection subclass or the cast throws, and any
		// other kind throws ArgumentOutOfRangeException.
		switch (memberType)
		{
			default:
			throw new ArgumentOutOfRangeException("memberType");
			case BindingKind.Constructor:
			return member.DeclaringType;
			case BindingKind.Method:
			return ((System.Reflection.MethodInfo) member).ReturnType;
			case BindingKind.StaticMethod:
			return ((System.Reflection.MethodInfo) member).ReturnType;
			case BindingKind.Property:
			case BindingKind.Indexer:
			return ((System.Reflection.PropertyInfo) member).PropertyType;
			case BindingKind.Field:
			return ((System.Reflection.FieldInfo) member).FieldType;
		}
	}
	
	/// <summary>
	/// Counts the up casts.
	/// </summary>
	/// <param name="derived">The derived type.</param>
	/// <param name="baseType">The base type.</param>
	/// <returns>Count of up casts.</returns>
	private static int CountUpCasts(System.Type derived, System.Type baseType)
	{
		// Interfaces count as zero. Otherwise each BaseType step adds one, so a class two levels
		// below baseType gives 2; baseType must be the type itself or one of its base classes.
		if (derived.IsInterface)
		{
			return 0;
		}
		int count = 0;
		for (; derived != baseType; derived = derived.BaseType)
		{
			count++;
			continue;
		}
		return count;
	}
	
	/// <summary>
	/// Creates a copy of this descriptor. This instance is not changed.
	/// </summary>
	internal DescriptorBase CloneDescriptor()
	{
		return new DescriptorBase.DescriptorCopy(this);
	}
	
	internal void SetOwner(BindingResolverBase owner)
	{
		this.SetHandler((DynamicInvokerBase) owner);
	}
	
	internal String GetMemberName()
	{
		return this.memberName;
	}
	
	internal bool IsRequired()
	{
		return this.isStatic;
	}
	
	internal bool IsCollection()
	{
		return this.isReadable;
	}
	
	internal bool IsNullable()
	{
		return this.isWritable;
	}
	
	internal System.Type GetDeclaringType()
	{
		return this.declaringType;
	}
	
	internal int GetDepth()
	{
		// Counts the steps from the owner's target type up to the declaring type, so the handler
		// must be the BindingResolverBase set through SetOwner.
		return CountUpCasts(((BindingResolverBase) this.GetHandler()).GetTargetType(), this.declaringType);
	}
	
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool __nb0887ef409f210a36aeda5e9()
	{
		// Returns true only for a StaticMethod binding whose options and every provider report
		// auae(), and the first false ends the check.
		if (this.GetContext() != BindingKind.StaticMethod)
		{
			return false;
		}
		if (!this.GetOptions().auae())
		{
			return false;
		}
		for (int i = 0; i < this.GetProviders().Length; i++)
		{
			if (!this.GetProviders()[i].auae())
			{
				return false;
			}
			continue;
		}
		return true;
	}
}
