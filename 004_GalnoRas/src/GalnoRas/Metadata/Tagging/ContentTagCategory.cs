using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Tagging
{
	/// <summary>
	/// Represents the tag category of content properties.
	/// </summary>
	[ComVisible(false)]
	public class ContentTagCategory : TagCategory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ContentTagCategory" /> class.
		/// </summary>
		internal ContentTagCategory()
		{
			// Each tag is given this instance as its category, so a tag found by property name can
			// report which category it belongs to. The constructor is internal, so only the
			// library creates the category. The setters are private, so only code in this class
			// can replace a tag once it is built. Each tag's name comes from
			// DocumentPropertyNames, so metadata is matched through those shared names and not
			// through any one format's own keys.
			this.Description = new PropertyTag(DocumentPropertyNames.ContentDescription, this);
			this.Comment = new PropertyTag(DocumentPropertyNames.ContentComment, this);
			this.Title = new PropertyTag(DocumentPropertyNames.ContentTitle, this);
			this.Thumbnail = new PropertyTag(DocumentPropertyNames.ContentThumbnail, this);
			this.Language = new PropertyTag(DocumentPropertyNames.ContentLanguage, this);
			this.Subject = new PropertyTag(DocumentPropertyNames.ContentSubject, this);
			this.TableOfContents = new PropertyTag(DocumentPropertyNames.ContentTableOfContents, this);
			this.Type = new PropertyTag(DocumentPropertyNames.ContentType, this);
			this.Rating = new PropertyTag(DocumentPropertyNames.ContentRating, this);
			this.Keywords = new PropertyTag(DocumentPropertyNames.ContentKeywords, this);
			this.FileFormat = new PropertyTag(DocumentPropertyNames.ContentFileFormat, this);
			this.Status = new PropertyTag(DocumentPropertyNames.ContentStatus, this);
			this.Version = new PropertyTag(DocumentPropertyNames.ContentVersion, this);
			// SharedDoc and HyperlinksChanged use names without the Content prefix, but they are
			// still grouped under this category.
			this.SharedDoc = new PropertyTag(DocumentPropertyNames.SharedDoc, this);
			this.HyperlinksChanged = new PropertyTag(DocumentPropertyNames.HyperlinksChanged, this);
			this.Body = new PropertyTag(DocumentPropertyNames.ContentBody, this);
			this.Album = new PropertyTag(DocumentPropertyNames.ContentAlbum, this);
		}

		/// <summary>
		/// Gets the description of file content.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		public PropertyTag Description { get; private set; }

		/// <summary>
		/// Gets the comment about the file content.
		/// </summary>
		/// <value>
		/// The comment.
		/// </value>
		public PropertyTag Comment { get; private set; }

		/// <summary>
		/// Gets the brief title of the file content.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public PropertyTag Title { get; private set; }

		/// <summary>
		/// Gets the thumbnail of the file content.
		/// </summary>
		/// <value>
		/// The thumbnail.
		/// </value>
		public PropertyTag Thumbnail { get; private set; }

		/// <summary>
		/// Gets the language of the file content.
		/// </summary>
		/// <value>
		/// The language.
		/// </value>
		public PropertyTag Language { get; private set; }

		/// <summary>
		/// Gets the subject of the file content.
		/// </summary>
		/// <value>
		/// The subject.
		/// </value>
		public PropertyTag Subject { get; private set; }

		/// <summary>
		/// Gets the table of file content table of contents.
		/// </summary>
		/// <value>
		/// The table of contents.
		/// </value>
		public PropertyTag TableOfContents { get; private set; }

		/// <summary>
		/// Gets the type of the file content.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public PropertyTag Type { get; private set; }

		/// <summary>
		/// Gets the rating of the file content.
		/// </summary>
		/// <value>
		/// The rating.
		/// </value>
		public PropertyTag Rating { get; private set; }

		/// <summary>
		/// Gets the keywords of the file content.
		/// </summary>
		/// <value>
		/// The keywords.
		/// </value>
		public PropertyTag Keywords { get; private set; }

		/// <summary>
		/// Gets the file format of the file content.
		/// </summary>
		/// <value>
		/// The format of the file.
		/// </value>
		public PropertyTag FileFormat { get; private set; }

		/// <summary>
		/// Gets the status of the file content.
		/// </summary>
		/// <value>
		/// The status.
		/// </value>
		public PropertyTag Status { get; private set; }

		/// <summary>
		/// Gets the version of the file content.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		public PropertyTag Version { get; private set; }

		/// <summary>
		/// Gets the document sharing permissions of the file content.
		/// </summary>
		/// <value>
		/// The document sharing permissions.
		/// </value>
		public PropertyTag SharedDoc { get; private set; }

		/// <summary>
		/// Gets the hyperlink changes of the file content.
		/// </summary>
		/// <value>
		/// The hyperlink changes.
		/// </value>
		public PropertyTag HyperlinksChanged { get; private set; }

		/// <summary>
		/// Gets the body of the file content.
		/// </summary>
		/// <value>
		/// The body.
		/// </value>
		public PropertyTag Body { get; private set; }

		/// <summary>
		/// Gets the album of the file content.
		/// </summary>
		/// <value>
		/// The album.
		/// </value>
		public PropertyTag Album { get; private set; }
	}
}
