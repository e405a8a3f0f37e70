/*
 * Defines the audio formats as shared static instances of a FileType subclass, each built from an
 * extension-like code and a description. Its two overrides turn an instance into option objects,
 * one for loading and one for conversion. Each is a new object whose Format points back to the
 * instance that made it.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class AudioFileType : FileType
    {
        public static readonly AudioFileType Mp3 = new AudioFileType("mp3", "MP3 Audio File");

        public static readonly AudioFileType Aac = new AudioFileType("aac", "Advanced Audio Coding File");

        public static readonly AudioFileType Aiff = new AudioFileType("aiff", "Audio Interchange File Format");

        public static readonly AudioFileType Flac = new AudioFileType("flac", "Free Lossless Audio Codec File");

        public static readonly AudioFileType M4a = new AudioFileType("m4a", "MPEG-4 Audio File");

        public static readonly AudioFileType Wma = new AudioFileType("wma", "Windows Media Audio File");

        public static readonly AudioFileType Ac3 = new AudioFileType("ac3", "Audio Codec 3 File");

        public static readonly AudioFileType Ogg = new AudioFileType("ogg", "Ogg Vorbis Audio File");

        public static readonly AudioFileType Wav = new AudioFileType("wav", "WAVE Audio File");

        /// <summary>
        /// Each call returns a new object, so a caller can change it without touching other
        /// callers' options. For example, Mp3.CreateLoadOptions() gives AudioLoadOptions whose
        /// Format is Mp3.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new AudioLoadOptions
            {
                Format = this
            };
        }

        internal override QuavaLioptions CreateQuavaLioptions()
        {
            return new AudioQuavaLioptions
            {
                Format = this
            };
        }
    }
}
