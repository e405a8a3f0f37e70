using GalnoRas.Search.Options;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Highlighters
{
	/// <summary>
	/// Provides access to text with highlights and to highlighted links for query terms.
	/// </summary>
	[ComVisible(false)]
	public class DocumentHighlighter : Highlighter
	{
		/// <summary>
		/// All bytes and result builders are delegated to this adapter. The highlighter keeps no
		/// output state of its own.
		/// </summary>
		private readonly Common.OutputAdapter outputAdapter;

		/// <summary>
		/// Object used for customization of text data;
		/// provides access to document segments such as pages, slides or sections.
		/// </summary>
		public Common.OutputAdapter OutputAdapter => outputAdapter;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Search.Highlighters.DocumentHighlighter" /> class.
		/// </summary>
		/// <param name="outputAdapter">Object used for customization of text data;
		/// provides access to document segments such as pages, slides or sections.</param>
		public DocumentHighlighter(Common.OutputAdapter outputAdapter)
			: base(outputAdapter.OutputFormat)
		{
			// The base format comes from the adapter, so a null adapter fails in the base call
			// before this assignment.
			this.outputAdapter = outputAdapter;
		}

		/// <summary>
		/// Get highlight group type for the highlighter.
		/// </summary>
		/// <returns>Highlighter group type.</returns>
		internal override DocumentSource3 CreateHighlightResult()
		{
			return DocumentSource3.Document;
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <returns>For inner use only.</returns>
		internal override SearchOutputSettings CreateFormatter()
		{
			// Output kind and format both come from the adapter, whereas fragment highlighting
			// always uses Html.
			return new SearchOutputSettings(DocumentSource3.Document, OutputAdapter.GetOutputKind(), OutputAdapter.OutputFormat);
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <returns>For inner use only.</returns>
		internal override byte[] ReadBytes()
		{
			// Saved state is whatever the adapter holds, so restoring needs an adapter that
			// accepts these bytes.
			return outputAdapter.ReadBytes();
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <param name="bytes">For inner use only.</param>
		internal override void WriteBytes(byte[] bytes)
		{
			outputAdapter.WriteBytes(bytes);
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <param name="options">For inner use only.</param>
		/// <returns>For inner use only.</returns>
		internal override IOutputSession CreateResultBuilder(TextOptions options)
		{
			// Options pass through unchanged, and the adapter decides how highlights are written.
			return outputAdapter.CreateResultBuilder(options);
		}
	}
}
