/// <summary>
/// Gets and sets a Candidate3 through a pair of Value overloads.
/// </summary>
internal interface IValueHolder3
{
    void Value(Candidate3 value);

    Candidate3 Value();
}
