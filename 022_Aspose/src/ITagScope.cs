/*
 * Pushes and pops named tags, and each pop names the tag being closed.
 */
using System;

internal interface ITagScope {
    void PushTag(String tag);
    void PopTag(String tag);
}
