internal sealed partial class BaseElement2 : HtmlElementBase2, IFinalizable
{
	public new const string TagName = "base";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string href;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private LinkTarget target;

	public BaseElement2(string href, LinkTarget target)
	{
		this.href = href;
		this.target = target;
	}

	public string Href()
	{
		return href;
	}

	public void Href(string value)
	{
		href = value;
	}

	public LinkTarget Target()
	{
		return target;
	}

	public void Target(LinkTarget value)
	{
		target = value;
	}

	public override string ElementTagName
	{
		get
		{
			return TagName;
		}
	}

	public override ElementCategory Metadata
	{
		get
		{
			return ElementCategory.Metadata;
		}
	}

	/// <summary>
	/// Writes the fields into the attribute set. The href is written only when it has
	/// non-white-space content.
	/// </summary>
	public void FinalizeElement()
	{
		if (!TextDirectionHelper.IsWhiteSpaceOnly(href))
		{
			attributes.SetAttribute("href", href);
		}
		// The default self target is written only when a target attribute already exists, so an
		// explicit target is replaced and kept in step.
		if (target != LinkTarget.SelfTarget || attributes.Contains("target"))
		{
			attributes.AddOrReplace(target);
		}
	}

	protected internal override CssNodeBase Clone()
	{
		BaseElement2 @base = new BaseElement2(href, target);
		// href and target are carried by the fields and written back by FinalizeElement, so they
		// are excluded from the copy.
		AttributeCollection2.CopyExcept(GetAttributes(), @base.GetAttributes(), new string[] { "href", "target" });
		return @base;
	}

	internal static BaseElement2 FromElement(AttributeCollection2 containedAttributes)
	{
		BaseElement2 @base = new BaseElement2();
		// A null or empty attribute collection yields a default element.
		if (CollectionExtensions.IsNullOrEmpty<IPrintable>(containedAttributes))
		{
			return @base;
		}
		string text = containedAttributes.GetValue("href");
		if (text != null)
		{
			@base.Href(text);
		}
		string text2 = containedAttributes.GetValue("target");
		if (text2 != null)
		{
			LinkTarget? targetType = LinkTarget.Parse(text2);
			// A target value that fails to parse falls back to the self target.
			@base.Target(targetType.HasValue ? targetType.GetValueOrDefault() : LinkTarget.SelfTarget);
		}
		AttributeCollection2.CopyExcept(containedAttributes, @base.GetAttributes(), new string[] { "href", "target" });
		return @base;
	}
}
