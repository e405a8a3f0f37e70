/*
 * Builds an InvalidStateException whose message has the source object's location and the method
 * name appended by PathSegment2.
 */
using System;

internal partial class InvalidStateException : InvalidOperationException
{
  internal static InvalidStateException CreateException(IXmlPosition sourceObj, string methodName, string message)
  {
    message = PathSegment2.AppendLocation(sourceObj, methodName, message);
    return new InvalidStateException(message);
  }
}
