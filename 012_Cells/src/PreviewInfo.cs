/*
 * Holds preview metadata (a title, identifiers, three text lines, flags, remarks and a
 * description) behind plain getter and setter pairs, and can render a 256×134 PNG thumbnail from
 * it. The Id and LocalId accessors share one field, as do ParentId and LocalParentId. The id
 * starts as a new random Guid and the parent as Guid.Empty. Only the first and second text lines
 * appear in the image.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class PreviewInfo
{
	internal string title = StringPool.Lookup(-187706941);

	internal Guid id = Guid.NewGuid();

	internal string caption;

	private Guid parentId = Guid.Empty;

	private string firstLine;

	private string secondLine;

	private string thirdLine;

	private bool isEnabled = true;

	internal string remarks;

	private bool isHighlighted;

	private bool isVisible = true;

	private string description;

	public Guid GetId()
	{
		return id;
	}

	public void SetId(Guid value)
	{
		id = value;
	}

	internal Guid GetLocalId()
	{
		return id;
	}

	internal void SetLocalId(Guid value)
	{
		id = value;
	}

	public Guid GetParentId()
	{
		return parentId;
	}

	public void SetParentId(Guid value)
	{
		parentId = value;
	}

	internal Guid GetLocalParentId()
	{
		return parentId;
	}

	internal void SetLocalParentId(Guid value)
	{
		parentId = value;
	}

	public string GetFirstLine()
	{
		return firstLine;
	}

	public void SetFirstLine(string value)
	{
		firstLine = value;
	}

	public string GetSecondLine()
	{
		return secondLine;
	}

	public void SetSecondLine(string value)
	{
		secondLine = value;
	}

	public string GetThirdLine()
	{
		return thirdLine;
	}

	public void SetThirdLine(string value)
	{
		thirdLine = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public bool GetIsHighlighted()
	{
		return isHighlighted;
	}

	public void SetIsHighlighted(bool value)
	{
		isHighlighted = value;
	}

	public bool GetIsVisible()
	{
		return isVisible;
	}

	public void SetIsVisible(bool value)
	{
		isVisible = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	/// <summary>
	/// Draws on a canvas that writes into the memory stream: a white background, a 24-point heading
	/// at (5,30), a 2-pixel black rule at y=65, then the first and second lines in 11-point text at
	/// y=70 and y=90.
	/// </summary>
	internal byte[] RenderPreviewPng()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			RenderOptions5 options = new RenderOptions5();
			options.bnef(ImageFormatCode.Png);
			int width = 256;
			int height = 134;
			Canvas canvas = ImageFactory.CreateImage(ImageFactory.ModeFixed, width, height, ImageFormat.Png, options, memoryStream, null, new FontFallbackResolver());
			using (SolidBrush whiteBrush = new SolidBrush(Color.White))
			using (SolidBrush blackBrush = new SolidBrush(Color.Black))
			using (Font headingFont = new Font(StringPool.Lookup(-187710511), 24f))
			using (Font bodyFont = new Font(StringPool.Lookup(-187710511), 11f))
			{
				canvas.lpo((Brush)whiteBrush, new Rectangle(0, 0, width, height));
				canvas.lpn(StringPool.Lookup(-187706924), headingFont, (Brush)blackBrush, 5f, 30f);
				OutlinePen pen = new OutlinePen(Color.Black, 2f);
				canvas.lpo(pen, 0, 65, width, 65);
				canvas.lpn(firstLine, bodyFont, (Brush)blackBrush, 5f, 70f);
				canvas.lpn(secondLine, bodyFont, (Brush)blackBrush, 5f, 90f);
				// ToArray runs after lpr, the last canvas call, so whatever that call writes to
				// the stream is in the returned bytes.
				canvas.lpr();
				pen.Dispose();
				return memoryStream.ToArray();
			}
		}
	}
}
