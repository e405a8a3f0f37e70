/*
 * Wraps a typed document node in a host tree and serializes its child elements as CSS text.
 * Context, Document and SetDocument are passed up to the parent host, so the cascade and document
 * come from the tree's root. Before an element child is written, every descendant gets one inline
 * style attribute built from the matching stylesheet rules in the cascade. Within that attribute,
 * later rules override earlier ones and any existing inline style is applied last. Filter helpers
 * look only at direct children of the wrapped element.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Serialization;

internal abstract class ModelNode<T0> : IWordsDocumentHost where T0 : DocumentNode, new()
{
	protected readonly T0 Element;

	protected readonly IWordsDocumentHost Parent;

	/// <summary>
	/// Only the constructors that take an element create this list.
	/// </summary>
	protected readonly List<IWordsDocumentHost> Children;

	protected ModelNode()
	{
		Element = new T0();
	}

	protected ModelNode(IWordsDocumentHost parent)
	{
		Parent = parent;
		// The parent merges a fresh T0 and the cast assumes Merge returns a T0; otherwise an
		// InvalidCastException is thrown.
		Element = (T0)parent.Merge(new T0());
	}

	protected ModelNode(T0 element)
	{
		Element = element;
		Children = new List<IWordsDocumentHost>();
	}

	protected ModelNode(T0 element, IWordsDocumentHost parent)
		: this(element)
	{
		Parent = parent;
		Children = new List<IWordsDocumentHost>();
	}

	internal virtual string GetText()
	{
		return string.Empty;
	}

	/// <summary>
	/// Parent is null for nodes built with the parameterless or element-only constructor, so such
	/// roots must override these delegating members.
	/// </summary>
	public virtual CssTextCollection Context()
	{
		return Parent.Context();
	}

	public virtual ZenbeMex.Document Document()
	{
		return Parent.Document();
	}

	public virtual void SetDocument(ZenbeMex.Document newDoc)
	{
		Parent.SetDocument(newDoc);
	}

	public virtual HierarchyNode Find(DocumentKind2 kind)
	{
		return TypedNode<T0>.Create(Element, kind);
	}

	public virtual void Append(StringBuilder output, DocumentKind2 kind)
	{
		// Writes nothing unless the typed wrapper reports a child at the requested level.
		if (!Find(kind).HasChildAtLevel(kind))
		{
			return;
		}
		WriteElements(output);
	}

	public virtual void Apply(DocumentKind2 kind)
	{
	}

	private static void ApplyAttributeToOutputStyle(CssDeclarationBlock elementStyle, InlineStyle outputStyleAttribute)
	{
		if (outputStyleAttribute == null)
		{
			throw new System.ArgumentNullException("outputStyleAttribute", "Internal error - Attribute cannot be NULL");
		}
		if (elementStyle == null)
		{
			return;
		}
		// AddOrReplace lets a later declaration of the same property overwrite an earlier one, so
		// call order sets precedence.
		foreach (IValueItem item in elementStyle)
		{
			if (!item.PropertyName().Equals("line-height"))
			{
				outputStyleAttribute.Declarations().AddOrReplace(item);
				continue;
			}
			LineHeight2 lineHeight = (LineHeight2)item;
			if (!lineHeight.IsPercent())
			{
				outputStyleAttribute.Declarations().AddOrReplace(item);
			}
			else
			{
				// Percent line heights are divided by 1.1666666666666667. For example, 140%
				// becomes 120%. Other line heights are copied unchanged.
				outputStyleAttribute.Declarations().AddOrReplace((IValueItem)LineHeight2.FromLength(Length.FromValueWithUnit(lineHeight.GetLength().FloatValue / 1.1666666666666667, Length.Unit.Percent)));
			}
		}
	}

	internal static void WriteCss(StringBuilder result, ICssValue element)
	{
		if (element != null)
		{
			HtmlSerializerSettings serializerSettings = new HtmlSerializerSettings();
			serializerSettings.SetHtmlAttributeQuoteType(QuoteType.DoubleQuote);
			serializerSettings.SetStyleAttributeQuoteType(QuoteType.SingleQuote);
			serializerSettings.SetLinesBetweenEnabled(false);
			serializerSettings.SetTagRenderingCase(TagRenderingCase.LowerCase);
			// The StringWriter wraps the caller's builder, so the CSS is appended directly to
			// result.
			using (StringWriter textWriter = new StringWriter(result))
			{
				element.WriteCss((IStringAttributes)serializerSettings, textWriter);
			}
		}
	}

	private static void ApplyCascadeToElement(DocumentNode2 element, CssTextCollection cascade)
	{
		DocumentNode node = element as DocumentNode;
		if (node == null)
		{
			return;
		}
		if (!node.GetContext().ValueExist())
		{
			return;
		}
		// For each stylesheet, rules apply in this order: ".class", then "tag.class", then, for
		// li, "ol/ul.parentClass > li.class". For li class "x" in ul class "menu", the lookups are
		// .x, li.x and ul.menu > li.x.
		CssClassList3 classes = node.GetContext().GetValue().GetClasses();
		InlineStyle declaration = new InlineStyle();
		foreach (StyleSheet item in cascade)
		{
			if (classes != null)
			{
				foreach (string className in classes)
				{
					StyleEntry styleEntry = item.GetRuleSet(new ClassName(className), false);
					if (styleEntry != null)
					{
						ApplyAttributeToOutputStyle(styleEntry.GetComplexValues(), declaration);
					}
					SelectorList2 value = SelectorList2.FromTypeSelector(new ComplexSelector(new StringKey(node.GetName2()), new ClassName(className), null, null));
					styleEntry = item.GetRuleSet(value, false);
					if (styleEntry != null)
					{
						ApplyAttributeToOutputStyle(styleEntry.GetComplexValues(), declaration);
					}
					if (node.GetName2() == "li")
					{
						DocumentNode parent = node.GetParentElement();
						if ((parent.GetName2() == "ol" || parent.GetName2() == "ul") && parent.GetContext().ValueExist())
						{
							CssClassList3 parentClasses = parent.GetContext().GetValue().GetClasses();
							if (parentClasses != null)
							{
								foreach (string parentClassName in parentClasses)
								{
									ComplexSelector3 value2 = new ComplexSelector3(new ComplexSelector(new StringKey(parent.GetName2()), new ClassName(parentClassName), null, null));
									value2.AppendCompound(CombinatorKind.ChildCombinator, new ComplexSelector(new StringKey(node.GetName2()), new ClassName(className)));
									styleEntry = item.GetRuleSet(value2, false);
									if (styleEntry != null)
									{
										ApplyAttributeToOutputStyle(styleEntry.GetComplexValues(), declaration);
									}
								}
							}
						}
					}
				}
			}
			// The id is tried as "#id" first; if absent, as the tag combined with the id value
			// given as a class name. If neither matches, that stylesheet adds nothing more.
			string idSelector = node.GetContext().GetIdSelector(false);
			if (string.IsNullOrEmpty(idSelector))
			{
				continue;
			}
			StyleEntry styleEntry2 = item.GetRuleSet(new FragmentId(idSelector), false);
			if (styleEntry2 == null)
			{
				SelectorList2 value4 = SelectorList2.FromTypeSelector(new ComplexSelector(new StringKey(node.GetName2()), new ClassName(idSelector), null, null));
				styleEntry2 = item.GetRuleSet(value4, false);
				if (styleEntry2 == null)
				{
					continue;
				}
			}
			ApplyAttributeToOutputStyle(styleEntry2.GetComplexValues(), declaration);
		}
		// The element's own inline style is merged last so it overrides cascade rules, then
		// removed and replaced by the combined declaration.
		if (node.GetContext().Contains("style") && node.GetContext()["style"] is InlineStyle inlineStyle)
		{
			ApplyAttributeToOutputStyle(inlineStyle.Declarations(), declaration);
			node.GetContext().Remove((IEquatableCssValue)inlineStyle);
		}
		node.GetContext().AddAttribute((IEquatableCssValue)declaration);
	}

	internal void WriteElements(StringBuilder outputStyles)
	{
		ElementNode4 element = Element as ElementNode4;
		if (element == null)
		{
			return;
		}
		// A null builder is accepted and replaced by a local one.
		if (outputStyles == null)
		{
			outputStyles = new StringBuilder();
		}
		// Non-element children are written as they are; element children first get the cascade
		// applied to each of their descendants.
		foreach (DocumentNode child in element.GetChildElements())
		{
			if (!(child is ElementNode4 childElement))
			{
				WriteCss(outputStyles, child);
				continue;
			}
			foreach (DocumentNode2 descendant in childElement.GetDescendantElements())
			{
				ApplyCascadeToElement(descendant, Context());
			}
			WriteCss(outputStyles, child);
		}
	}

	internal string SerializeFiltered<TElement>(StringBuilder outputStyles, System.Predicate<TElement> attributeCondition) where TElement : DocumentNode2
	{
		ElementNode4 element = Element as ElementNode4;
		if (element == null)
		{
			return string.Empty;
		}
		foreach (DocumentNode child in element.GetChildElements())
		{
			// Children for which the predicate is false are written. A child that is not a
			// TElement reaches the predicate as null, so the predicate must accept null.
			if (!attributeCondition(child as TElement))
			{
				ElementNode4 childElement = child as ElementNode4;
				if (null == childElement)
				{
					WriteCss(outputStyles, child);
					continue;
				}
				foreach (DocumentNode2 descendant in childElement.GetDescendantElements())
				{
					ApplyCascadeToElement(descendant, Context());
				}
				WriteCss(outputStyles, child);
			}
		}
		// Returns the builder's full content, including any text it held before the call.
		return outputStyles.ToString();
	}

	internal List<TElement> FindAll<TElement>(System.Predicate<TElement> attributeCondition) where TElement : DocumentNode2
	{
		ElementNode4 element = Element as ElementNode4;
		List<TElement> result = new List<TElement>();
		if (element == null)
		{
			return result;
		}
		foreach (DocumentNode child in element.GetChildElements())
		{
			// Only direct children of type TElement that satisfy the predicate are collected; if
			// Element is not an ElementNode4, the list is empty.
			if (child is TElement arg && attributeCondition(arg))
			{
				result.Add(arg);
			}
		}
		return result;
	}

	internal TElement FindFirst<TElement>(System.Predicate<TElement> attributeCondition) where TElement : DocumentNode2
	{
		ElementNode4 element = Element as ElementNode4;
		if (null == element)
		{
			// Returns null (the default) when Element is not an ElementNode4 or no direct child
			// matches.
			return default(TElement);
		}
		foreach (DocumentNode child in element.GetChildElements())
		{
			if (child is TElement arg && attributeCondition(arg))
			{
				return arg;
			}
		}
		return default(TElement);
	}
}
