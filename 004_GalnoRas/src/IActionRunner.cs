/*
 * Runs a named operation on a metadata source and reports through a callback that takes a string
 * and a list of owners.
 */
using System;
using System.Collections.Generic;

internal interface IActionRunner
{
    void Run(string name, IMetadataSource source, Action<string, IList<OwnerInfo>> callback);
}
