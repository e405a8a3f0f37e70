/*
 * Base for text layer wrappers. Subclasses supply the font, colour, inner text and the
 * four-argument UpdateText. The shorter UpdateText overloads fill in whatever is missing from
 * Font.Size, TextColor, or a point of (-1, -1). The constructor keeps the layer and its context
 * and picks its LuniResource from the layer's resources.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal abstract class TextLayerBase : auo
{
	public abstract Font Font { get; }

	public abstract Color TextColor { get; }

	public abstract string InnerText { get; }

	public virtual string Text
	{
		get
		{
			string effectiveText = this.InnerText;
			// Only one trailing '\0' is removed, so "ab\0\0" becomes "ab\0"; an empty string is
			// returned unchanged.
			bool flag = effectiveText.Length > 0 && effectiveText[effectiveText.Length - 1].Equals('\0');
			if (flag)
			{
				effectiveText = effectiveText.Substring(0, effectiveText.Length - 1);
			}
			return effectiveText;
		}
	}

	public abstract void SetInnerText(string text);

	public abstract void UpdateText(string text, Point point, float size, Color color);

	public void UpdateText(string text)
	{
		this.UpdateText(text, new Point(-1, -1), this.Font.Size, this.TextColor);
	}

	public void UpdateText(string text, float size)
	{
		this.UpdateText(text, new Point(-1, -1), size, this.TextColor);
	}

	public void UpdateText(string text, Color color)
	{
		this.UpdateText(text, new Point(-1, -1), this.Font.Size, color);
	}

	public void UpdateText(string text, float size, Color color)
	{
		this.UpdateText(text, new Point(-1, -1), size, color);
	}

	public void UpdateText(string text, Point point, float size)
	{
		this.UpdateText(text, point, size, this.TextColor);
	}

	public void UpdateText(string text, Point point, Color color)
	{
		this.UpdateText(text, point, this.Font.Size, color);
	}

	public void UpdateText(string text, Point point)
	{
		this.UpdateText(text, point, this.Font.Size, this.TextColor);
	}

	public TextLayerBase(Layer layer, LayerContext context)
	{
		this.layer = layer;
		this.layerContext = context;
		// Every resource is checked, so if several LuniResource entries exist, the last one wins;
		// with none, luniResource stays null.
		foreach (LayerResource resource in layer.Resources)
		{
			if (resource is LuniResource)
			{
				this.luniResource = (LuniResource)resource;
			}
		}
	}

	internal abstract StringFormat GetStringFormat();

	private LayerContext layerContext;

	private Layer layer;

	private LuniResource luniResource;
}
