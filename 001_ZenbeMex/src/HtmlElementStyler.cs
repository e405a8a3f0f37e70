/*
 * Works out, for a single element, which CSS properties need writing. It compares the element's
 * cascaded styles with its parent's and with its own styles without attribute overrides. A stack
 * of elements (elementStack) mirrors the frames in frameWriter. SyncAncestors keeps the part of
 * the stack shared with the previous call and rebuilds only the rest. ComputeElementStyle pushes
 * the element twice, once bare and once with overrides, and filters properties against those two
 * results. It then applies margin, wrap, font-size, theme-font and heading fixups. Header-row
 * depth is tracked on the same stack to decide isInHeaderCell, which changes how theme fonts are
 * emitted.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class HtmlElementStyler
{
	/// <summary>
	/// Copied from the save options. When false, ApplyRelativeFontSize does nothing.
	/// </summary>
	private readonly bool exportRelativeFontSize;

	/// <summary>
	/// Holds the cascade frames. Every BuildWith must be matched by a PopFrame, and PushElement and
	/// PopElement keep the two in step with elementStack.
	/// </summary>
	private readonly FrameWriter frameWriter;

	/// <summary>
	/// Counts elements on the stack that pass IsHeaderRow. PushElement increments it and PopElement
	/// decrements it.
	/// </summary>
	private int headerRowDepth;

	/// <summary>
	/// Recomputed after every push and pop, so it always describes the current top of the stack.
	/// </summary>
	private bool isInHeaderCell;

	private readonly List<IStyledNode2> elementStack = new List<IStyledNode2>();

	internal HtmlElementStyler(HtmlStyleExporter exporter, HtmlSaveOptions options)
	{
		exportRelativeFontSize = options.ExportRelativeFontSize;
		CssWriterContext context = new CssWriterContext(!(options.fhvf() == htg.eunv) ? MatchContext.ejrf : MatchContext.ejcc);
		frameWriter = context.cspy(exporter.GetCssRules());
	}

	internal PropertyBag5 ComputeElementStyle(ElementNode4 element, AttributeBuilder attributes)
	{
		// With no attribute builder, Default2 is returned before the stack is touched.
		if (attributes == null)
		{
			return PropertyBag5.Default2;
		}
		RuleSink result = new RuleSink();
		PropertyBag5 overrides = attributes.bdkp();
		// After syncing, the stack holds exactly the element's ancestors, so GetMainContent
		// returns the parent's computed properties.
		SyncAncestors(element);
		PropertyBag5 parentProperties = frameWriter.GetMainContent();
		// The element is pushed without overrides and popped again. This captures what the cascade
		// gives it before its own attributes apply.
		PushElement(element);
		PropertyBag5 baseProperties = frameWriter.GetMainContent();
		PopElement();
		// The element is pushed a second time, now with overrides. It stays on the stack until
		// PopElement at the end of this method.
		PushElement(element, overrides);
		PropertyBag5 properties = frameWriter.GetMainContent();
		foreach (PropertyItem2 item in properties)
		{
			// Properties whose parser is not an OperandParser are never treated as inherited, so
			// they always reach the emit step.
			bool isInherited = false;
			DocumentVisitor7 parser = ParserRegistry.epyb(item.cemy());
			if (parser is OperandParser)
			{
				PropertyItem2 baseItem = baseProperties[item.cemy()];
				// When the bare cascade has no entry for the key, the parser's GetResultNode
				// supplies the value to compare against.
				EvalResult defaultValue = baseItem != null ? baseItem.dosx() : parser.GetResultNode();
				isInherited = AreEquivalent(item.dosx(), defaultValue, parentProperties, properties);
				// For these two keys, the first being the one ApplyRelativeFontSize treats as
				// size, the property is still emitted when fbei holds for it in baseProperties,
				// even though it looks equivalent.
				if (isInherited && (item.cemy() == StringTable2.Lookup(-2076936242) || item.cemy() == StringTable2.Lookup(-2076939887)) && baseProperties.fbei(item.cemy()))
				{
					isInherited = false;
				}
			}
			if (!isInherited)
			{
				EvalResult value = ResolveKeyword(item.dosx(), parentProperties, properties);
				// If resolving the keyword left the value unchanged, the item from overrides is
				// used instead of a new one. A property that came only from the cascade gets null
				// from overrides and is skipped.
				PropertyItem2 resultItem = (value.abbg(item.dosx()) ? overrides[item.cemy()] : new NamedAttribute(item.cemy(), value));
				if (resultItem != null)
				{
					result.afsj(resultItem);
				}
			}
		}
		if (element.GetName2() == StringTable2.Lookup(-2076357940) || element.GetName2() == StringTable2.Lookup(-2076357894))
		{
			PropertyItem2 flagItem = properties[StringTable2.Lookup(-2076432196)];
			// For the two matched element names, a value equal to dteo is added explicitly if the
			// loop did not already emit that key.
			if (flagItem != null && flagItem.dosx().abbg(BuiltInValues.dteo) && result[StringTable2.Lookup(-2076432196)] == null)
			{
				result.afsj(new NamedAttribute(StringTable2.Lookup(-2076432196), BuiltInValues.dteo));
			}
		}
		if (element.GetName2() == StringTable2.Lookup(-2076873820))
		{
			// These four keys are the ones ApplyThemeFont uses as its third argument. Each item is
			// passed to afsl for this element name.
			result.afsl(properties[StringTable2.Lookup(-2076438551)]);
			result.afsl(properties[StringTable2.Lookup(-2076438909)]);
			result.afsl(properties[StringTable2.Lookup(-2076442285)]);
			result.afsl(properties[StringTable2.Lookup(-2076442141)]);
		}
		// The fixups run after the main loop because each of them checks result for keys that are
		// already present.
		ApplyDefaultMargins(element, result, baseProperties);
		ApplyInheritedProperties(element, result, properties);
		ApplyRelativeFontSize(result, properties, parentProperties);
		ApplyThemeFonts(result, properties);
		ApplyHeadingRule(element, result, baseProperties);
		// Popping leaves only the ancestors on the stack, which the next call's SyncAncestors can
		// reuse.
		PopElement();
		return result.afsl();
	}

	/// <summary>
	/// Adds the heading key when CharMap.arkj accepts the element name, or when the style in the
	/// bare cascade maps to Heading1 through Heading9. The base properties are used here, so
	/// attribute overrides do not affect the check.
	/// </summary>
	private static void ApplyHeadingRule(ElementNode4 element, RuleSink result, PropertyBag5 baseProperties)
	{
		bool flag = false;
		if (CharMap.arkj(element.GetName2()))
		{
			flag = true;
		}
		else
		{
			PropertyItem2 styleItem = baseProperties[StringTable2.Lookup(-2076430856)];
			if (styleItem != null)
			{
				StyleIdentifier styleIdentifier = HeadingStyles.ctwj(styleItem.dosx());
				if (styleIdentifier >= StyleIdentifier.Heading1 && styleIdentifier <= StyleIdentifier.Heading9)
				{
					flag = true;
				}
			}
		}
		if (flag)
		{
			result.afsj(StringTable2.Lookup(-2076440046));
		}
	}

	private void ApplyThemeFonts(RuleSink result, PropertyBag5 properties)
	{
		ApplyThemeFont(result, properties, StringTable2.Lookup(-2076438561), StringTable2.Lookup(-2076438592), StringTable2.Lookup(-2076438551));
		ApplyThemeFont(result, properties, StringTable2.Lookup(-2076438915), StringTable2.Lookup(-2076438940), StringTable2.Lookup(-2076438909));
		ApplyThemeFont(result, properties, StringTable2.Lookup(-2076442353), StringTable2.Lookup(-2076442315), StringTable2.Lookup(-2076442285));
		ApplyThemeFont(result, properties, StringTable2.Lookup(-2076442157), StringTable2.Lookup(-2076442117), StringTable2.Lookup(-2076442141));
	}

	/// <summary>
	/// When the font item is missing or its value is of kind cjcu, the theme key and name key go to
	/// afsj. Inside a header cell, the font item also goes to afsm. A missing item is first created
	/// with the value cjcu.
	/// </summary>
	private void ApplyThemeFont(RuleSink result, PropertyBag5 properties, string fontKey, string themeKey, string nameKey)
	{
		PropertyItem2 fontItem = properties[fontKey];
		if (fontItem == null || fontItem.dosx().abbo().cjki(ValueKind3.cjcu))
		{
			result.afsj(themeKey);
			result.afsj(nameKey);
			if (isInHeaderCell)
			{
				if (fontItem == null)
				{
					fontItem = new NamedAttribute(fontKey, ValueKind3.cjcu);
				}
				result.afsm(fontItem);
			}
		}
	}

	private static void ApplyDefaultMargins(ElementNode4 element, RuleSink result, PropertyBag5 baseProperties)
	{
		// For elements accepted by cduy, other than the excluded name, the value of the link item
		// picks which pair of keys gets default margins.
		if (SectionChecks.cduy(element) && element.GetName2() != StringTable2.Lookup(-2076906007))
		{
			PropertyItem2 linkItem = baseProperties[StringTable2.Lookup(-2076430237)];
			bool flag = linkItem != null && (linkItem.dosx().abbg(ValueKind3.cjhi) || linkItem.dosx().abbg(ValueKind3.cjhh));
			ValueKind3 defaultValue = ValueKind3.cjda;
			if (flag)
			{
				// Each default is set to cjda only when neither result nor the bare cascade has
				// that key, so explicit values are never overwritten.
				if (result[StringTable2.Lookup(-2076441935)] == null && baseProperties[StringTable2.Lookup(-2076441935)] == null)
				{
					result.afsj(new NamedAttribute(StringTable2.Lookup(-2076441935), defaultValue));
				}
				if (result[StringTable2.Lookup(-2076441900)] == null && baseProperties[StringTable2.Lookup(-2076441900)] == null)
				{
					result.afsj(new NamedAttribute(StringTable2.Lookup(-2076441900), defaultValue));
				}
			}
			else
			{
				if (result[StringTable2.Lookup(-2076441875)] == null && baseProperties[StringTable2.Lookup(-2076441875)] == null)
				{
					result.afsj(new NamedAttribute(StringTable2.Lookup(-2076441875), defaultValue));
				}
				if (result[StringTable2.Lookup(-2076441316)] == null && baseProperties[StringTable2.Lookup(-2076441316)] == null)
				{
					result.afsj(new NamedAttribute(StringTable2.Lookup(-2076441316), defaultValue));
				}
			}
		}
		// These two element names always receive the same first key pair as the link case, under
		// the same rule of not overwriting existing values.
		if (element.GetName2() == StringTable2.Lookup(-2076441968) || element.GetName2() == StringTable2.Lookup(-2076441959))
		{
			ValueKind3 defaultValue2 = ValueKind3.cjda;
			if (result[StringTable2.Lookup(-2076441935)] == null && baseProperties[StringTable2.Lookup(-2076441935)] == null)
			{
				result.afsj(new NamedAttribute(StringTable2.Lookup(-2076441935), defaultValue2));
			}
			if (result[StringTable2.Lookup(-2076441900)] == null && baseProperties[StringTable2.Lookup(-2076441900)] == null)
			{
				result.afsj(new NamedAttribute(StringTable2.Lookup(-2076441900), defaultValue2));
			}
		}
	}

	/// <summary>
	/// Applies only to one element name. The wrap item is copied unless it is already in result or
	/// its value is one of five excluded kinds.
	/// </summary>
	private static void ApplyInheritedProperties(ElementNode4 element, RuleSink result, PropertyBag5 properties)
	{
		if (element.GetName2() != StringTable2.Lookup(-2076906007))
		{
			return;
		}
		PropertyItem2 wrapItem = properties[StringTable2.Lookup(-2076430212)];
		if (wrapItem != null && result[StringTable2.Lookup(-2076430212)] == null && !(wrapItem.dosx().abbg(ValueKind3.cjev) || wrapItem.dosx().abbg(ValueKind3.cjex) || wrapItem.dosx().abbg(ValueKind3.cjey) || wrapItem.dosx().abbg(ValueKind3.cjez) || wrapItem.dosx().abbg(ValueKind3.cjew)))
		{
			result.afsj(wrapItem);
		}
		// If the font key's value is cjhp, two more keys are filled in. Each comes from the
		// cascade, or falls back to cjjj, unless result already has it.
		if (!properties[StringTable2.Lookup(-2076438561)].dosx().abbg(ValueKind3.cjhp))
		{
			return;
		}
		if (result[StringTable2.Lookup(-2076904382)] == null)
		{
			PropertyItem2 firstItem = properties[StringTable2.Lookup(-2076904382)];
			if (firstItem == null)
			{
				firstItem = new NamedAttribute(StringTable2.Lookup(-2076904382), ValueKind3.cjjj);
			}
			result.afsj(firstItem);
		}
		if (result[StringTable2.Lookup(-2076939467)] == null)
		{
			PropertyItem2 secondItem = properties[StringTable2.Lookup(-2076939467)];
			if (secondItem == null)
			{
				secondItem = new NamedAttribute(StringTable2.Lookup(-2076939467), ValueKind3.cjjj);
			}
			result.afsj(secondItem);
		}
	}

	private void ApplyRelativeFontSize(RuleSink result, PropertyBag5 properties, PropertyBag5 parentProperties)
	{
		if (exportRelativeFontSize && result[StringTable2.Lookup(-2076936242)] != null)
		{
			// The ratio is the element's size divided by the parent's. A missing item counts as
			// 12.0. For example, a size of 18 under a parent of 12 gives 1.5, which is written in
			// the fcnm unit through afsm. A size of 12 under 12 gives 1.0, which is within 0.01 of
			// 1.0, so only the key goes to afsj.
			double ratio = GetFontSizeRatio(properties[StringTable2.Lookup(-2076936242)], parentProperties[StringTable2.Lookup(-2076936242)]);
			if (!MathUtil.efpt(ratio))
			{
				if (MathUtil.efph(ratio, 1.0, 0.01))
				{
					result.afsj(StringTable2.Lookup(-2076936242));
					return;
				}
				EvalResult value = new EvalResult(new CssNumber(ratio, LengthUnit.fcnm));
				result.afsm(new NamedAttribute(StringTable2.Lookup(-2076936242), value));
			}
		}
	}

	private static double GetFontSizeRatio(PropertyItem2 item, PropertyItem2 parentItem)
	{
		double size = GetFontSize(item);
		double parentSize = GetFontSize(parentItem);
		// Returns double.MinValue when efpt holds for either size or efpr holds for the parent
		// size. In every other case it returns the plain quotient.
		if (MathUtil.efpt(size) || MathUtil.efpt(parentSize) || MathUtil.efpr(parentSize))
		{
			return double.MinValue;
		}
		return size / parentSize;
	}

	private static double GetFontSize(PropertyItem2 item)
	{
		if (item == null)
		{
			// A missing item counts as 12.0, so two missing items give a ratio of 1.0.
			return 12.0;
		}
		return FontSizeCalculator.bkhp(item.dosx().abbo());
	}

	private static bool AreEquivalent(EvalResult value, EvalResult defaultValue, PropertyBag5 parentProperties, PropertyBag5 properties)
	{
		EvalResult resolved = ResolveKeyword(value, parentProperties, properties);
		EvalResult resolvedDefault = ResolveKeyword(defaultValue, parentProperties, properties);
		// The values count as equivalent when they match after keyword resolution, or when
		// IsZeroValue accepts both. This lets zeros written as different numeric kinds compare as
		// equal.
		return resolved.abbg(resolvedDefault) || (IsZeroValue(resolved) && IsZeroValue(resolvedDefault));
	}

	private static bool IsZeroValue(EvalResult value)
	{
		if (value == null)
		{
			return false;
		}
		// Empty results and value kinds other than these three keep double.MinValue, which is then
		// what efpr receives.
		double number = double.MinValue;
		if (value.abbg() > 0)
		{
			switch (value.abbo().cjkm())
			{
			case ElementKind.cesq:
				number = ((NumericValue)value.abbo()).ayve();
				break;
			case ElementKind.cenz:
				number = ((CssNumber)value.abbo()).ayve();
				break;
			case ElementKind.ceol:
				number = ((AbsoluteUnit)value.abbo()).ayve();
				break;
			}
		}
		return MathUtil.efpr(number);
	}

	private static EvalResult ResolveKeyword(EvalResult value, PropertyBag5 parentProperties, PropertyBag5 properties)
	{
		// Only results with exactly one item, whose first item has kind 0, are treated as
		// keywords. Any other value is returned unchanged.
		if (value == null || value.abbg() != 1 || value.abbo().cjkm() != 0)
		{
			return value;
		}
		string keyword = (string)value.abbo().cjkk();
		if (keyword == StringTable2.Lookup(-2076434078))
		{
			// Three keywords are resolved. One becomes a font size computed from this element's
			// properties, one a font size from the parent's, and one a single-item cjeq list.
			return FontSizeCalculator.bkhp(FontSizeCalculator.bkhp(properties));
		}
		if (keyword == StringTable2.Lookup(-2076434030))
		{
			return FontSizeCalculator.bkhp(FontSizeCalculator.bkhp(parentProperties));
		}
		if (keyword == StringTable2.Lookup(-2076434012))
		{
			return new EvalResult(new ArgumentList3(new ValueKind3[] { ValueKind3.cjeq }));
		}
		return value;
	}

	private void SyncAncestors(ElementNode4 element)
	{
		ElementNode4[] ancestors = element.GetAncestors();
		int i;
		// Finds i, the length of the shared prefix. For example, with a stack of [A,B,C] and
		// ancestors [A,B,D], i is 2: C is popped and D is pushed.
		for (i = 0; i < ancestors.Length && i < elementStack.Count && ancestors[i] == elementStack[i]; i++)
		{
		}
		while (elementStack.Count > i)
		{
			PopElement();
		}
		for (int j = i; j < ancestors.Length; j++)
		{
			PushElement(ancestors[j]);
		}
	}

	private void PushElement(IStyledNode2 element)
	{
		PushElement(element, null);
	}

	private void PushElement(IStyledNode2 element, PropertyBag5 overrides)
	{
		// Adding to elementStack and calling BuildWith happen together, so the stack and the
		// frames stay the same depth.
		elementStack.Add(element);
		frameWriter.BuildWith(element, overrides);
		if (IsHeaderRow(element))
		{
			headerRowDepth++;
		}
		UpdateHeaderCellState();
	}

	private void PopElement()
	{
		// The stack is assumed to be non-empty. Every call pairs this pop with an earlier push.
		int index = elementStack.Count - 1;
		if (IsHeaderRow(elementStack[index]))
		{
			headerRowDepth--;
		}
		elementStack.RemoveAt(index);
		frameWriter.PopFrame();
		UpdateHeaderCellState();
	}

	private static bool IsHeaderRow(IStyledNode2 element)
	{
		// An element is a header row when its name matches and StringHelper.IsValid accepts the
		// named attribute.
		return element.GetName() == StringTable2.Lookup(-2076887082) && StringHelper.IsValid(((INode2)element).GetAttribute(StringTable2.Lookup(-2076936368)));
	}

	private void UpdateHeaderCellState()
	{
		IStyledNode2 current = ((elementStack.Count > 0) ? elementStack[elementStack.Count - 1] : null);
		// Only the top element counts as a header cell. It qualifies when its name matches and it
		// is either inside a header row or carries the named attribute itself.
		isInHeaderCell = current != null && current.GetName() == StringTable2.Lookup(-2076940194) && (headerRowDepth > 0 || ((INode2)current).GetAttribute(StringTable2.Lookup(-2076259597)) != null);
	}
}
