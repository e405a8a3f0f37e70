/*
 * A Handler that always reports itself enabled and verbose and writes both ordinary messages and
 * detail messages, unchanged, to standard output, one line each.
 */
using System;
using Aspose.GlobalCS;
using Aspose.GlobalCS.Text;

namespace Aspose.Drawing
{
    internal sealed class ConsoleLogger : Handler
    {
        public ConsoleLogger()
        {
        }

        public bool IsEnabled
        {
            get { return true; }
        }

        public bool IsVerbose
        {
            get { return true; }
        }

        public void WriteMessage(string message)
        {
            System.Console.Out.WriteLine(message);
        }

        public void WriteDetail(string message)
        {
            System.Console.Out.WriteLine(message);
        }
    }
}
