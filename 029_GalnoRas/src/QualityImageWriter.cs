/*
 * Writes the source payload to the page stream at options.Quality. When ResourceLoader.ReadFlagOne
 * returns true it saves the payload directly; otherwise it re-encodes it through
 * StreamFactory.WrapStream, using the text from ResourceLoader.ReadTextSetting.
 */
using System.IO;

    internal sealed class QualityImageWriter : JpgViewHandlerBase
    {
        private readonly ViewInfoLoader2 source;

        private ViewInfoLoader2 GetSource()
        {
            return source;
        }

        protected internal override void WritePageStream(int pageIndex, Stream stream)
        {
            if (ResourceLoader.ReadFlagOne())
            {
                GetSource().Payload().Save(stream, options.Quality);
            }
            else
            {
                using (BitmapEncoder image = StreamFactory.WrapStream(GetSource().Payload(), ResourceLoader.ReadTextSetting()))
                {
                    image.Save(stream, options.Quality);
                }
            }
        }
    }
