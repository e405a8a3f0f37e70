/*
 * Describes one bound parameter. Its index, name, flags and default are copied from a BindingInfo
 * at construction, while type and serialization details are read on each call from the
 * BindingSource it holds. The reflection parameter is looked up lazily from the method of the
 * source and cached.
 */
using System;

internal abstract class ParameterBinding
{
	private readonly int index;

	private readonly string name;

	private readonly bool isOptional;

	private readonly object defaultValue;

	private readonly object resolvedValue;

	private readonly bool isRequired;

	private System.Reflection.ICustomAttributeProvider parameter;

	private readonly BindingSource source;

	public object DefaultValue => defaultValue;

	internal object ResolvedValue
	{
		get
		{
			return resolvedValue;
		}
		// private protected init lets only derived classes in this assembly set the value, and
		// only during object initialization.
		private protected init
		{
			resolvedValue = value;
		}
	}

	public System.Reflection.ICustomAttributeProvider Parameter
	{
		get
		{
			// Resolves the ParameterInfo at this index only when fkpb.drja() is a MethodBase with
			// enough parameters. Otherwise it returns null and retries the lookup on the next
			// access.
			System.Reflection.ICustomAttributeProvider result = parameter;
			if (result == null)
			{
				if (GetDescriptor().fkpb.drja() is System.Reflection.MethodBase methodBase)
				{
					System.Reflection.ParameterInfo[] parameters = methodBase.GetParameters();
					if (GetIndex() < parameters.Length)
					{
						result = parameters[GetIndex()];
						parameter = result;
					}
				}
			}
			return result;
		}
	}

	internal ParameterBinding(BindingInfo info, BindingSource source)
	{
		index = info.GetIndex();
		name = info.GetName();
		// isOptional comes from info.IsRequired(), and the default value is kept only when that is
		// true; isRequired comes from info.IsSealed().
		isOptional = info.IsRequired();
		defaultValue = (info.IsRequired() ? info.Value : null);
		this.source = source;
		isRequired = info.IsSealed();
	}

	public Type GetValueType()
	{
		return GetDescriptor().fbtl();
	}

	public int GetIndex()
	{
		return index;
	}

	public Type GetDeclaredType()
	{
		return GetDescriptor().fbtm();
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
		return GetDescriptor().fbtg();
	}

	public bool IsRequired()
	{
		return isRequired;
	}

	internal BindingSource GetDescriptor()
	{
		return source;
	}

	internal JsonConverter GetContainer()
	{
		return GetDescriptor().fbss();
	}

	internal bool IsVisible()
	{
		return GetDescriptor().fbtz();
	}

	internal SerializationContext GetConverter()
	{
		return GetDescriptor().fbuh();
	}

	internal byte[] GetRawData()
	{
		return GetDescriptor().fbuf();
	}

	internal SchemaContext? GetOrigin()
	{
		return GetDescriptor().fbur();
	}

	internal CallState GetStorage()
	{
		return GetDescriptor().fbtf();
	}

	internal bool IsWritable()
	{
		return !GetDescriptor().fbuk();
	}

	internal bool IsPositional()
	{
		// True only when neither flag is set: both false gives true, and either true gives false.
		if (!IsOptional())
		{
			return !IsRequired();
		}
		return false;
	}
}
