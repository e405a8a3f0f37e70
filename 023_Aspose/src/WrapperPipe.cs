/*
 * StreamPipeline variant whose Wrap step puts each stream inside a private InnerWrapper. The
 * wrapper gets options read from field b through a FilterParameters cast. InnerWrapper overrides
 * quiFd only to forward the call to d.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

[ArrayLayout(ClassKind.Sealed)]
internal sealed class WrapperPipe : StreamPipeline
{
    public WrapperPipe(CompressionOptions options, int bufferSize, int chunkSize)
    : base(options, bufferSize, chunkSize)
    {
    }

    [ConstructorMarker]
    protected WrapperPipe()
    {
    }

    protected override StreamLike Wrap(StreamLike stream) => new WrapperPipe.InnerWrapper(stream, ((FilterParameters)this).b);

    [ArrayLayout(ClassKind.Sealed)]
    private sealed class InnerWrapper : WrapperBase3<StreamLike>
    {
        public InnerWrapper(StreamLike stream, CompressionOptions options)
        : base(stream, options)
        {
        }

        public override void quiFd()
        {
            this.d.quiFd();
        }
    }
}
