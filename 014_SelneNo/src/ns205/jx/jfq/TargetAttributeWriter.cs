/*
 * Writes the constructor's value under stroke-linejoin through IndexWriter.bfeq; GetKeyword
 * returns miter whatever value was given.
 */
using ns205.jx.dsf;
using ns23.jx;
using ns37.jx;

namespace ns205.jx.jfq;

internal sealed class TargetAttributeWriter : TokenBase
{
	private readonly string attributeValue;

	internal TargetAttributeWriter(RenderContext2 context, string value)
		: base(context)
	{
		attributeValue = value;
	}

	[PortingHint(true)]
	internal override void SerializeHeader(IndexWriter writer)
	{
		writer.bfeq("stroke-linejoin", attributeValue);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetKeyword()
	{
		return "miter";
	}
}
