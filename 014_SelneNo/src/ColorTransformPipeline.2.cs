using System;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// Represents color transform used by the image.
/// </summary>
internal sealed class ColorTransformPipeline
{
    #region Private Fields
    /// <summary>
    /// Indicates if transformation transforms from color to pcs values.
    /// </summary>
    private bool forward;
    /// <summary>
    /// Indicates rendering intent of the pcs transformation.
    /// </summary>
    private RenderingIntent renderingIntent;
    /// <summary>
    /// Transforms applied in the order they were added. Each one has to accept the colour space
    /// produced by the one before it.
    /// </summary>
    private readonly List<ProfileColorTransform> profiles = new List<ProfileColorTransform>();
    /// <summary>
    /// Indicates if negative transformation from black to white colors should be performed.
    /// </summary>
    private bool negative;
    /// <summary>
    /// Indicates if images plannar configuration is separate.
    /// </summary>
    private bool separatePlanes;
    private float[] inputBuffer;
    private float[] outputBuffer;
    /// <summary>
    /// Stores expected color space type for input data.
    /// </summary>
    private ColorSpaceKind inputColorSpace;
    /// <summary>
    /// Stores expected color space type for output data.
    /// </summary>
    private ColorSpaceKind outputColorSpace;
    /// <summary>
    /// Stores color space type of the result of the color transform.
    /// </summary>
    private ColorSpaceKind requestedOutputColorSpace;
    /// <summary>
    /// Stores color space type of the result of the intermediate color transform
    /// conversion.
    /// </summary>
    private ColorSpaceKind currentColorSpace;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    public ColorTransformPipeline()
        : this(true, RenderingIntent.Undefined, false, false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="isForward">Indicates if transformation transforms from color to pcs values.</param>
    public ColorTransformPipeline(bool isForward)
        : this(isForward, RenderingIntent.Undefined, false, false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="isForward">Indicates if transformation transforms from color to pcs values.</param>
    /// <param name="inputColorSpace">The expected input color space.</param>
    /// <param name="outputColorSpace">The expected output color space.</param>
    public ColorTransformPipeline(bool isForward, ColorSpaceKind inputColorSpace, ColorSpaceKind outputColorSpace)
        : this(isForward, RenderingIntent.Undefined, false, false, inputColorSpace, outputColorSpace)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="isForward">Indicates if transformation transforms from color to pcs values.</param>
    /// <param name="intent">The rendering intent.</param>
    public ColorTransformPipeline(bool isForward, RenderingIntent intent)
        : this(isForward, intent, false, false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="isForward">Indicates if transformation transforms from color to pcs values.</param>
    /// <param name="negative">if set to <c>true</c> transformation from black to white colors will be performed.</param>
    /// <param name="planarConfig">if set to <c>true</c> transformation will be performed for images with separate planes.</param>
    public ColorTransformPipeline(bool isForward, bool negative, bool planarConfig)
        : this(isForward, RenderingIntent.Undefined, negative, planarConfig, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="isForward">Indicates if transformation transforms from color to pcs values.</param>
    /// <param name="negative">if set to <c>true</c> transformation from black to white colors will be performed.</param>
    /// <param name="planarConfig">if set to <c>true</c> transformation will be performed for images with separate planes.</param>
    /// <param name="inputColorSpace">The expected input color space.</param>
    /// <param name="outputColorSpace">The expected output color space.</param>
    public ColorTransformPipeline(bool isForward, bool negative, bool planarConfig, ColorSpaceKind inputColorSpace, ColorSpaceKind outputColorSpace)
        : this(isForward, RenderingIntent.Undefined, negative, planarConfig, inputColorSpace, outputColorSpace)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="isForward">Indicates if transformation transforms from color to pcs values.</param>
    /// <param name="intent">The rendering intent.</param>
    /// <param name="negative">if set to <c>true</c> transformation from black to white colors will be performed.</param>
    /// <param name="planarConfig">if set to <c>true</c> transformation will be performed for images with separate planes.</param>
    /// <param name="inputColorSpace">The expected input color space.</param>
    /// <param name="outputColorSpace">The expected output color space.</param>
    private ColorTransformPipeline(bool isForward, RenderingIntent intent, bool negative, bool planarConfig, ColorSpaceKind inputColorSpace, ColorSpaceKind outputColorSpace)
    {
        this.forward = isForward;
        // Starts as three-channel buffers. Load resizes them to the channel counts of the first
        // and last profile.
        this.inputBuffer = new float[3];
        this.outputBuffer = new float[3];
        this.renderingIntent = intent;
        this.negative = negative;
        this.separatePlanes = planarConfig;
        this.inputColorSpace = inputColorSpace;
        this.requestedOutputColorSpace = outputColorSpace;
        this.outputColorSpace = outputColorSpace;
        this.currentColorSpace = inputColorSpace;
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="input">First element of transform chain.</param>
    /// <param name="output">Last element of transform chain.</param>
    public ColorTransformPipeline(Stream input, Stream output)
        : this(true, RenderingIntent.Undefined, false, false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
        // Loaded in this order so the first profile runs forward (colour to PCS); Load then flips
        // direction, so the second runs from PCS back to colour.
        this.Load(input);
        this.Load(output);
    }

    /// <summary>
    /// Initializes a new instance of the ColorTransformPipeline class.
    /// </summary>
    /// <param name="inputPath">The input profile path.</param>
    /// <param name="outputPath">The output profile path.</param>
    public ColorTransformPipeline(string inputPath, string outputPath)
        : this(true, RenderingIntent.Undefined, false, false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
        this.Load(inputPath);
        this.Load(outputPath);
    }
    #endregion

    /// <summary>
    /// Adds the profile stored in the specified file to profile chain.
    /// </summary>
    /// <param name="path">The profile file path.</param>
    public void Load(string path)
    {
        // The stream is disposed after parsing, so the profile must not rely on it once Load
        // returns.
        using (FileStream fileStream = File.OpenRead(path))
        {
            IccProfile icmProfile = new IccProfile();
            icmProfile.Load(fileStream);
            this.Load(icmProfile);
        }
    }

    /// <summary>
    /// Adds the specified stream as profile to profile chain.
    /// </summary>
    /// <param name="input">The profile stream.</param>
    public void Load(Stream input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522888255));
        }
        IccProfile icmProfile = new IccProfile();
        icmProfile.Load(input);
        this.Load(icmProfile);
    }

    /// <summary>
    /// Adds the specified profile to profile chain. The specified default profile will be used in case the
    /// main profile cannot be parsed.
    /// </summary>
    /// <param name="profile">The profile to add.</param>
    /// <param name="defaultProfile">The default profile.</param>
    public void LoadWithFallback(IccProfile profile, IccProfile defaultProfile)
    {
        // Only RecordParseException triggers the fallback. Other exceptions, and parse failures
        // when defaultProfile is null, propagate unchanged.
        try
        {
            this.Load(profile);
        }
        catch (RecordParseException)
        {
            if (defaultProfile != null)
            {
                this.Load(defaultProfile);
                return;
            }
            throw;
        }
    }
    internal static ColorTransformPipeline Create(bool isForward, RenderingIntent intent, bool negative, bool planarConfig, ColorSpaceKind inputColorSpace, ColorSpaceKind outputColorSpace)
    {
        return new ColorTransformPipeline(isForward, intent, negative, planarConfig, inputColorSpace, outputColorSpace);
    }

    /// <summary>
    /// Adds the profile with an undefined intent and the pipeline's own negative and planar flags.
    /// The intent is then resolved inside the overload.
    /// </summary>
    internal void Load(IccProfile profile)
    {
        this.Load(profile, RenderingIntent.Undefined, this.negative, this.separatePlanes);
    }
    /// <summary>
    /// Adds the specified profile to profile chain.
    /// </summary>
    /// <param name="profile">The profile to add.</param>
    /// <param name="intent">The rendering intent.</param>
    /// <param name="negative">if set to <c>true</c> transformation from black to white colors will be performed.</param>
    /// <param name="planarConfig">if set to <c>true</c> transformation will be performed for images with separate planes.</param>
    internal void Load(IccProfile profile, RenderingIntent intent, bool negative, bool planarConfig)
    {
        if (profile == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522888222));
        }
        ewn cs = profile.GetHeader().ageb;
        // Only input, display, output, colour-space and abstract device classes are accepted.
        if (cs != ewn.InputDevice && cs != ewn.DisplayDevice && cs != ewn.OutputDevice && cs != ewn.ColorSpace && cs != ewn.Abstract)
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522888195), ColorMath.clsu(cs)));
        }
        // Running forward, the profile maps its data colour space to PCS; running backward, the
        // two swap. The first value is the space this step consumes and the second is the space it
        // produces.
        var imLCMSSignature = this.forward ? profile.GetHeader().agec : profile.GetHeader().aged;
        var imLCMSSignature2 = this.forward ? profile.GetHeader().aged : profile.GetHeader().agec;
        if (!this.forward && profile.GetHeader().ageb == ewn.Abstract)
        {
            this.forward = true;
            intent = RenderingIntent.Perceptual;
        }
        // Intent falls back in order: the profile header's intent when running forward, otherwise
        // the intent of the previous step, and finally Perceptual.
        if (intent == RenderingIntent.Undefined)
        {
            intent = (this.forward ? profile.GetHeader().agel : this.renderingIntent);
            if (intent == RenderingIntent.Undefined)
            {
                intent = RenderingIntent.Perceptual;
            }
        }
        // The first profile fixes the input colour space unless one was given. Each later profile
        // must accept the space the previous step produced, otherwise ProcessingException6 is
        // thrown before anything is added.
        if (this.profiles.Count == 0)
        {
            if (this.inputColorSpace == ColorSpaceKind.UnknownData)
            {
                this.currentColorSpace = imLCMSSignature;
                this.inputColorSpace = imLCMSSignature;
            }
            else if (!ColorMath.clsn(this.inputColorSpace, imLCMSSignature))
            {
                throw new ProcessingException6();
            }
        }
        else if (!ColorMath.clsn(this.currentColorSpace, imLCMSSignature))
        {
            throw new ProcessingException6();
        }
        // The input buffer is sized once, from the first profile. The output buffer follows
        // whatever the latest profile produces.
        if (this.profiles.Count == 0 && this.inputBuffer.Length != ColorMath.clsq(imLCMSSignature))
        {
            this.inputBuffer = new float[ColorMath.clsq(imLCMSSignature)];
        }
        if (this.outputBuffer.Length != ColorMath.clsq(imLCMSSignature2))
        {
            this.outputBuffer = new float[ColorMath.clsq(imLCMSSignature2)];
        }
        ProfileColorTransform iImLCMSProfile = ProfileColorTransform.Create(profile, this.forward, intent, negative, planarConfig);
        iImLCMSProfile.Prepare();
        this.profiles.Add(iImLCMSProfile);
        // Direction alternates with each profile, so chains run device to PCS, then PCS to device,
        // and so on.
        this.forward = !this.forward;
        this.renderingIntent = intent;
        this.currentColorSpace = imLCMSSignature2;
        // When no output space was requested, the output follows the last profile's result.
        if (this.requestedOutputColorSpace == ColorSpaceKind.UnknownData)
        {
            this.outputColorSpace = this.currentColorSpace;
        }
    }
    /// <summary>
    /// The double overload checks channel counts against the input and output colour spaces, then
    /// converts to float and calls the float overload. With no profiles it copies the input as is
    /// and performs no length checks.
    /// </summary>
    public void Transform(double[] input, double[] output)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522888224));
        }
        if (output == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522888213));
        }
        if (this.profiles.Count == 0)
        {
            // Copies input.Length values, so an output shorter than the input throws.
            Array.Copy(input, output, input.Length);
            return;
        }
        int channelCount = ColorMath.clsq(this.inputColorSpace);
        if (input.Length != channelCount)
        {
            throw new ProcessingException4();
        }
        if (output.Length != ColorMath.clsq(this.outputColorSpace))
        {
            throw new ProcessingException4();
        }
        float[] array = new float[input.Length];
        float[] array2 = new float[output.Length];
        for (int i = 0; i < input.Length; i++)
        {
            array[i] = (float)input[i];
        }
        this.Transform(array, array2);
        for (int j = 0; j < output.Length; j++)
        {
            output[j] = array2[j];
        }
    }

    /// <summary>
    /// Transforms the specified input color.
    /// </summary>
    /// <param name="input">The input color values.</param>
    /// <param name="output">The output.</param>
    public void Transform(float[] input, float[] output)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522888404));
        }
        if (output == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522888409));
        }
        // Despite its name, this variable holds the element count, not the byte count.
        int sizeInBytes = input.Length;
        if (this.profiles.Count == 0)
        {
            for (int i = 0; i < sizeInBytes; i++)
            {
                output[i] = input[i];
            }
            return;
        }
        int sizeInBytes2 = output.Length;
        // The working buffer holds at least four floats and grows to fit the input and output
        // channels. Extra slots stay zero.
        var array = new float[Math.Max(4, Math.Max(sizeInBytes, sizeInBytes2))];
        Buffer.BlockCopy(input, 0, array, 0, sizeInBytes * 4);
        LabPelviliaConverter colorSpaceIdentifier = new LabPelviliaConverter();
        // The converter starts from the input space and adapts the values to what each transform
        // expects before that transform is applied.
        colorSpaceIdentifier.SetDataType(this.inputColorSpace, this.profiles[0].IsMatrixBased());
        foreach (ProfileColorTransform current in this.profiles)
        {
            colorSpaceIdentifier.ConvertColorSpace(array, current);
            current.ApplyTransform(array);
        }
        colorSpaceIdentifier.ConvertTo(array, this.outputColorSpace);
        Buffer.BlockCopy(array, 0, output, 0, sizeInBytes2 * 4);
    }
    internal void ClearTransforms()
    {
        this.profiles.Clear();
    }
    internal bool GetFirstFlag()
    {
        return this.forward;
    }
    /// <summary>
    /// The direction and intent setters can only be used before any profile is loaded, because
    /// loading already used and advanced these values.
    /// </summary>
    internal void SetFirstFlag(bool isForward)
    {
        if (this.profiles.Count != 0)
        {
            throw new ParseException3(StringTable.GetString(1522888386));
        }
        this.forward = isForward;
    }
    internal RenderingIntent GetRenderIntent()
    {
        return this.renderingIntent;
    }
    internal void SetRenderIntent(RenderingIntent intent)
    {
        if (this.profiles.Count != 0)
        {
            throw new ParseException3(StringTable.GetString(1522888386));
        }
        this.renderingIntent = intent;
    }
}
