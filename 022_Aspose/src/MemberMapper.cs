/*
 * Builds type metadata for a mapped member. It sets the provider to Mapped, stores a descriptor
 * from NumericHelper and sets IsIgnored. It then assigns a storage kind looked up from the
 * member's type, and types missing from the table get no Converter assignment here.
 */
using System;
using System.Collections.Generic;

internal class MemberMapper : TypeMetadata
{
	private TypeDescriptor descriptor;

	/// <summary>
	/// Initializes a new instance of the <see cref="MemberMapper"/> class.
	/// </summary>
	/// <param name="type">The mapped type.</param>
	public MemberMapper(Type type)
		: base(type)
	{
		Provider = PixelKind.Mapped;
		SetDescriptor(NumericHelper.GetTypeDescriptor(type));
		IsIgnored = true;
		StorageKind valueType;
		// The lookup uses the inherited ActualType rather than the constructor argument.
		if (_typeDictionary.TryGetValue(ActualType, out valueType))
		{
			Converter = valueType;
		}
	}

	/// <summary>
	/// Keys match exact types only, so int? or a derived type is not found; float and double both
	/// map to Float.
	/// </summary>
	private static readonly Dictionary<Type, StorageKind> _typeDictionary =
		new Dictionary<Type, StorageKind>()
		{
			{typeof(byte[]), StorageKind.Binary},
			{typeof(byte), StorageKind.Integer},
			{typeof(short), StorageKind.Integer},
			{typeof(int), StorageKind.Integer},
			{typeof(decimal), StorageKind.Decimal},
			{typeof(bool), StorageKind.Boolean},
			{typeof(string), StorageKind.String},
			{typeof(DateTime), StorageKind.DateTime},
			{typeof(float), StorageKind.Float},
			{typeof(double), StorageKind.Float},
			{typeof(long), StorageKind.Long},
		};

	internal TypeDescriptor GetDescriptor()
	{
		return descriptor;
	}

	internal void SetDescriptor(TypeDescriptor value)
	{
		this.descriptor = value;
	}
}
