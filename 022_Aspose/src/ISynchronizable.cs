/*
 * Exposes a SyncRoot object, the conventional lock target for synchronizing access to the
 * implementer.
 */
using System;

internal interface ISynchronizable {
    Object SyncRoot {
        get;
    }
}
