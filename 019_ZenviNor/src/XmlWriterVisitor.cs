/// <summary>
/// Writes and reads an XML document for a nested model: a root holding header elements with blocks,
/// section elements with sources, group elements with surfaces that hold sinks and folders, and
/// container elements with lines, with name, text and title attributes set on whichever element is
/// current. Add(IEditableStream) must run first, because it creates the document and the root that
/// later Adds require; second-level Adds set the header, section, group or container field their
/// children need. The ReadChildren overloads walk a loaded document likewise, setting those fields
/// and the current element before each object reads itself through this visitor.
/// </summary>
internal sealed class XmlWriterVisitor : XmlSerializerBase, IVisitor5, IEntityVisitor3, IEntityVisitor2, IVisitor2
{
	/// <summary>
	/// Element and attribute names come from resources; streamName is also the key the document is
	/// loaded under, and the constructor may replace it.
	/// </summary>
	private string streamName = ResourceStrings2.GetString(-923389371);
	private string headerName = ResourceStrings2.GetString(-923389358);
	private string sectionName = ResourceStrings2.GetString(-923389407);
	private string groupName = ResourceStrings2.GetString(-923389390);
	private string containerName = ResourceStrings2.GetString(-923389437);
	private string lineName = ResourceStrings2.GetString(-923389424);
	private string blockName = ResourceStrings2.GetString(-923388945);
	private string sourceName = ResourceStrings2.GetString(-923388929);
	private string surfaceName = ResourceStrings2.GetString(-923388991);
	private string sinkName = ResourceStrings2.GetString(-923391387);
	private string folderName = ResourceStrings2.GetString(-923388973);
	private string nameAttribute = ResourceStrings2.GetString(-923388967);
	private string textAttribute = ResourceStrings2.GetString(-923390909);
	private string titleAttribute = ResourceStrings2.GetString(-923389015);
	/// <summary>
	/// Each field holds the most recent element of its level; children are appended to these, so
	/// each must be set before its child Adds run.
	/// </summary>
	private System.Xml.XmlElement root;
	private System.Xml.XmlElement header;
	private System.Xml.XmlElement section;
	private System.Xml.XmlElement group;
	private System.Xml.XmlElement container;
	private System.Xml.XmlElement sequence;
	private System.Xml.XmlElement item;
	internal XmlWriterVisitor(string name, IStreamStore store)
		: base(ResourceStrings2.GetString(-923400075), ResourceStrings2.GetString(-923391756), ResourceStrings2.GetString(-923391207), store)
	{
		// A null or empty name keeps the resource default stream name.
		if (!string.IsNullOrEmpty(name))
		{
			this.streamName = name;
		}
	}
	public string GetStreamName()
	{
		return this.streamName;
	}
	internal System.Xml.XmlElement Root()
	{
		return this.root;
	}
	private void SetRoot(System.Xml.XmlElement value)
	{
		this.root = value;
	}
	internal System.Xml.XmlElement Header()
	{
		return this.header;
	}
	private void SetHeader(System.Xml.XmlElement value)
	{
		this.header = value;
	}
	internal System.Xml.XmlElement Section()
	{
		return this.section;
	}
	private void SetSection(System.Xml.XmlElement value)
	{
		this.section = value;
	}
	internal System.Xml.XmlElement Group()
	{
		return this.group;
	}
	private void SetGroup(System.Xml.XmlElement value)
	{
		this.group = value;
	}
	internal System.Xml.XmlElement Container()
	{
		return this.container;
	}
	private void SetContainer(System.Xml.XmlElement value)
	{
		this.container = value;
	}
	internal System.Xml.XmlElement Sequence()
	{
		return this.sequence;
	}
	private void SetSequence(System.Xml.XmlElement value)
	{
		this.sequence = value;
	}
	internal System.Xml.XmlElement Item()
	{
		return this.item;
	}
	private void SetItem(System.Xml.XmlElement value)
	{
		this.item = value;
	}
	/// <summary>
	/// Requires a header from Add(IBlockCollection); the new block element becomes current so
	/// attributes written next land on it.
	/// </summary>
	public void Add(IMixedVisitor sbLayers)
	{
		if (this.Header() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923389050));
		}
		System.Xml.XmlElement xmlElement = base.GetDocument().CreateElement(base.GetPrefix(), this.blockName, base.GetNamespaceUri());
		this.Header().AppendChild(xmlElement);
		base.SetCurrentElement(xmlElement);
	}
	/// <summary>
	/// Each call appends a new section to the root and makes it the target for later sources.
	/// </summary>
	public void Add(IItemCollection drawingObjects)
	{
		if (this.Root() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923389099));
		}
		this.SetSection(base.GetDocument().CreateElement(base.GetPrefix(), this.sectionName, base.GetNamespaceUri()));
		this.Root().AppendChild(this.Section());
	}
	/// <summary>
	/// Sources go under the latest section and become current for their attributes.
	/// </summary>
	public void Add(ISourcedNode sbArc)
	{
		if (this.Section() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923389153));
		}
		System.Xml.XmlElement xmlElement = base.GetDocument().CreateElement(base.GetPrefix(), this.sourceName, base.GetNamespaceUri());
		this.Section().AppendChild(xmlElement);
		base.SetCurrentElement(xmlElement);
	}
	/// <summary>
	/// The surface becomes both current and the sequence, so later sinks and folders nest inside
	/// this surface.
	/// </summary>
	public void Add(IDrawingSurface2 sbCircle)
	{
		if (this.Group() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388766));
		}
		System.Xml.XmlElement xmlElement = base.GetDocument().CreateElement(base.GetPrefix(), this.surfaceName, base.GetNamespaceUri());
		this.Group().AppendChild(xmlElement);
		base.SetCurrentElement(xmlElement);
		this.SetSequence(xmlElement);
	}
	/// <summary>
	/// Requires a surface from Add(IDrawingSurface2); the sink becomes current.
	/// </summary>
	public void Add(ISourceSink ellipse)
	{
		if (this.Sequence() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388811));
		}
		System.Xml.XmlElement xmlElement = base.GetDocument().CreateElement(base.GetPrefix(), this.sinkName, base.GetNamespaceUri());
		this.Sequence().AppendChild(xmlElement);
		base.SetCurrentElement(xmlElement);
	}
	/// <summary>
	/// Throws when there is no current element or header is null; a null or empty text writes no
	/// attribute, leaving any earlier one untouched.
	/// </summary>
	public void Add(INamedText header)
	{
		if (this.GetCurrentElement() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		INamedText namedText = header;
		if (namedText == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		INamedText namedText2 = header;
		if (string.IsNullOrEmpty(namedText2.GetText()))
		{
			return;
		}
		this.GetCurrentElement().SetAttribute(this.textAttribute, header.GetText());
	}
	/// <summary>
	/// The folder becomes current, is stored as item, and is handed to the base as its sequence
	/// element.
	/// </summary>
	public void Add(FolderNode textObjects)
	{
		if (this.Sequence() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388878));
		}
		System.Xml.XmlElement xmlElement = base.GetDocument().CreateElement(base.GetPrefix(), this.folderName, base.GetNamespaceUri());
		this.Sequence().AppendChild(xmlElement);
		base.SetCurrentElement(xmlElement);
		this.SetItem(xmlElement);
		base.SetSequenceElement(this.Item());
	}
	/// <summary>
	/// Starts a fresh XmlDocument, discarding any earlier one, and creates the root from the base's
	/// prefix, GetName7 and namespace; the root becomes both current and the base's group element.
	/// </summary>
	public void Add(IEditableStream docx)
	{
		if (docx == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388430));
		}
		base.SetDocument(new System.Xml.XmlDocument());
		this.SetRoot(base.GetDocument().CreateElement(base.GetPrefix(), base.GetName7(), base.GetNamespaceUri()));
		base.SetCurrentElement(this.Root());
		base.SetGroupElement(this.Root());
		base.GetDocument().AppendChild(this.Root());
	}
	/// <summary>
	/// Header and group levels hang directly off the root; a repeat call appends another element
	/// and retargets the field.
	/// </summary>
	public void Add(IBlockCollection sbBlocks)
	{
		if (this.Root() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388453));
		}
		this.SetHeader(base.GetDocument().CreateElement(base.GetPrefix(), this.headerName, base.GetNamespaceUri()));
		this.Root().AppendChild(this.Header());
	}
	/// <summary>
	/// Each group becomes the parent for surfaces added afterwards.
	/// </summary>
	public void Add(CadEntity layers)
	{
		if (this.Root() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388572));
		}
		this.SetGroup(base.GetDocument().CreateElement(base.GetPrefix(), this.groupName, base.GetNamespaceUri()));
		this.Root().AppendChild(this.Group());
	}
	/// <summary>
	/// The container also becomes current, so attributes written next land on the container
	/// element.
	/// </summary>
	public void Add(Element3 polyline)
	{
		if (this.Root() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388626));
		}
		this.SetContainer(base.GetDocument().CreateElement(base.GetPrefix(), this.containerName, base.GetNamespaceUri()));
		base.SetCurrentElement(this.Container());
		this.Root().AppendChild(this.Container());
	}
	/// <summary>
	/// Follows the same rules as the text overload, writing the title attribute.
	/// </summary>
	public void Add(ITitled4 enlArch)
	{
		if (this.GetCurrentElement() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		ITitled4 titled = enlArch;
		if (titled == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		ITitled4 titled2 = enlArch;
		if (string.IsNullOrEmpty(titled2.GetTitle()))
		{
			return;
		}
		this.GetCurrentElement().SetAttribute(this.titleAttribute, enlArch.GetTitle());
	}
	/// <summary>
	/// Each line element is created as current first, then appended under the latest container.
	/// </summary>
	public void Add(IPathEntity line)
	{
		if (this.Container() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923388172));
		}
		base.SetCurrentElement(base.GetDocument().CreateElement(base.GetPrefix(), this.lineName, base.GetNamespaceUri()));
		this.Container().AppendChild(this.GetCurrentElement());
	}
	/// <summary>
	/// Returns null before any document exists; otherwise it saves into a new MemoryStream rewound
	/// to position 0, so the caller reads from the start and owns disposing it.
	/// </summary>
	public System.IO.Stream OpenStream()
	{
		if (base.GetDocument() == null)
		{
			return null;
		}
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		base.GetDocument().Save(memoryStream);
		memoryStream.Flush();
		memoryStream.Position = 0L;
		return memoryStream;
	}
	/// <summary>
	/// Loads the document stored under streamName from the base context into docx's stream; returns
	/// false for a null docx, no context, no stream, no root element, or any exception while
	/// loading.
	/// </summary>
	public bool ReadChildren(IEditableStream docx)
	{
		bool result;
		if (docx == null)
		{
			result = false;
		}
		else if (base.GetContext() == null)
		{
			result = false;
		}
		else
		{
			try
			{
				docx.SetStream(base.GetContext().GetStream(this.streamName));
				if (docx.GetStream() == null)
				{
					result = false;
				}
				else
				{
					System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
					// With no resolver, DTDs and external entities referenced by the file are not
					// fetched.
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(docx.GetStream());
					this.SetRoot(xmlDocument.DocumentElement);
					if (this.Root() == null)
					{
						result = false;
					}
					else
					{
						// After this, elements created in this class use the loaded root's prefix
						// and namespace.
						base.SetPrefix(this.Root().Prefix);
						base.SetName(this.Root().LocalName);
						base.SetNamespaceUri(this.Root().NamespaceURI);
						base.SetGroupElement(this.Root());
						base.SetCurrentElement(this.Root());
						result = true;
					}
				}
			}
			catch
			{
				result = false;
			}
		}
		return result;
	}
	/// <summary>
	/// Visits the children of every section under the root: each becomes current, then the item
	/// from GetLastItem reads itself through this visitor, and HasChanges true aborts with false.
	/// Otherwise the result is true only when the collection ends non-empty, so a file without
	/// sources gives false.
	/// </summary>
	public bool ReadChildren(IItemCollection drawingObjects)
	{
		bool result;
		if (drawingObjects == null)
		{
			result = false;
		}
		else if (this.Root() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Root().ChildNodes)
			{
				// Child nodes are cast straight to XmlElement, so these loops expect element
				// children only.
				System.Xml.XmlElement xmlElement = (System.Xml.XmlElement)obj;
				if (xmlElement.LocalName == this.sectionName)
				{
					foreach (object obj2 in xmlElement.ChildNodes)
					{
						System.Xml.XmlElement elementObject = (System.Xml.XmlElement)obj2;
						base.SetCurrentElement(elementObject);
						ISourcedNode sourcedNode = drawingObjects.GetLastItem();
						sourcedNode.AddSource((IEntityVisitor2)this);
						if (sourcedNode.HasChanges())
						{
							result = false;
							return result;
						}
						drawingObjects.Add(sourcedNode);
					}
				}
			}
			result = (drawingObjects.Count > 0);
		}
		return result;
	}
	/// <summary>
	/// Walks header children the same way: a block reporting IsHandled true aborts, and the result
	/// is true only if the collection holds any block.
	/// </summary>
	public bool ReadChildren(IBlockCollection sbBlocks)
	{
		bool result;
		if (sbBlocks == null)
		{
			result = false;
		}
		else if (this.Root() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Root().ChildNodes)
			{
				System.Xml.XmlElement xmlElement = (System.Xml.XmlElement)obj;
				if (xmlElement.LocalName == this.headerName)
				{
					foreach (object obj2 in xmlElement.ChildNodes)
					{
						System.Xml.XmlElement elementObject = (System.Xml.XmlElement)obj2;
						base.SetCurrentElement(elementObject);
						IMixedVisitor block = sbBlocks.GetLastBlock();
						block.Accept((IEntityVisitor2)this);
						if (block.IsHandled())
						{
							result = false;
							return result;
						}
						sbBlocks.Add(block);
					}
				}
			}
			result = (sbBlocks.Count > 0);
		}
		return result;
	}
	/// <summary>
	/// Walks every child of the current group without checking names; each becomes both current and
	/// the sequence before the surface from GetItem reads itself.
	/// </summary>
	public bool ReadChildren(CadEntity layers)
	{
		bool result;
		if (layers == null)
		{
			result = false;
		}
		else if (this.Group() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Group().ChildNodes)
			{
				System.Xml.XmlElement elementObject = (System.Xml.XmlElement)obj;
				base.SetCurrentElement(elementObject);
				this.SetSequence(elementObject);
				IDrawingSurface2 surface = layers.GetItem();
				surface.Add((IEntityVisitor2)this);
				// IsReadOnly true stops the walk and fails; surfaces already added stay in layers.
				if (surface.IsReadOnly())
				{
					result = false;
					return result;
				}
				layers.Add(surface);
			}
			result = (layers.Count > 0);
		}
		return result;
	}
	/// <summary>
	/// Only the first sink under the sequence is made current; later sinks are never visited by
	/// this overload.
	/// </summary>
	public bool ReadChildren(ISourceSink ellipse)
	{
		bool result;
		if (ellipse == null)
		{
			result = false;
		}
		else if (this.Sequence() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Sequence().ChildNodes)
			{
				System.Xml.XmlElement xmlElement = (System.Xml.XmlElement)obj;
				if (xmlElement.LocalName == this.sinkName)
				{
					base.SetCurrentElement(xmlElement);
					result = true;
					return result;
				}
			}
			result = false;
		}
		return result;
	}
	/// <summary>
	/// Copies the current element's text attribute onto header via GetAttributeValue; returns false
	/// only when there is no current element or header is null.
	/// </summary>
	public bool ReadChildren(INamedText header)
	{
		if (this.GetCurrentElement() == null)
		{
			return false;
		}
		INamedText namedText = header;
		if (namedText == null)
		{
			return false;
		}
		namedText.SetText(base.GetAttributeValue(this.GetCurrentElement(), this.textAttribute));
		return true;
	}
	/// <summary>
	/// Works like the text overload, but for the title attribute.
	/// </summary>
	public bool ReadChildren(ITitled4 header)
	{
		if (this.GetCurrentElement() == null)
		{
			return false;
		}
		ITitled4 titled = header;
		if (titled == null)
		{
			return false;
		}
		titled.SetTitle(base.GetAttributeValue(this.GetCurrentElement(), this.titleAttribute));
		return true;
	}
	/// <summary>
	/// Finds the first folder under the sequence and makes it the item and base sequence element,
	/// without changing the current element; returns false if there is none.
	/// </summary>
	public bool ReadChildren(IPackageReader zniText)
	{
		bool result;
		if (zniText == null)
		{
			result = false;
		}
		else if (this.Sequence() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Sequence().ChildNodes)
			{
				System.Xml.XmlElement xmlElement = (System.Xml.XmlElement)obj;
				if (xmlElement.LocalName == this.folderName)
				{
					this.SetItem(xmlElement);
					this.SetSequenceElement(this.Item());
					result = true;
					return result;
				}
			}
			result = false;
		}
		return result;
	}
	/// <summary>
	/// Each group element under the root is stored as Group before its entity reads itself, since
	/// ReadChildren(CadEntity) walks whatever Group holds; IsEnabled true aborts with false.
	/// </summary>
	public bool ReadChildren(ITextRunCollection sbLayers)
	{
		bool result;
		if (sbLayers == null)
		{
			result = false;
		}
		else if (this.Root() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Root().ChildNodes)
			{
				System.Xml.XmlElement elementObject = (System.Xml.XmlElement)obj;
				if (elementObject.LocalName == this.groupName)
				{
					this.SetGroup(elementObject);
					CadEntity entity = sbLayers.GetLastRun();
					entity.Accept((IEntityVisitor2)this);
					if (entity.IsEnabled())
					{
						result = false;
						return result;
					}
					sbLayers.Add(entity);
				}
			}
			result = (sbLayers.Count > 0);
		}
		return result;
	}
	/// <summary>
	/// Each container element under the root becomes Container and current before a dequeued
	/// Element3 reads itself, since ReadChildren(Element3) walks the stored container; IsRejected
	/// true aborts with false.
	/// </summary>
	public bool ReadChildren(IErpCollection sbPrimitives)
	{
		bool result;
		if (sbPrimitives == null)
		{
			result = false;
		}
		else if (this.Root() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Root().ChildNodes)
			{
				System.Xml.XmlElement elementObject = (System.Xml.XmlElement)obj;
				if (elementObject.LocalName == this.containerName)
				{
					this.SetContainer(elementObject);
					base.SetCurrentElement(elementObject);
					Element3 element = sbPrimitives.Dequeue();
					element.Accept((IEntityVisitor2)this);
					if (element.IsRejected())
					{
						result = false;
						return result;
					}
					sbPrimitives.Add(element);
				}
			}
			result = (sbPrimitives.Count > 0);
		}
		return result;
	}
	/// <summary>
	/// Each container child becomes current before the path from GetLastChild reads itself;
	/// IsReadOnly true fails, and otherwise the result is true only if polyline ends with a nonzero
	/// Count.
	/// </summary>
	public bool ReadChildren(Element3 polyline)
	{
		bool result;
		if (polyline == null)
		{
			result = false;
		}
		else if (this.Container() == null)
		{
			result = false;
		}
		else
		{
			foreach (object obj in this.Container().ChildNodes)
			{
				System.Xml.XmlElement elementObject = (System.Xml.XmlElement)obj;
				base.SetCurrentElement(elementObject);
				IPathEntity path = polyline.GetLastChild();
				path.Add((IEntityVisitor2)this);
				if (path.IsReadOnly())
				{
					result = false;
					return result;
				}
				polyline.Add(path);
			}
			result = (polyline.Count > 0);
		}
		return result;
	}
	/// <summary>
	/// Writes the name attribute under the same rules as Add(INamedText): throws without a current
	/// element or with a null argument, and skips empty names.
	/// </summary>
	public override void Visit35(INamedElement cswInfo)
	{
		if (this.GetCurrentElement() == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		INamedElement named = cswInfo;
		if (named == null)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923386701));
		}
		INamedElement named2 = cswInfo;
		if (string.IsNullOrEmpty(named2.GetName()))
		{
			return;
		}
		this.GetCurrentElement().SetAttribute(this.nameAttribute, cswInfo.GetName());
	}
	/// <summary>
	/// Reads the current element's name attribute into cswInfo; returns false only when there is no
	/// current element or cswInfo is null.
	/// </summary>
	public override bool Visit(INamedElement cswInfo)
	{
		if (this.GetCurrentElement() == null)
		{
			return false;
		}
		INamedElement named = cswInfo;
		if (named == null)
		{
			return false;
		}
		named.SetName(base.GetAttributeValue(this.GetCurrentElement(), this.nameAttribute));
		return true;
	}
}
