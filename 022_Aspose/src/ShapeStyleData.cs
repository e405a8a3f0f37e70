/*
 * Subclass of PlaceholderThree holding a scale, an enabled flag and an initially empty hashtable.
 */
using System.Collections;

#pragma warning disable 108

internal sealed class ShapeStyleData : PlaceholderThree
{
    float scale;

    bool isEnabled;

    Hashtable entries = new Hashtable();
}

#pragma warning restore 108
