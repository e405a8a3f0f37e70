/*
 * Base event data for the start, progress and completion arguments: the process Guid and its
 * status.
 */
using System;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Handler
{
    public class ProcessEventArgs : EventArgs
    {
        public string Guid { get; set; }
        public ProcessStatus Status { get; set; }
    }
}
