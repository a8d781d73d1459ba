/*
 * Lists the device types the program knows and maps each one to a new instance of its GpsProtocol
 * subclass, giving callers one place to create device objects. Only the Garmin case uses the
 * ProtocolType argument. Each other type fixes its connection kind in its own constructor.
 */
using System;

namespace GpsTransfer
{
    public enum SupportedGpsProtocols
    {
        Brauniger,
        DeLorme,
        Garmin,
        GlobalSat,
        Holux,
        Magellan,
        Mtk,
        NaviGps,
        SkyTraq,
        WinTec
    }

    public class GpsFactory
    {
        /// <summary>
        /// Each call returns a new object. A value outside the enum, for example one cast from an
        /// integer, reaches the default branch and throws ArgumentException.
        /// </summary>
        public static GpsProtocol CreateGpsProtocol(SupportedGpsProtocols gpsType, ProtocolType protocolType)
        {
            switch (gpsType)
            {
                case SupportedGpsProtocols.Brauniger:
                    return new Brauniger();
                case SupportedGpsProtocols.DeLorme:
                    return new DeLorme();
                case SupportedGpsProtocols.Garmin:
                    return new Garmin(protocolType);
                case SupportedGpsProtocols.GlobalSat:
                    return new GlobalSat();
                case SupportedGpsProtocols.Holux:
                    return new Holux();
                case SupportedGpsProtocols.Magellan:
                    return new Magellan();
                case SupportedGpsProtocols.Mtk:
                    return new MtkBased();
                case SupportedGpsProtocols.NaviGps:
                    return new NaviGps();
                case SupportedGpsProtocols.SkyTraq:
                    return new SkyTraq();
                case SupportedGpsProtocols.WinTec:
                    return new WinTec();
                default:
                    throw new ArgumentException("The GPS type " + gpsType + " is not recognized.");
            }
        }
    }
}
