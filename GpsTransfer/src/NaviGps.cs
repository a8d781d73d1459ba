/*
 * Describes a writable device type that connects only over Serial. Read arguments use the caller's
 * port or the Serial default, and write arguments are built with the Serial default port.
 */
using System.Collections.Generic;

namespace GpsTransfer
{
    class NaviGps : GpsProtocol
    {
        public NaviGps()
        {
            _gpsProtocol = ProtocolType.Serial;
            _gpsCanWrite = true;
        }

        protected override string GetReadTrackArguments(string comPort)
        {
            // A null or empty comPort selects the Serial entry in DefaultPorts.
            return string.Format(" -w -r -t -i navilink -f {0} ", string.IsNullOrEmpty(comPort) ? DefaultPorts[_gpsProtocol] : comPort);
        }

        protected override string GetWriteTrackArguments()
        {
            // Writing uses the Serial default no matter which port was used for reading.
            return string.Format(" -o navilink -F {0} ", DefaultPorts[_gpsProtocol]);
        }

        public override List<ProtocolType> GetSupportedProtocols()
        {
            List<ProtocolType> protocols = new List<ProtocolType>();
            protocols.Add(ProtocolType.Serial);
            return protocols;
        }
    }
}
