/*
 * Models the HTML base element, which holds an href and a link target and reports itself as
 * metadata content. ReadAttributes builds one from a parsed attribute collection, and Clone copies
 * an existing one; both carry every other attribute across but skip href and target, because those
 * live in the fields. WriteAttributes writes the fields back out, leaving out values that match
 * their defaults.
 */
using System;
using System.Diagnostics;

internal sealed partial class BaseElement : HtmlElementBase
{
	public const string TagName = "base";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string href;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LinkTarget2 target;

	public BaseElement(string href, LinkTarget2 target)
	{
		this.href = href;
		this.target = target;
	}

	public string GetHref()
	{
		return href;
	}

	public void SetHref(string value)
	{
		href = value;
	}

	public LinkTarget2 GetTarget()
	{
		return target;
	}

	public void SetTarget(LinkTarget2 value)
	{
		target = value;
	}

	public override string ElementName()
	{
		return TagName;
	}

	public override ContentCategories Kind()
	{
		return ContentCategories.Metadata;
	}

	protected internal override void WriteAttributes(IStringAttributes attributes)
	{
		// href is written only when it is non-empty, so an empty href produces no attribute.
		if (!TextDirectionAlt.IsEmpty(href))
		{
			Attributes.Set("href", href);
		}
		// Self counts as the default and is left out, unless a target attribute is already
		// present, in which case it is still written.
		if (target != LinkTarget2.Self || Attributes.Contains("target"))
		{
			Attributes.Set(target);
		}
	}

	public override DocumentNode Clone()
	{
		BaseElement clone = new BaseElement(href, target);
		// href and target are excluded here because the constructor has already copied them.
		NamedItemCollection2.CopyExcept(GetContext(), clone.GetContext(), new string[] { "href", "target" });
		return clone;
	}

	internal static BaseElement ReadAttributes(NamedItemCollection2 attributes)
	{
		BaseElement element = new BaseElement();
		if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
		{
			return element;
		}
		string hrefValue = attributes.GetValue("href");
		if (hrefValue != null)
		{
			element.SetHref(hrefValue);
		}
		string targetValue = attributes.GetValue("target");
		if (targetValue != null)
		{
			LinkTarget2? parsed = LinkTarget2.TryParse(targetValue);
			// A target value that cannot be parsed falls back to Self instead of failing.
			element.SetTarget(parsed.HasValue ? parsed.GetValueOrDefault() : LinkTarget2.Self);
		}
		NamedItemCollection2.CopyExcept(attributes, element.GetContext(), new string[] { "href", "target" });
		return element;
	}
}
