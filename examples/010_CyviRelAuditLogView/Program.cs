// Example for 010_CyviRelAuditLogView: plays the vault client. It opens the event list of an event log XML and the
// list the server returns for a filter, with a stand-in vault that answers from the same log.
// Usage: AuditLogViewExample.exe [events.xml] [filter JSON] [culture] [access rights] [seconds before closing, 0 = on close]
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using CyviRel.AuditLogView;

namespace AuditLogViewExample
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "events.xml");
            string filter = args.Length > 1 ? args[1] : "{\"Object\":{\"ObjTypeID\":0,\"ObjID\":42}}";
            string culture = args.Length > 2 ? args[2] : "en-US";
            int rights = args.Length > 3 ? int.Parse(args[3]) : 2 | 256;
            int seconds = args.Length > 4 ? int.Parse(args[4]) : 0;

            string xml = File.ReadAllText(file);
            EventLogVault vault = new EventLogVault(XDocument.Parse(xml).Root, rights);
            AuditLogView view = new AuditLogView();

            try
            {
                view.ShowNewList(vault, xml);
                Console.WriteLine("ShowNewList: the list of " + file + " is open");
                view.ShowNewListFilter(vault, filter, culture);
                Console.WriteLine("ShowNewListFilter: the list for " + filter + " is open");
            }
            catch(Exception e)
            {
                Console.WriteLine("Refused: " + e.Message);
                view.Dispose();
                return 1;
            }

            DateTime end = seconds > 0 ? DateTime.Now.AddSeconds(seconds) : DateTime.MaxValue;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                if(DateTime.Now >= end)
                {
                    view.Dispose();
                }

                if(Application.OpenForms.Count == 0)
                {
                    Application.ExitThread();
                }
            };
            timer.Start();
            Application.Run();

            view.Dispose();
            return 0;
        }
    }
}
