/*
 * Models an HTML "a" element whose href and target live in private fields until
 * FireBeforeAnyAttributeChangePartialJob copies them into the shared attribute collection, while
 * the id is read and written in that collection directly. The reported node type depends on the
 * children: the anchor counts as phrasing content only when every element child is phrasing.
 * ValidateChild accepts phrasing or flow children but rejects nested anchors and interactive
 * content. CloneNode and FromAttributes copy the fields and then copy every other attribute,
 * leaving href and target to the later sync.
 */
using System;
using System.Diagnostics;

internal sealed class AnchorElement : ParentElement, IFinalizable
{
	public const string TagName = "a";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private      string hrefAtt;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private      LinkTarget targetAtt = LinkTarget.SelfTarget;

	public AnchorElement()
	{
	}

	public string GetHref()
	{
		return hrefAtt;
	}

	public void SetHref(string hrefValue)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(hrefValue))
		{
			hrefAtt = null;
			return;
		}

		hrefAtt = hrefValue;
	}

	public LinkTarget GetTarget()
	{
		return targetAtt;
	}

	public void SetTarget(LinkTarget targetValue)
	{
		targetAtt = targetValue;
	}

	public string GetId()
	{
		return attributes.GetNameAccessor().GetValue(false);
	}

	public void SetId(string idValue)
	{
		if (idValue == null)
		{
			// A null id removes the attribute rather than storing a value.
			attributes.Remove("id");
			return;
		}

		attributes.GetNameAccessor().SetValue(idValue);
	}

	public override string GetNodeName()
	{
		return "a";
	}

	public override ElementCategory GetNodeType()
	{
		bool flag;
		// With no element children the anchor counts as phrasing. Otherwise the first child
		// lacking the Phrasing flag ends the scan; for example, a flow-only child makes the result
		// Flow | Interactive.
		if (ElementChildCount() == 0)
		{
			flag = true;
		}
		else
		{
			flag = true;
			foreach (CssNodeBase child in Elements())
			{
				if ((child.GetNodeType() & ElementCategory.Phrasing) != ElementCategory.Phrasing)
				{
					flag = false;
					break;
				}
			}
		}

		if (!flag)
		{
			return ElementCategory.Flow | ElementCategory.Interactive;
		}

		return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Interactive;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.None;
	}

	public override ErrorMessage ValidateChild<T>(T childElement)
	{
		if (ValueValidator.IsNull(childElement))
		{
			throw new ArgumentNullException(nameof(childElement));
		}

		// Checked before the other rules, so a type whose direct base is CitedTimeElement is
		// accepted even if it is interactive; only the immediate base type is compared.
		if (childElement.GetType().BaseType == typeof(CitedTimeElement))
		{
			return ErrorMessage.Empty;
		}

		// Exact type match, so an anchor placed directly inside an anchor is refused before the
		// interactive check.
		if (childElement.GetType() == GetType())
		{
			return new ErrorMessage("A element cannot be nested inside other parent A element as a immediate child");
		}

		if ((childElement.GetNodeType() & ElementCategory.Interactive) == ElementCategory.Interactive)
		{
			return new ErrorMessage(string.Format("Specified element '{0}' has content category '{1}', while interactive content is prohibited for the '{2}' element", childElement.GetNodeName().ToUpperInvariant(), childElement.GetNodeType(), "a"));
		}

		// A child passes if it carries either the Phrasing or the Flow flag.
		if ((childElement.GetNodeType() & ElementCategory.Phrasing) != ElementCategory.Phrasing && (childElement.GetNodeType() & ElementCategory.Flow) != ElementCategory.Flow)
		{
			return new ErrorMessage(string.Format("Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'", new object[] { "phrasing and/or flow", "A", childElement.GetNodeName().ToUpperInvariant(), childElement.GetNodeType() }));
		}

		return ErrorMessage.Empty;
	}

	public void FireBeforeAnyAttributeChangePartialJob()
	{
		if (hrefAtt != null)
		{
			attributes.SetAttribute("href", hrefAtt);
		}
		else
		{
			// Removing when null keeps an earlier href from lingering after SetHref cleared the
			// field.
			attributes.Remove("href");
		}

		// The existing-attribute check lets a reset to SelfTarget overwrite an earlier target
		// value instead of leaving it in place.
		if (targetAtt != LinkTarget.SelfTarget || attributes.Contains("target"))
		{
			attributes.AddOrReplace(targetAtt);
		}
	}

	protected internal override CssNodeBase CloneNode()
	{
		var clone = new AnchorElement
		{
			hrefAtt = hrefAtt,
			targetAtt = targetAtt
		};
		// href and target are skipped here because the fields already hold them and the attribute
		// sync writes them.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new string[]
		{
			"href",
			"target"
		});
		return clone;
	}

	internal static AnchorElement FromAttributes(AttributeCollection2 source)
	{
		var element = new AnchorElement();
		if (CollectionExtensions.IsNullOrEmpty<IPrintable>(source))
		{
			return element;
		}

		string href = source.GetValue("href");
		if (!TextDirectionHelper.IsWhiteSpaceOnly(href))
		{
			element.hrefAtt = href;
		}

		// When Parse yields null, the element falls back to SelfTarget.
		LinkTarget? target = LinkTarget.Parse(source.GetValue("target"));
		element.targetAtt = target ?? LinkTarget.SelfTarget;
		AttributeCollection2.CopyExcept(source, element.GetAttributes(), new string[]
		{
			"href",
			"target"
		});
		return element;
	}
}
