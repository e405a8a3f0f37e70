/*
 * Holds a parsed value as a length that reports whether it is auto, and provides a dissolve
 * blender that keeps the backdrop for an empty source or zero opacity, and otherwise uses a
 * fixed-seed random draw to either paint the source at full opacity or keep the backdrop.
 */
using System;

internal sealed class SecureSession : ValueNodeBase {
	private readonly CssLength length;

	private SecureSession (ValueBase value) : base (value) {
		this.length = CssLength.FromCssValueOrKeyword (value);
		}

	internal static SecureSession Create (ValueBase value) {
		return new SecureSession (value);
		}

	public bool IsReady () {
		return this.length.IsAuto ();
		}

	public SizedStyleKey GetBackend () {
		return this.length;
		}

	}

internal sealed class DitherProcessor : PixelBlender3 {
	private System.Random random;

	public DitherProcessor () : base (BlendModeKind.Dissolve) {
		this.random = new System.Random (42);
		}

	public override byte BlendChannel (byte first, byte second, byte third, byte fourth, byte fifth) {
		return MixChannels ((int)first, (int)second, (int)fourth, (int)fifth, (int)third);
		}

	public override int BlendPixel (int backdrop, int source, byte opacity) {
		if (source == 0) {
			return backdrop;
			}

		if (opacity == 0) {
			return backdrop;
			}

		// Next(0, 256) yields 0 to 255, so opacity 128 passes for 129 of 256 draws, and opacity
		// 255 always passes.
		if (this.random.Next (0, 256) <= opacity) {
			return base.BlendPixel (backdrop, source, 255);
			}

		return backdrop;
		}
	}
