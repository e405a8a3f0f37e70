/*
 * Holds the outcome of processing one document or image frame: its name, source and result sizes,
 * timing, signature counts and lists of succeeded and failed signatures. Both internal
 * constructors chain to the private one, which zeroes the numbers and gives each list an empty
 * instance, then fill in name and sizes from their source. CopyFrom later overwrites the timing,
 * count and lists from another result, leaving name, sizes and error message as they were.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
	/// <summary>
	/// Signature for document
	/// </summary>
	[ComVisible(false)]
	public class DocumentResultSignature : BaseSignature, IResult
	{
		/// <summary>
		/// Running first guarantees Succeeded and Failed are non-null even if CopyFrom is never
		/// called.
		/// </summary>
		private DocumentResultSignature() : base(SignatureType.Unknown)
		{
			CheckProcessingTime(0);
			CheckSourceDocumentSize(0);
			SetDestinDocumentSize(0);
			CheckTotalSignatures(0);
			CheckSucceeded(new List<BaseSignature>());
			CheckFailed(new List<BaseSignature>());
		}

		/// <summary>
		/// Keeps only the file name part of the path, so any directory part is dropped.
		/// </summary>
		internal DocumentResultSignature(IFileInfo fileInfo) : this()
		{
			CheckFileName(Path.GetFileName(fileInfo.FileName()));
			CheckSourceDocumentSize(fileInfo.Size());
			SetDestinDocumentSize(fileInfo.ResultFileSize());
		}

		internal DocumentResultSignature(IImageFrame frame) : this()
		{
			// For a frame of width 640 and format png, the name becomes image-640.png.
			CheckFileName(String.Format("image-{0}.{1}", frame.Width(), frame.Format()));
            CheckSourceDocumentSize(frame.Length());
            SetDestinDocumentSize(frame.Position());
        }

		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		/// <value>
		/// The name of the file.
		/// </value>
		public string FileName { get; private set; }
		private void CheckFileName(string name) => FileName = name;

		/// <summary>
		/// Processing time
		/// </summary>
		public long ProcessingTime { get; private set; }
		private void CheckProcessingTime(long time) => ProcessingTime = time;

		/// <summary>
		/// TotalSignatures
		/// </summary>
		public int TotalSignatures { get; private set; }
		private void CheckTotalSignatures(int totalSignatures) => TotalSignatures = totalSignatures;

		/// <summary>
		/// SourceDocumentSize
		/// </summary>
		public long SourceDocumentSize { get; private set; }
		private void CheckSourceDocumentSize(long size) => SourceDocumentSize = size;

		/// <summary>
		/// DestinDocumentSize
		/// </summary>
		public long DestinDocumentSize { get; private set; }
		/// <summary>
		/// Internal, unlike the other setters, so the size can be updated after construction.
		/// </summary>
		internal void SetDestinDocumentSize(long size) => DestinDocumentSize = size;

		/// <summary>
		/// Succeeded
		/// </summary>
		public List<BaseSignature> Succeeded { get; private set; }
		private void CheckSucceeded(List<BaseSignature> succeeded) => Succeeded = succeeded;

		/// <summary>
		/// Failed
		/// </summary>
		public List<BaseSignature> Failed { get; private set; }
		private void CheckFailed(List<BaseSignature> failed) => Failed = failed;

		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <value>
		/// The error message.
		/// </value>
		public string ErrorMessage { get; private set; }
		internal void SetErrorMessage(string message) => ErrorMessage = message;

		/// <summary>
		/// Assigns the list references from the source rather than copying their items.
		/// </summary>
		internal void CopyFrom(IResult processingResult)
		{
			CheckProcessingTime(processingResult.ProcessingTime);
			CheckTotalSignatures(processingResult.TotalSignatures);
			CheckSucceeded(processingResult.Succeeded);
			CheckFailed(processingResult.Failed);
		}

		/// <summary>
		/// Returns null, so this result carries no meta info.
		/// </summary>
		internal override SignatureMetaInfo CreateMetaInfo()
		{
			return null;
		}
	}
}
