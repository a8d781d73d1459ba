using System;
using System.Linq;
using System.ComponentModel;
using EvleRix;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using PrileZa.WPF.Localization;
namespace EvleRix.Controls.PhotoList
{
    /// <summary>
    /// List entry for one media file: three display lines (capture date, latitude, longitude), the
    /// image, and a video filename set only for non-JPEG files.
    /// </summary>
    public class exListBoxItem : INotifyPropertyChanged  // inherited to add in notify      
    {
        private int _id;
        private int _trackIndex;
        private string _filename;
        private string _videoFilename;
        private string _line1, _line2, _line3;
        public DateTime datetaken;
        private GpxImage _itemImage;
        /// <summary>
        /// Shared counter behind Id; each item built through construct takes the next value, so ids
        /// follow creation order.
        /// </summary>
        private static int nextId;
        private string _fullName;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int TrackIndex
        {
            get { return _trackIndex; }
            set { _trackIndex = value; }
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }


        public string VideoFilename
        {
            get { return _videoFilename; }
            set { _videoFilename = value; }
        }



        /// <summary>
        /// Line1 to Line3 and ItemImage raise PropertyChanged so a bound list refreshes; the other
        /// properties do not notify.
        /// </summary>
        public string Line1
        {
            get { return _line1; }
            set
            {
                _line1 = value;
                NotifyPropertyChanged("Line1");
            }
        } // eof Line1
        public string Line2
        {
            get { return _line2; }
            set
            {
                _line2 = value;
                NotifyPropertyChanged("Line2");
            }
        } // eof Line2
        public string Line3
        {
            get { return _line3; }
            set
            {
                _line3 = value;
                NotifyPropertyChanged("Line3");
            }
        } // eof line3


        public GpxImage ItemImage
        {
            get { return _itemImage; }
            set
            {
                _itemImage = value;
                NotifyPropertyChanged("ItemImage");
            }
        }

        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String strPropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            } // eof null check
        } // eof broadcast notification


        /// <summary>
        /// Construct an exListBoxItem from just a fullname of a file
        /// </summary>
        /// <param name="fullName">Full path and name of file</param>
        public exListBoxItem(String fullName)
        {
            // Splits at the last backslash, e.g. "C:\a\b.jpg" gives "C:\a" and "b.jpg". A name
            // without a backslash makes LastIndexOf return -1 and Substring throw.
            string path = fullName.Substring(0, fullName.LastIndexOf("\\"));
            string filename = fullName.Substring(fullName.LastIndexOf("\\") + 1);

            construct(filename, path);
        }// eof constructor

        /// <summary>
        ///  construct exListbox from both foldername and filename - despite naming of variables!
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="path"></param>
        public exListBoxItem(String filename, string path)
        {
            construct(filename, path);

        }


        private void construct(string filename, string path)
        {
            //create a unique id for the item
            _id = nextId++;
            _filename = filename;
            _fullName = path + "\\" + filename;

            //create a new image:
            _itemImage = new GpxImage(_fullName);

            if (_itemImage != null)
            {
                //set any exif information.
                datetaken = _itemImage.GetExifDateTime;

                // using CurrentCulture
                _line1 = datetaken.ToString(CultureInfo.CurrentCulture);

                // A latitude of 91 lies outside the valid range and is read here as "no geotag";
                // longitude uses 181 the same way.
                _line2 = _itemImage.Location().Point.Latitude == 91d ?
                    LocalizedObjectOperation.LocText("MediaList_NotTagged") :
                    LocalizedObjectOperation.LocText("Latitude") + ": " + _itemImage.Location().Point.LatitudeString;

                _line3 = _itemImage.Location().Point.Longitude == 181d ?
                    LocalizedObjectOperation.LocText("MediaList_NotTagged") :
                    LocalizedObjectOperation.LocText("Longitude") + ": " + _itemImage.Location().Point.LongitudeString;
                // Only a "jpg" extension, compared case-insensitively, counts as a photo; ".jpeg",
                // ".png" and the rest are treated as videos. A name without a dot compares the
                // whole id.
                if (_itemImage.GetImageUniqueId().Substring(_itemImage.GetImageUniqueId().LastIndexOf(".") + 1).ToLower() != "jpg")
                {
                    _videoFilename = _itemImage.GetImageUniqueId();

                } // eof if video
            } // eof null check
        }


        /// <summary>
        /// Override default Construct to allow control of the field data.
        /// </summary>
        public exListBoxItem(int id, string filename, GpxImage image, string path)
        {
            _id = id;
            _filename = filename;
            _fullName =  path + "\\" + filename;
            // Unlike construct, this constructor neither takes a new id from the counter nor fills
            // the display lines from the image.
            _itemImage = image;
           
            _line1 = String.Empty;
            _line2 = String.Empty;
            _line3 = String.Empty;

            // A failing EXIF read leaves datetaken at DateTime.MinValue, which sorts such items
            // together at one end under date order.
            try
            {
                datetaken = image.GetExifDateTime;
            }
            catch
            {
                //no exif data.
            }
        }

        /// <summary>
        /// Override default Construct to allow control of the field data.
        /// </summary>
        public exListBoxItem(int id, string filename, String line1, String line2, String line3, string path)
        {
            _id = id;
            _filename = filename;
            _fullName = path + "\\" + filename;

            //create a new image:
            _itemImage = new GpxImage(_fullName);

            _line1 = line1;
            _line2 = line2;
            _line3 = line3;

            try
            {
                datetaken = _itemImage.GetExifDateTime;
            }
            catch
            {
                //no exif data.
            }
        } // eof verbose construct

        /// <summary>
        /// Override default Construct to allow control of the field data.
        /// </summary>
        public exListBoxItem(int id, GpxImage image, string filename, String line1, String line2, String line3, string videoFilename, string path)
        {
            _id = id;
            _filename = filename;

            _fullName =  path + "\\" + filename;
            _videoFilename = videoFilename;

            //create a new image:
            _itemImage = image;

            _line1 = line1;
            _line2 = line2;
            _line3 = line3;

            try
            {
                datetaken = _itemImage.GetExifDateTime;
            }
            catch
            {
                //no exif data.
            }
        } // eof verbose construct

    } // eof parent class
} // eof namespace
