/// <summary>
/// Marks the objects (keys, key pairs, settings) that are handed to a cipher to set it up.
/// </summary>
internal interface ICipherParameters
{
}

/// <summary>
/// Marks the objects that are handed to a cipher or codec to set it up.
/// </summary>
internal interface ICipherParameters2
{
}

/// <summary>
/// Marks the objects that are handed to a stream cipher or its header writer to set it up.
/// </summary>
internal interface CipherParameters3
{
}
