/*
 * A plain mutable record. Each of its seventeen fields has one getter and one setter that return
 * or assign the field directly, with no checks, conversion or change notice.
 */
using System;
using System.Numerics;

internal sealed class PropertyBag6
{
	/// <summary>
	/// Unsigned, so it holds 0 until SetRevision is called and can never be negative.
	/// </summary>
	private uint revision;

	private string title;

	private Triple2 creator;

	private CompanyInfo company;

	private ColorInfo background;

	private ColorInfo foreground;

	/// <summary>
	/// A value type, so it reads as DateTime.MinValue until it is set.
	/// </summary>
	private DateTime createdOn;

	private string description;

	private LocaleInfo locale;

	private PaletteInfo palette;

	/// <summary>
	/// Width and height are unsigned, start at 0 and are not checked against each other or any
	/// other field.
	/// </summary>
	private uint width;

	private uint height;

	private MaterialInfo material;

	private TransformInfo transform;

	/// <summary>
	/// Vector3 is a struct, so GetPosition returns a copy, and changing that copy leaves the stored
	/// position unchanged.
	/// </summary>
	private Vector3 position;

	/// <summary>
	/// The string fields are null until their setters run.
	/// </summary>
	private string comments;

	private PivotInfo pivot;

	public uint GetRevision()
	{
		return revision;
	}

	public void SetRevision(uint value)
	{
		revision = value;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public Triple2 GetCreator()
	{
		return creator;
	}

	public void SetCreator(Triple2 value)
	{
		creator = value;
	}

	public CompanyInfo GetCompany()
	{
		return company;
	}

	public void SetCompany(CompanyInfo value)
	{
		company = value;
	}

	public ColorInfo GetBackground()
	{
		return background;
	}

	public void SetBackground(ColorInfo value)
	{
		background = value;
	}

	public ColorInfo GetForeground()
	{
		return foreground;
	}

	public void SetForeground(ColorInfo value)
	{
		foreground = value;
	}

	public DateTime GetCreatedOn()
	{
		return createdOn;
	}

	public void SetCreatedOn(DateTime value)
	{
		createdOn = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public LocaleInfo GetLocale()
	{
		return locale;
	}

	public void SetLocale(LocaleInfo value)
	{
		locale = value;
	}

	public PaletteInfo GetPalette()
	{
		return palette;
	}

	public void SetPalette(PaletteInfo value)
	{
		palette = value;
	}

	public uint GetWidth()
	{
		return width;
	}

	public void SetWidth(uint value)
	{
		width = value;
	}

	public uint GetHeight()
	{
		return height;
	}

	public void SetHeight(uint value)
	{
		height = value;
	}

	public MaterialInfo GetMaterial()
	{
		return material;
	}

	public void SetMaterial(MaterialInfo value)
	{
		material = value;
	}

	public TransformInfo GetTransform()
	{
		return transform;
	}

	public void SetTransform(TransformInfo value)
	{
		transform = value;
	}

	public Vector3 GetPosition()
	{
		return position;
	}

	public void SetPosition(Vector3 value)
	{
		position = value;
	}

	public string GetComments()
	{
		return comments;
	}

	public void SetComments(string value)
	{
		comments = value;
	}

	public PivotInfo GetPivot()
	{
		return pivot;
	}

	public void SetPivot(PivotInfo value)
	{
		pivot = value;
	}
}
