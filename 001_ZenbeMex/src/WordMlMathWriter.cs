/*
 * WordML document visitor that stores each math object on its shape as WordML data in shape
 * attribute 780.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;

internal sealed class WordMlMathWriter : DocumentVisitor2
{
    internal WordMlMathWriter(Document document)
        : base(document, SaveFormat.WordML)
    {
    }

    protected override void WriteMathToShape(OfficeMath math, Shape shape)
    {
        shape.SetShapeAttr(780, OfficeMathHelper.ToWordMlData(math, true));
    }
}
