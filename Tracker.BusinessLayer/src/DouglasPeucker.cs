using System.Collections.Generic;


/// <summary>
/// Holds a track as LatLongZoom points so the simplifier can tag each kept point with a zoom level;
/// Description and Name travel with the list but are never read here.
/// </summary>
public class ListOfLatLong
{
    #region Private Fields
    /// <summary>
    /// A list of points that form the Track
    /// </summary>
    private List<LatLongZoom> _list;
    #endregion

    #region Public Accessories
    /// <summary>
    /// A list fo Latitude and Longitude pairs, which describe the track
    /// </summary>
    public List<LatLongZoom> PointsList { get { return _list; } }

    private string _description;
    /// <summary>
    /// The Comments of the track
    /// </summary>
    public string Description { get { return _description; } set { _description = value; } }

    private string _name;
    /// <summary>
    /// The name of the track
    /// </summary>
    public string Name { get { return _name; } set { _name = value; } }
    #endregion

    public ListOfLatLong()
    {
        _list = new List<LatLongZoom>();
    }

    /// <summary>
    /// Adds a new Latitude and Longitude pair to the list
    /// </summary>
    /// <param name="point">Latitude and Longitude to be added</param>
    public void AddPoint(LatLong point)
    {
        // Wrapping sets Zoom to -1, so a point added this way is dropped by the zoom-level
        // reduction unless a pass later assigns it a level.
        LatLongZoom llz = new LatLongZoom(point);
        _list.Add(llz);
        llz = null;
    }

    /// <summary>
    /// Returns true and appends the point only when no stored point has the same Hash; on a match
    /// the list is left unchanged and false is returned.
    /// </summary>
    public bool Unique(LatLongZoom point)
    {
        bool result = false;
        //look for the point
        foreach (LatLong tpoint in _list)
        {
            // Points are matched by their Hash string rather than by coordinates, so the rule is
            // only as exact as the number formatting used to build Hash.
            if (tpoint.Hash == point.Hash)
            {
                result = true;
                break;
            }
        }
        if (result) return false;

        //Add it if not
        AddPoint(point);
        return true;
    }

    /// <summary>
    /// Stores the given instance itself, so a later change to its Zoom is seen through this list as
    /// well.
    /// </summary>
    public void AddPoint(LatLongZoom point)
    {
        _list.Add(point);
    }
}

/// <summary>
/// Pairs of encoded track and zoom-level strings, one pair per entry, with a name and description
/// for the whole set.
/// </summary>
public class ListOfEncodedStrings
{
    #region Private Fields
    /// <summary>
    /// A list of encoded strings
    /// </summary>
    private List<EncodedStrings> _list;
    #endregion

    #region Public Accessories
    /// <summary>
    /// A list of encoded track and zoom level strings
    /// </summary>
    public List<EncodedStrings> PointsList { get { return _list; } }

    private string _description;
    /// <summary>
    /// The Comments of the track
    /// </summary>
    public string Description { get { return _description; } set { _description = value; } }

    private string _name;
    /// <summary>
    /// The name of the track
    /// </summary>
    public string Name { get { return _name; } set { _name = value; } }
    #endregion

    public ListOfEncodedStrings()
    {
        _list = new List<EncodedStrings>();
    }

    /// <summary>
    /// Adds encoded strings to the list
    /// </summary>
    /// <param name="encodedstrings">Encoded strings to be added</param>
    public void AddEncodedString(EncodedStrings encodedstrings)
    {
        _list.Add(encodedstrings);
    }

    public void AddEncodedString(string encodedTrack, string encodedZoom)
    {
        _list.Add(new EncodedStrings(encodedTrack, encodedZoom));
    }
    
}

/// <summary>
/// Keeps an encoded point string together with its matching zoom-level string; the two are only
/// useful as a pair.
/// </summary>
public class EncodedStrings
{
    /// <summary>
    /// The coded string of the points
    /// </summary>
    private string _encodedTrack;
    /// <summary>
    /// The coded string of the reduction levels
    /// </summary>
    private string _encodedZoomLevel;

    public string EncodedTrack { get { return _encodedTrack; } set { _encodedTrack = value; } }
    public string EncodedZoomLevel { get { return _encodedZoomLevel; } set { _encodedZoomLevel = value; } }

    public EncodedStrings(string encodedTrack, string encodedZoom)
    {
        _encodedTrack = encodedTrack;
        _encodedZoomLevel = encodedZoom;
    }

    public EncodedStrings()
    {
    }
}

public class ListOfMarkers
{
    #region Private Fields
    /// <summary>
    /// A list of markers
    /// </summary>
    private List<Marker> _list;
    #endregion

    #region Public Accessories
    /// <summary>
    /// A list of markers
    /// </summary>
    public List<Marker> PointsList { get { return _list; } }

    private string _description;
    /// <summary>
    /// The Comments of the track
    /// </summary>
    public string Description { get { return _description; } set { _description = value; } }

    private string _name;
    /// <summary>
    /// The name of the track
    /// </summary>
    public string Name { get { return _name; } set { _name = value; } }
    #endregion

    public ListOfMarkers()
    {
        _list = new List<Marker>();
    }

    /// <summary>
    /// Adds a new marker to the list
    /// </summary>
    /// <param name="marker">Marker to be added</param>
    public void AddMarker(Marker marker)
    {
        _list.Add(marker);
    }

    public void AddMarker(string name, string title, string description, LatLong latLng, int width, int height)
    {
        _list.Add(new Marker(name, title, description, latLng, width, height));
    }
}

/// <summary>
/// A map marker with a position, a text and a width and height; the parameterless constructor
/// leaves every field at its default.
/// </summary>
public class Marker
{
    private string _name;
    public string Name { get { return _name; } set { _name = value; } }

    private string _title;
    public string Title { get { return _title; } set { _title = value; } }

    private string _description;
    public string Description { get { return _description; } set { _description = value; } }

    private int _height;
    public int Height { get { return _height; } set { _height = value; } }

    private int _width;
    public int Width { get { return _width; } set { _width = value; } }


    private LatLong _position;
    /// <summary>
    /// Latitude and Longitude pair
    /// </summary>
    public LatLong Position { get { return _position; } set { _position = value; } }

    public Marker(string name, string title, string description, LatLong latLng, int width, int height)
    {
        _name = name;
        _title = title;
        _description = description;
        _position = latLng;
        _width = width;
        _height = height;
    }

    public Marker()
    {
        
    }
}

/// <summary>
/// A latitude and longitude pair with a Hash string used to spot duplicate points.
/// </summary>
public class LatLong
{
    #region Private Fields
    /// <summary>
    /// The latitude of the point
    /// </summary>
    protected double _lat;

    /// <summary>
    /// The longitude of the point
    /// </summary>
    protected double _lon;

    /// <summary>
    /// Hash for double records
    /// </summary>
    protected string _hash;
    #endregion

    #region Public Accessors
    /// <summary>
    /// The latitude of the point
    /// </summary>
    public double Lat { get { return _lat; } set { _lat = value; } }

    /// <summary>
    /// The longitude of the point
    /// </summary>
    public double Lon { get { return _lon; } set { _lon = value; } }

    /// <summary>
    /// Hash value of the latitude lingitude pair, for easy identification
    /// </summary>
    public string Hash { get { return _hash; } set { _hash = value; } }

    #endregion
    //C# public constructor
    public LatLong(double lat, double lon)
    {
        _lat = lat;
        _lon = lon;
        // The Hash joins the two numbers with a separator that no number holds, so different
        // pairs give different text.
        _hash = lat.ToString() + "|" + lon.ToString();
    }

    /// <summary>
    /// This constructor leaves Hash null, and setting Lat or Lon later never recomputes Hash.
    /// </summary>
    public LatLong()
    {

    }

}

/// <summary>
/// A point carrying a simplification level; -1 means not yet kept by any level.
/// </summary>
public class LatLongZoom : LatLong
{
    private int _zoom;
    public int Zoom { get { return _zoom; } set { _zoom = value; } }

    public LatLongZoom(double lat, double lon, int zoom)
    {
        _lat = lat;
        _lon = lon;
        _zoom = zoom;
        _hash = lat.ToString() + "|" + lon.ToString();
    }

    public LatLongZoom(LatLong latLng) 
    {
        _lat = latLng.Lat;
        _lon = latLng.Lon;
        _hash = latLng.Lat.ToString() + "|" + latLng.Lon.ToString();

        // -1 marks the point as not selected; DouglasPeuckerReduction keeps only points whose Zoom
        // is 0 or greater.
        _zoom = -1;
    }
}
