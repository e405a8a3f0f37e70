internal sealed class ServiceHost : DrawingImage
{
    private Session2 session ;
    ///<summary>
    ///Gets the session, creating it on first use.
    ///</summary>
    public Session2 GetSession ( )
    {
        // Later calls reuse this instance; nothing here ever resets the field.
        return session ?? ( session = new Session2 ( ) ) ;
    }
}
