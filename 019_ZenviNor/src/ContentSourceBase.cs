/*
 * Base for writers that hold a FileExportJob and the Stream last passed to WriteTo. The job comes
 * from the ItemsSource cast at construction and can be replaced later by Apply.
 */
using System.IO;

internal abstract class ContentSourceBase : IWhipDataWriter, IResettable
{
	protected internal FileExportJob exportJob;

	protected internal Stream contentStream;

	public abstract void Reset2();

	public ContentSourceBase(ItemsSource source)
	{
		exportJob = (FileExportJob)(object)source;
	}

	public virtual void WriteTo(Stream stream)
	{
		contentStream = stream;
	}

	public virtual void Apply(FileExportJob job)
	{
		exportJob = job;
	}
}
