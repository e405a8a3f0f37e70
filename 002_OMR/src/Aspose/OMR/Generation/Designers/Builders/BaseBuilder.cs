/*
 * Abstract step that turns one element config into the designer that lays it out.
 */
using Aspose.OMR.Generation.Config;

namespace Aspose.OMR.Generation.Designers.Builders;

internal abstract class BaseBuilder
{
    internal abstract BaseElementDesigner GetDesigner(BaseConfig config);
}
