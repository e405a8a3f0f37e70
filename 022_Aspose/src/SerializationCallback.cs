/*
 * Callback that receives an object together with its StreamingContext.
 */
using System;
using System.Runtime.Serialization;

internal delegate void SerializationCallback(Object value, StreamingContext context);
