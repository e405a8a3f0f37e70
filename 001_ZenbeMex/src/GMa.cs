/*
 * Copies size, name and decoration onto a Font. FMa1RIb reads them from an OLa, taking properties
 * through ia() and decoration through ta(). FMa1RId uses a gJa directly and then calls hP1RIe on
 * the font's ia() with three keys. Both paths apply size before name.
 */
using System;

internal sealed class GMa : FMa {
	private readonly bool applyDefaultSize;

	private readonly Aia fontSource;

	internal GMa(bool applyDefaultSize, Aia fontSource) {
		this.applyDefaultSize = applyDefaultSize;
		this.fontSource = fontSource;
	}

	protected override void FMa1RIb(ZenbeMex.Font a, OLa b) {
		if (this.applyDefaultSize) {
			a.Size = 12.0;
			a.SizeBi = 12.0;
		}
		this.ApplySize(a, b.ia());
		this.ApplyName(a, b.ia());
		ApplyDecoration(a, b.ta());
	}

	protected override void FMa1RId(ZenbeMex.Font a, ZenbeMex.StyleType b, gJa c) {
		this.ApplySize(a, c);
		this.ApplyName(a, c);
		ClearAttributes(a);
	}

	private void ApplySize(ZenbeMex.Font font, gJa properties) {
		bool changed = false;
		UIa sizeProperty = properties[iEb.i(-612898678)];
		if (sizeProperty != null) {
			changed = true;
		}
		// Without a size property, the 12.0 default is written only when scaling applies. For
		// example, no size plus a J or K scale writes 18.0, while size 10 with that scale writes
		// 15.0.
		double size = sizeProperty != null ? lMa.i(sizeProperty.f()) : 12.0;
		if (Fs.k(size)) {
			return;
		}
		if (this.applyDefaultSize) {
			UIa scaleProperty = properties[iEb.i(-612481173)];
			if (scaleProperty != null && (scaleProperty.f().h(MIa.J) || scaleProperty.f().h(MIa.K))) {
				size *= 1.5;
				changed = true;
			}
		}
		if (changed) {
			font.Size = size;
			font.SizeBi = size;
		}
	}

	private void ApplyName(ZenbeMex.Font font, gJa properties) {
		// A name taken from the property set wins, and p(fontSource) is consulted only when VO.d
		// rejects it.
		string name = properties.m(iEb.i(-612480968));
		if (VO.d(name)) {
			font.Name = name;
			return;
		}
		string fallbackName = properties.p(this.fontSource);
		if (VO.d(fallbackName)) {
			font.Name = fallbackName;
		}
	}

	private static void ApplyDecoration(ZenbeMex.Font font, SLa decoration) {
		if (decoration.f() == (Gs)1) {
			font.StrikeThrough = true;
		}
		if (decoration.e() == (Gs)1) {
			font.Underline = ZenbeMex.Underline.Single;
			if (decoration.g() != null) {
				font.P(decoration.g());
			}
		}
	}

	private static void ClearAttributes(ZenbeMex.Font font) {
		font.ia().hP1RIe(140);
		font.ia().hP1RIe(450);
		font.ia().hP1RIe(80);
	}
}
