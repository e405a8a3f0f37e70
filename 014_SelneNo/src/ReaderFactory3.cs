using System;
using System.IO;

/// <summary>
/// Constructs an object of type <see cref="IRecordWriter"/> from a biniary stream.
/// </summary>
internal static class ReaderFactory3
{
	/// <summary>
	/// A mapping between the record types and the types of their implementations.
	/// </summary>
	private static readonly ThreadSafeDictionary2<Type, Type> implementationTypes = new ThreadSafeDictionary2<Type, Type>();

	/// <summary>	Creates a new record. </summary>
	///
	/// <param name="recordType">	Type of the record. </param>
	/// <param name="reader">		The reader established from the underlying stream. </param>
	///
	/// <returns>	The new record. </returns>
	public static IRecordWriter CreateReader(Type recordType, BinaryReader reader)
	{
		Type implType;
		// Proxy types are built once per record type and cached. If two threads race, both may
		// build a type, and TryAdd keeps only the first.
		if (!implementationTypes.TryGetValue(recordType, out implType))
		{
			implType = DynamicProxyBuilder.BuildProxyType(recordType);
			implementationTypes.TryAdd(recordType, implType);
		}

		// The proxy type must have a constructor that takes a single BinaryReader.
		return (IRecordWriter)Activator.CreateInstance(implType, (object)reader);
	}
}
