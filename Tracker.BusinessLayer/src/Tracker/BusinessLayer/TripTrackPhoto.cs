/*
 * Reads and updates TripTrackPhoto rows. A photo folder is stored in two columns, PhotoPath1
 * holding up to 250 characters and PhotoPath2 the rest, plus PhotoFilename. The listing methods
 * join these into full paths, and CompletePath splits a full path back into them. The methods
 * list, count, preview or delete the photos of a trip, optionally narrowed to tracks.
 * UpdatePhotoDetails moves stored paths under a new data folder and refreshes their metadata from
 * the image files.
 */
using System;
using System.Data;
using MyGeneration.dOOdads;
using Tracker.DataLayer;
using System.Text;
using System.Collections.Generic;

namespace Tracker.BusinessLayer
{
    public class TripTrackPhoto : _TripTrackPhoto
    {
        public TripTrackPhoto(int photoId)
        {
            this.LoadByPrimaryKey(photoId);
        }

        public TripTrackPhoto()
        {
        }


        /// <summary>
        /// Joins both path columns and the file name; it reads the photo file itself, not its
        /// thumbnail.
        /// </summary>
        public string CompletePath
        {
            get
            {
                string completePath = PhotoPath1;
                if (PhotoPath2.Length > 0)
                    completePath += PhotoPath2;
                 
                completePath += @"\" + PhotoFilename;
                return completePath;
            }
            set 
            {
                // Everything before the last backslash is the folder: C:\trips\a.jpg gives
                // PhotoPath1 C:\trips, an empty PhotoPath2 and PhotoFilename a.jpg. The value must
                // hold a backslash.
                string path = value.Substring(0, value.LastIndexOf(@"\"));
                if (path.Length > 250)
                {
                    PhotoPath1 = path.Substring(0, 250);
                    PhotoPath2 = path.Substring(250);
                }
                else
                {
                    PhotoPath1 = path;
                    PhotoPath2 = string.Empty;
                }
                PhotoFilename = value.Substring(value.LastIndexOf(@"\") + 1); ;
            }
        }

        /// <summary>
        /// A tripId of zero or below adds no filter, so photos of every trip are listed, oldest
        /// first.
        /// </summary>
        public static DataView ListPhotos(int tripId)
        {
            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();
            if (tripId > 0)
            {
                tripTrackPhoto.Where.TripId.Value = tripId;
                tripTrackPhoto.Where.TripId.Operator = WhereParameter.Operand.Equal;
            }
            tripTrackPhoto.Query.AddOrderBy("Time", WhereParameter.Dir.ASC);
            tripTrackPhoto.Query.Load();
            DataTable photos = tripTrackPhoto.DefaultView.Table;

            tripTrackPhoto = null;//make sure it wont be used anymore;

            //varnames
            photos.Columns.Add("FullName");
            photos.Columns.Add("FullNameOriginal");

            //fill out the 'calculated variables'
            foreach (DataRow rv in photos.Rows)
            {
                // FullName points into the thumbnails subfolder and FullNameOriginal to the file
                // itself: PhotoPath1 C:\p with file a.jpg gives C:\p\thumbnails\a.jpg and
                // C:\p\a.jpg.
                rv["FullName"] = rv["PhotoPath1"].ToString() + rv["PhotoPath2"].ToString() + @"\thumbnails\" + rv["PhotoFilename"].ToString();
                rv["FullNameOriginal"] = rv["PhotoPath1"].ToString() + rv["PhotoPath2"].ToString() + @"\" + rv["PhotoFilename"].ToString();
            }

            return photos.DefaultView;
        }

        /// <summary>
        /// Lists all the photos
        /// </summary>
        /// <returns></returns>
        public static DataView ListOldPhotos()
        {
            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();
            tripTrackPhoto.Query.AddOrderBy("Time", WhereParameter.Dir.ASC);
            tripTrackPhoto.Query.Load();
            DataTable photos = tripTrackPhoto.DefaultView.Table;

            //varnames
            photos.Columns.Add("FullName");
            photos.Columns.Add("FullNameOriginal");

            //fill out the 'calculated variables'
            foreach (DataRow rv in photos.Rows)
            {
                rv["FullName"] = rv["PhotoPath1"].ToString() + rv["PhotoPath2"].ToString() + @"\thumbnails\" + rv["PhotoFilename"].ToString();
                rv["FullNameOriginal"] = rv["PhotoPath1"].ToString() + rv["PhotoPath2"].ToString() + @"\" + rv["PhotoFilename"].ToString();
            }

            return photos.DefaultView;
        }

        public static double CountPhotos(int tripId, List<int> trackIndices)
        {
            // Track ids 3 and 7 build ",3,7"; the leading comma is trimmed later, giving the IN
            // list "3,7".
            StringBuilder trackIds = new StringBuilder();
            if (trackIndices != null)
                foreach (int ti in trackIndices)
                    trackIds.Append("," + ti.ToString());
            

            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();
            tripTrackPhoto.Query.ResultColumnsClear(); 
            // Counting TripId gives one row holding the number of matching photos.
            tripTrackPhoto.Aggregate.TripId.Function = AggregateParameter.Func.Count;

            tripTrackPhoto.Where.TripId.Value = tripId;
            tripTrackPhoto.Where.TripId.Operator = WhereParameter.Operand.Equal;

            // No track at all has no photos; an IN list may not be empty.
            if (trackIndices != null && trackIndices.Count == 0)
                return 0;
            // A null track list counts every photo of the trip; an empty list returned 0 above
            // without a query.
            if (trackIndices != null)
            {
                tripTrackPhoto.Where.TrackId.Value = trackIds.ToString().TrimStart( ',');
                tripTrackPhoto.Where.TrackId.Operator = WhereParameter.Operand.In;
            }

            tripTrackPhoto.Query.Load();
            // The count comes from the first cell of the single result row.
            return Convert.ToDouble(tripTrackPhoto.DefaultView[0][0].ToString());
        }

        public static DataView ListPhotos(int tripId, string trackIndices)
        {
            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();
            //get all the photos from the trip
            tripTrackPhoto.Where.TripId.Value = tripId;
            tripTrackPhoto.Where.TripId.Operator = WhereParameter.Operand.Equal;

            //only numeric track ids go into the IN list
            StringBuilder trackIds = new StringBuilder();
            // The text "3, x,7" keeps the ids 3 and 7; parts that are not integers are dropped.
            if (trackIndices != null)
                foreach (string ti in trackIndices.Split(','))
                {
                    int trackId;
                    if (int.TryParse(ti.Trim(), out trackId))
                        trackIds.Append("," + trackId.ToString());
                }

            //and the one that belongs to the track we are interested in; null lists every track,
            //and text without a track id lists none, since an IN list may not be empty
            if (trackIndices != null && trackIds.Length == 0)
                return new DataView();
            if (trackIndices != null)
            {
                tripTrackPhoto.Where.TrackId.Value = trackIds.ToString().TrimStart(',');
                tripTrackPhoto.Where.TrackId.Operator = WhereParameter.Operand.In;
            }

            tripTrackPhoto.Query.AddOrderBy("Time", WhereParameter.Dir.ASC);
            tripTrackPhoto.Query.Load();

            

            return tripTrackPhoto.DefaultView;
        }

        public static DataView GetPreviewPhoto(int tripId)
        {
            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();
            tripTrackPhoto.Where.TripId.Value = tripId;
            tripTrackPhoto.Where.TripId.Operator = WhereParameter.Operand.Equal;
            tripTrackPhoto.Query.AddOrderBy("Time", WhereParameter.Dir.ASC);
            // Together with the ascending order by Time, Top 1 returns only the earliest photo of
            // the trip.
            tripTrackPhoto.Query.Top = 1;
            tripTrackPhoto.Query.Load();

            return tripTrackPhoto.DefaultView;
        }

        public static void DeleteAllPhotos(int tripId)
        {
            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();
            tripTrackPhoto.Where.TripId.Value = tripId;
            tripTrackPhoto.Where.TripId.Operator = WhereParameter.Operand.Equal;
            tripTrackPhoto.Query.Load();
            // DeleteAll only marks the loaded rows; Save writes the deletions.
            tripTrackPhoto.DeleteAll();
            tripTrackPhoto.Save();
        }

        public static void UpdatePhotoDetails(string dataPath, string appPath)
        {
            // A tripId of -1 updates the photos of every trip.
            UpdatePhotoDetails(-1, dataPath, appPath);
        }

        private static void UpdatePhotoDetails(int tripId, string dataPath, string appPath)
        {
            TripTrackPhoto tripTrackPhoto = new TripTrackPhoto();

            // Any other tripId limits the update to that trip.
            if (tripId != -1)
            {
                tripTrackPhoto.Where.TripId.Value = tripId;
                tripTrackPhoto.Where.TripId.Operator = WhereParameter.Operand.Equal;
            }
            tripTrackPhoto.Query.Load();

            EvleRix.GpxImage gpxImage;
            string realFilePath;
            string photoDirectory;
            StringBuilder tFilePath;
            StringBuilder filePath;
            foreach (DataRow dr in tripTrackPhoto.DefaultView.Table.Rows)
            {
                tFilePath = new StringBuilder(dr["PhotoPath1"].ToString() + dr["PhotoPath2"].ToString() + @"\thumbnails\" + dr["PhotoFilename"].ToString());
                // Text before the first "photo" in the stored folder is cut off and replaced by
                // dataPath: a stored folder D:\old\photos\t1 and dataPath E:\data give
                // E:\data\photos\t1\thumbnails\a.jpg.
                filePath = new StringBuilder(tFilePath.ToString().Substring((dr["PhotoPath1"].ToString() + dr["PhotoPath2"].ToString() + @"\thumbnails\").IndexOf("photo")));

                realFilePath = new StringBuilder(dataPath + filePath).ToString();
                
                // The thumbnail at the new location is opened; when no image can be read from it,
                // the row is deleted below.
                gpxImage = new EvleRix.GpxImage(realFilePath);

                //check if the image exists
                if (gpxImage.Image != null)
                {
                    // The folder before \thumbnails is stored, so the row points to the photo's
                    // own folder, split at 250 characters as in CompletePath.
                    photoDirectory = realFilePath.Substring(0, realFilePath.LastIndexOf(@"\thumbnails"));
                    if (photoDirectory.Length > 250)
                    {
                        dr["PhotoPath1"] = photoDirectory.Substring(0, 250);
                        dr["PhotoPath2"] = photoDirectory.Substring(250);
                    }
                    else
                    {
                        dr["PhotoPath1"] = photoDirectory;
                        dr["PhotoPath2"] = string.Empty;
                    }
                    dr["PhotoFilename"] = realFilePath.Substring(realFilePath.LastIndexOf(@"\")+1);
                    // An empty heading is stored as -1; other heading text must parse as an
                    // integer.
                    dr["Heading"] = gpxImage.GetHeading() != string.Empty ? Convert.ToInt32(gpxImage.GetHeading()) : -1;
                    dr["Height"] = gpxImage.Thumbnail.Height;
                    dr["Width"] = gpxImage.Thumbnail.Width;
                    dr["Portrait"] = gpxImage.Thumbnail.Height > gpxImage.Thumbnail.Width;
                    // Public is true only when the image reports exactly "Public".
                    dr["Public"] = gpxImage.GetPublicPrivate() == "Public" ? true : false;
                    dr["UserCommentHtml"] = gpxImage.GetUserCommentHtml();
                    dr["UserCommentText"] = gpxImage.GetUserComment();
                    dr["VideoFilename"] = gpxImage.GetImageUniqueId();

                    photoDirectory = null;
                }
                else
                    dr.Delete();
            }

            // One Save writes both the updated rows and the deleted ones.
            tripTrackPhoto.Save();
        }
    }
}
