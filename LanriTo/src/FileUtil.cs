using LanriTo.Debugger;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Cryptography;




namespace LanriTo
{
    /// <summary>
    /// I/O Helper Methods
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// Reads a file and returns the contents of the file by path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns>string</returns>
        public static string ReadFile(string path)
        {
            // Any open or read failure returns an empty string, so a missing file and an empty
            // file look the same to the caller.
            string str = string.Empty;
            try
            {
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // The reader is not disposed; the using block closes the underlying stream,
                    // which is enough here.
                    StreamReader reader = new StreamReader(file);
                    str = reader.ReadToEnd();
                    file.Flush();
                    file.Close();
                    return str;
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Writes to a file by a path.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="str"></param>
        public static void WriteFile(string path, string str)
        {
            try
            {
                // FileMode.Create truncates an existing file, so the previous contents are
                // replaced, never appended to.
                using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    // The writer must be flushed before the stream is closed, or the buffered text
                    // is lost.
                    StreamWriter writer = new StreamWriter(file);
                    writer.Write(str);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (System.Exception e) { DebuggerUtil.PrintLine(DebugMode.Error, e.Message); }

        }
        /// <summary>
        /// Writes to a file by a path, byte array, and length.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="Data"></param>
        /// <param name="Index"></param>
        /// <param name="Length"></param>
        public static void WriteFile(string path, byte[] Data, int Index, int Length)
        {
            try
            {
                // An existing file is overwritten, and any failure, such as an out-of-range Index
                // or Length, goes to the error log.
                using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(file))
                    {
                        writer.Write(Data, Index, Length);
                        writer.Flush();
                    }
                }
            }
            catch (System.Exception e) { DebuggerUtil.PrintLine(DebugMode.Error, e.Message); }
        }
    }
}
