/// <summary>
/// Loads the descriptor into the sample, then writes output only when the writer is a Gh; any other
/// writer gets nothing. Each item from the sample is sent to Gh by its type: nW, tW and cW items go
/// to the matching GhiFd overload, a vW item calls the parameterless GhiFd, and any other item is
/// skipped.
/// </summary>
internal sealed class NodeVisitor : uW
{
    public NodeVisitor(Gh writer) : base(writer)
    {
    }

    internal override void WriteNode(ValueDescriptor descriptor, FallbackSample sample, IWriter writer)
    {
        sample.d(descriptor);
        sample.d(descriptor.n(), descriptor.B());
        if (writer is Gh output)
        {
            foreach (DataItem command in sample.jfiFd().d())
            {
                switch (command)
                {
                    case nW moveCommand:
                        output.GhiFd(moveCommand);
                        break;
                    case tW lineCommand:
                        output.GhiFd(lineCommand);
                        break;
                    case cW curveCommand:
                        output.GhiFd(curveCommand);
                        break;
                    case vW _:
                        output.GhiFd();
                        break;
                }
            }
        }
    }
}
