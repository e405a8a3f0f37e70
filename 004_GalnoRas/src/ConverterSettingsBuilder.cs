/*
 * Collects the source, save target, callbacks and compression settings of a conversion into one
 * ConversionHooks object through a fluent interface in which each method returns the builder.
 * Sources are either file names or stream factories, and setting one after the other throws
 * InvalidConverterSettingsException; a save target may likewise be set only once. Build fills the
 * converted-document handlers with shared default delegates, and GetHooks hands the hooks out
 * after installing a default settings factory if none is set.
 */
using System;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

using System.IO;

using LoadOptions1 = GalnoRas.Conversion.Options.Load.LoadOptions;

internal sealed partial class ConverterSettingsBuilder : IConversionBuilder
{
	private readonly ConversionHooks hooks = new ConversionHooks();

    public ConverterSettingsBuilder()
    {
    }

    public IConversionBuilder FromPath(string path)
	{
		return FromPaths(new string[1] { path });
	}

	public IConversionBuilder FromPaths(string[] paths)
	{
		// File names and a source stream provider exclude each other; the check runs before
		// storing, so a rejected call leaves the hooks unchanged.
		if (hooks.GetStreamsProvider() != null)
		{
			throw new InvalidConverterSettingsException("Cannot set source document file name, source document stream is already set.");
		}
        hooks.SetFileNames(paths);
		return this;
	}

	public IConversionBuilder FromStreamFactory(Func<Stream> openStreamFunc)
	{
		// The single-stream factory is kept in a holder whose OpenStreams method becomes the array
		// factory, so it goes through the same file-name check as the array overload.
		SourceStreamHolder holder = new SourceStreamHolder();
		holder.sourceStreamFactory = openStreamFunc;
		FromStreamFactory(new Func<Stream[]>(holder.OpenStreams));
		return this;
	}

	public IConversionBuilder FromStreamFactory(Func<Stream[]> openStreamFunc)
	{
		// Only a non-empty file name list blocks a stream source; a null or zero-length array set
		// earlier does not.
		if (hooks.GetFileNames() != null && hooks.GetFileNames().Length != 0)
		{
			throw new InvalidConverterSettingsException("Cannot set source document stream, source document file name is already set.");
		}
        hooks.SetQuavaLioptionsProvider(openStreamFunc);
		return this;
	}

	public IConversionBuilder FromStreamFactory(Func<ConverterSettings> func)
	{
		// A null settings factory is skipped, so any factory stored earlier stays in place.
		if (func != null)
		{
            hooks.SetQuavaLioptionsProvider(func);
		}
		return this;
	}

	public IConversionBuilder FromStreamFactory(Func<ConversionLoader, LoadOptions1> func)
	{
        hooks.SetQuavaLioptionsProvider(func);
		return this;
	}

	public IConversionBuilder FromStreamFactory(Func<ConvertContext, QuavaLioptions> func)
	{
        hooks.SetQuavaLioptionsProvider(func);
		return this;
	}

    public IConversionBuilder SaveTo(string path)
    {
        SaveRequest request = new SaveRequest();
        request.outputPath = path;
        // Only one save target is allowed: if either save provider is already set, this throws
        // before anything is stored.
        if (hooks.GetSavePageStreamProvider() != null || hooks.GetSaveStreamProvider() != null)
        {
            throw new InvalidConverterSettingsException("Saving converted document is already set.");
        }
        request.saveFormat = 0;
        hooks.SetQuavaLioptionsProvider(new Func<SaveContext, Stream>(request.CreateSaveStream));
        // Convert options built from the SaveRequest are registered only when no convert-options
        // provider was set earlier, so an earlier one is kept.
        if (hooks.GetQuavaLioptionsProvider() == null)
        {
            hooks.SetQuavaLioptionsProvider(new Func<ConvertContext, QuavaLioptions>(request.CreateQuavaLioptions));
        }
        return this;
    }

	public IConversionBuilder FromStreamFactory(Func<SaveContext, Stream> fun)
	{
		// Same single-save-target rule as SaveTo; the page-by-page overload below shares it, so
		// whole-document and per-page saving cannot be combined.
		if (hooks.GetSavePageStreamProvider() != null || hooks.GetSaveStreamProvider() != null)
		{
			throw new InvalidConverterSettingsException("Saving converted document is already set.");
		}
        hooks.SetQuavaLioptionsProvider(fun);
		return this;
	}

	public IConversionBuilder FromStreamFactory(Func<SavePageContext, Stream> fun)
	{
		if (hooks.GetSavePageStreamProvider() != null || hooks.GetSaveStreamProvider() != null)
		{
			throw new InvalidConverterSettingsException("Saving converted document is already set.");
		}
        hooks.SetQuavaLioptionsProvider(fun);
		return this;
	}

	public IConversionBuilder OnConverted(Action<ConvertedContext> fun)
	{
        hooks.SetConvertedHandler(fun);
		return this;
	}

	public IConversionBuilder OnConverted(Action<ConvertedPageContext> fun)
	{
        hooks.SetConvertedHandler(fun);
		return this;
	}

	public IConversionBuilder WithCompression(CompressionQuavaLioptions previewOptions)
	{
        hooks.SetCompressionOptions(previewOptions);
		return this;
	}

    public IConversionBuilder OnConverted(Action<Stream> fun)
    {
        hooks.SetConvertedHandler(fun);
        return this;
    }

	public IConversionBuilder Build()
	{
        hooks.SetQuavaLioptionsProvider((Func<ConvertContext, QuavaLioptions>)null);
        hooks.SetQuavaLioptionsProvider((Func<SaveContext, Stream>)null);
        hooks.SetQuavaLioptionsProvider((Func<SavePageContext, Stream>)null);
        hooks.SetCompressionOptions((CompressionQuavaLioptions)null);
        // Each default handler is created once from DelegateCache.Instance and cached in a static
        // field, so every builder reuses the same delegate for each handler type.
        hooks.SetConvertedHandler(DelegateCache.ConvertedHandler ?? (DelegateCache.ConvertedHandler = DelegateCache.Instance.Default));
        hooks.SetConvertedHandler(DelegateCache.ConvertedPageHandler ?? (DelegateCache.ConvertedPageHandler = DelegateCache.Instance.Default));
        hooks.SetConvertedHandler(DelegateCache.StreamHandler ?? (DelegateCache.StreamHandler = DelegateCache.Instance.Default));
        return this;
    }

	public ConversionHooks GetHooks()
	{
		// When the hooks report no settings provider, the shared default factory from
		// DelegateCache is created once, cached, and installed before the hooks are returned.
		if (hooks.GetSettingsProvider() == null)
		{
            hooks.SetQuavaLioptionsProvider(DelegateCache.SettingsFactory ?? (DelegateCache.SettingsFactory = DelegateCache.Instance.Default));
        }
        return hooks;
	}

    [Serializable]
    private sealed partial class DelegateCache
    {
        public static Action<ConvertedContext> ConvertedHandler;

        public static Action<ConvertedPageContext> ConvertedPageHandler;

        public static Action<Stream> StreamHandler;

        public static Func<ConverterSettings> SettingsFactory;

        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed partial class SaveRequest
    {
        /// <summary>
        /// Target path and format code captured for the save-stream and convert-option delegates
        /// that SaveTo registers.
        /// </summary>
        public string outputPath;

        public int saveFormat;
    }

    private sealed partial class SourceStreamHolder
    {
        public Func<Stream> sourceStreamFactory;
    }
}
