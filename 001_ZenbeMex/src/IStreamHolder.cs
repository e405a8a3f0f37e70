/*
 * Contract that imports nodes, reports whether it is finished, and exposes an output Stream.
 */
using System.IO;

internal interface IStreamHolder
{
  void ImportNodes();

  bool IsFinished();

  Stream OutputStream();
}
