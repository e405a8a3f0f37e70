/*
 * Holds a value together with caption, visibility, lock, read-only and alignment state through
 * plain getters and setters; GetDescriptor and GetParent return null unless a subclass overrides
 * them.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal class ValueHolderBase
{
	protected object currentValue;
	protected bool isVisible;
	protected string caption;
	protected bool isLocked;
	protected bool isReadOnly;
	/// <summary>
	/// Alignment starts at DataType.Min and AutoSize at true, while visibility, lock and read-only
	/// start false.
	/// </summary>
	protected DataType alignment = DataType.Min;
	internal bool AutoSize = true;

	public ValueHolderBase()
	{
	}

	public object GetValue()
	{
		return this.currentValue;
	}

	public void SetValue(object value)
	{
		this.currentValue = value;
	}

	public bool GetVisible()
	{
		return this.isVisible;
	}

	public void SetVisible(bool value)
	{
		this.isVisible = value;
	}

	public string GetCaption()
	{
		return this.caption;
	}

	public void SetCaption(string value)
	{
		this.caption = value;
	}

	public bool GetLocked()
	{
		return this.isLocked;
	}

	public void SetLocked(bool value)
	{
		this.isLocked = value;
	}

	public bool GetReadOnly()
	{
		return this.isReadOnly;
	}

	public void SetReadOnly(bool value)
	{
		this.isReadOnly = value;
	}

	/// <summary>
	/// Callers of this method and of GetParent must handle null on the base type.
	/// </summary>
	public virtual IItemList GetDescriptor()
	{
		return null;
	}

	public virtual ValueHolderBase GetParent()
	{
		return null;
	}

	public DataType GetAlignment()
	{
		return this.alignment;
	}

	public void SetAlignment(DataType value)
	{
		this.alignment = value;
	}
}
