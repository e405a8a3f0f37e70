/*
 * Empty marker attribute that the compiler accepts only on structs.
 */
namespace ZenbeMex
{
    using System;

    [AttributeUsage(AttributeTargets.Struct)]
    internal sealed class Wfb : System.Attribute
    {
        public Wfb()
        {
        }
    }
}
