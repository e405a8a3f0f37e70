/*
 * Keeps a two-way mapping between names and integer codes, in which one name can carry several
 * codes and one code can be shared by several names. Register fills both tables. Lookups return
 * the first entry or the whole set, and fall back to code 0 or a default name from the string
 * table.
 */
namespace Aspose.Drawing.Imaging
{
    using System.Collections;

    internal abstract class SymbolTable
    {
        #region variable

        private Hashtable codesByName;
        private Hashtable namesByCode;

        #endregion

        #region constructor

        public SymbolTable()
        {
            this.codesByName = new Hashtable();
            this.namesByCode = new Hashtable();
        }

        #endregion

        #region Methods
        public virtual int GetCode(string name)
        {
            if (this.codesByName.ContainsKey(name))
            {
                // Returns the name's first registered code. Unknown names give 0, which cannot be
                // told apart from a real code 0.
                return ((int[])this.codesByName[name])[0];
            }
            return 0;
        }

        public virtual int[] GetCodes(string name)
        {
            if (this.codesByName.ContainsKey(name))
            {
                // The stored array itself is returned, so changes the caller makes alter the
                // table.
                return (int[])this.codesByName[name];
            }
            return new int[1] { 0 };
        }

        public virtual string GetName(int code)
        {
            if (this.namesByCode.ContainsKey(code))
            {
                return (string)((ArrayList)this.namesByCode[code])[0];
            }
            return StringTable.Get(2013315811);
        }

        public virtual string[] GetNames(int code)
        {
            if (this.namesByCode.ContainsKey(code))
            {
                return (string[])((ArrayList)this.namesByCode[code]).ToArray(typeof(string));
            }
            return new string[1] { StringTable.Get(2013315811) };
        }

        internal void Register(string name, int[] codes)
        {
            // Registering a name again replaces its code array, but the name is appended again to
            // each code's list, so GetNames still shows the earlier entries.
            this.codesByName[name] = codes;
            foreach (int code in codes)
            {
                if (!this.namesByCode.ContainsKey(code))
                {
                    this.namesByCode.Add(code, new ArrayList());
                }
                ((ArrayList)this.namesByCode[code]).Add(name);
            }
        }

        internal int[] GetAllKeys()
        {
            ArrayList keys = new ArrayList();

            // Codes come out in Hashtable enumeration order, which is unspecified.
            foreach (int index in this.namesByCode.Keys) keys.Add(index);

            return (int[])keys.ToArray(typeof(int));
        }

        #endregion

    }
}
