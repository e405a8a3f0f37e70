/*
 * Defines an empty, sealed marker attribute that can be applied only to methods.
 */
using System;

namespace ZenbeMex.XAttr
{
    [AttributeUsage(AttributeTargets.Method)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class nCt : Attribute
    {
		public nCt()
        {
        }
    }
}
