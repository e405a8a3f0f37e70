/*
 * Writes documents, or a plugin's output, to one of three targets chosen at construction: a file
 * path, a single caller stream, or a caller list that collects in-memory streams. Each constructor
 * sets exactly one target field. Save6 and Save2 test the targets in the same order: stream list
 * first, then file path, then the single stream; the other Save methods reach Save2. Image options
 * whose page layout gives fhxp() of 0 split output per page, and file targets then get one
 * numbered file per page. SetProgress must be called before saving for the callback hub to be
 * attached.
 */
using System;

internal sealed class DocumentSaver3
{
	private string filePath;

	private System.IO.Stream outputStream;

	private System.Collections.Generic.List<System.IO.Stream> outputStreams;

	private ZenbeMex.Saving.SaveOptions saveOptions;

	private CallbackHub progress;

	/// <summary>
	/// File target: a name that StringHelper.IsValid rejects throws, and null options are replaced
	/// by options that CreateSaveOptions derives from the file name.
	/// </summary>
	public DocumentSaver3(string fileName, ZenbeMex.Saving.SaveOptions options)
	{
		if (!StringHelper.IsValid(fileName))
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972822));
		}
		SetFilePath(fileName);
		SetSaveOptions(options ?? ZenbeMex.Saving.SaveOptions.CreateSaveOptions(fileName));
	}

	/// <summary>
	/// Single-stream target: both arguments are required, and options are not inferred because
	/// there is no file name to derive them from.
	/// </summary>
	public DocumentSaver3(System.IO.Stream stream, ZenbeMex.Saving.SaveOptions options)
	{
		if (stream == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972229));
		}
		if (options == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972052));
		}
		SetOutputStream(stream);
		SetSaveOptions(options);
	}

	/// <summary>
	/// Collecting target: the list is kept by reference and the Save methods append new
	/// MemoryStreams to it, so the caller reads the results from its own list after saving.
	/// </summary>
	public DocumentSaver3(System.Collections.Generic.List<System.IO.Stream> streams, ZenbeMex.Saving.SaveOptions options)
	{
		if (streams == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972542));
		}
		if (options == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972052));
		}
		SetOutputStreams(streams);
		SetSaveOptions(options);
	}

	public void Save6(ZenbeMex.Document document)
	{
		AttachCallbacks();
		ZenbeMex.Saving.ImageSaveOptions imageOptions = GetSaveOptions() as ZenbeMex.Saving.ImageSaveOptions;
		// Page indexes are collected only for per-page image output. The loop stops at the first
		// index not below PageCount, so with a PageSet of 0, 1, 5, 2 and a 3-page document only 0
		// and 1 are kept.
		System.Collections.Generic.List<int> pages = new System.Collections.Generic.List<int>();
		if (imageOptions != null && (int)imageOptions.PageLayout.fhxp() == 0)
		{
			foreach (int page in imageOptions.PageSet)
			{
				if (page >= document.PageCount)
				{
					break;
				}
				pages.Add(page);
			}
		}
		if (HasOutputStreams())
		{
			if (imageOptions != null && (int)imageOptions.PageLayout.fhxp() == 0)
			{
				foreach (int page in pages)
				{
					System.IO.MemoryStream pageStream = new System.IO.MemoryStream();
					// Each Save is narrowed to one page by overwriting the PageSet of the shared
					// options, so after the call they hold the last saved page.
					imageOptions.PageSet = new ZenbeMex.Saving.PageSet(page);
					document.Save(pageStream, imageOptions);
					GetOutputStreams().Add(pageStream);
				}
			}
			else
			{
				System.IO.MemoryStream stream = new System.IO.MemoryStream();
				document.Save(stream, GetSaveOptions());
				GetOutputStreams().Add(stream);
			}
		}
		else if (IsFileOutput())
		{
			// If the path has a directory part that does not exist yet, it is created first.
			string directory = System.IO.Path.GetDirectoryName(GetFilePath());
			if (StringHelper.IsValid(directory) && !System.IO.Directory.Exists(directory))
			{
				System.IO.Directory.CreateDirectory(directory);
			}
			// The output is split into numbered files only when more than one page was collected.
			// A single page, or a layout that leaves pages empty, is saved to the path itself.
			if (imageOptions != null && pages.Count > 1)
			{
				foreach (int page in pages)
				{
					string pageFileName = GetPageFileName(GetFilePath(), page, GetSaveOptions().SaveFormat);
					imageOptions.PageSet = new ZenbeMex.Saving.PageSet(page);
					document.Save(pageFileName, imageOptions);
				}
			}
			else
			{
				document.Save(GetFilePath(), GetSaveOptions());
			}
		}
		else
		{
			document.Save(GetOutputStream(), GetSaveOptions());
		}
	}

	/// <summary>
	/// Routes one ready stream through Save2, which copies it from position 0 and disposes it
	/// unless the target is a stream list.
	/// </summary>
	public void Save3(System.IO.Stream stream)
	{
		Save2(new System.IO.Stream[1] { stream });
	}

	/// <summary>
	/// Renders each document into its own MemoryStream with the shared options, then hands the set
	/// to Save2. With a file target and several documents, each document lands in a file numbered
	/// by its array index.
	/// </summary>
	public void Save5(ZenbeMex.Document[] documents)
	{
		AttachCallbacks();
		System.IO.Stream[] streams = new System.IO.Stream[documents.Length];
		for (int i = 0; i < streams.Length; i++)
		{
			streams[i] = new System.IO.MemoryStream();
			documents[i].Save(streams[i], GetSaveOptions());
		}
		Save2(streams);
	}

	public void Save2(System.IO.Stream[] streams)
	{
		// A stream list takes the streams as they are, without rewinding or disposing them.
		if (HasOutputStreams())
		{
			GetOutputStreams().AddRange(streams);
			return;
		}
		if (IsFileOutput())
		{
			string directory = System.IO.Path.GetDirectoryName(GetFilePath());
			if (StringHelper.IsValid(directory) && !System.IO.Directory.Exists(directory))
			{
				System.IO.Directory.CreateDirectory(directory);
			}
			if (streams.Length > 1)
			{
				for (int i = 0; i < streams.Length; i++)
				{
					// For out/report.png and index 1, GetPageFileName builds out/report plus a
					// table separator, then 1, then the extension of the format.
					string pageFileName = GetPageFileName(GetFilePath(), i, GetSaveOptions().SaveFormat);
					using (System.IO.Stream source = streams[i])
					{
						using (System.IO.FileStream target = System.IO.File.Create(pageFileName))
						{
							// Rewinds each stream so the copy starts at its first byte, whatever
							// position the producer left.
							source.Position = 0L;
							StreamUtil.CopyStreamTo(source, target);
						}
					}
				}
			}
			else
			{
				using (System.IO.FileStream target = System.IO.File.Create(GetFilePath()))
				{
					// With one stream or none, the file holds only the bytes of the first stream.
					// Every stream is still rewound and disposed by its using block, and an empty
					// array leaves an empty file.
					for (int i = 0; i < streams.Length; i++)
					{
						using (System.IO.Stream source = streams[i])
						{
							source.Position = 0L;
							if (i == 0)
							{
								StreamUtil.CopyStreamTo(streams[0], target);
							}
						}
					}
				}
			}
		}
		else
		{
			// For the single-stream target, only the first input is copied into the caller's
			// stream, which stays open; all inputs are disposed.
			for (int i = 0; i < streams.Length; i++)
			{
				using (System.IO.Stream source = streams[i])
				{
					source.Position = 0L;
					if (i == 0)
					{
						StreamUtil.CopyStreamTo(source, GetOutputStream());
					}
				}
			}
		}
	}

	public void Save4(ZenbeMex.IDocumentProcessorPlugin plugin)
	{
		AttachCallbacks();
		ZenbeMex.Saving.ImageSaveOptions imageOptions = GetSaveOptions() as ZenbeMex.Saving.ImageSaveOptions;
		// Per-page image output, except SVG, asks the plugin for one stream per page and lets
		// Save2 fan them out. Otherwise the plugin writes into one MemoryStream.
		if (imageOptions != null && (int)imageOptions.PageLayout.fhxp() == 0 && imageOptions.SaveFormat != ZenbeMex.SaveFormat.Svg)
		{
			System.IO.Stream[] pages = plugin.ToPages(imageOptions);
			Save2(pages);
			return;
		}
		System.IO.MemoryStream stream = new System.IO.MemoryStream();
		plugin.Save(stream, GetSaveOptions());
		Save3(stream);
	}

	/// <summary>
	/// Hooks the progress hub into the current options; without a prior SetProgress this does
	/// nothing.
	/// </summary>
	private void AttachCallbacks()
	{
		if (GetProgress() != null)
		{
			GetProgress().AttachSaveCallbacks(GetSaveOptions());
		}
	}

	private static string GetPageFileName(string fileName, int pageIndex, ZenbeMex.SaveFormat format)
	{
		string directory = System.IO.Path.GetDirectoryName(fileName);
		string name = System.IO.Path.GetFileNameWithoutExtension(fileName) + StringTable2.Lookup(-2076928784) + pageIndex.ToString() + ZenbeMex.FileFormatUtil.SaveFormatToExtension(format);
		return System.IO.Path.Combine(directory, name);
	}

	public bool IsFileOutput()
	{
		return StringHelper.IsValid(GetFilePath());
	}

	public bool HasOutputStreams()
	{
		return GetOutputStreams() != null;
	}

	public string GetFilePath()
	{
		return filePath;
	}

	private void SetFilePath(string value)
	{
		filePath = value;
	}

	public System.IO.Stream GetOutputStream()
	{
		return outputStream;
	}

	private void SetOutputStream(System.IO.Stream value)
	{
		outputStream = value;
	}

	public System.Collections.Generic.List<System.IO.Stream> GetOutputStreams()
	{
		return outputStreams;
	}

	private void SetOutputStreams(System.Collections.Generic.List<System.IO.Stream> value)
	{
		outputStreams = value;
	}

	public ZenbeMex.Saving.SaveOptions GetSaveOptions()
	{
		return saveOptions;
	}

	private void SetSaveOptions(ZenbeMex.Saving.SaveOptions value)
	{
		saveOptions = value;
	}

	public ImageFormat3 GetFileFormat()
	{
		return ZenbeMex.FileFormatUtil.ffpp(GetSaveOptions().SaveFormat);
	}

	/// <summary>
	/// True only for file formats 37 and 38, as FileFormatUtil.ffpp maps them from the SaveFormat
	/// of the options.
	/// </summary>
	public bool IsSpecialFormat()
	{
		return GetFileFormat() == (ImageFormat3)37 || GetFileFormat() == (ImageFormat3)38;
	}

	public CallbackHub GetProgress()
	{
		return progress;
	}

	public void SetProgress(CallbackHub value)
	{
		progress = value;
	}
}
