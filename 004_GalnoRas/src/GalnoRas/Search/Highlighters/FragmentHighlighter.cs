using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Highlighters
{
	/// <summary>
	/// Provides access to query term occurrences in text fragments and highlighted links for text fragments.
	/// </summary>
	[ComVisible(false)]
	public class FragmentHighlighter : Highlighter
	{
		/// <summary>
		/// Fragments collected by the writer from CreateResultBuilder and restored by WriteBytes.
		/// </summary>
		private readonly List<FragmentContainer> fragments = new List<FragmentContainer>();

		/// <summary>
		/// Gets highlighted text fragments.
		/// </summary>
		/// <returns>Highlighted text fragments.</returns>
		public FragmentContainer[] GetResult()
		{
			// A copy is returned, so fragments added later do not change an array already handed
			// out.
			return fragments.ToArray();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Search.Highlighters.FragmentHighlighter" /> class for a required output format.
		/// </summary>
		/// <param name="outputFormat">Output format</param>
		public FragmentHighlighter(OutputFormat outputFormat)
			: base(outputFormat)
		{
		}

		/// <summary>
		/// Get highlight group type for the highlighter.
		/// </summary>
		/// <returns>Highlighter group type.</returns>
		internal override DocumentSource3 CreateHighlightResult()
		{
			return DocumentSource3.Fragment;
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <returns>For inner use only.</returns>
		internal override SearchOutputSettings CreateFormatter()
		{
			// Fragment data is always treated as Html, whatever the output format.
			return new SearchOutputSettings(DocumentSource3.Fragment, DataSourceKind.Html, OutputFormat);
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <returns>For inner use only.</returns>
		internal override byte[] ReadBytes()
		{
			using MemoryStream memoryStream = new MemoryStream();
			int count = fragments.Count;
			// Layout is a variable-length count followed by each fragment in order. WriteBytes
			// reads it back in the same order.
			BinarySerializer.WriteVarInt(count, memoryStream);
			for (int i = 0; i < fragments.Count; i++)
			{
				fragments[i].Save(memoryStream);
			}
			return memoryStream.ToArray();
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <param name="bytes">For inner use only.</param>
		internal override void WriteBytes(byte[] bytes)
		{
			using MemoryStream memoryStream = new MemoryStream(bytes);
			// Read fragments are appended to those already held. Nothing is cleared first, so
			// restoring twice duplicates them.
			int num = BinarySerializer.ReadVarInt(memoryStream);
			for (int i = 0; i < num; i++)
			{
				FragmentContainer item = new FragmentContainer(memoryStream);
				fragments.Add(item);
			}
		}

		/// <summary>
		/// For inner use only.
		/// </summary>
		/// <param name="options">For inner use only.</param>
		/// <returns>For inner use only.</returns>
		internal override IOutputSession CreateResultBuilder(TextOptions options)
		{
			// Any options object that is not HighlightOptions fails this cast with
			// InvalidCastException.
			HighlightOptions highlightOptions = (HighlightOptions)options;
			// The writer receives this highlighter's own list, not a copy.
			return new FragmentWriter(highlightOptions.TermsBefore, highlightOptions.TermsAfter, highlightOptions.TermsTotal, OutputFormat, highlightOptions.TermHighlightStartTag, highlightOptions.TermHighlightEndTag, fragments);
		}
	}
}
