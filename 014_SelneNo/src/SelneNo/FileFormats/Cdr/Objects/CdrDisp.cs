/*
 * Empty container subclass; all behaviour comes from CdrObjectContainer.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

public class CdrDisp : CdrObjectContainer
{
}
