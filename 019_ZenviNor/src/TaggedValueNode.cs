/*
 * A transformer at fixed level -4 with two factory overloads. One copies weight and count from
 * another TaggedValueNode, and the other builds from the given values only when the level is -4.
 * Both return false with a null result otherwise.
 */
using ZenviNor.FileFormats.Ptmatrix.Misc;

internal sealed class TaggedValueNode : Transformer
{
	internal override int GetLevel()
	{
		return -4;
	}

	protected override bool __naabe522602c2358beacee2bb(Transformer source, out Transformer result)
	{
		result = null;
		TaggedValueNode node;
		node = source as TaggedValueNode;
		if (node == null)
			return false;
		result = new TaggedValueNode(node.GetWeight(), node.GetCount());
		return true;
	}

	protected override bool __naabe522602c2358beacee2bb(int level, double weight, int count, out Transformer result)
	{
		result = null;
		if (level != this.GetLevel())
			return false;
		result = new TaggedValueNode(weight, count);
		return true;
	}
}
