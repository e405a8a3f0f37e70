// Stand-in for the workflow engine's entry point: holds the engine built from the configuration file.
using System.IO;
using System.Xml;

namespace Aspose.Workflow.Engine
{
    public class EngineManager
    {
        private static readonly EngineManager instance = new EngineManager();
        private IEngine engine;
        private string engineConfFile;

        public static EngineManager Instance
        {
            get { return instance; }
        }

        public IEngine Engine
        {
            get { return engine; }
        }

        // Reads the configuration (users, packages, processes) and starts a new engine with it; configured again from the same file, the running engine is kept.
        public void Configure(string confFile)
        {
            if (engine != null && confFile == engineConfFile)
                return;
            XmlDocument doc = new XmlDocument();
            using (Stream s = File.OpenRead(confFile))
            {
                doc.Load(s);
            }
            engine = new MemoryEngine(doc.DocumentElement);
            engineConfFile = confFile;
        }
    }
}
