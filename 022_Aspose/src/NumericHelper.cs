/*
 * Builds static type lookup data once, in the static constructor: a map from CLR types to
 * TypeDescriptor values, an array of type/descriptor bindings, and a cache of selectors keyed by a
 * pair of types and built around adsm. All three fields are readonly and assigned only here, so
 * they are set before any static member of the class is used.
 */
using System;
using System.Collections.Generic;

internal static partial class NumericHelper
{
	/// <summary>
	/// Wraps a single ParamFactory&lt;object, object&gt; delegate in a public field that can be
	/// reassigned.
	/// </summary>
	private sealed class ConverterHolder
	{
		public ParamFactory<object, object> converter;
	}

	/// <summary>
	/// Lookups match the exact Type, so each value type and its nullable form have separate
	/// descriptors, while Uri, string, byte[] and DBNull appear once. Types not listed have no
	/// entry.
	/// </summary>
	private static readonly Dictionary<Type, TypeDescriptor> typeDescriptors;

	private static readonly TypeBinding[] primitiveBindings;

	private static readonly ContractCache<TypePairKey<Type, Type>, KeySelector<object, object>> converterCache;

	static NumericHelper()
	{
		typeDescriptors = new Dictionary<Type, TypeDescriptor>
		{
			{
				typeof(char),
				TypeDescriptor.Char
			},
			{
				typeof(char?),
				TypeDescriptor.CharNullable
			},
			{
				typeof(bool),
				TypeDescriptor.Boolean
			},
			{
				typeof(bool?),
				TypeDescriptor.BooleanNullable
			},
			{
				typeof(sbyte),
				TypeDescriptor.SByte
			},
			{
				typeof(sbyte?),
				TypeDescriptor.SByteNullable
			},
			{
				typeof(short),
				TypeDescriptor.Int16
			},
			{
				typeof(short?),
				TypeDescriptor.Int16Nullable
			},
			{
				typeof(ushort),
				TypeDescriptor.UInt16
			},
			{
				typeof(ushort?),
				TypeDescriptor.UInt16Nullable
			},
			{
				typeof(int),
				TypeDescriptor.Int32
			},
			{
				typeof(int?),
				TypeDescriptor.Int32Nullable
			},
			{
				typeof(byte),
				TypeDescriptor.Byte
			},
			{
				typeof(byte?),
				TypeDescriptor.ByteNullable
			},
			{
				typeof(uint),
				TypeDescriptor.UInt32
			},
			{
				typeof(uint?),
				TypeDescriptor.UInt32Nullable
			},
			{
				typeof(long),
				TypeDescriptor.Int64
			},
			{
				typeof(long?),
				TypeDescriptor.Int64Nullable
			},
			{
				typeof(ulong),
				TypeDescriptor.UInt64
			},
			{
				typeof(ulong?),
				TypeDescriptor.UInt64Nullable
			},
			{
				typeof(float),
				TypeDescriptor.Single
			},
			{
				typeof(float?),
				TypeDescriptor.SingleNullable
			},
			{
				typeof(double),
				TypeDescriptor.Double
			},
			{
				typeof(double?),
				TypeDescriptor.DoubleNullable
			},
			{
				typeof(DateTime),
				TypeDescriptor.DateTime
			},
			{
				typeof(DateTime?),
				TypeDescriptor.DateTimeNullable
			},
			{
				typeof(decimal),
				TypeDescriptor.Decimal
			},
			{
				typeof(decimal?),
				TypeDescriptor.DecimalNullable
			},
			{
				typeof(Guid),
				TypeDescriptor.Guid
			},
			{
				typeof(Guid?),
				TypeDescriptor.GuidNullable
			},
			{
				typeof(TimeSpan),
				TypeDescriptor.TimeSpan
			},
			{
				typeof(TimeSpan?),
				TypeDescriptor.TimeSpanNullable
			},
			{
				typeof(Uri),
				TypeDescriptor.Uri
			},
			{
				typeof(string),
				TypeDescriptor.String
			},
			{
				typeof(byte[]),
				TypeDescriptor.Bytes
			},
			{
				typeof(DBNull),
				TypeDescriptor.DBNull
			}
		};
		// Each entry's index equals the value of the System.TypeCode member with the same name,
		// from Empty at 0 to String at 18. TypeCode defines no 17, and that slot repeats the
		// object/Empty binding.
		primitiveBindings = new TypeBinding[19]
		{
			new TypeBinding(typeof(object), TypeDescriptor.Empty),
			new TypeBinding(typeof(object), TypeDescriptor.Object),
			new TypeBinding(typeof(object), TypeDescriptor.DBNull),
			new TypeBinding(typeof(bool), TypeDescriptor.Boolean),
			new TypeBinding(typeof(char), TypeDescriptor.Char),
			new TypeBinding(typeof(sbyte), TypeDescriptor.SByte),
			new TypeBinding(typeof(byte), TypeDescriptor.Byte),
			new TypeBinding(typeof(short), TypeDescriptor.Int16),
			new TypeBinding(typeof(ushort), TypeDescriptor.UInt16),
			new TypeBinding(typeof(int), TypeDescriptor.Int32),
			new TypeBinding(typeof(uint), TypeDescriptor.UInt32),
			new TypeBinding(typeof(long), TypeDescriptor.Int64),
			new TypeBinding(typeof(ulong), TypeDescriptor.UInt64),
			new TypeBinding(typeof(float), TypeDescriptor.Single),
			new TypeBinding(typeof(double), TypeDescriptor.Double),
			new TypeBinding(typeof(decimal), TypeDescriptor.Decimal),
			new TypeBinding(typeof(DateTime), TypeDescriptor.DateTime),
			new TypeBinding(typeof(object), TypeDescriptor.Empty),
			new TypeBinding(typeof(string), TypeDescriptor.String)
		};
		// Each cache key is a pair of Types that maps to a KeySelector<object, object>; adsm is
		// wrapped as the selector that takes such a pair.
		converterCache = new ContractCache<TypePairKey<Type, Type>, KeySelector<object, object>>(new KeySelector<TypePairKey<Type, Type>, KeySelector<object, object>>(adsm));
	}
}
