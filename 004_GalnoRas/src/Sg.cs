using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

/// <summary>
/// Loads GARVIRA documents.
/// </summary>
internal sealed partial class GarviraLoader: LoaderBase
{
	public static readonly IEnumerable<FileType> CanLoad = new FileType[]
	{
		SpreadsheetFileType.Garvira,
	};

	public override IConvertibleDocument CreateLoadResult(ConversionLoader loader)
	{
		// The "as" cast yields null for load options of any other type, so those are replaced with
		// default GARVIRA options rather than passed on.
		var loadOptions = loader.GetLoadOptions() as GarviraLoadOptions ?? new GarviraLoadOptions();
		return new SpreadsheetLoader3(loader.WithLoadOptions(loadOptions));
	}

	public static GarviraLoader Create(ConverterSettings settings) { return new GarviraLoader(settings); }
}

/// <summary>
/// Provides the default services.
/// </summary>
internal sealed class ServiceContainer: IServiceFactory
{
	private IFileLocator fileLocatorField;
	private DefaultLogger lookupField;
	private TextOperations textOperationsField;

	#region Dependencies

	/// <summary>
	/// Each Create method builds its object on the first call and returns that same instance on
	/// every later call.
	/// </summary>
	public IFileLocator CreateLocator()
	{
		if ((this.fileLocatorField == null))
			this.fileLocatorField = new DirectoryProvider();

		return this.fileLocatorField;
	}

	public ILookupProvider CreateLookup()
	{
		if ((this.lookupField == null))
			this.lookupField = new DefaultLogger();

		return this.lookupField;
	}

	public TextOperations CreateTextOperations()
	{
		if ((this.textOperationsField == null))
			this.textOperationsField = new PathHelper3();

		return this.textOperationsField;
	}

	#endregion
}
