using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;

namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    /// <summary>
    /// This class represents Xmp Dynamic Media XMP Schema.
    /// <para>Reference: Adobe XMP.</para> 
    /// <para>Online reference: https://www.adobe.com/products/xmp/standard-specification.html</para> 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class XmpDynamicMediaPackage : XmpPackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpDynamicMediaPackage"/> class, with the "xmpDM" prefix and the <see cref="XmpNamespaces.XmpDM"/> namespace.
        /// </summary>
        public XmpDynamicMediaPackage()
            : base("xmpDM", XmpNamespaces.XmpDM)
        {
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:absPeakAudioFilePath' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>A peak file is a compact form of audio data used to draw waveforms on screen. It has an application-dependent format. For example, the peak file for "audio.wav" might be named "audio.wav.pk". If a relative URL is used, it is relative to the path of the audio file.</para> 
        /// </summary>
        public string AbsPeakAudioFilePath
        {
            // Text properties read through GetComplex and write through the text overload of Set,
            // which has no case for them and hands them to the base package.
            get { return this.GetComplex("xmpDM:absPeakAudioFilePath"); }
            set { this.Set("xmpDM:absPeakAudioFilePath", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:album' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// </summary>
        public string Album
        {
            get { return this.GetComplex("xmpDM:album"); }
            set { this.Set("xmpDM:album", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:altTapeName' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>A tape name that overrides what is found in the file's metadata.</para> 
        /// </summary>
        public string AltTapeName
        {
            get { return this.GetComplex("xmpDM:altTapeName"); }
            set { this.Set("xmpDM:altTapeName", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:altTimecode' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>A timecode that overrides what is found in the file's metadata.</para> 
        /// </summary>
        public XmpTimecode AltTimecode
        {
            // Write-only. There is no getter, so the value cannot be read back through this
            // property. The same holds for every structure property in this class.
            set { this.Set("xmpDM:altTimecode", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:artist' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The name of the artist or artists of the media.</para> 
        /// </summary>
        public string Artist
        {
            get { return this.GetComplex("xmpDM:artist"); }
            set { this.Set("xmpDM:artist", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:audioChannelType' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The audio channel type. Enumerated values: Mono, Stereo, 5.1, 7.1, 16 Channel, Other</para> 
        /// </summary>
        public string AudioChannelType
        {
            get { return this.GetComplex("xmpDM:audioChannelType"); }
            set { this.Set("xmpDM:audioChannelType", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:audioCompressor' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The audio compression used. For example, MP3.</para> 
        /// </summary>
        public string AudioCompressor
        {
            get { return this.GetComplex("xmpDM:audioCompressor"); }
            set { this.Set("xmpDM:audioCompressor", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:audioSampleRate' simple property value.
        /// <para>XMP property type: 'Integer'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The audio sample rate. Can be any value, but commonly 32000, 44100, or 48000.</para> 
        /// </summary>
        public int? AudioSampleRate
        {
            get { return this.GetInt("xmpDM:audioSampleRate"); }
            // The int? value is passed on as is, including null. Text input for this name is
            // converted as an integer by the overridden Set.
            set { this.SetOptionalBool("xmpDM:audioSampleRate", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:audioSampleType' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The audio sample type. Enumerated values: 8Int, 16Int, 32Int, 32Float</para> 
        /// </summary>
        public string AudioSampleType
        {
            get { return this.GetComplex("xmpDM:audioSampleType"); }
            set { this.Set("xmpDM:audioSampleType", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:cameraAngle' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>For example, center, left, right, over.</para> 
        /// </summary>
        public string CameraAngle
        {
            get { return this.GetComplex("xmpDM:cameraAngle"); }
            set { this.Set("xmpDM:cameraAngle", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:cameraLabel' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The label printed in the log for the camera.</para> 
        /// </summary>
        public string CameraLabel
        {
            get { return this.GetComplex("xmpDM:cameraLabel"); }
            set { this.Set("xmpDM:cameraLabel", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:cameraModel' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The camera model name. For example, from EXIF metadata.</para> 
        /// </summary>
        public string CameraModel
        {
            get { return this.GetComplex("xmpDM:cameraModel"); }
            set { this.Set("xmpDM:cameraModel", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:cameraMove' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>For example, dolly, pan, tilt, pedestal, zoom, crane.</para> 
        /// </summary>
        public string CameraMove
        {
            get { return this.GetComplex("xmpDM:cameraMove"); }
            set { this.Set("xmpDM:cameraMove", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:client' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The name of the client.</para> 
        /// </summary>
        public string Client
        {
            get { return this.GetComplex("xmpDM:client"); }
            set { this.Set("xmpDM:client", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:comment' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>A user's comment about the media asset.</para> 
        /// </summary>
        public string Comment
        {
            get { return this.GetComplex("xmpDM:comment"); }
            set { this.Set("xmpDM:comment", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:composer' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The composer of the music.</para> 
        /// </summary>
        public string Composer
        {
            get { return this.GetComplex("xmpDM:composer"); }
            set { this.Set("xmpDM:composer", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:director' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The name of the director.</para> 
        /// </summary>
        public string Director
        {
            get { return this.GetComplex("xmpDM:director"); }
            set { this.Set("xmpDM:director", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:directorPhotography' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The name of the director of photography. Often abbreviated "DP", also known as the lighting designer.</para> 
        /// </summary>
        public string DirectorPhotography
        {
            get { return this.GetComplex("xmpDM:directorPhotography"); }
            set { this.Set("xmpDM:directorPhotography", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:duration' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The duration of the media file.</para> 
        /// </summary>
        public XmpTime Duration
        {
            set { this.Set("xmpDM:duration", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:engineer' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The name of the engineer involved in producing the audio or video suitable for use as the original media.</para> 
        /// </summary>
        public string Engineer
        {
            get { return this.GetComplex("xmpDM:engineer"); }
            set { this.Set("xmpDM:engineer", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:fileDataRate' simple property value.
        /// <para>XMP property type: 'Rational'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The file data rate of the audio essence in megabytes per second.</para> 
        /// </summary>
        public XmpRational FileDataRate
        {
            get { return this.GetRationalValue("xmpDM:fileDataRate"); }
            // The cast fixes which Set overload receives the rational, independent of the text and
            // structure overloads declared in this class.
            set { this.Set("xmpDM:fileDataRate", (XmpValueBase)value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:genre' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The genre of the media.</para> 
        /// </summary>
        public string Genre
        {
            get { return this.GetComplex("xmpDM:genre"); }
            set { this.Set("xmpDM:genre", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:good' simple property value.
        /// <para>XMP property type: 'Boolean'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>True if the media represents a clip that has been marked as a good take.</para> 
        /// </summary>
        public bool? Good
        {
            get { return this.GetBool("xmpDM:good"); }
            // Null is passed on unchanged. The getter reads the flag back through GetBool as a
            // bool?.
            set { this.SetOptionalBool("xmpDM:good", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:instrument' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The instrument recorded in the audio clip.</para> 
        /// </summary>
        public string Instrument
        {
            get { return this.GetComplex("xmpDM:instrument"); }
            set { this.Set("xmpDM:instrument", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:introTime' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The time before the cue point starts.</para> 
        /// </summary>
        public XmpTime IntroTime
        {
            set { this.Set("xmpDM:introTime", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:key' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The key of the experts recorded in the audio clip. Enumerated values: C, C#, D, D#, E, F, F#, G, G#, A, A#, B</para> 
        /// </summary>
        public string Key
        {
            get { return this.GetComplex("xmpDM:key"); }
            set { this.Set("xmpDM:key", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:logComment' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>Log comments of the media asset.</para> 
        /// </summary>
        public string LogComment
        {
            get { return this.GetComplex("xmpDM:logComment"); }
            set { this.Set("xmpDM:logComment", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:loop' simple property value.
        /// <para>XMP property type: 'Boolean'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>True if the media represents a clip of music or a loop, such as from a collection of drum-beat clips.</para> 
        /// </summary>
        public bool? Loop
        {
            get { return this.GetBool("xmpDM:loop"); }
            set { this.SetOptionalBool("xmpDM:loop", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:numberOfBeats' simple property value.
        /// <para>XMP property type: 'Real'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The number of beats in the audio media.</para> 
        /// </summary>
        public double? NumberOfBeats
        {
            get { return this.GetRational("xmpDM:numberOfBeats"); }
            // NumberOfBeats is stored as a real number, so a fractional count such as 3.5 is kept.
            set { this.SetOptionalBool("xmpDM:numberOfBeats", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:outCue' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The time at which to end playing this media, relative to the start time.</para> 
        /// </summary>
        public XmpTime OutCue
        {
            set { this.Set("xmpDM:outCue", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:projectName' simple property value.
        /// <para>XMP property type: 'Text'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The original name of the project from which this file came.</para>
        /// <para>This property is not intended as file metadata, but as a means of tracking the project file from which this file is derived. It can be useful for searching asset management databases for the AAF or project files that use a particular media file.</para> 
        /// </summary>
        public string ProjectName
        {
            get { return this.GetComplex("xmpDM:projectName"); }
            set { this.Set("xmpDM:projectName", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:relativeTimestamp' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The time of the event.</para> 
        /// </summary>
        public XmpTime RelativeTimestamp
        {
            set { this.Set("xmpDM:relativeTimestamp", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:releaseDate' simple property value.
        /// <para>XMP property type: 'Date'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The date the media was released.</para> 
        /// </summary>
        public DateTime? ReleaseDate
        {
            get { return this.GetDateTime("xmpDM:releaseDate"); }
            // ReleaseDate passes no format pattern, unlike ShotDate, so its text form is left to
            // the called method.
            set { this.SetOptionalBool("xmpDM:releaseDate", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:shotDate' simple property value.
        /// <para>XMP property type: 'Date'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The date and time the video was shot.</para> 
        /// </summary>
        public DateTime? ShotDate
        {
            get { return this.GetDateTime("xmpDM:shotDate"); }
            // ShotDate is the only date written with an explicit pattern. The pattern has no
            // fractional seconds and no zone offset, so a value carrying either is written at
            // whole-second precision without its offset.
            set { this.SetOptionalDateWithFormat("xmpDM:shotDate", value, "yyyy-MM-ddTHH:mm:ss"); }
        }

        /// <summary>
        /// Sets the 'xmpDM:startTimecode' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The starting timecode for the media.</para> 
        /// </summary>
        public XmpTimecode StartTimecode
        {
            set { this.Set("xmpDM:startTimecode", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:takeNumber' simple property value.
        /// <para>XMP property type: 'Integer'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The number of the take.</para> 
        /// </summary>
        public int? TakeNumber
        {
            get { return this.GetInt("xmpDM:takeNumber"); }
            set { this.SetOptionalBool("xmpDM:takeNumber", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:tempo' simple property value.
        /// <para>XMP property type: 'Real'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The musical tempo of the audio media in BPM (beats per minute).</para> 
        /// </summary>
        public double? Tempo
        {
            get { return this.GetRational("xmpDM:tempo"); }
            // Tempo in beats per minute is stored as a real number, so a value such as 120.5 keeps
            // its fraction.
            set { this.SetOptionalBool("xmpDM:tempo", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:trackNumber' simple property value.
        /// <para>XMP property type: 'Integer'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The number of the track.</para> 
        /// </summary>
        public int? TrackNumber
        {
            get { return this.GetInt("xmpDM:trackNumber"); }
            set { this.SetOptionalBool("xmpDM:trackNumber", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:videoAlphaPremultipleColor' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The video color used for pre-multiplied alpha blending.</para> 
        /// </summary>
        public XmpColorantBase VideoAlphaPremultipleColor
        {
            // The copy made in the structure overload of Set means later changes to the caller's
            // colorant object are not applied to the stored value through this path.
            set { this.Set("xmpDM:videoAlphaPremultipleColor", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:videoAlphaUnityIsTransparent' simple property value.
        /// <para>XMP property type: 'Boolean'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>True indicates that RGB color values of 255,255,255 are considered totally transparent, rather than totally opaque. Rare. Used in 'Electric Image' files.</para> 
        /// </summary>
        public bool? VideoAlphaUnityIsTransparent
        {
            get { return this.GetBool("xmpDM:videoAlphaUnityIsTransparent"); }
            set { this.SetOptionalBool("xmpDM:videoAlphaUnityIsTransparent", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:videoFrameRate' simple property value.
        /// <para>XMP property type: 'Real'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The video frame rate. Values include 23.98, 24, 24.976, 25, 29.97, 30, 50, 59.94, 60.</para> 
        /// </summary>
        public double? VideoFrameRate
        {
            get { return this.GetRational("xmpDM:videoFrameRate"); }
            // Frame rates such as 23.98 or 59.94 need the double type, which an integer property
            // would truncate.
            set { this.SetOptionalBool("xmpDM:videoFrameRate", value); }
        }

        /// <summary>
        /// Sets the 'xmpDM:videoFrameSize' simple property value.
        /// <para>XMP property type: 'Structure'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The pixel dimensions of the video frame.</para> 
        /// </summary>
        public XmpDimensions VideoFrameSize
        {
            set { this.Set("xmpDM:videoFrameSize", value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:videoPixelAspectRatio' simple property value.
        /// <para>XMP property type: 'Rational'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>The aspect ratio, expressed as wd/ht. Examples: '4/3', '16/9', '2.21', '1.33', '1.42', '1.85.</para> 
        /// </summary>
        public XmpRational VideoPixelAspectRatio
        {
            get { return this.GetRationalValue("xmpDM:videoPixelAspectRatio"); }
            // This uses the same cast and getter pairing as FileDataRate. A ratio such as 16/9 is
            // held as an XmpRational rather than converted to a double.
            set { this.Set("xmpDM:videoPixelAspectRatio", (XmpValueBase)value); }
        }

        /// <summary>
        /// Gets or sets the 'xmpDM:partOfCompilation' simple property value.
        /// <para>XMP property type: 'Boolean'.</para>
        /// <para>Pre-defined simple property by XMP Standard.</para>
        /// <para>True if this media asset is part of a compilation.</para> 
        /// </summary>
        public bool? PartOfCompilation
        {
            get { return this.GetBool("xmpDM:partOfCompilation"); }
            set { this.SetOptionalBool("xmpDM:partOfCompilation", value); }
        }

        /// <summary>
        /// Sets the value of a simple property.
        /// </summary>
        /// <param name="name">The simple property name.</param>
        /// <param name="value">The simple property value.</param>
        public override void Set(string name, string value)
        {
            // Typed properties are keyed by exact name strings here. If a name is misspelled, or a
            // new typed property is added without a case, that text value goes to the base package
            // unconverted while its typed getter still reads it as a number, flag or date.
            switch (name)
            {
                // Text for these three integer properties is converted before storing, so
                // AudioSampleRate, TakeNumber and TrackNumber read it back through GetInt.
                case "xmpDM:audioSampleRate":
                case "xmpDM:takeNumber":
                case "xmpDM:trackNumber":
                    this.SetInteger(name, value);
                    break;

                // These two rational properties are converted so that GetRationalValue can return
                // an XmpRational for FileDataRate and VideoPixelAspectRatio.
                case "xmpDM:fileDataRate":
                case "xmpDM:videoPixelAspectRatio":
                    this.SetRational(name, value);
                    break;

                // These four flags are converted as booleans, matching the GetBool getters of
                // Good, Loop, VideoAlphaUnityIsTransparent and PartOfCompilation.
                case "xmpDM:good":
                case "xmpDM:loop":
                case "xmpDM:videoAlphaUnityIsTransparent":
                case "xmpDM:partOfCompilation":
                    this.SetBoolean(name, value);
                    break;

                // These are converted as real numbers, matching the double? getters of
                // NumberOfBeats, Tempo and VideoFrameRate. For example, a frame rate of 29.97
                // keeps its fraction.
                case "xmpDM:numberOfBeats":
                case "xmpDM:tempo":
                case "xmpDM:videoFrameRate":
                    this.SetReal(name, value);
                    break;

                // Both date names are routed through SetDate2, matching their GetDateTime getters.
                case "xmpDM:releaseDate":
                case "xmpDM:shotDate":
                    this.SetDate2(name, value);
                    break;

                // Plain text properties such as album, artist or genre need no conversion and take
                // the base path.
                default:
                    base.Set(name, value);
                    break;
            }
        }

        /// <summary>
        /// Sets the value of a structure type property.
        /// </summary>
        /// <param name="name">The complex type property name.</param>
        /// <param name="value">The complex type property value.</param>
        public override void Set(string name, XmpComplexType value)
        {
            // A null structure is ignored and returns before any store, so assigning null to
            // AltTimecode, Duration or the other structure properties leaves the current value in
            // place.
            if (value == null) return;
            switch (name)
            {
                case "xmpDM:videoAlphaPremultipleColor":
                    // Only the colorant is stored through Copy() rather than as the caller's
                    // instance. Other structures in the default branch are passed on as given.
                    base.Set(name, value.Copy());
                    break;

                default:
                    base.Set(name, value);
                    break;
            }
        }

        /// <summary>
        /// Gets XmpComplexType object by XMP property name.
        /// </summary>
        /// <param name="name">The XMP complex type property name.</param>
        /// <returns>
        /// The complex type XMP property object if found;
        /// otherwise, <see langword="null"/>.
        /// </returns>
        internal override XmpComplexType CreateComplexType(string name)
        {
            // Returns a new empty instance on every call, so no two callers share a structure
            // object. The type chosen per name matches the type of the public setter with that
            // name.
            switch (name)
            {
                // Timecode names get XmpTimecode, while time and duration names get XmpTime.
                case "xmpDM:altTimecode": return new XmpTimecode();
                case "xmpDM:duration": return new XmpTime();
                case "xmpDM:introTime": return new XmpTime();
                case "xmpDM:outCue": return new XmpTime();
                case "xmpDM:relativeTimestamp": return new XmpTime();
                case "xmpDM:startTimecode": return new XmpTimecode();
                case "xmpDM:videoAlphaPremultipleColor": return new XmpColorantBase();
                case "xmpDM:videoFrameSize": return new XmpDimensions();
                // Names not listed here are resolved by the base package, which documents null for
                // an unknown name.
                default: return base.CreateComplexType(name);
            }
        }

        #region Additional methods added to make setting values to these properties more straightforward

        /// <summary>
        /// This produces the same result as assigning the text from GetValue() to AudioChannelType,
        /// because it goes through that property's setter.
        /// </summary>
        public void SetAudioChannelType(XmpAudioChannelType audioChannelType)
        {
            AudioChannelType = audioChannelType.GetValue();
        }

        /// <summary>
        /// As with the channel type, the enumerated value is stored as text through the
        /// AudioSampleType setter.
        /// </summary>
        public void SetAudioSampleType(XmpAudioSampleType audioSampleType)
        {
            AudioSampleType = audioSampleType.GetValue();
        }

        #endregion

        /// <summary>
        /// Only these seven names get a descriptor and search tags. Every other property in this
        /// schema is still settable through the accessors but has no descriptor from this method.
        /// The descriptors are yielded lazily, one per enumeration step, in the order listed.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Camera model is tagged as hardware.
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:cameraModel", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.Hardware });
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:client", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Person.Client });
            // The comment and logComment entries share Tags.Content.Comment, so a search by that
            // tag matches both properties.
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:comment", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Comment });
            // Duration is the one descriptor limited to PropertyAccessLevels.Remove, unlike the
            // Full level of the others. This matches the public Duration property, which has a
            // setter but no getter.
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:duration", typeof(XmpTime), PropertyAccessLevels.Remove, new PropertyTag[] { Tags.Time.Duration });
            // Genre is tagged as content type rather than as a text comment.
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:genre", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Type });
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:logComment", typeof(XmpText), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Comment });
            // The release date is tagged as the published time. ShotDate has no descriptor here.
            yield return XmpPropertyDescriptor.CreateScalar("xmpDM:releaseDate", typeof(XmpDate), PropertyAccessLevels.Full, new PropertyTag[] { Tags.Time.Published });
        }
    }
}
