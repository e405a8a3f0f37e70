// Example host of 028: builds its service collection and applies the vendor licences at start-up, printing what happens.
using System;
using System.Diagnostics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RALVAVEX.ImportDLL;

namespace RegisterImportDLLExample
{
    class Program
    {
        static int Main(string[] args)
        {
            IConfiguration configuration = new ConfigurationBuilder().Build();
            IServiceCollection services = new ServiceCollection();
            try
            {
                services.RegisterImportDLLService(configuration);
                Console.WriteLine("Licences applied; {0} services registered.", services.Count);
                return 0;
            }
            catch (Exception e)
            {
                // The frame that threw names the licence that was refused.
                var frame = new StackTrace(e).GetFrame(0).GetMethod();
                Console.WriteLine("RegisterImportDLLService stopped in {0}.{1}: {2}: {3}",
                    frame.DeclaringType.FullName, frame.Name, e.GetType().FullName, e.Message);
                return 1;
            }
        }
    }
}
