/*
 * Describes a device type that connects only over Serial and reports itself as not writable. It
 * builds the input part of a track-read command from a port, or the Serial default, and lists
 * Serial as its only protocol.
 */
using System;
using System.Collections.Generic;

namespace GpsTransfer
{
    class WinTec : GpsProtocol
    {
        public WinTec()
        {
            _gpsProtocol = ProtocolType.Serial;
            _gpsCanWrite = false;
        }

        protected override string GetReadTrackArguments(string comPort)
        {
            // A null or empty comPort falls back to the Serial default.
            return string.Format(" -w -t -i wbt -f {0} ", string.IsNullOrEmpty(comPort) ? DefaultPorts[_gpsProtocol] : comPort);
        }

        protected override string GetWriteTrackArguments()
        {
            throw new NotImplementedException();
        }

        public override List<ProtocolType> GetSupportedProtocols()
        {
            List<ProtocolType> protocols = new List<ProtocolType>();
            protocols.Add(ProtocolType.Serial);
            return protocols;
        }
    }
}
