/// <summary>
/// Sealed reference type pairing a scale factor with a Vector42 target; shared on assignment.
/// </summary>
sealed class ScaledEntry{public double Scale;public Vector42 Target;}
