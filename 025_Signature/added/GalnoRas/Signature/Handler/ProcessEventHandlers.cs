namespace GalnoRas.Signature.Handler
{
    public delegate void ProcessStartEventHandler(object sender, ProcessStartEventArgs e);

    public delegate void ProcessProgressEventHandler(object sender, ProcessProgressEventArgs e);

    public delegate void ProcessCompleteEventHandler(object sender, ProcessCompleteEventArgs e);
}
