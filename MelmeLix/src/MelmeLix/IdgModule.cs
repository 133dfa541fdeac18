namespace MelmeLix
{
    /// <summary>
    /// Marker of application modules: the login loads the module types that implement it.
    /// </summary>
    public interface IdgModule
    {
    }
}
