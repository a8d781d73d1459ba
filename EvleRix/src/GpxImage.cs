/*
 * Wraps a System.Drawing image, loaded from a path or handed in, and reads and writes its EXIF
 * property items: the capture date, GPS latitude and longitude with their N/S/E/W refs, and
 * several tags used as text slots (unique id for a video, description for a video URL, Make for
 * "width|height", bearing ref for a heading, user comment for a "flag|text" pair). Set methods
 * change only the in-memory image. Save and Rotate write it back by saving a temp JPEG beside the
 * file, deleting the original and moving the temp into its place. The resize helpers build
 * thumbnails and web copies and write the GPS tags onto them again. GpsPoint and GpsLocation are
 * plain holders that Location returns, and GpsPoint also gives degree, minute and second text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using BitmapEncoder = System.Windows.Media.Imaging.BitmapEncoder;
using Win = System.Windows.Media.Imaging;
using Uri = System.Uri;
using System.IO;
using System.Xml;

namespace EvleRix {
    public class GpxImage {
        /// <summary>
        /// An empty value means there is no backing file: Save does nothing and the date lookup
        /// skips the XMP fallback.
        /// </summary>
        private string _fullFilename = string.Empty;
        /// <summary>
        /// The default thumbnail box is landscape, 190 by 126; Thumbnail swaps the two for portrait
        /// images.
        /// </summary>
        private int _thumbnailWidth = 190;
        private int _thumbnailHeight = 126;
        /// <summary>
        /// Read only by the path constructor. It is the last fallback date when neither EXIF nor
        /// XMP gives one.
        /// </summary>
        private DateTime _filecreationTime;
        private Image _image;
        /// <summary>
        /// Set by each Thumbnail read and released by Close or DisposeThumbnail.
        /// </summary>
        private Image _thumbImage;
        /// <summary>
        /// ASCII is used for the date and the other text tags. Characters outside ASCII become '?'
        /// when encoded.
        /// </summary>
        private static ASCIIEncoding _encoding = new ASCIIEncoding();
        /// <summary>
        /// The comment tag (37510) holds UTF-8, so accented letters stay; ASCII text reads the same.
        /// </summary>
        private static UTF8Encoding _commentEncoding = new UTF8Encoding();

        #region Constructors
        /// <summary>
        /// Only a missing file and OutOfMemoryException, which Image.FromFile raises for data it
        /// can't decode, are caught and logged. In those cases _image stays null and later members
        /// that use it throw. Image.FromFile keeps the file open until the image is disposed, which
        /// is why Save and Rotate never write over it directly.
        /// </summary>
        public GpxImage(string filename) {
            try {
                _fullFilename = filename;
                System.IO.FileInfo f = new System.IO.FileInfo(filename);
                _filecreationTime = f.CreationTime;
                _image = Image.FromFile(filename);
            }
            catch (OutOfMemoryException) {
                Console.WriteLine("OutOfMemoryException occurred on file: " + filename);
            }
            catch (System.IO.FileNotFoundException e) {
                Console.WriteLine("File: " + e.FileName + " was not found in GpxImage");
            }
        }

        /// <summary>
        /// With no filename, Save does nothing, the creation time stays at its default and the XMP
        /// date lookup is skipped.
        /// </summary>
        public GpxImage(Image image) {
            _image = image;
        }

        /// <summary>
        /// Writes a thumbnail file to output and loads it as Image. FullFilename stays empty, so
        /// Save has no effect on this instance.
        /// </summary>
        public GpxImage(string filename, string output) {
            GenerateThumbnail(filename,output);
        }

        public GpxImage() { }
        #endregion

        public string FullFilename {
            get { return _fullFilename; }
            set { _fullFilename = value; }
        }

        /// <summary>
        /// FullFilename must contain a backslash, because the directory is everything before the
        /// last one. The image is always written as JPEG, whatever the extension. It is disposed
        /// and finalizers are drained before the delete so the handle opened by FromFile is
        /// released. Afterwards the image is reopened, so the instance stays usable.
        /// </summary>
        public void Save() {
            if (_fullFilename != string.Empty) {
                string directory = _fullFilename.Substring(0, _fullFilename.LastIndexOf(@"\"));
                string tempName = System.Guid.NewGuid().ToString().Replace("-", "");
                _image.Save(directory + @"\" + tempName + ".jpg", ImageFormat.Jpeg);
                _image.Dispose();
                _image = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                try {
                    System.IO.File.Delete(_fullFilename);
                    System.IO.File.Move(directory + @"\" + tempName + ".jpg", FullFilename);
                    _image = Image.FromFile(_fullFilename);
                }
                catch (Exception) {
                    // The temp file is removed only while the original is still there: after a
                    // failed move it is the one copy left. The image is reopened from either.
                    if (System.IO.File.Exists(_fullFilename)) {
                        System.IO.File.Delete(directory + @"\" + tempName + ".jpg");
                        _image = Image.FromFile(_fullFilename);
                    }
                    else
                        _image = Image.FromFile(directory + @"\" + tempName + ".jpg");
                }
            }
        }

        /// <summary>
        /// A null _image raises NullReferenceException, which is caught and logged. The thumbnail
        /// is checked for null first, so its catch only guards a race.
        /// </summary>
        public void Close() {
            try {
                _image.Dispose();
                _image = null;
            }
            catch (NullReferenceException) {
                Console.WriteLine("Image was empty in GpxImage.Close()");
            }
            if (_thumbImage != null) {
                try {
                    _thumbImage.Dispose();
                    _thumbImage = null;
                }
                catch (NullReferenceException) {
                    Console.WriteLine("ThumbImage was empty in GpxImage.Close()");
                }
            }
        }

        public Image Image {
            get { return _image; }
            set { _image = value; }
        }

        public int ThumbnailWidth {
            set { _thumbnailWidth = value; }
            get { return _thumbnailWidth; }
        }

        public int ThumbnailHeight {
            set { _thumbnailHeight = value; }
            get { return _thumbnailHeight; }
        }

        /// <summary>
        /// Reads the tag named DateTime and drops its last byte, the trailing NUL. A missing tag
        /// makes GetPropertyItem throw, which leads to the fallbacks. For a path containing
        /// "thumbnails", every "photo" in it is replaced with "backup\photo", for example
        /// "C:\a\thumbnails\photo1.jpg" becomes "C:\a\thumbnails\backup\photo1.jpg". If that backup
        /// exists, its date is copied in and saved, but this call still returns the fallback value,
        /// and the copied date is seen only on the next read. An ApplicationException thrown by the
        /// XMP parser escapes this getter.
        /// </summary>
        public DateTime GetExifDateTime {
            get {
                PropertyItem pi = null;
                try {
                    pi = _image.GetPropertyItem((int)PropertyTagId.DateTime); //Datetimeoriginal Exif Tag
                }
                catch (Exception) {
                    if (this.FullFilename.Contains(@"thumbnails")) {
                        string backupName = this.FullFilename.Replace(@"photo", @"backup\photo");
                        if (System.IO.File.Exists(backupName)) {
                            GpxImage GpxBackupImage = new GpxImage(backupName);
                            this.SetExifDateTime(GpxBackupImage.GetExifDateTime);
                            this.Save();
                            GpxBackupImage.Close();
                        }
                    }
                    // Falls back to the XMP date. If that date is missing, the file creation time
                    // is used instead. An image from the Image-based constructor has no file, so
                    // neither: its date is unset.
                    DateTime dtOrig = FullFilename == string.Empty ? DateTime.MinValue : GetDateTimeOriginalXmp(GetXmpXmlDocFromImage(FullFilename));
                    if (dtOrig > DateTime.MinValue) {
                        return dtOrig;
                    }
                    return _filecreationTime;
                }
                // An empty value gives MinValue, and text that is no date gives MinValue through
                // ExifDTToDateTime.
                string exifDT = _encoding.GetString(pi.Value, 0, pi.Len - 1);
                if (string.IsNullOrEmpty(exifDT)) {
                    return DateTime.MinValue;
                }
                return ExifDTToDateTime(exifDT);
            }
        }

        /// <summary>
        /// The format gives 19 characters, for example "2010:05:03 14:22:01", and with the NUL
        /// terminator that is the 20 bytes set in Len. The change stays in memory until Save.
        /// </summary>
        public void SetExifDateTime(DateTime dateTimeToSet) {
            string dateTimeStr = dateTimeToSet.ToString("yyyy:MM:dd HH:mm:ss");
            PropertyItem pi = CreatePropertyItem();
            pi.Id = (int)PropertyTagId.DateTime;
            pi.Len = 20;
            pi.Type = (short)PropertyTagType.ASCII;
            pi.Value = _encoding.GetBytes(dateTimeStr + '\x0');
            _image.SetPropertyItem(pi);
        }

        /// <summary>
        /// The defaults 181 and 91 lie outside valid longitude and latitude, so they mark a
        /// coordinate that wasn't read. Each tag is read in its own try, so a missing ref or value
        /// leaves only that part at its default. The ref letter is read before its value because it
        /// is passed to GPSRational with the data. The time comes from GetExifDateTime, which can
        /// rewrite a thumbnail file as a side effect.
        /// </summary>
        public GpsLocation Location() {
            string sign = string.Empty;
            string eastWest = string.Empty;
            double lon = 181;
            double lat = 91;

            PropertyItem pi;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.GpsLatitudeRef);
                if (pi != null) {
                    byte[] data = pi.Value;
                    sign = System.Text.Encoding.ASCII.GetString(data, 0, 1);
                }
            }
            catch { }
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.GpsLatitude);
                if (pi != null) {
                    byte[] data = pi.Value;
                    lat = new GPSRational(data, sign).ToDouble();
                }
            }
            catch { }
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.GpsLongitudeRef);
                if (pi != null) {
                    byte[] data = pi.Value;
                    eastWest = System.Text.Encoding.ASCII.GetString(data, 0, 1);
                }
            }
            catch { }
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.GpsLongitude);
                if (pi != null) {
                    byte[] data = pi.Value;
                    lon = new GPSRational(data, eastWest).ToDouble();
                }
            }
            catch { }
            return new GpsLocation(new GpsPoint(lat, lon), GetExifDateTime);
        }

        /// <summary>
        /// A missing tag gives an empty string, and IsVideo treats any non-empty id as marking a
        /// video.
        /// </summary>
        public string GetImageUniqueId() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.ImageUniqueID);
            }
            catch {
                return string.Empty;

            }
            string uniqueId = _encoding.GetString(pi.Value, 0, pi.Len);
            if (string.IsNullOrEmpty(uniqueId)) {
                return string.Empty;
            }
            return uniqueId;
        }

        /// <summary>
        /// Stores the given name as the unique id, with no terminator, so Len equals the character
        /// count. Non-ASCII characters are stored as '?'.
        /// </summary>
        public void SetImageUniqueId(string filename) {
            PropertyItem pi = CreatePropertyItem();
            pi.Id = (int)PropertyTagId.ImageUniqueID;
            pi.Len = filename.Length;
            pi.Type = (short)PropertyTagType.Undefined;
            pi.Value = _encoding.GetBytes(filename);
            _image.SetPropertyItem(pi);
        }

        /// <summary>
        /// The URL is kept in the ImageDescription tag. A missing tag gives an empty string.
        /// </summary>
        public string GetVideoURL() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.ImageDescription);
            }
            catch {
                return string.Empty;
            }
            string url = _encoding.GetString(pi.Value, 0, pi.Len);
            if (string.IsNullOrEmpty(url)) {
                return string.Empty;
            }
            return url;
        }

        /// <summary>
        /// Null or empty input leaves any existing URL untouched.
        /// </summary>
        public void SetVideoURL(string url) {
            if (!string.IsNullOrEmpty(url)) {
                PropertyItem pi = CreatePropertyItem();
                pi.Id = (int)PropertyTagId.ImageDescription;
                pi.Len = url.Length;
                pi.Type = (short)PropertyTagType.Undefined;
                pi.Value = _encoding.GetBytes(url);
                _image.SetPropertyItem(pi);
            }
        }

        /// <summary>
        /// The comment tag holds "flag|text". Everything after the first '|' is returned, for
        /// example "Private|Lunch" gives "Lunch", and any further '|' are kept. Without a '|' the
        /// whole value is returned, so a bare "Private" comes back as the comment text.
        /// </summary>
        public string GetUserComment() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.UserComment);
            }
            catch {
                return string.Empty;
            }
            string userComment = _commentEncoding.GetString(pi.Value, 0, pi.Len);
            if (string.IsNullOrEmpty(userComment)) {
                return string.Empty;
            }
            if (userComment.Contains("|")) {
                return userComment.Substring(userComment.IndexOf("|") + 1);
            }
            return userComment;
        }

        /// <summary>
        /// Splits the value in the same way as GetUserComment, then HTML-encodes it with ParseText,
        /// escaping every character it handles.
        /// </summary>
        public string GetUserCommentHtml() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.UserComment);
            }
            catch {
                return string.Empty;
            }
            string userComment = _commentEncoding.GetString(pi.Value, 0, pi.Len);
            if (!string.IsNullOrEmpty(userComment)) {
                if (userComment.Contains("|")) {
                    userComment = userComment.Substring(userComment.IndexOf("|") + 1);
                }
                userComment = ParseText(userComment, false);
                return userComment;
            }
            return string.Empty;
        }

        /// <summary>
        /// With allow false, '&amp;' is replaced first so the ampersands of later entities aren't
        /// escaped twice, and a backslash is doubled. Lowercase accented letters such as "é " are
        /// matched only when followed by a space, so inside a word they pass through unchanged,
        /// while the uppercase forms are always replaced. With allow true, only spaces and line
        /// breaks change.
        /// </summary>
        public string ParseText(string text, bool allow) {

            StringBuilder sb = new StringBuilder(text);

            #region Character translations
            if (!allow) {
                sb.Replace("&", "&amp;");
                sb.Replace(@"\", "\\\\");
                sb.Replace("<", "&lt;");
                sb.Replace(">", "&gt;");
                sb.Replace(@"""", "&quot;");
                sb.Replace("'", "&rsquo;");
                sb.Replace("—", "&mdash;");
                sb.Replace("–", "&ndash;");
                sb.Replace("¡", "&iexcl;");
                sb.Replace("¿", "&iquest;");
                sb.Replace("‘", "&lsquo;");
                sb.Replace("’", "&rsquo;");
                sb.Replace("“", "&ldquo;");
                sb.Replace("”", "&rdquo;");
                sb.Replace("¢", "&cent;");
                sb.Replace("£", "&pound;");
                sb.Replace("¥", "&yen;");
                sb.Replace("€", "&euro;");
                sb.Replace("<" + Convert.ToChar(160), "&lt;");
                sb.Replace(">" + Convert.ToChar(160), "&gt;");
                sb.Replace("±", "&plusmn;");
                sb.Replace("« ", "&laquo; ");
                sb.Replace("»", "&raquo;");
                sb.Replace("÷", "&divide;");
                sb.Replace("§", "&sect;");
                sb.Replace("©", "&copy;");
                sb.Replace("®", "&reg;");
                sb.Replace("µ", "&micro;");
                sb.Replace("¶", "&para;");
                sb.Replace("·", "&middot;");
                sb.Replace("á ", "&aacute; ");
                sb.Replace("â ", "&acirc; ");
                sb.Replace("à ", "&agrave; ");
                sb.Replace("å ", "&aring; ");
                sb.Replace("ã ", "&atilde; ");
                sb.Replace("ä ", "&auml; ");
                sb.Replace("Á", "&Aacute;");
                sb.Replace("Â", "&Acirc;");
                sb.Replace("À", "&Agrave;");
                sb.Replace("Å", "&Aring;");
                sb.Replace("Ã", "&Atilde;");
                sb.Replace("Ä", "&Auml;");
                sb.Replace("æ ", "&aelig; ");
                sb.Replace("Æ", "&AElig;");
                sb.Replace("ç ", "&ccedil; ");
                sb.Replace("Ç", "&Ccedil;");
                sb.Replace("é ", "&eacute; ");
                sb.Replace("ê ", "&ecirc; ");
                sb.Replace("è ", "&egrave; ");
                sb.Replace("ë ", "&euml; ");
                sb.Replace("É", "&Eacute;");
                sb.Replace("Ê", "&Ecirc;");
                sb.Replace("È", "&Egrave;");
                sb.Replace("Ë", "&Euml;");
                sb.Replace("í ", "&iacute; ");
                sb.Replace("î ", "&icirc; ");
                sb.Replace("ì ", "&igrave; ");
                sb.Replace("ï ", "&iuml; ");
                sb.Replace("Í", "&Iacute;");
                sb.Replace("Î", "&Icirc;");
                sb.Replace("Ì", "&Igrave;");
                sb.Replace("Ï", "&Iuml;");
                sb.Replace("ñ ", "&ntilde; ");
                sb.Replace("Ñ", "&Ntilde;");
                sb.Replace("ó ", "&oacute; ");
                sb.Replace("ô ", "&ocirc; ");
                sb.Replace("ò ", "&ograve; ");
                sb.Replace("ø ", "&oslash; ");
                sb.Replace("õ ", "&otilde; ");
                sb.Replace("ö ", "&ouml; ");
                sb.Replace("Ó", "&Oacute;");
                sb.Replace("Ô", "&Ocirc;");
                sb.Replace("Ò", "&Ograve;");
                sb.Replace("Ø", "&Oslash;");
                sb.Replace("Õ", "&Otilde;");
                sb.Replace("Ö", "&Ouml;");
                sb.Replace("ß", "&szlig;");
                sb.Replace("ú ", "&uacute; ");
                sb.Replace("û ", "&ucirc; ");
                sb.Replace("ù ", "&ugrave; ");
                sb.Replace("Ú", "&Uacute;");
                sb.Replace("Û", "&Ucirc;");
                sb.Replace("Ù", "&Ugrave;");
                sb.Replace("ü ", "&uuml; ");
                sb.Replace("Ü", "&Uuml;");
                sb.Replace("ÿ", "&yuml;");
            }
            #endregion

            // Example: "a  b" becomes "a &nbsp;b". Three spaces become " &nbsp; ", because matches
            // don't overlap.
            sb.Replace("  ", " &nbsp;");

            #region Output
            // ReadLine splits on "\r", "\n" and "\r\n". Each line, the last one included, gets
            // "<br>", so "a\nb" becomes "a<br>b<br>". Empty text gives an empty result.
            StringReader reader = new StringReader(sb.ToString());
            StringWriter writer = new StringWriter();

            // each line break becomes an HTML <br>
            while (reader.Peek() > -1) {
                string line = reader.ReadLine();
                writer.Write(line + "<br>");
            }
            #endregion
            return writer.GetStringBuilder().ToString();
        }

        /// <summary>
        /// A missing tag gives an empty string, while a tag with an empty value gives "-1", so
        /// callers see two different results for no heading. Embedded NULs are removed.
        /// </summary>
        public string GetHeading() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.GpsDestBearRef);
            }
            catch {
                return string.Empty;
            }
            string heading = _encoding.GetString(pi.Value, 0, pi.Len);
            if (string.IsNullOrEmpty(heading)) {
                return "-1";
            }
            return heading.Replace("\0", "");
        }

        public bool IsVideo {
            get {
                if (GetImageUniqueId() == string.Empty)
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Returns the raw "width|height" text stored by SetImageDimensions, for example "800|600",
        /// without splitting it.
        /// </summary>
        public string GetImageDimensions() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.Make);
            }
            catch {
                return string.Empty;
            }
            string strDimensions = _encoding.GetString(pi.Value, 0, pi.Len);
            if (string.IsNullOrEmpty(strDimensions)) {
                return string.Empty;
            }
            return strDimensions;
        }
        /// <summary>
        /// Only the latitude tag is checked, and the answer comes from GPSRational. A missing tag
        /// or any error counts as the right format.
        /// </summary>
        public bool IsRightFormat() {
            try {
                PropertyItem pi = _image.GetPropertyItem((int)PropertyTagId.GpsLatitude);
                if (pi != null) {
                    byte[] data = pi.Value;
                    GPSRational r = new GPSRational(data,"N");
                    return r.IsRightFormat();
                }
                return true;
            }
            catch {
                return true;
            }
        }
        /// <summary>
        /// Stores the size as ASCII text, for example 800 and 600 become "800|600", 7 bytes with no
        /// terminator.
        /// </summary>
        public void SetImageDimensions(int width, int height) {
            PropertyItem pi = CreatePropertyItem();
            pi.Id = (int)PropertyTagId.Make;
            string strDimensions = width + "|" + height;
            pi.Len = strDimensions.Length;
            pi.Type = (short)PropertyTagType.Undefined;
            pi.Value = _encoding.GetBytes(strDimensions);
            _image.SetPropertyItem(pi);
        }
        /// <summary>
        /// Stores the heading text with no terminator. GeoTag passes the number formatted with the
        /// current culture.
        /// </summary>
        public void SetHeading(string heading) {
            PropertyItem pi = CreatePropertyItem();
            pi.Id = (int)PropertyTagId.GpsDestBearRef;
            pi.Len = heading.Length;
            pi.Type = (short)PropertyTagType.Undefined;
            pi.Value = _encoding.GetBytes(heading);
            _image.SetPropertyItem(pi);
        }

        /// <summary>
        /// Keeps the current flag and replaces the text, for example "Public" and "Hi" give
        /// "Public|Hi". Len counts UTF-8 bytes, not characters, because an accented letter takes
        /// two bytes.
        /// </summary>
        public void SetUserComment(string comment) {
            PropertyItem pi = CreatePropertyItem();

            pi.Id = (int)PropertyTagId.UserComment;
            string newComment = GetPublicPrivate() + "|" + comment;
            pi.Len = _commentEncoding.GetByteCount(newComment);
            pi.Type = (short)PropertyTagType.Undefined;
            pi.Value = _commentEncoding.GetBytes(newComment);
            _image.SetPropertyItem(pi);
        }

        /// <summary>
        /// The opposite of SetUserComment: it replaces the flag and keeps the existing comment
        /// text.
        /// </summary>
        public void SetPublicPrivate(string comment) {
            PropertyItem pi = CreatePropertyItem();
            pi.Id = (int)PropertyTagId.UserComment;
            string newComment = comment + "|" + GetUserComment();
            pi.Len = _commentEncoding.GetByteCount(newComment);
            pi.Type = (short)PropertyTagType.Undefined;
            pi.Value = _commentEncoding.GetBytes(newComment);
            _image.SetPropertyItem(pi);
        }

        /// <summary>
        /// Gives "Public" when the tag is missing or empty. With a '|' it returns whatever comes
        /// before it, without checking the value. Without a '|' only the exact value "Private"
        /// counts as private.
        /// </summary>
        public string GetPublicPrivate() {
            PropertyItem pi = null;
            try {
                pi = _image.GetPropertyItem((int)PropertyTagId.UserComment);
            }
            catch {
                return "Public";
            }
            string userComment = _commentEncoding.GetString(pi.Value, 0, pi.Len);
            if (string.IsNullOrEmpty(userComment)) {
                return "Public";
            }
            if (userComment.Contains("|")) {
                return userComment.Substring(0, userComment.IndexOf("|"));
            }
            else if (userComment == "Private") {
                return userComment;
            }
            return"Public";
        }

        /// <summary>
        /// The image is stretched to exactly the thumbnail size, whatever its aspect, and the film
        /// overlay is drawn over the whole area. The new bitmap replaces _image, so the EXIF tags
        /// of the old image are no longer on it.
        /// </summary>
        public void AddVideoWaterMark() {
            Image old = _image;
            _image = ResizeImage(ThumbnailWidth, ThumbnailHeight, true);
            old.Dispose();
            using (Graphics g = Graphics.FromImage(_image))
                g.DrawImage(Properties.Resources.film, new Rectangle(0, 0, _thumbnailWidth, _thumbnailHeight));
        }

        /// <summary>
        /// Fits the image inside 800 by 600 and keeps the aspect ratio. The GPS tags are copied
        /// because a new bitmap starts with no property items. Location is read twice, once per
        /// tag, and if either write fails the copy is returned without the remaining tags. The
        /// caller owns the returned image.
        /// </summary>
        public Image WebImage() {
            Image webImage = ResizeImage(800, 600, false);
            try {
                WriteGpsExifProperty(webImage, Location().Point.Longitude, PropertyTagId.GpsLongitude);
                WriteGpsExifProperty(webImage, Location().Point.Latitude, PropertyTagId.GpsLatitude);
            }
            catch { }
            return webImage;
        }

        /// <summary>
        /// For portrait images the box is swapped to 126 by 190. For example, 3000x4000 gives rat1
        /// = 126/190 = 0.66 &lt; rat2 = 0.75, so the width bounds it: 126 by 168. Each read builds
        /// a new image and stores it in _thumbImage.
        /// </summary>
        public Image Thumbnail {
            get {
                if (Image.Height > Image.Width) {
                    _thumbImage = ResizeImage(_thumbnailHeight, _thumbnailWidth, false);
                }
                else {
                    _thumbImage = ResizeImage(_thumbnailWidth, _thumbnailHeight, false);
                }
                try {
                    WriteGpsExifProperty(_thumbImage, Location().Point.Longitude, PropertyTagId.GpsLongitude);
                    WriteGpsExifProperty(_thumbImage, Location().Point.Latitude, PropertyTagId.GpsLatitude);
                }
                catch { }
                return _thumbImage;
            }
        }

        /// <summary>
        /// The local width is the thumbnail height (126) and height is the thumbnail width (190),
        /// so the image fits inside 190 wide by 126 tall. For 4000x3000, rat2 = 1.33 ≤ 1.51, so the
        /// result is 126 high and 168 wide. For 4000x2000, rat2 = 2, so it is 190 wide and 95 high.
        /// The System.Drawing load only supplies the source size.
        /// </summary>
        public void GenerateThumbnail(string filename, string output) {
            int width = ThumbnailHeight;
            int height = ThumbnailWidth;
            int newWidth = 0;
            int newHeight = 0;
            Image image = Bitmap.FromFile(filename);
            double rat1 = height / (double)width;
            double rat2 = image.Width / (double)image.Height;
            if (rat1 >= rat2) {     // height is the bounding dimension
                newHeight = width;
                newWidth = Convert.ToInt32(width * rat2);
            }
            else {                  // width is the bounding dimension
                newWidth = height;
                newHeight = Convert.ToInt32(height / rat2);
            }
            image.Dispose();

            // OnLoad reads the whole source at EndInit. Setting both decode sizes scales to
            // exactly these dimensions.
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri(filename);
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.DecodePixelHeight = newHeight;
            src.DecodePixelWidth = newWidth;
            src.EndInit();

            BitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(src));

            FileStream fs = new FileStream(output, FileMode.Create, FileAccess.Write);

            if (fs != null && fs.CanWrite) {
                try {
                    encoder.Save(fs);
                }
                catch { fs.Close(); throw; }
                fs.Close();
                // The output is loaded back as Image and stays open until Close.
                Image = System.Drawing.Image.FromFile(output);
            }
        }

        /// <summary>
        /// Safe to call with no thumbnail: the NullReferenceException is swallowed and the field is
        /// cleared either way.
        /// </summary>
        public void DisposeThumbnail() {
            try {
                _thumbImage.Dispose();
            }
            catch (NullReferenceException) { }
            _thumbImage = null;
        }

        /// <summary>
        /// Minutes is read as a fraction in units of 1e-8 degrees, for example 12 and 50000000 give
        /// 12.5. "W" or "S", in either case, makes the result negative.
        /// </summary>
        public double ConvertDDMMtoDec(int Degrees, int Minutes, string Sign) {
            double DecLongitude = Minutes / (1.0 * System.Math.Pow(10.0, 8.0)) + Degrees;
            if ((Sign.ToUpper() == "W") || (Sign.ToUpper() == "S"))
                DecLongitude *= -1;
            return DecLongitude;
        }

        /// <summary>
        /// The point's longitude comes first here. A GpsPoint built without a heading has heading
        /// 0, which is written, because only -1 means none.
        /// </summary>
        public void GeoTag(GpsPoint gpspoint) {
            GeoTag(gpspoint.Longitude, gpspoint.Latitude, gpspoint.Heading);
        }

        public void GeoTag(double longitude, double latitude) {
            GeoTag(longitude, latitude, -1);
        }

        /// <summary>
        /// A heading of -1 leaves any stored heading untouched. Both coordinates are written to
        /// _image and persist only after Save.
        /// </summary>
        public void GeoTag(double longitude, double latitude, double heading) {
            if (heading != -1) {
                SetHeading(heading + "");
            }
            WriteGpsExifProperty(latitude, PropertyTagId.GpsLatitude);
            WriteGpsExifProperty(longitude, PropertyTagId.GpsLongitude);
        }

        #region helper functions

        /// <summary>
        /// Takes the absolute value, rounds it to the nearest UInt32 (ties to even) and returns its
        /// 4 bytes in the machine's byte order. For example, 1 gives 01 00 00 00 on little-endian
        /// machines.
        /// </summary>
        private byte[] GetBytes(double d) {
            return BitConverter.GetBytes(Convert.ToUInt32(d * (d < 0 ? -1 : 1)));
        }

        private static DateTime ExifDTToDateTime(string exifDT) {
            try {
                // Expects "yyyy:MM:dd HH:mm:ss". Turning the space into ':' gives six parts, for
                // example "2010:05:03 14:22:01". Text that is no date, such as the all-zero date
                // of an unset camera clock, gives DateTime.MinValue.
                exifDT = exifDT.Replace(' ', ':');
                string[] parts = exifDT.Split(new char[] { ':' });
                int year = int.Parse(parts[0]);
                int month = int.Parse(parts[1]);
                int day = int.Parse(parts[2]);
                int hrs = int.Parse(parts[3]);
                int min = int.Parse(parts[4]);
                return new DateTime(year, month, day, hrs, min, int.Parse(parts[5]));
            }
            catch (FormatException) {
                return DateTime.MinValue;
            }
            catch (ArgumentOutOfRangeException) {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// With forceDimensions the result is exactly the box and is stretched. Otherwise it fits
        /// inside and keeps the aspect ratio. For example, 3000x4000 into 800x600 gives rat1 = 1.33
        /// ≥ 0.75, so the height bounds it: 450 by 600. The caller owns the bitmap, which has no
        /// property items.
        /// </summary>
        private Image ResizeImage(int maxWidth, int maxHeight, bool forceDimensions) {
            int newWidth = 0;
            int newHeight = 0;

            if (forceDimensions) {
                newWidth = maxWidth;
                newHeight = maxHeight;
            }
            else {
                double rat1 = maxWidth / (double)maxHeight;
                double rat2 = _image.Width / (double)_image.Height;
                if (rat1 >= rat2) {     // height is the bounding dimension
                    newHeight = maxHeight;
                    newWidth = Convert.ToInt32(maxHeight * rat2);
                }
                else {                  // width is the bounding dimension
                    newWidth = maxWidth;
                    newHeight = Convert.ToInt32(maxWidth / rat2);
                }
            }

            Bitmap bitmap = new Bitmap(newWidth, newHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

            graphics.DrawImage(_image, rect);
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Writes to the main image. The overload below writes to any image, such as a resized
        /// copy.
        /// </summary>
        private void WriteGpsExifProperty(double coordinate, PropertyTagId tagId) {
            WriteGpsExifProperty(_image, coordinate, tagId);
        }

        /// <summary>
        /// Writes three EXIF rationals, each an unsigned 32-bit numerator and denominator, 24 bytes
        /// in all, then the ref letter. Degrees and minutes are truncated, for example 12.5 gives
        /// 12/1 and 30/1. The third rational has denominator 100. Any tagId other than GpsLongitude
        /// is written as latitude. Zero counts as E or N.
        /// </summary>
        private void WriteGpsExifProperty(Image img, double coordinate, PropertyTagId tagId) {
            PropertyItem propItem;
            char sign;

            // Longitude/Latitude
            double absCoordinate = Math.Abs(coordinate);
            byte degrees = (byte)Math.Truncate(absCoordinate);               
            byte mins = (byte)Math.Truncate((absCoordinate - Math.Truncate(absCoordinate)) * 60);
            double secs = (((absCoordinate - Math.Truncate(absCoordinate)) * 60) - mins) * 60;
            byte[] bytes = new byte[3 * (4 + 4)];
            GetBytes(degrees).CopyTo(bytes, 0);
            GetBytes(1).CopyTo(bytes, 4);
            GetBytes(mins).CopyTo(bytes, 8);
            GetBytes(1).CopyTo(bytes, 12);
            byte secInt = (byte)(secs / 2.56);
            byte secFrac = (byte)((secs - (secInt * 2.56)) * 100);           
            GetBytes(secFrac).CopyTo(bytes, 16);
            GetBytes(secInt).CopyTo(bytes, 17);
            GetBytes(100).CopyTo(bytes, 20);

            propItem = CreatePropertyItem();
            propItem.Id = tagId == PropertyTagId.GpsLongitude ? (int)PropertyTagId.GpsLongitude : (int)PropertyTagId.GpsLatitude;
            propItem.Len = 24;
            propItem.Type = (short)PropertyTagType.Rational;
            propItem.Value = bytes;
            img.SetPropertyItem(propItem);

            // North or South / East or West
            propItem = CreatePropertyItem();
            if (tagId == PropertyTagId.GpsLongitude) {
                propItem.Id = (int)PropertyTagId.GpsLongitudeRef;
                if (coordinate >= 0)
                    sign = 'E';
                else sign = 'W';
            }
            else {
                propItem.Id = (int)PropertyTagId.GpsLatitudeRef;
                if (coordinate >= 0)
                    sign = 'N';
                else sign = 'S';
            }
            // The ref value is the letter plus a NUL, 2 bytes.
            propItem.Len = 2;
            propItem.Type = (short)PropertyTagType.ASCII;
            propItem.Value = new byte[2];
            propItem.Value[0] = Convert.ToByte(sign); 
            img.SetPropertyItem(propItem);
        }

        /// <summary>
        /// Returns null when no installed encoder has the given MIME type.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType) {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; ++i)
            {
              if (encoders[i].MimeType == mimeType)
                return encoders[i];
            }
            return null;
        }

        /// <summary>
        /// Left rotates by 270 degrees, otherwise by 90. It uses the same temp-file swap as Save
        /// and needs a backslash in FullFilename, but has no recovery step if the delete or move
        /// fails. Unsaved tag changes on _image are written out too.
        /// </summary>
        public void Rotate(bool left) {
            ImageCodecInfo myImageCodecInfo = GetEncoderInfo("image/jpeg");
          
            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Transformation;

            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            EncoderParameter myEncoderParameter = null;
            if (left)
                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.TransformRotate270);
            else
                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.TransformRotate90);

            myEncoderParameters.Param[0] = myEncoderParameter;
            string directory = _fullFilename.Substring(0, _fullFilename.LastIndexOf(@"\"));
            string tempName = System.Guid.NewGuid().ToString().Replace("-", "");
            _image.Save(directory + @"\" + tempName + ".jpg", myImageCodecInfo, myEncoderParameters);
            _image.Dispose();
            _image = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            System.IO.File.Delete(_fullFilename);
            System.IO.File.Move(directory + @"\" + tempName + ".jpg", FullFilename);
            _image = Image.FromFile(_fullFilename);
        }

        /// <summary>
        /// PropertyItem has no public constructor, so reflection calls its parameterless one. Every
        /// caller then sets Id, Len, Type and Value itself.
        /// </summary>
        private PropertyItem CreatePropertyItem() {
            return (PropertyItem)typeof(PropertyItem).GetConstructor(
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.Public, null,
                            new System.Type[] { }, null).Invoke(null);
        }

        /// <summary>
        /// Decodes the whole file as text and returns the span from the first "&lt;rdf:RDF" through
        /// the first "&lt;/rdf:RDF&gt;". It returns null when either marker is missing or at
        /// position 0.
        /// </summary>
        public static string GetXmpXmlDocFromImage(string filename) {
            string imageContent;
            using (StreamReader r = new StreamReader(filename)) {
                imageContent = r.ReadToEnd();
                r.Close();
            }
            string startXmp = @"<rdf:RDF";
            string endXmp = @"</rdf:RDF>";

            int startXmpPos = imageContent.IndexOf(startXmp, 0);
            int endXmpPos = imageContent.IndexOf(endXmp, 0);

            string result = null;
            if (endXmpPos > 0 && startXmpPos > 0) {
                result = imageContent.Substring(startXmpPos,
                    endXmpPos - startXmpPos + endXmp.Length);
            }
            return result;
        }

        /// <summary>
        /// Without a resolver, external resources in the XML are not fetched. A null or unparsable
        /// fragment makes the first LoadXml fail, which is logged, and MinValue is returned.
        /// </summary>
        private DateTime GetDateTimeOriginalXmp(string xmpXmlDoc) {
            XmlDocument metaDoc = new XmlDocument();
            metaDoc.XmlResolver = null;

            DateTime exifDate = DateTime.MinValue;
            try {
                metaDoc.LoadXml(xmpXmlDoc);
            }
            catch (Exception e) {
                Console.WriteLine("An error occured while loading XML metadata from image. " +
                    "The error was: " + e.Message);
                return exifDate;
            }
            try {
                metaDoc.LoadXml(xmpXmlDoc);
                XmlNamespaceManager namespaceMngr = new XmlNamespaceManager(
                    metaDoc.NameTable);
                namespaceMngr.AddNamespace("rdf",
                    @"http://www.w3.org/1999/02/22-rdf-syntax-ns#");
                namespaceMngr.AddNamespace("exif",
                    @"http://ns.adobe.com/exif/1.0/");
                namespaceMngr.AddNamespace("x",
                    @"adobe:ns:meta/");
                namespaceMngr.AddNamespace("xap",
                    @"http://ns.adobe.com/xap/1.0/");
                namespaceMngr.AddNamespace("tiff",
                    @"http://ns.adobe.com/tiff/1.0/");
                namespaceMngr.AddNamespace("dc",
                    @"http://purl.org/dc/elements/1.1/");

                // The paths match only elements, with rdf:Description directly under the root. A
                // date written as an attribute isn't found. CreateDate is tried only when
                // DateTimeOriginal is absent.
                XmlNode exifDateNode = metaDoc.SelectSingleNode(
                    @"/rdf:RDF/rdf:Description/exif:DateTimeOriginal", namespaceMngr);
                if (exifDateNode == null) {
                    exifDateNode = metaDoc.SelectSingleNode(
                        @"/rdf:RDF/rdf:Description/xap:CreateDate", namespaceMngr);
                }

                if (exifDateNode != null) {
                    exifDate = DateTime.Parse(exifDateNode.InnerText);
                }
            }
            catch (Exception e) {
                // Unlike a load failure, errors here, such as a date DateTime.Parse rejects, are
                // rethrown as ApplicationException.
                throw new ApplicationException(
                    "Error occured while readning meta-data from image. The error was: " +
                    e.Message);
            }
            finally {
                metaDoc = null;
            }
            return exifDate;
        }

        #endregion
    }
    /// <summary>
    /// A latitude and longitude in decimal degrees, plus a heading that stays 0 when the
    /// two-argument constructor is used.
    /// </summary>
    public class GpsPoint {
        private double _latitude;
        private double _longitude;
        private double _heading;

        public GpsPoint(double latitude, double longitude) {
            _latitude = latitude;
            _longitude = longitude;
        }
        public GpsPoint(double latitude, double longitude, double heading) {
            _latitude = latitude;
            _longitude = longitude;
            _heading = heading;
        }

        public double Latitude {
            get { return _latitude; }
            set { _latitude = value; }
        }
        public double Longitude {
            get { return _longitude; }
            set { _longitude = value; }
        }
        public double Heading {
            get { return _heading; }
            set { _heading = value; }
        }

        /// <summary>
        /// Negative values give "W". The whole degrees and minutes are shown as absolute values,
        /// and the seconds are rounded to two places. For example, -122.5 gives "W 122° 30' 0"".
        /// </summary>
        public string LongitudeString {
            get {
                int degrees = (int)Math.Abs(Math.Truncate(_longitude));
                int mins = (int)Math.Abs(Math.Truncate((_longitude - Math.Truncate(_longitude)) * 60));
                double secs = Math.Round((((Math.Abs(_longitude - Math.Truncate(_longitude)) * 60) - mins) * 60), 2);
                return (_longitude < 0 ? "W " : "E ") + degrees.ToString() + "° " +
                    mins.ToString() + "' " + secs.ToString() + "\"";
            }
        }
        /// <summary>
        /// Same split as LongitudeString, with "S" for negative values and "N" for zero and above.
        /// </summary>
        public string LatitudeString {
            get {
                int degrees = (int)Math.Abs(Math.Truncate(_latitude));
                int mins = (int)Math.Abs(Math.Truncate((_latitude - Math.Truncate(_latitude)) * 60));
                double secs = Math.Round((((Math.Abs(_latitude - Math.Truncate(_latitude)) * 60) - mins) * 60), 2);
                return (_latitude < 0 ? "S " : "N ") + degrees.ToString() + "° " +
                    mins.ToString() + "' " + secs.ToString() + "\"";
            }
        }
    }

    /// <summary>
    /// Pairs a point with a time. Location fills the time from the image's EXIF date or one of its
    /// fallbacks.
    /// </summary>
    public class GpsLocation {
        private GpsPoint _point;
        private DateTime _time;
        public GpsLocation(GpsPoint point, DateTime time) {
            _point = point;
            _time = time;
        }

        public GpsPoint Point {
            get { return _point; }
            set { _point = value; }
        }
        public DateTime Time {
            get { return _time; }
            set { _time = value; }
        }
    }
}
