using LanriTo.Debugger;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Cryptography;
using System.Text;





namespace LanriTo
{
    /// <summary>
    /// Helper methods for hashing
    /// </summary>
    public static class MD5Util
    {
        /// <summary>
        /// Hashes a string using the MD5 hash algorithm
        /// </summary>
        /// <param name="source">String to be hashed</param>
        /// <returns>The string converted to a hash</returns>
        public static string MD5Hash(string source)
        {
            // The key text is encoded as UTF-8 before hashing, so the same text always gives the
            // same hash on every run.
            using (MD5 md5Hash = MD5.Create())
            {
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder sBuilder = new StringBuilder();

                // Each byte becomes two lowercase hex digits, so the 16-byte MD5 result is always
                // a 32-character string.
                for (int i = 0; i < data.Length; i++)
                    sBuilder.Append(data[i].ToString("x2"));
                return sBuilder.ToString();
            }
        }

    }
}
