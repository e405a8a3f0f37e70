/*
 * Parses and normalises a two-part position value. A static table maps five keywords to Left,
 * Center, Right, Top and Bottom, and CreateExpression gathers each parsed part into a list.
 * ResolveExpression turns that list into a horizontal value and then a vertical value, mapping the
 * keywords to 0%, 50% or 100%. With no value given, both axes default to 50%.
 */
using System.Collections.Generic;

internal sealed class LineEndResolver : SymbolReferenceReader {
	private static Registry2<CodedValue> lookup;

	/// <summary>
	/// Built once and shared by every instance; CreateLookup returns this same registry.
	/// </summary>
	static LineEndResolver() {
		lookup = new Registry2<CodedValue>();
		lookup.Register(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Left);
		lookup.Register(ResourceStrings2.GetString(-923304159), StyleCatalog.Primitives2.Center);
		lookup.Register(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.Right);
		lookup.Register(ResourceStrings2.GetString(-923524699), StyleCatalog.Primitives2.Top);
		lookup.Register(ResourceStrings2.GetString(-923347557), StyleCatalog.Primitives2.Bottom);
	}

	public override string Keyword() {
		return ResourceStrings2.GetString(-923511355);
	}

	public override CssProperty GetValueType() {
		return CssProperty.ObjectPosition;
	}

	public override bool IsConstant() {
		return false;
	}

	public override CodedValue CreateDefault() {
		NodeList list = new NodeList();
		list.Add(StyleCatalog.Primitives2.FiftyPercent);
		list.Add(StyleCatalog.Primitives2.FiftyPercent);
		return list;
	}

	public override Registry2<CodedValue> CreateLookup() {
		return lookup;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver) {
		NodeList list = new NodeList();
		// The first part is parsed before accessor is tested, so each call yields at least one
		// item; the loop ends when GetNext returns null.
		do {
			list.Add(base.CreateExpression(accessor, resolver));
			accessor = accessor.GetNext();
		} while (accessor != null);
		return list;
	}

	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index) {
		List<CodedValue> items = new List<CodedValue>((NodeList)value);
		// A single part is paired with Center, so [Left] becomes [Left, Center] and resolves to
		// [0%, 50%].
		if (items.Count == 1) {
			items.Add(StyleCatalog.Primitives2.Center);
		}
		if (!this.IsIntegerKind(items[0]) || !this.IsIntegerKind(items[1])) {
			items[0] = this.ResolveHorizontal(items[0]);
			items[1] = this.ResolveVertical(items[1]);
		} else if (items[0] == StyleCatalog.Primitives2.Left || items[0] == StyleCatalog.Primitives2.Right || items[1] == StyleCatalog.Primitives2.Top || items[1] == StyleCatalog.Primitives2.Bottom) {
			items[0] = this.ResolveHorizontal(items[0]);
			items[1] = this.ResolveVertical(items[1]);
		} else if (items[0] == StyleCatalog.Primitives2.Top || items[0] == StyleCatalog.Primitives2.Bottom || items[1] == StyleCatalog.Primitives2.Left || items[1] == StyleCatalog.Primitives2.Right) {
			CodedValue horizontal = this.ResolveHorizontal(items[1]);
			CodedValue vertical = this.ResolveVertical(items[0]);
			items[0] = horizontal;
			items[1] = vertical;
		} else {
			items[0] = this.ResolveHorizontal(items[0]);
			items[1] = this.ResolveVertical(items[1]);
		}
		return new NodeList(items);
	}

	private CodedValue ResolveHorizontal(CodedValue value) {
		if (!this.IsIntegerKind(value)) {
			return value;
		}
		if (value == StyleCatalog.Primitives2.Left) {
			return StyleCatalog.Primitives2.ZeroPercent;
		}
		if (value == StyleCatalog.Primitives2.Center) {
			return StyleCatalog.Primitives2.FiftyPercent;
		}
		if (value == StyleCatalog.Primitives2.Right) {
			return StyleCatalog.Primitives2.HundredPercent;
		}
		// Reached only for a value of this kind other than Left, Center or Right. [Top, Top] is
		// one case: it takes the unswapped branch because its second part is Top, and it fails
		// here.
		throw CharTables.CreateArgumentError(value.BuildName());
	}

	private CodedValue ResolveVertical(CodedValue value) {
		if (!this.IsIntegerKind(value)) {
			return value;
		}
		if (value == StyleCatalog.Primitives2.Top) {
			return StyleCatalog.Primitives2.ZeroPercent;
		}
		if (value == StyleCatalog.Primitives2.Center) {
			return StyleCatalog.Primitives2.FiftyPercent;
		}
		if (value == StyleCatalog.Primitives2.Bottom) {
			return StyleCatalog.Primitives2.HundredPercent;
		}
		throw CharTables.CreateArgumentError(value.BuildName());
	}
}
