/// <summary>
/// Base for writing and reading annotation nodes: shared fields go out in a fixed order through the
/// package's lazy reader, and subclasses add their own parts through abstract hooks. CreateElement
/// reads back the same keys, each optional, so a missing entry leaves the node's default. An
/// attached custom drawing is written as a nested subtree and read back from the matching child
/// entry.
/// </summary>
internal abstract class ShapeSerializer : ElementWriter2
{
	protected abstract void __na95a7a17201edae09036feb9(Annotation annotation, LazyPackageReader package);

	protected abstract void WriteTail(Annotation annotation, LazyPackageReader package);

	protected abstract void ReadAttributes(Annotation annotation, ConfigReader reader);

	protected abstract Annotation CreateNode();

	protected override void WriteElement(SceneNode node, LazyPackageReader package)
	{
		Annotation annotation = node as Annotation;
		package.GetLazyReader().cnto(StringDecoder.DecodeString(312649430), annotation.Name);
		package.GetLazyReader().cnto(StringDecoder.DecodeString(312808870), annotation.IsEnabled);
		package.GetLazyReader().cnto(StringDecoder.DecodeString(312808886), annotation.Action);
		package.GetLazyReader().cnto(StringDecoder.DecodeString(312808779), annotation.IsCustomDrawn());
		package.GetLazyReader().cnto(StringDecoder.DecodeString(312808791), annotation.RotateAngle);
		// The subclass hook runs after the shared fields and before the custom drawing and the
		// origin.
		__na95a7a17201edae09036feb9(annotation, package);
		// The drawing is written only when the custom-drawn flag is set and a drawing exists; cnti
		// opens the nested entry and cntk closes it.
		if (annotation.IsCustomDrawn() && annotation.CustomDraw != null)
		{
			package.GetLazyReader().cnti(StringDecoder.DecodeString(312808805));
			WriteNode(annotation.CustomDraw, package);
			package.GetLazyReader().cntk();
		}
		package.GetLazyReader().cntm(StringDecoder.DecodeString(312898894), annotation.Origin);
		WriteTail(annotation, package);
	}

	private void WriteNode(SceneNode node, LazyPackageReader package)
	{
		package.qze(node).WriteTo(node, package);
		// Each node is written by the object package.qze returns for it, then its children depth
		// first, then closed with cntk, so a child's entry closes before its parent's.
		CompositeNode composite = node as CompositeNode;
		if (composite != null)
		{
			WriteChildren(composite, package);
		}
		package.GetLazyReader().cntk();
	}

	private void WriteChildren(CompositeNode composite, LazyPackageReader package)
	{
		for (int i = 0; i < composite.ChildCount(); i++)
		{
			WriteNode(composite[i], package);
		}
	}

	internal void ReadCustomDraw(Annotation annotation, ConfigReader reader)
	{
		if (reader.TryGetNode(StringDecoder.DecodeString(312808805), out var element))
		{
			if (element.HasAttributes())
			{
				// A first attribute value that is not a ShapeGroup2 sets CustomDraw to null.
				annotation.CustomDraw = element.GetFirstAttributeValue() as ShapeGroup2;
			}
		}
	}

	protected override SceneNode CreateElement(ConfigReader reader)
	{
		Annotation annotation = CreateNode();
		if (reader.TryGetString(StringDecoder.DecodeString(312649430), out string name))
		{
			annotation.SetName(name);
		}
		if (reader.TryGetBool(StringDecoder.DecodeString(312808870), out var isEnabled))
		{
			annotation.IsEnabled = isEnabled;
		}
		if (reader.TryGetString(StringDecoder.DecodeString(312808886), out string action))
		{
			annotation.Action = action;
		}
		if (reader.cpta(StringDecoder.DecodeString(312808791), out var rotateAngle))
		{
			annotation.RotateAngle = rotateAngle;
		}
		if (reader.cptk(StringDecoder.DecodeString(312898894), out var origin))
		{
			annotation.Origin = origin;
		}
		ReadCustomDraw(annotation, reader);
		ReadAttributes(annotation, reader);
		return annotation;
	}
}
