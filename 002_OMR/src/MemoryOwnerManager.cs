/*
 * Wraps a pooled MemoryOwner<byte> as a MemoryManager<byte> so its bytes can be handed out as
 * Memory<byte>. GetSpan returns the first Length bytes until disposal, after which it throws
 * ObjectDisposedException. Pinning is not supported, and Unpin does nothing.
 */
using System;
using System.Buffers;
using CommunityToolkit.HighPerformance.Buffers;

internal sealed class MemoryOwnerManager : MemoryManager<byte>
{
    private MemoryOwner<byte> _resource;

    private readonly int _length;

    private bool _isExpired;

    internal MemoryOwnerManager(MemoryOwner<byte> resource)
    {
        _resource = resource;
        // The length is captured once, so every span covers exactly the owner's length at
        // construction.
        _length = resource.Length;
    }

    public override Span<byte> GetSpan()
    {
        if (_isExpired)
        {
            throw new ObjectDisposedException(StringResolver.Lookup(-1098455294));
        }

        return _resource.Memory.Span.Slice(0, _length);
    }

    public override MemoryHandle Pin(int elementIndex = 0)
    {
        throw new NotSupportedException(StringResolver.Lookup(-1098455274));
    }

    public override void Unpin()
    {
    }

    /// <summary>
    /// A second Dispose returns at once. The owner is released only when disposing is true, and the
    /// expired flag is set in either case.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_isExpired)
        {
            return;
        }

        if (disposing)
        {
            _resource.Dispose();
        }

        _isExpired = true;
    }
}
