/*
 * Stores per-scale annotation state shared by the dimension, block-reference, feature-control and
 * hatch context classes that derive from it. It holds a string mapped to group code 340 through
 * ScaleName, and a CadScale that has no group-code attribute.
 */
using System;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbAnnotScaleObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbAnnotScaleObjectContextData : CadAcDbObjectContextData
    {
        private String ContextDataClassVersion;
        /// <summary>
        /// Reached only through GetScale and SetScale, unlike ScaleName; it stays null until
        /// SetScale is called.
        /// </summary>
        private CadScale ContextDataScale;

        /// <summary>
        /// Gets the ctx data class version340.
        /// </summary>
        /// <value>
        /// The ctx data class version340.
        /// </value>
        [CadString(CadEntityAttribute.Cad340, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData")]
        internal String ScaleName 
        {
            get
            {
                return ContextDataClassVersion;
            }
            set
            {
                ContextDataClassVersion = value;
            }
        }

        internal CadScale GetScale()
        {
            return ContextDataScale;
        }
        internal void SetScale(CadScale value)
        {
            ContextDataScale = value;
        }
    
    }
}
