/*
 * Turns a trip's stored GPX track XML and its photo rows into map output: Google Maps JavaScript
 * and HTML fragments, a KML document with a Google Earth tour, an XML list of trips, static-map
 * URLs and cached encoded polylines. Trip extends the _Trip data class, and the instance methods
 * read its GPX, Id and description columns. Tracks are parsed either into "name*points" strings by
 * GetCoordinatesByTrackname or into point lists by GetPointsByTrackname. The point lists are
 * reduced by TrackSimplification, encoded by EncodeLatLong, cached to disk by SimplifiedTrack3 and
 * cut down to chosen tracks by StripTracks. Photo methods build folders from ApplicationPath and
 * PhotoDir, so ApplicationPath must be set before they run.
 */
using System;
using System.Data;
using MyGeneration.dOOdads;
using Tracker.DataLayer;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Documents;
using System.IO;
using System.Globalization;
using EvleRix;
using evlerix.GpxWorker;


namespace Tracker.BusinessLayer
{
    public partial class Trip : _Trip
    {
        /// <summary>
        /// Base folder for photo and cache files. Set through ApplicationPath. GetPhotoMarkerScript
        /// and PhotoPlaceHolder append "\Photo\" to it, but GetKmlTourScript appends "Photo/" with
        /// no separator, so for KML it must already end in one.
        /// </summary>
        private string _applPath;

    /// <summary>
    /// Starts a new, unsaved row through AddNew, ready for its columns to be filled before Save.
    /// </summary>
    public Trip()
	{
        this.AddNew();
	}

    /// <summary>
    /// Loads the single row whose primary key is id. Later members read this row's Id, GPX and
    /// description columns.
    /// </summary>
    public Trip(int id)
    {
        this.LoadByPrimaryKey(id);
    }

    /// <summary>
    /// Plain accessor for _applPath. Nothing is added or checked here, so callers supply any
    /// trailing separator themselves.
    /// </summary>
    public string ApplicationPath
    {
        get 
        {
            return _applPath;
        }
        set 
        {
            _applPath = value;
        }
    }

    /// <summary>
    /// Name of the trip's photo subfolder: the Id left-padded with zeros to four characters.
    /// </summary>
    public string PhotoDir
    {
        get
        {
            string s = "0000";
            // Takes as many zeros as the Id has digits fewer than four. Id 7 gives "000"+"7" =
            // "0007" and Id 42 gives "0042". An Id of five or more digits makes the Substring
            // length negative, so it throws ArgumentOutOfRangeException.
            return s.Substring(0, 4 - this.Id.ToString().Length) + this.Id.ToString();
        }
    }

    /// <summary>
    /// DescriptionPublic holds several parts separated by '^'. This returns the second part, for
    /// example "NO,SE" from "{rtf...}^NO,SE". It returns an empty string when there is no '^'.
    /// TripXml reads the same part as the country list.
    /// </summary>
    public string GetFlags()
    {
        string[] parts = this.DescriptionPublic.Split('^');
        if (parts.Length > 1)
        {
            return parts[1];
        }
        return string.Empty;
    }

    public override void Save()
    {
        base.Save();
    }

    /// <summary>
    /// Runs the stored procedure proc_TripLoadDescriptions and copies its reader into a fresh
    /// DataTable. TripXml reads the Id, TripName, DescriptionPublic, DescriptionPrivate, StartDate
    /// and EndDate columns from this table, so the procedure must return them.
    /// </summary>
    public DataView ListTrips()
    {
        DataTable dt = new DataTable();
        dt.Load(this.LoadFromSqlReader("proc_TripLoadDescriptions"));
        return dt.DefaultView;
    }

    /// <summary>
    /// Loads every row whose Id equals tripId into a new Trip, then deletes them. An unknown id
    /// loads nothing and the calls that follow have no rows to act on.
    /// </summary>
    public static void DeleteTrip(int tripId)
    {
        Trip trip = new Trip();
        trip.Where.Id.Operator = WhereParameter.Operand.Equal;
        trip.Where.Id.Value = tripId;
        trip.Query.Load();
        // DeleteAll only marks the loaded rows. The database change happens when Save runs, so the
        // two calls must stay in this order.
        trip.DeleteAll();
        trip.Save();
    }

    /// <summary>
    /// Counts the trips that carry a non-zero TNS_Id. The query selects only the COUNT aggregate
    /// because ResultColumnsClear drops the normal column list.
    /// </summary>
    public static int UploadedTrips
    {
        get
        {
            Trip t = new Trip();
            t.Query.ResultColumnsClear();
            t.Aggregate.TNS_Id.Function = AggregateParameter.Func.Count;
            t.Where.TNS_Id.Value = 0;
            t.Where.TNS_Id.Operator = WhereParameter.Operand.NotEqual;
            t.Query.Load();
            // The aggregate query returns one row with one column, so the count is read from cell
            // [0][0] and converted through its string form.
            return Convert.ToInt32(t.DefaultView[0][0].ToString());
        }
    }

    /// <summary>
    /// Same single-cell aggregate as UploadedTrips, counting Id over every row with no Where
    /// filter.
    /// </summary>
    public static int AllTrips
    {
        get
        {
            Trip t = new Trip();
            t.Query.ResultColumnsClear();
            t.Aggregate.Id.Function = AggregateParameter.Func.Count;
            t.Query.Load();
            return Convert.ToInt32(t.DefaultView[0][0].ToString());
        }
    }

    /// <summary>
    /// Returns only the six listed columns for trips whose TripName contains search, newest
    /// StartDate first.
    /// </summary>
    public static DataView ListTrips(string search)
    {
        Trip trip = new Trip();
        trip.Query.ResultColumnsClear();
        trip.Query.AddResultColumn("Id");
        trip.Query.AddResultColumn("StartDate");
        trip.Query.AddResultColumn("TripName");
        trip.Query.AddResultColumn("EndDate");
        trip.Query.AddResultColumn("TNS_Id");
        trip.Query.AddResultColumn("DescriptionPublic");
        // The search text is wrapped in '%' for a LIKE match anywhere in the name. An empty search
        // becomes "%%", which matches every non-null name. Any '%' or '_' in search acts as a
        // wildcard.
        trip.Where.TripName.Value = "%" + search + "%";
        trip.Where.TripName.Operator = WhereParameter.Operand.Like;
        trip.Query.AddOrderBy("StartDate", WhereParameter.Dir.DESC);
        trip.Query.Load();
        return trip.DefaultView;
    }

    /// <summary>
    /// Produces one GPolyline statement per GPX track, each drawn red at width 10 and added to a
    /// JavaScript variable named map that the page must define.
    /// </summary>
    public string GetJavaScriptPolyLines()
    {
        StringBuilder js = new StringBuilder();
        // Placeholder {0} is longitude and {1} is latitude, so each point becomes "new
        // GLatLng(lat,lon)," followed by a newline and a tab indent.
        foreach (StringBuilder encodedPoints in this.GetCoordinatesByTrackname("\t\tnew GLatLng({1},{0}),\n").Values)
        {
            // Each builder holds "trackname*points". Part [1] is the point list after the track
            // name.
            string[] s = encodedPoints.ToString().Split('*');
            js.Append("var polyline = new GPolyline([\n");
            js.Append(s[1]);
            // Cuts the last two characters, the ",\n" written after the final point, so the
            // JavaScript array does not end with a comma.
            js.Length = js.Length - 2;
            js.Append("], \"#FF0000\", 10);\nmap.addOverlay(polyline);\n");
        }
        return js.ToString();
    }

    /// <summary>
    /// Builds one map marker per photo of the given tracks. Each marker gets a position and an HTML
    /// description, which is either a sized image, an embedded video OBJECT or a link for video too
    /// large for the display setting. Photos are only looked at when the trip's thumbnails folder
    /// exists; otherwise the returned list is empty. trackIndices is a comma-separated list of
    /// track numbers passed to TripTrackPhoto.ListPhotos one by one.
    /// </summary>
    public ListOfMarkers GetPhotoMarkerScript(string trackIndices,string PhotoSize)
    {
        ListOfMarkers markers = new ListOfMarkers();

        // Thumbnails sit in a "thumbnails" subfolder of the trip folder, for example
        // <ApplicationPath>\Photo\0007\thumbnails.
        string absPhotoPath = this._applPath + "\\Photo\\" + this.PhotoDir + "\\thumbnails";
        string photoPath = this._applPath + "\\Photo\\" + this.PhotoDir;
        System.Globalization.CultureInfo culture = new CultureInfo("en-US");

        if (Directory.Exists(absPhotoPath))
        {
            string[] ts = trackIndices.Split(',');
            foreach (string trackIndex in ts)
            {
                DataView ds = TripTrackPhoto.ListPhotos(this.Id, trackIndex);
                foreach (DataRowView dr in ds)
                {
                    Marker m = new Marker();
                    // Marker name is the file name without its last extension, with spaces and
                    // hyphens made underscores: "Day 2-lake.jpg" gives "Day_2_lake". A name with
                    // no '.' makes LastIndexOf return -1 and Substring throw.
                    m.Name = dr["PhotoFilename"].ToString().Substring(0, dr["PhotoFilename"].ToString().LastIndexOf(".")).Replace(" ", "_").Replace("-", "_");
                    string strPhotoFilename = dr["PhotoFilename"].ToString().Substring(0, dr["PhotoFilename"].ToString().LastIndexOf("."));
                    // Commas are turned into dots and the value is parsed with en-US rules, so
                    // coordinates stored with a decimal comma, such as "59,91", read as 59.91.
                    m.Position = new LatLong(double.Parse(dr["Latitude"].ToString().Replace(",", "."), culture), double.Parse(dr["Longitude"].ToString().Replace(",", "."), culture));
                    EvleRix.GpxImage img = new EvleRix.GpxImage(absPhotoPath + "\\" + dr["PhotoFilename"].ToString());
                    img.GetUserComment().Replace("\"", "\\\"").Replace("'", "\\'").Replace("\n", "<br/>");
                    int width, height;
                    if (img != null)
                    {
                        // Portrait image: the height is fixed by PhotoSize at 320, 480 or 512 and
                        // the width keeps the ratio. A 3000x4000 photo has aspect 0.75, so "Small"
                        // gives 240x320. Any PhotoSize other than Small, Medium or empty takes the
                        // 512 branch.
                        if (img.Image.Height > img.Image.Width)
                        {
                            double aspect = (double)img.Image.Width / (double)img.Image.Height;
                            if (PhotoSize == "Small" || PhotoSize == string.Empty)
                            {
                                width = (int)(aspect * 320);
                                height = 320;
                            }
                            else if (PhotoSize == "Medium")
                            {
                                width = (int)(aspect * 480);
                                height = 480;
                            }
                            else
                            {
                                width = (int)(aspect * 512);
                                height = 512;
                            }
                        }
                        else
                        {
                            // Landscape or square image: the width is fixed at 320, 480 or 640 and
                            // the height is width divided by aspect. A 4000x3000 photo has aspect
                            // 1.333, so "Small" gives 320x240 and "Medium" 480x360.
                            double aspect = (double)img.Image.Width / (double)img.Image.Height;
                            if (PhotoSize == "Small" || PhotoSize == string.Empty)
                            {
                                width = 320;
                                height = (int)(1 / aspect * 320);
                            }
                            else if (PhotoSize == "Medium")
                            {
                                width = 480;
                                height = (int)(1 / aspect * 480);
                            }
                            else
                            {
                                width = 640;
                                height = (int)(1 / aspect * 640);
                            }
                        }
                        // A non-empty unique id from the image marks a photo that stands for a
                        // video file with that name in the trip folder. That switches the
                        // description from an image to a video block.
                        if (img.GetImageUniqueId() != string.Empty)
                        {
                            // GetImageDimensions returns "width|height". An exception anywhere in
                            // this block, for example from a non-numeric part, is swallowed by the
                            // empty catch, and the marker is added without a description.
                            string[] dim = img.GetImageDimensions().Split('|');
                            try
                            {
                                int mediaWidth = Convert.ToInt32(dim[0]);
                                // When the video is wider than the limit for the size setting (320
                                // Small or empty, 480 Medium, 640 Large), the description shows
                                // the thumbnail as a link to the video file with a note. The
                                // balloon then gets a fixed 320x140.
                                if (((PhotoSize == "Small" || PhotoSize == string.Empty) && mediaWidth > 320) || (PhotoSize == "Medium" && mediaWidth > 480) || (PhotoSize == "Large" && mediaWidth > 640))
                                {
                                    m.Description =
                                    string.Format("<table><tr><td><a href=\"{0}\"><img src=\"{1}\"></a></td><td><font face=Arial>The video is larger than the display setting ({2}). Click on the image to start the video in a separate window.</font></td></tr></table>",
                                    photoPath.Replace(@"\", @"\\") + "\\" + img.GetImageUniqueId(),  // {0}
                                    absPhotoPath.Replace(@"\", @"\\") + "\\" + strPhotoFilename + ".jpg",       // {1}
                                    PhotoSize);
                                    m.Width = 320;
                                    m.Height = 140;
                                }
                                else if (img.GetImageUniqueId().Substring(img.GetImageUniqueId().LastIndexOf(".") + 1).ToLower() == "mov")
                                {
                                    // For .mov files the stored dimensions are used, with 16
                                    // pixels added to the height. A "0" width or height falls back
                                    // to 640 or 496.
                                    width = dim[0] != "0" ? Convert.ToInt32(dim[0]) : 640;
                                    height = dim[1] != "0" ? Convert.ToInt32(dim[1]) + 16 : 496;

                                    m.Description =
                                    string.Format("<div id=\"infopane\" style=\"width:{0}px;height:{1}\">" +
                                    "<OBJECT id=\"VIDEO\" width=\"{0}\" height=\"{1}\" style=\"position:absolute; left:0;top:10;\" CLASSID=\"clsid:02BF25D5-8C17-4B23-BC80-D3488ABDDC6B\"" +
                                    "\tCODEBASE=\"http://www.apple.com/qtactivex/qtplugin.cab\">" +
                                    "\t<PARAM NAME=\"SRC\" VALUE=\"file:///{2}/{3}\">" +
                                    "\t<PARAM NAME=\"AutoPlay\" VALUE=\"True\">" +
                                    "\t<PARAM name=\"Loop\" value=\"False\">" +
                                    "<PARAM NAME=\"Controller\" VALUE=\"True\"></OBJECT></div>",
                                    width,
                                    height,
                                    photoPath.Replace(@"\", "/"),
                                    img.GetImageUniqueId());

                                    m.Width = dim[0] != "0" ? Convert.ToInt32(dim[0]) : 640;
                                    m.Height = dim[1] != "0" ? Convert.ToInt32(dim[1]) + 16 : 496;
                                }
                                else
                                {
                                    // For any other video type the height gets 60 extra pixels. A
                                    // "0" width or height falls back to 640 or 550. The marker
                                    // size below repeats the same rule.
                                    width = dim[0] != "0" ? Convert.ToInt32(dim[0]) : 640;
                                    height = dim[1] != "0" ? Convert.ToInt32(dim[1]) + 60 : 550;

                                    m.Description =
                                        string.Format("<div id=\"infopane\" style=\"width:{0}px;height:{1}\">" +
                                        "<OBJECT id=\"VIDEO\" style=\"position:absolute; left:0;top:10;\" CLASSID=\"CLSID:6BF52A52-394A-11d3-B153-00C04F79FAA6\"" +
                                        "\ttype=\"application/x-oleobject\">" +
                                        "\t<PARAM NAME=\"URL\" VALUE=\"{2}\\{3}\">" +
                                        "\t<PARAM NAME=\"SendPlayStateChangeEvents\" VALUE=\"True\"> <PARAM NAME=\"AutoStart\" VALUE=\"True\">" +
                                        "\t<PARAM name=\"PlayCount\" value=\"1\">" +
                                        "<PARAM NAME=\"ShowControls\" VALUE=\"True\"></OBJECT></div>",
                                        width,
                                        height,
                                        photoPath.Replace(@"\", @"\\"),
                                        img.GetImageUniqueId());
                                    m.Width = dim[0] != "0" ? Convert.ToInt32(dim[0]) : 640;
                                    m.Height = dim[1] != "0" ? Convert.ToInt32(dim[1]) + 60 : 550;
                                }
                            }

                            catch { }
                        }
                        else
                        {
                            // Ordinary photo: an img tag to the full-size .jpg in the trip folder,
                            // sized by the values worked out above. The .jpg extension is added
                            // whatever the stored file's extension was.
                            m.Description = "<img src=\"" + photoPath.Replace(@"\", @"\\") + "\\" + strPhotoFilename + ".jpg\"  height=" + height + " width=" + width + ">";
                        }
                    }
                    img = null;
                    markers.AddMarker(m);
                }
            }
        }
        culture = null;
        return markers;
    }

    /// <summary>
    /// Returns JavaScript that adds the large pan/zoom control at the top left, 10,10 from the
    /// corner, and the drag-zoom control below it at 22,280.
    /// </summary>
    public static string AddZoomControls() 
    {
        StringBuilder buff = new StringBuilder();
        buff.AppendLine("var mapControl = new GLargeMapControl();");
        buff.AppendLine("        map.addControl(mapControl, new GControlPosition(G_ANCHOR_TOP_LEFT, new GSize(10,10)));");
        buff.Append(AddZoomSelection(22, 280, true));
        return buff.ToString();
    }

    /// <summary>
    /// Returns JavaScript that builds a DragZoomControl with a translucent red selection box, image
    /// buttons and a back button. It places the control at offset x,y from the top-left corner, or
    /// from the top-right when left is false. The page must already have a map variable and the
    /// DragZoomControl script loaded.
    /// </summary>
    public static StringBuilder AddZoomSelection(int x, int y, bool left)
    {
        StringBuilder buff = new StringBuilder();
        buff.AppendLine("        var boxStyleOpts = {opacity: .2, border: \"2px solid red\"}");
        buff.AppendLine("        var otherOpts = {backButtonEnabled: true,buttonZoomingHTML: '<img src=\"http://www.maptrips.example/Experiences/zoom_selection_enabled.png\" alt=\"Zoom selection enabled. Click the button to disable.\">', buttonHTML: '<img src=\"http://www.maptrips.example/Experiences/zoom_selection.png\" alt=\"Zoom selection. Click the button to enable.\">',backButtonHTML: '<img src=\"http://www.maptrips.example/Experiences/zoom_previous.png\" alt=\"Undo zoom selection\">', buttonStartingStyle: {background: 'transparent'},stickyZoomEnabled: true}");
        buff.AppendLine("        var dragZoomControl = new DragZoomControl(boxStyleOpts,otherOpts,{});");
        buff.AppendLine("       map.addControl(dragZoomControl,new GControlPosition(G_ANCHOR_TOP_" + (left ? "LEFT" : "RIGHT") + ", new GSize(" + x + "," + y + ")));");
        return buff;
    }

    /// <summary>
    /// Builds an HTML strip of thumbnails: one div per track, with ids photos0, photos1 and so on,
    /// each holding a table two thumbnails wide. Clicking a thumbnail calls a page function
    /// moveTo(lat,lon).
    /// </summary>
    public string PhotoPlaceHolder(string trackIndices)
    {
        StringBuilder js = new StringBuilder();
        StringBuilder jsTrackList = new StringBuilder();
        int track = 0;
        string absPhotoPath = this._applPath + "\\Photo\\" + this.PhotoDir + "\\thumbnails\\";
        string photoPath = this._applPath + "\\Photo\\" + this.PhotoDir;
        string TrackId = string.Empty;
        int photoId = 0;
        // Thumbnails per table row.
        int maxPreviews = 2;

        DataView ds;
            // All photos for the listed tracks come back in one view. Rows of one track must be
            // next to each other, because every change of TrackId closes the current div and
            // starts a new one.
            ds = TripTrackPhoto.ListPhotos(this.Id, trackIndices);
        if (Directory.Exists(absPhotoPath))
        {
            int index = 0;
            foreach (DataRowView dr in ds)
            {
              string photoName = dr["PhotoFilename"].ToString().Replace(".jpg", "").Replace(".JPG", "");
              if (dr["TrackId"].ToString() != TrackId)
              {
                // The photos for one track uses the tag id. Tag (div) end tag only if tag started.
                if (track > 0)
                {
                  js.Append("</tr>");
                  js.Append("</table>");
                  js.Append("</div>");
                  jsTrackList.Append(js);
                  js.Length = 0;
                }
                // track is counted before it is increased, so the first track's div is photos0.
                // photoId resets so the new table starts a fresh row.
                js.Append("<div id=photos" + track.ToString() + ">");
                js.Append("<table>");
                TrackId = dr["TrackId"].ToString();
                track++;
                photoId = 0;
              }

              // graphic photo placeholders
              if (photoId == maxPreviews)
              {
                js.Append("</tr>");
                photoId = 0;
              }
              if (photoId == 0)
              {
                js.Append("<tr>");
              }
              js.Append("<td>");
              // The img id is "photo" plus the file name with ".jpg" or ".JPG" removed.
              // Coordinates have commas turned into dots so the onClick arguments read as
              // JavaScript numbers.
              js.Append(string.Format("<img src=\"{0}\" alt=\"\" id=\"photo{1}\" style=\"border: solid 2px #efefef\" onClick=\"moveTo({2},{3})\">",
              absPhotoPath + dr["PhotoFilename"].ToString(), dr["PhotoFilename"].ToString().Replace(".jpg", "").Replace(".JPG", ""),
              dr["Latitude"].ToString().Replace(",", "."),
              dr["Longitude"].ToString().Replace(",", ".")));
              js.Append("</td>");
              index += 1;
              photoId += 1;
            }
        }
        // The closing tags are written for the last open div. They are also written when no photo
        // was added, and then the result holds only these tags.
        js.Append("</tr>");
        js.Append("</table>");
        js.Append("</div>");
        jsTrackList.Append(js);
        return jsTrackList.ToString();
      }

    /// <summary>
    /// Maps each GPX track name to a builder holding "name*" followed by every trkpt of its
    /// segments, each formatted with coordinatesFormat ({0} = lon, {1} = lat).
    /// GetJavaScriptPolyLines and GetKml split each value on '*'.
    /// </summary>
    private Dictionary<string, StringBuilder> GetCoordinatesByTrackname(string coordinatesFormat)
    {
        Dictionary<string, StringBuilder> listOfLatLong = new Dictionary<string, StringBuilder>();

        try
        {
            XmlDocument doc = new XmlDocument();
            // No resolver is set, so external DTDs and entities named in the GPX text are not
            // fetched while it loads.
            doc.XmlResolver = null;
            doc.LoadXml(GPX);
            // GetElementsByTagName matches the qualified name, so unprefixed trk elements are
            // found even inside GPX's default namespace.
            XmlNodeList nodeList = doc.GetElementsByTagName("trk");
            int index = 1;
            string name;
            StringBuilder latLongList;
            foreach (XmlNode node in nodeList)
            {
                name = string.Empty; 
                // The track name is taken from the first child node of trk, which GPX writes as
                // the name element.
                name = node.ChildNodes[0].InnerText;
                // Duplicate names get a running suffix shared by all duplicates. Three tracks
                // named "Day" become "Day", "Day1" and "Day2".
                if (listOfLatLong.ContainsKey(name))
                {
                    name += index;
                    index++;
                }
                latLongList = new StringBuilder();
                latLongList.Append(name + "*");
                listOfLatLong.Add(name, latLongList);
                foreach (XmlNode subnode in node.ChildNodes)
                {
                    if (subnode.Name == "trkseg")
                    {
                        foreach (XmlNode pointNode in subnode.ChildNodes)
                        {
                            if (pointNode.Name == "trkpt")
                            {
                                // A missing lat or lon attribute is written as "0".
                                string s = string.Format(coordinatesFormat
                                , pointNode.Attributes["lon"] != null ? pointNode.Attributes["lon"].Value:"0"
                                , pointNode.Attributes["lat"] != null ? pointNode.Attributes["lat"].Value:"0");
                                listOfLatLong[name].Append(s);
                            }
                        }
                    }
                }
            }
            doc = null;
        }
        catch (XmlException)
        {
        }

        // When the GPX is not well-formed, the XmlException is swallowed and the tracks built
        // before the error, possibly none, are returned.
        return listOfLatLong;
    }

    /// <summary>
    /// First trkpt of the whole document. Throws when there is none; the numbers are read as GPX
    /// writes them, with a decimal point.
    /// </summary>
    public EvleRix.GpsPoint StartPoint()
    {
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.LoadXml(this.GPX);
      XmlNodeList nodes = doc.GetElementsByTagName("trkpt");
      return new EvleRix.GpsPoint(double.Parse(nodes[0].Attributes["lat"].Value, CultureInfo.InvariantCulture), double.Parse(nodes[0].Attributes["lon"].Value, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Builds a KML 2.2 document for the trip. It holds a red line style, one Folder per track with
    /// a "Photos" subfolder placed before a "Track" subfolder, and a gx:Tour whose playlist flies
    /// to each photo. Photo styles, placemarks and tour steps are added by GetKmlTourScript.
    /// tourAngle and tourRange go into every LookAt as tilt and range.
    /// </summary>
    public XmlDocument GetKml(string tourAngle, string tourRange, string photoSize, double containerHeight, double containerWidth) 
    {
        XmlDocument doc = new XmlDocument();
        // The XML declaration becomes ChildNodes[0] and the kml element ChildNodes[1]. The
        // finished Document is appended to the latter.
        doc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<kml xmlns=\"http://earth.google.com/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" />");
        XmlNode docNode = doc.CreateNode(XmlNodeType.Element, "Document", doc.NamespaceURI);
        XmlNode nameNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
        // The KML Document name is the trip Id, not the trip name.
        nameNode.InnerText = this.Id.ToString();
        docNode.AppendChild(nameNode);
        // Style
        XmlNode styleNode = doc.CreateNode(XmlNodeType.Element, "Style", doc.NamespaceURI);
        XmlAttribute styleId = doc.CreateAttribute("id");
        styleId.InnerText = "default";
        styleNode.Attributes.Append(styleId);
        XmlNode lineNode = doc.CreateNode(XmlNodeType.Element, "LineStyle", doc.NamespaceURI);
        XmlNode colorNode = doc.CreateNode(XmlNodeType.Element, "color", doc.NamespaceURI);
        // KML reads colours as aabbggrr, so ff0000ff is opaque red. Track placemarks point to this
        // style through styleUrl "#default".
        colorNode.InnerText = "ff0000ff";
        XmlNode widthNode = doc.CreateNode(XmlNodeType.Element, "width", doc.NamespaceURI);
        widthNode.InnerText = "4";
        lineNode.AppendChild(colorNode);
        lineNode.AppendChild(widthNode);
        styleNode.AppendChild(lineNode);
        docNode.AppendChild(styleNode);

        // Tour element
        XmlNode tourNode = doc.CreateNode(XmlNodeType.Element, "gx", "Tour", "http://www.google.com/kml/ext/2.2");
        XmlNode tourPlaylistNode = doc.CreateNode(XmlNodeType.Element, "gx", "Playlist", "http://www.google.com/kml/ext/2.2");

        XmlNode placemarkNode = null;
        int trackId = 0;

        // Coordinates are written as KML's "lon,lat,altitude" tuples separated by spaces, with
        // altitude 0.
        foreach (StringBuilder encodedPoints in this.GetCoordinatesByTrackname("{0},{1},0 ").Values)
        {
            // Get trackname and coordinate points
            string[] s = encodedPoints.ToString().Split('*');

            XmlNode folderNode = doc.CreateNode(XmlNodeType.Element, "Folder", string.Empty);
            // Folder name node
            XmlNode folderNameNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
            folderNameNode.InnerText = s[0];        // Set the folder name to the track name
            folderNode.AppendChild(folderNameNode);
            // Track folder
            XmlNode trackNode = doc.CreateNode(XmlNodeType.Element, "Folder", string.Empty);
            // Track folder name node
            folderNameNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
            folderNameNode.InnerText = "Track";        // Set the track folder name
            trackNode.AppendChild(folderNameNode);
            // Track node
            XmlNode placemarkTrackNode = doc.CreateNode(XmlNodeType.Element, "Placemark", string.Empty);
            placemarkNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
            placemarkNode.InnerText = s[0];
            placemarkTrackNode.AppendChild(placemarkNode);
            // styleUrl
            placemarkNode = doc.CreateNode(XmlNodeType.Element, "styleUrl", string.Empty);
            placemarkNode.InnerText = "#default";
            placemarkTrackNode.AppendChild(placemarkNode);
            // LineString
            placemarkNode = doc.CreateNode(XmlNodeType.Element, "LineString", string.Empty);
            XmlNode placemarkAltitudeNode = doc.CreateNode(XmlNodeType.Element, "altitudeMode", string.Empty);
            placemarkAltitudeNode.InnerText = "relative";
            placemarkNode.AppendChild(placemarkAltitudeNode);
            placemarkAltitudeNode = doc.CreateNode(XmlNodeType.Element, "coordinates", string.Empty);
            placemarkAltitudeNode.InnerText = s[1];
            placemarkNode.AppendChild(placemarkAltitudeNode);
            placemarkTrackNode.AppendChild(placemarkNode);

            trackNode.AppendChild(placemarkTrackNode);
            folderNode.AppendChild(trackNode);
            // Photo folder
            trackNode = doc.CreateNode(XmlNodeType.Element, "Folder", string.Empty);
            // Photo folder name node
            folderNameNode = doc.CreateNode(XmlNodeType.Element, "name", string.Empty);
            folderNameNode.InnerText = "Photos";        // Set the photo folder name
            trackNode.AppendChild(folderNameNode);


            // trackId is the track's position in the loop and is passed to ListPhotos as the track
            // index, so photo rows must use the same zero-based numbering. Photo styles are added
            // to docNode and FlyTo steps to the shared playlist.
            GetKmlTourScript(tourAngle, tourRange, trackId, ref doc, ref trackNode, ref tourPlaylistNode, ref docNode, photoSize, containerHeight, containerWidth);
            trackId++;


            // The Photos folder is inserted ahead of the folder name, so it comes before both the
            // name and the Track folder.
            folderNode.InsertBefore(trackNode, folderNode.FirstChild);
            docNode.AppendChild(folderNode);
        }

        tourNode.AppendChild(tourPlaylistNode);
        // The tour goes right after the Document name. AddStyleMap also inserts after the first
        // child, so styles added earlier end up after the tour.
        docNode.InsertAfter(tourNode, nameNode);

        doc.ChildNodes[1].AppendChild(docNode);
        // The nodes were made without a namespace; read back without the xmlns="" that marks
        // them, everything below kml is in the KML namespace.
        doc.LoadXml(doc.OuterXml.Replace(" xmlns=\"\"", string.Empty));
        return doc;
    }

    /// <summary>
    /// Adds three styles to document for one photo. The first is a StyleMap
    /// "photoStyleMap&lt;marker&gt;" whose normal key points to "photoBalloon&lt;marker&gt;" and
    /// whose highlight key points to "photoBalloonHL&lt;marker&gt;". The normal style shows the
    /// thumbnail at scale 2 and the highlight style shows the full photo at scale 8. Placemarks
    /// select them with styleUrl "#photoStyleMap" + markerName, so markerName must be the same
    /// string used there.
    /// </summary>
    public void AddStyleMap(ref XmlDocument result, ref XmlNode document, string photoPath, string photoName, string markerName)
    {
        // style map normal and hl
        XmlNode StyleMapNode = result.CreateNode(XmlNodeType.Element, "StyleMap", result.NamespaceURI);
        XmlAttribute StyleMapId = result.CreateAttribute("id");
        StyleMapId.InnerText = "photoStyleMap" + markerName;
        StyleMapNode.Attributes.Append(StyleMapId);
        XmlNode PairNode = result.CreateNode(XmlNodeType.Element, "Pair", result.NamespaceURI);
        XmlNode Key = result.CreateNode(XmlNodeType.Element, "key", result.NamespaceURI);
        Key.InnerText = "normal";
        XmlNode StyleUrl = result.CreateNode(XmlNodeType.Element, "styleUrl", result.NamespaceURI);
        StyleUrl.InnerText = "#photoBalloon" + markerName;
        PairNode.AppendChild(Key);
        PairNode.AppendChild(StyleUrl);
        StyleMapNode.AppendChild(PairNode);
        PairNode = result.CreateNode(XmlNodeType.Element, "Pair", result.NamespaceURI);
        Key = result.CreateNode(XmlNodeType.Element, "key", result.NamespaceURI);
        Key.InnerText = "highlight";
        StyleUrl = result.CreateNode(XmlNodeType.Element, "styleUrl", result.NamespaceURI);
        StyleUrl.InnerText = "#photoBalloonHL" + markerName;
        PairNode.AppendChild(Key);
        PairNode.AppendChild(StyleUrl);
        StyleMapNode.AppendChild(PairNode);
        // Each insert goes directly after document's first child, the name element, so the later
        // Style nodes end up in front of this StyleMap.
        document.InsertAfter(StyleMapNode, document.FirstChild);

        // markers
        XmlNode StyleNode = result.CreateNode(XmlNodeType.Element, "Style", result.NamespaceURI);
        StyleMapId = result.CreateAttribute("id");
        StyleMapId.InnerText = "photoBalloon" + markerName;
        StyleNode.Attributes.Append(StyleMapId);
        XmlNode IconStyleNode = result.CreateNode(XmlNodeType.Element, "IconStyle", result.NamespaceURI);
        XmlNode Scale = result.CreateNode(XmlNodeType.Element, "scale", result.NamespaceURI);
        Scale.InnerText = "2";
        IconStyleNode.AppendChild(Scale);
        XmlNode IconNode = result.CreateNode(XmlNodeType.Element, "Icon", result.NamespaceURI);
        XmlNode href = result.CreateNode(XmlNodeType.Element, "href", result.NamespaceURI);
        href.InnerText = photoPath + "/thumbnails/" + photoName;
        IconNode.AppendChild(href);
        IconStyleNode.AppendChild(IconNode);
        StyleNode.AppendChild(IconStyleNode);
        XmlNode LabelStyleNode = result.CreateNode(XmlNodeType.Element, "LabelStyle", result.NamespaceURI);
        Scale = result.CreateNode(XmlNodeType.Element, "scale", result.NamespaceURI);
        // A label scale of 0 hides the placemark name so only the photo icon shows.
        Scale.InnerText = "0";
        LabelStyleNode.AppendChild(Scale);
        StyleNode.AppendChild(LabelStyleNode);
        document.InsertAfter(StyleNode, document.FirstChild);

        StyleNode = result.CreateNode(XmlNodeType.Element, "Style", result.NamespaceURI);
        StyleMapId = result.CreateAttribute("id");
        StyleMapId.InnerText = "photoBalloonHL" + markerName;
        StyleNode.Attributes.Append(StyleMapId);
        IconStyleNode = result.CreateNode(XmlNodeType.Element, "IconStyle", result.NamespaceURI);
        Scale = result.CreateNode(XmlNodeType.Element, "scale", result.NamespaceURI);
        Scale.InnerText = "8";
        IconStyleNode.AppendChild(Scale);
        IconNode = result.CreateNode(XmlNodeType.Element, "Icon", result.NamespaceURI);
        href = result.CreateNode(XmlNodeType.Element, "href", result.NamespaceURI);
        href.InnerText = photoPath + "/" + photoName;
        IconNode.AppendChild(href);
        IconStyleNode.AppendChild(IconNode);
        StyleNode.AppendChild(IconStyleNode);
        LabelStyleNode = result.CreateNode(XmlNodeType.Element, "LabelStyle", result.NamespaceURI);
        Scale = result.CreateNode(XmlNodeType.Element, "scale", result.NamespaceURI);
        Scale.InnerText = "0";
        LabelStyleNode.AppendChild(Scale);
        StyleNode.AppendChild(LabelStyleNode);
        document.InsertAfter(StyleNode, document.FirstChild);
        // StyleMapNode is already a child, so InsertAfter takes it out of its place and moves it
        // to the end of document.
        document.InsertAfter(StyleMapNode, document.LastChild);
    }

    /// <summary>
    /// Returns an XML document with the list of trips stored locally
    /// </summary>
    public static XmlDocument TripXml()
    {
        // Get all trips
        Trip trip = new Trip();
        // Every stored trip comes from the ListTrips stored procedure. The rows are turned into a
        // <trips mode="local"> element holding a tripInfo count and one trip element per row.
        DataTable dt = trip.ListTrips().Table;
        XmlDocument xmlDoc = new XmlDocument();
        XmlElement xmlTrips = xmlDoc.CreateElement("trips");
        XmlAttribute xmlDescriptionHeaderAttr = xmlDoc.CreateAttribute("privateDescriptionHeader");
        // The header text comes from the localisation resources under key
        // SelectTrip_PrivateHeaderText.
        xmlDescriptionHeaderAttr.InnerText = PrileZa.WPF.Localization.LocalizedObjectOperation.LocText("SelectTrip_PrivateHeaderText");
        xmlTrips.Attributes.Append(xmlDescriptionHeaderAttr);
        xmlDescriptionHeaderAttr = null;
        XmlAttribute xmlModeAttr = xmlDoc.CreateAttribute("mode");
        xmlModeAttr.InnerText = "local";
        xmlTrips.Attributes.Append(xmlModeAttr);
        xmlModeAttr = null;
        XmlElement xmlTripInfo = xmlDoc.CreateElement("tripInfo");
        // tripInfo holds the number of trips in the list.
        xmlTripInfo.InnerText = dt.Rows.Count.ToString();
        xmlTrips.AppendChild(xmlTripInfo);
        xmlTripInfo = null;
        foreach (DataRow dr in dt.Rows)
        {
            XmlElement xmlTrip = xmlDoc.CreateElement("trip");
            XmlElement xmlID = xmlDoc.CreateElement("tripId");
            xmlID.InnerText = dr["Id"].ToString();
            xmlTrip.AppendChild(xmlID);
            xmlID = null;
            // Id attribute
            XmlAttribute xmlIdAttr = xmlDoc.CreateAttribute("id");
            xmlIdAttr.InnerText = dr["Id"].ToString();
            xmlTrip.Attributes.Append(xmlIdAttr);
            xmlIdAttr = null;
            // Title attribute
            XmlElement xmlTitleAttr = xmlDoc.CreateElement("title");
            xmlTitleAttr.InnerText = dr["TripName"].ToString();
            xmlTrip.AppendChild(xmlTitleAttr);
            xmlTitleAttr = null;
            XmlElement xmlExplorerAttr = xmlDoc.CreateElement("explorer");
            // Local trips get the fixed explorer value "$$me:" and userid "0". The category and
            // dateTimeAdded elements that follow are always empty.
            xmlExplorerAttr.InnerText = @"$$me:";
            xmlTrip.AppendChild(xmlExplorerAttr);
            xmlExplorerAttr = null;
            XmlElement xmlUserIdAttr = xmlDoc.CreateElement("userid");
            xmlUserIdAttr.InnerText = "0";
            xmlTrip.AppendChild(xmlUserIdAttr);
            xmlUserIdAttr = null;
            // Countries attribute
            XmlElement xmlCountriesAttr = xmlDoc.CreateElement("countries");
            // The text after '^' is the country list; its commas become semicolons, so "NO,SE"
            // gives "NO;SE". With no '^' the countries element stays empty.
            string[] descriptionParts = dr["DescriptionPublic"].ToString().Split('^');
            if (descriptionParts.Length > 1)
            {
                xmlCountriesAttr.InnerText = descriptionParts[1].Replace(",", ";");
            }
            xmlTrip.AppendChild(xmlCountriesAttr);
            xmlCountriesAttr = null;
            XmlElement xmlCategoryAttr = xmlDoc.CreateElement("category");
            xmlTrip.AppendChild(xmlCategoryAttr);
            xmlCategoryAttr = null;
            XmlElement xmlDateTimeAddedAttr = xmlDoc.CreateElement("dateTimeAdded");
            xmlTrip.AppendChild(xmlDateTimeAddedAttr);
            xmlDateTimeAddedAttr = null;
            XmlElement xmlDateTimeStartAttr = xmlDoc.CreateElement("dateTimeStart");
            try
            {
                // StartDate is parsed with the current culture and written as yyyy-MM-dd. A value
                // that does not parse, such as an empty or DBNull field, raises FormatException
                // and the element is left empty. EndDate below follows the same rule.
                xmlDateTimeStartAttr.InnerText = DateTime.Parse(dr["StartDate"].ToString()).ToString("yyyy-MM-dd");
            }
            catch (FormatException e) 
            {

            }
            xmlTrip.AppendChild(xmlDateTimeStartAttr);
            xmlDateTimeStartAttr = null;
            XmlElement xmlDateTimeEndAttr = xmlDoc.CreateElement("dateTimeEnd");
            try
            {
                xmlDateTimeEndAttr.InnerText = DateTime.Parse(dr["EndDate"].ToString()).ToString("yyyy-MM-dd");
            }
            catch (FormatException e) { }
            xmlTrip.AppendChild(xmlDateTimeEndAttr);
            xmlDateTimeStartAttr = null;
            xmlDoc.AppendChild(xmlTrip);
            // Desctiption attribute
            XmlElement xmlDescriptionAttr = xmlDoc.CreateElement("description");
            // Part [0] of DescriptionPublic is RTF text. ASCIIEncoding turns any non-ASCII
            // character into '?'. The bytes are loaded into a WPF FlowDocument as RTF so only the
            // plain text goes into the XML.
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] rtfBytes;
            MemoryStream ms;
            rtfBytes = encoding.GetBytes(descriptionParts[0]);
            ms = new MemoryStream(rtfBytes);
            descriptionParts = null;
            if (rtfBytes.Length > 0)
            {
                FlowDocument doc = new FlowDocument();
                TextRange txt = new TextRange(doc.ContentStart, doc.ContentEnd);
                txt.Load(ms, DataFormats.Rtf);
                ms.Close();
                ms.Dispose();
                xmlDescriptionAttr.InnerText = txt.Text;
            } else {
                xmlDescriptionAttr.InnerText = string.Empty;
            }
            xmlTrip.AppendChild(xmlDescriptionAttr);
            xmlDescriptionAttr = null;
            ms.Dispose();
            ms = null;
            XmlElement xmlDescriptionPrivateAttr = xmlDoc.CreateElement("descriptionPrivate");
            try
            {
                rtfBytes = encoding.GetBytes(dr["DescriptionPrivate"].ToString());
            }
            catch (Exception) { rtfBytes = null; };
            // rtfBytes is null only when the conversion above failed.
            ms = new MemoryStream(rtfBytes);
            encoding = null;
            if ((rtfBytes != null) && (rtfBytes.Length > 0))
            {
                FlowDocument doc = new FlowDocument();
                TextRange txt = new TextRange(doc.ContentStart, doc.ContentEnd);
                txt.Load(ms, System.Windows.DataFormats.Rtf);
                ms.Close();
                ms.Dispose();
                xmlDescriptionPrivateAttr.InnerText = txt.Text;
            }
            else
            {
                xmlDescriptionPrivateAttr.InnerText = string.Empty;
            }
            xmlTrip.AppendChild(xmlDescriptionPrivateAttr);
            xmlDescriptionPrivateAttr = null;
            ms.Dispose();
            ms = null;
            XmlElement xmlPreviewAttr = xmlDoc.CreateElement("preview");
            // The preview is the first row from GetPreviewPhoto. Its path is PhotoPath1 +
            // PhotoPath2 + "\thumbnails\" + PhotoFilename. With no row the element stays empty.
            DataView dv = TripTrackPhoto.GetPreviewPhoto(Convert.ToInt32(dr["Id"]));
            if (dv.Table.Rows.Count>0)
            {
              xmlPreviewAttr.InnerText = dv.Table.Rows[0]["PhotoPath1"].ToString() + dv.Table.Rows[0]["PhotoPath2"].ToString() + "\\thumbnails\\" +dv.Table.Rows[0]["PhotoFilename"].ToString();
            }
            xmlTrip.AppendChild(xmlPreviewAttr);
            xmlPreviewAttr = null;
            xmlTrips.AppendChild(xmlTrip);
            xmlTrip = null;
        }
        xmlDoc.AppendChild(xmlTrips);
        xmlTrips = null;
        return xmlDoc;
    }

    /// <summary>
    /// Builds a segments XML with, for each GPX track, its position, its name and a Google Static
    /// Maps URL. The URL draws the track as a red encoded path 640x480. The encoded strings come
    /// from SimplifiedTrack3 for all tracks, and are read from the trip's cache file when one
    /// exists.
    /// </summary>
    public static XmlDocument StaticMapsXml(string gpx,string dataPath, int id)
    {
      // Simplify the track polyline 
      List<string> resultList = SimplifiedTrack3(gpx, null, false, dataPath, id, false);
      XmlDocument doc = new XmlDocument();
      // Create segment element
      XmlElement xmlSegments = doc.CreateElement("segments");
      doc.AppendChild(xmlSegments);
      // Get all track segements
      XmlDocument gpxDocument = new XmlDocument();
      gpxDocument.XmlResolver = null;
      gpxDocument.LoadXml(gpx);
      // Tracks are read a second time through GpxXmlParser for their names. Track number n must
      // line up with encoded pair n from SimplifiedTrack3.
      GpxXmlParser parser = new GpxXmlParser(gpxDocument,false);
      int trackNo = 0;
      foreach (GpxTrack track in parser.TracksGpx)
      {
        XmlElement xmlSegment = doc.CreateElement("segment");
        XmlElement xmlId = doc.CreateElement("id");
        xmlId.InnerText = trackNo.ToString();
        XmlElement xmlName = doc.CreateElement("name");
        xmlName.InnerText = track.Name;
        XmlElement xmlUrl = doc.CreateElement("url");
        // resultList holds points and levels in turn for each track, so the points string of track
        // n sits at index n*2.
        xmlUrl.InnerText = "http://maps.google.com/maps/api/staticmap?size=640x480&sensor=false&path=weight:3|color:red|enc:" + resultList[trackNo * 2].ToString();

        xmlSegment.AppendChild(xmlId);
        xmlSegment.AppendChild(xmlName);
        xmlSegment.AppendChild(xmlUrl);

        xmlSegments.AppendChild(xmlSegment);
        trackNo++;
      }

      parser = null;
      resultList.Clear();
      resultList = null;
      return doc;
    }

/// <summary>
/// Eleven colours as "#RRGGBB" strings in a fixed order. ColorValue picks from them.
/// </summary>
public static List<string> ColorTable()
        {
            List<string> colors = new List<string>();
            colors.Add(ColorToHexString(Color.Red));
            colors.Add(ColorToHexString(Color.Blue));
            colors.Add(ColorToHexString(Color.Green));
            colors.Add(ColorToHexString(Color.Yellow));
            colors.Add(ColorToHexString(Color.Purple));
            colors.Add(ColorToHexString(Color.White));
            colors.Add(ColorToHexString(Color.Silver));
            colors.Add(ColorToHexString(Color.Magenta));
            colors.Add(ColorToHexString(Color.Cyan));
            colors.Add(ColorToHexString(Color.Violet));
            colors.Add(ColorToHexString(Color.OrangeRed));
            return colors;
        }

/// <summary>
/// Lookup table for the two hex digits of each colour byte.
/// </summary>
private static char[] hexDigits = {
                 '0', '1', '2', '3', '4', '5', '6', '7',
                 '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};

        /// <summary>
        /// Writes the R, G and B bytes as two upper-case hex digits each. The alpha byte is
        /// dropped.
        /// </summary>
        public static string ColorToHexString(System.Drawing.Color color)
        {
            byte[] bytes = new byte[3];
            bytes[0] = color.R;
            bytes[1] = color.G;
            bytes[2] = color.B;
            char[] chars = new char[bytes.Length * 2];
            int i, b;
            for (i = 0; i < bytes.Length; i++)
            {
                b = bytes[i];
                // The high nibble comes first. OrangeRed (255,69,0) gives 69>>4 = 4 and 69&0xF =
                // 5, so "45", and "#FF4500" in all.
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }
            string colorCode = new string(chars);
            return "#" + colorCode;
        }

        // Simple color switch...
        public static string ColorValue(int index) { return ColorTable()[index % 10]; }

        #region KML Tour functionality

        /// <summary>
        /// Fills folder with one photo Placemark per photo of track trackId and adds each photo's
        /// styles to document. For each photo it appends four steps to tourPlayList: a FlyTo,
        /// showing the balloon, a wait and hiding the balloon. Nothing is added unless the trip's
        /// thumbnails folder exists. result is the document that owns every new node.
        /// </summary>
        public void GetKmlTourScript(string tourAngle, string tourRange, int trackId, ref XmlDocument result, ref XmlNode folder, ref XmlNode tourPlayList, ref XmlNode document, string PhotoSize, double containerHeight, double containerWidth)
        {
            // Backslashes become forward slashes so the paths work as URLs in KML. "Photo/" is
            // appended with no separator, so ApplicationPath must end with one.
            string absPhotoPath = this.ApplicationPath.Replace(@"\", "/") + "Photo/" + this.PhotoDir + "/thumbnails";
            string photoPath = this.ApplicationPath.Replace(@"\", "/") + "Photo/" + this.PhotoDir;
            string balloonID = null;
            string content = null;

            if (Directory.Exists(absPhotoPath))
            {
                DataView ds;
                ds = TripTrackPhoto.ListPhotos(this.Id, trackId.ToString());
                CultureInfo culture = new CultureInfo("en-us");
                foreach (DataRowView dv in ds)
                {
                    // The sanitized name (extension removed, spaces and hyphens as underscores) is
                    // the marker key. It is used for the style ids, the placemark id and name, and
                    // balloonID.
                    string strPhotoFilename = dv["PhotoFilename"].ToString().Substring(0, dv["PhotoFilename"].ToString().LastIndexOf(".")).Replace(" ", "_").Replace("-", "_");
                    string strPhotoFilenameWithoutExtension = dv["PhotoFilename"].ToString().Substring(0, dv["PhotoFilename"].ToString().LastIndexOf("."));
                    // The extension-less name gets ".jpg" appended, so the thumbnail and photo
                    // icons point to JPEG files whatever the stored extension is.
                    AddStyleMap(ref result, ref document, photoPath, strPhotoFilenameWithoutExtension + ".jpg", strPhotoFilename);
                    // Create the Placemark element containing the coordinates (lat, long)
                    XmlNode placemark = result.CreateNode(XmlNodeType.Element, "Placemark", string.Empty);
                    XmlNode placemarkName = result.CreateNode(XmlNodeType.Element, "name", string.Empty);
                    placemarkName.InnerText = dv["PhotoFilename"].ToString().Substring(0, dv["PhotoFilename"].ToString().LastIndexOf(".")).Replace(" ", "_").Replace("-", "_");

                    placemark.AppendChild(placemarkName);
                    // The placemark id must equal balloonID, because the AnimatedUpdate steps find
                    // the placemark by this targetId.
                    XmlAttribute placemarkId = result.CreateAttribute("id");
                    placemarkId.InnerText = dv["PhotoFilename"].ToString().Substring(0, dv["PhotoFilename"].ToString().LastIndexOf(".")).Replace(" ", "_").Replace("-", "_");
                    balloonID = dv["PhotoFilename"].ToString().Substring(0, dv["PhotoFilename"].ToString().LastIndexOf(".")).Replace(" ", "_").Replace("-", "_");
                    placemark.Attributes.Append(placemarkId);
                    placemarkName = result.CreateNode(XmlNodeType.Element, "styleUrl", string.Empty);
                    placemarkName.InnerText = "#photoStyleMap" + strPhotoFilename;

                    placemark.AppendChild(placemarkName);
                    // Create link to photo.
                    string videocontent = dv["UserCommentHtml"].ToString();
                    placemarkName = result.CreateNode(XmlNodeType.Element, "Snippet", string.Empty);
                    placemarkName.InnerText = videocontent;

                    placemark.AppendChild(placemarkName);
                    int width;
                    int height;
                    #region calculate image size
                    // Size rules match GetPhotoMarkerScript but use the stored Portrait, Width and
                    // Height columns instead of opening the image. For a portrait photo the height
                    // is fixed at 320, 480 or 512 and the width is scaled by the aspect ratio.
                    if (Convert.ToBoolean(dv["Portrait"]))
                    {
                        double aspect = Convert.ToDouble(dv["Width"]) / Convert.ToDouble(dv["Height"]);
                        if (PhotoSize == "Small" || PhotoSize == string.Empty)
                        {
                            width = (int)(aspect * 320);
                            height = 320;
                        }
                        else if (PhotoSize == "Medium")
                        {
                            width = (int)(aspect * 480);
                            height = 480;
                        }
                        else
                        {
                            width = (int)(aspect * 512);
                            height = 512;
                        }
                    }
                    else if ((dv["Width"] == DBNull.Value) || (dv["Height"] == DBNull.Value))
                    {
                        // A landscape row with no stored width or height gets a fixed 4:3-style
                        // size: 320x240, 480x320 or 640x480 by setting.
                        if (PhotoSize == "Small" || PhotoSize == string.Empty)
                        {
                            width = 320;
                            height = 240;
                        }
                        else if (PhotoSize == "Medium")
                        {
                            width = 480;
                            height = 320;
                        }
                        else
                        {
                            width = 640;
                            height = 480;
                        }
                    }
                    else
                    {
                        // A landscape photo with stored dimensions fixes the width: a 4000x3000
                        // row at "Medium" gives 480x360.
                        double aspect = Convert.ToDouble(dv["Width"]) / Convert.ToDouble(dv["Height"]);
                        if (PhotoSize == "Small" || PhotoSize == string.Empty)
                        {
                            width = 320;
                            height = (int)(1 / aspect * 320);
                        }
                        else if (PhotoSize == "Medium")
                        {
                            width = 480;
                            height = (int)(1 / aspect * 480);
                        }
                        else
                        {
                            width = 640;
                            height = (int)(1 / aspect * 640);
                        }
                    }
                    #endregion

                    #region build content description string
                    // Rows that name a video file show only the thumbnail at a fixed 190x126. The
                    // sizes worked out above are used only for still photos.
                    if (dv["VideoFilename"].ToString() != string.Empty)
                    {
                        try
                        {
                            content = "<img src=\"" + photoPath + "/thumbnails/" + strPhotoFilenameWithoutExtension + ".jpg\" height=\"126\" width=\"190\" />";
                            if (videocontent.Length > 0)
                            {
                                content += "<br/><br/>" + "<font face=Arial>" + videocontent + "</font>";
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        content = "<img src=\"" + photoPath + "/" + strPhotoFilenameWithoutExtension + ".jpg\"  height=" + height + " width=" + width + ">";
                        if (videocontent.Length > 0)
                        {
                            content += "<br/><br/>" + "<font face=Arial>" + videocontent + "</font>";
                        }
                    }
                    #endregion
                    placemarkName = result.CreateNode(XmlNodeType.Element, "description", string.Empty);
                    // The HTML is put inside a CDATA section through InnerXml, so its tags reach
                    // the KML reader as text and are not parsed as XML.
                    placemarkName.InnerXml = @"<![CDATA[" + content + @"]]>";
                    videocontent = null;

                    placemark.AppendChild(placemarkName);
                    placemarkName = result.CreateNode(XmlNodeType.Element, "Point", string.Empty);
                    XmlNode placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "coordinates", string.Empty);
                    // KML Point coordinates are "lon,lat", with commas in the stored numbers
                    // turned into dots.
                    placemarkCoordinates.InnerText = dv["Longitude"].ToString().Replace(",",".") + "," + dv["Latitude"].ToString().Replace(",",".");

                    placemarkName.AppendChild(placemarkCoordinates);
                    placemark.AppendChild(placemarkName);
                    // Create flyTo tag
                    XmlNode placemarkFlyTo = result.CreateNode(XmlNodeType.Element, "gx", "FlyTo", "http://www.google.com/kml/ext/2.2");
                    XmlNode placemarkDuration = result.CreateNode(XmlNodeType.Element, "gx", "duration", "http://www.google.com/kml/ext/2.2");
                    placemarkDuration.InnerText = "3.0";
                    placemarkFlyTo.AppendChild(placemarkDuration);
                    XmlNode placemarkFlyToMode = result.CreateNode(XmlNodeType.Element, "gx", "flyToMode", "http://www.google.com/kml/ext/2.2");
                    placemarkFlyToMode.InnerText = "bounce";
                    placemarkFlyTo.AppendChild(placemarkFlyToMode);
                    // Create lookat tag
                    placemarkName = result.CreateNode(XmlNodeType.Element, "LookAt", string.Empty);
                    // LookAt centres on the photo at altitude 0, with heading taken from the row
                    // and range and tilt from the caller's tourRange and tourAngle.
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "longitude", string.Empty);
                    placemarkCoordinates.InnerText = dv["Longitude"].ToString().Replace(",", ".");

                    placemarkName.AppendChild(placemarkCoordinates);
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "latitude", string.Empty);
                    placemarkCoordinates.InnerText = dv["Latitude"].ToString().Replace(",",".");

                    placemarkName.AppendChild(placemarkCoordinates);
                    // altitude
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "altitude", string.Empty);
                    placemarkCoordinates.InnerText = "0";

                    placemarkName.AppendChild(placemarkCoordinates);
                    // timestamp
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "gx", "TimeStamp", "http://www.google.com/kml/ext/2.2");
                    XmlNode placemarkTimestamp = result.CreateNode(XmlNodeType.Element, "when", string.Empty);
                    // The row's Time is parsed with the current culture and written as an XML
                    // dateTime in UTC mode for the gx:TimeStamp.
                    placemarkTimestamp.InnerText = System.Xml.XmlConvert.ToString(DateTime.Parse(dv["Time"].ToString()), System.Xml.XmlDateTimeSerializationMode.Utc);

                    placemarkCoordinates.AppendChild(placemarkTimestamp);

                    placemarkName.AppendChild(placemarkCoordinates);
                    placemarkTimestamp = null;
                    // heading
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "heading", string.Empty);
                    placemarkCoordinates.InnerText = dv["heading"].ToString();
                    placemarkName.AppendChild(placemarkCoordinates);
                    // range
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "range", string.Empty);
                    placemarkCoordinates.InnerText = tourRange;
                    placemarkName.AppendChild(placemarkCoordinates);
                    // tilt
                    placemarkCoordinates = result.CreateNode(XmlNodeType.Element, "tilt", string.Empty);
                    placemarkCoordinates.InnerText = tourAngle;
                    placemarkName.AppendChild(placemarkCoordinates);
                    // Add lookat tag to the flyTo tag
                    placemark.AppendChild(placemarkName);
                    // A node can have only one parent, so the FlyTo gets a deep clone of the
                    // LookAt that was just added to the placemark.
                    placemarkFlyTo.AppendChild(placemarkName.CloneNode(true));
                    // Add the flyTo tag to the tour playlist
                    tourPlayList.AppendChild(placemarkFlyTo);
                    // Show the image
                    tourPlayList.AppendChild(LinkPlacemark(balloonID, ref result, true));
                    // Wait four seconds for user to see it
                    tourPlayList.AppendChild(AddWait("4.0", ref result));
                    // Hide the image
                    tourPlayList.AppendChild(LinkPlacemark(balloonID, ref result, false));
                    // The placemark goes into the Photos folder that GetKml passed in. The FlyTo
                    // and balloon steps are already in the playlist.
                    folder.AppendChild(placemark);
                    // for the zoom
                    Convert.ToDouble(dv["Latitude"].ToString().Replace(",", "."), culture);
                    Convert.ToDouble(dv["Longitude"].ToString().Replace(",", "."), culture);
                }
                absPhotoPath = null;
                photoPath = null;
            }
        }

        /// <summary>
        /// Returns a gx:AnimatedUpdate whose Change sets gx:balloonVisibility to 1 or 0 on the
        /// placemark with targetId id. The node is created by document but left unattached for the
        /// caller to append.
        /// </summary>
        private XmlNode LinkPlacemark(string id, ref XmlDocument document, bool balloonVisible)
        {
            XmlNode animatedUpdateNode = document.CreateNode(XmlNodeType.Element, "gx", "AnimatedUpdate", "http://www.google.com/kml/ext/2.2");
            XmlNode updateNode = document.CreateNode(XmlNodeType.Element, "Update", string.Empty);
            // targetHref is left empty. The Change below finds its placemark only through the
            // targetId attribute.
            XmlNode targetHrefNode = document.CreateNode(XmlNodeType.Element, "targetHref", string.Empty);
            XmlNode changeNode = document.CreateNode(XmlNodeType.Element, "Change", string.Empty);
            XmlNode placemarkNode = document.CreateNode(XmlNodeType.Element, "Placemark", string.Empty);
            XmlNode balloonVisibilityNode = document.CreateNode(XmlNodeType.Element, "gx", "balloonVisibility", "http://www.google.com/kml/ext/2.2");
            updateNode.AppendChild(targetHrefNode);
            updateNode.AppendChild(changeNode);
            changeNode.AppendChild(placemarkNode);
            XmlAttribute placemarkAttribute = document.CreateAttribute("targetId");
            placemarkAttribute.InnerText = id;
            placemarkNode.Attributes.Append(placemarkAttribute);
            placemarkNode.AppendChild(balloonVisibilityNode);
            animatedUpdateNode.AppendChild(updateNode);
            if (balloonVisible)
                balloonVisibilityNode.InnerText = "1";
            else balloonVisibilityNode.InnerText = "0";
            return animatedUpdateNode;
        }

        /// <summary>
        /// Builds a gx:Wait holding a gx:duration child. The node is created by document and
        /// returned unattached.
        /// </summary>
        private XmlNode AddWait(string seconds, ref XmlDocument document)
        {
            XmlNode waitNode = document.CreateNode(XmlNodeType.Element, "gx", "Wait", "http://www.google.com/kml/ext/2.2");
            XmlNode durationNode = document.CreateNode(XmlNodeType.Element, "gx", "duration", "http://www.google.com/kml/ext/2.2");
            waitNode.AppendChild(durationNode);
            durationNode.InnerText = "4.0";
            return waitNode;
        }
        #endregion

        /// <summary>
        /// Loads the Track rows whose TripId equals this trip's Id.
        /// </summary>
        public DataView AllTracks()
        {
            Track t = new Track();
            t.Where.TripId.Value = this.Id;
            t.Query.Load();
            return t.DefaultView;
        }

        #region Simplification
        /// <summary>
        /// Return a string list with javascript object definitions for the track(s) in the trip 
        /// encoded in 4 strings (points, levels, center, zoom)
        /// </summary>
        public static List<string> JavaScriptEncoded2(Dictionary<string, ListOfLatLong> points, List<int> trackIndices, bool panTo)
        {
            // The result lists the encoded points and levels for each selected track in turn, then
            // the centre latitude and longitude. Two selected tracks give [p0, l0, p1, l1, lat,
            // lon]. The centre stays null when no selected track produced an encoded string.
            StringBuilder sb = new StringBuilder();
            List<string> resultList = new List<string>();
            string centralLat = null;
            string centralLon = null;
            int encodedCount = 0;
            int index = 0;

            foreach (ListOfLatLong latLong in points.Values)
            {
                // index is the track's position in the dictionary. A null trackIndices selects
                // every track.
                if ((trackIndices != null && trackIndices.Contains(index)) || (trackIndices == null))
                {
                    // EncodeLatLong returns no string for an empty track. Such a track adds
                    // nothing to the result and cannot set the centre.
                    foreach (EncodedStrings e in EncodeLatLong(latLong).PointsList)
                    {
                        resultList.Add(e.EncodedTrack);
                        resultList.Add(e.EncodedZoomLevel);
                        // encodedCount counts encoded strings over all tracks, so only the first selected
                        // track sets the center.
                        if ((encodedCount == 0) && (latLong.PointsList.Count > 0))
                        {
                            // Set the first point in the track as initial pan
                            CultureInfo culture = new CultureInfo("en-US");
                            centralLat = latLong.PointsList[0].Lat.ToString(culture);
                            centralLon = latLong.PointsList[0].Lon.ToString(culture);
                        }
                        encodedCount++;
                    }
                }
                index++;
            }
            // The centre is formatted with en-US rules, so it always has a decimal point.
            resultList.Add(centralLat);
            resultList.Add(centralLon);
            return resultList;
        }

        /// <summary>
        /// Return a dictionary of all latlong points pr track
        /// </summary>
        /// <returns>dictionary with list (key is the tracknumber)</returns>
        public static Dictionary<string, ListOfLatLong> GetPointsByTrackname(string Gpx)
        {
            // Parses the GPX into one ListOfLatLong per trk element. Each list gets the points of
            // every trkseg of that track and the last description seen. An empty or null Gpx
            // leaves the document empty, so the result is an empty dictionary.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (!string.IsNullOrEmpty(Gpx))
            {
                doc.LoadXml(Gpx);
            }
            Dictionary<string, ListOfLatLong> listOfLatLong = new Dictionary<string, ListOfLatLong>();
            listOfLatLong.Clear();


            XmlNodeList nodeList = doc.GetElementsByTagName("trk");
            int counter = 0;
            string trackKey = string.Empty;
            string description = string.Empty;
            foreach (XmlNode node in nodeList)
            {
                // this is the track
                ListOfLatLong latLongList = new ListOfLatLong();
                // counter goes up twice per track, here and at the Add below. The first track gets
                // Name "0" under key "1", the second Name "2" under key "3". SimplifiedTrack3
                // re-keys the lists by Name.
                trackKey = (counter++).ToString();
                foreach (XmlNode subnode in node.ChildNodes)
                {
                    if (subnode.Name == "description")
                    {
                        description = subnode.InnerText;
                    }

                    if (subnode.Name == "trkseg")
                    {
                        latLongList.Name = trackKey;
                        latLongList.Description = description;
                        // these are the coordinates
                        foreach (XmlNode pointNode in subnode.ChildNodes)
                        {
                            // Every child of trkseg is read as a point. A missing lat or lon reads
                            // as 0, and numbers are parsed with the invariant culture, as GPX
                            // writes them with a decimal point.
                            LatLong latLong = new LatLong(Convert.ToDouble(pointNode.Attributes["lat"] != null ? pointNode.Attributes["lat"].Value : "0", CultureInfo.InvariantCulture),
                                Convert.ToDouble(pointNode.Attributes["lon"] != null ? pointNode.Attributes["lon"].Value : "0", CultureInfo.InvariantCulture));
                            latLongList.AddPoint(latLong);
                        }
                    }
                }
                listOfLatLong.Add((counter++).ToString(), latLongList);
            }
            doc = null;
            return listOfLatLong;
        }

        /// <summary>
        /// Loads trip tripId and returns every trkpt in document order as one list, joining all
        /// tracks and segments.
        /// </summary>
        private static ListOfLatLong GetAllPoints(int tripId)
        {
            Trip t = new Trip(tripId);
            // get all points
            ListOfLatLong pointlist = new ListOfLatLong();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(t.GPX);
            XmlNodeList nodeList = doc.GetElementsByTagName("trkpt");

            foreach (XmlNode node in nodeList)
            {
                LatLong latLong = new LatLong(Convert.ToDouble(node.Attributes["lat"] != null ? node.Attributes["lat"].Value : "0", CultureInfo.InvariantCulture),
                    Convert.ToDouble(node.Attributes["lon"] != null ? node.Attributes["lon"].Value : "0", CultureInfo.InvariantCulture));
                pointlist.AddPoint(latLong);
            }
            doc = null;
            return pointlist;
        }

        /// <summary>
        /// Same flat point list as the overload above, read from an already-parsed GPX document.
        /// </summary>
        private static ListOfLatLong GetAllPoints(XmlDocument gpx)
        {
            // get all points
            ListOfLatLong pointlist = new ListOfLatLong();
            XmlNodeList nodeList = gpx.GetElementsByTagName("trkpt");

            foreach (XmlNode node in nodeList)
            {
                LatLong latLong = new LatLong(Convert.ToDouble(node.Attributes["lat"] != null ? node.Attributes["lat"].Value : "0", CultureInfo.InvariantCulture),
                    Convert.ToDouble(node.Attributes["lon"] != null ? node.Attributes["lon"].Value : "0", CultureInfo.InvariantCulture));
                pointlist.AddPoint(latLong);
            }
            return pointlist;
        }

        /// <summary>
        /// Encodes a track with the encoded polyline algorithm. Each point becomes the change in
        /// latitude and longitude from the previous point, scaled by 100000, and each zoom level
        /// becomes one encoded number.
        /// </summary>
        public static ListOfEncodedStrings EncodeLatLong(ListOfLatLong points)
        {
            int prevLat = 0, prevLng = 0;
            ListOfEncodedStrings es = new ListOfEncodedStrings();

            StringBuilder encodedPoints = new StringBuilder();
            StringBuilder encodedLevels = new StringBuilder();
            int count = 0;
            foreach (LatLongZoom latlongzoom in points.PointsList)
            {
                // Scale to 5 decimals and truncate to an integer
                int lat = (int)(latlongzoom.Lat * 100000.0);
                // The cast truncates toward zero: 59.123456 becomes 5912345. The first point is
                // encoded against 0,0, so its full value is written.
                int lng = (int)(latlongzoom.Lon * 100000.0);

                int dLat = lat - prevLat;
                int dLng = lng - prevLng;

                prevLat = lat;
                prevLng = lng;

                encodedPoints.Append(encodeSignedNumber(dLat));
                encodedPoints.Append(encodeSignedNumber(dLng));
                // A point with a negative Zoom gets level "B".
                if (latlongzoom.Zoom >= 0)
                {
                    encodedLevels.Append(encodeNumber(latlongzoom.Zoom));
                }
                else encodedLevels.Append("B");
                count++;
            }
            try
            {
                // The last level character is removed before the pair is stored. For an empty
                // list, Remove(-1) throws ArgumentOutOfRangeException, which is caught, so the
                // returned list holds no encoded string.
                es.AddEncodedString(encodedPoints.ToString(), encodedLevels.ToString().Remove(encodedLevels.Length - 1));
            }
            catch (System.ArgumentOutOfRangeException e)
            {
            }
            encodedPoints.Length = 0;
            encodedLevels.Length = 0;
            return es;
        }

        /// <summary>
        /// Doubles the value and bit-inverts it when negative, so the sign ends up in the lowest
        /// bit and the result is never negative. -1 becomes -2 and then 1; 3 becomes 6.
        /// </summary>
        private static string encodeSignedNumber(int num)
        {
            int sgn_num = num << 1;

            if (num < 0)
            {
                sgn_num = ~(sgn_num);
            }

            return (encodeNumber(sgn_num));
        }

        /// <summary>
        /// Writes a non-negative number in 5-bit chunks, lowest first. Every chunk but the last has
        /// 0x20 set, and 63 is added to each chunk to make a printable character.
        /// </summary>
        private static string encodeNumber(int num)
        {
            int NUMASCIIOFFSET = 63;
            int CHUNKBASE = 5;
            StringBuilder encodeString = new StringBuilder();
            // 200 has low chunk 8, giving (32|8)+63 = 103 'g'. 200>>5 = 6 is under 32, so the last
            // character is 6+63 = 69 'E', and the result is "gE". An input of 1 gives the single
            // character '@'.
            while (num >= 0x20)
            {
                int nextValue = (0x20 | (num & 0x1f)) + NUMASCIIOFFSET;
                encodeString.Append((Char)(nextValue));
                num >>= CHUNKBASE;
            }

            encodeString.Append((Char)(num + NUMASCIIOFFSET));

            return (encodeString.ToString());
        }

        /// <summary>
        /// Returns encoded strings for all tracks of a trip: points and levels for each track, the
        /// centre latitude and longitude, then the attribute values of GPX metadata bounds. The
        /// full list is kept in &lt;applicationPath&gt;\cache\trip&lt;tripId&gt;.xml. When that
        /// file exists and forceUpdate is false, the file is returned and gpx is not read at all.
        /// Otherwise the list is rebuilt and the file rewritten. trackIndices then keeps only the
        /// wanted tracks.
        /// </summary>
        public static List<string> SimplifiedTrack3(string gpx, List<int> trackIndices, bool panTo, string applicationPath, int tripId, bool forceUpdate)
        {
            string dataPath = applicationPath + @"\cache\";
            if (!Directory.Exists(dataPath)) 
            {
                Directory.CreateDirectory(dataPath);
            }

            string filename = dataPath + @"\" + @"trip" + tripId.ToString() + ".xml";
            // A cached list is returned as it was written, so changes to the GPX only show after a
            // call with forceUpdate true.
            if (File.Exists(filename) && !forceUpdate)
            {
                List<string> xmlList = new List<string>();
                FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(fileStream);
                xmlList = (List<string>)deserializer.Deserialize(xmlReader);
                fileStream.Close();
                fileStream.Dispose();
                fileStream = null;
                deserializer = null;
                xmlReader.Close();
                xmlReader = null;
                // Have we request a subset of the tracks to be shown?
                if (trackIndices != null)
                {
                    // Stripping works on the list in memory only; the file keeps every track.
                    StripTracks(ref xmlList, trackIndices);
                }
                return xmlList;
            }
            Dictionary<string, ListOfLatLong> pointsByTrackname = new Dictionary<string, ListOfLatLong>();
            Dictionary<string, ListOfLatLong> allPointsByTrackname;
            List<string> resultList = null;
            // Each track is reduced by DouglasPeuckerReduction and keyed by its Name from
            // GetPointsByTrackname, so keys are unique per track.
            allPointsByTrackname = GetPointsByTrackname(gpx);
            ListOfLatLong simplifiedTrack = new ListOfLatLong();
            foreach (ListOfLatLong value in allPointsByTrackname.Values)
            {
                simplifiedTrack = TrackSimplification.DouglasPeuckerReduction(value);
                simplifiedTrack.Name = value.Name;
                pointsByTrackname.Add(simplifiedTrack.Name, simplifiedTrack);
            }
            // All tracks are encoded here, with null indices, so the cache always holds the
            // complete list.
            resultList = JavaScriptEncoded2(pointsByTrackname, null, panTo);

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(gpx);

            // Add bounds
            XmlNodeList nodeList = xmlDocument.GetElementsByTagName("metadata");
            // Bounds values are added after the centre, with commas turned into dots. StripTracks
            // counts tracks as Count/2 - 3, which holds only when exactly one bounds element with
            // four attributes is present.
            foreach (XmlNode node in nodeList)
            {
                foreach (XmlNode subnode in node.ChildNodes)
                {
                    if (subnode.Name == "bounds")
                    {
                        foreach (XmlAttribute attr in subnode.Attributes)
                        {
                            resultList.Add(attr.InnerText.Replace(",", "."));
                        }
                    }
                }
            }
            // FileMode.Create replaces any earlier cache file for this trip.
            FileStream fileStreamWrite = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite);
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));

              XmlTextWriter xmlWriter = new XmlTextWriter(fileStreamWrite, Encoding.UTF8);
            // Serialize the data
            serializer.Serialize(xmlWriter, resultList);
            StreamReader sw = new StreamReader(fileStreamWrite, Encoding.UTF8);
            sw.BaseStream.Position = 0;
            string test = sw.ReadToEnd();
            xmlWriter.Close();
            xmlWriter = null;
            fileStreamWrite.Close();
            fileStreamWrite.Dispose();
            sw.Close();
            sw.Dispose();

            // Have we request a subset of the tracks to be shown?
            if (trackIndices != null)
            {
                // Runs after the file is written, so the cache keeps all tracks for later calls
                // with other indices.
                StripTracks(ref resultList, trackIndices);
            }

            return resultList;
        }
         
        /// <summary>
        /// Removes from a SimplifiedTrack3 list the point and level strings of every track not in
        /// trackIndices. The centre and bounds entries are left in place.
        /// </summary>
        private static void StripTracks(ref List<string> resultList, List<int> trackIndices)
        {
            // The six trailing entries (two centre values and four bounds values) make up three of
            // the pairs, so Count/2 - 3 is the track count. Three tracks give 12 entries and 6 - 3
            // = 3. When the number of requested indices equals that count, the list is left as it
            // is.
            if (trackIndices != null && trackIndices.Count != ((resultList.Count / 2)-3))
            {
                List<int> deletedTracks = new List<int>();
                for (int y = 0; y < ((resultList.Count / 2) - 3); y++)
                {
                    if (!trackIndices.Contains(y))
                    {
                        deletedTracks.Add(y);
                    }
                }
                int deletedIndex = 0;
                foreach (int i in deletedTracks)
                {
                    // Each earlier removal shifts later pairs down by two, which deletedIndex
                    // makes up for. With three tracks and keeping only [1], track 0 is removed at
                    // index 0, then track 2's pair, now at 4 - 2 = 2, is removed twice at 2.
                    int pairIndex = i * 2;
                    resultList.RemoveAt(pairIndex-deletedIndex);
                    resultList.RemoveAt(pairIndex-deletedIndex);
                    deletedIndex += 2;
                }
            }
        }

        /// <summary>
        /// Simplified points of all tracks as "lat,lon/" pairs. The numbers have a decimal point
        /// whatever the culture.
        /// </summary>
        public static string GetVETrack(string gpx)
        {
            // Tracks are reduced one by one but their points are written into a single string, so
            // the boundary between tracks is lost: "59.9,10.75/60.1,10.8/".
            StringBuilder buf = new StringBuilder();
            Dictionary<string, ListOfLatLong> pointsByTrackname = new Dictionary<string, ListOfLatLong>();
            pointsByTrackname = GetPointsByTrackname(gpx);
            ListOfLatLong simplifiedTrack = new ListOfLatLong();
            int count = 0;
            foreach (ListOfLatLong value in pointsByTrackname.Values)
            {
                simplifiedTrack = TrackSimplification.DouglasPeuckerReduction(value);
                foreach (LatLong l in simplifiedTrack.PointsList)
                {
                    buf.Append(l.Lat.ToString(CultureInfo.InvariantCulture) + "," + l.Lon.ToString(CultureInfo.InvariantCulture) + "/");
                    count++;
                }
            }
            return buf.ToString();
        }

        /// <summary>
        /// Same output as the static GetVETrack, read from this trip's own GPX column.
        /// </summary>
        public string GetVETrack()
        {
            StringBuilder buf = new StringBuilder();
            Dictionary<string, ListOfLatLong> pointsByTrackname = new Dictionary<string, ListOfLatLong>();
            pointsByTrackname = GetPointsByTrackname(this.GPX);
            ListOfLatLong simplifiedTrack = new ListOfLatLong();
            int count = 0;
            foreach (ListOfLatLong value in pointsByTrackname.Values)
            {
                simplifiedTrack = TrackSimplification.DouglasPeuckerReduction(value);
                foreach (LatLong l in simplifiedTrack.PointsList)
                {
                    buf.Append(l.Lat.ToString(CultureInfo.InvariantCulture) + "," + l.Lon.ToString(CultureInfo.InvariantCulture) + "/");
                    count++;
                }
            }
            return buf.ToString();
        }

        /// <summary>
        /// Loads trip tripId and reduces all its trkpt points as one list with tolerance 0.1, so
        /// separate tracks are joined into one line.
        /// </summary>
        public static ListOfLatLong SimpleTrack(int tripId)
        {
            ListOfLatLong simpleTrack = new ListOfLatLong();
            ListOfLatLong track = new ListOfLatLong();
            track = GetAllPoints(tripId);
            // 0.1 is passed as the tolerance to DouglasPeuckerReduction, unlike the one-argument
            // calls used elsewhere in this class.
            simpleTrack = TrackSimplification.DouglasPeuckerReduction(track, 0.1);
            return simpleTrack;
        }

        /// <summary>
        /// Same flat reduction at tolerance 0.1 as the overload above, for an already-parsed GPX
        /// document.
        /// </summary>
        public static ListOfLatLong SimpleTrack(XmlDocument gpx)
        {
            ListOfLatLong simpleTrack = new ListOfLatLong();
            ListOfLatLong track = new ListOfLatLong();
            track = GetAllPoints(gpx);
            simpleTrack = TrackSimplification.DouglasPeuckerReduction(track, 0.1);
            return simpleTrack;
        }


        /// <summary>
        /// You should create a Trip instance before calling this method. you must give a path plus a '\' to where
        /// the data files related to this class is stored
        /// <example>
        /// trip.ApplicationPath = MapLoader.applicationPath + @"\";
        /// </example>
        /// </summary>
        public XmlDocument GpxFromPointlist(Dictionary<string, ListOfLatLong> PointsByTrackname)
        {
            // Builds a GPX 1.1 document with one trk per dictionary entry, each holding one trkseg
            // of trkpt elements.
            CultureInfo culture = new CultureInfo("en-US");
            XmlDocument doc = new XmlDocument();
            string ns = "http://www.topografix.com/GPX/1/1";
            // Loaded without an XML declaration, so ChildNodes[0] is the gpx element that tracks
            // are appended to. Every element is created in the GPX namespace ns, so none is
            // written with an empty xmlns.
            doc.LoadXml("<gpx version=\"1.1\" creator=\"track-and-share\" " +
            "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
            "xmlns=\"" + ns + "\" xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\">" +
            "</gpx>");
            XmlNode trk;
            XmlNode name;
            XmlNode description;
            foreach (var pointsList in PointsByTrackname.Values)
            {
                trk = doc.CreateNode(XmlNodeType.Element, "trk", ns);
                name = doc.CreateNode(XmlNodeType.Element, "name", ns);
                name.InnerText = pointsList.Name;
                trk.AppendChild(name);
                // The description element is only written when Description differs from the empty
                // string. It uses the element name that GetPointsByTrackname reads back.
                if (pointsList.Description != string.Empty)
                {
                    description = doc.CreateNode(XmlNodeType.Element, "description", ns);
                    description.InnerText = pointsList.Description;
                    trk.AppendChild(description);
                }
                XmlNode trkseg = doc.CreateNode(XmlNodeType.Element, "trkseg", ns);
                // add trkpt nodes
                foreach (LatLong point in pointsList.PointsList)
                {
                    XmlNode trkpt = doc.CreateNode(XmlNodeType.Element, "trkpt", ns);
                    XmlAttribute latAttribute = doc.CreateAttribute("lat");
                    // Coordinates are formatted with en-US rules so they always have a decimal
                    // point, whatever the current culture.
                    latAttribute.InnerText = point.Lat.ToString(culture); 
                    XmlAttribute lonAttribute = doc.CreateAttribute("lon");
                    lonAttribute.InnerText = point.Lon.ToString(culture);
                    trkpt.Attributes.Append(latAttribute);
                    trkpt.Attributes.Append(lonAttribute);

                    trkseg.AppendChild(trkpt);
                }
                trk.AppendChild(trkseg);
                doc.ChildNodes[0].AppendChild(trk);
            }
            return doc;
        }
        #endregion
    }
}
