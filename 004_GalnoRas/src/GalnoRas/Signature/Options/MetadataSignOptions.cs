/*
 * Collects the metadata signatures to be written into a document. Each constructor starts with an
 * empty collection, and the enumerable overload then appends the given items in order.
 * AddPdfSignature and AddImageSignature build typed signatures, append them and return them for
 * further setup, while Add returns the options themselves so calls can be chained. ApplySettings
 * passes settings to every signature after the base class has run, and OnReset points each
 * signature back at these options.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public class MetadataSignOptions : SignOptions
	{
		private MetadataSignatureCollection signatures;

		private IDataEncryption dataEncryption;

		public MetadataSignatureCollection Signatures
		{
			get
			{
				return signatures;
			}
			set
			{
				signatures = value;
			}
		}

		public IDataEncryption DataEncryption
		{
			get
			{
				return dataEncryption;
			}
			set
			{
				dataEncryption = value;
			}
		}

		public MetadataSignOptions()
			: base(SignatureType.Metadata)
		{
			Signatures = new MetadataSignatureCollection();
		}

		/// <summary>
		/// Chains to this() first so that Signatures exists before items are added; a null
		/// enumerable throws when foreach starts.
		/// </summary>
		public MetadataSignOptions(IEnumerable<MetadataSignature> signatures)
			: this()
		{
			foreach (MetadataSignature signature in signatures)
			{
				Signatures.Add(signature);
			}
		}

		/// <summary>
		/// The tag defaults to "xmp" when a caller leaves it out.
		/// </summary>
		public PdfMetadataSignature AddPdfSignature(string name, object value, string tag = "xmp")
		{
			PdfMetadataSignature pdfMetadataSignature = new PdfMetadataSignature(name, value, tag);
			Signatures.Add(pdfMetadataSignature);
			return pdfMetadataSignature;
		}

		public ImageMetadataSignature AddImageSignature(ushort id, object value)
		{
			ImageMetadataSignature imageMetadataSignature = new ImageMetadataSignature(id, value);
			Signatures.Add(imageMetadataSignature);
			return imageMetadataSignature;
		}

		public MetadataSignOptions Add(MetadataSignature metadataSignature)
		{
			Signatures.Add(metadataSignature);
			return this;
		}

		/// <summary>
		/// Metadata signing targets page 1 alone, whatever pagesCount is.
		/// </summary>
		internal override List<int> GetPageNumbers(int pagesCount)
		{
			List<int> list = new List<int>();
			list.Add(1);
			return list;
		}

		internal override void ApplySettings(SignatureSettings settings)
		{
			// The base settings are applied first, then the same settings object is given to each
			// signature in collection order.
			base.ApplySettings(settings);
			foreach (MetadataSignature signature in Signatures)
			{
				signature.SetSettings(settings);
			}
		}

		internal override void OnReset()
		{
			// Links every signature in the current collection back to these options, including
			// ones added after construction.
			foreach (MetadataSignature signature in Signatures)
			{
				signature.SetSignOptions(this);
			}
		}

		/// <summary>
		/// These options always return null here, so no single signature object comes from them.
		/// </summary>
		internal override BaseSignature CreateSignature()
		{
			return null;
		}
	}
}
