/*
 * Serializes LabeledShape nodes, except ConditionalAcceptor ones, as a decoded element with a
 * boolean Value and a float Size under two decoded attribute names. Reading works on a
 * LabeledShape from CreateNode and sets each property only when its attribute parses.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal class ValueSizeConverter : ShapeSerializer
{
	[SpecialName]
	protected override string GetElementName()
	{
		return StringDecoder.DecodeString(312808223);
	}

	public override bool IsApplicable(SceneNode node)
	{
		if (node is ConditionalAcceptor)
		{
			return false;
		}
		return node is LabeledShape;
	}

	protected override void WriteAttributes(Annotation annotation, LazyPackageReader reader)
	{
		LabeledShape shape;
		if (annotation is LabeledShape labeledShape)
		{
			shape = labeledShape;
		}
		else
		{
			shape = default(LabeledShape);
		}
		// These attribute names are the same ones ReadAttributes looks up, so writing and reading
		// stay paired.
		reader.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808238), shape.Value);
		reader.GetLazyReader().WriteValue(StringDecoder.DecodeString(312942791), shape.Size);
	}

	/// <summary>
	/// Nothing is written after the attributes.
	/// </summary>
	protected override void WriteTail(Annotation annotation, LazyPackageReader reader)
	{
	}

	protected override void ReadAttributes(Annotation annotation, ConfigReader reader)
	{
		LabeledShape shape = annotation as LabeledShape;
		// A missing or unparsable attribute leaves the shape's current value in place.
		if (reader.TryGetBool(StringDecoder.DecodeString(312808238), out var value))
		{
			shape.Value = value;
		}
		if (reader.TryGetFloat(StringDecoder.DecodeString(312942791), out var size))
		{
			shape.Size = size;
		}
	}

	protected override Annotation CreateNode()
	{
		return new LabeledShape();
	}
}
