namespace LanriTo
{
    /// <summary>
    /// Converts between strings and bytes one byte per char, so byte and string indexes agree.
    /// </summary>
    public static class StringUtil
    {
        public static byte[] toByteArray(string str)
        {
            return System.Text.Encoding.Latin1.GetBytes(str);
        }

        public static string toString(byte[] bytes)
        {
            return System.Text.Encoding.Latin1.GetString(bytes);
        }
    }
}
