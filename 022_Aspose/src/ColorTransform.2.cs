/*
 * Chains ICC profiles into a colour conversion pipeline. Each added profile's input space must
 * match the output space of the one before. The direction flips after each addition, so a source
 * profile runs from its data space to the connection space and the next one runs back out to its
 * own data space. The Transform methods copy values into float buffers sized as profiles are
 * added, run every transform in order through TransformFloats, and copy the result out. With no
 * profiles they copy input to output unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ColorTransform
{
    /// <summary>
    /// Direction for the next profile: true reads it from data space to connection space. It flips
    /// after every AddProfileWithIntent call and can only be set while no profile is loaded.
    /// </summary>
    private bool isForward;
    /// <summary>
    /// Intent of the last added profile, or the constructor's value until one is added. A
    /// reverse-direction profile added with an Undefined intent inherits it.
    /// </summary>
    private RenderingIntent renderingIntent;
    /// <summary>
    /// These two flags are passed to every profile added through AddProfile; AddProfileWithIntent
    /// takes its own values instead.
    /// </summary>
    private bool uncalibratedWhiteOnScale;
    private bool uncalibratedBlackOnScale;

    /// <summary>
    /// workBuffer carries values through the chain in place; inputBuffer and outputBuffer fix the
    /// lengths the Transform methods accept. All three start at length 3, are resized as profiles
    /// are added, and are reused by every Transform call on this instance.
    /// </summary>
    private float[] workBuffer;
    private float[] inputBuffer;
    private float[] outputBuffer;

    /// <summary>
    /// sourceSpace is the chain's input space, taken from the first profile when given as
    /// UnknownData. currentSpace is the output space of the last profile and must match the next
    /// profile's input. targetSpace follows currentSpace unless requestedTargetSpace was given.
    /// </summary>
    private ColorSpace2 sourceSpace;
    private ColorSpace2 targetSpace;
    private ColorSpace2 requestedTargetSpace;
    private ColorSpace2 currentSpace;
    public ColorTransform() :
        this(true, global::RenderingIntent.Undefined, false, false, ColorSpace2.UnknownData, ColorSpace2.UnknownData)
    {
    }
    public ColorTransform(bool isSourceProfile) :
        this(isSourceProfile, global::RenderingIntent.Undefined, false, false, ColorSpace2.UnknownData, ColorSpace2.UnknownData)
    {
    }

    /// <summary>
    /// Initializes new instance of this class.
    /// </summary>
    /// <param name="isSourceProfile">Indication if new profile is a source or a target(<see langword="true"/> if it is a source profile; not a target).</param>
    /// <param name="sourceMask">Color space of the source.</param>
    /// <param name="targetMask">Color space of the target.</param>
    public ColorTransform(bool isSourceProfile, ColorSpace2 sourceMask, ColorSpace2 targetMask) :
        this(isSourceProfile, global::RenderingIntent.Undefined, false, false, sourceMask, targetMask)
    {
    }
    public ColorTransform(bool isSourceProfile, RenderingIntent renderingIntent) :
        this(isSourceProfile, renderingIntent, false, false, ColorSpace2.UnknownData, ColorSpace2.UnknownData)
    {
    }
    public ColorTransform(bool isSourceProfile, bool uncalibratedWhiteOnScale, bool uncalibratedBlackOnScale) :
        this(isSourceProfile, global::RenderingIntent.Undefined, uncalibratedWhiteOnScale, uncalibratedBlackOnScale, ColorSpace2.UnknownData, ColorSpace2.UnknownData)
    {
    }
    public ColorTransform(bool isSourceProfile, bool uncalibratedWhiteOnScale, bool uncalibratedBlackOnScale, ColorSpace2 sourceMask, ColorSpace2 targetMask) :
        this(isSourceProfile, global::RenderingIntent.Undefined, uncalibratedWhiteOnScale, uncalibratedBlackOnScale, sourceMask, targetMask)
    {
    }

    /// <summary>
    /// Transforms run in the order they were added. The converter is re-initialised before the
    /// chain, before each transform and after the last one on every TransformFloats call.
    /// </summary>
    private readonly List<IccColorTransform> transforms = new List<IccColorTransform>();
    private ColorConversions converter = new ColorConversions();
    /// <summary>
    /// Every public constructor ends here; masks of UnknownData leave the source and target spaces
    /// to be taken from the added profiles.
    /// </summary>
    private ColorTransform(bool isSourceProfile, RenderingIntent renderingIntent, bool uncalibratedWhiteOnScale, bool uncalibratedBlackOnScale, ColorSpace2 sourceMask, ColorSpace2 targetMask)
    {
        this.isForward = isSourceProfile;
        this.workBuffer = new float[3];
        this.inputBuffer = new float[3];
        this.outputBuffer = new float[3];
        this.renderingIntent = renderingIntent;
        this.uncalibratedWhiteOnScale = uncalibratedWhiteOnScale;
        this.uncalibratedBlackOnScale = uncalibratedBlackOnScale;
        this.sourceSpace = sourceMask;
        this.requestedTargetSpace = targetMask;
        this.targetSpace = targetMask;
        this.currentSpace = sourceMask;
    }

    /// <summary>
    /// The first file is added forward and the second in reverse, so values convert from the first
    /// profile's data space to the second's. The second profile's connection space must equal the
    /// first's, or UnsupportedColorSpaceException is thrown.
    /// </summary>
    public ColorTransform(String sourceProfilePath, String targetProfilePath) :
        this(true, global::RenderingIntent.Undefined, false, false, ColorSpace2.UnknownData, ColorSpace2.UnknownData)
    {
        this.LoadProfileFile(sourceProfilePath);
        this.LoadProfileFile(targetProfilePath);
    }

    /// <summary>
    /// Same pairing as the path constructor; a null stream throws ArgumentNullException from
    /// LoadProfileStream.
    /// </summary>
    public ColorTransform(Stream sourceProfileStream, Stream targetProfileStream) :
        this(true, global::RenderingIntent.Undefined, false, false, ColorSpace2.UnknownData, ColorSpace2.UnknownData)
    {
        this.LoadProfileStream(sourceProfileStream);
        this.LoadProfileStream(targetProfileStream);
    }

    
    /// <summary>
    /// The file stream is disposed when this method returns, even if loading or adding the profile
    /// throws.
    /// </summary>
    public void LoadProfileFile(String path)
    {
        using (FileStream fileStream = File.OpenRead(path))
        {
            IccProfile2 colorProfile = new IccProfile2();
            colorProfile.LoadHeader(fileStream);
            this.AddProfile(colorProfile);
        }
    }

    
    /// <summary>
    /// Unlike LoadProfileFile, this does not dispose the stream; the caller keeps it.
    /// </summary>
    public void LoadProfileStream(Stream stream)
    {
        if (stream == null)
        {
            throw (new ArgumentNullException("stream"));
        }
        IccProfile2 colorProfile = new IccProfile2();
        colorProfile.LoadHeader(stream);
        this.AddProfile(colorProfile);
    }

    /// <summary>
    /// Converts double vectors through the float pipeline, so values are narrowed to float. With no
    /// profiles it copies fromVector into toVector, which must then be at least as long. Otherwise
    /// both lengths must equal the buffer sizes set by the first and last profile, or
    /// ImageDecodeException2 is thrown.
    /// </summary>
    public void TransformDoubles(double[] fromVector, double[] toVector)
    {
        if (fromVector == null)
        {
            throw (new ArgumentNullException("fromVector"));
        }
        if (toVector == null)
        {
            throw (new ArgumentNullException("toVector"));
        }
        if (this.transforms.Count == 0)
        {
            for (int i = 0; i < fromVector.Length; i++)
            {
                toVector[i] = fromVector[i];
            }
            return;
        }
        if (fromVector.Length != this.inputBuffer.Length)
        {
            throw (new ImageDecodeException2());
        }
        if (toVector.Length != this.outputBuffer.Length)
        {
            throw (new ImageDecodeException2());
        }
        for (int j = 0; j < fromVector.Length; j++)
        {
            this.inputBuffer[j] = (float)fromVector[j];
        }
        this.TransformFloats(this.inputBuffer, this.outputBuffer);
        for (int k = 0; k < toVector.Length; k++)
        {
            toVector[k] = this.outputBuffer[k];
        }
    }

    
    /// <summary>
    /// Pointer form of TransformDoubles with the same checks, using the given lengths in place of
    /// array lengths. Each pointer must cover its stated length, because nothing here can check it.
    /// </summary>
    public unsafe void TransformUnsafe(double* fromVector, double* toVector, int fromVectorLength, int toVectorLength)
    {
        if (fromVector == null)
        {
            throw (new ArgumentNullException("fromVector"));
        }
        if (toVector == null)
        {
            throw (new ArgumentNullException("toVector"));
        }
        if (this.transforms.Count == 0)
        {
            for (var i = 0; i < fromVectorLength; i++)
            {
                toVector[i] = fromVector[i];
            }
            return;
        }
        if (fromVectorLength != this.inputBuffer.Length)
        {
            throw (new ImageDecodeException2());
        }
        if (toVectorLength != this.outputBuffer.Length)
        {
            throw (new ImageDecodeException2());
        }
        // Pinning lets input values be written straight into inputBuffer; TransformFloats still
        // receives the managed arrays.
        fixed (float* output = this.outputBuffer, input = this.inputBuffer)
        {
            for (var j = 0; j < fromVectorLength; j++)
            {
                input[j] = (float)fromVector[j];
            }
            this.TransformFloats(this.inputBuffer, this.outputBuffer);
            for (var k = 0; k < toVectorLength; k++)
            {
                toVector[k] = output[k];
            }
        }
    }

    
    /// <summary>
    /// Lets internal callers set intent, scale flags and both masks together through the private
    /// constructor.
    /// </summary>
    internal static ColorTransform Create(bool isSourceProfile, RenderingIntent renderingIntent, bool uncalibratedWhiteOnScale, bool uncalibratedBlackOnScale, ColorSpace2 sourceMask, ColorSpace2 targetMask)
    {
        return new ColorTransform(isSourceProfile, renderingIntent, uncalibratedWhiteOnScale, uncalibratedBlackOnScale, sourceMask, targetMask);
    }

    /// <summary>
    /// Adds the new profile and initializes all necessary structures needed for transformation.
    /// </summary>
    /// <param name="profile">Color profile to add.</param>
    internal void AddProfile(IccProfile2 profile)
    {
        this.AddProfileWithIntent(profile, global::RenderingIntent.Undefined, this.uncalibratedWhiteOnScale, this.uncalibratedBlackOnScale);
    }

    /// <summary>
    /// Only input, display, output and abstract device classes are accepted. In the reverse
    /// direction the profile runs from its connection space to its data space.
    /// </summary>
    internal void AddProfileWithIntent(IccProfile2 profile, RenderingIntent renderingIntent, bool uncalibratedWhiteOnScale, bool uncalibratedBlackOnScale)
    {
        if (profile == null)
        {
            throw (new ArgumentNullException());
        }
        var deviceClass = profile.GetHeader().DeviceClass;
        if (deviceClass != SignatureValue.InputDevice && deviceClass != SignatureValue.DisplayDevice && deviceClass != SignatureValue.OutputDevice && deviceClass != SignatureValue.Abstract)
        {
            throw (new NotSupportedException(string.Format("Color profile must be RGB or CMYK, but actual color space is {0}", ColorMath3.GetName(deviceClass))));
        }
        ColorSpace2 source;
        ColorSpace2 destination;
        if (this.isForward)
        {
            source = profile.GetHeader().DataColorSpace;
            destination = profile.GetHeader().ConnectionSpace;
        }
        else
        {
            source = profile.GetHeader().ConnectionSpace;
            destination = profile.GetHeader().DataColorSpace;
            // The header's spaces were already swapped above, so an abstract profile in reverse
            // keeps connection-to-data spaces. It is then built as forward with Perceptual intent.
            if (profile.GetHeader().DeviceClass == SignatureValue.Abstract)
            {
                this.isForward = true;
                renderingIntent = global::RenderingIntent.Perceptual;
            }
        }
        // An Undefined intent is resolved as follows: forward uses the profile header's intent,
        // reverse reuses the previous intent, and Perceptual is the fallback when that is also
        // Undefined.
        if (renderingIntent == global::RenderingIntent.Undefined)
        {
            renderingIntent = this.isForward ? profile.GetHeader().RenderingIntent : this.renderingIntent;
            if (renderingIntent == global::RenderingIntent.Undefined)
            {
                renderingIntent = global::RenderingIntent.Perceptual;
            }
        }
        // The first profile sets or checks the chain's input space. Each later profile must start
        // in the space the previous one ended in, or UnsupportedColorSpaceException is thrown.
        if (this.transforms.Count == 0)
        {
            if (this.sourceSpace == ColorSpace2.UnknownData)
            {
                this.currentSpace = source;
                this.sourceSpace = source;
            }
            else if (!ColorMath3.AreEqual(this.sourceSpace, source))
            {
                throw (new UnsupportedColorSpaceException());
            }
        }
        else if (!ColorMath3.AreEqual(this.currentSpace, source))
        {
            throw (new UnsupportedColorSpaceException());
        }
        // Example: a three-component source followed by a four-component destination leaves
        // inputBuffer at 3, outputBuffer at 4 and workBuffer grown to 4. Only the first profile
        // sizes inputBuffer; every profile resizes outputBuffer, so it ends up matching the last
        // destination.
        if (this.transforms.Count == 0 && this.inputBuffer.Length != ((int)ColorMath3.GetComponentCount(source)))
        {
            this.inputBuffer = new float[(int)ColorMath3.GetComponentCount(source)];
        }
        if (this.outputBuffer.Length != ((int)ColorMath3.GetComponentCount(destination)))
        {
            this.outputBuffer = new float[(int)ColorMath3.GetComponentCount(destination)];
        }
        if (this.workBuffer.Length < Math.Max(this.inputBuffer.Length, this.outputBuffer.Length))
        {
            this.workBuffer = new float[Math.Max(this.inputBuffer.Length, this.outputBuffer.Length)];
        }
        IccColorTransform item = IccColorTransform.Create(profile, this.isForward, renderingIntent, uncalibratedWhiteOnScale, uncalibratedBlackOnScale);
        item.PrepareAdaptation();
        this.transforms.Add(item);
        // Flipping the direction lets a source profile and a target profile be added in turn
        // without setting IsForward in between.
        this.isForward = !this.isForward;
        this.renderingIntent = renderingIntent;
        this.currentSpace = destination;
        if (this.requestedTargetSpace == ColorSpace2.UnknownData)
        {
            this.targetSpace = this.currentSpace;
        }
    }

    
    /// <summary>
    /// Validates like TransformDoubles, runs the chain in place in workBuffer, then copies out the
    /// first toVector.Length values.
    /// </summary>
    internal void TransformFloats(float[] fromVector, float[] toVector)
    {
        if (fromVector == null)
        {
            throw (new ArgumentNullException("fromVector"));
        }
        if (toVector == null)
        {
            throw (new ArgumentNullException("toVector"));
        }
        if (this.transforms.Count == 0)
        {
            for (var i = 0; i < fromVector.Length; i++)
            {
                toVector[i] = fromVector[i];
            }
            return;
        }
        if (fromVector.Length != this.inputBuffer.Length)
        {
            throw (new ImageDecodeException2());
        }
        if (toVector.Length != this.outputBuffer.Length)
        {
            throw (new ImageDecodeException2());
        }
        for (var j = 0; j < fromVector.Length; j++)
        {
            this.workBuffer[j] = fromVector[j];
        }
        // Before any transform runs, the converter gets the chain's source space and whether the
        // first transform is enabled.
        this.converter.Initialize(this.sourceSpace, this.transforms[0].IsEnabled());
        foreach (var current in this.transforms)
        {
            this.converter.Initialize(this.workBuffer, current);
            current.Transform(this.workBuffer);
        }
        // After the last transform, the converter is prepared for the target space before values
        // are copied out.
        this.converter.Initialize(this.workBuffer, this.targetSpace);
        for (var k = 0; k < toVector.Length; k++)
        {
            toVector[k] = this.workBuffer[k];
        }
    }

    
    /// <summary>
    /// Only the list is emptied. isForward, the colour spaces, the intent and the buffer sizes keep
    /// their values, so the next profile is checked against the old source space and added in the
    /// direction the last addition left.
    /// </summary>
    internal void ClearTransforms()
    {
        this.transforms.Clear();
    }

    
    internal bool IsForward()
    {
        return this.isForward;
    }

    /// <summary>
    /// Throws DecoderException once any profile has been added; call it before the first AddProfile
    /// or after ClearTransforms.
    /// </summary>
    internal void IsForward(bool value)
    {
        if (this.transforms.Count != 0)
        {
            throw new DecoderException("Color transform profile cycle must be empty for setting this property.");
        }
        this.isForward = value;
    }

    
    internal RenderingIntent RenderingIntent()
    {
        return this.renderingIntent;
    }

    /// <summary>
    /// Same rule as the IsForward setter. A value set here only matters when a profile is then
    /// added in reverse without an explicit intent.
    /// </summary>
    internal void RenderingIntent(RenderingIntent value)
    {
        if (this.transforms.Count != 0)
        {
            throw new DecoderException("Color transform profile cycle must be empty for setting this property.");
        }
        this.renderingIntent = value;
    }
}
