/*
 * Tells a completion callback whether GpsBabel was listing formats or converting files.
 */
namespace FileTransfer.Integration
{
    public enum GpsBabelCommands
    {
        GetFormats,
        ExecuteFileConversion
    }
}
