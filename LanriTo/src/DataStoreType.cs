/*
 * Names two kinds of data store, local and global.
 */
namespace LanriTo
{
    public enum DataStoreType
    {
        Local,
        Global
    }
}
