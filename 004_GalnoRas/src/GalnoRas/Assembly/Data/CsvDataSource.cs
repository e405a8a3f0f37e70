/*
 * Wraps CSV input, given as a path or a stream, in a CsvDataTableLoader that is built once in the
 * constructor and handed out by GetContent. Without options, the shared default parser options
 * apply. With options, their current header, delimiter, quote and comment values are copied
 * through ToParserOptions. Changing the options object afterwards therefore has no effect on this
 * source.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents CSV data source.
	/// </summary>
	public class CsvDataSource : IContentProvider2
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly CsvDataTableLoader innerSource;

		[MarkerAttribute2(true)]
		public CsvDataSource(string csvPath)
		{
			if (csvPath == null)
				throw new ArgumentNullException("csvPath");

			innerSource = new CsvDataTableLoader(csvPath, CsvDataLoadOptions.DefaultLoadOptions);
		}

		[MarkerAttribute2(true)]
		public CsvDataSource(string csvPath, CsvDataLoadOptions options)
		{
			if (csvPath == null)
				throw new ArgumentNullException("csvPath");

			if (options == null)
				throw new ArgumentNullException("options");

			innerSource = new CsvDataTableLoader(csvPath, options.ToParserOptions());
		}

		[MarkerAttribute2(true)]
		public CsvDataSource(Stream csvStream)
		{
			if (csvStream == null)
				throw new ArgumentNullException("csvStream");

			StreamSource4 wraper = new StreamSource4(csvStream);
			innerSource = new CsvDataTableLoader(wraper.GetUnderlyingStream(), CsvDataLoadOptions.DefaultLoadOptions);
		}

		[MarkerAttribute2(true)]
		public CsvDataSource(Stream csvStream, CsvDataLoadOptions options)
		{
			if (csvStream == null)
				throw new ArgumentNullException("csvStream");

			if (options == null)
				throw new ArgumentNullException("options");

			StreamSource4 wraper = new StreamSource4(csvStream);
			innerSource = new CsvDataTableLoader(wraper.GetUnderlyingStream(), options.ToParserOptions());
		}

		/// <summary>
		/// Returns the same loader on every call rather than a new one.
		/// </summary>
		DataSourceHandle IContentProvider2.GetContent()
		{
			return innerSource;
		}
	}
}
