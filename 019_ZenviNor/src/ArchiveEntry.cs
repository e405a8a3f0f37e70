/// <summary>
/// Writes and reads an XML document whose root element holds a series of entry child elements, each
/// with an optional label stored in an attribute. To write, call AddSource(IPluginHost) first,
/// because it creates the document and root and makes the root current. Each
/// AddSource(IVisitorTarget) then appends an entry and makes it current, so a following
/// AddSource(ILabelledText) labels that entry. OpenStream serializes the result. To read,
/// Visit(IPluginHost) loads the stream named at construction and passes each entry to the host's
/// active target through Accept, and Visit(ILabelledText) copies the current entry's label back.
/// </summary>
internal sealed class ArchiveEntry : XmlSerializerBase, IStreamSource2, IEntityVisitor3, EntryStream, IVisitor2 {
	private string _streamName;
	private System.Xml.XmlElement _rootElement;
	private string _entryElementName = ResourceStrings2.GetString(-923390530);
	private string _nameAttribute = ResourceStrings2.GetString(-923390581);
	internal ArchiveEntry(string streamName, IStreamStore store) : base(ResourceStrings2.GetString(-923390491), string.Empty, ResourceStrings2.GetString(-923390479), store) {
		// A null or empty streamName leaves _streamName null, and that null is what
		// Visit(IPluginHost) later passes to GetStream.
		if (!string.IsNullOrEmpty(streamName)) {
			_streamName = streamName;
		}
	}
	public string GetStreamName() {
		return _streamName;
	}
	internal System.Xml.XmlElement GetElement() {
		return _rootElement;
	}
	private void SetElement(System.Xml.XmlElement element) {
		_rootElement = element;
	}
	protected override string GetTypeAttributeName() {
		return ResourceStrings2.GetString(-923390562);
	}
	protected override string GetNameAttributeName() {
		return ResourceStrings2.GetString(-923390619);
	}
	public void AddSource(IVisitorTarget target) {
		// Without a prior AddSource(IPluginHost) there is no root, so this throws instead of
		// creating a detached entry.
		if (GetElement() == null) {
			throw new System.Exception(ResourceStrings2.GetString(-923388091));
		}
		System.Xml.XmlElement element = GetDocument().CreateElement(GetPrefix(), _entryElementName, GetNamespaceUri());
		GetElement().AppendChild(element);
		SetCurrentElement(element);
	}
	public void AddSource(ILabelledText text) {
		if (GetCurrentElement() == null || text == null) {
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		if (!string.IsNullOrEmpty(text.GetLabel())) {
			GetCurrentElement().SetAttribute(_nameAttribute, text.GetLabel());
		}
	}
	public bool Visit(ILabelledText text) {
		if (GetCurrentElement() == null || text == null) {
			return false;
		}
		text.SetLabel(GetAttributeValue(GetCurrentElement(), _nameAttribute));
		return true;
	}
	public void AddSource(IPluginHost host) {
		if (host == null) {
			throw new System.Exception(ResourceStrings2.GetString(-923388130));
		}
		SetDocument(new System.Xml.XmlDocument());
		SetElement(GetDocument().CreateElement(GetPrefix(), GetName7(), GetNamespaceUri()));
		SetCurrentElement(GetElement());
		GetDocument().AppendChild(GetElement());
	}
	public System.IO.Stream OpenStream() {
		if (GetDocument() == null) {
			return null;
		}
		System.IO.MemoryStream stream = new System.IO.MemoryStream();
		GetDocument().Save(stream);
		stream.Flush();
		// Rewinds to position 0 so the caller reads the saved XML from its start; the stream is
		// not disposed here.
		stream.Position = 0L;
		return stream;
	}
	public bool Visit(IPluginHost host) {
		if (host == null) {
			return false;
		}
		if (GetContext() == null) {
			return false;
		}
		try {
			host.SetStream(GetContext().GetStream(_streamName));
			if (host.GetStream() == null) {
				return false;
			}
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			// With no resolver, external DTDs or entities referenced by the input are not fetched
			// while loading.
			document.XmlResolver = null;
			document.Load(host.GetStream());
			SetElement(document.DocumentElement);
			if (GetElement() == null) {
				return false;
			}
			SetPrefix(GetElement().Prefix);
			SetName(GetElement().LocalName);
			SetNamespaceUri(GetElement().NamespaceURI);
			foreach (System.Xml.XmlElement child in GetElement().ChildNodes) {
				if (child.LocalName == _entryElementName) {
					IVisitorTarget target;
					SetCurrentElement(child);
					target = host.GetActive();
					target.Accept((EntryStream)this);
					// One leaf target stops the whole read with false, even when earlier entries
					// were already added to the host.
					if (target.IsLeaf()) {
						return false;
					}
					host.AddItem(target);
				}
			}
			// Restores the root as the current element, so later calls act on the root rather than
			// the last entry visited.
			SetCurrentElement(GetElement());
		} catch {
			return false;
		}
		// Any exception above returns false, and success also needs the host to hold at least one
		// item.
		return host.GetItems().Count > 0;
	}
	public override void Visit35(INamedElement element) {
	}
	public override bool Visit(INamedElement element) {
		return true;
	}
}
