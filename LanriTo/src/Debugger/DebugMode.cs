/*
 * Lists two debug levels, informational and error.
 */
namespace LanriTo.Debugger
{
    public enum DebugMode
    {
        Info,
        Error
    }
}
