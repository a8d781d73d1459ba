using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvleRix {
    internal sealed class GpsInfoWriter {

        /// <summary>
        /// Returns null when no encoder has that MIME type; Save would then fail.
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
        /// Always writes N and E, so southern or western positions cannot be stored.
        /// </summary>
        public static void WriteLongLat(string Filename, byte latDeg, byte latMin, double latSec, byte lonDeg, byte lonMin, double lonSec) {
            byte ltrb, ltri;
            Image myImage;
            PropertyItem[] PropertyItems;

            System.Drawing.Imaging.Encoder myEncoder =
                System.Drawing.Imaging.Encoder.Transformation;

            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            EncoderParameter myEncoderParameter;

            // Get an ImageCodecInfo object that represents the JPEG codec.
            ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");

            myImage = Image.FromFile(Filename);
            try {
                // PropertyItem has no public constructor, so existing items are reused as templates;
                // the photo needs at least two.
                PropertyItems = myImage.PropertyItems;
                int NouPrpId = PropertyItems.Length;
                PropertyItem[] PrpItms = new PropertyItem[NouPrpId];

                myImage.PropertyItems.CopyTo(PrpItms, 0);

                PrpItms[0].Id = 2;
                PrpItms[0].Type = 5;
                // 25 bytes, though three rationals need only 24.
                PrpItms[0].Len = 25;

                //---INITALIZZO IL CAMPO VALUE
                PrpItms[0].Value = new byte[25];

                try {
                    for (int f = 0; f < 25; f++)
                        PrpItms[0].Value[f] = 0;
                } catch { }

                PrpItms[0].Value[0] = latDeg;
                PrpItms[0].Value[4] = 1;
                PrpItms[0].Value[8] = latMin;
                PrpItms[0].Value[12] = 1;

                // Seconds are split into a 16-bit numerator over 100: byte 17 is the high byte, byte
                // 16 the low. Example: 12.34 s gives 4 and 210, numerator 1234. Values of 655.36 s or
                // more overflow.
                ltrb = (byte)(Math.Round(latSec * 100) / 256);
                ltri = (byte)(Math.Round(latSec * 100) % 256);

                PrpItms[0].Value[16] = ltri;
                PrpItms[0].Value[17] = ltrb;

                PrpItms[0].Value[20] = 100;

                myImage.SetPropertyItem(PrpItms[0]);


                //*************
                PrpItms[1].Id = 4;
                PrpItms[1].Type = 5;
                PrpItms[1].Len = 25;

                //---INITIALIZZO IL CAMPO VALUE
                PrpItms[1].Value = new byte[25];

                try {
                    for (int f = 0; f < 25; f++)
                        PrpItms[1].Value[f] = 0;
                } catch (Exception exception) {
                    System.Console.WriteLine("Error {0}", exception.ToString());
                }

                PrpItms[1].Value[0] = lonDeg;
                PrpItms[1].Value[4] = 1;
                PrpItms[1].Value[8] = lonMin;
                PrpItms[1].Value[12] = 1;

                ltrb = (byte)(Math.Round(lonSec * 100) / 256);
                ltri = (byte)(Math.Round(lonSec * 100) % 256);
                PrpItms[1].Value[16] = ltri;
                PrpItms[1].Value[17] = ltrb;

                PrpItms[1].Value[20] = 100;

                myImage.SetPropertyItem(PrpItms[1]);



                //CHANGING THE VALUE REF
                PrpItms[0].Id = 0;
                PrpItms[0].Type = 1;
                PrpItms[0].Len = 4;
                // Version bytes 2.2.0.0.
                PrpItms[0].Value[0] = 2;
                PrpItms[0].Value[1] = 2;
                PrpItms[0].Value[2] = 0;
                PrpItms[0].Value[3] = 0;
                myImage.SetPropertyItem(PrpItms[0]);

                //SETTING LATITUDE REF = N
                PrpItms[0].Id = 1;
                PrpItms[0].Type = 2;
                // Two bytes, letter plus null terminator.
                PrpItms[0].Len = 2;//3 SE SERVE IL TERMINATORE
                PrpItms[0].Value[0] = (byte)'N';//NORD
                PrpItms[0].Value[1] = (byte)0;
                myImage.SetPropertyItem(PrpItms[0]);

                //SETTING LONGITUDE REF = E
                PrpItms[0].Id = 3;
                PrpItms[0].Type = 2;
                PrpItms[0].Len = 2;//3 SE SERVE IL TERMINATORE
                PrpItms[0].Value[0] = (byte)'E';//EAST
                PrpItms[0].Value[1] = (byte)0;
                myImage.SetPropertyItem(PrpItms[0]);

                string TempFile = Filename + ".temp";

                // Transformation parameter values 13 and 15 are passed as the encoder's transform
                // codes on the two saves.
                myEncoderParameter = new EncoderParameter(myEncoder, (long)13);
                myEncoderParameters.Param[0] = myEncoderParameter;
                myImage.Save(TempFile, myImageCodecInfo, myEncoderParameters);
                // clean up
                myImage.Dispose();
                myImage = null;
                // Image.FromFile keeps the file locked until disposed, so the original can only be
                // deleted after this.
                GC.Collect();

                // If the second save fails, only the temp file remains.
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
