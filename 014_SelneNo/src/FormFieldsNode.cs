/*
 * Collects form fields and the fonts they use, then writes them as one dictionary followed by each
 * field's own content. Fields are keyed by name in a sorted list, so output follows name order,
 * not insertion order. Fonts are keyed by font name. An optional fallback reference, set from a
 * signature, adds an extra entry and also joins the field list.
 */
using System;
using System.Collections;
using Aspose.Rendering;

internal sealed class FormFieldsNode : ContentBlock
{
	internal FormFieldsNode(RenderContext3 context) : base(context)
	{
	}

	public override void WriteContent(IndexTableWriter writer)
	{
		// The fallback entry is written only after SetFallbackValue has been called; the field
		// objects themselves are written after the footer, in name order.
		writer.WriteEntry(this);
		writer.WriteBeginBlock();
		if (this.hasFallback)
		{
			writer.WriteEntry(StringTable.GetString(1522541014), 2);
		}
		writer.WriteEntry(StringTable.GetString(1522540998), this.BuildFieldList());
		this.WriteFieldDictionary(writer, StringTable.GetString(1522540980));
		writer.WriteEndBlock();
		writer.WriteFooter();
		foreach (object obj in this.fields.GetValueList())
		{
			((FormFieldBase)obj).WriteContent(writer);
		}
	}

	internal void WriteFieldDictionary(PostScriptWriter writer, string name)
	{
		// When no fonts are registered nothing is written, not even the key name.
		if (this.fonts.Count == 0)
		{
			return;
		}
		writer.Write(name);
		writer.WriteBeginBlock();
		writer.Write(StringTable.GetString(1522540990));
		writer.WriteBeginBlock();
		foreach (ContentBlock font in this.fonts.GetValueList())
		{
			writer.WriteEntry(string.Format(StringTable.GetString(1522540962), font.GetName()), font.GetReference());
		}
		writer.WriteEndBlock();
		writer.WriteEndBlock();
	}

	public void AddField(GarmenixTextField field, Page2 page)
	{
		this.AddField(new TextFieldElement(page, field));
	}

	public void AddField(GarmenixCheckBox field, Page2 page)
	{
		this.AddField(new CheckBoxElement(page, field));
	}

	public void AddField(GarmenixComboBox field, Page2 page)
	{
		this.AddField(new LegendBlockWriter(page, field));
	}

	public void SetFallbackValue(Signature signature)
	{
		this.hasFallback = true;
		this.fallbackValue = signature.GetReference();
	}

	private void AddField(FormFieldBase field)
	{
		field.GetPage().AddAnnotation(field);
		if (this.fields.ContainsKey(field.GetFieldName()))
		{
			// Field names must be unique; a second field with the same name throws
			// ArgumentException.
			throw new ArgumentException(StringTable.GetString(1522540951));
		}
		this.fields.Add(field.GetFieldName(), field);
	}

	private string BuildFieldList()
	{
		// Each field reference is followed by a space, the fallback reference comes last, and the
		// whole list sits between two string-table pieces.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.GetString(1522540939));
		foreach (object obj in this.fields.GetValueList())
		{
			FormFieldBase field = (FormFieldBase)obj;
			stringBuilder.Append(field.GetReference());
			stringBuilder.Append(' ');
		}
		if (this.hasFallback)
		{
			stringBuilder.Append(this.fallbackValue);
			stringBuilder.Append(' ');
		}
		stringBuilder.Append(StringTable.GetString(1522540658));
		return stringBuilder.ToString();
	}

	internal FontFaceBase AddNamedField(TextFont font)
	{
		FontFaceBase fontFace = EnvironmentInfo.GetPrimaryResource().CreateFontFace(font, true, this.GetContext().GetOptions().GetEmbedFonts());
		// Registering a font whose name is already present replaces the earlier face.
		this.fonts[fontFace.GetName()] = fontFace;
		return fontFace;
	}

	private bool hasFallback;

	private string fallbackValue;

	private readonly SortedList fields = new SortedList();

	private readonly SortedList fonts = new ComparerSortedList();
}
