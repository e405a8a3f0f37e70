/*
 * Converts the signing options' background settings and shape kinds into the fill, color and shape
 * values of each document library. The shape converters map an option enum onto the library enum
 * by member name and fall back to Rectangle. With no BackgroundBrushStyle, every fill method
 * except ToPdfColor uses BackgroundColor only when it differs from
 * SignTextOptions.DefaultBackgroundColor. Otherwise each method tests the brush type in a fixed
 * order: SolidBrush, LinearGradientBrush, RadialGradientBrush, and for Cells and Slides also
 * TextureBrush. The processed flag stops the later tests once one type matches. Targets given a
 * single color take a gradient's StartColor or InnerColor.
 */
using System;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

internal static class SignFillHelper
{
	/// <summary>
	/// Parses val's member name as a ZenbeMex.Drawing.ShapeType, so both enums must keep matching
	/// member names. If no member matches, Enum.Parse throws ArgumentException and the catch
	/// returns Rectangle.
	/// </summary>
	internal static ZenbeMex.Drawing.ShapeType ToWordsShapeType(WordsTextShapeType val)
	{
		ZenbeMex.Drawing.ShapeType result = ZenbeMex.Drawing.ShapeType.Rectangle;
		try
		{
			ZenbeMex.Drawing.ShapeType typVal = (ZenbeMex.Drawing.ShapeType)Enum.Parse(typeof(ZenbeMex.Drawing.ShapeType), val.ToString());
			// If val holds an unnamed value, ToString gives digits such as "999". Enum.Parse
			// accepts those digits as a number, and IsDefined rejects the result, so Rectangle
			// stays.
			if (Enum.IsDefined(typeof(ZenbeMex.Drawing.ShapeType), typVal))
			{
				result = typVal;
			}
		}
		catch (Exception)
		{
			result = ZenbeMex.Drawing.ShapeType.Rectangle;
		}
		return result;
	}

	/// <summary>
	/// Uses the same name-matching conversion as ToWordsShapeType, with Rectangle as the fallback.
	/// </summary>
	internal static Aspose.Slides.ShapeType ToSlidesShapeType(SlidesTextShapeType val)
	{
		Aspose.Slides.ShapeType result = Aspose.Slides.ShapeType.Rectangle;
		try
		{
			Aspose.Slides.ShapeType typVal = (Aspose.Slides.ShapeType)Enum.Parse(typeof(Aspose.Slides.ShapeType), val.ToString());
			if (Enum.IsDefined(typeof(Aspose.Slides.ShapeType), typVal))
			{
				result = typVal;
			}
		}
		catch (Exception)
		{
			result = Aspose.Slides.ShapeType.Rectangle;
		}
		return result;
	}

	/// <summary>
	/// Uses the same name-matching conversion as ToWordsShapeType, with Rectangle as the fallback.
	/// </summary>
	internal static Aspose.Cells.Drawing.AutoShapeType ToCellsShapeType(CellsTextShapeType val)
	{
		Aspose.Cells.Drawing.AutoShapeType result = Aspose.Cells.Drawing.AutoShapeType.Rectangle;
		try
		{
			Aspose.Cells.Drawing.AutoShapeType typVal = (Aspose.Cells.Drawing.AutoShapeType)Enum.Parse(typeof(Aspose.Cells.Drawing.AutoShapeType), val.ToString());
			if (Enum.IsDefined(typeof(Aspose.Cells.Drawing.AutoShapeType), typVal))
			{
				result = typVal;
			}
		}
		catch (Exception)
		{
			result = Aspose.Cells.Drawing.AutoShapeType.Rectangle;
		}
		return result;
	}

	internal static void ApplyCellsFill(Aspose.Cells.Drawing.FillFormat fillFormat, CellsSignTextOptions textOptions)
	{
		// FillType is reset to None first, so options without a usable background leave the shape
		// unfilled.
		bool processed = false;

		// set default brush
		fillFormat.FillType = Aspose.Cells.Drawing.FillType.None;

		// With no brush style, BackgroundColor applies only when it differs from the default; the
		// default color therefore means no fill.
		if (textOptions.BackgroundBrushStyle == null)
		{
			if (!textOptions.BackgroundColor.Equals(SignTextOptions.DefaultBackgroundColor))
			{
				fillFormat.FillType = Aspose.Cells.Drawing.FillType.Solid;
				// SolidFill is checked for null before use. When it is null, FillType is still
				// Solid but no color is assigned.
				if (fillFormat.SolidFill != null)
				{
					fillFormat.SolidFill.Color = textOptions.BackgroundColor;
				}
			}

			processed = true;
		}
		else
		{
			// The chain of tests below stops at the first brush type that matches.
			if (!processed)
			{
				SolidBrush brush = textOptions.BackgroundBrushStyle as SolidBrush;
				if (brush != null)
				{
					fillFormat.FillType = Aspose.Cells.Drawing.FillType.Solid;
					if (fillFormat.SolidFill != null)
					{
						fillFormat.SolidFill.Color = brush.Color;
					}

					processed = true;
				}
			}

			if (!processed)
			{
				LinearGradientBrush linearGradientBrush = textOptions.BackgroundBrushStyle as LinearGradientBrush;
				if (linearGradientBrush != null)
				{
					fillFormat.FillType = Aspose.Cells.Drawing.FillType.Gradient;
					if (fillFormat.GradientFill != null)
					{
						// Cells receives a horizontal two-color gradient running from StartColor
						// to EndColor.
						fillFormat.GradientFill.SetTwoColorGradient(linearGradientBrush.StartColor, linearGradientBrush.EndColor, Aspose.Cells.Drawing.GradientStyleType.Horizontal, 1);
					}

					processed = true;
				}
			}

			if (!processed)
			{
				RadialGradientBrush radialGradientBrush = textOptions.BackgroundBrushStyle as RadialGradientBrush;
				if (radialGradientBrush != null)
				{
					fillFormat.FillType = Aspose.Cells.Drawing.FillType.Gradient;
					if (fillFormat.GradientFill != null)
					{
						// A radial brush is approximated with the same horizontal two-color
						// gradient, running from InnerColor to OuterColor.
						fillFormat.GradientFill.SetTwoColorGradient(radialGradientBrush.InnerColor, radialGradientBrush.OuterColor, Aspose.Cells.Drawing.GradientStyleType.Horizontal, 1);
					}

					processed = true;
				}
			}

			if (!processed)
			{
				var textureBrush = textOptions.BackgroundBrushStyle as TextureBrush;

				if (textureBrush != null)
				{
					// The texture image is loaded using the options' signature config. A null
					// image, or one with zero width or height, is skipped.
					Image backgroundImage = textureBrush.LoadImage(textOptions.GetSignatureConfig());
					if (backgroundImage != null && backgroundImage.Width > 0 && backgroundImage.Height > 0)
					{
						// ImageConverter turns the image into a byte array, which is stored as the
						// fill's ImageData.
						fillFormat.ImageData = ImageConverter.ReadAsBinaryArray(backgroundImage);

						if (fillFormat.GradientFill != null)
						{
							processed = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The presentation is needed only for the texture case, where the image must be added to
	/// presentation.Images before the fill can reference it.
	/// </summary>
	internal static void ApplySlidesFill(Aspose.Slides.Presentation presentation, Aspose.Slides.IFillFormat fillFormat, SlidesSignTextOptions textOptions)
	{
		bool processed = false;

		// set default brush
		fillFormat.FillType = Aspose.Slides.FillType.NoFill;

		if (textOptions.BackgroundBrushStyle == null)
		{
			if (!textOptions.BackgroundColor.Equals(SignTextOptions.DefaultBackgroundColor))
			{
				fillFormat.FillType = Aspose.Slides.FillType.Solid;
				// Every Slides color passes through DrawingHelpers2.ScaleColor with
				// BackgroundTransparency. The Cells, Words and barcode paths use colors as given.
				fillFormat.SolidFillColor.Color = DrawingHelpers2.ScaleColor(textOptions.BackgroundColor, textOptions.BackgroundTransparency);
			}

			processed = true;
		}
		else
		{
			if (!processed)
			{
				SolidBrush solidBrush = textOptions.BackgroundBrushStyle as SolidBrush;
				if (solidBrush != null)
				{
					fillFormat.FillType = Aspose.Slides.FillType.Solid;
					fillFormat.SolidFillColor.Color = DrawingHelpers2.ScaleColor(solidBrush.Color, textOptions.BackgroundTransparency);

					processed = true;
				}
			}

			if (!processed)
			{
				LinearGradientBrush linearGradientBrush = textOptions.BackgroundBrushStyle as LinearGradientBrush;
				if (linearGradientBrush != null)
				{
					// create linear gradient background
					fillFormat.FillType = Aspose.Slides.FillType.Gradient;

					// Both gradient branches add two stops, at 0 and 1, taken from the brush's two
					// colors; only GradientShape differs between them.
					fillFormat.GradientFormat.GradientShape = Aspose.Slides.GradientShape.Linear;
					fillFormat.GradientFormat.GradientDirection = Aspose.Slides.GradientDirection.FromCenter;

					fillFormat.GradientFormat.GradientStops.Add(0f, DrawingHelpers2.ScaleColor(linearGradientBrush.StartColor, textOptions.BackgroundTransparency));
					fillFormat.GradientFormat.GradientStops.Add(1f, DrawingHelpers2.ScaleColor(linearGradientBrush.EndColor, textOptions.BackgroundTransparency));

					processed = true;
				}
			}

			if (!processed)
			{
				RadialGradientBrush radialGradientBrush = textOptions.BackgroundBrushStyle as RadialGradientBrush;
				if (radialGradientBrush != null)
				{
					// create radial gradient background
					fillFormat.FillType = Aspose.Slides.FillType.Gradient;

					fillFormat.GradientFormat.GradientShape = Aspose.Slides.GradientShape.Radial;
					fillFormat.GradientFormat.GradientDirection = Aspose.Slides.GradientDirection.FromCenter;

					fillFormat.GradientFormat.GradientStops.Add(0f, DrawingHelpers2.ScaleColor(radialGradientBrush.InnerColor, textOptions.BackgroundTransparency));
					fillFormat.GradientFormat.GradientStops.Add(1f, DrawingHelpers2.ScaleColor(radialGradientBrush.OuterColor, textOptions.BackgroundTransparency));

					processed = true;
				}
			}

			if (!processed)
			{
				var textureBrush = textOptions.BackgroundBrushStyle as TextureBrush;

				if (textureBrush != null)
				{
					Image backgroundImage = textureBrush.LoadImage(textOptions.GetSignatureConfig());
					if (backgroundImage != null && backgroundImage.Width > 0 && backgroundImage.Height > 0)
					{
						fillFormat.FillType = Aspose.Slides.FillType.Picture;
						// AddImage registers the image with the presentation. The picture fill
						// then points at that entry and stretches it across the shape.
						Aspose.Slides.IPPImage backgroundImageAsPP = presentation.Images.AddImage(backgroundImage);
						fillFormat.PictureFillFormat.Picture.Image = backgroundImageAsPP;
						fillFormat.PictureFillFormat.PictureFillMode = Aspose.Slides.PictureFillMode.Stretch;

						processed = true;
					}
				}
			}
		}
	}

	internal static void ApplyWordsFill(ZenbeMex.Drawing.Fill fill, WordsSignTextOptions textOptions)
	{
		// Fill is switched off first, so every path that sets nothing leaves the shape unfilled.
		// This covers a default BackgroundColor and a TextureBrush, which has no branch here.
		fill.On = false;
		bool processed = false;
		if (textOptions.BackgroundBrushStyle == null)
		{
			if (!textOptions.BackgroundColor.Equals(SignTextOptions.DefaultBackgroundColor))
			{
				fill.Color = textOptions.BackgroundColor;
				fill.On = true;
				return;
			}
		}
		else
		{
			if (!processed)
			{
				SolidBrush brush = textOptions.BackgroundBrushStyle as SolidBrush;
				if (brush != null)
				{
					fill.Color = brush.Color;
					fill.On = true;
					processed = true;
				}
			}

			if (!processed)
			{
				LinearGradientBrush brushLinear = textOptions.BackgroundBrushStyle as LinearGradientBrush;
				if (brushLinear != null)
				{
					// The Words fill takes a single color, so a linear gradient contributes only
					// its StartColor.
					fill.Color = brushLinear.StartColor;
					fill.On = true;
					processed = true;
				}
			}

			if (!processed)
			{
				RadialGradientBrush brushRadial = textOptions.BackgroundBrushStyle as RadialGradientBrush;
				if (brushRadial != null)
				{
					// A radial gradient likewise contributes only its InnerColor.
					fill.Color = brushRadial.InnerColor;
					fill.On = true;
					processed = true;
				}
			}
		}
	}

	/// <summary>
	/// Unlike the other fill methods, this one uses BackgroundColor even when it equals the
	/// default. A brush of an unhandled type leaves Color.Transparent, and StampFactory.ToPdfColor
	/// converts the final value.
	/// </summary>
	internal static DraneZo.Color ToPdfColor(PdfSignTextOptions textOptions)
	{
		Color backColor = Color.Transparent;
		bool processed = false;

		if (textOptions.BackgroundBrushStyle == null)
		{
			backColor = textOptions.BackgroundColor;
		}
		else
		{
			if (!processed)
			{
				SolidBrush brush = textOptions.BackgroundBrushStyle as SolidBrush;
				if (brush != null)
				{
					backColor = brush.Color;

					processed = true;
				}
			}

			if (!processed)
			{
				LinearGradientBrush brushLinear = textOptions.BackgroundBrushStyle as LinearGradientBrush;
				if (brushLinear != null)
				{
					backColor = brushLinear.StartColor;

					processed = true;
				}
			}

			if (!processed)
			{
				RadialGradientBrush brushRadial = textOptions.BackgroundBrushStyle as RadialGradientBrush;
				if (brushRadial != null)
				{
					backColor = brushRadial.InnerColor;

					processed = true;
				}
			}
		}

		return StampFactory.ToPdfColor(backColor);
	}

	/// <summary>
	/// Sets only builder.BackColor. When nothing matches, including a default BackgroundColor or a
	/// TextureBrush, the builder keeps its existing BackColor.
	/// </summary>
	internal static void ApplyBarcodeBackground(Aspose.BarCode.BarCodeBuilder builder, BarcodeSignOptions textOptions)
	{
		bool processed = false;
		if (textOptions.BackgroundBrushStyle == null)
		{
			if (textOptions.BackgroundColor != SignTextOptions.DefaultBackgroundColor)
			{
				builder.BackColor = textOptions.BackgroundColor;
				return;
			}
		}
		else
		{
			if (!processed)
			{
				SolidBrush brush = textOptions.BackgroundBrushStyle as SolidBrush;
				if (brush != null)
				{
					builder.BackColor = brush.Color;

					processed = true;
				}
			}

			if (!processed)
			{
				LinearGradientBrush brushLinear = textOptions.BackgroundBrushStyle as LinearGradientBrush;
				if (brushLinear != null)
				{
					builder.BackColor = brushLinear.StartColor;

					processed = true;
				}
			}

			if (!processed)
			{
				RadialGradientBrush brushRadial = textOptions.BackgroundBrushStyle as RadialGradientBrush;
				if (brushRadial != null)
				{
					builder.BackColor = brushRadial.InnerColor;

					processed = true;
				}
			}
		}
	}

	/// <summary>
	/// Applies the same selection as ApplyBarcodeBackground to QR code options, again changing only
	/// builder.BackColor.
	/// </summary>
	internal static void ApplyQrCodeBackground(Aspose.BarCode.BarCodeBuilder builder, QRCodeSignOptions textOptions)
	{
		bool processed = false;
		if (textOptions.BackgroundBrushStyle == null)
		{
			if (textOptions.BackgroundColor != SignTextOptions.DefaultBackgroundColor)
			{
				builder.BackColor = textOptions.BackgroundColor;
				processed = true;
				return;
			}
		}
		else
		{
			if (!processed)
			{
				SolidBrush brush = textOptions.BackgroundBrushStyle as SolidBrush;
				if (brush != null)
				{
					builder.BackColor = brush.Color;
					processed = true;
				}
			}

			if (!processed)
			{
				LinearGradientBrush brushLinear = textOptions.BackgroundBrushStyle as LinearGradientBrush;
				if (brushLinear != null)
				{
					builder.BackColor = brushLinear.StartColor;

					processed = true;
				}
			}

			if (!processed)
			{
				RadialGradientBrush brushRadial = textOptions.BackgroundBrushStyle as RadialGradientBrush;
				if (brushRadial != null)
				{
					builder.BackColor = brushRadial.InnerColor;

					processed = true;
				}
			}
		}
	}
}
