/*
 * Immutable descriptor of kind ExternalLink that carries a link's URL, target, tooltip and an
 * external flag. All four values are fixed at construction and exposed unchanged through the
 * getters.
 */
namespace ZenbeMex
{
    internal sealed class ExternalLinkInfo : NamedDescriptor
    {
        private readonly string url;
        private readonly string target;
        private readonly string tooltip;
        private readonly bool isExternal;

        internal ExternalLinkInfo(string url, string target, string tooltip, bool isExternal) : base(DescriptorInfo.ExternalLink)
        {
            this.url = url;
            this.target = target;
            this.tooltip = tooltip;
            this.isExternal = isExternal;
        }

        internal string Url()
        {
            return url;
        }

        internal string Target()
        {
            return target;
        }

        internal string Tooltip()
        {
            return tooltip;
        }

        internal bool IsExternal()
        {
            return isExternal;
        }
    }
}
