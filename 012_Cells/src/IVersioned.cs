/*
 * Contract that returns a cfu revision and a uint version and sets the revision from a uint.
 */
using System;

[li]
internal interface IVersioned
{
    cfu GetRevision();

    uint Version();

    void SetRevision(uint val);
}
