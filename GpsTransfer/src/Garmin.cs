/*
 * Describes a readable and writable device type whose connection kind is chosen by the caller, so
 * one class serves both USB and Serial. That choice picks the default port for reading and the
 * port for writing.
 */
using System.Collections.Generic;

namespace GpsTransfer
{
    class Garmin : GpsProtocol
    {
        public Garmin(ProtocolType protocol)
        {
            // Both ProtocolType members have DefaultPorts entries, so either value passed in by
            // the factory resolves to a port.
            _gpsProtocol = protocol;
            _gpsCanWrite = true;
        }

        protected override string GetReadTrackArguments(string comPort)
        {
            return string.Format(" -t -w -i garmin -f {0} ", string.IsNullOrEmpty(comPort) ? DefaultPorts[_gpsProtocol] : comPort);
        }

        protected override string GetWriteTrackArguments()
        {
            return string.Format(" -o garmin -F {0} ", DefaultPorts[_gpsProtocol]);
        }

        public override List<ProtocolType> GetSupportedProtocols()
        {
            List<ProtocolType> protocols = new List<ProtocolType>();
            protocols.Add(ProtocolType.USB);
            protocols.Add(ProtocolType.Serial);
            return protocols;
        }
    }
}
