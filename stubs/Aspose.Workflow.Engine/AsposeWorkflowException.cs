// Stand-in for the workflow engine's exception: what the engine throws when a call can't be done.
using System;

namespace Aspose.Workflow.Engine
{
    public class AsposeWorkflowException : Exception
    {
        public AsposeWorkflowException(string message) : base(message)
        {
        }
    }
}
