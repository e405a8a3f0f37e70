/*
 * Writes a workbook as a package of parts through an archive writer over a stream the caller
 * supplies. WriteTo wraps the stream and runs Generate, which registers descriptors, prepares and
 * writes the header, writes the catalog and manifest, then flushes, finishes and closes. Several
 * of those steps are empty virtual hooks for subclasses to fill. WritePages renders each
 * worksheet's pages to PNG in memory, passes every image to the WritePageImage hook, and keeps the
 * largest first-page size seen across sheets in MaxWidth and MaxHeight.
 */
using System;
using System.Collections;
using System.IO;

internal class PageImageWriter : WriterBase, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal Package Sink;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal ArchiveWriter Writer;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never), Tracked]
	internal Stream Output;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never), Tracked]
	internal Workbook Pages;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal ArrayList Elements;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal ArrayList Descriptors;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double MaxWidth = 0;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal double MaxHeight = 0;

	public PageImageWriter(Workbook workbook)
	{
		this.Elements = new ArrayList();
		this.Descriptors = new ArrayList();
		this.Pages = workbook;
	}
	public void Close()
	{
		Dispose();
	}
	public void Dispose()
	{
		this.Writer = null;
		this.Output = null;
		this.Sink = null;
	}
	public void WriteTo(Stream stream)
	{
		this.Output = stream;
		this.Writer = new ArchiveWriter(stream);
		Generate();
	}

	/// <summary>
	/// The order matters: descriptors must be registered before WriteManifest serializes them, and
	/// Flush must run before Finish so buffered part data reaches the archive.
	/// </summary>
	internal void Generate()
	{
		RegisterDescriptors();
		InitializeHeader();
		WriteHeader();
		WriteCatalog();
		WriteManifest();
		this.Writer.Flush();
		this.Writer.Finish();
		this.Sink.Close();
	}

	[Toggle(true)]
	internal virtual void WriteCatalog()
	{
	}

	internal void AddElements(string partName, ArrayList elements)
	{
		MarkupWriter writer = StreamFactory.CreatePartWriter(partName, this.Writer, true);
		ElementHelper.WriteElements(writer, this.Elements);
		writer.Close();
	}

	[Toggle(true)]
	internal virtual void WriteHeader()
	{
	}

	/// <summary>
	/// Writes a part holding a single entry built from the given id, type and target.
	/// </summary>
	internal void AddLinkedElement(string partName, string id, string type, string target)
	{
		MarkupWriter writer = StreamFactory.CreatePartWriter(partName, this.Writer, true);
		ArrayList list = new ArrayList();
		FileEntry entry = new FileEntry(id, type, target, null);
		list.Add(entry);
		ElementHelper.WriteElements(writer, list);
		writer.Close();
	}

	[Toggle(true)]
	internal virtual void InitializeHeader()
	{
	}

	internal void WritePages()
	{
		foreach (Worksheet3 sheet in this.Pages.GetWorksheets())
		{
			RenderOptions5 options = new RenderOptions5();
			options.SetImageFormat(ImageFormatCode.Png);
			// A fresh options object is made per sheet and fixed to PNG, so ComputeSize below
			// takes its resolution branch.
			ImageDecoder decoder = new ImageDecoder(sheet, options);
			int pageCount = decoder.GetPageCount();
			float[] size = new float[2];
			for (int page = 0; page < pageCount; page++)
			{
				// Only the first page is measured, and every later page of the same sheet is
				// written with that size.
				if (page == 0)
				{
					float[] pageSize = this.ComputeSize(decoder, options, page);
					size[0] = pageSize[0];
					size[1] = pageSize[1];
					if (size[0] > this.MaxWidth)
					{
						this.MaxWidth = size[0];
					}
					if (size[1] > this.MaxHeight)
					{
						this.MaxHeight = size[1];
					}
				}
				using (MemoryStream memoryStream = new MemoryStream())
				{
					decoder.ToImage(page, memoryStream);
					// The float size is truncated to int; ComputeSize has already rounded up, so
					// no fraction is lost.
					this.WritePageImage(memoryStream, (int)size[0], (int)size[1]);
				}
			}
		}
	}

	/// <summary>
	/// Converts a page size to pixel dimensions by multiplying by the resolution, rounding up, and
	/// adding a margin pixel; a page 8.5 wide at resolution 96 gives ceil(816) + 1 = 817.
	/// </summary>
	internal float[] ComputeSize(ImageDecoder decoder, RenderOptions5 options, int page)
	{
		float[] array = decoder.GetPageSize(page);
		float width = array[0];
		float height = array[1];
		int resolutionX = options.GetHorizontalResolution();
		int resolutionY = options.GetVerticalResolution();
		// TIFF adds two pixels instead of one, so the same 8.5 at 96 gives 818.
		if (options.GetImageFormat() == ImageFormatCode.Tiff)
		{
			return new float[]
			{
				(float)Math.Ceiling((double)(width * (float)resolutionX)) + 2f,
				(float)Math.Ceiling((double)(height * (float)resolutionY)) + 2f
			};
		}
		// JPEG and WMF ignore the configured resolution and always scale by 96.
		if (options.GetImageFormat() == ImageFormatCode.Jpeg || options.GetImageFormat() == ImageFormatCode.Wmf)
		{
			return new float[]
			{
				(float)Math.Ceiling((double)(width * 96f)) + 1f,
				(float)Math.Ceiling((double)(height * 96f)) + 1f
			};
		}
		return new float[]
		{
			(float)Math.Ceiling((double)(width * (float)resolutionX)) + 1f,
			(float)Math.Ceiling((double)(height * (float)resolutionY)) + 1f
		};
	}

	[Toggle(true)]
	internal virtual void WritePageImage(MemoryStream image, int width, int height)
	{
	}

	[Toggle(true)]
	internal virtual void RegisterDescriptors()
	{
		// Registers four label descriptors, each built from a pair of pooled strings;
		// WriteManifest later writes this list.
		LabelInfo info = new LabelInfo(true, null, StringPool.Lookup(-187701281), StringPool.Lookup(-187701330));
		this.Descriptors.Add(info);
		info = new LabelInfo(true, null, StringPool.Lookup(-187701325), StringPool.Lookup(-187701373));
		this.Descriptors.Add(info);
		info = new LabelInfo(true, null, StringPool.Lookup(-187701355), StringPool.Lookup(-187701686));
		this.Descriptors.Add(info);
		info = new LabelInfo(true, null, StringPool.Lookup(-187701665), StringPool.Lookup(-187701707));
		this.Descriptors.Add(info);
	}

	private void WriteManifest()
	{
		// Writes the descriptor list into a single manifest part whose name also comes from the
		// string pool.
		MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-187701697), this.Writer, true);
		ManifestWriter3.Write(writer, this.Descriptors);
		writer.Close();
	}
}
