/*
 * Attribute usable on any target; its constructors take no note or one note and keep no state.
 */
using System;

[global::System.AttributeUsage(global::System.AttributeTargets.All)]
public sealed class PortingNoteAttribute : global::System.Attribute
{
    public PortingNoteAttribute() { }
    public PortingNoteAttribute(string? note) { }
}
