using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Options for indexing images.
	/// </summary>
	[ComVisible(false)]
	public class ImageIndexingOptions
	{
		private bool enabledForSeparateImages;

		private bool enabledForContainerItemImages;

		private bool enabledForEmbeddedImages;

		/// <summary>
		/// All three flags start false. The constructor is internal, so outside code gets instances
		/// through the containing options.
		/// </summary>
		internal ImageIndexingOptions()
		{
			EnabledForSeparateImages = false;
			EnabledForContainerItemImages = false;
			EnabledForEmbeddedImages = false;
		}

		/// <summary>
		/// Reads the flags in Serialize's order: separate, container item, embedded.
		/// </summary>
		internal ImageIndexingOptions(Stream stream)
		{
			EnabledForSeparateImages = BinarySerializer.ReadBool(stream);
			EnabledForContainerItemImages = BinarySerializer.ReadBool(stream);
			EnabledForEmbeddedImages = BinarySerializer.ReadBool(stream);
		}

		/// <summary>
		/// Overwrites all three flags on an existing target, which must not be null. Anyone holding
		/// that target sees the change, unlike with Clone.
		/// </summary>
		internal void CopyTo(ImageIndexingOptions options)
		{
			options.EnabledForSeparateImages = EnabledForSeparateImages;
			options.EnabledForContainerItemImages = EnabledForContainerItemImages;
			options.EnabledForEmbeddedImages = EnabledForEmbeddedImages;
		}

		/// <summary>
		/// All fields are bools, so the copy shares no state with this instance.
		/// </summary>
		internal ImageIndexingOptions Clone()
		{
			ImageIndexingOptions clone = new ImageIndexingOptions
			{
				EnabledForSeparateImages = EnabledForSeparateImages,
				EnabledForContainerItemImages = EnabledForContainerItemImages,
				EnabledForEmbeddedImages = EnabledForEmbeddedImages
			};
			return clone;
		}

		/// <summary>
		/// Gets or sets a value indicating whether it's enabled to index separate images.
		/// </summary>
		/// <value>
		/// <strong>True</strong> if it's enabled to index separate images; otherwise, <strong>false</strong>.
		/// This option is used by document indexing and image search.
		/// The default value is <strong>false</strong>.
		/// </value>
		public bool EnabledForSeparateImages
		{
			get
			{
				return enabledForSeparateImages;
			}
			set
			{
				enabledForSeparateImages = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether it's enabled to index images inside container items.
		/// </summary>
		/// <value>
		/// <strong>True</strong> if it's enabled to index images inside container items; otherwise, <strong>false</strong>.
		/// Container items (documents that contain other files; for example, ZIP archive, OneNote Package, email message
		/// that contains attachments or other email messages) indexed by GalnoRas.Search may contain images.
		/// Such images are considered container item images, and this option enables or disables
		/// indexing them. This option is supported in the computed fields extraction and search only.
		/// The default value is <strong>false</strong>.
		/// </value>
		public bool EnabledForContainerItemImages
		{
			get
			{
				return enabledForContainerItemImages;
			}
			set
			{
				enabledForContainerItemImages = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether it's enabled to index images inside document.
		/// </summary>
		/// <value>
		/// <strong>True</strong> if it's enabled to index images embedded into a document; otherwise, <strong>false</strong>.
		/// This option is used by document indexing. It doesn't affect image search.
		/// The default value is <strong>false</strong>.
		/// </value>
		public bool EnabledForEmbeddedImages
		{
			get
			{
				return enabledForEmbeddedImages;
			}
			set
			{
				enabledForEmbeddedImages = value;
			}
		}

		/// <summary>
		/// The three flags are written in a fixed order. A new flag must be added both here and in
		/// the stream constructor, in the same position.
		/// </summary>
		internal void Serialize(Stream stream)
		{
			BinarySerializer.Write(EnabledForSeparateImages, stream);
			BinarySerializer.Write(EnabledForContainerItemImages, stream);
			BinarySerializer.Write(EnabledForEmbeddedImages, stream);
		}
	}
}
