using System;

using System.Collections;

using System.Collections.Generic;

using System.Runtime.CompilerServices;

/// <summary>A reflection getter that converts an actual return value to a new value using a given specialized func collection converter.</summary>
internal sealed class SortableWrapper : BindingSource3
{
	
	/// <summary>
	/// The base gets the converter's type, so the wrapper reports the converted output type rather
	/// than the getter's.
	/// </summary>
	private SortableWrapper(BindingSource3 getter, ArgumentSpec converter) : base(converter.bcwo())
	{
		this.m_Getter = getter;
		this.m_Converter = converter;
	}
	
	/// <summary>
	/// Creates a getter that converts the actual value by the specified converter.
	/// Also changes the output type of the getter.
	/// </summary>
	internal static BindingSource3 Wrap(BindingSource3 getter, EvaluationContext resultType)
	{
		// Getters that already return an enumerable are returned unchanged. So is any getter for
		// which no converter is found.
		if (typeof (System.Collections.IEnumerable).IsAssignableFrom(getter.bcwo()))
			return getter;
		// Try to find a converter.
		ArgumentSpec converter = InvocationHelper.ResolveArrayType(getter);
		if (converter == null)
			return getter;
		ArgumentSpec specializedConverter = TypeConverterRegistry.arzz(converter, resultType);
		return new SortableWrapper(getter, specializedConverter);
	}
	
	public override object GetValue()
	{
		return ReflectionTypeHelper.Identity(this.m_Getter.GetValue());
	}
	
	[SpecialName()]
	internal override ArrayTypeKind GetRawSource()
	{
		// Always throws NotSupportedException for a wrapped getter.
		throw new System.NotSupportedException();
	}
	
	[SpecialName()]
	public override object GetMinimum()
	{
		return this.m_Converter.abnl();
	}
	
	[SpecialName()]
	public override object GetMaximum()
	{
		return this.m_Converter.abnm();
	}
	
	private readonly BindingSource3 m_Getter;
	private readonly ArgumentSpec m_Converter;
}
