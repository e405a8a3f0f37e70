/*
 * Holds what is needed to read one stream into a Document. ImportNodes gives the document a fresh
 * ParseState3 and runs a Document3 reader over the stream, while IsFinished and OutputStream
 * handle the encrypted case through formatInfo and the load password.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Loading;
using ZenbeMex.XAttr;

	internal sealed class DocumentLoader3 : IStreamHolder
	{
		internal DocumentLoader3(Stream stream, LoadOptions loadOptions, FileFormatInfo formatInfo, Document document)
		{
			this.loadOptions = loadOptions;
			this.stream = stream;
			this.formatInfo = formatInfo;
			this.document = document;
		}

		public void ImportNodes()
		{
			this.document.fcuv(new ParseState3());
			new Document3(this.stream, this.document, this.loadOptions).cpvm();
		}

		[SpecialName]
		public bool IsFinished()
		{
			return this.formatInfo != null && this.formatInfo.IsEncrypted;
		}

		/// <summary>
		/// formatInfo is used here without a null check; IsFinished returns true only when
		/// formatInfo is non-null and encrypted.
		/// </summary>
		public Stream OutputStream()
		{
			return DigitalSignatureUtil.fcsa(this.formatInfo.ffpe(), this.loadOptions.Password);
		}

		private readonly LoadOptions loadOptions;

		private readonly Stream stream;

		private readonly FileFormatInfo formatInfo;

		[LinkAttribute]
		private readonly Document document;
	}
