    /// <summary>
    /// Defines a tree of object identifiers. Each identifier is made by appending a pooled suffix
    /// to the text of an earlier one, with BaseLabel as the root and GroupRootLabel, NodeLabel,
    /// ExtendedLabel and ChildLabel as intermediate parents.
    /// </summary>
    internal sealed class LabelTable
    {
        /// <summary>
        /// Static fields initialize in the order they are written, so each parent must stay above
        /// the fields built from it. A parent moved below would still be null at that point, ?.
        /// would yield null, and the child would get only its bare suffix.
        /// </summary>
        public static readonly ObjectIdentifier BaseLabel = new ObjectIdentifier(StringPool.Lookup(-188307065));
        public static readonly ObjectIdentifier TitleLabel = new ObjectIdentifier((BaseLabel?.ToString()) + StringPool.Lookup(-188307052));
        public static readonly ObjectIdentifier HeaderLabel = new ObjectIdentifier((BaseLabel?.ToString()) + StringPool.Lookup(-188307047));
        public static readonly ObjectIdentifier FooterLabel = new ObjectIdentifier((BaseLabel?.ToString()) + StringPool.Lookup(-188307358));
        public static readonly ObjectIdentifier GroupRootLabel = new ObjectIdentifier((BaseLabel?.ToString()) + StringPool.Lookup(-188307337));
        /// <summary>
        /// This uses the same suffix key as NodeFooterLabel and ChildGroupLabel, so these
        /// identifiers differ only through their parents.
        /// </summary>
        public static readonly ObjectIdentifier GroupLabel = new ObjectIdentifier((GroupRootLabel?.ToString()) + StringPool.Lookup(-188341514));
        public static readonly ObjectIdentifier GroupTitleLabel = new ObjectIdentifier((GroupRootLabel?.ToString()) + StringPool.Lookup(-188341549));
        public static readonly ObjectIdentifier GroupFooterLabel = new ObjectIdentifier((GroupRootLabel?.ToString()) + StringPool.Lookup(-188341542));
        public static readonly ObjectIdentifier NodeLabel = new ObjectIdentifier((BaseLabel?.ToString()) + StringPool.Lookup(-188307336));
        /// <summary>
        /// The same suffix key is reused for ExtendedTitleLabel, ChildLabel and ChildTitleLabel, so
        /// ChildTitleLabel ends with that suffix three times after ExtendedLabel's text.
        /// </summary>
        public static readonly ObjectIdentifier NodeTitleLabel = new ObjectIdentifier((NodeLabel?.ToString()) + StringPool.Lookup(-188341521));
        public static readonly ObjectIdentifier NodeFooterLabel = new ObjectIdentifier((NodeLabel?.ToString()) + StringPool.Lookup(-188341514));
		public static readonly ObjectIdentifier ExtendedLabel = new ObjectIdentifier((BaseLabel?.ToString()) + StringPool.Lookup(-188307379));
		public static readonly ObjectIdentifier ExtendedTitleLabel = new ObjectIdentifier((ExtendedLabel?.ToString()) + StringPool.Lookup(-188341521));
		/// <summary>
		/// ChildLabel extends ExtendedTitleLabel rather than ExtendedLabel, and every Child
		/// identifier below is built on ChildLabel.
		/// </summary>
		public static readonly ObjectIdentifier ChildLabel = new ObjectIdentifier((ExtendedTitleLabel?.ToString()) + StringPool.Lookup(-188341521));
		public static readonly ObjectIdentifier ChildTitleLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188341521));
		public static readonly ObjectIdentifier ChildGroupLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188341514));
		public static readonly ObjectIdentifier ChildGroupTitleLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188341549));
		public static readonly ObjectIdentifier ChildGroupFooterLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188341542));
		/// <summary>
		/// All ChildItem identifiers extend ChildLabel directly, not ChildItemLabel or each other,
		/// so only their suffixes set them apart.
		/// </summary>
		public static readonly ObjectIdentifier ChildItemLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188341587));
		public static readonly ObjectIdentifier ChildItemTitleLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347424));
		public static readonly ObjectIdentifier ChildItemGroupLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347413));
		public static readonly ObjectIdentifier ChildItemGroupTitleLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347406));
		public static readonly ObjectIdentifier ChildItemNodeLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347451));
		public static readonly ObjectIdentifier ChildItemNodeTitleLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347444));
		public static readonly ObjectIdentifier ChildItemNodeFooterLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347434));
		public static readonly ObjectIdentifier ChildItemLeafLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347432));
		public static readonly ObjectIdentifier ChildItemLeafTitleLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347486));
		public static readonly ObjectIdentifier ChildItemLeafFooterLabel = new ObjectIdentifier((ChildLabel?.ToString()) + StringPool.Lookup(-188347468));
    }
