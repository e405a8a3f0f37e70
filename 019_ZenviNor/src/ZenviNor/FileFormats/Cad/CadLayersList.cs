using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// List of Cad layers objects
    /// </summary>
	[ComVisible(false)]
    public class CadLayersList : NonGenericList, ICloneable, ICadStyleCollection
    {
        /// <summary>
        /// Lazily built cache of layer names. Null means it must be rebuilt from the layers list,
        /// and AddRange sets it back to null.
        /// </summary>
        private List<string> layerNames = null;
        /// <summary>
        /// Inner linear list of layers
        /// </summary>
        private readonly List<CadLayerTable> layers = null;
        /// <summary>
        /// Application codes Container 
        /// </summary>
        private CadApplicationCodesContainer applicationCodesContainer = null;
        /// <summary>
        /// Layer Symbol table Group Codes 
        /// </summary>
        private CadSymbolTableGroupCodes symbolTableGroupCodes = null;
        /// <summary>
        /// cache to set/get layers by name for better performance
        /// </summary>
        protected Dictionary<string, List<CadLayerTable>> layersByName = new Dictionary<string, List<CadLayerTable>>();
        /// <summary>
        /// CadLayersList
        /// </summary>
        public CadLayersList() : base(new List<CadLayerTable>())
        {
            // The base list is the same object, so layers added through either reference are seen
            // by both.
            this.layers = (List<CadLayerTable>)this.list;
            this.applicationCodesContainer = new CadApplicationCodesContainer();
            this.symbolTableGroupCodes = new CadSymbolTableGroupCodes();
        }

        /// <summary>
        /// Returns a copy of the entire layers list
        /// </summary>
        /// <returns>CadLayersList</returns>
        public object Clone()
        {
            // The clone holds the same layer objects as the source, not copies of them. Only the
            // group codes and the application code lists are rebuilt.
            CadLayersList outLa = new CadLayersList();
            outLa.AddRange(this.layers.ToArray());
            outLa.symbolTableGroupCodes = (CadSymbolTableGroupCodes)this.symbolTableGroupCodes.Clone();
            foreach (var outKey in this.applicationCodesContainer.Codes.Keys)
            {
                if (!outLa.applicationCodesContainer.Codes.ContainsKey(outKey))
                {
                    outLa.applicationCodesContainer.Codes.Add(outKey, new List<CadApplicationCodes>());
                }
                foreach (var outValue in this.applicationCodesContainer.Codes[outKey])
                {
                    // Each CadApplicationCodes is rebuilt with the same name and the same list
                    // items, so adding to or removing from the clone's lists leaves the source
                    // unchanged.
                    var outAppCodes = new CadApplicationCodes(outValue.Name);
                    foreach (var inCadCodeValue in outValue.CodesList)
                    {
                        outAppCodes.CodesList.Add(inCadCodeValue);
                    }
                    outLa.ApplicationCodesContainer.Codes[outKey].Add(outAppCodes);
                }
            }

            return outLa;
        }

        /// <summary>
        /// Adds collection of new CadLayerTable objects to the list
        /// </summary>
        /// <param name="objects">Array of new CadLayerTable objects</param>
        public void AddRange(CadLayerTable[] objects)
        {
            lock (this.layers)
            {
                this.layers.AddRange(objects);
                // Both caches are reset because the new layers may match names already cached,
                // including names whose lookup found nothing.
                this.layersByName = new Dictionary<string, List<CadLayerTable>>();
                this.layerNames = null;
            }
        }

        /// <summary>
        /// Gets layer by name from list. If not exists - it would be created
        /// </summary>
        /// <param name="name">Layer name</param>
        /// <returns>CadLayerTable from list</returns>
        public virtual CadLayerTable GetLayer(string name)
        {
            // A null name returns null rather than creating a layer, since a dictionary key cannot
            // be null.
            if (name == null)
                return null;

            lock (this.layers)
            {
                var byName = this.layersByName;
                // The result of every lookup is cached, even an empty one. A later miss therefore
                // finds an empty list and the default layer is added to it.
                if (!byName.ContainsKey(name))
                {
                    var inLayers = new List<CadLayerTable>();
                    foreach (var item in this.layers)

                    {
                        if (item.Name == name)
                            inLayers.Add(item);
                    }
                    byName.Add(name, inLayers);
                }

                // With duplicate names, the first matching layer in list order wins.
                if (byName[name].Count > 0)
                {
                    return byName[name][0];
                }
                //if layer with the name doesn't exist, create new layer table (like AutoCAD's ObjectGALROZA)
                var outLa = new CadLayerTable()
                {
                    Name = name,
                    ColorId = 7,
                    Flags = 0,
                    LineTypeName = ResourceStrings2.GetString(-923301085)
                };
                // Every default layer that is created raises the table entries count by one. A
                // missing count counts as 0.
                CadSymbolTableGroupCodes.MaxTableEntriesCount = (short)(CadSymbolTableGroupCodes.MaxTableEntriesCount.GetValueOrDefault() + 1);
                //cache layer
                // The created layer is cached only by name and is never added to the layers list.
                // Repeated calls return the same object, but GetLayersNames and Clone do not
                // include it.
                byName[name].Add(outLa);
                return outLa;
            }
        }

        /// <summary>
        /// Gets layers names list
        /// </summary>
        /// <returns>Returns list of layers names</returns>
        public List<string> GetLayersNames()
        {
            // The names are built on the first call and reused until AddRange clears them. Callers
            // receive the cached list itself.
            lock (this)
            {
                if (this.layerNames == null)
                {
                    this.layerNames = new List<string>();
                    lock (this.layerNames)
                    {
                        foreach (var item in this.layers)
                        {
                            this.layerNames.Add(item.Name);
                        }
                    }
                }
            }

            return this.layerNames;
        }

        /// <summary>
        /// Gets or sets the application codes container.
        /// </summary>
        /// <value>
        /// The application codes container.
        /// </value>
        public CadApplicationCodesContainer ApplicationCodesContainer
        {
            get { return this.applicationCodesContainer; }
            set { this.applicationCodesContainer = value; }
        }

        /// <summary>
        /// Gets or sets the cad symbol table group codes.
        /// </summary>
        /// <value>
        /// The cad symbol table group codes.
        /// </value>
        public CadSymbolTableGroupCodes CadSymbolTableGroupCodes
        {
            get { return this.symbolTableGroupCodes; }
            set { this.symbolTableGroupCodes = value; }
        }
    }
}
