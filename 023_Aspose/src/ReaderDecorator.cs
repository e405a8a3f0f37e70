/*
 * Abstract base for records built from another EmfPlusRecord, which the base constructor receives.
 */
using System.Drawing.Drawing2D;

abstract class ReaderDecorator : EmfPlusRecord
{
    protected ReaderDecorator(EmfPlusRecord prop) : base(prop) { }
}
