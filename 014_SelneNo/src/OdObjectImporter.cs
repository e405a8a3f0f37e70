/*
 * Imports one OpenDocument XML node into an OdObject in a fixed order: the subclass's element
 * handling, then the children, then a post-import hook. By default the children go to the loader's
 * ParseChildObjects, which fills the object's Items with it as parent, and the hook does nothing.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;

internal abstract class OdObjectImporter
{
	public virtual void Import(OdContentLoader context, OdObject renderableObject, XmlNode objectNode)
	{
		ImportElement(context, renderableObject, objectNode);
		ImportChildren(context, renderableObject, objectNode);
		OnImported(context, renderableObject, objectNode);
	}

	protected abstract void ImportElement(OdContentLoader context, OdObject renderableObject, XmlNode objectNode);

	protected virtual void ImportChildren(OdContentLoader context, OdObject renderableObject, XmlNode objectNode)
	{
		context.ParseChildObjects(objectNode.ChildNodes, renderableObject.Items, renderableObject);
	}

	protected virtual void OnImported(OdContentLoader context, OdObject renderableObject, XmlNode objectNode)
	{
	}
}
