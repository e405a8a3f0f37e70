/*
 * Abstract converter contract: Accepts decides whether a type is handled, Apply writes a value
 * into a target, and CanApply defaults to true.
 */
using System;

internal abstract class ConverterBase2
	{
		public abstract void Apply(ConversionTarget target, object value, SerializerSettings settings);

		public abstract bool Accepts(Type type);

		public virtual bool CanApply()
		{
			return true;
		}
	}
