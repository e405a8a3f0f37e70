/*
 * Logging callback that takes a sender, the message text and an extra state object.
 */
using System;

internal delegate void LogCallback(Object sender, String message, Object state);
