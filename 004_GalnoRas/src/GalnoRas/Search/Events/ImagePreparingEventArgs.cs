using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	/// <summary>
	/// Carries one image met while indexing a document. All values are fixed by the constructor and
	/// read-only to handlers.
	/// </summary>
	[ComVisible(false)]
	public class ImagePreparingEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string M_documentPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string[] E_innerPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int M_imageIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImageFrame[] M_imageFrames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.IO.Stream M_imageStream;

		/// <summary>
		/// documentPath is stored as DocumentKey. The arrays and the stream are kept by reference,
		/// so the stream must stay open and unmoved while handlers read it.
		/// </summary>
		internal ImagePreparingEventArgs(Guid guid, string indexingPath, IndexStatus status, string documentPath, string[] innerPath, int imageIndex, ImageFrame[] imageFrames, System.IO.Stream imageStream)
			: base(guid, indexingPath, status)
		{
			this.DocumentKey = documentPath;
			this.InnerPath = innerPath;
			this.ImageIndex = imageIndex;
			this.ImageFrames = imageFrames;
			this.ImageStream = imageStream;
		}

		/// <summary>
		/// Gets document key of the image.
		/// </summary>
		public string DocumentKey
		{
			get { return this.M_documentPath; }
			private set { this.M_documentPath = value; }
		}

		/// <summary>
		/// Gets the inner path of the image.
		/// </summary>
		public string[] InnerPath
		{
			get { return this.E_innerPath; }
			private set { this.E_innerPath = value; }
		}

		/// <summary>
		/// Gets the index of the image.
		/// </summary>
		public int ImageIndex
		{
			get { return this.M_imageIndex; }
			private set { this.M_imageIndex = value; }
		}

		/// <summary>
		/// Gets image frames of the image.
		/// </summary>
		public ImageFrame[] ImageFrames
		{
			get { return this.M_imageFrames; }
			private set { this.M_imageFrames = value; }
		}

		/// <summary>
		/// Gets raw image stream.
		/// </summary>
		public System.IO.Stream ImageStream
		{
			get { return this.M_imageStream; }
			private set { this.M_imageStream = value; }
		}
	}
}
