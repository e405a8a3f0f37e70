/*
 * Collects search output in an in-memory StringBuilder that both the session from
 * BuildResultBuilder and WriteBytes append to, and that GetResult and ReadBytes read back.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
	/// <summary>
	/// Search result output string adapter. 
	/// 
	/// </summary>
	[ComVisible(false)]
	public class StringOutputAdapter : OutputAdapter
	{
		private readonly StringBuilder builder;

		/// <summary>
		/// Gets the search result converted to string. 
		/// 
		/// </summary>
		public string GetResult()
		{
			return this.builder.ToString();
		}

		internal override DataSourceKind GetOutputKind()
		{
			return DataSourceKind.String;
		}
			
		internal override byte[] ReadBytes()
		{
			string text = this.builder.ToString();
			// UTF-8 here matches the decoding in WriteBytes, so bytes read out can be written into
			// another string adapter unchanged.
			return Encoding.UTF8.GetBytes(text);
		}

		internal override void WriteBytes(byte[] data)
		{
			string value = Encoding.UTF8.GetString(data);
			// Appends rather than replaces, so existing text stays ahead of the new data.
			this.builder.Append(value);
		}

		internal override IOutputSession BuildResultBuilder(string firstArgument, string secondArgument)
		{
			return new StringBuilderOutput(this.builder, base.OutputFormat, firstArgument, secondArgument);
		}

		public StringOutputAdapter(OutputFormat outputFormat) : base(outputFormat)
		{
			this.builder = new StringBuilder();
		}
	}
}
