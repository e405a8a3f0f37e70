/*
 * Turns each colour into a grey level showing how strong one chosen CMYK channel is, with darker
 * grey meaning more ink.
 */
using System;

internal sealed class CmykChannelExtractor : BufferTransform {
	private CmykChannel channel;

	public CmykChannelExtractor(CmykChannel channel) {
		this.channel = channel;
	}

	/// <summary>
	/// For R=255, G=128, B=0: cyan 0, magenta 127, yellow 255, key 0, so Yellow gives level 1 and
	/// grey 0, Magenta gives grey 128, and Key gives grey 255.
	/// </summary>
	protected override Color3 TransformColor(Color3 color) {
		byte cyan = (byte)(255 - color.GetRed());
		byte magenta = (byte)(255 - color.GetGreen());
		byte yellow = (byte)(255 - color.GetBlue());
		byte key = Math.Min(cyan, Math.Min(magenta, yellow));
		double level = 0;
		switch (channel) {
			case CmykChannel.Yellow:
				// The key == 255 check covers a black pixel, where 255 - key would be zero and the
				// division would fail.
				level = key == 255 ? 0 : (double)(yellow - key) / (255 - key);
				break;
			case CmykChannel.Magenta:
				level = key == 255 ? 0 : (double)(magenta - key) / (255 - key);
				break;
			case CmykChannel.Cyan:
				level = key == 255 ? 0 : (double)(cyan - key) / (255 - key);
				break;
			case CmykChannel.Key:
				level = key / 255.0;
				break;
		}
		// Inverts the level, so full ink comes out black and no ink comes out white; alpha is
		// kept.
		byte gray = (byte)(255 - Math.Round(level * 255));
		return new Color3(color.GetAlpha(), gray, gray, gray);
	}
}
