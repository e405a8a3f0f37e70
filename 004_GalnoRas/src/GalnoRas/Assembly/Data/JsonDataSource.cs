/*
 * Turns a JSON file path or stream, plus optional load options converted to reader settings, into
 * a ContentLoader built once in the constructor. GetContent returns that same loader on every
 * call, and it is the loader that does the parsing.
 */
using System;
using System.IO;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents a data source built on a JSON document.
	/// </summary>
	public class JsonDataSource : IContentProvider2
	{
		readonly ContentLoader listView;

		[MarkerAttribute2(true)]
		public JsonDataSource(string jsonPath, JsonDataLoadOptions options)
		{
			if (jsonPath == null)
				throw new ArgumentNullException("jsonPath");
			// When options is null, null settings are passed on to the loader.
			listView = new ContentLoader(jsonPath, GetJsonLoadSettings(options));
		}

		[MarkerAttribute2(true)]
		public JsonDataSource(Stream jsonStream, JsonDataLoadOptions options)
		{
			if (jsonStream == null)
				throw new ArgumentNullException("jsonStream");
			StreamSource4 streamContainer = new StreamSource4(jsonStream);
			// The loader gets the wrapped stream's underlying stream; this class does not close
			// it.
			listView = new ContentLoader(streamContainer.GetUnderlyingStream(), GetJsonLoadSettings(options));
		}

		static SimpleValueParseOptions GetJsonLoadSettings(JsonDataLoadOptions options)
		{
			return (options != null ? options.ToReaderOptions() : null);
		}

		DataSourceHandle IContentProvider2.GetContent()
		{
			return listView;
		}
	}
}
