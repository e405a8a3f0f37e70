/*
 * Holds settings for rendering pages to image output: a start page index, an explicit page list,
 * output format, target directory and file name, rotation, and a version number. GetPageRange
 * prefers the explicit list and otherwise derives a range from the page index and the page count,
 * which only the constructor sets. IsChangedFrom compares only a few of these settings.
 */
using System.Collections.Generic;
using GalnoRas.Viewer.Drawing;

internal sealed class RenderOptions2
{
	/// <summary>
	/// Not set in this class; IsChangedFrom treats a differing version as a change.
	/// </summary>
	internal int version;

	private int pageIndex;

	private int pageCount;

	private int[] pageNumbers;

	private Image2DFormat outputFormat;

	private string directoryPath;

	private string fileName;

	private byte rotation;

	public RenderOptions2()
	{
		this.SetPageCount(1);
		this.SetPageNumbers(new int[0]);
		this.SetRotation(90);
	}

	public int GetPageIndex()
	{
		return this.pageIndex;
	}

	public void SetPageIndex(int value)
	{
		this.pageIndex = value;
	}

	private int GetPageCount()
	{
		return this.pageCount;
	}

	private void SetPageCount(int value)
	{
		this.pageCount = value;
	}

	public int[] GetPageNumbers()
	{
		return this.pageNumbers;
	}

	public void SetPageNumbers(int[] value)
	{
		this.pageNumbers = value;
	}

	public IEnumerable<int> GetPageRange()
	{
		// A null page array makes this throw NullReferenceException. With no explicit pages and
		// the default count of 1, page index 4 passes 5 and 1 to CreateSequence.
		bool flag = this.GetPageNumbers().Length != 0;
		if (flag)
		{
			return this.GetPageNumbers();
		}
		return ArrayUtilities.CreateSequence(this.GetPageIndex() + 1, this.GetPageCount());
	}

	public Image2DFormat GetOutputFormat()
	{
		return this.outputFormat;
	}

	public void SetOutputFormat(Image2DFormat value)
	{
		this.outputFormat = value;
	}

	public string GetDirectoryPath()
	{
		return this.directoryPath;
	}

	public void SetDirectoryPath(string value)
	{
		this.directoryPath = value;
	}

	public string GetFileName()
	{
		return this.fileName;
	}

	public void SetFileName(string value)
	{
		this.fileName = value;
	}

	public bool HasOutputTarget()
	{
		// True when either the directory path or the file name is non-empty.
		return !string.IsNullOrEmpty(this.GetDirectoryPath()) || !string.IsNullOrEmpty(this.GetFileName());
	}

	public byte GetRotation()
	{
		return this.rotation;
	}

	public void SetRotation(byte value)
	{
		this.rotation = value;
	}

	public bool IsChangedFrom(RenderOptions2 other)
	{
		if (other == null)
		{
			return true;
		}
		if (this == other)
		{
			return false;
		}
		// Only version, directory path and file name count; page selection, format and rotation
		// are ignored. Strings compare ordinally, so a null path and an empty one differ.
		return this.version != other.version || this.GetDirectoryPath() != other.GetDirectoryPath() || this.GetFileName() != other.GetFileName();
	}
}
