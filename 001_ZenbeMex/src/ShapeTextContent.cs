/*
 * Holds a shape's text: a paragraph list, a lazily created format and frame, and a primary
 * paragraph. The primary paragraph is the first listed one or, when the list is empty, a
 * standalone paragraph that EnsureHasParagraph moves into the list. New paragraphs start from
 * shared defaults with centered alignment.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;

internal sealed class ShapeTextContent
{
	private ChartDefaults format;

	private StyleProperties frame;

	private Paragraph3 primaryParagraph;

	private static readonly IBuilderChain defaultParagraphProps;

	static ShapeTextContent()
	{
		IAttributeStore2 store = DefaultAttributeSource.GetInstance().CreateStore();
		store.SetAttribute(1, ParagraphAlignment.Center);
		defaultParagraphProps = new AttributeStoreWrapper(store);
	}

	/// <summary>
	/// Kept apart from format so that ActivateOwnFormat can install it; ResetParagraphs clears
	/// format but keeps this instance.
	/// </summary>
	private ChartDefaults ownFormat = new ChartDefaults();

	private List<Paragraph3> paragraphs = new List<Paragraph3>();

	public ShapeTextContent()
	{
	}

	internal Paragraph3 AddParagraph()
	{
		Paragraph3 item = new Paragraph3();
		item.EnsureParagraphProps().SetDefaults(defaultParagraphProps);
		paragraphs.Add(item);
		return item;
	}

	internal ShapeTextContent Clone()
	{
		ShapeTextContent clone = (ShapeTextContent)MemberwiseClone();
		if (format != null)
		{
			clone.format = format.Clone();
		}
		clone.ownFormat = ownFormat.Clone();
		if (frame != null)
		{
			clone.frame = frame.Clone();
		}
		clone.paragraphs = new List<Paragraph3>();
		foreach (Paragraph3 item in paragraphs)
		{
			clone.paragraphs.Add(item: item.Clone());
		}
		// The primary paragraph is cloned only when the list is empty. Otherwise it is left null,
		// so the clone's GetPrimaryParagraph picks the clone's own first paragraph rather than the
		// source's.
		clone.primaryParagraph = ((paragraphs.Count == 0 && primaryParagraph != null) ? primaryParagraph.Clone() : null);
		return clone;
	}

	internal ZenbeMex.Drawing.ShapeTextOrientation GetTextOrientation()
	{
		return GetFormat().GetTextOrientation();
	}

	internal void SetTextOrientation(ZenbeMex.Drawing.ShapeTextOrientation d)
	{
		// The write happens when the key is unset or the value differs, so repeating a value that
		// is already set does nothing.
		if (GetFormat().IsUnset(FormatKey.TextOrientation) || GetFormat().GetTextOrientation() != d)
		{
			GetFormat().SetValue(d);
		}
	}

	internal int GetRotation()
	{
		return (int)Math.Round(GetFormat().GetRotationAngle().GetDegrees());
	}

	internal void SetRotation(int d)
	{
		// Degrees outside -180..180 fail the range check. The comparison uses rounded degrees,
		// matching GetRotation.
		ArgumentGuard.CheckRange(d, -180, 180, StringTable.GetString(1247080929));
		if (GetFormat().IsUnset(FormatKey.Rotation) || (int)Math.Round(GetFormat().GetRotationAngle().GetDegrees()) != d)
		{
			GetFormat().SetValue(AngleValue.FromDegrees(d));
		}
	}

	internal void EnsureHasParagraph()
	{
		if (GetParagraphs().Count == 0)
		{
			GetParagraphs().Add(GetPrimaryParagraph());
		}
	}

	internal void ActivateOwnFormat()
	{
		// Only the first call takes effect. It installs ownFormat, ensures a paragraph is listed
		// and locks the primary paragraph's properties.
		if (format == null)
		{
			format = ownFormat;
			EnsureHasParagraph();
			GetPrimaryParagraph().EnsureParagraphProps().SetLocked(true);
		}
	}

	internal string GetText()
	{
		// With zero or one paragraph, the primary paragraph's text is returned. More paragraphs
		// are joined with '\r', so "a" and "b" give "a\rb".
		if (paragraphs.Count <= 1)
		{
			return GetPrimaryParagraph().GetText();
		}
		StringBuilder stringBuilder = new StringBuilder();
		bool flag = true;
		foreach (Paragraph3 item in paragraphs)
		{
			if (!flag)
			{
				stringBuilder.Append('\r');
			}
			stringBuilder.Append(item.GetText());
			flag = false;
		}
		return stringBuilder.ToString();
	}

	internal void ResetParagraphs()
	{
		format = null;
		// The primary paragraph becomes the first listed one, or null if the list is empty, in
		// which case a fresh one is created on next use.
		primaryParagraph = ((paragraphs.Count > 0) ? paragraphs[0] : null);
		foreach (Paragraph3 item in paragraphs)
		{
			item.EnsureParagraphProps().SetDefaults();
			item.SetProps((ContainerNode2)null);
			item.SetRunProps((BorderSet6)null);
		}
	}

	internal ChartDefaults GetFormat()
	{
		if (format == null)
		{
			format = new ChartDefaults();
		}
		return format;
	}

	internal void SetFormat(ChartDefaults d)
	{
		format = d;
	}

	internal StyleProperties GetFrame()
	{
		if (frame == null)
		{
			frame = new StyleProperties();
		}
		return frame;
	}

	internal BorderSet6 GetTextRunFormat()
	{
		return GetPrimaryParagraph().EnsureParagraphProps().GetRunFormat();
	}

	internal Paragraph3 GetPrimaryParagraph()
	{
		if (primaryParagraph == null)
		{
			if (paragraphs.Count > 0)
			{
				primaryParagraph = paragraphs[0];
			}
			else
			{
				primaryParagraph = new Paragraph3();
				primaryParagraph.EnsureParagraphProps().SetDefaults(defaultParagraphProps);
			}
		}
		return primaryParagraph;
	}

	internal IList<Paragraph3> GetParagraphs()
	{
		return paragraphs;
	}

	internal bool IsSimpleText()
	{
		// Returns true only when the format is absent or default, there is at most one paragraph,
		// and the primary paragraph's properties, their format and its run properties are all
		// default or empty.
		if ((format != null && !format.IsDefault()) || paragraphs.Count > 1)
		{
			return false;
		}
		if (GetPrimaryParagraph().EnsureParagraphProps().IsDefault() && (GetPrimaryParagraph().GetProps() == null || GetPrimaryParagraph().GetProps().GetFormat().IsDefault()))
		{
			return GetPrimaryParagraph().EnsureRunProps().IsEmpty();
		}
		return false;
	}
}
