/*
 * Abstract base, derived from StreamBase, that keeps a source provider, a MemoryBudget and an
 * ImageRegion, with static factories that pick a concrete subclass. The constructor requires a
 * non-null source, which subclasses read back through GetSource. The mode factories map Processing
 * and Encoding to subclasses built without a source, and None to null. The source factories choose
 * by the runtime type of the source, and the legacy pair maps a smaller set of types.
 */
using System;
using System.Runtime.CompilerServices;

namespace Aspose.Drawing
{
    internal abstract class CodecBase2 : StreamBase, IDataSourceHolder
    {
        private MemoryBudget filter;
        private ImageRegion options;
        private readonly ProviderBase source;

        protected CodecBase2(ProviderBase source)
        {
            // Rejecting a null source here means GetSource never returns null.
            if (source == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(-1405853724));
            }
            this.source = source;
        }

        [SpecialName]
        public MemoryBudget Filter()
        {
            return filter;
        }

        [SpecialName]
        public void Filter(MemoryBudget value)
        {
            filter = value;
        }

        public ImageRegion Options()
        {
            return options;
        }

        public void Options(ImageRegion value)
        {
            options = value;
        }

        protected ProviderBase GetSource()
        {
            return source;
        }

        public static CodecBase2 CreateFromMode(BoundaryMode mode)
        {
            return mode switch
            {
                BoundaryMode.Processing => new BoxBlurKernel(),
                BoundaryMode.Encoding => new OnesMatrixFilter(),
                BoundaryMode.None => null,
                _ => throw new ArgumentException(ResourceStrings.GetString(-1405853717)),
            };
        }

        public static CodecBase2 CreateFromSource(ProviderBase source)
        {
            // Arms are tested from top to bottom and the first matching type wins, so an object
            // that matches several of these types gets the earliest arm. A null source matches no
            // type pattern, falls to the discard arm, and throws ArgumentException. The first two
            // arms do not pass the source on.
            return source switch
            {
                DefaultSink => new BoxBlurKernel(),
                DefaultSession => new OnesMatrixFilter(),
                As => new xs(source),
                Fs => new Bs(source),
                IMutable => new ConvolutionFilter(source),
                FilterSettings => new BilateralFilter(source),
                Us => new Hs(source),
                ProcessorSettings => new PercentileStretch(source),
                CodecSettings => new XM(source),
                LayerSurface => new BlendCompositor(source),
                FilterSource => new ImageFilter(source),
                _ => throw new ArgumentException(ResourceStrings.GetString(-1405853945)),
            };
        }

        public static CodecBase2 CreateLegacyFromMode(BoundaryMode mode)
        {
            return mode switch
            {
                BoundaryMode.Processing => new AM(),
                BoundaryMode.Encoding => new UniformKernel(),
                BoundaryMode.None => null,
                _ => throw new ArgumentException(ResourceStrings.GetString(-1405853717)),
            };
        }

        public static CodecBase2 CreateLegacyFromSource(ProviderBase source)
        {
            // Only six source types are mapped here, so a LayerSurface, a FilterSource or any
            // other type throws ArgumentException.
            return source switch
            {
                DefaultSink => new AM(),
                DefaultSession => new UniformKernel(),
                As => new ks(source),
                Fs => new bs(source),
                IMutable => new ts(source),
                FilterSettings => new LM(source),
                _ => throw new ArgumentException(ResourceStrings.GetString(-1405853945)),
            };
        }
    }
}
