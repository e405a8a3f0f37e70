namespace GalnoRas.Editor.HtmlCss.Resources.Audio
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Types of audios that can be embedded into HTML or extracted from it
    /// </summary>
    [ComVisible(false)]
    [DebuggerDisplay("{FormalName}")]
    public struct AudioType : IEquatable<AudioType>, IResourceType
    {
        /// <summary>
        /// <see langword="Default"/> value
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _value;

        /// <summary>
        /// Only the two static instances below are built here. default(AudioType) holds 0 and
        /// therefore equals Undefined.
        /// </summary>
        private AudioType(byte value)
        {
            this._value = value;
        }

        #region Supported audio types

        /// <summary>
        /// No audio
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly AudioType _undefined = new AudioType(0);

        /// <summary>
        /// MP3
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly AudioType _mp3 = new AudioType(1);

        #endregion

        /// <summary>
        /// Format name in clear text
        /// </summary>
        public string FormalName
        {
            get
            {
                // FormalName, FileExtension and MimeCode switch on the same codes, 0 and 1. A new
                // code needs a case in all three, or that property throws
                // InvalidEnumArgumentException.
                switch (this._value)
                {
                    case 0:
                        return "Undefined";

                    case 1:
                        return "MPEG-1 Audio Layer III";

                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// File extension
        /// </summary>
        public string FileExtension
        {
            get
            {
                switch (this._value)
                {
                    case 0:
                        return "undefined";

                    case 1:
                        return "mp3";

                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        /// <summary>
        /// MIME code
        /// </summary>
        public string MimeCode
        {
            get
            {
                switch (this._value)
                {
                    case 0:
                        return "undefined";

                    case 1:
                        return "audio/mpeg";

                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }

        #region Equality members

        /// <summary>
        /// Compares the stored byte. The instance Equals and both operators route through this one
        /// rule.
        /// </summary>
        private static bool Equals(AudioType a, AudioType b) => a._value == b._value;

        /// <inheritdoc />
        public bool Equals(AudioType other) => Equals(this, other);

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A null object never equals a value type.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is AudioType && Equals(this, (AudioType)obj);
        }

        public static bool operator ==(AudioType first, AudioType second) => Equals(first, second);

        public static bool operator !=(AudioType first, AudioType second) => !Equals(first, second);

        /// <inheritdoc />
        public override int GetHashCode() => this._value.GetHashCode();

        #endregion

        /// <summary>
        /// 'No audio' value
        /// </summary>
        public static AudioType Undefined => AudioType._undefined;

        /// <summary>
        /// MP3
        /// </summary>
        public static AudioType Mp3 => _mp3;

        /// <summary>
        /// Parses <see cref="AudioType"/> from validation string
        /// <para>Validation string must contain an extension, i.e. instead of "audio_filename" must be
        /// provided "audio_filename_with_extension". In case the name of file (i.e. its extension)
        /// is not recognized as valid type of audio, <see cref="AudioType.Undefined"/> will be returned.</para>
        /// </summary>
        /// <param name="filename">Name of file (with extension) that defines the audio type</param>
        /// <returns>Appropriate <see cref="AudioType"/> for provided validation string</returns>
        public static AudioType ParseFromFilenameWithExtension(string filename)
        {
            // Only null throws. An empty string falls through and returns Undefined.
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }

            // Path.GetExtension returns an empty string when there is no dot, as for 'mp3', and
            // the whole input is then used as the extension. In .NET Framework it throws
            // ArgumentException on invalid path characters.
            string extension = Path.GetExtension(filename);

            // In case 'extension' wasn't found, the 'filename' represents raw extension
            if (extension == string.Empty)
            {
                extension = filename;
            }

            // Trim possible '.' at the beginning
            extension = extension.TrimStart(new[] { '.' }).ToLowerInvariant().Trim();

            // Case and surrounding whitespace are ignored, so '.MP3', 'song.Mp3' and ' mp3' all
            // give Mp3.
            if (string.Equals(extension, AudioType.Mp3.FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                return AudioType.Mp3;
            }

            // In case the extension was not recognized as valid audio file,
            // it means that it is not an audio file
            return Undefined;
        }
    }
}
