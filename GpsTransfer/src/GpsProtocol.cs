/*
 * Serves as the base for every device type. It holds the connection kind and the write flag that
 * each subclass constructor sets, plus a table of default ports keyed by connection kind. It
 * builds the full read command by appending a fixed output part to the subclass's input arguments.
 */
using System.Collections.Generic;

namespace GpsTransfer
{
    public abstract class GpsProtocol : IGpsProtocol
    {
        protected ProtocolType _gpsProtocol;
        protected bool _gpsCanWrite;
        public abstract List<ProtocolType> GetSupportedProtocols();

        /// <summary>
        /// The base constructor fills this table before a subclass constructor body runs, so
        /// subclass lookups find both entries.
        /// </summary>
        protected Dictionary<ProtocolType, string> DefaultPorts = new Dictionary<ProtocolType, string>();
        public GpsProtocol()
        {
            DefaultPorts.Add(ProtocolType.USB, "usb:");
            DefaultPorts.Add(ProtocolType.Serial, "COMFiltr");
        }

        protected abstract string GetReadTrackArguments(string comPort);

        protected string GetReadOutputArguments
        {
            get
            {
                return "-o gpx,gpxver=1.1 -F -";
            }
        }

        public string GetReadTrackCommand(string comPort)
        {
            // For example, MtkBased with an empty port gives its mtk input arguments using the
            // Serial default, then a space, then the output part.
            return GetReadTrackArguments(comPort) + " " + GetReadOutputArguments;
        }

        protected abstract string GetWriteTrackArguments();

        public string GetWriteTrackCommand
        {
            get
            {
                return GetWriteTrackArguments();
            }
        }

        public bool GetCanWrite()
        {
            return _gpsCanWrite;
        }

        public ProtocolType GetProtocol()
        {
            return _gpsProtocol;
        }
    }
}
