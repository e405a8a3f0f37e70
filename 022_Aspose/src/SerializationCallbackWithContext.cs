/*
 * Like SerializationCallback, but it also receives an OperationResult argument.
 */
using System;
using System.Runtime.Serialization;

internal delegate void SerializationCallbackWithContext(Object value, StreamingContext context, OperationResult result);
