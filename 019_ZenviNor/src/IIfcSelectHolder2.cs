/*
 * Holds one IfcSelect value, returned by GetSelect.
 */
using ZenviNor.FileFormats.Ifc;

interface IIfcSelectHolder2
{
    IfcSelect GetSelect();

}
