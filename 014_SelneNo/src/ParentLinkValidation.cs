/// <summary>
/// Matches only when the config's owner exists and has parent kind Element. It also requires that
/// no node reached by walking GetPrevious, or by walking GetLast, has that kind.
/// </summary>
internal sealed class ParentLinkValidation : NamedDicomElementBase
    {
        public ParentLinkValidation() : base(StringTable.GetString(1522944266)) { }

        public override bool Matches(IScopedConfig config, string value)
        {
            if (config.GetOwner() == null || config.GetOwner().GetParent() != NodeKind2.Element)
            {
                return false;
            }

            IConfigNode node = config.GetPrevious();
            while (node != null)
            {
                if (node.GetParent() == NodeKind2.Element)
                {
                    return false;
                }

                node = node.GetPrevious();
            }

            // The second walk starts again from the config itself and follows GetLast links until
            // it reaches null.
            node = config.GetLast();
            while (node != null)
            {
                if (node.GetParent() == NodeKind2.Element)
                {
                    return false;
                }

                node = node.GetLast();
            }

            return true;
        }
    }
