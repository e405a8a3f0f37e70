/*
 * Saves a list of items to an XML stream and loads them back from a named stream in an
 * IStreamStore. Writing must begin with Visit(IItemStore), which creates the document and root.
 * Each Visit(IConstrainable) appends an item element and makes it current, the name, text and
 * title visits add non-empty values as attributes, and GetStream serialises the result. Reading
 * starts with Matches(IItemStore), which makes each item element current in turn for the store's
 * first item. The name, text and title Matches overloads then copy those attributes back.
 */
using System;
using System.IO;
using System.Xml;

internal sealed class XmlSettingsElement2 : XmlSerializerBase, IEntityStreamVisitor, IEntityVisitor3, ITypeMatcher, IVisitor2
{
	private XmlElement rootElement;

	private string streamName = ResourceStrings2.GetString(-923388413);

	private string itemElementName = ResourceStrings2.GetString(-923388390);

	private string titleAttribute = ResourceStrings2.GetString(-923391387);

	private string nameAttribute = ResourceStrings2.GetString(-923311213);

	private string textAttribute = ResourceStrings2.GetString(-923311257);

	/// <summary>
	/// A null or empty name keeps the default stream name from the resource string.
	/// </summary>
	internal XmlSettingsElement2(string name, IStreamStore context) : base(ResourceStrings2.GetString(-923387928), string.Empty, ResourceStrings2.GetString(-923388334), context)
	{
		if (!string.IsNullOrEmpty(name))
		{
			this.streamName = name;
		}
	}

	public string GetName()
	{
		return this.streamName;
	}

	internal XmlElement GetElement()
	{
		return this.rootElement;
	}

	private void SetElement(XmlElement value)
	{
		this.rootElement = value;
	}

	public void Visit(IConstrainable item)
	{
		if (this.GetElement() == null)
		{
			// A root element exists only after Visit(IItemStore) or a successful
			// Matches(IItemStore), so item elements can't be added before one of those.
			throw new Exception(ResourceStrings2.GetString(-923387964));
		}
		XmlElement xmlElement = this.GetDocument().CreateElement(this.GetPrefix(), this.itemElementName, this.GetNamespaceUri());
		this.GetElement().AppendChild(xmlElement);
		this.SetCurrentElement(xmlElement);
	}

	public void Visit(INamedValue value)
	{
		if (this.GetCurrentElement() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923386701));
		}
		if (value == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923386701));
		}
		// Null or empty names are skipped, so no empty attribute is written.
		if (string.IsNullOrEmpty(value.GetName()))
		{
			return;
		}
		this.GetCurrentElement().SetAttribute(this.nameAttribute, value.GetName());
	}

	public void Visit(IStringAccessor value)
	{
		if (this.GetCurrentElement() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923386701));
		}
		if (value == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923386701));
		}
		if (string.IsNullOrEmpty(value.GetText()))
		{
			return;
		}
		this.GetCurrentElement().SetAttribute(this.textAttribute, value.GetText());
	}

	public bool Matches(INamedValue value)
	{
		if (this.GetCurrentElement() == null)
		{
			return false;
		}
		if (value == null)
		{
			return false;
		}
		// Returns true whenever an element and a value exist, and passes on whatever
		// GetAttributeValue gives for a missing attribute.
		value.SetName6(this.GetAttributeValue(this.GetCurrentElement(), this.nameAttribute));
		return true;
	}

	public bool Matches(IStringAccessor value)
	{
		if (this.GetCurrentElement() == null)
		{
			return false;
		}
		if (value == null)
		{
			return false;
		}
		value.__n7ad3cee5585f69aca8decce8(this.GetAttributeValue(this.GetCurrentElement(), this.textAttribute));
		return true;
	}

	public void Visit(IKeyed value)
	{
		if (this.GetCurrentElement() == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923386701));
		}
		if (value == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923386701));
		}
		if (string.IsNullOrEmpty(value.__n6d452ad26258ccfe5a648e5a()))
		{
			return;
		}
		this.GetCurrentElement().SetAttribute(this.titleAttribute, value.__n6d452ad26258ccfe5a648e5a());
	}

	public void Visit(IItemStore store)
	{
		if (store == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923388004));
		}
		// Each call discards any previous document and starts a new one with the prefix, name and
		// namespace held by the base class.
		this.SetDocument(new XmlDocument());
		this.SetElement(this.GetDocument().CreateElement(this.GetPrefix(), this.GetName7(), this.GetNamespaceUri()));
		this.SetCurrentElement(this.GetElement());
		this.GetDocument().AppendChild(this.GetElement());
	}

	public Stream GetStream()
	{
		if (this.GetDocument() == null)
		{
			return null;
		}
		MemoryStream memoryStream = new MemoryStream();
		this.GetDocument().Save(memoryStream);
		memoryStream.Flush();
		// The position is reset to 0 so the caller reads from the start. The caller owns the new
		// stream.
		memoryStream.Position = 0L;
		return memoryStream;
	}

	public bool Matches(IItemStore store)
	{
		if (store == null)
		{
			return false;
		}
		if (this.GetContext() == null)
		{
			return false;
		}
		try
		{
			store.SetStream(this.GetContext().GetStream(this.streamName));
			if (store.GetStream() == null)
			{
				return false;
			}
			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, loading does not fetch external resources that the document
			// references.
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(store.GetStream());
			this.SetElement(xmlDocument.DocumentElement);
			if (this.GetElement() == null)
			{
				return false;
			}
			// Prefix, name and namespace are taken from the loaded root so a later save reuses
			// them.
			this.SetPrefix(this.GetElement().Prefix);
			this.SetName(this.GetElement().LocalName);
			this.SetNamespaceUri(this.GetElement().NamespaceURI);
			// The cast to XmlElement fails on non-element children such as comments, and the catch
			// below turns that into false.
			foreach (XmlElement xmlElement in this.GetElement().ChildNodes)
			{
				if (xmlElement.LocalName == this.itemElementName)
				{
					this.SetCurrentElement(xmlElement);
					// Each matching element is paired with the store's current first item, which
					// is removed afterwards so the next element meets the next item. An item that
					// reports IsConstrained stops loading with false.
					IConstrainable item = store.First();
					item.SetConstraint((ITypeMatcher)this);
					if (item.IsConstrained())
					{
						return false;
					}
					store.Remove(item);
				}
			}
			this.SetCurrentElement(this.GetElement());
		}
		catch
		{
			return false;
		}
		// Success requires the store's __nd6b595188ccda793b9fa73de collection to still hold at
		// least one entry.
		return store.__nd6b595188ccda793b9fa73de().Count > 0;
	}

	public bool Matches(IKeyed value)
	{
		if (this.GetCurrentElement() == null)
		{
			return false;
		}
		if (value == null)
		{
			return false;
		}
		value.SetTitle(this.GetAttributeValue(this.GetCurrentElement(), this.titleAttribute));
		return true;
	}

	public override void Visit35(INamedElement element)
	{
	}

	/// <summary>
	/// Every named element is accepted, and Visit35 above does nothing.
	/// </summary>
	public override bool Visit(INamedElement element)
	{
		return true;
	}
}
