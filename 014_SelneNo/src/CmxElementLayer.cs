/*
 * A CMX layer that carries its own element list and compares by value. Two layers are equal when
 * they have the same runtime type, the base CmxLayer comparison holds and object.Equals holds for
 * their element lists. The list given to the constructor is kept as the same reference.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;

[Configuration(FormatKind.Serialized)]
internal sealed class CmxElementLayer : CmxLayer, IRecordWriter
{
	[Serialized]
	private IList<ICmxDocElement> elements;

	[DefaultConstructor]
	private protected CmxElementLayer()
	{
	}

	public CmxElementLayer(IList<ICmxDocElement> elements)
	{
		this.elements = elements;
	}

	public override IList<ICmxDocElement> Elements
	{
		get
		{
			return this.elements;
		}
	}

	public void WriteRecord(string name, long value, Type type)
	{
	}

	protected bool IsEqualTo(CmxElementLayer other)
	{
		return this.Equals((CmxLayer)other) && object.Equals(this.elements, other.elements);
	}

	public override bool Equals(object value)
	{
		if (value == null)
		{
			return false;
		}
		if (this == value)
		{
			return true;
		}
		if (value.GetType() != this.GetType())
		{
			return false;
		}
		return this.IsEqualTo((CmxElementLayer)value);
	}

	public override int GetHashCode()
	{
		// The base hash is multiplied by 397 before the element-list hash is XORed in, so both
		// parts affect the result.
		return base.GetHashCode() * 397 ^ ArrayHelper.GetArrayHashCode(this.elements);
	}
}
