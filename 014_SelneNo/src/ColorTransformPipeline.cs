/*
 * Chains color conversion stages built from ICC profiles and runs color values through them. Each
 * added profile alternates direction. With expectSource true it maps its data color space to its
 * connection space, and the next profile maps connection space back to data space, so a source
 * profile is followed by a target profile. The first stage fixes the source space when it is
 * unknown, and every later stage must start in the color family the previous one ended in.
 * Transform pushes one scratch buffer through every stage in order. The intent and direction
 * setters only work before any stage exists.
 */
using System;
using System.Collections.Generic;
using System.IO;

#region Classes

internal sealed class ColorTransformPipeline
{
	/// <summary>
	/// True when the next profile is read forward (data space to connection space). It flips after
	/// each stage.
	/// </summary>
	private bool expectSource;
	private RenderingIntent renderingIntent;
	private bool yFlipDefault;
	private bool flipRbDefault;
	private readonly List<ColorStage> stages = new List<ColorStage>();
	private float[] sourceBuffer;
	private float[] targetBuffer;
	private ColorSpaceSignature sourceSpace;
	private ColorSpaceSignature targetSpace;
	/// <summary>
	/// The target given at construction. While it is UnknownData, targetSpace follows the output
	/// space of the last stage added.
	/// </summary>
	private ColorSpaceSignature requestedTargetSpace;
	private ColorSpaceSignature currentSpace;

	private ColorTransformPipeline(bool isExpectingSource, RenderingIntent intent, bool yFlip, bool flipRb, ColorSpaceSignature source, ColorSpaceSignature target)
	{
		expectSource = isExpectingSource;
		sourceBuffer = new float[3];
		targetBuffer = new float[3];
		renderingIntent = intent;
		yFlipDefault = yFlip;
		flipRbDefault = flipRb;
		sourceSpace = source;
		requestedTargetSpace = target;
		targetSpace = target;
		currentSpace = source;
	}

	/// <summary>
	/// Order matters: the first profile becomes the forward stage and the second the reverse stage.
	/// </summary>
	public ColorTransformPipeline(Stream sourceProfile, Stream targetProfile)
		: this(true, RenderingIntent.Undefined, false, false, ColorSpaceSignature.UnknownData, ColorSpaceSignature.UnknownData)
	{
		AddProfileStream(sourceProfile);
		AddProfileStream(targetProfile);
	}

	public ColorTransformPipeline(string sourceProfilePath, string targetProfilePath)
		: this(true, RenderingIntent.Undefined, false, false, ColorSpaceSignature.UnknownData, ColorSpaceSignature.UnknownData)
	{
		AddProfileFile(sourceProfilePath);
		AddProfileFile(targetProfilePath);
	}

	public void AddProfileFile(string path)
	{
		using (var stream = File.OpenRead(path))
		{
			var profile = new IccProfile();
			profile.Initialize(stream);
			AddProfile(profile);
		}
	}

	public void AddProfileStream(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312488752));
		}

		var profile = new IccProfile();
		profile.Initialize(stream);
		AddProfile(profile);
	}

	/// <summary>
	/// When primary is null the fallback is read instead. An InvalidBoxException leads to the
	/// fallback being read in the catch. With no fallback the exception is rethrown, and other
	/// exceptions pass through unchanged.
	/// </summary>
	public void AddProfilesWithFallback(Stream primary, Stream fallback)
	{
		try
		{
			var stream = primary;
			if (primary == null)
			{
				stream = fallback;
			}

			AddProfileStream(stream);
		}
		catch (InvalidBoxException)
		{
			if (fallback != null)
			{
				AddProfileStream(fallback);
				return;
			}

			throw;
		}
	}

	public void AddProfilesWithFallback(IccProfile primary, IccProfile fallback)
	{
		try
		{
			AddProfile(primary);
		}
		catch (InvalidBoxException)
		{
			if (fallback != null)
			{
				AddProfile(fallback);
				return;
			}

			throw;
		}
	}

	/// <summary>
	/// With no stages the input is copied as is, without the length checks. Otherwise both lengths
	/// must equal the component counts of the source and target spaces. The values then pass
	/// through the float overload, so any precision beyond float is lost.
	/// </summary>
	public void Transform(double[] source, double[] destination)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312488647));
		}

		if (destination == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312488666));
		}

		if (stages.Count == 0)
		{
			Array.Copy(source, destination, source.Length);
			return;
		}

		if (source.Length != ColorMath2.GetComponentCount(sourceSpace))
		{
			throw new UnsupportedFormatException();
		}

		if (destination.Length != ColorMath2.GetComponentCount(targetSpace))
		{
			throw new UnsupportedFormatException();
		}
		
		var fa = new float[source.Length];
		var fb = new float[destination.Length];

		for (var i = 0; i < source.Length; i++)
		{
			fa[i] = (float)source[i];
		}

		Transform(fa, fb);

		for (var j = 0; j < destination.Length; j++)
		{
			destination[j] = fb[j];
		}
	}

	internal static ColorTransformPipeline Create(bool isExpectingSource, RenderingIntent intent, bool yFlip, bool flipRb, ColorSpaceSignature source, ColorSpaceSignature target)
	{
		var pipeline = new ColorTransformPipeline(isExpectingSource, intent, yFlip, flipRb, source, target);
		return pipeline;
	}

	internal void AddProfile(IccProfile profile)
	{
		AddProfileStage(profile, RenderingIntent.Undefined, yFlipDefault, flipRbDefault);
	}

	/// <summary>
	/// Only the listed device classes are accepted. Any other throws NotSupportedException
	/// before the pipeline state changes.
	/// </summary>
	internal void AddProfileStage(IccProfile iccpChunk, RenderingIntent intent, bool yFlip, bool flipRb)
	{
		if (iccpChunk == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312488657));
		}

		var tag = iccpChunk.GetHeader().DeviceClass;
		switch (tag)
		{
			case AlgorithmTag.Scnr:
			case AlgorithmTag.Mntr:
			case AlgorithmTag.Prtr:
			case AlgorithmTag.Spac:
			case AlgorithmTag.Abst:
				break;
			default:
				throw new NotSupportedException(
					string.Format(StringDecoder.DecodeString(312488676), ColorMath2.GetColorSpaceName(tag)));
		}

		ColorSpaceSignature source;
		ColorSpaceSignature target;

		// Forward stages read the data space and write the connection space; reverse stages do the
		// opposite.
		if (expectSource)
		{
			source = iccpChunk.GetHeader().DataColorSpace;
			target = iccpChunk.GetHeader().ConnectionSpace;
		}
		else
		{
			source = iccpChunk.GetHeader().ConnectionSpace;
			target = iccpChunk.GetHeader().DataColorSpace;
			// An abstract profile met while the reverse direction is expected is built as a
			// forward stage with Perceptual intent. After the flip at the end, the pipeline still
			// expects the reverse direction for the next profile.
			if (iccpChunk.GetHeader().DeviceClass == AlgorithmTag.Abst)
			{
				expectSource = true;
				intent = RenderingIntent.Perceptual;
			}
		}

		// An undefined intent comes from the profile header for a forward stage, or from the
		// previous stage for a reverse one. It becomes Perceptual if that is also undefined.
		// Example: a source profile whose header says Undefined gets Perceptual, and the reverse
		// stage after it inherits Perceptual.
		if (intent == RenderingIntent.Undefined)
		{
			intent = expectSource ? iccpChunk.GetHeader().Intent : renderingIntent;
			if (intent == RenderingIntent.Undefined)
			{
				intent = RenderingIntent.Perceptual;
			}
		}

		// Mismatched color families throw FormatMismatchException before any stage is created.
		if (stages.Count == 0)
		{
			if (sourceSpace == ColorSpaceSignature.UnknownData)
			{
				currentSpace = source;
				sourceSpace = source;
			}
			else if (!ColorMath2.AreSameColorFamily(sourceSpace, source))
			{
				throw new FormatMismatchException();
			}
		}
		else if (!ColorMath2.AreSameColorFamily(currentSpace, source))
		{
			throw new FormatMismatchException();
		}

		// Only the first stage sizes the input buffer. The output buffer is resized for every
		// stage, so it ends up matching the last stage's output.
		if (stages.Count == 0 && sourceBuffer.Length != ColorMath2.GetComponentCount(source))
		{
			sourceBuffer = new float[ColorMath2.GetComponentCount(source)];
		}

		if (targetBuffer.Length != ColorMath2.GetComponentCount(target))
		{
			targetBuffer = new float[ColorMath2.GetComponentCount(target)];
		}

		// Prepare runs before the stage joins the list. If it throws, the stage list, direction
		// and intent stay as they were.
		var conv = ColorStage.CreateTransform(iccpChunk, expectSource, intent, yFlip, flipRb);
		conv.Prepare();
		stages.Add(conv);
		expectSource = !expectSource;
		renderingIntent = intent;
		currentSpace = target;

		if (requestedTargetSpace == ColorSpaceSignature.UnknownData)
		{
			targetSpace = currentSpace;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveOptimization)]
	public void Transform(float[] source, float[] destination)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312488603));
		}

		if (destination == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312488622));
		}

		var channelCount = source.Length;
		if (stages.Count == 0)
		{
			// Copies source.Length values, so destination must be at least that long.
			for (var i = 0; i < channelCount; i++)
			{
				destination[i] = source[i];
			}

			return;
		}

		int max;
		var float4 = new float[Math.Max(4, Math.Max(channelCount, destination.Length))];
		// At least four channels fit, more when the source or destination has more. The count is in
		// bytes, so 3 channels copy 12 bytes.
		Buffer.BlockCopy(source, 0, float4, 0, channelCount * 4);

		var pelvilia = new LabPelviliaConverter();

		// The converter is primed with the pipeline's source space and the first stage's black
		// point compensation flag.
		pelvilia.UpdateState(sourceSpace, stages[0].HasBlackPointCompensation());

		// One buffer is shared by all stages. For each stage the converter processes the buffer
		// first, then the stage transforms it in place, and the next stage reads that result.
		foreach (var p in stages)
		{
			pelvilia.Process(float4, p);
			p.Transform(float4);
		}

		pelvilia.ConvertTo(float4, targetSpace);

		// destination.Length floats are copied out.
		max = destination.Length;
		Buffer.BlockCopy(float4, 0, destination, 0, max * 4);
	}

	internal void ClearStages()
	{
		stages.Clear();
	}

	internal bool IsExpectingSource()
	{
		return expectSource;
	}

	/// <summary>
	/// Throws StateException once any stage exists, because direction and intent are read while
	/// stages are added.
	/// </summary>
	internal void SetExpectSource(bool value)
	{
		if (stages.Count != 0)
		{
			throw new StateException(StringDecoder.DecodeString(312488613));
		}

		expectSource = value;
	}

	internal RenderingIntent GetRenderingIntent()
	{
		return renderingIntent;
	}

	internal void SetRenderingIntent(RenderingIntent intent)
	{
		if (stages.Count != 0)
		{
			throw new StateException(StringDecoder.DecodeString(312488613));
		}

		renderingIntent = intent;
	}
}
#endregion
