/*
 * Turns the numeric operands of an AI color operator into one ARGB integer and sends it either to
 * an attribute setter or to a canvas. Initialize must run first: it stores the format version,
 * takes three or four operand values from the document and sets a flag from the case of the
 * operator text. Each WriteColor overload then derives the color, directly from three operands for
 * the two PostScript-era versions or through the current color space otherwise, stores it in
 * ColorValue, and picks one of two output routes by tkn().
 */
using System;

internal sealed class AiColorConverter : byd {

	private ColorSpaceHandler colorSpace;
	private int componentCount;

	private IRendererBinder[] components;
	private Aspose.PSD.FileFormats.Ai.AiFormatVersion formatVersion;
	/// <summary>
	/// Last converted color, kept between calls: a color space that no branch handles leaves the
	/// previous value, which is 0 before any conversion.
	/// </summary>
	private int colorValue;

	public AiColorConverter(
	) {
	}

	public override int ColorValue {
		get {
			return colorValue;
		}
		protected set {
			colorValue = value;
		}
	}

	public override void Initialize(
		AiDocument document,
		AiDocumentContext context,
		string text,
		Aspose.PSD.FileFormats.Ai.AiFormatVersion version,
		ValueConverter converter
	) {
		formatVersion = version;
		// PsAdobe20 and PsAdobe30 take three operands and every other version takes four;
		// WriteColor reads indices 0..2 or up to the color space's component count from this
		// array.
		if (formatVersion == Aspose.PSD.FileFormats.Ai.AiFormatVersion.PsAdobe20 || formatVersion == Aspose.PSD.FileFormats.Ai.AiFormatVersion.PsAdobe30) {
			components = document.wlr(3);
		}
		else {
			components = document.wlr(4);
		}
		UpdateCaseFlag(text);
	}

	public override void WriteColor(
		IAttributeSetter setter
	) {
		if (formatVersion == Aspose.PSD.FileFormats.Ai.AiFormatVersion.PsAdobe20 || formatVersion == Aspose.PSD.FileFormats.Ai.AiFormatVersion.PsAdobe30) {
			// Operands go in reverse index order, components[2] first and components[0] last.
			ColorValue = ColorConverter3.ToArgbFromComponents((ScalarFilterBase)components[2], (ScalarFilterBase)components[1], (ScalarFilterBase)components[0]);
		}
		else {
			colorSpace = setter.aeow().yqa();
			if (colorSpace == null) {
				throw new ArgumentNullException(StringTable.DecodeString(2109489711));
			}
			componentCount = colorSpace.GetComponentCount();
			// Only the first componentCount operands are used, e.g. a one-component gray space
			// reads components[0] alone.
			IRendererBinder[] values = new IRendererBinder[componentCount];
			
			for (int i = 0; i < componentCount; ++i) {
				values[i] = components[i];
			}
			
			// Every used operand must be a ScalarFilterBase; if one is not, or the count is not 1,
			// 3 or 4, ColorValue keeps its previous value.
			if (colorSpace.GetColorSpaceType() == Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.ICCBased && AreAllScalar(values)) {
				if (componentCount == 1) {
					ColorValue = ColorConverter3.ToArgbFromComponent((ScalarFilterBase)values[0]); // gray
				}
				if (componentCount == 3) {
					ColorValue = ColorConverter3.ToArgbFromComponents((ScalarFilterBase)values[2], (ScalarFilterBase)values[1], (ScalarFilterBase)values[0]); // rgb
				}
				if (componentCount == 4) {
					ColorValue = ColorConverter3.ToArgbFromCmykComponents((ScalarFilterBase)values[3], (ScalarFilterBase)values[2], (ScalarFilterBase)values[1], (ScalarFilterBase)values[0]); // cmyk
				}
			}
			
			// Separation and Indexed spaces read only the first operand; the int cast truncates an
			// Indexed value, so 2.9 selects entry 2.
			if (colorSpace.GetColorSpaceType() == Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.Separation) {
				ScalarFilterBase tint =(ScalarFilterBase)values[0];
				float tintValue = tint.GetValue();
				ColorValue = ColorConverter3.ConvertSeparationColor(colorSpace, tintValue);
			}
			
			if (colorSpace.GetColorSpaceType() == Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.Indexed) {
				ScalarFilterBase index = (ScalarFilterBase)values[0];
				float indexValue = index.GetValue();
				ColorValue = ColorConverter3.ConvertIndexedColor(colorSpace, (int)indexValue);
			}
		}
		
		// Both routes receive a new SolidColorSource built from the same ColorValue.
		if (tkn()) {
			setter.aeow().nyn(new SolidColorSource(ColorValue));
		} else {
			setter.SetAttribute(new SolidColorSource(ColorValue));
		}
	}

	/// <summary>
	/// An empty array returns true.
	/// </summary>
	private bool AreAllScalar(
		IRendererBinder[] values
	) {
		for (int i = 0; i < values.Length; i++) {
			if (!(values[i] is ScalarFilterBase)) {
				return false;
			}
		}
		return true;
	}

	private void UpdateCaseFlag(
		string text
	) {
		// Ordinal comparison with the upper-cased text: "K" or an empty string gives true, "k"
		// gives false, and a null text throws at ToUpper.
		if (string.Equals(text.ToUpper(), text, StringComparison.Ordinal)) {
			tkm(true);
		}
		else {
			tkm(false);
		}
	}

	/// <summary>
	/// Same derivation as the setter overload, but the color space comes from graphicsState; the
	/// result becomes a stroke brush when tkn() is true, otherwise a solid fill brush plus
	/// SetIndex.
	/// </summary>
	public override void WriteColor(
		CanvasContext canvas,
		IGraphicsState graphicsState
	) {
		if (formatVersion == Aspose.PSD.FileFormats.Ai.AiFormatVersion.PsAdobe20 || formatVersion == Aspose.PSD.FileFormats.Ai.AiFormatVersion.PsAdobe30) {
			ColorValue = ColorConverter3.ToArgbFromComponents((ScalarFilterBase)components[2], (ScalarFilterBase)components[1], (ScalarFilterBase)components[0]);
		}else{
			colorSpace = graphicsState.yqa();
			if (colorSpace == null) { throw new ArgumentNullException(StringTable.DecodeString(2109489711)); }
			componentCount = colorSpace.GetComponentCount();
			IRendererBinder[] values = new IRendererBinder[componentCount];
			for (int i = 0; i < componentCount; ++i) { values[i] = components[i]; }
			
			if (colorSpace.GetColorSpaceType() == Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.ICCBased && AreAllScalar(values)) {
				if (componentCount == 1) {
					ColorValue = ColorConverter3.ToArgbFromComponent((ScalarFilterBase)values[0]); // gray
				} if (componentCount == 3) {
					ColorValue = ColorConverter3.ToArgbFromComponents((ScalarFilterBase)values[2], (ScalarFilterBase)values[1],(ScalarFilterBase)values[0]); // rgb
				} if (componentCount == 4) {
					ColorValue = ColorConverter3.ToArgbFromCmykComponents((ScalarFilterBase)values[3], (ScalarFilterBase)values[2], (ScalarFilterBase)values[1], (ScalarFilterBase)values[0]); // cmyk
				}
			}
			if (colorSpace.GetColorSpaceType() == Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.Separation){
				ScalarFilterBase tint = (ScalarFilterBase)values[0];
				float tintValue = tint.GetValue();
				ColorValue = ColorConverter3.ConvertSeparationColor(colorSpace, tintValue);
			}
			if (colorSpace.GetColorSpaceType() == Aspose.FileFormats.Ai.Core.PdfBasedAi.Document.ColorSpaceType.Indexed){
				ScalarFilterBase index = (ScalarFilterBase)values[0];
				float indexValue = index.GetValue();
				ColorValue = ColorConverter3.ConvertIndexedColor(colorSpace, (int)indexValue);
			}
		}
		if (tkn()) {
			canvas.SetBrush(new StrokeStyle(new RgbColor(ColorValue)));
		}
		else {
			canvas.SetClip(new SolidFillBrush(new RgbColor(ColorValue)));
			canvas.SetIndex(ColorValue);
		}
	}
}
