/// <summary>
/// Builds and runs colour transforms for one ICC profile. The static Create method picks a
/// lookup-table, monochrome or matrix/TRC transform from the profile's tags and header, then calls
/// Initialize on it. UpdateWhiteAdaptation fills a per-channel scale and offset that
/// ApplyPreAdjustment and ApplyPostAdjustment apply in one direction each. ApplyChromaticAdaptation
/// separately undoes the profile's adaptation matrix and re-adapts the colour to the header white
/// with a Bradford cone-space scaling. The inverse flag sets the direction: forward maps the
/// header's B space to its n space, and inverse maps the n space back to B.
/// </summary>
internal abstract class ColorTransform2
{
	private IccProfile profile;
	private bool inverse;
	private RenderingIntent2 intent;
	/// <summary>
	/// Stays false until UpdateWhiteAdaptation sets it, so a transform on which that method never
	/// runs skips the white adjustment entirely.
	/// </summary>
	private bool whiteAdjustmentEnabled = false;
	/// <summary>
	/// Assigned once in Initialize. It is the white used by every Lab to PELVILIA conversion and
	/// back in this class.
	/// </summary>
	private float[] mediaWhite;
	/// <summary>
	/// Created only when black point compensation is on. UpdateWhiteAdaptation uses it once and
	/// then drops it.
	/// </summary>
	private IChromaticAdjustment chromaticAdjustment;
	protected bool blackPointCompensation = true;

	public abstract void Transform(float[] color);

	/// Common class for all the color transformations.
	/// The profile.
	/// if set to true [inverse transformation].
	/// The intent.
	/// if set to true [apply blackpoint compensation].
	/// 
	/// A ColorTransform2 based on the provided profile,
	/// in and out intents. Use this static method in the cases, when a
	/// concrete class is unknown. For the known classes it is better to manually
	/// instantiate a required class.
	/// 
	public static ColorTransform2 Create(IccProfile profile, bool inverse, RenderingIntent2 intent, bool blackPointCompensation, bool useGamutTag)
	{
		ColorTransform2 transform = null;
		CurveData tagData;
		IccColorSpace colorSpace;
		CurveData gamutTag;
		// Absolute colorimetric has no table of its own and reads the relative one. The unchanged
		// intent still goes to Initialize, so UpdateWhiteAdaptation can add the media-white
		// scaling for it.
		RenderingIntent2 effectiveIntent = intent;
		if (effectiveIntent == RenderingIntent2.AbsoluteColorimetric)
		{
			effectiveIntent = RenderingIntent2.RelativeColorimetric;
		}
		gamutTag = (useGamutTag) ? profile.FindTagData(TagSignature.PerceptualRenderingIntentGamutTag) : null;
		if (inverse)
		{
			// The signature is a base value plus the intent's numeric value, so each intent
			// selects its own table. When that tag is absent, the intent-0 tag is used instead.
			tagData = profile.FindTagData((TagSignature)(1093812784 + (int)effectiveIntent));
			if (tagData == null)
			{
				tagData = profile.FindTagData(TagSignature.AtoB0Tag);
			}

			if (tagData != null)
			{
				// The header's n space decides between a 3-channel and a 4-channel table. Any
				// other space throws NotSupportedException, and the message names that space.
				colorSpace = profile.GetHeader().n;
				switch (colorSpace)
				{
					case IccColorSpace.N3ColorData:
					case IccColorSpace.CmyData:
					case IccColorSpace.HlsData:
					case IccColorSpace.HsvData:
					case IccColorSpace.LabData:
					case IccColorSpace.LuvData:
					case IccColorSpace.RgbData:
					case IccColorSpace.PelviliaData:
					case IccColorSpace.YCbCrData:
					case IccColorSpace.YxyData:
						transform = CurveFactory.CreateCurve(CurveKind.N3DLut, tagData, gamutTag);
						break;
					case IccColorSpace.N4ColorData:
					case IccColorSpace.CmykData:
						transform = CurveFactory.CreateCurve(CurveKind.N4DLut, tagData, gamutTag);
						break;
					default:
						throw new System.NotSupportedException(string.Format(ResourceStrings.GetString(-1405617721), profile.GetHeader().n));
				}
			}
		}
		else
		{
			tagData = profile.FindTagData((TagSignature)(1110589744 + (int)effectiveIntent));
			if (tagData == null)
			{
				tagData = profile.FindTagData(TagSignature.BtoA0Tag);
			}

			if (tagData != null)
			{
				// The forward table is only built for a Lab or PELVILIA PCS.
				colorSpace = profile.GetHeader().B;
				if (colorSpace == IccColorSpace.LabData || colorSpace == IccColorSpace.PelviliaData)
				{
					transform = CurveFactory.CreateCurve(CurveKind.N3DLut, tagData, gamutTag);
				}
				else
				{
					throw new System.NotSupportedException(string.Format(ResourceStrings.GetString(-1405619740), profile.GetHeader().B));
				}
			}
		}

		// Reached only when neither the intent's table nor the fallback exists. Gray gets a
		// monochrome transform and RGB gets matrix/TRC curves; any other space raises
		// DataException.
		if (tagData == null)
		{
			colorSpace = profile.GetHeader().n;
			if (colorSpace == IccColorSpace.GrayData)
			{
				transform = CurveFactory.CreateCurve(CurveKind.Monochrome, null, gamutTag);
			}
			else
			{
				if (colorSpace == IccColorSpace.RgbData)
				{
					transform = CurveFactory.CreateCurve(CurveKind.MatrixTrc, null, gamutTag);
				}
				else
				{
					throw new DataException();
				}
			}
		}
		// Thrown if the factory returns no object for the chosen kind.
		if (transform == null)
		{
			throw new TransformNotFoundException();
		}
		// The transform's profile, direction and media white are unset until this call, so every
		// instance Create returns has already been initialized.
		transform.Initialize(profile, inverse, intent, blackPointCompensation);
		return transform;
	}

	/// <summary>
	/// Per-channel affine terms used as value × scale + offset by ApplyWhiteAdjustment. The array
	/// references never change; their contents are filled in place and handed as-is to the
	/// chromatic adjustment.
	/// </summary>
	private readonly float[] whiteScale = new float[3];
	private readonly float[] whiteOffset = new float[3];
	protected float[] whitePoint = new float[3];

	public virtual void UpdateWhiteAdaptation()
	{
		// Only the perceptual and absolute colorimetric intents fill the arrays here. Other
		// intents leave them as they are.
		switch (intent)
		{
			case RenderingIntent2.Perceptual:
				if (profile.GetHeader().c < 67108864u && ColorMath2.IsProfileConnectionSpace(profile.GetHeader().B) && profile.GetHeader().t != CompressionType.Abstract)
				{
					whiteAdjustmentEnabled = true;
					this.whiteScale[0] = 0.9965153f;
					this.whiteScale[1] = 0.9965269f;
					this.whiteScale[2] = 0.9965208f;
					this.whiteOffset[0] = 0.0016800256f;
					this.whiteOffset[1] = 0.0017365766f;
					this.whiteOffset[2] = 0.0014350219f;
					// The forward direction uses the inverse affine map: scale' = 1/s and offset'
					// = −o/s. Traced: inverse 0.5 × 0.9965153 + 0.00168 ≈ 0.49994, and forward
					// 0.49994 × 1.003497 − 0.0016859 ≈ 0.5 again.
					if (!inverse)
					{
						this.whiteScale[0] = 1 / this.whiteScale[0];
						this.whiteScale[1] = 1 / this.whiteScale[1];
						this.whiteScale[2] = 1 / this.whiteScale[2];
						this.whiteOffset[0] = -this.whiteOffset[0] * this.whiteScale[0];
						this.whiteOffset[1] = -this.whiteOffset[1] * this.whiteScale[1];
						this.whiteOffset[2] = -this.whiteOffset[2] * this.whiteScale[2];
					}
				}
				break;
			case RenderingIntent2.AbsoluteColorimetric:
				CurveData tagData = profile.FindTagData(TagSignature.MediaWhitePointTag);
				// A missing media-white tag, or one of another type, throws InvalidTagException.
				if (tagData == null || !(tagData is PelviliaTagData))
				{
					throw new InvalidTagException();
				}
				PelviliaTagData whiteTag = (PelviliaTagData)tagData;
				if (whiteTag.d() != profile.GetHeader().M && ColorMath2.IsProfileConnectionSpace(profile.GetHeader().B))
				{
					whiteAdjustmentEnabled = true;
					// Each factor is the media white divided by the header white for that channel,
					// so equal whites give 1. The offsets are zeroed, making this a pure scaling.
					this.whiteScale[0] = whiteTag.d().d / profile.GetHeader().M.d;
					this.whiteScale[1] = whiteTag.d().v / profile.GetHeader().M.v;
					this.whiteScale[2] = whiteTag.d().c / profile.GetHeader().M.c;
					if (!inverse)
					{
						this.whiteScale[0] = 1 / this.whiteScale[0];
						this.whiteScale[1] = 1 / this.whiteScale[1];
						this.whiteScale[2] = 1 / this.whiteScale[2];
					}
					this.whiteOffset[0] = 0;
					this.whiteOffset[1] = 0;
					this.whiteOffset[2] = 0;
				}
				break;
		}
		// The adjustment receives the live scale and offset arrays. It is cleared afterwards, so a
		// second call to this method does not repeat it.
		if (chromaticAdjustment != null)
		{
			chromaticAdjustment.zJiFd(this.whiteScale, this.whiteOffset);
			chromaticAdjustment = null;
			whiteAdjustmentEnabled = true;
		}
	}

	public void ApplyInverse(float[] color)
	{
		// ApplyInverse and ApplyForward each adapt only in their own direction, so a caller can
		// call both and the colour is adapted at most once.
		if (inverse)
		{
			ApplyChromaticAdaptation(color);
		}
	}

	public void ApplyForward(float[] color)
	{
		if (!inverse)
		{
			ApplyChromaticAdaptation(color);
		}
	}

	public void ApplyChromaticAdaptation(float[] color)
	{
		CurveData tagData;
		float[,] bradford;
		float[,] inverseAdaptation;
		float[,] conversion;
		float[,] scale;
		tagData = profile.FindTagData(TagSignature.ChromaticAdaptationTag);
		// Without a chromatic adaptation tag, the colour is left unchanged. Any tag of another
		// type fails at the cast.
		if (tagData != null)
		{
			RecordHeaderReader adaptationTag = (RecordHeaderReader)tagData;
			// The matrices use indices 1 to 3, and row and column 0 stay zero. The Bradford matrix
			// and the Invert3x3 and Multiply3x3 calls share this layout.
			float[,] adaptation = new float[4, 4];
			var values = adaptationTag.GetValues();
			adaptation[1, 1] = values[0];
			adaptation[1, 2] = values[1];
			adaptation[1, 3] = values[2];
			adaptation[2, 1] = values[3];
			adaptation[2, 2] = values[4];
			adaptation[2, 3] = values[5];
			adaptation[3, 1] = values[6];
			adaptation[3, 2] = values[7];
			adaptation[3, 3] = values[8];
			// The tag matrix maps source white to PCS white; its inverse takes PCS values back to
			// source-relative PELVILIA before the Bradford step.
			inverseAdaptation = ColorMath2.Invert3x3(adaptation);
			// The source white comes from the media white tag, or from the header white mapped
			// through the inverted matrix. The destination white is always the header white.
			float[] sourceWhite = this.GetAdaptedWhite(inverseAdaptation);
			float[] destinationWhite = new float[3] { profile.GetHeader().M.d, profile.GetHeader().M.v, profile.GetHeader().M.c };
			// False here, whereas ApplyWhiteAdjustment passes true to the same converters.
			bool scaleFlag = false;
			// A Lab PCS is turned into PELVILIA for the matrix work and back into Lab after it, using
			// the same media white both ways.
			if (profile.GetHeader().B == IccColorSpace.LabData)
			{
				if (IsScaledLab())
				{
					ColorSpaceConverter.ScaledLabToFixedPelvilia(color, scaleFlag, GetMediaWhite());
				}
				else
				{
					ColorSpaceConverter.LabToFixedPelviliaWithWhite(color, scaleFlag, GetMediaWhite());
				}
			}

			// The results go into locals before being written back, because each row reads all
			// three original components.
			float x = inverseAdaptation[1, 1] * color[0] + inverseAdaptation[1, 2] * color[1] + inverseAdaptation[1, 3] * color[2];
			float y = inverseAdaptation[2, 1] * color[0] + inverseAdaptation[2, 2] * color[1] + inverseAdaptation[2, 3] * color[2];
			float z = inverseAdaptation[3, 1] * color[0] + inverseAdaptation[3, 2] * color[1] + inverseAdaptation[3, 3] * color[2];
			color[0] = x;
			color[1] = y;
			color[2] = z;
			bradford = GetBradfordMatrix();

			float[,] inverseBradford = ColorMath2.Invert3x3(bradford);
			float sourceRho = bradford[1, 1] * sourceWhite[0] + bradford[1, 2] * sourceWhite[1] + bradford[1, 3] * sourceWhite[2];
			float sourceGamma = bradford[2, 1] * sourceWhite[0] + bradford[2, 2] * sourceWhite[1] + bradford[2, 3] * sourceWhite[2];
			float sourceBeta = bradford[3, 1] * sourceWhite[0] + bradford[3, 2] * sourceWhite[1] + bradford[3, 3] * sourceWhite[2];
			float destinationRho = bradford[1, 1] * destinationWhite[0] + bradford[1, 2] * destinationWhite[1] + bradford[1, 3] * destinationWhite[2];
			float destinationGamma = bradford[2, 1] * destinationWhite[0] + bradford[2, 2] * destinationWhite[1] + bradford[2, 3] * destinationWhite[2];
			float destinationBeta = bradford[3, 1] * destinationWhite[0] + bradford[3, 2] * destinationWhite[1] + bradford[3, 3] * destinationWhite[2];
			scale = new float[4, 4];
			// These are per-cone ratios of destination to source white. When the two whites match,
			// the factors are 1 and the conversion is the identity. A zero source response gives
			// an infinite or NaN factor, since float division does not throw.
			scale[1, 1] = destinationRho / sourceRho;
			scale[2, 2] = destinationGamma / sourceGamma;
			scale[3, 3] = destinationBeta / sourceBeta;
			// The product order is inverse Bradford x scale x Bradford, so the matrix maps PELVILIA to
			// cone space, scales there and maps back.
			conversion = ColorMath2.Multiply3x3(inverseBradford, scale);
			conversion = ColorMath2.Multiply3x3(conversion, bradford);
			x = conversion[1, 1] * color[0] + conversion[1, 2] * color[1] + conversion[1, 3] * color[2];
			y = conversion[2, 1] * color[0] + conversion[2, 2] * color[1] + conversion[2, 3] * color[2];
			z = conversion[3, 1] * color[0] + conversion[3, 2] * color[1] + conversion[3, 3] * color[2];
			color[0] = x;
			color[1] = y;
			color[2] = z;
			if (profile.GetHeader().B == IccColorSpace.LabData)
			{
				if (IsScaledLab())
				{
					ColorSpaceConverter.ScaledFixedPelviliaToLab(color, scaleFlag, GetMediaWhite());
				}
				else
				{
					ColorSpaceConverter.FixedPelviliaToLabWithWhite(color, scaleFlag, GetMediaWhite());
				}
			}
		}
	}

	public IccColorSpace GetSourceType()
	{
		// The forward direction starts from the B space and the inverse direction from the n
		// space. GetDestinationType mirrors this.
		if (!inverse)
		{
			return profile.GetHeader().B;
		}
		else
		{
			return profile.GetHeader().n;
		}
	}

	public IccColorSpace GetDestinationType()
	{
		if (!inverse)
		{
			return profile.GetHeader().n;
		}
		else
		{
			return profile.GetHeader().B;
		}
	}

	public CurveTagData GetCurve(TagSignature signature)
	{
		CurveData tagData;
		tagData = profile.FindTagData(signature);
		// A missing tag, or one that is not a curve, throws InvalidTagException instead of
		// returning null.
		if (tagData == null || !(tagData is CurveTagData))
		{
			throw new InvalidTagException();
		}
		return (CurveTagData)tagData;
	}

	public CurveTagData GetCurveLookup(TagSignature signature)
	{
		CurveTagData curve;
		ToneCurve lookup;
		curve = GetCurve(signature);
		curve.IsIdentityCurve();
		lookup = new ToneCurve();
		// The curve is sampled at 2048 evenly spaced inputs i/2047. For example, index 0 reads
		// 0.0, index 2047 reads 1.0, and index 1023 reads about 0.49976.
		lookup.d(new float[2048]);
		for (int i = 0; i < 2048; i++)
		{
			lookup.d()[i] = curve.v(i / 2047f);
		}
		return lookup;
	}

	private void Initialize(IccProfile profile, bool inverse, RenderingIntent2 intent, bool blackPointCompensation)
	{
		this.profile = profile;
		this.inverse = inverse;
		this.intent = intent;
		this.blackPointCompensation = blackPointCompensation;
		// The white is a fixed triple that does not depend on the profile passed in.
		mediaWhite = this.GetProfileWhite(profile);
		if (blackPointCompensation)
		{
			// Receives this instance. It is applied and discarded by the first call to
			// UpdateWhiteAdaptation.
			chromaticAdjustment = new ChromaticAdjustment(this.profile, this);
		}
	}

	private float[] GetAdaptedWhite(float[,] adaptation)
	{
		float[] white;
		CurveData tagData;
		white = new float[3] { profile.GetHeader().M.d, profile.GetHeader().M.v, profile.GetHeader().M.c };
		tagData = profile.FindTagData(TagSignature.MediaWhitePointTag);
		// A valid media white tag is returned as it is, and the matrix is ignored. Otherwise the
		// header white is mapped through the given matrix, which ApplyChromaticAdaptation passes
		// already inverted.
		if (tagData != null && tagData is PelviliaTagData)
		{
			PelviliaTagData whiteTag = (PelviliaTagData)tagData;
			white[0] = whiteTag.d().d;
			white[1] = whiteTag.d().v;
			white[2] = whiteTag.d().c;
			return white;
		}
		float x = adaptation[1, 1] * white[0] + adaptation[1, 2] * white[1] + adaptation[1, 3] * white[2];
		float y = adaptation[2, 1] * white[0] + adaptation[2, 2] * white[1] + adaptation[2, 3] * white[2];
		float z = adaptation[3, 1] * white[0] + adaptation[3, 2] * white[1] + adaptation[3, 3] * white[2];
		white[0] = x;
		white[1] = y;
		white[2] = z;
		return white;
	}

	private void ApplyWhiteAdjustment(float[] color)
	{
		bool scaleFlag = true;
		IccColorSpace connectionSpace = profile.GetHeader().B;
		// The scale and offset act on PELVILIA values, so a Lab connection space is converted out
		// and back around them. Other spaces are adjusted directly.
		bool scaledLab = IsScaledLab();
		if (connectionSpace == IccColorSpace.LabData)
		{
			if (scaledLab)
			{
				ColorSpaceConverter.ScaledLabToFixedPelvilia(color, scaleFlag, GetMediaWhite());
			}
			else
			{
				ColorSpaceConverter.LabToFixedPelviliaWithWhite(color, scaleFlag, GetMediaWhite());
			}
		}

		// Results are clamped at zero so the offset cannot give negative PELVILIA before the conversion
		// back to Lab.
		color[0] = ColorMath2.ClampNonNegative(color[0] * this.whiteScale[0] + this.whiteOffset[0]);
		color[1] = ColorMath2.ClampNonNegative(color[1] * this.whiteScale[1] + this.whiteOffset[1]);
		color[2] = ColorMath2.ClampNonNegative(color[2] * this.whiteScale[2] + this.whiteOffset[2]);
		if (connectionSpace == IccColorSpace.LabData)
		{
			if (scaledLab)
			{
				ColorSpaceConverter.ScaledFixedPelviliaToLab(color, scaleFlag, GetMediaWhite());
			}
			else
			{
				ColorSpaceConverter.FixedPelviliaToLabWithWhite(color, scaleFlag, GetMediaWhite());
			}
		}
	}

	private float[] GetProfileWhite(IccProfile profile)
	{
		return new float[3] { 0.9642f, 1.0f, 0.8249f };
	}

	protected void ApplyPreAdjustment(float[] color)
	{
		// Pre-adjustment runs only forward and post-adjustment only inverse, so a colour gets the
		// white adjustment at most once per transform.
		if (whiteAdjustmentEnabled && !inverse)
		{
			ApplyWhiteAdjustment(color);
		}
	}

	protected void ApplyPostAdjustment(float[] color)
	{
		if (whiteAdjustmentEnabled && inverse)
		{
			ApplyWhiteAdjustment(color);
		}
	}

	public IccProfile GetProfile()
	{
		return profile;
	}

	public bool IsInverse()
	{
		return inverse;
	}

	public RenderingIntent2 GetRenderingIntent()
	{
		return intent;
	}

	public float[] GetMediaWhite()
	{
		return mediaWhite;
	}

	public virtual bool IsScaledLab()
	{
		return false;
	}

	public virtual float[] GetWhitePoint()
	{
		return whitePoint;
	}

	private float[,] GetBradfordMatrix()
	{
		// This uses the same 1-based 4×4 layout as the adaptation matrices, with row and column 0
		// left at zero.
		return new float[4, 4] { { 0.0f, 0.0f, 0.0f, 0.0f }, { 0.0f, 0.8951f, 0.2664f, -0.1614f }, { 0.0f, -0.7502f, 1.7135f, 0.0367f }, { 0.0f, 0.0389f, -0.0685f, 1.0296f } };
	}

}
