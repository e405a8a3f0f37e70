/*
 * Page settings node holding a float size, a tray number and an end-page flag, which are the only
 * members serialized to JSON. It also holds an unserialized active flag that decides whether
 * loading runs. Pixel sizes are the float width and height rounded to integers.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal class PaperSettings : CompositeNode
{
	[JsonProperty]
	private readonly int tray;

	[JsonProperty]
	private bool endPage;

	[JsonProperty]
	private SizeF size = SizeF.Empty;

	/// <summary>
	/// Not serialized, so every instance, including a deserialized one, starts active.
	/// </summary>
	private bool isActive = true;

	protected PaperSettings()
	{
	}

	[JsonConstructor]
	public PaperSettings(SizeF size, int tray)
	{
		this.size = size;
		this.tray = tray;
	}

	public SizeF GetSize()
	{
		return size;
	}

	public void SetSize(SizeF pageSize)
	{
		size = pageSize;
	}

	public float GetWidth()
	{
		return size.Width;
	}

	public float GetHeight()
	{
		return size.Height;
	}

	public Size GetPixelSize()
	{
		return new Size(GetPixelWidth(), GetPixelHeight());
	}

	public int GetPixelWidth()
	{
		return MathHelper.RoundToInt(GetWidth());
	}

	public int GetPixelHeight()
	{
		return MathHelper.RoundToInt(GetHeight());
	}

	public int GetTray()
	{
		return tray;
	}

	public bool GetIsActive()
	{
		return isActive;
	}

	public void SetIsActive(bool value)
	{
		isActive = value;
	}

	public bool GetEndPage()
	{
		return endPage;
	}

	public void SetEndPage(bool value)
	{
		endPage = value;
	}

	public override void Accept(ElementVisitor visitor)
	{
		// A node that is not displayed is skipped along with all its children.
		if (IsDisplayed())
		{
			visitor.VisitEnter(this);
			try
			{
				AcceptChildren(visitor);
			}
			catch (ConversionException)
			{
				visitor.VisitLeave(this);
				throw;
			}
			visitor.VisitLeave(this);
		}
	}

	public override string ToString()
	{
		string format = StringDecoder.DecodeString(312832144);
		return string.Format(format, GetSize());
	}

	protected override void OnLoad()
	{
		// Inactive settings skip the base loading entirely.
		if (GetIsActive())
		{
			base.OnLoad();
		}
	}
}
