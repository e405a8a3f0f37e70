/*
 * A list of CAD class entities whose Clone builds a new list and adds each entity in the same
 * order, without cloning the entities themselves.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad
{
    using System;

	 

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadClassList : List<CadClassEntity>, ICloneable
    {
        public object Clone()
        {
            CadClassList clone = new CadClassList();
            foreach (CadClassEntity classEntity in this)
            {
                clone.Add(classEntity);
            }
            return clone;
        }
    }
}
