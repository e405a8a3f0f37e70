/*
 * Turns a brush into an EMF metafile object. Solid and hatch brushes become log brushes that carry
 * their colour, and texture brushes become a device-independent bitmap record. Every gradient
 * brush is reduced to a solid log brush of one representative colour. Hatch styles go through
 * ConvertHatchStyle, which maps the platform's hatch set onto six EMF styles. Brush types not
 * handled here raise ArgumentOutOfRangeException.
 */
using System;
using SelneNo;
using SelneNo.Brushes;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal static class BrushToEmfConverter {
	public static MetaObject ConvertBrush(Brush a) {
		if (a is SolidBrush) {
			Color color = (a as SolidBrush).Color;
			Int32 argb = color.ToArgb();
			return new EmfLogBrushEx {
				Argb32ColorRef = argb,
				BrushStyle = WmfBrushStyle.Solid
			};
		}
		if (a is HatchBrush) {
			HatchBrush hatchBrush = a as HatchBrush;
			// The hatch colour comes from the foreground colour; the background colour is not
			// carried into the log brush.
			EmfHatchStyle hatchStyle = BrushToEmfConverter.ConvertHatchStyle(hatchBrush.HatchStyle);
			Color foregroundColor = hatchBrush.ForegroundColor;
			Int32 argb2 = foregroundColor.ToArgb();
			return new EmfLogBrushEx {
				Argb32ColorRef = argb2,
				BrushStyle = WmfBrushStyle.Hatched,
				BrushHatch = hatchStyle
			};
		}
		if (a is TextureBrush) {
			TextureBrush textureBrush = a as TextureBrush;
			// The bitmap is built from the texture image together with its image rectangle, and
			// the record declares its colour table as literal RGB values (DIB_RGB_COLORS) rather
			// than palette indices.
			WmfDeviceIndependentBitmap dib = WmfBitmapConverter2.tqu(textureBrush.Image, textureBrush.ImageRectangle);
			DeviceIndependentBitmapRecord brush = new DeviceIndependentBitmapRecord();
			brush.SetDibBitmap(dib);
			brush.SetColorUsage(EmfDibColors.DIB_RGB_COLORS);
			return brush;
		}
		// Multicolor gradients are reduced to their first interpolation colour as a solid fill.
		if (a is LinearMulticolorGradientBrush) {
			Int32 argb3 = (a as LinearMulticolorGradientBrush).InterpolationColors.Colors[0].ToArgb();
			return new EmfLogBrushEx {
				Argb32ColorRef = argb3,
				BrushStyle = WmfBrushStyle.Solid
			};
		}
		if (a is PathMulticolorGradientBrush) {
			Int32 argb4 = (a as PathMulticolorGradientBrush).InterpolationColors.Colors[0].ToArgb();
			return new EmfLogBrushEx {
				Argb32ColorRef = argb4,
				BrushStyle = WmfBrushStyle.Solid
			};
		}
		PathGradientBrush pathGradientBrush = a as PathGradientBrush;
		if (pathGradientBrush != null) {
			Color centerColor = pathGradientBrush.CenterColor;
			Int32 num = centerColor.ToArgb();
			// A centre colour with ARGB 0 (transparent black) is replaced by the first surround
			// colour when one exists, so centre 0 with surrounds [red, blue] gives solid red; with
			// no surround colours the brush stays 0.
			if (num == 0) {
				Color[] surroundColors = pathGradientBrush.SurroundColors;
				if (surroundColors != null && surroundColors.Length != 0) {
					num = surroundColors[0].ToArgb();
				}
			}
			return new EmfLogBrushEx {
				Argb32ColorRef = num,
				BrushStyle = WmfBrushStyle.Solid
			};
		}
		throw new ArgumentOutOfRangeException(StringTable.GetString(1522681157), StringTable.GetString(1522681166));
	}

	public static EmfHatchStyle ConvertHatchStyle(HatchStyle a) {
		// The result starts as HS_HORIZONTAL, so the dashed diagonal, confetti, zigzag, wave and
		// diagonal brick cases, and any style not listed, fall back to horizontal lines.
		EmfHatchStyle result = EmfHatchStyle.HS_HORIZONTAL;
		switch (a) {
		case HatchStyle.Horizontal:
		case HatchStyle.LightHorizontal:
		case HatchStyle.NarrowHorizontal:
		case HatchStyle.DarkHorizontal:
		case HatchStyle.DashedHorizontal:
		case HatchStyle.HorizontalBrick:
			result = EmfHatchStyle.HS_HORIZONTAL;
			break;
		case HatchStyle.Vertical:
		case HatchStyle.LightVertical:
		case HatchStyle.NarrowVertical:
		case HatchStyle.DarkVertical:
		case HatchStyle.DashedVertical:
			result = EmfHatchStyle.HS_VERTICAL;
			break;
		case HatchStyle.ForwardDiagonal:
			result = EmfHatchStyle.HS_FDIAGONAL;
			break;
		case HatchStyle.BackwardDiagonal:
			result = EmfHatchStyle.HS_BDIAGONAL;
			break;
		case HatchStyle.Cross:
			result = EmfHatchStyle.HS_CROSS;
			break;
		case HatchStyle.DiagonalCross:
			result = EmfHatchStyle.HS_DIAGCROSS;
			break;
		case HatchStyle.DashedDownwardDiagonal:
		case HatchStyle.DashedUpwardDiagonal:
		case HatchStyle.SmallConfetti:
		case HatchStyle.LargeConfetti:
		case HatchStyle.ZigZag:
		case HatchStyle.Wave:
		case HatchStyle.DiagonalBrick:
			break;
		}
		return result;
	}
}
