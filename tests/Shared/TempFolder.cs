using System;
using System.IO;

namespace EnterpriseApplications.Tests.Shared
{
    /// <summary>
    /// A folder of the tests' own under the temp folder, removed with what it holds when the tests are done.
    /// </summary>
    public class TempFolder : IDisposable
    {
        public readonly string Dir;

        public TempFolder(string name)
        {
            Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public string In(string name)
        {
            return Path.Combine(Dir, name);
        }

        /// <summary>
        /// A fresh output folder for one test.
        /// </summary>
        public virtual string NewOut()
        {
            return Directory.CreateDirectory(In("out-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
