using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Tagging
{
	/// <summary>
	/// Metadata tag categories.
	/// </summary>
	[ComVisible(false)]
	public static class Tags
	{
		/// <summary>
		/// This runs once, on first access to any member of Tags, so every caller shares the same
		/// category instances and the same tag instances.
		/// </summary>
		static Tags()
		{
			Person = new PersonTagCategory();
			Tool = new ToolTagCategory();
			Time = new TimeTagCategory();
			Content = new ContentTagCategory();
			PropertyType = new PropertyTypeTagCategory();
			Document = new DocumentTagCategory();
			Origin = new OriginTagCategory();
			Corporate = new CorporateTagCategory();
			Legal = new LegalTagCategory();
		}

		/// <summary>
		/// Gets person tag category.
		/// </summary>
		public static PersonTagCategory Person { get; }

		/// <summary>
		/// Gets tool tag category.
		/// </summary>
		public static ToolTagCategory Tool { get; }

		/// <summary>
		/// Gets time tag category.
		/// </summary>
		public static TimeTagCategory Time { get; }

		/// <summary>
		/// Gets content tag category.
		/// </summary>
		public static ContentTagCategory Content { get; }

		/// <summary>
		/// Gets property type tag category.
		/// </summary>
		public static PropertyTypeTagCategory PropertyType { get; }

		/// <summary>
		/// Gets document tag category.
		/// </summary>
		public static DocumentTagCategory Document { get; }

		/// <summary>
		/// Gets origin tag category.
		/// </summary>
		public static OriginTagCategory Origin { get; }

		/// <summary>
		/// Gets corporate tag category.
		/// </summary>
		public static CorporateTagCategory Corporate { get; }

		/// <summary>
		/// Gets legal tag category.
		/// </summary>
		public static LegalTagCategory Legal { get; }
	}

	/// <summary>
	/// Represents tag category.
	/// </summary>
	[ComVisible(false)]
	public class TagCategory
    {
        /// <inheritdoc />
        public override string ToString()
        {
            var name = GetType().Name;
            // This strips the "TagCategory" suffix: "PersonTagCategory" has 17 characters, and
            // removing 11 leaves "Person". A subclass name must end with that suffix. A name
            // shorter than the suffix throws ArgumentOutOfRangeException.
            return name.Substring(0, name.Length - "TagCategory".Length);
        }
    }
}
