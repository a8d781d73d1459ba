/*
 * Checks the GPS protocol factory. Each test asks GpsFactory for a protocol object by brand and
 * transport, then compares the argument strings it builds for reading and writing tracks, whether
 * it can write, and which transport it reports. Every read string ends with the same output
 * options, and every write string names the port placeholder COMFiltr. The tests share no state.
 */
using System;
using System.Collections.Generic;
using GpsTransfer;
using Xunit;

namespace TrackerTests
{
    public class GpsTransferTests
    {
        [Fact]
        public void FactoryGivesReadAndWriteCommandsForABrand()
        {
            GpsProtocol gps = GpsFactory.CreateGpsProtocol(SupportedGpsProtocols.Magellan, ProtocolType.Serial);
            // The read command uses the given port "COM3" after -f. The write command still names
            // COMFiltr, so the write string does not depend on the port passed for reading.
            Assert.Equal(" -w -r -t -i magellan -f COM3  -o gpx,gpxver=1.1 -F -", gps.GetReadTrackCommand("COM3"));
            Assert.True(gps.GetCanWrite());
            // GetWriteTrackCommand is a property, not a method, so reading it is the step that can
            // throw; the read-only brand test relies on this.
            Assert.Equal(" -o magellan -F COMFiltr ", gps.GetWriteTrackCommand);
        }

        [Theory]
        [InlineData(ProtocolType.USB, " -t -w -i garmin -f usb:  -o gpx,gpxver=1.1 -F -", " -o garmin -F usb: ")]
        [InlineData(ProtocolType.Serial, " -t -w -i garmin -f COMFiltr  -o gpx,gpxver=1.1 -F -", " -o garmin -F COMFiltr ")]
        public void DefaultPortFollowsTheTransport(ProtocolType transport, string read, string write)
        {
            GpsProtocol gps = GpsFactory.CreateGpsProtocol(SupportedGpsProtocols.Garmin, transport);
            // A null port and an empty port both fall back to the transport's default. The two
            // InlineData rows show "usb:" for USB and "COMFiltr" for serial.
            Assert.Equal(read, gps.GetReadTrackCommand(null));
            Assert.Equal(read, gps.GetReadTrackCommand(""));
            Assert.Equal(write, gps.GetWriteTrackCommand);
            Assert.Equal(transport, gps.GetProtocol());
        }

        [Fact]
        public void BrandsWithAFixedTransportIgnoreTheRequestedOne()
        {
            GpsProtocol delorme = GpsFactory.CreateGpsProtocol(SupportedGpsProtocols.DeLorme, ProtocolType.Serial);
            // Serial was asked for, but DeLorme reports USB, builds a usb: read command, and lists
            // USB as its only supported transport.
            Assert.Equal(ProtocolType.USB, delorme.GetProtocol());
            Assert.Equal(" -w -r -t -i delbin -f usb:  -o gpx,gpxver=1.1 -F -", delorme.GetReadTrackCommand(null));
            Assert.Equal(new List<ProtocolType> { ProtocolType.USB }, delorme.GetSupportedProtocols());
        }

        [Theory]
        [InlineData(SupportedGpsProtocols.Brauniger, " -t -i baroiq -f COMFiltr ")]
        [InlineData(SupportedGpsProtocols.GlobalSat, " -t -i dg-100 -f COMFiltr ")]
        [InlineData(SupportedGpsProtocols.Holux, " -t -i m241 -f COMFiltr ")]
        [InlineData(SupportedGpsProtocols.Mtk, " -t -i mtk -f COMFiltr ")]
        [InlineData(SupportedGpsProtocols.SkyTraq, " -w -t -i skytraq -f COMFiltr ")]
        [InlineData(SupportedGpsProtocols.WinTec, " -w -t -i wbt -f COMFiltr ")]
        public void ReadOnlyBrandsReadButRefuseToWrite(SupportedGpsProtocols brand, string readArguments)
        {
            GpsProtocol gps = GpsFactory.CreateGpsProtocol(brand, ProtocolType.USB);
            // Each row holds only the brand-specific arguments, and the shared output options are
            // appended here. If those options change, only this line needs editing.
            Assert.Equal(readArguments + " -o gpx,gpxver=1.1 -F -", gps.GetReadTrackCommand(null));
            Assert.False(gps.GetCanWrite());
            // The lambda reads the property, so the NotImplementedException must come from the
            // getter itself.
            Assert.Throws<NotImplementedException>(() => gps.GetWriteTrackCommand);
        }

        [Fact]
        public void UnknownBrandIsRejected()
        {
            // Casting 99 gives a value outside the enum's members, and the factory must throw
            // ArgumentException for it.
            Assert.Throws<ArgumentException>(() => GpsFactory.CreateGpsProtocol((SupportedGpsProtocols)99, ProtocolType.USB));
        }
    }
}
