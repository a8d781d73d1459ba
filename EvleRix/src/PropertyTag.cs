/*
 * Numeric tag identifiers and value-type codes for image property items. GpsInfoWriter casts these
 * to int and short to fill PropertyItem.Id and Type.
 */
using System;

namespace EvleRix {
    public enum PropertyTagId : int {
        ImageDescription = 270,
        Make = 271,
        ImageUniqueID = 42016,
        UserComment = 37510,
        DateTime = 36867,
        GpsAltitude = 6,
        GpsAltitudeRef = 5,
        GpsDestBear = 24,
        GpsDestBearRef = 23,
        GpsDestDist = 26,
        GpsDestDistRef = 25,
        GpsDestLat = 20,
        GpsDestLatRef = 19,
        GpsDestLong = 22,
        GpsDestLongRef = 21,
        GpsGpsDop = 11,
        GpsGpsMeasureMode = 10,
        GpsGpsSatellites = 8,
        GpsGpsStatus = 9,
        GpsGpsTime = 7,
        /// <summary>
        /// The GPS-prefixed members are numbered within the Exif GPS directory, and this entry is
        /// the tag that points to that directory.
        /// </summary>
        GpsIFD = 34853,
        GpsImgDir = 17,
        GpsImgDirRef = 16,
        GpsLatitude = 2,
        GpsLatitudeRef = 1,
        GpsLongitude = 4,
        GpsLongitudeRef = 3,
        GpsMapDatum = 18,
        GpsSpeed = 13,
        GpsSpeedRef = 12,
        GpsTrack = 15,
        GpsTrackRef = 14,
        GpsVer = 0,
    }

    /// <summary>
    /// The type code sets the width of each element: Byte and ASCII take 1 byte, Short 2, Long 4,
    /// and Rational 8, as a pair of Longs.
    /// </summary>
    public enum PropertyTagType : short {
        ASCII = 2,
        Byte = 1,
        Long = 4,
        PixelFormat4bppIndexed = 0,
        Rational = 5,
        Short = 3,
        SLONG = 9,
        SRational = 10,
        Undefined = 7,
    }
}
