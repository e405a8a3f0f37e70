/*
 * A serializable record for an indexed document, holding its identifier, document info, data
 * source kind and output format. It can be built from values, with a header tagged as an
 * indexed-document record, or read from a stream after its header has been read separately. The
 * writer emits the header and then the fields in the same order the stream constructor reads them
 * back, so the two must be changed together.
 */
using System;
using System.IO;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

internal sealed class IndexedDocument2 : ContentSerializer
	{
		private Guid documentId;

		private DocumentInfo documentInfo;

		private DataSourceKind dataSourceKind;

		private OutputFormat outputFormat;

		public IndexedDocument2(int A_0, int A_1, int A_2, int A_3, Guid A_4, DocumentInfo A_5, DataSourceKind A_6, OutputFormat A_7)
			: base(new FileHeader(A_0, A_1, A_2, A_3, RecordKind2.IndexedDocument))
		{
			SetDocumentId(A_4);
			SetDocumentInfo(A_5);
			SetExtraOptions(A_6);
			SetOutputFormat(A_7);
		}

		/// <summary>
		/// Expects the stream to be positioned just past the header passed in. It reads the Guid,
		/// then the info, then the two enums as variable-length integers.
		/// </summary>
		public IndexedDocument2(FileHeader A_0, Stream A_1)
			: base(A_0)
		{
			SetDocumentId(BinarySerializer.ReadGuid(A_1));
			SetDocumentInfo(DocumentInfo.coku(A_1));
			SetExtraOptions((DataSourceKind)BinarySerializer.ReadVarInt(A_1));
			SetOutputFormat((OutputFormat)BinarySerializer.ReadVarInt(A_1));
		}

		public Guid GetDocumentId()
		{
			return this.documentId;
		}

		private void SetDocumentId(Guid A_0)
		{
			this.documentId = A_0;
		}

		public DocumentInfo GetDocumentInfo()
		{
			return this.documentInfo;
		}

		private void SetDocumentInfo(DocumentInfo A_0)
		{
			this.documentInfo = A_0;
		}

		public DataSourceKind GetExtraOptions()
		{
			return this.dataSourceKind;
		}

		private void SetExtraOptions(DataSourceKind A_0)
		{
			this.dataSourceKind = A_0;
		}

		public OutputFormat GetOutputFormat()
		{
			return this.outputFormat;
		}

		private void SetOutputFormat(OutputFormat A_0)
		{
			this.outputFormat = A_0;
		}

		public override void __n805860f32ba0bbbba2e99c4e(Stream A_0)
		{
			// The header goes first, matching the stream constructor, which receives an
			// already-read header before the fields.
			this.__n805860f32ba0bbbba2e99c4e().Save(A_0);
			BinarySerializer.Write(this.GetDocumentId(), A_0);
			this.GetDocumentInfo().cokt(A_0);
			// Enums are stored as their integer values, so renumbering a member changes how saved
			// records read back.
			BinarySerializer.WriteVarInt((int)this.GetExtraOptions(), A_0);
			BinarySerializer.WriteVarInt((int)this.GetOutputFormat(), A_0);
		}
	}
