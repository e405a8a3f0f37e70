/*
 * Declares an internal attribute class with no members.
 */
namespace Aspose.Drawing.Imaging
{
    using System;

    [MarkerUsage]
    internal sealed class MarkerAttribute4 : Attribute
    {
    }
}
