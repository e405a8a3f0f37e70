/*
 * Defines a Flow-category element whose ValidateChild applies two checks in turn. First the child
 * must carry the Flow bit, and then its exact runtime type must not be one of nine listed types,
 * this paragraph type included. Clone copies the attributes only.
 */
using System;

internal sealed class ParagraphBuilder : SectioningNodeBase {
	public override string TagName() {
		return StringTable.Lookup(678605015);
	}

	public override ContentCategory ContentCategories() {
		return ContentCategory.Flow;
	}

	public override OptionalText2 ValidateChild<T>(T child) {
		if (Validation.IsNull(child)) {
			throw new ArgumentNullException(StringTable.Lookup(678621132));
		}
		// Masking keeps only the Flow bit, so a child with Flow plus other categories passes. A
		// failure message includes both uppercased tag names and the child's categories.
		if ((child.ContentCategories() & ContentCategory.Flow) != ContentCategory.Flow) {
			return new OptionalText2(string.Format(StringTable.Lookup(678594099), StringTable.Lookup(678621145), StringTable.Lookup(678605015).ToUpperInvariant(), child.TagName().ToUpperInvariant(), child.ContentCategories()));
		}
		Type type = child.GetType();
		// These are exact type matches, so subclasses of the listed types are not caught here.
		if (type == typeof(ParagraphBuilder) || type == typeof(HeadingElement2) || type == typeof(HeadingNode) || type == typeof(NoscriptElement) || type == typeof(NoteElement) || type == typeof(CustomElement2) || type == typeof(UnclassifiedElement) || type == typeof(SelfNestingElement) || type == typeof(FlowContentNode)) {
			return new OptionalText2(string.Format(StringTable.Lookup(678621142), child.TagName()));
		}
		return OptionalText2.Null;
	}

	protected internal override Node2 Clone() {
		ParagraphBuilder paragraphBuilder = new ParagraphBuilder();
		DeclarationList.CopyExcept(Attributes(), paragraphBuilder.Attributes(), null);
		return paragraphBuilder;
	}
}
