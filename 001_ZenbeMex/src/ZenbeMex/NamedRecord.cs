/*
 * Extends mer with a fixed display name: GetDisplayName returns the string given to the
 * constructor, unchanged.
 */
namespace ZenbeMex
{
    internal sealed class NamedRecord : mer
    {
        private readonly string displayName;

        public NamedRecord(INamedItem l, FontRun f, string s, TokenKind2 continuationItem, TextLayout continuationState)
            : base(l, f, continuationItem, continuationState)
        {
            this.displayName = s;
        }

        protected override string GetDisplayName()
        {
            return this.displayName;
        }
    }
}
