// Stand-in for the Crestron SIMPL# streams and files (Crestron.SimplSharp.CrestronIO), each a thin
// layer over its System.IO counterpart. Only the members the project calls.
namespace Crestron.SimplSharp.CrestronIO
{
    public enum SeekOrigin { Begin, Current, End }

    public enum FileMode { CreateNew = 1, Create, Open, OpenOrCreate, Truncate, Append }

    public enum FileAccess { Read = 1, Write, ReadWrite }

    /// <summary>A stream that hands every call on to the .NET stream it wraps.</summary>
    public abstract class Stream : System.IO.Stream
    {
        private readonly System.IO.Stream inner;

        protected Stream(System.IO.Stream inner) { this.inner = inner; }

        public override bool CanRead { get { return inner.CanRead; } }
        public override bool CanSeek { get { return inner.CanSeek; } }
        public override bool CanWrite { get { return inner.CanWrite; } }
        public override long Length { get { return inner.Length; } }
        public override long Position { get { return inner.Position; } set { inner.Position = value; } }
        public override void Flush() { inner.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return inner.Read(buffer, offset, count); }
        public override long Seek(long offset, System.IO.SeekOrigin origin) { return inner.Seek(offset, origin); }
        public long Seek(long offset, SeekOrigin origin) { return inner.Seek(offset, (System.IO.SeekOrigin)origin); }
        public override void SetLength(long value) { inner.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { inner.Write(buffer, offset, count); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class MemoryStream : Stream
    {
        public MemoryStream() : base(new System.IO.MemoryStream()) { }

        public MemoryStream(byte[] buffer) : base(new System.IO.MemoryStream(buffer)) { }
    }

    public class FileStream : Stream
    {
        public FileStream(string path, FileMode mode, FileAccess access)
            : base(new System.IO.FileStream(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access)) { }
    }

    public class StreamReader : System.IO.StreamReader
    {
        public StreamReader(Stream stream) : base(stream) { }
    }

    public class StreamWriter : System.IO.StreamWriter
    {
        public StreamWriter(Stream stream) : base(stream) { }
    }

    public class BinaryWriter : System.IO.BinaryWriter
    {
        public BinaryWriter(Stream output) : base(output) { }
    }
}
