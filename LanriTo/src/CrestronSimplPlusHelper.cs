namespace LanriTo
{
    /// <summary>
    /// Helper methods for SIMPL+ compatibility
    /// </summary>
    public static class CrestronSimplPlusHelper
    {
        /// <summary>
        /// Converts bool type to ushort type.
        /// </summary>
        /// <param name="state">Boolean value to be converted to ushort</param>
        /// <returns>An ushort representative of the bool state (true = 1, false = 0).</returns>
        public static ushort ToCrestronBool(this bool state)
        {
            // SIMPL+ has no bool type, so true maps to 1 and false to 0 for digital signals.
            return (ushort)(state ? 1 : 0);
        }

        /// <summary>
        /// Converts an ushort (0 or 1) to corresponding state (true or false)
        /// </summary>
        /// <param name="state">Equivilant to stating or stopping some action</param>
        /// <returns>true for start (1) or false for stop (0)</returns>
        public static bool FromCrestronBool(ushort state)
        {
            // Only exactly 1 counts as true; 2 or any other nonzero value reads as false.
            return state == 1;
        }

        /// <summary>
        /// Converts a nullable bool to a ushort
        /// </summary>
        /// <param name="state">Equivilant to enabled (1) or undefined/disabled (0)</param>
        /// <returns></returns>
        public static ushort ToCrestronBool(bool? state)
        {
            // A null state is treated like false and becomes 0.
            return (ushort)(state == true ? 1 : 0);
        }
    }
}
