internal sealed partial class KindTagNode : Transformer
{
    /// <summary>
    /// The level is fixed at 6, and the second TryClone builds a node only when asked for this
    /// level.
    /// </summary>
    internal override int GetLevel()
    {
        return 6;
    }

    /// <summary>
    /// Copies weight and count from any KindTagNode candidate. Any other type returns false and
    /// leaves the anchor null.
    /// </summary>
    protected override bool TryClone(Transformer candidate, out Transformer anchor)
    {
        anchor = null;
        KindTagNode node = candidate as KindTagNode;
        if (node == null)
        {
            return false;
        }

        anchor = new KindTagNode(node.GetWeight(), node.GetCount());
        return true;
    }

    /// <summary>
    /// For stepsLimit 6 it builds a node from time and step. Any other value returns false.
    /// </summary>
    protected override bool TryClone(int stepsLimit, double time, int step, out Transformer template)
    {
        template = null;
        if (stepsLimit != GetLevel())
        {
            return false;
        }

        template = new KindTagNode(time, step);
        return true;
    }
}
