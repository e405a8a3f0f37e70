/*
 * Presents a structured document tag as a form field, reading the tag through the SdtWrapper
 * returned by apzm(). Which members return real data depends on the control type: text input
 * supplies default text, drop-down supplies its items and a limit, and date controls report a date
 * field type. FieldSize measures the laid-out nodes around the current node to give the field its
 * width, and abnx puts that width into the base rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;

internal sealed class ContentNodeWrapper : FormFieldBase2
{
	/// <summary>
	/// When true and the tag passes StringHelper.dwlf, the entry macro is the tag rather than the
	/// id.
	/// </summary>
	private readonly bool useTag;

	internal ContentNodeWrapper(LayoutEntity entity, bool useTag)
		: base(entity)
	{
		this.useTag = useTag;
	}

	internal StructuredDocumentTag GetSdt()
	{
		return ((SdtWrapper)apzm()).GetSdt();
	}

	internal override FormControlType FieldOwner => ((SdtWrapper)apzm()).Descriptor;

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsChecked()
	{
		return !GetSdt().LockContents;
	}

	internal override string DefaultText
	{
		get
		{
			if (FieldOwner != FormControlType.TextInput)
			{
				return string.Empty;
			}
			// Vertical tab, \a and form feed all become \r. For example, "a\vb" becomes "a\rb".
			return GetSdt().GetText().Replace('\v', '\r').Replace('\a', '\r')
				.Replace('\f', '\r');
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetTitle()
	{
		return string.Empty;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetCharacterLimit()
	{
		return 0;
	}

	internal override int CharacterLimit
	{
		get
		{
			if (FieldOwner != FormControlType.DropDown)
			{
				return 0;
			}
			return GetSdt().ListItems.fgzm();
		}
	}

	internal override List<string> GetDropDownItems()
	{
		if (FieldOwner != FormControlType.DropDown)
		{
			// Controls that are not drop-downs return null, not an empty list.
			return null;
		}
		List<string> list = new List<string>();
		for (int i = 0; i < GetSdt().ListItems.Count; i++)
		{
			list.Add(GetSdt().ListItems[i].DisplayText);
		}
		return list;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetEntryMacro()
	{
		if (useTag && StringHelper.dwlf(GetSdt().Tag))
		{
			return GetSdt().Tag;
		}
		return GetSdt().Id.ToString();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetExitMacro()
	{
		return GetSdt().Title;
	}

	internal override SizeF FieldSize
	{
		get
		{
			FormControlType controlType = FieldOwner;
			switch (controlType)
			{
			case FormControlType.CheckBox:
			{
				// The side length comes from the current node if its kind is fkzv, else from its
				// previous sibling.
				int num = ((ajlu().GetKind() != CommentMarkerKind.fkzv) ? ajlu().GetPreviousSibling() : ajlu()).farz().fasd().drzc();
				return UnitConverter4.dorp(new Size(num, num));
			}
			case FormControlType.TextInput:
			case FormControlType.DropDown:
			{
				ParagraphContext line = ajlu().GetLine();
				LayoutNode11 start = ((ajlu().GetKind() != CommentMarkerKind.fkzv) ? ajlu().GetPreviousSibling() : ajlu());
				LayoutNode11 end = ((ajlu().GetKind() != CommentMarkerKind.fkzw) ? ajlu().GetNextSibling() : ajlu());
				// If start and end share a line, the width is end.Right() - start.X(), for example
				// 250 - 100 = 150. Otherwise it runs from start.X() to the width of the start
				// line.
				return UnitConverter4.dorp(new Size((end.GetLine() != start.GetLine()) ? (start.GetLine().Width() - start.X()) : (end.Right() - start.X()), line.RequiredHeight()));
			}
			default:
				throw new InvalidOperationException("Unknown formfield type: ");
			}
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override TextFormFieldType GetFieldType()
	{
		if (!((SdtWrapper)apzm()).IsDateControl())
		{
			return TextFormFieldType.Regular;
		}
		return TextFormFieldType.Date;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetDefaultValue()
	{
		return ((SdtWrapper)apzm()).GetDateFormat();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override RectangleF abnx()
	{
		// Only the width changes; X, Y and height come from the base rectangle.
		return new RectangleF(base.abnx().X, base.abnx().Y, FieldSize.Width, base.abnx().Height);
	}
}
