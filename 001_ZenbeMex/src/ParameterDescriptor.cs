/*
 * Describes one parameter. Position, name, optional flag, default and hidden flag are copied from
 * a PropertyBag5 at construction. Type, nullability and the other answers are read from the
 * MemberWriter on each call. AttributeProvider resolves the reflected ParameterInfo lazily.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using ZenbeMex;

internal abstract class ParameterDescriptor
{
	private readonly int position;

	private readonly string name;

	private readonly bool isOptional;

	private readonly object defaultValue;

	internal object RawValue
	{
		get
		{
			return rawValue;
		}
		// Because the accessor is private protected init, only derived types in this assembly can
		// set it, and only while the object is being initialized.
		private protected init
		{
			rawValue = value;
		}
	}

	public object DefaultValue => defaultValue;

	public ICustomAttributeProvider AttributeProvider
	{
		get
		{
			ICustomAttributeProvider customAttributeProvider = attributeProvider;
			// The result is cached only on success. When elcb gives no MethodBase or the position
			// is out of range, null is returned and the lookup runs again on the next access.
			if (customAttributeProvider == null)
			{
				if (GetInfo().fkiw.elcb() is MethodBase methodBase)
				{
					ParameterInfo[] parameters = methodBase.GetParameters();
					if (GetPosition() < parameters.Length)
					{
						ParameterDescriptor descriptor = this;
						ParameterInfo parameterInfo = parameters[GetPosition()];
						customAttributeProvider = parameterInfo;
						descriptor.attributeProvider = parameterInfo;
					}
				}
			}
			return customAttributeProvider;
		}
	}

	private readonly object rawValue;

	private readonly bool hidden;

	private ICustomAttributeProvider attributeProvider;

	private readonly MemberWriter info;

	public int GetPosition()
	{
		return position;
	}

	public Type GetParameterType()
	{
		return GetInfo().dlqr();
	}

	public Type GetReturnType()
	{
		return GetInfo().dlqs();
	}

	public string GetName()
	{
		return name;
	}

	public bool IsOptional()
	{
		return isOptional;
	}

	public bool IsNullable()
	{
		return GetInfo().dlqm();
	}

	public bool IsReturnValueFlag()
	{
		return hidden;
	}

	internal ParameterDescriptor(PropertyBag5 bag, MemberWriter memberInfo)
	{
		position = bag.GetIndex();
		name = bag.GetName();
		// Both fields follow bag.IsRequired(): when it returns true the default is bag.Tag,
		// otherwise the default is null.
		isOptional = bag.IsRequired();
		defaultValue = (bag.IsRequired() ? bag.Tag : null);
		info = memberInfo;
		hidden = bag.IsHidden();
	}

	internal MemberWriter GetInfo()
	{
		return info;
	}

	internal ValueConverter2 GetDescriptor()
	{
		return GetInfo().dlpy();
	}

	internal bool IsFlagged()
	{
		return GetInfo().dlrf();
	}

	internal SerializationContext GetSignature()
	{
		return GetInfo().dlrn();
	}

	internal byte[] GetRawBytes()
	{
		return GetInfo().dlrl();
	}

	internal DelegateFactories GetContext()
	{
		return GetInfo().dlql();
	}

	internal SchemaContext? GetOptionalRange()
	{
		return GetInfo().dlrx();
	}

	internal bool IsVariable()
	{
		return !GetInfo().dlrq();
	}

	internal bool IsPlain()
	{
		// True only when the parameter is neither optional nor hidden.
		if (!IsOptional())
		{
			return !IsReturnValueFlag();
		}
		return false;
	}
}
