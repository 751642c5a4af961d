using Crestron.SimplSharp;

namespace LanriTo.Network
{
    /// <summary>
    /// Helper methods for Ethernet/IP Task(s).
    /// </summary>
    public class IPHelper
    {
        /// <summary>
        /// Resolves an IP based on a hostname.
        /// </summary>
        /// <param name="HostName"></param>
        /// <returns>A string containing the resolved IP address otherwise returns an empty string.</returns>
        public static string ResolveHostName(string HostName)
        {
            try
            {
                // Dns.GetHostEntry can throw on an unknown or unreachable host; the catch below
                // turns that into an empty result.
                IPHostEntry hostEntry = Dns.GetHostEntry(HostName);
                // Only the first address is returned, so a host with several addresses always
                // yields the first one listed.
                if (hostEntry != null && hostEntry.AddressList.Length > 0)
                    return hostEntry.AddressList[0].ToString();
            }
            catch { }
            // An empty string means the name failed to resolve or had no addresses, and callers
            // must check for it.
            return string.Empty;
        }
    }
}
