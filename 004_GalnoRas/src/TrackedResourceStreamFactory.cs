/*
 * Decorator over another IResourceStreamFactory that forwards every call unchanged and, when a
 * resource stream is released, reports its length through the ProgressReporter base before passing
 * the release on.
 */
using System;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

/// <summary>
///     Wraps a resource stream factory to track resource stream length
/// </summary>
internal sealed class TrackedResourceStreamFactory : ProgressReporter, IResourceStreamFactory
{
    #region Fields

    /// <summary>
    /// The wrapped factory that receives every call.
    /// </summary>
    private readonly IResourceStreamFactory m_client;

    #endregion

    #region Constructor

    public TrackedResourceStreamFactory(IResourceStreamFactory resourceStreamFactory, Action<long> action) : base(action)
    {
        m_client = resourceStreamFactory;
    }

    #endregion

    #region Methods

    public Stream CreateResourceStream(int pageNumber, Resource resource)
    {
        return m_client.CreateResourceStream(pageNumber, resource);
    }

    public string CreateResourceUrl(int pageNumber, Resource resource)
    {
        return m_client.CreateResourceUrl(pageNumber, resource);
    }

    public void ReleaseResourceStream(int pageNumber, Resource resource, Stream resourceStream)
    {
        // Length is read before the inner factory handles the release; a stream without a known
        // length makes Stream.Length throw NotSupportedException, which stops the release.
        Report(resourceStream.Length);
        m_client.ReleaseResourceStream(pageNumber, resource, resourceStream);
    }

    #endregion
}
