/*
 * Base class for collections that enumerate PropertyDescriptor entries. Subclasses supply the
 * generic enumerator, and the non-generic one forwards to it. The protected helpers build
 * RawPropertyDescriptor objects that differ only in value type and in which interpreter, if any,
 * is passed.
 */
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

internal abstract class TagCollectionBase : IEnumerable<PropertyDescriptor>, IEnumerable
{
	public abstract IEnumerator<PropertyDescriptor> GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator()
	{
		IEnumerator<PropertyDescriptor> enumerator = GetEnumerator();
		return enumerator;
	}

	/// <summary>
	/// Creates a new EnumInterpreterBase for every descriptor built.
	/// </summary>
	protected RawPropertyDescriptor CreateRawTag(uint name, RawTagType valueType, PropertyAccessLevels access, params PropertyTag[] tags)
	{
		return new RawPropertyDescriptor(name, valueType, access, new EnumInterpreterBase(), tags);
	}

	protected RawPropertyDescriptor CreateTag(uint name, PropertyAccessLevels access, params PropertyTag[] tags)
	{
		// The value type is fixed to Ascii and no interpreter is passed.
		return new RawPropertyDescriptor(name, RawTagType.Ascii, access, tags);
	}

	protected RawPropertyDescriptor CreateAlternateTag(uint name, RawTagType valueType, PropertyAccessLevels access, params PropertyTag[] tags)
	{
		return new RawPropertyDescriptor(name, valueType, access, tags);
	}

	/// <summary>
	/// The caller supplies both the value type and the interpreter.
	/// </summary>
	protected RawPropertyDescriptor CreateInterpretedTag(uint name, RawTagType valueType, PropertyAccessLevels access, ValueInterpreter interpreter, params PropertyTag[] tags)
	{
		return new RawPropertyDescriptor(name, valueType, access, interpreter, tags);
	}
}
