namespace GalnoRas.Editor.HtmlCss.Resources.Audio
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents MP3 audio
    /// </summary>
    [ComVisible(false)]
    public sealed class Mp3Audio : IHtmlResource, IAuxDisposable, IDisposable, IEquatable<IHtmlResource>, IEquatable<Mp3Audio>
    {
        /// <summary>
        /// Original audio name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _name;

        /// <summary>
        /// Type of this current instance of MP3 audio
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly AudioType _audioType = AudioType.Mp3;

        /// <summary>
        /// Position of the <see cref="_binaryContent"/> where MP3 header/content is stored
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly long _streamOrigPosition;

        /// <summary>
        /// Base64-encoded MP3 content, computed from <see cref="_binaryContent"/> at first request
        /// and cached afterwards
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _base64TextContent;

        /// <summary>
        /// MP3 content passed as <see cref="Stream"/>, this is filled at constructor level
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Stream _binaryContent;

        /// <summary>
        /// Indicates whether this <see cref="Mp3Audio"/> is already disposed
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isDisposed;

        /// <summary>
        /// Occurs when this <see cref="Mp3Audio"/> is disposed
        /// </summary>
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public event EventHandler Disposed;

        /// <summary>
        /// Gets name of this <see cref="Mp3Audio"/>
        /// </summary>
        public string Name => this._name;

        /// <summary>
        /// Gets full name of this <see cref="Mp3Audio"/> along with proper file extension
        /// </summary>
        public string FilenameWithExtension => this._name + "." + this._audioType.FileExtension;

        /// <summary>
        /// Creates instance of this <see cref="Mp3Audio"/> class from name of file and binary content of the
        /// some MP3 content. This encapsulated object counts with "live" <seealso cref="Stream"/> that
        /// can be possibly closed at a caller level or freed by garbage collector (by unwise design).
        /// Anyway, just the source <paramref name="binaryContent"/> is returned as its
        /// <seealso cref="Mp3Audio.ByteContent"/> directly without additional guard efforts.
        /// This is decision of this library to rather free memory than taking care of source streams.
        /// In case you need other possible behavior, call <see cref="IHtmlResource.Dispose"/> at
        /// proper time.
        /// </summary>
        /// <param name="name">Name of MP3 audio. In case it is filename with extension, the extension wont be included
        /// to the name of stored MP3 audio (the <see cref="Mp3Audio.Name"/> member). Anyway,
        /// the extension is taken into the account when file extension is required (i.e. the
        /// <see cref="FilenameWithExtension"/>).</param>
        /// <param name="binaryContent">Binary content of MP3 audio</param>
        /// <exception cref="ArgumentException" />
        public Mp3Audio(string name, Stream binaryContent)
        {
            // Validate 'name'
            if (string.IsNullOrWhiteSpace(name))
            {
                // Null, empty and whitespace-only names are rejected before the stream is touched.
                throw new ArgumentException("Name of MP3 content cannot be empty", "name");
            }

            // Validate 'binaryContent'
            StreamValidator.Validate(binaryContent, true);

            // Validate binary content
            this._streamOrigPosition = binaryContent.Position;

            // Three bytes cover both header tests. The start position is recorded before reading,
            // and the content is taken from that position onwards, not from byte 0.
            ByteBufferReader preloadedFontable = new ByteBufferReader(binaryContent, 3);
            byte[] binaryContentPreamble = preloadedFontable.ReadBytes(3);

            // Back off the stream's position
            binaryContent.Position = this._streamOrigPosition;

            // Verify whether content of stream is MP3 content
            if (!Validate(binaryContentPreamble))
            {
                // The position was already restored, so on failure the caller's stream is left
                // where it was and is not disposed.
                throw new ArgumentException("Binary content is not a MP3 content", "binaryContent");
            }

            // Everything is right, we can 'commit' this MP3 audio
            this._name = Path.GetFileNameWithoutExtension(name);
            // The stream is kept, not copied; Dispose disposes it. The name loses its extension,
            // so 'track.mp3' becomes 'track', and FilenameWithExtension adds '.mp3' back.
            this._binaryContent = binaryContent;
        }

        /// <summary>
        /// Checks whether given binary content is MP3 content. The position of the stream is restored
        /// after the check.
        /// </summary>
        /// <param name="binaryContent">Binary content to be verified</param>
        /// <returns><c>true</c> when <paramref name="binaryContent"/> is MP3 content, <c>false</c> otherwise</returns>
        public static bool IsValid(Stream binaryContent)
        {
            // Whether or not the content is MP3, the stream ends at the position it had on entry.
            StreamValidator.Validate(binaryContent, true);

            // Remember initial position of the stream
            long originalStreamPosition = binaryContent.Position;

            ByteBufferReader headerReader = new ByteBufferReader(binaryContent, 3);
            byte[] header = headerReader.ReadBytes(3);

            // Set position of the stream to its original value
            binaryContent.Position = originalStreamPosition;

            return Validate(header);
        }

        /// <summary>
        /// Reads indexes 0 to 2, so callers pass the three header bytes read above.
        /// </summary>
        private static bool Validate(byte[] binaryContent)
        {
            // MPEG audio frame starts with a frame sync
            if (binaryContent[0] == 0xFF && (binaryContent[1] >> 4) == 0x0F)
            {
                // Frame sync: the first byte is all ones and so is the high half of the second
                // byte, as in FF FB.
                return true;
            }

            // Otherwise the content may start with an 'ID3' tag
            return binaryContent[0] == 0x49 && binaryContent[1] == 0x44 && binaryContent[2] == 0x33;
        }

        /// <summary>
        /// Gets <see cref="IHtmlResource.Type">type</see> of this of this <see cref="Mp3Audio"/>
        /// </summary>
        IResourceType IHtmlResource.Type => this._audioType;

        /// <summary>
        /// Gets type of this <see cref="Mp3Audio"/>
        /// </summary>
        public AudioType Type => this._audioType;

        /// <summary>
        /// Gets binary content of this <see cref="Mp3Audio"/> encapsulated in raw <seealso cref="Stream"/>. This
        /// encapsulated object counts with "live" <seealso cref="Stream"/> that can be possibly closed at a
        /// caller level or freed by garbage collector (by unwise design). Anyway, just the source
        /// <see cref="Mp3Audio._binaryContent"/> is returned as its <seealso cref="Mp3Audio.ByteContent"/>
        /// directly without additional guard efforts. This is decision of this library to rather free memory
        /// than taking care of source streams. In case you need other possible behavior, call
        /// <see cref="IHtmlResource.Dispose"/> at proper time.
        /// </summary>
        public Stream ByteContent
        {
            get
            {
                // Guard
                if (this._isDisposed)
                {
                    // Every access rewinds to the recorded start, so callers get the whole content
                    // even after an earlier read moved the position.
                    throw new ObjectDisposedException("Mp3Audio");
                }

                // Set up byte content position record
                this._binaryContent.Position = this._streamOrigPosition;

                // The stored stream itself is returned, not a copy; reading it moves the shared
                // position.
                return this._binaryContent;
            }
        }

        /// <summary>
        /// Gets Base64-encoded string representing this <see cref="Mp3Audio"/>
        /// </summary>
        public string TextContent
        {
            get
            {
                // Guard
                if (this._isDisposed)
                {
                    throw new ObjectDisposedException("Mp3Audio");
                }

                // Return Base64 content computed earlier
                if (this._base64TextContent != null)
                {
                    // Cached after the first call; Dispose clears the cache.
                    return this._base64TextContent;
                }

                // Ensure that associated MP3 is in Base-64 and store the string
                this._binaryContent.Position = this._streamOrigPosition;
                // Encoding reads the stream forward, hence the rewind both before and after it.
                this._base64TextContent = DataUriHelper.EncodeToBase64(this._binaryContent, true);

                // Set up byte content position record
                this._binaryContent.Position = this._streamOrigPosition;

                return this._base64TextContent;
            }
        }

        /// <summary>
        /// Saves this <see cref="Mp3Audio"/> into file
        /// </summary>
        /// <param name="fullPathToFile">Full path to the file this <see cref="Mp3Audio"/> should be saved to</param>
        public void Save(string fullPathToFile)
        {
            // Guard
            if (this._isDisposed)
            {
                // Checked before File.Create, so a disposed instance does not create or truncate
                // the target file.
                throw new ObjectDisposedException("Mp3Audio");
            }

            // Create the file we need to save the content into
            using (FileStream fontFile = File.Create(fullPathToFile))
            {
                // Set up byte content position record
                this._binaryContent.Position = this._streamOrigPosition;

                // Copy binary content from source stream to the file stream
                StreamUtilities.CopyStream(this._binaryContent, fontFile, true);
            }
        }

        #region Equality members

        /// <inheritdoc />
        public bool Equals(IHtmlResource other) => ReferenceEquals(this, other);

        /// <inheritdoc />
        public bool Equals(Mp3Audio other) => ReferenceEquals(this, other);

        #endregion

        /// <summary>
        /// After calling this method this <see cref="Mp3Audio"/> instance becomes unusable, its member retrieval
        /// will throw <see cref="ObjectDisposedException"/>
        /// </summary>
        public void Dispose()
        {
            // Repeated calls return here, so the stream is disposed and Disposed is raised only
            // once.
            if (this._isDisposed)
            {
                return;
            }

            // Dispose binary content
            this._binaryContent.Dispose();

            // Invalidate base-64-based content
            this._base64TextContent = null;

            // Set state flag
            this._isDisposed = true;

            // The handler is copied to a local so an unsubscribe between the check and the call
            // cannot cause a NullReferenceException. It is raised after the flag is set, so
            // handlers already see IsDisposed as true.
            EventHandler resentDisposedHandler = this.Disposed;
            resentDisposedHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets an indicator whether this <see cref="Mp3Audio"/> is disposed
        /// </summary>
        public bool IsDisposed => this._isDisposed;
    }
}
