/*
 * Builds and runs the shared part of an ICC profile color transform. Create chooses a
 * lookup-table, monochrome or matrix/TRC transform type from the profile's tags and header, then
 * Init stores the profile, direction, intent, PCS white and, when requested, a black point
 * compensator. Prepare then fills the per-channel scale and offset and sets hasCorrection; until
 * it runs, ApplyPreAdaptation and ApplyPostAdaptation do nothing. Input transforms get the white
 * correction in the pre step and output transforms in the post step, while ApplyInverse and
 * ApplyForward run chromatic adaptation for input and output transforms respectively.
 */
using System;

internal abstract class ProfileColorTransform
{
	private IccProfile profile;

	private bool isInput;

	private RenderingIntent intent;

	/// <summary>
	/// Set by Prepare when any scale/offset correction applies; the pre and post adaptation steps
	/// check it first.
	/// </summary>
	private bool hasCorrection;

	private float[] whitePoint;

	/// <summary>
	/// Non-null only between Init with compensation enabled and the first Prepare call.
	/// </summary>
	private IMatrixSource blackPointCompensator;

	public abstract void ApplyTransform(float[] values);

	/// <summary>
	/// Starts true, but Init always overwrites it with the value passed to Create.
	/// </summary>
	protected bool useBlackPointCompensation = true;

	/// <summary>
	/// Per-channel multipliers and offsets used by ApplyWhiteCorrection; they are zero until
	/// Prepare or the black point compensator writes them.
	/// </summary>
	private readonly float[] scale = new float[3];

	private readonly float[] offset = new float[3];

	/// <summary>
	/// Three zeros unless a subclass fills it; GetDefaultWhite returns this same array.
	/// </summary>
	protected float[] defaultWhite = new float[3];

	protected ProfileColorTransform()
	{
	}

	public static ProfileColorTransform Create(IccProfile profile, bool isInput, RenderingIntent intent, bool useBlackPointCompensation, bool useGamut)
	{
		ColorSpaceKind space;
		BlockCodec table;
		ProfileColorTransform transform = null;
		// Absolute colorimetric uses the relative colorimetric table; the absolute white scaling
		// comes later from Prepare, which sees the original intent stored by Init.
		RenderingIntent tableIntent = intent;
		if (tableIntent == RenderingIntent.AbsoluteColorimetric)
		{
			tableIntent = RenderingIntent.RelativeColorimetric;
		}
		// The gamut tag is looked up only when useGamut is set; otherwise the factory receives
		// null.
		BlockCodec gamut = useGamut ? profile.GetTagData(ProfileTag.PerceptualRenderingIntentGamutTag) : null;
		if (isInput)
		{
			// The intent's numeric value is added to a fixed tag code to pick the per-intent input
			// table; if that tag is missing, the AtoB0Tag table is used.
			table = profile.GetTagData((ProfileTag)(1093812784 + (int)tableIntent));
			if (table == null)
			{
				table = profile.GetTagData(ProfileTag.AtoB0Tag);
			}
			if (table != null)
			{
				space = profile.GetHeader().ColorSpace;
				// Three-channel device spaces get a 3D table transform and four-channel spaces a
				// 4D one; any other space throws NotSupportedException.
				switch (space)
				{
					case ColorSpaceKind.N3ColorData:
					case ColorSpaceKind.CmyData:
					case ColorSpaceKind.HlsData:
					case ColorSpaceKind.HsvData:
					case ColorSpaceKind.LabData:
					case ColorSpaceKind.LuvData:
					case ColorSpaceKind.RgbData:
					case ColorSpaceKind.PelviliaData:
					case ColorSpaceKind.YCbCrData:
					case ColorSpaceKind.YxyData:
					{
						transform = ColorTransformFactory.CreateTransform(ColorTransformType.N3DLut, table, gamut);
						break;
					}
					case ColorSpaceKind.N4ColorData:
					case ColorSpaceKind.CmykData:
					{
						transform = ColorTransformFactory.CreateTransform(ColorTransformType.N4DLut, table, gamut);
						break;
					}
					default:
					{
						throw new NotSupportedException(string.Format(StringTable.GetString(1522886963), profile.GetHeader().ColorSpace));
					}
				}
			}
		}
		else
		{
			// Output tables are picked the same way, falling back to BtoA0Tag.
			table = profile.GetTagData((ProfileTag)(1110589744 + (int)tableIntent));
			if (table == null)
			{
				table = profile.GetTagData(ProfileTag.BtoA0Tag);
			}
			if (table != null)
			{
				space = profile.GetHeader().ConnectionSpace;
				// Output tables map from the connection space, so only Lab and PELVILIA connection
				// spaces are accepted here.
				if (space == ColorSpaceKind.LabData || space == ColorSpaceKind.PelviliaData)
				{
					transform = ColorTransformFactory.CreateTransform(ColorTransformType.N3DLut, table, gamut);
				}
				else
				{
					throw new NotSupportedException(string.Format(StringTable.GetString(1522884910), profile.GetHeader().ConnectionSpace));
				}
			}
		}
		// Without a table, only gray profiles (monochrome) and RGB profiles (matrix/TRC) are
		// supported; other spaces throw RecordParseException.
		if (table == null)
		{
			space = profile.GetHeader().ColorSpace;
			if (space == ColorSpaceKind.GrayData)
			{
				transform = ColorTransformFactory.CreateTransform(ColorTransformType.Monochrome, null, gamut);
			}
			else if (space == ColorSpaceKind.RgbData)
			{
				transform = ColorTransformFactory.CreateTransform(ColorTransformType.MatrixTrc, null, gamut);
			}
			else
			{
				throw new RecordParseException();
			}
		}
		// Guards against the factory returning null for a requested type.
		if (transform == null)
		{
			throw new CadDataException();
		}
		// Settings are applied through Init after creation because the constructor takes no
		// arguments.
		transform.Init(profile, isInput, intent, useBlackPointCompensation);
		return transform;
	}

	public virtual void Prepare()
	{
		// Relative colorimetric and saturation intents fall through without touching scale or
		// offset; only absolute colorimetric and perceptual can set a correction here.
		RenderingIntent current = intent;
		if (current != RenderingIntent.Perceptual)
		{
			if (current == RenderingIntent.AbsoluteColorimetric)
			{
				// Absolute colorimetric needs a media white point tag of the expected type and
				// throws LoadException without one.
				ColorRecord mediaWhite = profile.GetTagData(ProfileTag.MediaWhitePointTag) as ColorRecord;
				if (mediaWhite == null)
				{
					throw new LoadException();
				}
				// Each channel scale is media white over illuminant, e.g. X 0.95 over 0.9642 gives
				// about 0.985; output transforms use the reciprocal so that the input scaling is
				// undone.
				if (mediaWhite.GetColor() != profile.GetHeader().Illuminant && ColorMath.IsPcsSpace(profile.GetHeader().ConnectionSpace))
				{
					hasCorrection = true;
					scale[0] = mediaWhite.GetColor().X / profile.GetHeader().Illuminant.X;
					scale[1] = mediaWhite.GetColor().Y / profile.GetHeader().Illuminant.Y;
					scale[2] = mediaWhite.GetColor().Z / profile.GetHeader().Illuminant.Z;
					if (!isInput)
					{
						scale[0] = 1f / scale[0];
						scale[1] = 1f / scale[1];
						scale[2] = 1f / scale[2];
					}
					offset[0] = 0f;
					offset[1] = 0f;
					offset[2] = 0f;
				}
			}
		}
		else if (profile.GetHeader().Version < 67108864u && ColorMath.IsPcsSpace(profile.GetHeader().ConnectionSpace) && profile.GetHeader().ProfileClass != ProfileDeviceClass.Abstract)
		{
			hasCorrection = true;
			scale[0] = 0.9965153f;
			scale[1] = 0.9965269f;
			scale[2] = 0.9965208f;
			offset[0] = 0.0016800256f;
			offset[1] = 0.0017365766f;
			offset[2] = 0.0014350219f;
			if (!isInput)
			{
				scale[0] = 1f / scale[0];
				scale[1] = 1f / scale[1];
				scale[2] = 1f / scale[2];
				offset[0] = -offset[0] * scale[0];
				offset[1] = -offset[1] * scale[1];
				offset[2] = -offset[2] * scale[2];
			}
		}
		// The compensator is given the current scale and offset arrays and sets hasCorrection, so
		// even relative or saturation intents get a correction step once compensation is on;
		// clearing it stops a second Prepare from applying it again.
		if (blackPointCompensator != null)
		{
			blackPointCompensator.Transform(scale, offset);
			blackPointCompensator = null;
			hasCorrection = true;
		}
	}

	/// <summary>
	/// Only input transforms adapt here; ApplyForward is the output counterpart.
	/// </summary>
	public void ApplyInverse(float[] values)
	{
		if (isInput)
		{
			ApplyAdaptation(values);
		}
	}

	public void ApplyForward(float[] values)
	{
		if (!isInput)
		{
			ApplyAdaptation(values);
		}
	}

	/// <summary>
	/// Undoes the profile's chromatic adaptation matrix, then uses a Bradford transform to adapt
	/// from the source white to the header illuminant. Lab values go through PELVILIA and back to Lab.
	/// </summary>
	public void ApplyAdaptation(float[] values)
	{
		BlockCodec tag = profile.GetTagData(ProfileTag.ChromaticAdaptationTag);
		// Without a chromatic adaptation tag the values are returned unchanged.
		if (tag != null)
		{
			MatrixTag adaptationTag = (MatrixTag)tag;
			// Matrices here are 4x4 with row and column 0 unused, so the 3x3 data, read row by row
			// from the tag, sits at indices 1..3; ColorMath.Invert and Multiply receive this
			// layout.
			float[,] adaptation = new float[4, 4];
			float[] elements = adaptationTag.GetValues();
			adaptation[1, 1] = elements[0];
			adaptation[1, 2] = elements[1];
			adaptation[1, 3] = elements[2];
			adaptation[2, 1] = elements[3];
			adaptation[2, 2] = elements[4];
			adaptation[2, 3] = elements[5];
			adaptation[3, 1] = elements[6];
			adaptation[3, 2] = elements[7];
			adaptation[3, 3] = elements[8];
			float[,] inverse = ColorMath.Invert(adaptation);
			// Source white comes from the media white tag when present, otherwise from the
			// inverted matrix applied to the illuminant.
			float[] sourceWhite = GetSourceWhite(inverse);
			float[] illuminant = new float[] { profile.GetHeader().Illuminant.X, profile.GetHeader().Illuminant.Y, profile.GetHeader().Illuminant.Z };
			// Passed as false here, while ApplyWhiteCorrection passes true to the same converters.
			bool scaled = false;
			if (profile.GetHeader().ConnectionSpace == ColorSpaceKind.LabData)
			{
				if (IsMatrixBased())
				{
					LabPelviliaConverter.LabToPelviliaScaled(values, scaled, WhitePoint());
				}
				else
				{
					LabPelviliaConverter.LabToPelvilia(values, scaled, WhitePoint());
				}
			}
			float x = values[0];
			float y = values[1];
			float z = values[2];
			values[0] = inverse[1, 1] * x + inverse[1, 2] * y + inverse[1, 3] * z;
			values[1] = inverse[2, 1] * x + inverse[2, 2] * y + inverse[2, 3] * z;
			values[2] = inverse[3, 1] * x + inverse[3, 2] * y + inverse[3, 3] * z;
			float[,] bradford = GetBradfordMatrix();
			float[,] bradfordInverse = ColorMath.Invert(bradford);
			// Both whites are mapped into Bradford cone space; each diagonal entry is target over
			// source response, e.g. source rho 0.95 and target rho 1.0 multiply that cone channel
			// by about 1.053.
			float sourceRho = (bradford[1, 1] * sourceWhite[0]) + (bradford[1, 2] * sourceWhite[1]) + (bradford[1, 3] * sourceWhite[2]);
			float sourceGamma = (bradford[2, 1] * sourceWhite[0]) + (bradford[2, 2] * sourceWhite[1]) + (bradford[2, 3] * sourceWhite[2]);
			float sourceBeta = (bradford[3, 1] * sourceWhite[0]) + (bradford[3, 2] * sourceWhite[1]) + (bradford[3, 3] * sourceWhite[2]);
			float targetRho = (bradford[1, 1] * illuminant[0]) + (bradford[1, 2] * illuminant[1]) + (bradford[1, 3] * illuminant[2]);
			float targetGamma = (bradford[2, 1] * illuminant[0]) + (bradford[2, 2] * illuminant[1]) + (bradford[2, 3] * illuminant[2]);
			float targetBeta = (bradford[3, 1] * illuminant[0]) + (bradford[3, 2] * illuminant[1]) + (bradford[3, 3] * illuminant[2]);
			float[,] diagonal = new float[4, 4];
			diagonal[1, 1] = targetRho / sourceRho;
			diagonal[2, 2] = targetGamma / sourceGamma;
			diagonal[3, 3] = targetBeta / sourceBeta;
			// The product is Bradford inverse · diagonal · Bradford, applied to the column vector,
			// so the Bradford matrix acts first.
			float[,] combined = ColorMath.Multiply(bradfordInverse, diagonal);
			combined = ColorMath.Multiply(combined, bradford);
			x = values[0];
			y = values[1];
			z = values[2];
			values[0] = combined[1, 1] * x + combined[1, 2] * y + combined[1, 3] * z;
			values[1] = combined[2, 1] * x + combined[2, 2] * y + combined[2, 3] * z;
			values[2] = combined[3, 1] * x + combined[3, 2] * y + combined[3, 3] * z;
			if (profile.GetHeader().ConnectionSpace == ColorSpaceKind.LabData)
			{
				if (IsMatrixBased())
				{
					LabPelviliaConverter.PelviliaToLabScaled(values, scaled, WhitePoint());
					return;
				}
				LabPelviliaConverter.PelviliaToLab(values, scaled, WhitePoint());
			}
		}
	}

	/// <summary>
	/// Input transforms go from the device color space to the connection space; output transforms
	/// go the other way.
	/// </summary>
	public ColorSpaceKind GetSourceSpace()
	{
		if (!isInput)
		{
			return profile.GetHeader().ConnectionSpace;
		}
		return profile.GetHeader().ColorSpace;
	}

	public ColorSpaceKind GetTargetSpace()
	{
		if (!isInput)
		{
			return profile.GetHeader().ColorSpace;
		}
		return profile.GetHeader().ConnectionSpace;
	}

	/// <summary>
	/// Throws LoadException when the tag is missing or is not an InvertibleCurve.
	/// </summary>
	public InvertibleCurve GetCurveTag(ProfileTag tagSignature)
	{
		InvertibleCurve curve = profile.GetTagData(tagSignature) as InvertibleCurve;
		if (curve == null)
		{
			throw new LoadException();
		}
		return curve;
	}

	/// <summary>
	/// Initializes the curve, then samples its inverse at 2048 evenly spaced inputs from 0 to 1:
	/// sample i is Invert(i/2047), e.g. i = 1023 reads at about 0.49976.
	/// </summary>
	public InvertibleCurve BuildCurveLut(ProfileTag tagSignature)
	{
		InvertibleCurve curve = GetCurveTag(tagSignature);
		curve.Initialize();
		SampledCurve lut = new SampledCurve();
		lut.SetSamples(new float[2048]);
		for (int i = 0; i < 2048; i++)
		{
			lut.GetSamples()[i] = curve.Invert(i / 2047f);
		}
		return lut;
	}

	/// <summary>
	/// The white point is always the fixed value from GetPcsWhite, whatever the profile contains.
	/// </summary>
	private void Init(IccProfile profile, bool isInput, RenderingIntent intent, bool useBlackPointCompensation)
	{
		this.profile = profile;
		this.isInput = isInput;
		this.intent = intent;
		this.useBlackPointCompensation = useBlackPointCompensation;
		whitePoint = GetPcsWhite(profile);
		if (useBlackPointCompensation)
		{
			blackPointCompensator = new BlackPointCompensator(this.profile, this);
		}
	}

	/// <summary>
	/// The matrix is used only when the profile has no media white tag; ApplyAdaptation passes the
	/// inverted adaptation matrix.
	/// </summary>
	private float[] GetSourceWhite(float[,] matrix)
	{
		float[] white = new float[] { profile.GetHeader().Illuminant.X, profile.GetHeader().Illuminant.Y, profile.GetHeader().Illuminant.Z };
		ColorRecord mediaWhite = profile.GetTagData(ProfileTag.MediaWhitePointTag) as ColorRecord;
		if (mediaWhite != null)
		{
			white[0] = mediaWhite.GetColor().X;
			white[1] = mediaWhite.GetColor().Y;
			white[2] = mediaWhite.GetColor().Z;
			return white;
		}
		float x = white[0];
		float y = white[1];
		float z = white[2];
		white[0] = (matrix[1, 1] * x) + (matrix[1, 2] * y) + (matrix[1, 3] * z);
		white[1] = (matrix[2, 1] * x) + (matrix[2, 2] * y) + (matrix[2, 3] * z);
		white[2] = (matrix[3, 1] * x) + (matrix[3, 2] * y) + (matrix[3, 3] * z);
		return white;
	}

	/// <summary>
	/// Applies the Prepare scale and offset in PELVILIA and clamps each channel with ColorMath.Clamp.
	/// </summary>
	private void ApplyWhiteCorrection(float[] values)
	{
		// The Lab round trip runs only for a Lab connection space, and the matrix-based flag picks
		// the same converter pair in both directions so the conversion back matches the one
		// forward.
		bool scaled = true;
		ColorSpaceKind connectionSpace = profile.GetHeader().ConnectionSpace;
		bool matrixBased = IsMatrixBased();
		if (connectionSpace == ColorSpaceKind.LabData)
		{
			if (matrixBased)
			{
				LabPelviliaConverter.LabToPelviliaScaled(values, scaled, WhitePoint());
			}
			else
			{
				LabPelviliaConverter.LabToPelvilia(values, scaled, WhitePoint());
			}
		}
		values[0] = ColorMath.Clamp((values[0] * scale[0]) + offset[0]);
		values[1] = ColorMath.Clamp((values[1] * scale[1]) + offset[1]);
		values[2] = ColorMath.Clamp((values[2] * scale[2]) + offset[2]);
		if (connectionSpace == ColorSpaceKind.LabData)
		{
			if (matrixBased)
			{
				LabPelviliaConverter.PelviliaToLabScaled(values, scaled, WhitePoint());
				return;
			}
			LabPelviliaConverter.PelviliaToLab(values, scaled, WhitePoint());
		}
	}

	/// <summary>
	/// Returns a new array on each call, so changes to one transform's white point do not reach
	/// others.
	/// </summary>
	private float[] GetPcsWhite(IccProfile profile)
	{
		return new float[] { 0.9642f, 1f, 0.8249f };
	}

	/// <summary>
	/// Runs the white correction only for output transforms, and only once Prepare has set
	/// hasCorrection; ApplyPreAdaptation is the input counterpart.
	/// </summary>
	protected void ApplyPostAdaptation(float[] values)
	{
		if (hasCorrection && !isInput)
		{
			ApplyWhiteCorrection(values);
		}
	}

	protected void ApplyPreAdaptation(float[] values)
	{
		if (hasCorrection && isInput)
		{
			ApplyWhiteCorrection(values);
		}
	}

	public IccProfile Profile()
	{
		return profile;
	}

	public bool IsInput()
	{
		return isInput;
	}

	public RenderingIntent Intent()
	{
		return intent;
	}

	public float[] WhitePoint()
	{
		return whitePoint;
	}

	/// <summary>
	/// The base returns false; overriding it switches both Lab conversions to the scaled converter
	/// pair.
	/// </summary>
	public virtual bool IsMatrixBased()
	{
		return false;
	}

	public virtual float[] GetDefaultWhite()
	{
		return this.defaultWhite;
	}

	/// <summary>
	/// Bradford cone response matrix stored in rows and columns 1..3, with row and column 0 left
	/// zero to match the indexing above.
	/// </summary>
	private float[,] GetBradfordMatrix()
	{
		return new float[4, 4] { 
			{ 0f, 0f, 0f, 0f }, { 0f, 0.8951f, 0.2664f, -0.1614f }, { 0f, -0.7502f, 1.7135f, 0.0367f }, 
			{ 0f, 0.0389f, -0.0685f, 1.0296f }
		};
	}
}
