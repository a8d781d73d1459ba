/*
 * Describes a writable device type that connects only over USB. Read arguments take the caller's
 * port or the USB default, while write arguments are built with the USB default port.
 */
using System.Collections.Generic;

namespace GpsTransfer
{
    class DeLorme : GpsProtocol
    {
        public DeLorme()
        {
            _gpsProtocol = ProtocolType.USB;
            _gpsCanWrite = true;
        }

        protected override string GetReadTrackArguments(string comPort)
        {
            // A null or empty comPort selects the USB entry in DefaultPorts.
            return string.Format(" -w -r -t -i delbin -f {0} ", string.IsNullOrEmpty(comPort) ? DefaultPorts[_gpsProtocol] : comPort);
        }

        protected override string GetWriteTrackArguments()
        {
            // Any port passed for reading is not used here; writing always targets the USB
            // default.
            return string.Format(" -o delbin -F {0} ", DefaultPorts[_gpsProtocol]);
        }

        public override List<ProtocolType> GetSupportedProtocols()
        {
            List<ProtocolType> protocols = new List<ProtocolType>();
            protocols.Add(ProtocolType.USB);
            return protocols;
        }
    }
}
