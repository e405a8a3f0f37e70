/// <summary>
/// Validates a layout and a jagged byte array, then keeps a copy of the layout and a new outer
/// array that shares the same row arrays. Subclasses reach both through the protected accessors and
/// derive a new layout in BuildLayout.
/// </summary>
internal abstract class ByteMatrixBase {
	private PixelBuffer5 layout;
	private global::System.Byte[][] rows;

	internal ByteMatrixBase(PixelBuffer5 layout, global::System.Byte[][] rows) {
		if (layout == null) {
			throw new global::System.ArgumentNullException(StringDecoder.DecodeString(312822448));
		}
		if (rows == null) {
			throw new global::System.ArgumentNullException(StringDecoder.DecodeString(312822343));
		}
		// Width is compared with the first row only; the lengths of the other rows are checked in
		// HasVaryingValues.
		if (layout.GetWidth() != rows[0].Length || layout.GetHeight() != rows.Length) {
			throw new global::System.ArgumentException(StringDecoder.DecodeString(312822362));
		}
		if (!HasVaryingValues(rows)) {
			throw new global::System.ArgumentException(StringDecoder.DecodeString(312822287));
		}
		SetLayout(new PixelBuffer5(layout));
		SetRows(new global::System.Byte[layout.GetHeight()][]);
		// Only row references are copied, so later edits to the caller's row arrays show through
		// here.
		global::System.Array.Copy(rows, GetRows(), rows.Length);
	}

	internal abstract PixelBuffer5 BuildLayout(SelneNo.ProgressManagement.ProgressEventHandlerInfo progressInfo);

	protected PixelBuffer5 GetLayout() {
		return this.layout;
	}

	protected void SetLayout(PixelBuffer5 value) {
		this.layout = value;
	}

	protected global::System.Byte[][] GetRows() {
		return this.rows;
	}

	protected void SetRows(global::System.Byte[][] value) {
		this.rows = value;
	}

	/// <summary>
	/// Returns true as soon as any cell differs from [0][0]. A row of another length gives false
	/// only if it is reached before such a cell, so {{1,2},{1}} returns true.
	/// </summary>
	private global::System.Boolean HasVaryingValues(global::System.Byte[][] values) {
		System.Int32 i;
		System.Int32 j;
		System.Int32 rowCount = values.Length;
		System.Int32 columnCount = values[0].Length;
		System.Byte first = values[0][0];
		for (i = 0; i < rowCount; i++) {
			if (values[i].Length != columnCount) {
				return false;
			}
			for (j = 0; j < columnCount; j++) {
				if (values[i][j] == first) {
					continue;
				}
				return true;
			}
		}
		return false;
	}
}
