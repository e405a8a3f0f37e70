/*
 * Loads a GLB stream into a GlbImage, with strict or skipped validation chosen from the load
 * options. The static constructor registers this loader's entry with HandlerRegistry2 before first
 * use, and Load passes the same code 16 back to the registry.
 */
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Validation;

    internal sealed class GlbImageLoader2 : IImageLoader2
    {
        static GlbImageLoader2()
        {
            HandlerRegistry2.RegisterEntry(16, 22223, 33, 358088702);
        }

        private string _description = ResourceStrings2.GetString(-923351510);

        public GlbImageLoader2()
        {
        }

        public Image Load(StreamContainer stream, LoadOptions loadOptions)
        {
            HandlerRegistry2.DisposeStream<GlbImage>(stream, 16);
            ValidationMode mode = ValidationMode.Strict;
            // Any other option type, including null, keeps strict validation and leaves the
            // tangent setting untouched.
            GltfLoadOptions options = loadOptions as GltfLoadOptions;
            if (options != null)
            {
                mode = options.SkipValidation ? ValidationMode.Skip : ValidationMode.Strict;
                TangentSettings.SetSkipCalculation(options.SkipTangentsCalculation);
            }

            GlbData data = GlbData.Load(stream.Stream, (ReadSettings)mode);
            GlbImage image = new GlbImage();
            return image.FromData(data);
        }
    }
