using GalnoRas.Viewer.Results;

/// <summary>
/// Delegate that maps a Resource to a URL string.
/// </summary>
internal delegate string UrlResolver(Resource resource);
