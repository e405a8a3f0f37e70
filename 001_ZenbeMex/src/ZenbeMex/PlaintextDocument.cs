using ZenbeMex.Properties;

namespace ZenbeMex
{
	/// <summary>
	/// Represents plain text content of a document.
	/// </summary>
	public class PlaintextDocument
	{
		/// <summary>
		/// Internal.
		/// </summary>
		internal PlaintextDocument(string text, BuiltInDocumentProperties builtInProperties, CustomDocumentProperties customProperties)
		{
			// Arguments are stored without null checks, so a null passed here is returned
			// unchanged by the matching getter.
			mText = text;
			mBuiltInProperties = builtInProperties;
			mCustomProperties = customProperties;
		}

		/// <summary>
		/// Gets plain text content of the document in the underlying native format.
		/// </summary>
		public string Text
		{
			get { return mText; }
		}

		/// <summary>
		/// Gets built-in document properties.
		/// </summary>
		public BuiltInDocumentProperties BuiltInDocumentProperties
		{
			get { return mBuiltInProperties; }
		}

		/// <summary>
		/// Gets custom document properties.
		/// </summary>
		public CustomDocumentProperties CustomDocumentProperties
		{
			get { return mCustomProperties; }
		}

		/// <summary>
		/// Set only by the internal constructor, so callers outside the assembly cannot replace
		/// these references after creation; the property collections themselves are returned as is,
		/// not copied.
		/// </summary>
		private readonly string mText;
		private readonly BuiltInDocumentProperties mBuiltInProperties;
		private readonly CustomDocumentProperties mCustomProperties;
	}
}
