/*
 * Decides whether an image described by a CompressionOptions object can be decoded. Depending on
 * ValidateSettings' flag, a failure either returns false or throws. The constructor copies sample
 * widths, photometric model, extra-sample kind, compression, colour map and alpha flag into
 * fields, and keeps the options object in b for checks that read it directly. ValidateSettings
 * starts from CanProcessLayout's result, then checks the photometric model against sample count,
 * colour map and YCbCr subsampling. Only if all of that passed does it check the compression
 * against sample count, bit width and photometric model.
 */
using System;

/// <summary>
/// Checks whether TIFF image settings can be processed.
/// </summary>
internal partial class ImageFormatValidator : IImageValidator
{
	/// <summary>
	/// Bits per sample.
	/// </summary>
	protected ushort[] bitsPerSample;

	/// <summary>
	/// photometric interpretation
	/// </summary>
	protected Photometric photometric;

	/// <summary>
	/// alpha representation alpha storage interpretation.
	/// </summary>
	protected SL extraSamples;

	/// <summary>
	/// compression indicators.
	/// </summary>
	protected CompressionType compression;

	/// <summary>
	/// Whether alpha is presented.
	/// </summary>
	protected bool hasAlpha;

	/// <summary>
	/// Color map.
	/// </summary>
	protected ushort[] colorMap;

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageFormatValidator"/> class.
	/// </summary>
	/// <param name="tiff">The tiff document.</param>
	public ImageFormatValidator(CompressionOptions tiff)
	{
		if (tiff == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596793689));
		}

		this.bitsPerSample = tiff.mfh();

		this.photometric = tiff.men();

		this.extraSamples = tiff.mek();

		this.compression = tiff.mej();

		this.colorMap = tiff.mgg();

		this.hasAlpha = tiff.n();

		this.b = tiff;
	}

	/// <summary>
	/// Whether this instance can process specified image data.
	/// </summary>
	/// <param name="d">Return false instead of throwing an exception if can't process.</param>
	/// <returns>Returns whether this instance can process specified image data or not.</returns>
	public virtual bool ValidateSettings(bool d)
	{
		// With d false, a failed layout has already thrown. With d true, h may start false, but
		// the photometric checks still run and can only turn h false.
		bool h = ImageFormatValidator.CanProcessLayout(this.b, d);

		// One bitsPerSample entry per sample, so dr is the sample count checked below.
		int dr = bitsPerSample.Length;

		Photometric vr = this.photometric;

		switch (vr)
		{
			case Photometric.Palette:
				if (dr != 1)
				{
					if (d)
					{
						h = false;
					}
					else
					{
						throw new DetailedException(ResourceCache.Lookup(596793676), ErrorCode2.PhotometricSppMismatch);
					}
				}
				else
				{
					ushort[] pr = this.colorMap;

					if (pr == null)
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(ResourceCache.Lookup(596793588), ErrorCode2.NoColorMap);
						}
					}
					else
					{
						// The colour map must hold 3 × 2^bits values: 48 for 4-bit samples, 768
						// for 8-bit samples.
						int add = (int)(3 * System.Math.Pow(2, bitsPerSample[0])); // 3 * 2^BitsPerSample

						if (pr.Length != add)
						{
							if (d)
							{
								h = false;
							}
							else
							{
								throw new DetailedException(ResourceCache.Lookup(596793356), ErrorCode2.ColorMapLengthInvalid);
							}
						}
					}
				}

				break;

			case Photometric.MinIsWhite:

				case Photometric.MinIsBlack:
				// Two samples are accepted only when b.mgp() divided by 2 equals 16, for example
				// 32.
				bool and = (dr == 2) && (this.b.mgp() / 2 == 16);

				if ((dr != 1) && !and)
				{
					if (d)
					{
						h = false;
					}
					else
					{
						throw new DetailedException(ResourceCache.Lookup(596792222), ErrorCode2.PhotometricSppMismatch);
					}
				}

				break;

				case Photometric.Rgb:
				if (dr < 3)
				{
					if (d)
					{
						h = false;
					}
					else
					{
						throw new DetailedException(ResourceCache.Lookup(596794246), ErrorCode2.PhotometricSppMismatch);
					}
				}

				break;

			case Photometric.Ycbcr:
				if (dr < 3)
				{
					if (d)
					{
						h = false;
					}
					else
					{
						throw new DetailedException(ResourceCache.Lookup(596794151), ErrorCode2.PhotometricSppMismatch);
					}
				}
				else if ((this.compression != CompressionType.Jpeg) && (this.compression != CompressionType.Ojpeg))
				{
					// Subsampling is checked only for compressions other than JPEG and OJPEG, and
					// b.med() must give exactly two factors.
					ushort[] br = this.b.med();

					// Each factor must be 1, 2 or 4, and the vertical factor may not exceed the
					// horizontal one: {2,2}, {2,1} and {4,4} pass, while {1,2} and {3,1} fail.
					if ((br.Length != 2) || ((br[0] != 1) && (br[0] != 2) && (br[0] != 4)) || ((br[1] != 1) && (br[1] != 2) && (br[1] != 4) || (br[1] > br[0])))
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(string.Format(ResourceCache.Lookup(596794178), br.Length > 0 ? (object)br[0] : string.Empty, br.Length > 1 ? (object)br[1] : string.Empty));
						}
					}
					else
					{
						ushort ir = br[0];   // samples per pixel horizontal
						ushort er = br[1];   // samples per pixel vertical

						// b.mgr() must be a multiple of the horizontal factor and b.mgo() a
						// multiple of the vertical one; with {2,2}, a b.mgo() of 75 fails.
						if ((this.b.mgr() % ir) != 0)
						{
							if (d)
							{
								h = false;
							}
							else
							{
								throw new DetailedException(string.Format(ResourceCache.Lookup(596794079), this.b.mgr(), ir));
							}
						}
						else if ((this.b.mgo() % er) != 0)
						{
							if (d)
							{
								h = false;
							}
							else
							{
								throw new DetailedException(string.Format(ResourceCache.Lookup(596793976), this.b.mgo(), er));
							}
						}
						else if (this.b.mey() == ZL.v)
						{
							if (d)
							{
								h = false;
							}
							else
							{
								throw new DetailedException(ResourceCache.Lookup(596794754));
							}
						}
						else
						{
							uint nr = this.b.mfj();

							// A b.mfj() of uint.MaxValue is exempt; any other value must be a
							// multiple of the vertical factor.
							if ((nr != uint.MaxValue) && (nr % er) != 0)
							{
								if (d)
								{
									h = false;
								}
								else
								{
									throw new DetailedException(string.Format(ResourceCache.Lookup(596794830), nr, er));
								}
							}
							else
							{
								CompressionType jr = this.compression;

								// Only None, LZW and Deflate pass for YCbCr here. AdobeDeflate and
								// Packbits reach default and are rejected, even though the later
								// compression switch accepts them.
								switch (jr)
								{
									case CompressionType.None:
									case CompressionType.Lzw:
									case CompressionType.Deflate:
										if (this.b.c())    // if tiled
										{
											// For tiled images, TileWidth must be a multiple of
											// the horizontal factor and TileLength a multiple of
											// the vertical one; each is read as the first entry of
											// a ushort array.
											ushort sr = (this.b.mfx(TiffTag.TileWidth).IliFd() as ushort[])[0];

											if ((sr % ir) != 0)
											{
												if (d)
												{
													h = false;
												}
												else
												{
													throw new DetailedException(string.Format(ResourceCache.Lookup(596794503), sr, ir));
												}
											}

											ushort ur = (this.b.mfx(TiffTag.TileLength).IliFd() as ushort[])[0];

											if ((ur % er) != 0)
											{
												if (d)
												{
													h = false;
												}
												else
												{
													throw new DetailedException(string.Format(ResourceCache.Lookup(596794390), ur, er));
												}
											}
										}

										break;

									default:
										if (d)
										{
											h = false;
										}
										else
										{
											throw new DetailedException(string.Format(ResourceCache.Lookup(596794690), jr));
										}

										break;
								}
							}
						}
					}
				}

				break;

			case Photometric.Separated:
				// Separated sets h false only when d is true; with d false it neither throws nor
				// changes h.
				if (d)
				{
					h = false;
				}

				break;

			default:
				if (d)
				{
					h = false;
				}
				else
				{
					throw new DetailedException(string.Format(ResourceCache.Lookup(596795302), this.photometric));
				}

				break;
		}

		// do not check further on error
		if (h)
		{
			// None, LZW, AdobeDeflate, Packbits and Deflate need no further checks.
			switch (this.compression)
			{
				case CompressionType.None:
					break;

				case CompressionType.Lzw:
					break;

				case CompressionType.AdobeDeflate:
					break;

				case CompressionType.Packbits:
					break;

				case CompressionType.Deflate:
					break;

				case CompressionType.CcittRle:
				case CompressionType.CcittFax3:
				case CompressionType.CcittFax4:
				case CompressionType.CcittRleW:
					// CCITT schemes need one 1-bit sample in MinIsBlack or MinIsWhite. The checks
					// run in that order, so the first one that fails chooses the message.
					if (dr != 1)
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(string.Format(ResourceCache.Lookup(596795367), this.compression), ErrorCode2.CompressionSppMismatch);
						}
					}
					else if ((this.photometric != Photometric.MinIsBlack) && (this.photometric != Photometric.MinIsWhite))
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(string.Format(ResourceCache.Lookup(596795198), this.compression), ErrorCode2.PhotometricCompressionMismatch);
						}
					}
					else if (bitsPerSample[0] != 1)
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(string.Format(ResourceCache.Lookup(596795245), this.compression), ErrorCode2.CompressionSppMismatch);
						}
					}

					break;

				case CompressionType.Ojpeg:
				case CompressionType.Jpeg:
					// JPEG and OJPEG accept only MinIsBlack, RGB or YCbCr.
					if ((this.photometric != Photometric.MinIsBlack) && (this.photometric != Photometric.Rgb) && (this.photometric != Photometric.Ycbcr))    // check interpretation
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(string.Format(ResourceCache.Lookup(596795046), this.compression), ErrorCode2.PhotometricCompressionMismatch);
						}
					}
					else if (this.hasAlpha && this.extraSamples == SL.Unspecified)
					{
						if (d)
						{
							h = false;
						}
						else
						{
							throw new DetailedException(string.Format(ResourceCache.Lookup(596795093), this.compression), ErrorCode2.NotSupportedAlphaStorage);
						}
					}

					break;

				default:
					if (d)
					{
						h = false;
					}
					else
					{
						throw new DetailedException(string.Format(ResourceCache.Lookup(596794900), this.compression));
					}

					break;
			}
		}

		return h;
	}

	/// <summary>
	/// Formats the values as a comma-separated list.
	/// </summary>
	public static string FormatArray(ushort[] d)
	{
		System.Text.StringBuilder h = new System.Text.StringBuilder(ResourceCache.Lookup(596737530));

		foreach (ushort er in d)
		{
			h.Append(er.ToString(ResourceCache.Lookup(596689660)));
			// Every value is followed by a comma, and the last character is then replaced by ']'.
			// With an empty array no comma is added, so the replacement lands on the builder's
			// starting text.
			h.Append(',');
		}

		h[h.Length - 1] = ']';

		return h.ToString();
	}

	private static bool CanProcessLayout(CompressionOptions d, bool v)
	{
		// A meo() value of GL.d skips the layout check entirely.
		if (d.meo() == GL.d)
		{
			return true;
		}

		uint h = d.mgo();

		// Passes when mgo() is at most mfj(), or when tiled and at most mgi(). Untiled with mgo
		// 100 and mfj 50 fails, while an mfj of uint.MaxValue always passes.
		bool br = (d.c() && (h <= d.mgi())) || !(h > d.mfj());

		if (!br && !v)
		{
			// This path throws NotSupportedException rather than DetailedException.
			throw new System.NotSupportedException(ResourceCache.Lookup(596794986));
		}

		return br;
	}
}
