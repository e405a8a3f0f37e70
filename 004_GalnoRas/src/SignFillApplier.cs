/*
 * Maps the background and shape settings of sign options onto the fill and shape objects of
 * several document back ends. The shape-type methods carry the option's shape across by enum name
 * and fall back to Rectangle. The fill methods test the background brush in the order solid,
 * linear gradient, radial gradient, texture, and the first kind that matches decides the fill.
 * When no brush is set, each fill method uses the plain background color instead. The methods
 * share no state, and each writes only to the target object passed in.
 */
using System;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Color = System.Drawing.Color;

/// <summary>
/// Represents an extension methods of sign classes
/// </summary>
internal static class SignFillApplier {
	/// <summary>
	/// Matches by name, not by numeric value: the option's shape is turned into its name, which is
	/// then parsed into the target enum. A name the target lacks makes Enum.Parse throw; the error
	/// is then reported through the settings, if there are any, and Rectangle is returned. The
	/// IsDefined check keeps Rectangle if parsing yields a value outside the enum, as a numeric
	/// name string would.
	/// </summary>
	internal static ZenbeMex.Drawing.ShapeType GetWordsShapeType(TextSignOptions a) {
		ZenbeMex.Drawing.ShapeType shapeType = ZenbeMex.Drawing.ShapeType.Rectangle;
		try {
			ZenbeMex.Drawing.ShapeType type = (ZenbeMex.Drawing.ShapeType) Enum.Parse(typeof(ZenbeMex.Drawing.ShapeType), a.ShapeType.ToString());
			if (Enum.IsDefined(typeof(ZenbeMex.Drawing.ShapeType), type)) {
				shapeType = type;
			}
		} catch (Exception ex) {
			a.GetSignatureSettings()?.cqki($"Shape type {a.ShapeType} is not supported", ex);
			shapeType = ZenbeMex.Drawing.ShapeType.Rectangle;
		}
		return shapeType;
	}

	/// <summary>
	/// Uses the same name-based mapping as the method above, for the Slides shape enum; an unknown
	/// name or an undefined value gives Rectangle.
	/// </summary>
	internal static Aspose.Slides.ShapeType GetSlidesShapeType(TextSignOptions a) {
		Aspose.Slides.ShapeType shapeType = Aspose.Slides.ShapeType.Rectangle;
		try {
			Aspose.Slides.ShapeType type = (Aspose.Slides.ShapeType) Enum.Parse(typeof(Aspose.Slides.ShapeType), a.ShapeType.ToString());
			if (Enum.IsDefined(typeof(Aspose.Slides.ShapeType), type)) {
				shapeType = type;
			}
		} catch (Exception ex) {
			a.GetSignatureSettings()?.cqki($"Shape type {a.ShapeType} is not supported", ex);
			shapeType = Aspose.Slides.ShapeType.Rectangle;
		}
		return shapeType;
	}

	/// <summary>
	/// Uses the same name-based mapping, here for the Cells auto-shape enum, with Rectangle as the
	/// fallback.
	/// </summary>
	internal static Aspose.Cells.Drawing.AutoShapeType GetCellsShapeType(TextSignOptions a) {
		Aspose.Cells.Drawing.AutoShapeType shapeType = Aspose.Cells.Drawing.AutoShapeType.Rectangle;
		try {
			Aspose.Cells.Drawing.AutoShapeType type = (Aspose.Cells.Drawing.AutoShapeType) Enum.Parse(typeof(Aspose.Cells.Drawing.AutoShapeType), a.ShapeType.ToString());
			if (Enum.IsDefined(typeof(Aspose.Cells.Drawing.AutoShapeType), type)) {
				shapeType = type;
			}
		} catch (Exception ex) {
			a.GetSignatureSettings()?.cqki($"Shape type {a.ShapeType} is not supported", ex);
			shapeType = Aspose.Cells.Drawing.AutoShapeType.Rectangle;
		}
		return shapeType;
	}

	internal static void ApplyCellsFill(Aspose.Cells.Drawing.FillFormat a, TextSignOptions b) {
		// Starting from None means that a brush of a kind not matched below, or a texture brush,
		// leaves the fill type at None.
		a.FillType = Aspose.Cells.Drawing.FillType.None;
		// With no brush, a solid fill is used only when a background color is set, and the color
		// is applied without the transparency fade that the Slides path uses.
		if (b.GetBackgroundBrush() == null) {
			if (b.HasBackgroundColor()) {
				a.FillType = Aspose.Cells.Drawing.FillType.Solid;
				if (a.SolidFill != null) {
					a.SolidFill.Color = b.GetBackgroundColor();
				}
			}
			return;
		}
		// Once a kind has matched, handled stops the later casts, so at most one brush branch
		// runs.
		bool handled = false;
		SolidBrush solidBrush = b.GetBackgroundBrush() as SolidBrush;
		if (solidBrush != null) {
			a.FillType = Aspose.Cells.Drawing.FillType.Solid;
			if (a.SolidFill != null) {
				a.SolidFill.Color = solidBrush.Color;
			}
			handled = true;
		}
		if (!handled) {
			LinearGradientBrush linearGradientBrush = b.GetBackgroundBrush() as LinearGradientBrush;
			if (linearGradientBrush != null) {
				a.FillType = Aspose.Cells.Drawing.FillType.Gradient;
				if (a.GradientFill != null) {
					// Both gradient kinds become the same horizontal two-color gradient; a radial
					// brush gives its inner and outer colors in place of start and end.
					a.GradientFill.SetTwoColorGradient(linearGradientBrush.StartColor, linearGradientBrush.EndColor, Aspose.Cells.Drawing.GradientStyleType.Horizontal, 1);
				}
				handled = true;
			}
		}
		if (!handled) {
			RadialGradientBrush radialGradientBrush = b.GetBackgroundBrush() as RadialGradientBrush;
			if (radialGradientBrush != null) {
				a.FillType = Aspose.Cells.Drawing.FillType.Gradient;
				if (a.GradientFill != null) {
					a.GradientFill.SetTwoColorGradient(radialGradientBrush.InnerColor, radialGradientBrush.OuterColor, Aspose.Cells.Drawing.GradientStyleType.Horizontal, 1);
				}
				handled = true;
			}
		}
		if (!handled) {
			TextureBrush textureBrush = b.GetBackgroundBrush() as TextureBrush;
			if (textureBrush != null) {
				// A texture sets only the image bytes, and only when the converted buffer reports
				// CanWrite; the fill type stays as it was set above.
				IStreamBuffer image = textureBrush.ConvertImageStream(b.GetSignatureSettings());
				if (image.CanWrite()) {
					a.ImageData = image.ToArray();
				}
			}
		}
	}

	internal static void ApplySlidesFill(Aspose.Slides.Presentation a, Aspose.Slides.IFillFormat b, TextSignOptions c) {
		// Every color on this path goes through FadeColor with the background transparency, which
		// the Cells path does not do.
		b.FillType = Aspose.Slides.FillType.NoFill;
		if (c.GetBackgroundBrush() == null) {
			if (c.HasBackgroundColor()) {
				b.FillType = Aspose.Slides.FillType.Solid;
				b.SolidFillColor.Color = StampLayout2.FadeColor(c.GetBackgroundColor(), c.GetBackgroundTransparency());
			}
			return;
		}
		bool handled = false;
		SolidBrush solidBrush = c.GetBackgroundBrush() as SolidBrush;
		if (solidBrush != null) {
			b.FillType = Aspose.Slides.FillType.Solid;
			b.SolidFillColor.Color = StampLayout2.FadeColor(solidBrush.Color, c.GetBackgroundTransparency());
			handled = true;
		}
		if (!handled) {
			LinearGradientBrush linearGradientBrush = c.GetBackgroundBrush() as LinearGradientBrush;
			if (linearGradientBrush != null) {
				b.FillType = Aspose.Slides.FillType.Gradient;
				b.GradientFormat.GradientShape = Aspose.Slides.GradientShape.Linear;
				// A linear brush gets a linear gradient with two stops: the start color at 0 and
				// the end color at 1.
				b.GradientFormat.GradientDirection = Aspose.Slides.GradientDirection.FromCenter;
				b.GradientFormat.GradientStops.Add(0f, StampLayout2.FadeColor(linearGradientBrush.StartColor, c.GetBackgroundTransparency()));
				b.GradientFormat.GradientStops.Add(1f, StampLayout2.FadeColor(linearGradientBrush.EndColor, c.GetBackgroundTransparency()));
				handled = true;
			}
		}
		if (!handled) {
			RadialGradientBrush radialGradientBrush = c.GetBackgroundBrush() as RadialGradientBrush;
			if (radialGradientBrush != null) {
				b.FillType = Aspose.Slides.FillType.Gradient;
				// A radial brush gets a radial, from-center gradient: inner color at stop 0, outer
				// color at stop 1.
				b.GradientFormat.GradientShape = Aspose.Slides.GradientShape.Radial;
				b.GradientFormat.GradientDirection = Aspose.Slides.GradientDirection.FromCenter;
				b.GradientFormat.GradientStops.Add(0f, StampLayout2.FadeColor(radialGradientBrush.InnerColor, c.GetBackgroundTransparency()));
				b.GradientFormat.GradientStops.Add(1f, StampLayout2.FadeColor(radialGradientBrush.OuterColor, c.GetBackgroundTransparency()));
				handled = true;
			}
		}
		if (!handled) {
			TextureBrush textureBrush = c.GetBackgroundBrush() as TextureBrush;
			if (textureBrush != null) {
				IStreamBuffer image = textureBrush.ConvertImageStream(c.GetSignatureSettings());
				// The image is embedded in the presentation and stretched only when the buffer
				// exists and both its position and length are positive; otherwise the fill stays
				// NoFill.
				if (image != null && image.Position() > 0 && image.Length() > 0) {
					b.FillType = Aspose.Slides.FillType.Picture;
					Aspose.Slides.IPPImage embeddedImage = a.Images.AddImage(image.ToMemoryStream());
					b.PictureFillFormat.Picture.Image = embeddedImage;
					b.PictureFillFormat.PictureFillMode = Aspose.Slides.PictureFillMode.Stretch;
				}
			}
		}
	}

	internal static void ApplyWordsFill(ZenbeMex.Drawing.Fill a, TextSignOptions b) {
		// This fill holds one color, so a gradient falls back to its first color (start or inner),
		// and a texture brush, which has no branch, leaves the fill hidden.
		a.Visible = false;
		if (b.GetBackgroundBrush() == null) {
			if (b.HasBackgroundColor()) {
				a.BackColor = b.GetBackgroundColor();
				a.Visible = true;
			}
			return;
		}
		bool handled = false;
		SolidBrush solidBrush = b.GetBackgroundBrush() as SolidBrush;
		if (solidBrush != null) {
			a.BackColor = solidBrush.Color;
			a.Visible = true;
			handled = true;
		}
		if (!handled) {
			LinearGradientBrush linearGradientBrush = b.GetBackgroundBrush() as LinearGradientBrush;
			if (linearGradientBrush != null) {
				a.BackColor = linearGradientBrush.StartColor;
				a.Visible = true;
				handled = true;
			}
		}
		if (!handled) {
			RadialGradientBrush radialGradientBrush = b.GetBackgroundBrush() as RadialGradientBrush;
			if (radialGradientBrush != null) {
				a.BackColor = radialGradientBrush.InnerColor;
				a.Visible = true;
			}
		}
	}

	internal static DraneZo.Color GetPdfColor(TextSignOptions a) {
		// Transparent remains the result when the brush is of none of the three color kinds, such
		// as a texture; with no brush, the background color is used without any check.
		Color color = Color.Transparent;
		if (a.GetBackgroundBrush() == null) {
			color = a.GetBackgroundColor();
		} else {
			bool handled = false;
			SolidBrush solidBrush = a.GetBackgroundBrush() as SolidBrush;
			if (solidBrush != null) {
				color = solidBrush.Color;
				handled = true;
			}
			if (!handled) {
				LinearGradientBrush linearGradientBrush = a.GetBackgroundBrush() as LinearGradientBrush;
				if (linearGradientBrush != null) {
					color = linearGradientBrush.StartColor;
					handled = true;
				}
			}
			if (!handled) {
				RadialGradientBrush radialGradientBrush = a.GetBackgroundBrush() as RadialGradientBrush;
				if (radialGradientBrush != null) {
					color = radialGradientBrush.InnerColor;
				}
			}
		}
		return SignatureStampHelper.ToPdfColor(color);
	}

	internal static void ApplyBarcodeFill(IImageExporter a, BarcodeSignOptions b) {
		ApplyBrushFill(a, b.GetBackgroundBrush(), b.GetBackgroundColor());
	}

	internal static void ApplyQrCodeFill(IImageExporter a, QrCodeSignOptions b) {
		ApplyBrushFill(a, b.GetBackgroundBrush(), b.GetBackgroundColor());
	}

	/// <summary>
	/// Used for both barcode and QR code options. With no brush, a color equal to
	/// TextSignOptions.transparentColor leaves BackColor untouched. Each match returns at once, so
	/// only one color is written, and other brush kinds change nothing.
	/// </summary>
	internal static void ApplyBrushFill(IImageExporter a, Brush b, Color c) {
		if (b == null) {
			if (c != TextSignOptions.transparentColor) {
				a.Parameters().BackColor = DrawingCopyExtensions.CopyColor(c);
			}
			return;
		}
		SolidBrush solidBrush = b as SolidBrush;
		if (solidBrush != null) {
			a.Parameters().BackColor = DrawingCopyExtensions.CopyColor(solidBrush.Color);
			return;
		}
		LinearGradientBrush linearGradientBrush = b as LinearGradientBrush;
		if (linearGradientBrush != null) {
			a.Parameters().BackColor = DrawingCopyExtensions.CopyColor(linearGradientBrush.StartColor);
			return;
		}
		RadialGradientBrush radialGradientBrush = b as RadialGradientBrush;
		if (radialGradientBrush != null) {
			a.Parameters().BackColor = DrawingCopyExtensions.CopyColor(radialGradientBrush.InnerColor);
		}
	}

}
