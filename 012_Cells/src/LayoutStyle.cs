/*
 * Holds grid layout settings on top of CellStyle2: width, height, offset, spacing and the cached
 * Pixels and Mask buffers. Each setter stores its value, marks the layout invalid and clears the
 * one validity flag that depends on it. Initialize assigns the four values without any
 * invalidation. CopyFrom copies them between styles.
 */
using System.Drawing;

internal sealed class LayoutStyle : CellStyle2
{
	internal int width;
	internal int height;
	internal int offset;
	internal int spacing;
	internal byte[] Pixels;
	internal byte[] Mask;
	private bool dirty;

	/// <summary>
	/// 构造函数.
	/// </summary>
	/// <param name="item">样式对象.</param>
	internal LayoutStyle(ChartItem item) : base(item)
	{
		SetKind(ChartKind.Grid);
		// The IsAutoSize setter re-applies these same minimums when auto-size is switched on, so
		// keep both places in step.
		SetMinimumHeight(3270);
		SetMinimumWidth(3574);
	}

	/// <summary>
	/// 设置默认样式.
	/// </summary>
	internal void ApplyDefaults()
	{
		// Separator-like format names skip the colour defaults below.
		if (CheckHelper.IsSeparatorLike(GetFormat().GetName()))
		{
			GetBorder().SetVisible(false);
			GetBackground().SetAccess(AccessKind.None);
			return;
		}
		GetBorder().SetColor(Color.FromArgb(128, 128, 128));
		GetBorder().SetColor(PaletteIndex.Automatic);
		GetBackground().SetColor(Color.FromArgb(192, 192, 192));
	}

	public override int RowHeaderWidth
	{
		get
		{
			return GetRowHeaderWidth();
		}
		set
		{
			SetRowHeaderWidth(value);
			SetLayoutValid(false);
			rowHeaderValid = false;
			SetModified(false);
		}
	}

	public override int ColumnHeaderHeight
	{
		get
		{
			return GetColumnHeaderHeight();
		}
		set
		{
			SetColumnHeaderHeight(value);
			SetLayoutValid(false);
			columnHeaderValid = false;
			SetModified(false);
		}
	}

	public override int MinimumWidth
	{
		get
		{
			return GetMinimumWidth();
		}
		set
		{
			SetMinimumWidth(value);
			SetLayoutValid(false);
			contentValid = false;
			SetModified(false);
			// Changing a minimum size also drops the cached Mask, which the width and height
			// setters keep.
			Mask = null;
		}
	}

	public override int MinimumHeight
	{
		get
		{
			return GetMinimumHeight();
		}
		set
		{
			SetMinimumHeight(value);
			SetLayoutValid(false);
			contentValid = false;
			SetModified(false);
			Mask = null;
		}
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		// Width clears the row header flag, height the column header flag, and spacing and offset
		// the content flag.
		width = value;
		SetLayoutValid(false);
		rowHeaderValid = false;
		SetModified(true);
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
		SetLayoutValid(false);
		columnHeaderValid = false;
		SetModified(true);
	}

	public int GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(int value)
	{
		spacing = value;
		SetLayoutValid(false);
		contentValid = false;
		SetModified(true);
	}

	public int GetOffset()
	{
		return offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
		SetLayoutValid(false);
		contentValid = false;
		SetModified(true);
	}

	public override void Reset()
	{
		base.Reset();
		// 231 is binary 11100111, so this clears the bits worth 8 and 16, e.g. flags 31 become 7.
		GetFormat().SetFlags((byte)(GetFormat().GetFlags() & 231));
	}

	public override bool IsAutoSize
	{
		get
		{
			return base.IsAutoSize;
		}
		set
		{
			base.IsAutoSize = value;
			SetWidthSpecified(value);
			SetHeightSpecified(value);
			if (value)
			{
				SetMinimumHeight(3270);
				SetMinimumWidth(3574);
			}
		}
	}

	/// <summary>
	/// 初始化样式.
	/// </summary>
	internal void Initialize(int widthValue, int heightValue, int offsetValue, int spacingValue)
	{
		// Unlike the setters, this does not invalidate the layout or mark the style modified.
		width = widthValue;
		height = heightValue;
		offset = offsetValue;
		spacing = spacingValue;
	}

	/// <summary>
	/// 获取当前是否处于选择文本模式.
	/// </summary>
	/// <returns>当前是否处于选择文本模式.</returns>
	internal bool GetDirty()
	{
		return dirty;
	}

	/// <summary>
	/// 设置当前是否处于选择文本模式.
	/// </summary>
	/// <param name="value">是否处于选择文本模式.</param>
	internal void SetDirty(bool value)
	{
		dirty = value;
	}

	/// <summary>
	/// 属性复制.
	/// </summary>
	/// <param name="source">源对象.</param>
	/// <param name="context">限制对象.</param>
	internal void CopyFrom(LayoutStyle source, CopyContext context)
	{
		CopyStyle(source, context);
		// Flags are cleared only when the kinds differ and the source is Full.
		if (context.GetSourceKind() != context.GetTargetKind())
		{
			if (context.GetSourceKind() == ChangeKind.Full)
			{
				rowHeaderValid = false;
				columnHeaderValid = false;
				contentValid = false;
			}
		}
		width = source.GetWidth();
		height = source.GetHeight();
		offset = source.GetOffset();
		spacing = source.GetSpacing();
		// Arrays are references, so both styles now share one Mask buffer. Pixels is left
		// unchanged.
		Mask = source.Mask;
		dirty = source.dirty;
	}
}
