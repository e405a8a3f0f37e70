using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Cad.CadTables
{
    /// <summary>
    /// Represent an implementation of AcDbSymbolTable group code for all symbol groups tables
    /// </summary>
    [ComVisible(false)]
    public class CadSymbolTableGroupCodes : CadOwnedObjectBase, System.ICloneable
    {
        #region Varaiables

        /// <summary>
        /// False from construction until Init is called. Nothing here resets it, and Clone carries
        /// it over.
        /// </summary>
        private bool _isInit;

        /// <summary>
        /// Nullable so that a table without the optional group 70 can be told apart from one that
        /// stores zero.
        /// </summary>
        private short? _maxTableEntriesCount;

        private List<CadCodeValue> _symbolTableParameters;

        private string _subcass;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadSymbolTableGroupCodes"/> class.
        /// </summary>
        public CadSymbolTableGroupCodes()
        {
            _isInit = false;
            // Created here so that Clone can add straight into the new instance's list. Clone also
            // enumerates this list, so it must not be set to null before cloning.
            SymbolTableParameters = new List<CadCodeValue>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the is init.
        /// </summary>
        public bool IsInit
        {
            get { return _isInit; }
        }

        /// <summary>
        /// Gets or sets the maximum table entries count.
        /// </summary>
        /// <remarks>The maximum number of entries in the table. Present only in AutoCAD Release 14 drawing file. Optional.</remarks>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbSymbolTable")]
        public short? MaxTableEntriesCount
        {
            get { return _maxTableEntriesCount; }
            set { _maxTableEntriesCount = value; }
        }
        /// <summary>
        /// Gets or sets the symbol table parameters.
        /// </summary>
        public List<CadCodeValue> SymbolTableParameters
        {
            get { return _symbolTableParameters; }
            set { _symbolTableParameters = value; }
        }

        /// <summary>
        /// Gets or sets the subclass.
        /// </summary>
        public string SubClass
        {
            get { return _subcass; }
            set { _subcass = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// A null subclass name and an empty one both count as absent.
        /// </summary>
        internal bool HasSubClass()
        {
            return !string.IsNullOrEmpty(SubClass);
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            _isInit = true;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            CadCodeValue matrixItem;
            // The copy keeps the same handle and owner handles, so it points at the same owners as
            // the source.
            CadSymbolTableGroupCodes group = new CadSymbolTableGroupCodes
                {
                    ObjectHandle = this.ObjectHandle
                    , HardOwner = this.HardOwner
                    , MaxTableEntriesCount = MaxTableEntriesCount
                };
            // Init only sets the flag, so calling it here gives the copy the source's state.
            if (IsInit)
                group.Init();

            group.SoftOwner = this.SoftOwner;
            group.SubClass = this.SubClass;

            // The copy gets its own list in the same order, so later changes to either list don't
            // reach the other. The entries are added as they are.
            foreach (var item in this.SymbolTableParameters)
            {
                matrixItem = item;
                group.SymbolTableParameters.Add(matrixItem);
            }

            // For each application key, the copy gets its own list and a fresh CadApplicationCodes
            // under the same name. The check keeps a key from being added twice if the new
            // container already holds it. The codes inside are added as they are.
            foreach(var key in ApplicationCodesContainer.Codes.Keys)
            {
                if(!group.ApplicationCodesContainer.Codes.ContainsKey(key))
                {
                    group.ApplicationCodesContainer.Codes.Add(key, new List<CadApplicationCodes>());
                }

                CadApplicationCodes applicationCodes;
                foreach(var item in ApplicationCodesContainer.Codes[key])
                {
                    applicationCodes = new CadApplicationCodes(item.Name);
                    foreach (var code in item.CodesList)
                    {
                        applicationCodes.CodesList.Add(code);
                    }
                    group.ApplicationCodesContainer.Codes[key].Add(applicationCodes);

                }
            }

            return group;
        }
        #endregion
    }
}
