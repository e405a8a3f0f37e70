/*
 * Match rule that accepts a node's placement only when the node has a parent and no node reached
 * by repeatedly following Last(), or by repeatedly following Root(), has both the same Value() and
 * the same Label().
 */
using ZenbeMex;

namespace ZenbeMex.Internal
{
    internal sealed class DuplicateNodeRule
        : MatcherBase
    {
        public DuplicateNodeRule()
        {
        }

        internal override bool IsValidPlacement(INameTree node, MatchContext context)
        {
            // A node without a parent is rejected before either chain is walked.
            if (node.Parent() == null)
                return false;

            // Each walk starts at the first linked node rather than at the node itself, so the
            // node is never compared with itself, and a null link ends the walk.
            INameTree tmp = node.Last();
            while (tmp != null)
            {
                if (tmp.Value() == node.Value() && tmp.Label() == node.Label())
                    return false;

                tmp = tmp.Last();
            }

            tmp = node.Root();
            while (tmp != null)
            {
                if (tmp.Value() == node.Value() && tmp.Label() == node.Label())
                    return false;

                tmp = tmp.Root();
            }

            return true;
        }

        internal override string GetRuleName()
        {
            return "null";
        }

        protected override string GetRuleDescription()
        {
            return "VertRepeat";
        }
    }
}
