/*
 * Writes a fixed GPS position into a JPEG's metadata and rewrites the file in place. WriteLongLat
 * loads the image and reuses two of its existing property items as templates to build latitude,
 * longitude, GPS version and N/E reference tags. It then saves to a temp file, deletes the
 * original, and re-encodes the temp copy back under the original name. GetEncoderInfo supplies the
 * JPEG codec used for both saves.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvleRix {
    internal sealed class GpsInfoWriter {

        /// <summary>
        /// Linear search over the installed encoders using an exact, case-sensitive MimeType
        /// comparison; null comes back when nothing matches.
        /// </summary>
        static ImageCodecInfo GetEncoderInfo(String mimeType) {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j) {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Degrees and minutes are whole bytes (0–255), and seconds keep two decimals. The
        /// hemisphere is not a parameter: the references written below are always N and E.
        /// </summary>
        public static void WriteLongLat(string Filename, byte latDeg, byte latMin, double latSec, byte lonDeg, byte lonMin, double lonSec) {
            byte secondsHigh, secondsLow;
            Image myImage;
            PropertyItem[] PropertyItems;

            System.Drawing.Imaging.Encoder myEncoder =
                System.Drawing.Imaging.Encoder.Transformation;

            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            EncoderParameter myEncoderParameter;

            // Get an ImageCodecInfo object that represents the JPEG codec.
            ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");

            // Image.FromFile keeps the file locked until the image is disposed, which is why each
            // delete below comes after a Dispose.
            myImage = Image.FromFile(Filename);
            try {
                PropertyItems = myImage.PropertyItems;
                int itemCount = PropertyItems.Length;
                // The copy is indexed at 0 and 1 below, so the photo must already carry at least
                // two property items, or an IndexOutOfRangeException is thrown.
                PropertyItem[] items = new PropertyItem[itemCount];

                myImage.PropertyItems.CopyTo(items, 0);

                // The value holds 8-byte rationals, numerator then denominator, little-endian:
                // degrees/1 at bytes 0 and 4, minutes/1 at 8 and 12, and seconds/100 starting at
                // 16 and 20. Example: 45°30'12.34" is stored as 45/1, 30/1, 1234/100.
                items[0].Id = (int)PropertyTagId.GpsLatitude;
                items[0].Type = (short)PropertyTagType.Rational;
                items[0].Len = 25;

                //---INITALIZZO IL CAMPO VALUE
                items[0].Value = new byte[25];

                try {
                    for (int f = 0; f < 25; f++)
                        items[0].Value[f] = 0;
                } catch { }

                items[0].Value[0] = latDeg;
                items[0].Value[4] = 1;
                items[0].Value[8] = latMin;
                items[0].Value[12] = 1;

                // Seconds are split into a 16-bit numerator over 100: byte 17 is the high byte, byte
                // 16 the low. Example: 12.34 s gives 4 and 210, numerator 1234. Values of 655.36 s or
                // more overflow.
                secondsHigh = (byte)(Math.Round(latSec * 100) / 256);
                // Math.Round sends midpoints to the even neighbour, so 0.125 s becomes 12, not 13.
                secondsLow = (byte)(Math.Round(latSec * 100) % 256);

                items[0].Value[16] = secondsLow;
                items[0].Value[17] = secondsHigh;

                // Only the low byte of the zero-filled 32-bit denominator is set, which gives 100.
                items[0].Value[20] = 100;

                myImage.SetPropertyItem(items[0]);


                //*************
                items[1].Id = (int)PropertyTagId.GpsLongitude;
                items[1].Type = (short)PropertyTagType.Rational;
                items[1].Len = 25;

                //---INITIALIZZO IL CAMPO VALUE
                items[1].Value = new byte[25];

                try {
                    for (int f = 0; f < 25; f++)
                        items[1].Value[f] = 0;
                } catch (Exception exception) {
                    System.Console.WriteLine("Error {0}", exception.ToString());
                }

                items[1].Value[0] = lonDeg;
                items[1].Value[4] = 1;
                items[1].Value[8] = lonMin;
                items[1].Value[12] = 1;

                secondsHigh = (byte)(Math.Round(lonSec * 100) / 256);
                secondsLow = (byte)(Math.Round(lonSec * 100) % 256);
                items[1].Value[16] = secondsLow;
                items[1].Value[17] = secondsHigh;

                items[1].Value[20] = 100;

                myImage.SetPropertyItem(items[1]);



                //CHANGING THE VALUE REF
                items[0].Id = (int)PropertyTagId.GpsVer;
                // This reuses the latitude item and its 25-byte buffer; Len 4 limits the stored
                // value to the first four bytes, version 2.2.0.0.
                items[0].Type = (short)PropertyTagType.Byte;
                items[0].Len = 4;
                items[0].Value[0] = 2;
                items[0].Value[1] = 2;
                items[0].Value[2] = 0;
                items[0].Value[3] = 0;
                myImage.SetPropertyItem(items[0]);

                //SETTING LATITUDE REF = N
                items[0].Id = (int)PropertyTagId.GpsLatitudeRef;
                // Len 2 counts the letter and its null terminator; the remaining bytes of the
                // buffer are ignored.
                items[0].Type = (short)PropertyTagType.ASCII;
                items[0].Len = 2;//3 SE SERVE IL TERMINATORE
                items[0].Value[0] = (byte)'N';//NORD
                items[0].Value[1] = 0;
                myImage.SetPropertyItem(items[0]);

                //SETTING LONGITUDE REF = E
                items[0].Id = (int)PropertyTagId.GpsLongitudeRef;
                items[0].Type = (short)PropertyTagType.ASCII;
                items[0].Len = 2;//3 SE SERVE IL TERMINATORE
                items[0].Value[0] = (byte)'E';//EAST
                items[0].Value[1] = 0;
                myImage.SetPropertyItem(items[0]);

                string TempFile = Filename + ".temp";

                myEncoderParameter = new EncoderParameter(myEncoder, (long)13);
                myEncoderParameters.Param[0] = myEncoderParameter;
                myImage.Save(TempFile, myImageCodecInfo, myEncoderParameters);
                // clean up
                myImage.Dispose();
                // The Dispose just above releases the lock on the original so it can be deleted,
                // and nulling the variable keeps the finally block from disposing it a second
                // time.
                myImage = null;
                GC.Collect();

                // Until the save below finishes, the photo exists only as the temp copy, so a
                // failure here leaves it under the .temp name.
                System.IO.File.Delete(Filename);
                myImage = Image.FromFile(TempFile);
                myEncoderParameter = new EncoderParameter(myEncoder, (long)15);
                myEncoderParameters.Param[0] = myEncoderParameter;
                myImage.Save(Filename, myImageCodecInfo, myEncoderParameters);
                // clean up
                myImage.Dispose();
                myImage = null;
                GC.Collect();

                System.IO.File.Delete(TempFile);
            } finally {
                // An exception on the way would leave the photo, or its temp copy, open and locked.
                if (myImage != null)
                    myImage.Dispose();
            }
        }

    }
}
