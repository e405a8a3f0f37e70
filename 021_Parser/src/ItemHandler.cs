/// <summary>
/// Event handler signature taking a sender and ValueEventArgs whose type argument must derive from
/// ReaderBase.
/// </summary>
internal delegate void ItemHandler<T>(object sender, ValueEventArgs<T> e) where T : ReaderBase;
