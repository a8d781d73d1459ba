/*
 * Declares the write-capability query and the two connection kinds, Serial and USB.
 */
namespace GpsTransfer
{
    interface IGpsProtocol
    {
        bool GetCanWrite();
    }

    public enum ProtocolType
    {
        Serial,
        USB
    }
}
