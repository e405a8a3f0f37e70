/*
 * A node that pairs a name with a content object and reports the PropSequence node type. Its
 * children are a new node holding the name, followed by every child of the content.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

internal sealed class NamedNode : csq
{
	private readonly string _name;

	private readonly dje_zMQECG38FLPGF7QW6LH36TNJHHQHYQZJY6B8F9QNE3RE2EEZ_ejd _content;

	/// <summary>
	/// Passes -1 for both base arguments, which are the same values the name child gets in
	/// GetChildren.
	/// </summary>
	public NamedNode(string name, dje_zMQECG38FLPGF7QW6LH36TNJHHQHYQZJY6B8F9QNE3RE2EEZ_ejd content)
		: base(-1, -1)
	{
		_name = name;
		_content = content;
	}

	/// <summary>
	/// Takes both base arguments and the name from source, so this node reports the same values as
	/// the node it copies.
	/// </summary>
	public NamedNode(pjn source, dje_zMQECG38FLPGF7QW6LH36TNJHHQHYQZJY6B8F9QNE3RE2EEZ_ejd content)
		: base(source.arxt(), source.arxu())
	{
		_name = source.cudo();
		_content = content;
	}

	[SpecialName]
	public override vkt NodeType()
	{
		return vkt.PropSequence;
	}

	public string GetName()
	{
		return _name;
	}

	public dje_zMQECG38FLPGF7QW6LH36TNJHHQHYQZJY6B8F9QNE3RE2EEZ_ejd GetContent()
	{
		return _content;
	}

	public override IEnumerable<cqc> GetChildren()
	{
		// The name comes first and is wrapped in a new node on each enumeration. The content's
		// children are only reached when enumeration gets past it.
		yield return new pjn(GetName(), -1, -1);
		foreach (cqc child in GetContent().GetChildren())
		{
			yield return child;
		}
	}
}
