/*
 * Result struct pairing a success flag with a message; its default value is false with a null
 * message.
 */
using System;

internal struct ParseResult {
    public Boolean Success;
    public String Message;
}
