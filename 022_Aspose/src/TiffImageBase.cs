/*
 * Copies the key TIFF settings from the options and checks whether they form a valid combination.
 * The first stage checks the photometric type against the sample count and related fields. The
 * second stage, reached only if the first passes, checks the compression against those settings.
 * With suppressErrors set, a failed check makes ApplyFlag return false. Otherwise it throws a
 * TiffImageException, usually with a TiffOptionsError code.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;
using System;
using System.Text;

internal class TiffImageBase : IFlagHolder
{
	protected ushort[] bitsPerSample;

	protected TiffPhotometrics photometric;

	protected TiffAlphaStorage alphaStorage;

	protected TiffCompressions compression;

	protected bool hasExtraSamples;

	protected ushort[] colorMap;

	protected TiffOptions options;

	public TiffImageBase(TiffOptions options)
	{
		// Every field below is read from the options, so null options are rejected before any
		// field is set.
		if (options == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109678998L));
		}
		bitsPerSample = options.BitsPerSample;
		photometric = options.Photometric;
		alphaStorage = options.AlphaStorage;
		compression = options.Compression;
		colorMap = options.ColorMap;
		hasExtraSamples = options.IsExtraSamplesPresent;
		this.options = options;
	}

	/// <summary>
	/// Returns true only when every check that applies passes. The first failure ends checking,
	/// either by throwing or by skipping the compression stage.
	/// </summary>
	public virtual bool ApplyFlag(bool suppressErrors)
	{
		bool flag = true;
		switch (photometric)
		{
			case TiffPhotometrics.Palette:
				// Palette needs exactly one sample and a color map of 3 × 2^bits entries. For
				// example, 8 bits per sample needs 768 entries, and 4 bits needs 48.
				if (bitsPerSample.Length != 1)
				{
					if (suppressErrors)
					{
						flag = false;
					}
					else
					{
						throw new TiffImageException(StringTable.DecodeString(2109679005L), TiffOptionsError.PhotometricSppMismatch);
					}
				}
				else if (colorMap == null)
				{
					if (suppressErrors)
					{
						flag = false;
					}
					else
					{
						throw new TiffImageException(StringTable.DecodeString(2109679045L), TiffOptionsError.NoColorMap);
					}
				}
				else if (colorMap.Length != (int)(3.0 * Math.Pow(2.0, bitsPerSample[0])))
				{
					if (suppressErrors)
					{
						flag = false;
					}
					else
					{
						throw new TiffImageException(StringTable.DecodeString(2109678941L), TiffOptionsError.ColorMapLengthInvalid);
					}
				}
				break;
			case TiffPhotometrics.MinIsWhite:
			case TiffPhotometrics.MinIsBlack:
				if (bitsPerSample.Length != 1)
				{
					if (suppressErrors)
					{
						flag = false;
					}
					else
					{
						throw new TiffImageException(StringTable.DecodeString(2109680815L), TiffOptionsError.PhotometricSppMismatch);
					}
				}
				break;
			// RGB allows more than three samples, for example a fourth extra channel.
			case TiffPhotometrics.Rgb:
				if (bitsPerSample.Length < 3)
				{
					if (suppressErrors)
					{
						flag = false;
					}
					else
					{
						throw new TiffImageException(StringTable.DecodeString(2109678807L), TiffOptionsError.PhotometricSppMismatch);
					}
				}
				break;
			// YCbCr needs exactly three samples. The subsampling, size, predictor, strip and tile
			// checks below apply only when the compression is not Jpeg or Ojpeg.
			case TiffPhotometrics.Ycbcr:
				if (bitsPerSample.Length != 3)
				{
					if (suppressErrors)
					{
						flag = false;
					}
					else
					{
						throw new TiffImageException(StringTable.DecodeString(2109678644L), TiffOptionsError.PhotometricSppMismatch);
					}
				}
				else if (compression != TiffCompressions.Jpeg && compression != TiffCompressions.Ojpeg)
				{
					ushort[] yCbCrSubsampling = options.YCbCrSubsampling;
					// Both subsampling factors must be 1, 2 or 4, and the vertical factor may not
					// exceed the horizontal one. So [2, 2] and [4, 1] pass, while [1, 2] and [3,
					// 1] fail.
					if (yCbCrSubsampling.Length != 2 || (yCbCrSubsampling[0] != 1 && yCbCrSubsampling[0] != 2 && yCbCrSubsampling[0] != 4) || (yCbCrSubsampling[1] != 1 && yCbCrSubsampling[1] != 2 && yCbCrSubsampling[1] != 4) || yCbCrSubsampling[1] > yCbCrSubsampling[0])
					{
						if (suppressErrors)
						{
							flag = false;
						}
						else
						{
							throw new TiffImageException(string.Format(StringTable.DecodeString(2109684635L), yCbCrSubsampling.Length > 0 ? (object)yCbCrSubsampling[0] : string.Empty, yCbCrSubsampling.Length > 1 ? (object)yCbCrSubsampling[1] : string.Empty));
						}
					}
					else
					{
						ushort subsamplingX = yCbCrSubsampling[0];
						ushort subsamplingY = yCbCrSubsampling[1];
						// The width must divide by the horizontal factor and the length by the
						// vertical factor. For example, width 101 with factor 2 fails. After these
						// checks, the horizontal predictor is also rejected.
						if (options.ImageWidth % subsamplingX != 0)
						{
							if (suppressErrors)
							{
								flag = false;
							}
							else
							{
								throw new TiffImageException(string.Format(StringTable.DecodeString(2109684716L), options.ImageWidth, subsamplingX));
							}
						}
						else if (options.ImageLength % subsamplingY != 0)
						{
							if (suppressErrors)
							{
								flag = false;
							}
							else
							{
								throw new TiffImageException(string.Format(StringTable.DecodeString(2109684593L), options.ImageLength, subsamplingY));
							}
						}
						else if (options.Predictor == TiffPredictor.Horizontal)
						{
							if (suppressErrors)
							{
								flag = false;
							}
							else
							{
								throw new TiffImageException(StringTable.DecodeString(2109684443L));
							}
						}
						else
						{
							uint rowsPerStrip = options.RowsPerStrip;
							// uint.MaxValue skips this test. For example, 16 rows per strip with a
							// vertical factor of 2 passes, and 15 fails.
							if (rowsPerStrip != uint.MaxValue && rowsPerStrip % subsamplingY != 0)
							{
								if (suppressErrors)
								{
									flag = false;
								}
								else
								{
									throw new TiffImageException(string.Format(StringTable.DecodeString(2109684255L), rowsPerStrip, subsamplingY));
								}
							}
							else
							{
								// Subsampled YCbCr without JPEG compression allows only None, Lzw
								// and Deflate. AdobeDeflate and Packbits are rejected here even
								// though they pass the later compression stage.
								switch (compression)
								{
									case TiffCompressions.None:
									case TiffCompressions.Lzw:
									case TiffCompressions.Deflate:
										{
											if (!options.IsTiled)
											{
												break;
											}
											// For tiled images, the tile width and length must
											// also divide by the horizontal and vertical factors.
											// The tile tags are read as ushort arrays.
											ushort tileWidth = (options.GetTagByType(TiffTags.TileWidth).Value as ushort[])[0];
											if (tileWidth % subsamplingX != 0)
											{
												if (suppressErrors)
												{
													flag = false;
													break;
												}
												throw new TiffImageException(string.Format(StringTable.DecodeString(2109684180L), tileWidth, subsamplingX));
											}
											ushort tileLength = (options.GetTagByType(TiffTags.TileLength).Value as ushort[])[0];
											if (tileLength % subsamplingY != 0)
											{
												if (suppressErrors)
												{
													flag = false;
													break;
												}
												throw new TiffImageException(string.Format(StringTable.DecodeString(2109684007L), tileLength, subsamplingY));
											}
											break;
										}
									default:
										if (suppressErrors)
										{
											flag = false;
											break;
										}
										throw new TiffImageException(string.Format(StringTable.DecodeString(2109684123L), compression));
								}
							}
						}
					}
				}
				break;
			case TiffPhotometrics.Separated:
				if (suppressErrors)
				{
					flag = false;
				}
				break;
			default:
				if (suppressErrors)
				{
					flag = false;
				}
				else
				{
					throw new TiffImageException(string.Format(StringTable.DecodeString(2109683895L), photometric));
				}
				break;
		}

		// This stage runs only if the photometric checks passed, so a YCbCr failure cannot lead to
		// a second, compression-related exception.
		if (flag)
		{
			switch (compression)
			{
				// These compressions place no limits on the other settings.
				case TiffCompressions.None:
				case TiffCompressions.Lzw:
				case TiffCompressions.AdobeDeflate:
				case TiffCompressions.Packbits:
				case TiffCompressions.Deflate:
					break;
				// The CCITT compressions need a single 1-bit sample with MinIsBlack or MinIsWhite
				// photometric.
				case TiffCompressions.CcittRle:
				case TiffCompressions.CcittFax3:
				case TiffCompressions.CcittFax4:
				case TiffCompressions.CcittRleW:
					if (bitsPerSample.Length != 1)
					{
						if (!suppressErrors)
						{
							throw new TiffImageException(string.Format(StringTable.DecodeString(2109683956L), compression), TiffOptionsError.CompressionSppMismatch);
						}
						flag = false;
					}
					else if (photometric != TiffPhotometrics.MinIsBlack && photometric != TiffPhotometrics.MinIsWhite)
					{
						if (!suppressErrors)
						{
							throw new TiffImageException(string.Format(StringTable.DecodeString(2109683727L), compression), TiffOptionsError.PhotometricCompressionMismatch);
						}
						flag = false;
					}
					else if (bitsPerSample[0] != 1)
					{
						if (!suppressErrors)
						{
							throw new TiffImageException(string.Format(StringTable.DecodeString(2109683810L), compression), TiffOptionsError.CompressionSppMismatch);
						}
						flag = false;
					}
					break;
				// JPEG compressions accept MinIsBlack, Rgb or Ycbcr photometric. If extra samples
				// are present, the alpha storage must be specified.
				case TiffCompressions.Ojpeg:
				case TiffCompressions.Jpeg:
					if (photometric != TiffPhotometrics.MinIsBlack && photometric != TiffPhotometrics.Rgb && photometric != TiffPhotometrics.Ycbcr)
					{
						if (!suppressErrors)
						{
							throw new TiffImageException(string.Format(StringTable.DecodeString(2109685687L), compression), TiffOptionsError.PhotometricCompressionMismatch);
						}
						flag = false;
					}
					else if (hasExtraSamples && alphaStorage == TiffAlphaStorage.Unspecified)
					{
						if (!suppressErrors)
						{
							throw new TiffImageException(string.Format(StringTable.DecodeString(2109685738L), compression), TiffOptionsError.NotSupportedAlphaStorage);
						}
						flag = false;
					}
					break;
				default:
					if (!suppressErrors)
					{
						throw new TiffImageException(string.Format(StringTable.DecodeString(2109685541L), compression));
					}
					flag = false;
					break;
			}
		}

		return flag;
	}

	/// <summary>
	/// Appends each value followed by a comma after a fixed prefix, then overwrites the last
	/// character with ']', so the final trailing comma becomes the closing bracket.
	/// </summary>
	public static string FormatArray(ushort[] values)
	{
		StringBuilder stringBuilder = new StringBuilder(StringTable.DecodeString(2109493034L));
		foreach (ushort value in values)
		{
			stringBuilder.Append(value.ToString(StringTable.DecodeString(2109501865L)));
			stringBuilder.Append(',');
		}
		stringBuilder[stringBuilder.Length - 1] = ']';
		return stringBuilder.ToString();
	}
}
