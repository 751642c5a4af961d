// Stand-in for the Crestron SIMPL# MD5 (Crestron.SimplSharp.Cryptography), handed on to .NET.
using System;

namespace Crestron.SimplSharp.Cryptography
{
    public class MD5 : IDisposable
    {
        private readonly System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

        public static MD5 Create() { return new MD5(); }

        public byte[] ComputeHash(byte[] buffer) { return md5.ComputeHash(buffer); }

        public void Dispose() { md5.Dispose(); }
    }
}
