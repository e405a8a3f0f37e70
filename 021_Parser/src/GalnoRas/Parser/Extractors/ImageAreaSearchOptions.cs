namespace GalnoRas.Parser.Extractors
{
	/// <summary>
	/// Options for image area search.
	/// </summary>
	public class ImageAreaSearchOptions
	{
		private Rectangle rectangle;

		/// <summary>
		/// Gets or sets the image area rectangle.
		/// </summary>
		public Rectangle Rectangle
		{
			get { return this.rectangle; }
			// No validation here; null is accepted and stored as given.
			set { this.rectangle = value; }
		}
	}
}
