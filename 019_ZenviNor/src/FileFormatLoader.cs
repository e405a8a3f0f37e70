/*
 * Configures an STP model loader by overriding its factory methods. These supply a file entry
 * reader over the stored config path, an ASCII sanitizer, a chunked text reader built from those
 * two, a strategy locator and a facet-queue provider. HasPending reports nothing pending unless
 * the config path names an existing file with the expected extension. The Try methods turn null
 * inputs, empty queues and failed reads into false results instead of exceptions.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;

internal sealed class FileFormatLoader : StpModelLoader
{
	private string configFile;

	internal FileFormatLoader(string configFile)
	{
		SetConfigFile(configFile);
	}

	protected override IStpInterpreterHolder GetSource()
	{
		return new FacetQueueProvider(GetStrategy());
	}

	protected override IStreamDecoder GetDecoder()
	{
		return new FileEntryReader(GetConfigFile(), new FileSystemAccessor());
	}

	protected override IBinaryStringParser GetContext()
	{
		return new AsciiSanitizer2();
	}

	protected override ContentProcessor GetLocator()
	{
		// Calls GetDecoder and GetContext, so each locator gets its own new decoder and parser.
		return new ChunkedTextReader(new khq(GetDecoder(), GetContext()));
	}

	protected override IInterpreterLocator GetLoadOptions()
	{
		return new WriterOptionsImpl();
	}

	protected override IStpStrategyFactory GetFormat()
	{
		return new StrategyLocator(GetLoadOptions());
	}

	protected string GetExpectedExtension()
	{
		return ResourceStrings2.GetString(-923429749);
	}

	protected string GetConfigFile()
	{
		return configFile;
	}

	private void SetConfigFile(string configFileName)
	{
		configFile = configFileName;
	}

	public sealed override bool HasPending()
	{
		if (!IsConfigFileValid())
		{
			return false;
		}
		return base.HasPending();
	}

	protected override bool TryReadFacets(IStpInterpreterHolder dataStrategy, out System.Collections.Generic.Queue<TriangularFacet> ent_List)
	{
		if (dataStrategy == null)
		{
			ent_List = null;
			return false;
		}
		System.Collections.Generic.Queue<TriangularFacet> queue = dataStrategy.GetFacetQueue();
		// An empty queue counts as failure, and the out value is null, just as for a null holder.
		if (queue.Count == 0)
		{
			ent_List = null;
			return false;
		}
		ent_List = queue;
		return true;
	}

	protected override bool TryCreateStrategy(string name, IStpStrategyFactory interpreterStrategyFactory, out IStpInterpreterStrategy interpreterStrategy)
	{
		if (interpreterStrategyFactory == null)
		{
			interpreterStrategy = null;
			return false;
		}
		// If the factory returns null for a name, the result is false and the out value stays
		// null.
		interpreterStrategy = interpreterStrategyFactory.CreateInterpreter(name);
		if (interpreterStrategy == null)
		{
			return false;
		}
		return true;
	}

	protected override bool TryGetStrategyName(ContentProcessor tokenisationStrategy, out string value)
	{
		if (tokenisationStrategy == null)
		{
			value = string.Empty;
			return false;
		}
		if (!tokenisationStrategy.TryReadText(out var value2))
		{
			value = string.Empty;
			return false;
		}
		value = value2;
		return true;
	}

	private bool IsConfigFileValid()
	{
		if (string.IsNullOrEmpty(GetConfigFile()))
		{
			return false;
		}
		if (!File.Exists(GetConfigFile()))
		{
			return false;
		}
		// FileInfo.Extension includes the leading dot and is lowercased here, so the case of the
		// file name does not matter as long as the expected string is lowercase.
		return new FileInfo(GetConfigFile()).Extension.ToLower() == GetExpectedExtension();
	}
}
