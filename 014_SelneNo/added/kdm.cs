// Mode value that a Configuration attribute and the type metadata carry.
internal enum kdm
{
    Default
}
