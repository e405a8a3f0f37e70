using System;
using System.Linq;
using System.Collections.Generic;
using MFilesAPI;

namespace MFiles.DocUtils
{
	internal class MFPropertyResolver
	{
		private Vault _vault;
		private ObjVer _objVer;
		private PropertyValues _props;
		
		// Lazy-loaded cache of property definition GUIDs to IDs.
		private Dictionary<string, int> _propDefsByGuid;
		/// <summary>
		/// Built once per resolver on first use; later changes to the vault's property definitions
		/// are not seen.
		/// </summary>
		public Dictionary<string, int> PropertyDefGUIDTable
		{
			get
			{
				if (_propDefsByGuid == null)
				{
					// Our table needs to be populated from the vault's property definitions.
					_propDefsByGuid = new Dictionary<string, int>();
					foreach (var def in _vault.PropertyDefOperations.GetPropertyDefs())
					{
						// GUIDs arrive as "{xxxxxxxx-xxxx-...}"; removing dashes leaves 34
						// characters, and Substring(1, 32) drops both braces so keys match the
						// "PG" path form.
						string guid = def.GUID.Replace("-", "").Substring(1, 32);
						// Add throws if two definitions share a GUID.
						_propDefsByGuid.Add(guid, def.ID);
					}
				}
				return _propDefsByGuid;
			}
		}

		public MFPropertyResolver()
		{
		}

		public MFPropertyResolver(Vault vault, ObjVer objVer, PropertyValues properties)
		{
			_vault = vault;
			_objVer = objVer;
			_props = properties;
		}
		
		/// <summary>
		/// Calculate a property value based on a specified property path.
		/// </summary>
		/// <param name="propPath">Path of the property to retreive. (Ex. MFiles_PD5000_PD3000 - Reference Number (Name of consuming object) = Name of operand object)</param>
		/// <returns>The value of the requested property.</returns>
		public TypedValue ResolveValue(string propPath)
		{
			// Validate input.
			if (!propPath.StartsWith("MFiles_"))
				throw new ArgumentException("propPath is not a valid M-Files Property Value path. (Must begin with 'MFiles_')");
			propPath = propPath.Substring(7);
			
			// Enqueue path elements.
			Queue<string> pathQueue = new Queue<string>(propPath.Split('_'));

			// Resolve the path.
			return resolveValueRecurse(_objVer, _props, null, pathQueue);
		}

		/// <summary>
		/// Consumes one path element per call; the value object is passed down so the innermost
		/// property becomes the result.
		/// </summary>
		private TypedValue resolveValueRecurse(ObjVer objVer, PropertyValues propVals, TypedValue value, Queue<string> pathQueue)
		{
			if (value == null)
				value = new TypedValue();

			// Pop path element off of queue.
			string curElem = pathQueue.Dequeue();
			
			// If we're getting a special property, do that.
			if (curElem == "ID")
			{
				// "ID" and "Ver" read the current object's version, which is the object reached so
				// far along the path.
				value.Value = objVer.ID;
			}
			else if (curElem == "Ver")
			{
				value.Value = objVer.Version;
			}
			else
			{
				// Parse the path element.
				string[] pathElems = curElem.Split('n');
				int propDefID;
				if (pathElems[0].StartsWith("PG"))
				{
					// The table is keyed by the GUID without braces and dashes; strip the "PG" prefix.
					propDefID = PropertyDefGUIDTable[pathElems[0].Substring(2)];
				}
				else
				{
					// Numeric form is "P" plus the ID, e.g. "P1020" gives 1020; Convert.ToUInt16
					// throws above 65535.
					propDefID = Convert.ToUInt16(pathElems[0].Substring(1));
				}
				// IndexOf returns -1 when the property is absent, checked below.
				int propPos = propVals.IndexOf(propDefID);
				
				// Property value position, if lookups exist in the path element.
				int valuePos = pathElems.Length > 1
					? Convert.ToUInt16(pathElems[1])
					: 0;
				
				// Validate that we have the PropertyDef ID stored in the path.
				if (propPos == -1)
					throw new Exception("M-Files path not resolvable");
				
				// Get more of the path if we have a Lookup (or MultiLookup)
				// otherwise, dump the value.
				PropertyValue propVal = propVals[propPos];
				// More elements remain, so this property must be a lookup to follow into another
				// object.
				if (pathQueue.Count > 0)
				{
					// A null here covers any failure to read the lookup, including an index out of
					// range.
					ObjVer nextObjVer = getObjVer(_vault, propVal, valuePos);
					if (nextObjVer != null)
					{
						// Fetches the linked object's properties so the next element is looked up
						// on that object.
						PropertyValues nextPropVals = _vault.ObjectPropertyOperations.GetProperties(nextObjVer, true);
						value = resolveValueRecurse(nextObjVer, nextPropVals, value, pathQueue);
					}
					else
						throw new Exception("M-Files path not resolvable");
				}
				else
				{
					// The last element returns the property's own TypedValue, replacing the one
					// created above.
					value = propVal.Value;
				}
			}
			
			return value;
		}

		private Lookup getLookup(PropertyValue propVal, int index)
		{
			// Index 0 reads a single lookup; any other index reads from the multi-select list.
			return index == 0
				? propVal.Value.GetValueAsLookup()
				: (propVal.Value.GetValueAsLookups())[index];
		}

		private ObjVer getObjVer(Vault vault, PropertyValue propVal, int index)
		{
			// Get a Lookup, and convert it to an ObjVer.
			ObjVer lookupObjVer;
			try
			{
				Lookup lookup = getLookup(propVal, index);
				PropertyDef propertyDef = vault.PropertyDefOperations.GetPropertyDef(propVal.PropertyDef);
				// Version -1 on a lookup means it is not pinned to a version.
				if (lookup.Version == -1)
				{
					// No explicit version was specified, so assume the latest version.
					ObjID objId = new ObjID();
					objId.SetIDs(propertyDef.ValueList, lookup.Item);
					// The lookup's object type comes from the property definition's ValueList.
					lookupObjVer = vault.ObjectOperations.GetLatestObjVer(objId, true, true);
				}
				else
				{
					// An explicit version was specified.
					ObjVer explicitObjVer = new ObjVer();
					explicitObjVer.SetIDs(propertyDef.ValueList, lookup.Item, lookup.Version);
					lookupObjVer = explicitObjVer;
				}
			}
			catch
			{
				// This isn't an ObjVer, or something is horribly wrong.
				lookupObjVer = null;
			}
			return lookupObjVer;
		}
	}
}
