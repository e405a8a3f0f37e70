/// <summary>
/// Turns the first two points of node.csab.efct() into digit characters and passes them to buzz on
/// the primary source. When the context prefix is '0', the first X digit becomes the prefix
/// instead: '2' turns alternate mode off, '3' turns it on, and other digits leave it. Z digits are
/// emitted only in alternate mode. For example, prefix '0' and first X digit '3' emits five digits:
/// Y1, Z1, X2, Y2 and Z2. Later calls in that mode emit six.
/// </summary>
internal sealed class GlyphPairWriter : IVisitor4
{
    private DrawingExportContext _context;

    internal GlyphPairWriter(DrawingExportContext context)
    {
        _context = context;
    }

    /// <inheritdoc />
    public void Visit(VisitableNode node)
    {
        Vector3D2 firstPoint = node.csab.efct()[0];
        Vector3D2 secondPoint = node.csab.efct()[1];
        char tmpc = DecimalDigitHelper.ExtractDigit(firstPoint.GetX());
        if (_context.GetPrefixChar() == '0')
        {
            _context.SetPrefixChar(tmpc);
            switch (_context.GetPrefixChar())
            {
                case '2':
                    _context.SetAlternateModeEnabled(false);
                    break;
                case '3':
                    _context.SetAlternateModeEnabled(true);
                    break;
            }
        }
        else
        {
            _context.GetPrimarySource().buzz(tmpc);
        }

        tmpc = DecimalDigitHelper.ExtractDigit(firstPoint.GetY());
        _context.GetPrimarySource().buzz(tmpc);
        if (_context.IsAlternateModeEnabled())
        {
            tmpc = DecimalDigitHelper.ExtractDigit(firstPoint.GetZ());
            _context.GetPrimarySource().buzz(tmpc);
        }

        tmpc = DecimalDigitHelper.ExtractDigit(secondPoint.GetX());
        _context.GetPrimarySource().buzz(tmpc);
        tmpc = DecimalDigitHelper.ExtractDigit(secondPoint.GetY());
        _context.GetPrimarySource().buzz(tmpc);
        if (_context.IsAlternateModeEnabled())
        {
            tmpc = DecimalDigitHelper.ExtractDigit(secondPoint.GetZ());
            _context.GetPrimarySource().buzz(tmpc);
        }
    }
}
