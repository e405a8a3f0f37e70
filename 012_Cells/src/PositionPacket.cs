/*
 * Builds a 20-byte position record of kind 4175 and fills it from several kinds of drawing
 * objects. The payload holds header bytes followed by four 4-byte integers at offsets 4, 8, 12 and
 * 16: a position pair, then an extent pair. These are written with BitConverter in machine byte
 * order. Each Write method may call the owner's Refresh when the format detected from the source
 * file differs from the target format's extension, and it reads the values again afterwards.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class PositionPacket : PayloadRecord
{
	/// <summary>
	/// Byte 0 is 5 for a plot and 2 otherwise. Byte 2 starts at 2, and WriteScaledPosition sets it
	/// to 1.
	/// </summary>
	internal PositionPacket(bool isPlot)
	{
		this.SetKind(4175);
		this.SetSize(20);
		this.payload = new byte[20];
		if (isPlot)
		{
			this.payload[0] = 5;
		}
		else
		{
			this.payload[0] = 2;
		}

		this.payload[2] = 2;
	}

	/// <summary>
	/// Only the low byte of the slots at 12 and 16 is set. The other three bytes keep what they
	/// held, which is zero on a fresh payload.
	/// </summary>
	internal void ResetFields()
	{
		this.payload[12] = 44;
		this.payload[16] = 23;
	}

	internal void WriteEntityStatus(CellStyle2 style, DocumentFormat format)
	{
		// A refresh happens only when OffsetX plus OffsetY is zero and the formats differ. All
		// four values are read after that step.
		if (style.OffsetX() + style.OffsetY() == 0 && FormatDetector.DetectFromFileWithPassword(style.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
		{
			style.Owner().Refresh(false, false);
		}
		// All four bytes of Left are copied into the field at offset 4.
		Array.Copy(BitConverter.GetBytes(style.Left()), 0, this.payload, 4, 4);
		Array.Copy(BitConverter.GetBytes(style.Top()), 0, this.payload, 8, 4);
		Array.Copy(BitConverter.GetBytes(style.OffsetX()), 0, this.payload, 12, 4);
		Array.Copy(BitConverter.GetBytes(style.OffsetY()), 0, this.payload, 16, 4);
	}

	internal int[] WriteScaledPosition(WorkbookView view)
	{
		int[] array = new int[2];
		Array.Copy(BitConverter.GetBytes(view.Left()), 0, this.payload, 4, 4);
		Array.Copy(BitConverter.GetBytes(view.Top()), 0, this.payload, 8, 4);
		// For a hidden view only the position is written. The extent slots, byte 2 and the
		// returned {0,0} stay unchanged.
		if (!view.IsHidden())
		{
			// Offsets are in 4000ths of the owner's size. OffsetX 2000 with width 800 and FirstRow
			// 10 gives 2000/4000×800−10 = 390.
			array[0] = (int)((float)view.OffsetX() / 4000f * (float)view.Owner().Metrics().GetWidthPoints() - (float)view.GetFirstRow());
			array[1] = (int)((float)view.OffsetY() / 4000f * (float)view.Owner().Metrics().GetHeightPoints() - (float)view.GetLastRow());
			// A nonzero FirstColumn within 4 of the result replaces it, so 392 turns 390 into 392.
			// The vertical check allows a difference of at most 1.
			if (view.GetFirstColumn() != 0 && Math.Abs(view.GetFirstColumn() - array[0]) < 5)
			{
				array[0] = view.GetFirstColumn();
			}
			if (view.GetLastColumn() != 0 && Math.Abs(view.GetLastColumn() - array[1]) < 2)
			{
				array[1] = view.GetLastColumn();
			}
			Array.Copy(BitConverter.GetBytes(array[0]), 0, this.payload, 12, 4);
			Array.Copy(BitConverter.GetBytes(array[1]), 0, this.payload, 16, 4);
			this.payload[2] = 1;
		}
		return array;
	}

	internal void WriteSpriteState(TextEditor editor, DocumentFormat format)
	{
		// Free charts write the plain difference from the origin, and linked charts scale that
		// difference against the source container. Every other case copies PositionX and
		// PositionY.
		if (editor.Kind() == ChartKind.Free && (editor.IsAnchored() || editor.IsMoved()))
		{
			if (FormatDetector.DetectFromFileWithPassword(editor.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
			{
				editor.Owner().Refresh(false, false);
			}
			int num4 = editor.MinimumValue() - editor.OriginX();
			int num5 = editor.MaximumValue() - editor.OriginY();
			Array.Copy(BitConverter.GetBytes(num4), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(num5), 0, this.payload, 8, 4);
		}
		else if (editor.Kind() == ChartKind.Linked && (editor.IsAnchored() || editor.IsMoved()) && editor.SourceControl != null && editor.SourceControl != null)
		{
			if (FormatDetector.DetectFromFileWithPassword(editor.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
			{
				editor.Owner().Refresh(false, false);
			}
			int num6 = editor.MinimumValue() - editor.OriginX();
			int num7 = editor.MaximumValue() - editor.OriginY();
			DocumentSource source = editor.SourceControl;
			float num8 = (float)num6 * (float)source.Container().Metrics().GetWidthPixels() / 4000f;
			float num9 = (float)num7 * (float)source.Container().Metrics().GetHeightPixels() / 4000f;
			float num10 = (float)source.Container().Bounds().OffsetX() * (float)source.Container().Metrics().GetWidthPixels() / 4000f;
			float num11 = (float)source.Container().Bounds().OffsetY() * (float)source.Container().Metrics().GetHeightPixels() / 4000f;
			// The pixel factor appears in both numerator and denominator, so the result is about
			// the offset per 1000 of the container's bounds: 500 against an OffsetX of 2000 gives
			// 250. Adding 0.5 before the int cast rounds positive values half up and truncates
			// negative ones toward zero.
			int num12 = (int)(num8 * 1000f / num10 + 0.5);
			int num13 = (int)(num9 * 1000f / num11 + 0.5);
			int num14 = 0;
			int num15 = 0;
			// North negates Y, South negates both, West negates Y and swaps the pair, and East
			// only swaps. Any other orientation writes 0 and 0.
			if (source.Orientation() == Direction2.North)
			{
				num13 = -num13;
				num14 = num12;
				num15 = num13;
			}
			else if (source.Orientation() == Direction2.South)
			{
				num12 = -num12;
				num13 = -num13;
				num14 = num12;
				num15 = num13;
			}
			else if (source.Orientation() == Direction2.West)
			{
				num13 = -num13;
				num14 = num13;
				num15 = num12;
			}
			else if (source.Orientation() == Direction2.East)
			{
				num14 = num13;
				num15 = num12;
			}
			Array.Copy(BitConverter.GetBytes(num14), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(num15), 0, this.payload, 8, 4);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(editor.PositionX()), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(editor.PositionY()), 0, this.payload, 8, 4);
		}
		// A zero ExtentX writes the fixed low bytes 25 and 23 and returns, skipping the extent
		// refresh.
		if (editor.ExtentX() == 0)
		{
			this.payload[12] = 25;
			this.payload[16] = 23;
			return;
		}
		int y = editor.ExtentX();
		int x = editor.ExtentY();
		// Unlike the position step, this refresh runs without checking the file format.
		if (y == 0 || x == 0)
		{
			editor.Owner().Refresh(false, false);
			y = editor.ExtentX();
			x = editor.ExtentY();
		}
		Array.Copy(BitConverter.GetBytes(y), 0, this.payload, 12, 4);
		Array.Copy(BitConverter.GetBytes(x), 0, this.payload, 16, 4);
	}

	internal void WriteBoxState(BoxEntity box, DocumentFormat format)
	{
		if (box.IsAnchored() || box.IsMoved())
		{
			if (FormatDetector.DetectFromFileWithPassword(box.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
			{
				box.Owner().Refresh(false, false);
			}
			int num8 = box.Left() - box.OriginX();
			int num9 = box.Top() - box.OriginY();
			float num10 = (float)num8 * box.Owner().Metrics().GetWidthPixels() / 4000f;
			float num11 = (float)num9 * box.Owner().Metrics().GetHeightPixels() / 4000f;
			float num12 = (float)box.Owner().Bounds().OffsetX() * box.Owner().Metrics().GetWidthPixels() / 4000f;
			float num13 = (float)box.Owner().Bounds().OffsetY() * box.Owner().Metrics().GetHeightPixels() / 4000f;
			int num14 = (int)(num10 * 1000f / num12 + 0.5);
			int num15 = (int)(num11 * 1000f / num13 + 0.5);
			// Mirrored boxes negate both scaled coordinates.
			if (box.Options() == BuildOptions.Mirrored)
			{
				num14 = -num14;
				num15 = -num15;
			}
			Array.Copy(BitConverter.GetBytes(num14), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(num15), 0, this.payload, 8, 4);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(box.PositionX()), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(box.PositionY()), 0, this.payload, 8, 4);
		}
		int num16 = box.ExtentX();
		int num7 = box.ExtentY();
		// Zero extents trigger a refresh only when the formats differ, and then both extents are
		// read again.
		if (num16 == 0 || num7 == 0)
		{
			if (FormatDetector.DetectFromFileWithPassword(box.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
			{
				box.Owner().Refresh(false, false);
			}
			num16 = box.ExtentX();
			num7 = box.ExtentY();
		}
		Array.Copy(BitConverter.GetBytes(num16), 0, this.payload, 12, 4);
		Array.Copy(BitConverter.GetBytes(num7), 0, this.payload, 16, 4);
	}

	internal void WriteLineState(EditorPanel panel, DocumentFormat format)
	{
		if (panel.IsAnchored() || panel.IsMoved())
		{
			if (FormatDetector.DetectFromFileWithPassword(panel.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
			{
				panel.Owner().Refresh(false, false);
			}
			int num4 = panel.Left() - panel.OriginX();
			int num5 = panel.Top() - panel.OriginY();
			// Lines scale against the container of their own source, found through GetSource,
			// instead of against the owner.
			DocumentSource source = panel.GetSource();
			float num6 = (float)num4 * source.Container().Metrics().GetWidthPixels() / 4000f;
			float num7 = (float)num5 * source.Container().Metrics().GetHeightPixels() / 4000f;
			float num8 = (float)source.Container().Bounds().OffsetX() * source.Container().Metrics().GetWidthPixels() / 4000f;
			float num9 = (float)source.Container().Bounds().OffsetY() * source.Container().Metrics().GetHeightPixels() / 4000f;
			int num10 = (int)(num6 * 1000f / num8 + 0.5);
			int num11 = (int)(num7 * 1000f / num9 + 0.5);
			Array.Copy(BitConverter.GetBytes(num10), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(num11), 0, this.payload, 8, 4);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(panel.PositionX()), 0, this.payload, 4, 4);
			Array.Copy(BitConverter.GetBytes(panel.PositionY()), 0, this.payload, 8, 4);
		}
		int num12 = panel.ExtentX();
		int num13 = panel.ExtentY();
		if (num12 == 0 || num13 == 0)
		{
			if (FormatDetector.DetectFromFileWithPassword(panel.Owner().Document().Source().FileName(), string.Empty) != FormatDetector.GetFormatExtension(format))
			{
				panel.Owner().Refresh(false, false);
			}
			num12 = panel.ExtentX();
			num13 = panel.ExtentY();
		}
		// The extents are read again here, after any refresh above.
		Array.Copy(BitConverter.GetBytes(panel.ExtentX()), 0, this.payload, 12, 4);
		Array.Copy(BitConverter.GetBytes(panel.ExtentY()), 0, this.payload, 16, 4);
	}
} // class PositionPacket
