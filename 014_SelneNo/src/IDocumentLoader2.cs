/*
 * Declares loading of rule containers from a URI string, a BaseNode or a Stream, alongside getters
 * for options, metadata and state, listener registration, and paired getters and setters for cache
 * and theme. Base location and source name are set through SetLocation and SetSourceName, and the
 * contract leaves their effect on Load to implementations.
 */
using System.Collections.Generic;
using System.IO;

internal interface IDocumentLoader2
{
	IPropertyContainer GetOptions();

	IResourceDescriptor GetMetadata();

	void AddListener(IChangeListener value);

	void RemoveListener(IChangeListener value);

	EventListenerBase GetCache();

	void SetCache(EventListenerBase value);

	IObjectTable GetTheme();

	void SetTheme(IObjectTable value);

	IRuleContainer Load(string uri);

	IRuleContainer Load(BaseNode resourceLocation);

	IRuleContainer Load(Stream stream);

	IRuleContainer LoadWith(string baseUri, BaseNode resourceLocation);

	IStringList CreateEntry(string baseUri, BaseNode resourceLocation);

	IStringList CreateNode(IDocumentContainer clipPath);

	void Apply(IPropertyContainer filter);

	void Apply(IDocumentContainer path);

	ILookupIndex GetRenderer(IDocumentContainer path);

	IPropertyBag2 GetState();

	void SetLocation(string baseUri);

	void SetSourceName(string basePath);

	/// <summary>
	/// The mapping dictionary is keyed by PseudoElementKind, the same key type that IsSupported
	/// checks.
	/// </summary>
	Dictionary<PseudoElementKind, ItemTable> GetMappings();

	int GetPropertyIndex(CssProperty property);

	bool IsSupported(PseudoElementKind kind);
}
