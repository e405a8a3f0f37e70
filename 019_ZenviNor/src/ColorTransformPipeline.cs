/*
 * Chains ICC profile transforms into stages and runs colors through them. Each added profile must
 * have an accepted device class and takes its source and target spaces from the header in the
 * current direction. It must start in the space the previous stage ended in, and adding it flips
 * the direction for the next stage. Buffers are sized from the first stage's source space and the
 * latest stage's target space. Transform narrows doubles to floats, and every stage works in place
 * on one shared work buffer. The converter adjusts the data before each stage and once more into
 * the output space; with no stages, input is copied straight to output.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ColorTransformPipeline
{
    private readonly List<ColorTransformBase> stages = new List<ColorTransformBase>();

    /// <summary>
    /// Direction for the next stage, flipped after every added stage. From a forward start, a
    /// source and a target profile run as forward, then reverse.
    /// </summary>
    private bool forward;

    /// <summary>
    /// Intent of the last added stage; a reverse stage given no intent takes this one.
    /// </summary>
    private RenderingIntent intent;

    private bool defaultOption1;

    private bool defaultOption2;

    /// <summary>
    /// Grown to the larger of the input and output lengths at each add, so it holds the widest of
    /// the first source and every later target.
    /// </summary>
    private float[] workBuffer;

    private float[] inputBuffer;

    private float[] outputBuffer;

    private float[] spareBuffer = new float[3];

    private ColorSpaceConverter2 converter = new ColorSpaceConverter2();

    private ColorSpaceKind inputSpace;

    private ColorSpaceKind outputSpace;

    /// <summary>
    /// When left as UnknownData, outputSpace follows the target space of the latest stage.
    /// </summary>
    private ColorSpaceKind requestedOutputSpace;

    private ColorSpaceKind currentSpace;

    private ColorTransformPipeline(bool forward, RenderingIntent intent, bool option1, bool option2, ColorSpaceKind inputSpace, ColorSpaceKind outputSpace)
    {
        this.forward = forward;
        this.workBuffer = new float[3];
        this.inputBuffer = new float[3];
        this.outputBuffer = new float[3];
        this.intent = intent;
        this.defaultOption1 = option1;
        this.defaultOption2 = option2;
        this.inputSpace = inputSpace;
        this.requestedOutputSpace = outputSpace;
        this.outputSpace = outputSpace;
        this.currentSpace = inputSpace;
    }

    /// <summary>
    /// Both public constructors start forward with no intent and no fixed spaces. The first profile
    /// therefore sets the input space, and the second must accept its target.
    /// </summary>
    public ColorTransformPipeline(Stream sourceProfile, Stream targetProfile)
        : this(forward: true, RenderingIntent.Undefined, option1: false, option2: false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
        this.AddProfileFromStream(sourceProfile);
        this.AddProfileFromStream(targetProfile);
    }

    public ColorTransformPipeline(string sourcePath, string targetPath)
        : this(forward: true, RenderingIntent.Undefined, option1: false, option2: false, ColorSpaceKind.UnknownData, ColorSpaceKind.UnknownData)
    {
        this.AddProfileFromPath(sourcePath);
        this.AddProfileFromPath(targetPath);
    }

    public void AddProfileFromPath(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            IccProfile2 profile = new IccProfile2();
            profile.Load(stream);
            this.AddProfile(profile);
        }
    }

    public void AddProfileFromStream(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923702390));
        }
        IccProfile2 profile = new IccProfile2();
        profile.Load(stream);
        this.AddProfile(profile);
    }

    public void Transform(double[] input, double[] output)
    {
        if (input == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923702369));
        }
        if (output == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923702428));
        }
        // With no stages, no length check runs and input.Length values are copied, so output must
        // be at least as long as input.
        if (this.stages.Count == 0)
        {
            for (int i = 0; i < input.Length; i++)
            {
                output[i] = input[i];
            }
            return;
        }
        // With stages, lengths must equal the component counts of the first stage's source space
        // and the last stage's target space.
        if (input.Length != this.inputBuffer.Length)
        {
            throw new ArrayLengthException();
        }
        if (output.Length != this.outputBuffer.Length)
        {
            throw new ArrayLengthException();
        }
        int j;
        for (j = 0; j < input.Length; j++)
        {
            this.inputBuffer[j] = (float)input[j];
        }
        this.TransformFloats(this.inputBuffer, this.outputBuffer);
        int k;
        for (k = 0; k < output.Length; k++)
        {
            output[k] = this.outputBuffer[k];
        }
    }

    internal static ColorTransformPipeline Create(bool forward, RenderingIntent intent, bool option1, bool option2, ColorSpaceKind inputSpace, ColorSpaceKind outputSpace)
    {
        return new ColorTransformPipeline(forward, intent, option1, option2, inputSpace, outputSpace);
    }

    internal void AddProfile(IccProfile2 profile)
    {
        this.AddProfileWithOptions(profile, RenderingIntent.Undefined, this.defaultOption1, this.defaultOption2);
    }

    internal void AddProfileWithOptions(IccProfile2 profile, RenderingIntent renderingIntent, bool option1, bool option2)
    {
        if (profile == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923702461));
        }
        // Only these five device classes are accepted; any other bulm value throws
        // NotSupportedException naming its data format.
        switch (profile.GetHeader().bulm)
        {
            case ColorSpaceTag.ColorSpaceConversion:
            case ColorSpaceTag.DisplayDevice:
            case ColorSpaceTag.OutputDevice:
            case ColorSpaceTag.InputDevice:
            case ColorSpaceTag.Abstract:
                break;
            default:
                throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923702456), ColorMath2.GetDataFormatName(profile.GetHeader().bulm)));
        }
        ColorSpaceKind fromSpace;
        ColorSpaceKind toSpace;
        if (this.forward)
        {
            fromSpace = profile.GetHeader().buln;
            toSpace = profile.GetHeader().bulo;
        }
        else
        {
            fromSpace = profile.GetHeader().bulo;
            toSpace = profile.GetHeader().buln;
            // A reverse abstract profile is still run forward with perceptual intent; the flip at
            // the end turns the direction back to reverse for the next stage.
            if (profile.GetHeader().bulm == ColorSpaceTag.Abstract)
            {
                this.forward = true;
                renderingIntent = RenderingIntent.Perceptual;
            }
        }
        // Intent falls back from the argument to either the profile's own bulw for a forward stage
        // or the previous stage's intent for a reverse one, and finally to perceptual.
        if (renderingIntent == RenderingIntent.Undefined)
        {
            renderingIntent = ((!this.forward) ? this.intent : profile.GetHeader().bulw);
            if (renderingIntent == RenderingIntent.Undefined)
            {
                renderingIntent = RenderingIntent.Perceptual;
            }
        }
        // The first stage is checked against a fixed input space or sets it; later stages must
        // start where the previous one ended.
        if (this.stages.Count == 0)
        {
            if (this.inputSpace == ColorSpaceKind.UnknownData)
            {
                this.currentSpace = fromSpace;
                this.inputSpace = fromSpace;
            }
            else if (!ColorMath2.AreColorSpacesCompatible(this.inputSpace, fromSpace))
            {
                throw new ColorSpaceMismatchException();
            }
        }
        else if (!ColorMath2.AreColorSpacesCompatible(this.currentSpace, fromSpace))
        {
            throw new ColorSpaceMismatchException();
        }
        // Only the first stage sizes the input buffer; the output buffer follows every new stage.
        if (this.stages.Count == 0 && this.inputBuffer.Length != ColorMath2.GetComponentCount(fromSpace))
        {
            this.inputBuffer = new float[(int)ColorMath2.GetComponentCount(fromSpace)];
        }
        if (this.outputBuffer.Length != ColorMath2.GetComponentCount(toSpace))
        {
            this.outputBuffer = new float[(int)ColorMath2.GetComponentCount(toSpace)];
        }
        if (this.workBuffer.Length < Math.Max(this.inputBuffer.Length, this.outputBuffer.Length))
        {
            this.workBuffer = new float[Math.Max(this.inputBuffer.Length, this.outputBuffer.Length)];
        }
        // If Create or Initialize throws, stages, direction, intent and current space keep their
        // old values, while the buffers above stay resized.
        ColorTransformBase stage = ColorTransformBase.Create(profile, this.forward, renderingIntent, option1, option2);
        stage.Initialize();
        this.stages.Add(stage);
        this.forward = !this.forward;
        this.intent = renderingIntent;
        this.currentSpace = toSpace;
        if (this.requestedOutputSpace == ColorSpaceKind.UnknownData)
        {
            this.outputSpace = this.currentSpace;
        }
    }

    internal void TransformFloats(float[] input, float[] output)
    {
        if (input == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923702467));
        }
        if (output == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923702526));
        }
        int i;
        if (this.stages.Count == 0)
        {
            for (i = 0; i < input.Length; i++)
            {
                output[i] = input[i];
            }
            return;
        }
        if (input.Length != this.inputBuffer.Length)
        {
            throw new ArrayLengthException();
        }
        if (output.Length != this.outputBuffer.Length)
        {
            throw new ArrayLengthException();
        }
        int j;
        for (j = 0; j < input.Length; j++)
        {
            // Only input.Length entries are copied; a longer work buffer keeps whatever the last
            // run left in its remaining entries.
            this.workBuffer[j] = input[j];
        }
        this.converter.SetDataType(this.inputSpace, this.stages[0].UsesLabAdaptation());
        foreach (ColorTransformBase item in this.stages)
        {
            // The converter adjusts the shared buffer for each stage before that stage transforms
            // it in place.
            this.converter.ConvertFrame(this.workBuffer, item);
            item.ApplyToColor(this.workBuffer);
        }
        // Converts the last stage's result into outputSpace before output.Length entries are
        // copied out.
        this.converter.ConvertTo(this.workBuffer, this.outputSpace);
        int k;
        for (k = 0; k < output.Length; k++)
        {
            output[k] = this.workBuffer[k];
        }
    }

    /// <summary>
    /// Only the stage list is cleared; direction, spaces, intent and buffers stay. The next first
    /// stage is therefore checked against the kept input space.
    /// </summary>
    internal void ClearStages()
    {
        this.stages.Clear();
    }

    internal bool GetForwardOrder()
    {
        return this.forward;
    }

    internal void SetForwardOrder(bool value)
    {
        // Direction and default intent can be changed only while no stage exists.
        if (this.stages.Count != 0)
        {
            throw new InvalidStateException(ResourceStrings2.GetString(-923702505));
        }
        this.forward = value;
    }

    internal RenderingIntent GetDefaultIntent()
    {
        return this.intent;
    }

    internal void SetDefaultIntent(RenderingIntent value)
    {
        if (this.stages.Count != 0)
        {
            throw new InvalidStateException(ResourceStrings2.GetString(-923702505));
        }
        this.intent = value;
    }
}
