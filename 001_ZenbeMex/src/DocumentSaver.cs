/*
 * Saves documents, plugin output or ready streams to one target fixed by the constructor: a stream
 * list that collects MemoryStreams, a file path, or a single stream. Every save method checks the
 * list first, then the path, and otherwise writes to the single stream. For image options with a
 * single-page layout, output is split per page, into separate list entries or into files named
 * with a page suffix. When a callback is set, it receives the save options before a document or
 * plugin is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class DocumentSaver
{
	private string outputPath;

	private Stream outputStream;

	private List<Stream> outputStreams;

	private SaveOptions saveOptions;

	private xql callback;

	public DocumentSaver(string filename, SaveOptions opts)
	{
		if (!StringHelper.dwlf(filename))
		{
			throw new ArgumentException("Filename is null or empty.");
		}
		SetOutputPath(filename);
		// A null opts is replaced by options created from the filename, while the stream and list
		// constructors reject null instead.
		SetSaveOptions((opts == null) ? SaveOptions.CreateSaveOptions(filename) : opts);
	}

	public DocumentSaver(Stream stream, SaveOptions opts)
	{
		if (stream == null)
		{
			throw new ArgumentException("Stream is null.");
		}
		if (opts == null)
		{
			throw new ArgumentException("Options is null.");
		}
		SetOutputStream(stream);
		SetSaveOptions(opts);
	}

	public DocumentSaver(List<Stream> streams, SaveOptions opts)
	{
		if (streams == null)
		{
			throw new ArgumentException("Streams is null.");
		}
		if (opts == null)
		{
			throw new ArgumentException("Options is null.");
		}
		SetOutputStreams(streams);
		SetSaveOptions(opts);
	}

	public void SaveDocument(Document doc)
	{
		InvokeCallback();
		ImageSaveOptions imageSaveOptions = GetSaveOptions() as ImageSaveOptions;
		List<int> list = new List<int>();
		// Collects page indices from PageSet for single-page layouts and stops at the first index
		// at or past PageCount, so later indices are dropped too: PageSet 0, 1, 5, 2 on a
		// three-page document gives 0 and 1.
		if (imageSaveOptions != null && imageSaveOptions.PageLayout.fiej() == iqu.SinglePage)
		{
			foreach (int item in imageSaveOptions.PageSet)
			{
				if (item >= doc.PageCount)
				{
					break;
				}
				list.Add(item);
			}
		}
		if (IsStreamOutput())
		{
			if (imageSaveOptions != null && imageSaveOptions.PageLayout.fiej() == iqu.SinglePage)
			{
				foreach (int item2 in list)
				{
					MemoryStream memoryStream2 = new MemoryStream();
					// PageSet on the shared options object is overwritten for each page, so after
					// the loop it holds only the last page.
					imageSaveOptions.PageSet = new PageSet(item2);
					doc.Save(memoryStream2, imageSaveOptions);
					GetOutputStreams().Add(memoryStream2);
				}
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream();
				doc.Save(memoryStream, GetSaveOptions());
				GetOutputStreams().Add(memoryStream);
			}
		}
		else if (IsFileOutput())
		{
			string directoryName = Path.GetDirectoryName(GetOutputPath());
			if (StringHelper.dwlf(directoryName) && !Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			// Files are split only when more than one page was collected; with one page or none,
			// the whole save goes to the output path with the options as given.
			if (imageSaveOptions != null && list.Count > 1)
			{
				foreach (int item3 in list)
				{
					string filename = BuildPageFileName(GetOutputPath(), item3, GetSaveOptions().SaveFormat);
					imageSaveOptions.PageSet = new PageSet(item3);
					doc.Save(filename, imageSaveOptions);
				}
			}
			else
			{
				doc.Save(GetOutputPath(), GetSaveOptions());
			}
		}
		else
		{
			doc.Save(GetOutputStream(), GetSaveOptions());
		}
	}

	public void SaveStream(Stream stream)
	{
		SaveStreams(new Stream[1] { stream });
	}

	/// <summary>
	/// Renders each document into its own MemoryStream with the same options, then routes them
	/// through SaveStreams; the callback runs once for the whole batch.
	/// </summary>
	public void SaveDocuments(Document[] documents)
	{
		InvokeCallback();
		Stream[] array = new Stream[documents.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new MemoryStream();
			documents[i].Save(array[i], GetSaveOptions());
		}
		SaveStreams(array);
	}

	/// <summary>
	/// List mode appends the streams as they are, without rewinding or disposing them. File and
	/// single-stream modes rewind and dispose every stream. With more than one stream, file mode
	/// writes one numbered file per stream; otherwise only the first stream is copied. An empty
	/// array in file mode still creates an empty file at the output path.
	/// </summary>
	public void SaveStreams(Stream[] streams)
	{
		if (IsStreamOutput())
		{
			GetOutputStreams().AddRange(streams);
			return;
		}
		if (IsFileOutput())
		{
			string value = Path.GetDirectoryName(GetOutputPath());
			if (StringHelper.dwlf(value) && !Directory.Exists(value))
			{
				Directory.CreateDirectory(value);
			}
			if (streams.Length > 1)
			{
				for (int i = 0; i < streams.Length; i++)
				{
					string text = BuildPageFileName(GetOutputPath(), i, GetSaveOptions().SaveFormat);
					using Stream stream = streams[i];
					using FileStream fileStream = File.Create(text);
					// Rewinds because a stream that was just written to is positioned at its end.
					stream.Position = 0L;
					StreamHelper2.CopyStream(stream, fileStream);
				}
				return;
			}
			using FileStream fileStream2 = File.Create(GetOutputPath());
			for (int j = 0; j < streams.Length; j++)
			{
				using (Stream stream2 = streams[j])
				{
					stream2.Position = 0L;
					if (j == 0)
					{
						StreamHelper2.CopyStream(streams[0], fileStream2);
					}
				}
			}
		}
		else
		{
			for (int k = 0; k < streams.Length; k++)
			{
				using Stream stream3 = streams[k];
				stream3.Position = 0L;
				if (k == 0)
				{
					StreamHelper2.CopyStream(stream3, GetOutputStream());
				}
			}
		}
	}

	public void SavePlugin(IDocumentProcessorPlugin plugin)
	{
		InvokeCallback();
		ImageSaveOptions imageSaveOptions = GetSaveOptions() as ImageSaveOptions;
		// SVG is excluded from page splitting, so it takes the single-stream branch even with a
		// single-page layout.
		if (imageSaveOptions != null && imageSaveOptions.PageLayout.fiej() == iqu.SinglePage && imageSaveOptions.SaveFormat != SaveFormat.Svg)
		{
			Stream[] streams = plugin.ToPages(GetSaveOptions() as ImageSaveOptions);
			SaveStreams(streams);
			return;
		}
		MemoryStream memoryStream = new MemoryStream();
		plugin.Save(memoryStream, GetSaveOptions());
		SaveStream(memoryStream);
	}

	private void InvokeCallback()
	{
		if (GetCallback() != null)
		{
			GetCallback().fbxe(GetSaveOptions());
		}
	}

	/// <summary>
	/// Inserts an underscore and the page index before the format's extension, in the same
	/// directory: out/report with page 3 becomes out/report_3 followed by the extension for
	/// saveFormat.
	/// </summary>
	private static string BuildPageFileName(string fileName, int pageNumber, SaveFormat saveFormat)
	{
		string directoryName = Path.GetDirectoryName(fileName);
		string fileName2 = Path.GetFileNameWithoutExtension(fileName) + '_' + pageNumber + FileFormatUtil.SaveFormatToExtension(saveFormat);
		return Path.Combine(directoryName, fileName2);
	}

	public bool IsFileOutput()
	{
		return StringHelper.dwlf(GetOutputPath());
	}

	public bool IsStreamOutput()
	{
		return GetOutputStreams() != null;
	}

	public string GetOutputPath()
	{
		return outputPath;
	}

	private void SetOutputPath(string value)
	{
		outputPath = value;
	}

	public Stream GetOutputStream()
	{
		return outputStream;
	}

	private void SetOutputStream(Stream value)
	{
		outputStream = value;
	}

	public List<Stream> GetOutputStreams()
	{
		return outputStreams;
	}

	private void SetOutputStreams(List<Stream> value)
	{
		outputStreams = value;
	}

	public SaveOptions GetSaveOptions()
	{
		return saveOptions;
	}

	private void SetSaveOptions(SaveOptions value)
	{
		saveOptions = value;
	}

	public BlockKind3 GetFormat()
	{
		return FileFormatUtil.ffwl(GetSaveOptions().SaveFormat);
	}

	/// <summary>
	/// True only for Xps and OpenXps.
	/// </summary>
	public bool IsFixedPageFormat()
	{
		if (GetFormat() != BlockKind3.Xps && GetFormat() != BlockKind3.OpenXps)
		{
			return false;
		}
		return true;
	}

	public xql GetCallback()
	{
		return callback;
	}

	public void SetCallback(xql value)
	{
		callback = value;
	}
}
