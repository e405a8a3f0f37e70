/*
 * Builds the metadata root for an MP3 file. The constructor attaches preview readers and an XMP
 * hook to the shared content stream, then registers named property factories. Each public getter
 * reads one of those names back through GetValue. Sanitize removes whichever tag packages are
 * present and counts them. CopyTo2 rebuilds the tags on another MP3RootPackage before the base
 * copy runs. ParseMpegAudio logs any failure while scanning frames and rethrows it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Mpeg;
using GalnoRas.Metadata.Logging;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents Mp3 format metadata root package.
    /// </summary>
    [ComVisible(false)]
    public partial class MP3RootPackage : RootMetadataPackage, IXmp
    {
        internal MP3RootPackage(Stream stream) : base(stream)
        {
            // The XMP hook gets this package through Id3XmpAccessor, so XMP handling is tied to
            // this root rather than to a standalone reader.
            GetPreviewData().AddHook<XmpPacketWrapper>(new SerializableHook(new Id3XmpAccessor(this)));
            // Every reader is built over the same GetContentStream() instance. The cast on each
            // one picks the interface it is registered under.
            GetPreviewData().AddReader((IMetadataTag)new Lyrics3Handler(GetContentStream()));
            GetPreviewData().AddReader((IId3Source)new Id3v1Handler(GetContentStream()));
            GetPreviewData().AddReader((IId3Source)new Id3v2Reader(GetContentStream()));
            GetPreviewData().AddReader((IApeMetadata)new ApeTagReader(GetContentStream()));
           
            // The string names given here are the keys the property getters below pass to
            // GetValue. Renaming one on only one side makes that getter read a different,
            // unregistered key. Only MpegAudio is registered with true as the third argument.
            AddPropertyFactory("MpegAudio", () => { return ParseMpegAudio(); }, true);
            AddPropertyFactory("ID3V1", () => { return ParseId3V1(); }, false);
            AddPropertyFactory("ID3V2", () => { return ParseId3V2(); }, false);
            AddPropertyFactory("Lyrics", () => { return ParseLyrics(); }, false);
            AddPropertyFactory("Ape", () => { return ParseApe(); }, false);
            AddPropertyFactory("Xmp", () => { return ParseXmp(); }, false);
        }

        /// <summary>
        /// Gets the MP3 package of the current file.
        /// </summary>
        /// <value>
        /// MP3 package.
        /// </value>
        public MpegAudioPackage MpegAudioPackage
        {
            get
            {
                // Reads the value registered as "MpegAudio" and converts it with ToClass to
                // MpegAudioPackage.
                return GetValue("MpegAudio").ToClass<MpegAudioPackage>();
            }
        }

        /// <summary>
        /// Gets the ID3V1 package of the current file.
        /// </summary>
        /// <value>
        /// ID3V1 package.
        /// </value>
        public ID3V1Tag ID3V1
        {
            get
            {
                return GetValue("ID3V1").ToClass<ID3V1Tag>();
            }
        }

        /// <summary>
        /// Gets the ID3V2 package of the current file.
        /// </summary>
        /// <value>
        /// ID3V2 package.
        /// </value>
        public ID3V2Tag ID3V2
        {
            get
            {
                return GetValue("ID3V2").ToClass<ID3V2Tag>();
            }
        }

        /// <summary>
        /// Gets the Lyrics3V2 package of the current file.
        /// </summary>
        /// <value>
        /// Lyrics3V2 package.
        /// </value>
        public LyricsTag Lyrics3V2
        {
            get
            {
                // The key is "Lyrics", not "Lyrics3V2", to match the factory registered in the
                // constructor.
                return GetValue("Lyrics").ToClass<LyricsTag>();
            }
        }

        /// <summary>
        /// Gets the APE package of the current file.
        /// </summary>
        /// <value>
        /// APE package.
        /// </value>
        public ApePackage ApeV2
        {
            get
            {
                // Reads the "Ape" entry, which ParseApe supplies.
                return GetValue("Ape").ToClass<ApePackage>();
            }
        }

        /// <summary>
        /// Gets the XMP package.
        /// </summary>
        /// <value>The XMP package.</value>
        public XmpPacketWrapper XmpPackage
        {
            get
            {
                return GetValue("Xmp").ToClass<XmpPacketWrapper>();
            }
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(Common.FileFormat.Mp3, "audio/mpeg", GetFileExtension());
        }

        /// <summary>
        /// Cleans up metadata from the current file.
        /// </summary>
        /// <returns>
        /// The number of removed metadata packages.
        /// </returns>
        public override int Sanitize()
        {
            // Counts one for each tag package removed here. For example, a file with ID3v1 and
            // ID3v2 tags only gives 2 from this method, plus whatever base.Sanitize returns.
            int result = 0;
            if (Lyrics3V2 != null)
            {
                Lyrics3V2 = null;
                result++;
            }
            if (ID3V1 != null)
            {
                ID3V1 = null;
                result++;
            }
            if (ID3V2 != null)
            {
                ID3V2 = null;
                result++;
            }
            if (ApeV2 != null)
            {
                // APE is removed through RemoveApeV2 instead of by assigning null, unlike the
                // other three tags.
                RemoveApeV2();
                result++;
            }
            // The base count is added last, so the total covers both the format tags and whatever
            // the base class clears.
            return result + base.Sanitize();
        }

        internal override void CopyTo2(MetadataPackage package)
        {
            // The cast result is used without a null check below, so package must be an
            // MP3RootPackage whenever any tag is present.
            MP3RootPackage mp3Package = package as MP3RootPackage;
            if (ApeV2 != null)
            {
                // A new ApePackage is built from the source's items, so the target gets its own
                // package object.
                mp3Package.SetApeV2(new ApePackage(ApeV2.GetItems()));
            }
            if (Lyrics3V2 != null)
            {
                // Creates an empty LyricsTag on the target; the source lyrics fields are not
                // copied here. The same applies to the empty ID3V1Tag below.
                mp3Package.Lyrics3V2 = new LyricsTag(new LyricsField[0]);
            }
            if (ID3V1 != null)
            {
                mp3Package.ID3V1 = new ID3V1Tag();
            }
            if (ID3V2 != null)
            {
                // The target ID3v2 tag starts from the source's GetSource() with no frames. It is
                // then filled one property at a time through its setters.
                mp3Package.ID3V2 = new ID3V2Tag(ID3V2.GetSource(), new ID3V2TagFrame[0]);
                mp3Package.ID3V2.Album = ID3V2.Album;
                mp3Package.ID3V2.Artist = ID3V2.Artist;
                mp3Package.ID3V2.Band = ID3V2.Band;
                mp3Package.ID3V2.BitsPerMinute = ID3V2.BitsPerMinute;
                mp3Package.ID3V2.Composers = ID3V2.Composers;
                mp3Package.ID3V2.ContentType = ID3V2.ContentType;
                mp3Package.ID3V2.Copyright = ID3V2.Copyright;
                mp3Package.ID3V2.Date = ID3V2.Date;
                mp3Package.ID3V2.EncodedBy = ID3V2.EncodedBy;
                mp3Package.ID3V2.Publisher = ID3V2.Publisher;
                mp3Package.ID3V2.Time = ID3V2.Time;
                mp3Package.ID3V2.Title = ID3V2.Title;
                mp3Package.ID3V2.Subtitle = ID3V2.Subtitle;
                mp3Package.ID3V2.MusicalKey = ID3V2.MusicalKey;
                mp3Package.ID3V2.LengthInMilliseconds = ID3V2.LengthInMilliseconds;
                mp3Package.ID3V2.OriginalAlbum = ID3V2.OriginalAlbum;
                mp3Package.ID3V2.TrackNumber = ID3V2.TrackNumber;
                mp3Package.ID3V2.SizeInBytes = ID3V2.SizeInBytes;
                mp3Package.ID3V2.Isrc = ID3V2.Isrc;
                mp3Package.ID3V2.SoftwareHardware = ID3V2.SoftwareHardware;
                mp3Package.ID3V2.Year = ID3V2.Year;
                // Comment frames are rebuilt one by one from encoding, language, description and
                // text, so the target holds new frame objects. When the source Comments is null,
                // the target's Comments is left untouched.
                if (ID3V2.Comments != null)
                {
                    ID3V2CommentFrame[] Comments = new ID3V2CommentFrame[ID3V2.Comments.Length];
                    for (int i = 0; i < ID3V2.Comments.Length; i++)
                    {
                        Comments[i] = new ID3V2CommentFrame(
                            ID3V2.Comments[i].CommentEncoding,
                            ID3V2.Comments[i].Language,
                            ID3V2.Comments[i].ShortContentDescription,
                            ID3V2.Comments[i].Text
                            );
                    }
                    mp3Package.ID3V2.Comments = Comments;
                }
                // Picture frames are rebuilt from their five fields in the same way. A null source
                // array skips the assignment.
                if (ID3V2.AttachedPictures != null)
                {
                    ID3V2AttachedPictureFrame[] AttachedPictures = new ID3V2AttachedPictureFrame[ID3V2.AttachedPictures.Length];
                    for (int i = 0; i < ID3V2.AttachedPictures.Length; i++)
                    {
                        AttachedPictures[i] = new ID3V2AttachedPictureFrame(
                            ID3V2.AttachedPictures[i].DescriptionEncoding,
                            ID3V2.AttachedPictures[i].MimeType,
                            ID3V2.AttachedPictures[i].AttachedPictureType,
                            ID3V2.AttachedPictures[i].Description,
                            ID3V2.AttachedPictures[i].PictureData
                            );
                    }
                    mp3Package.ID3V2.AttachedPictures = AttachedPictures;
                }
            }
            // Base copying runs after the format-specific tags have been set on the target.
            base.CopyTo2(package);
        }

        /// <summary>
        /// Any failure while scanning frames is logged and rethrown as GalnoRasMetadataException,
        /// with the original kept as the inner exception. Callers never see the raw exception type.
        /// </summary>
        MpegAudioPackage ParseMpegAudio()
        {
            MpegAudioPackage result = null;
            try
            {
                // The scanner reads MPEG frames from the shared content stream.
                MpegFrameScanner scanner = new MpegFrameScanner(GetContentStream());
                result = scanner.MpegAudio();
            }
            catch (Exception ex)
            {
                var outEx = new GalnoRasMetadataException("Could not read Mpeg header", ex);
                // The wrapped exception is logged before it is thrown, so the failure is recorded
                // even if a caller catches it.
                Logging.Logging.LogError("Error: ", outEx);
                // Throws the new wrapper exception; the original exception, with its stack trace,
                // stays available as InnerException.
                throw outEx;
            }           
            return result;
        }
    }
}
