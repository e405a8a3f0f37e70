/*
 * Pairs a numeric kind with an inner serializable value and renders it as an ASN.1 context tag or
 * as indented text. The inner type is chosen from a Source's count. Wrap turns a Source into a
 * ValueReference and passes null or existing instances through.
 */
using System;
using System.Linq;
using System.Text;
using Aspose.Cells.GridDesktop;

#region ValueReference

internal sealed class ValueReference : SerializableBase, IEncodable
{
	internal readonly SerializableBase inner;
	internal readonly int kind;

	public ValueReference(int kindValue, SerializableBase value)
	{
		this.kind = kindValue;
		this.inner = value;
	}

	public ValueReference(Source source)
	{
		// A zero count reads an ElementList3, and any other count reads an AttributeSet2.
		this.kind = source.GetCount();
		if (this.kind == 0)
		{
			this.inner = ElementList3.FromSource(source, false);
			return;
		}
		this.inner = AttributeSet2.acko(source, false);
	}

	public static ValueReference FromNode(Source source, bool isExplicit)
	{
		// Unwraps the source and lets Wrap decide the result.
		return Wrap(Source.Unwrap(source, true));
	}

	public static ValueReference Wrap(object value)
	{
		// Null and existing instances pass through unchanged; any other non-Source type throws,
		// with its type name in the message.
		if (value == null || value is ValueReference)
		{
			return (ValueReference)value;
		}
		if (value is Source)
		{
			return new ValueReference((Source)value);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188308530));
	}

	public int GetKind()
	{
		return this.kind;
	}

	public SerializableBase GetInner()
	{
		return this.inner;
	}

	public override Asn1Object GetIdentity()
	{
		bool flag = false;
		// The kind becomes the tag number.
		return new AsnContextTag(flag, this.kind, this.inner);
	}

	public override string ToString()
	{
		string separator = StreamUtil.ayla;
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188308525));
		stringBuilder.Append(separator);
		// Kind 0 gets one label, and every other kind gets the second.
		if (this.kind == 0)
		{
			this.AppendEntry(stringBuilder, separator, StringPool.Lookup(-188308560), this.inner.ToString());
		}
		else
		{
			this.AppendEntry(stringBuilder, separator, StringPool.Lookup(-188308607), this.inner.ToString());
		}
		stringBuilder.Append(']');
		stringBuilder.Append(separator);
		return stringBuilder.ToString();
	}

	private void AppendEntry(StringBuilder builder, string separator, string label, string content)
	{
		// The indent string goes once before the label and twice before the content, so the
		// content nests one level deeper.
		string value = StringPool.Lookup(-187745175);
		builder.Append(value);
		builder.Append(label);
		builder.Append(':');
		builder.Append(separator);
		builder.Append(value);
		builder.Append(value);
		builder.Append(content);
		builder.Append(separator);
	}
}

#endregion
