using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Video
{
    [ComVisible(false)]
    public partial class TelraraRootPackage : RootMetadataPackage, IXmp
    {
        /// <summary>
        /// Registers a preview handler over the raw stream, then two named factories. The keys
        /// "Xmp" and "Telrara" must match the ones the XmpPackage and TelraraPackage getters read.
        /// </summary>
        internal TelraraRootPackage(System.IO.Stream stream)
            : base(stream)
        {
            GetPreviewData().Add(new TelraraXmpHandler(stream));
            AddPropertyFactory("Xmp", ReadXmpPackage, false);
            AddPropertyFactory("Telrara", ReadTelraraPackage, true);
        }

        /// <summary>
        /// Reports the TELRARA format with MIME type "video/x-ms-telrara".
        /// </summary>
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Telrara, "video/x-ms-telrara", GetFileExtension());
        }  

        /// <summary>
        /// Gets the telrara package.
        /// </summary>
        public TelraraPackage TelraraPackage
        {
            // The "Telrara" key must stay in step with the factory registered in the constructor.
            get { return GetValue("Telrara").ToClass<TelraraPackage>(); }
        }

        /// <summary>
        /// Reads through GetContentStream() rather than the stream passed to the constructor.
        /// </summary>
        private TelraraPackage ReadTelraraPackage()
        {
            var telraraStream = new TelraraXmpHandler(GetContentStream());
            return telraraStream.GetTelraraPackage();
        }

        /// <summary>
        /// Gets the XMP package.
        /// </summary>
        public XmpPacketWrapper XmpPackage
        {
            get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
        }

        /// <summary>
        /// Copies codec and stream entries into the target as new objects, so the two packages
        /// share no entry instances. Precondition: package is an TelraraRootPackage, because the result
        /// of the "as" cast is used without a null check.
        /// </summary>
        internal override void CopyTo2(MetadataPackage package)
        {
            var otherRootPackage = package as TelraraRootPackage;
            var otherTelraraPackage = otherRootPackage.TelraraPackage;
            // The target arrays are replaced and sized to the source, so anything the target held
            // before is dropped and index i matches on both sides.
            otherTelraraPackage.SetCodecInformation(new TelraraCodec[TelraraPackage.CodecInformation.Length]);
            otherTelraraPackage.SetStreamProperties(new TelraraBaseStreamProperty[TelraraPackage.StreamProperties.Length]);
            for (int index = 0; index < TelraraPackage.CodecInformation.Length; index++)
            {
                TelraraCodec telraraCodec = new TelraraCodec();
                telraraCodec.SetCodecType(TelraraPackage.CodecInformation[index].CodecType);
                telraraCodec.SetDescription(TelraraPackage.CodecInformation[index].Description);
                telraraCodec.SetInformation(TelraraPackage.CodecInformation[index].Information);
                telraraCodec.SetName(TelraraPackage.CodecInformation[index].Name);
                otherTelraraPackage.CodecInformation[index] = telraraCodec;
            }
            // An entry that is not audio is taken as video. Every stream property must be one of
            // these two types.
            for (int i = 0; i < TelraraPackage.StreamProperties.Length; i++)
            {
                TelraraAudioStreamProperty audio = TelraraPackage.StreamProperties[i] as TelraraAudioStreamProperty;
                if (audio != null)
                {
                    TelraraAudioStreamProperty telraraAudioStreamProperty = new TelraraAudioStreamProperty();
                    telraraAudioStreamProperty.SetBitsPerSample(audio.BitsPerSample);
                    telraraAudioStreamProperty.SetChannels(audio.Channels);
                    telraraAudioStreamProperty.SetFormatTag(audio.FormatTag);
                    telraraAudioStreamProperty.SetSamplesPerSecond(audio.SamplesPerSecond);
                    telraraAudioStreamProperty.SetStreamType(audio.StreamType);
                    telraraAudioStreamProperty.SetStreamNumber(audio.StreamNumber);
                    // The ulong? overloads of SetBitrate, SetAlternateBitrate and SetAverageBitrate set
                    // StartTime, EndTime and AverageTimePerFrame.
                    telraraAudioStreamProperty.SetBitrate(audio.StartTime);
                    telraraAudioStreamProperty.SetAlternateBitrate(audio.EndTime);
                    telraraAudioStreamProperty.SetAlternateBitrate(audio.AlternateBitrate);
                    telraraAudioStreamProperty.SetBitrate(audio.Bitrate);
                    telraraAudioStreamProperty.SetFlags(audio.Flags);
                    telraraAudioStreamProperty.SetLanguage(audio.Language);
                    telraraAudioStreamProperty.SetAverageBitrate(audio.AverageTimePerFrame);
                    telraraAudioStreamProperty.SetAverageBitrate(audio.AverageBitrate);
                    otherTelraraPackage.StreamProperties[i] = telraraAudioStreamProperty;
                }
                else
                {
                    var video = TelraraPackage.StreamProperties[i] as TelraraVideoStreamProperty;
                    TelraraVideoStreamProperty telraraVideoStreamProperty = new TelraraVideoStreamProperty();
                    telraraVideoStreamProperty.SetImageWidth(video.ImageWidth);
                    telraraVideoStreamProperty.SetImageHeight(video.ImageHeight);
                    telraraVideoStreamProperty.SetCompression(video.Compression);
                    telraraVideoStreamProperty.SetBitsPerPixels(video.BitsPerPixels);
                    telraraVideoStreamProperty.SetStreamType(video.StreamType);
                    telraraVideoStreamProperty.SetStreamNumber(video.StreamNumber);
                    // The ulong? overloads of SetBitrate, SetAlternateBitrate and SetAverageBitrate set
                    // StartTime, EndTime and AverageTimePerFrame.
                    telraraVideoStreamProperty.SetBitrate(video.StartTime);
                    telraraVideoStreamProperty.SetAlternateBitrate(video.EndTime);
                    telraraVideoStreamProperty.SetAlternateBitrate(video.AlternateBitrate);
                    telraraVideoStreamProperty.SetBitrate(video.Bitrate);
                    telraraVideoStreamProperty.SetFlags(video.Flags);
                    telraraVideoStreamProperty.SetLanguage(video.Language);
                    telraraVideoStreamProperty.SetAverageBitrate(video.AverageTimePerFrame);
                    telraraVideoStreamProperty.SetAverageBitrate(video.AverageBitrate);
                    otherTelraraPackage.StreamProperties[i] = telraraVideoStreamProperty;
                }
            }
            // The base copy runs only after the TELRARA arrays are filled in.
            base.CopyTo2(package);
        }
    }
}
