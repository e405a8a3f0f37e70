/*
 * Wraps an object that is a Package, an ArchiveWriter, or neither, and keeps typed references
 * through 'as' casts. Each getter reads from the package when one is present and otherwise from
 * the archive writer. GetEncoding, GetDefaultEncoding and GetReader fall back to null or default
 * when neither is set. GetStream comes only from a package.
 */
using System.IO;
using System.Text;

internal sealed class ResourceLocator2
{
	[TrackedAttribute]
	private Package package;

	[TrackedAttribute]
	private ArchiveWriter archiveWriter;

	public ResourceLocator2(object source)
	{
		package = source as Package;
		archiveWriter = source as ArchiveWriter;
	}

	public Package GetPrimarySource()
	{
		return package;
	}

	public ArchiveWriter GetSecondarySource()
	{
		return archiveWriter;
	}

	public CompressionLevel GetCatalog()
	{
		if (package != null)
		{
			return package.bypk;
		}
		return archiveWriter.asqx;
	}

	public Encoding GetEncoding()
	{
		if (package == null)
		{
			return archiveWriter?.asrv();
		}
		return package.bypr();
	}

	public Encoding GetDefaultEncoding()
	{
		if (package != null)
		{
			return Package.bypt();
		}
		if (archiveWriter != null)
		{
			return ArchiveWriter.asrz();
		}
		return null;
	}

	public ContentReader2 GetReader()
	{
		if (package != null)
		{
			return package.byps();
		}
		if (archiveWriter != null)
		{
			return archiveWriter.asrx();
		}
		return default(ContentReader2);
	}

	public Stream GetStream()
	{
		return package?.bypz();
	}
}
