/*
 * Holds settings for a render step: a text appender as source, annotation settings as target, and
 * start and end marker characters, each reachable through a getter and setter pair.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.CodeDom;

internal sealed class RenderContext3
{
    private ITextAppender source;
    private AnnotationSettings target;
    /// <summary>
    /// Markers default to '#' and '8' until their setters are called.
    /// </summary>
    private char startMarker = '#';
    private char endMarker = '8';

    public RenderContext3()
    {
    }

    internal ITextAppender Source2()
    {
        return source;
    }

    internal void Source2(ITextAppender value)
    {
        source = value;
    }

    internal AnnotationSettings Target()
    {
        return target;
    }

    internal void Target(AnnotationSettings value)
    {
        target = value;
    }

    internal char StartMarker()
    {
        return startMarker;
    }

    internal void StartMarker(char value)
    {
        startMarker = value;
    }

    internal char EndMarker2()
    {
        return endMarker;
    }

    internal void EndMarker2(char value)
    {
        endMarker = value;
    }
}
