/// <summary>
/// Builds a copy of this collection: each group in the first list is cloned, and each text shape in
/// the second list is rebuilt through its constructor and setters. The copy also takes over Options
/// and CurrentMode.
/// </summary>
internal sealed class ClonableCollection : PairedListBase<ShapeGroup, TextShape>
{
    public override object GetPayload()
    {
        ClonableCollection copy = new ClonableCollection();
        foreach (ShapeGroup group in FirstList)
            copy.GetFirstList().Add(group.Clone());
        if (SecondList != null)
        {
            foreach (TextShape shape in SecondList)
            {
                TextShape shapeCopy = new TextShape(shape.GetFont(), shape.GetLocation(), shape.GetBounds(), shape.GetPosition(), shape.GetText(), shape.GetSize(), shape.GetLineWidth());
                shapeCopy.SetCurrent(shape.GetCurrent());
                shapeCopy.SetColor(shape.GetColor());
                copy.GetSecondList().Add(shapeCopy);
            }
        }
        copy.Options = Options;
        copy.CurrentMode = CurrentMode;
        return copy;
    }
}
