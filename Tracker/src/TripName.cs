/*
 * Holds a trip's id and name; a null or empty name reads back as the id plus ".gpx", e.g. id 42
 * gives "42.gpx".
 */
using System.Windows;

public class TripName
{
    protected string _name;
    protected int _id;
    public string Name 
    { 
        get 
        {
            if (string.IsNullOrEmpty(_name))
                return Id.ToString() + ".gpx";
            else
                return _name; 
        }
        set { _name = value; }
    }
    public int Id { get { return _id; } set { _id = value; } }
    public TripName(int id, string name)
    {
        _id = id;
        _name = name;
    }
}
