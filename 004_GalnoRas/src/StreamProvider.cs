/*
 * Delegate that returns a Stream for a given Resource.
 */
using System.IO;
using GalnoRas.Viewer.Results;

internal delegate Stream StreamProvider(Resource resource);
