/*
 * Pairs a dependency reference, kept as a string, with an ownership flag; both start as null and
 * false and are read or written only through the two properties, which do no checks.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class AssocActionDependency
    {
        private bool isOwned;
        private string dependency;
        public bool IsOwned
        {
            get
            {
                return this.isOwned;
            }
            set
            {
                isOwned = value;
            }
        }
        public string Dependency
        {
            get
            {
                return this.dependency;
            }
            set
            {
                dependency = value;
            }
        }
    }
}
