/// <summary>
/// Decorator base for document factories that keeps the wrapped factory given at construction.
/// Subclasses implement CreateDocument and can call LoadInner to pass the stream opener and options
/// getter through to that factory unchanged.
/// </summary>
internal abstract class ResourceLoaderBase : IDocumentFactory {
	#region Constructors

	protected ResourceLoaderBase(IDocumentFactory factory) {
		innerFactory = factory;
	}
	#endregion

	#region Methods

	private IDocumentFactory GetInnerFactory() {
		return innerFactory;
	}

	protected FileTypePair LoadInner(System.Func<System.IO.Stream> openStream, System.Func<GalnoRas.Viewer.Options.LoadOptions> getLoadOptions) {
		return GetInnerFactory().CreateDocument(openStream, getLoadOptions);
	}

	public abstract FileTypePair CreateDocument(System.Func<System.IO.Stream> openStream, System.Func<GalnoRas.Viewer.Options.LoadOptions> getLoadOptions);

	private readonly IDocumentFactory innerFactory;
	#endregion
}
