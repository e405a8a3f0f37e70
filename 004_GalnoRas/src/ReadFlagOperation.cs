/// <summary>
/// Reads two buffered bit values from the inflater and pushes 0 when both are zero, otherwise 1.
/// </summary>
internal sealed class ReadFlagOperation : ObjectFactory {
    public override void Apply(StreamInflater inflater) {
        int first = inflater.ReadBufferedBits();
        int second = inflater.ReadBufferedBits();
        int flag;
        if (second == 0 && first == 0) {
            flag = 0;
        } else {
            flag = 1;
        }
        inflater.PushBits(flag);
    }
}
