using System;
using System.Text;

namespace Tracker.BusinessLayer
{
    /// <summary>
    /// Class to align all htmlforms that are dynamically created
    /// </summary>
    public class HtmlForms
    {
        /// <summary>
        /// Method to create htmlform that shows a trip on a google map, defaults are used
        /// </summary>
        /// <param name="Center">Center of the ,map</param>
        /// <param name="PolygonScript">Lines on the map</param>
        /// <param name="PhotoMarkerScript">Media on the map</param>
        public static string DrawTrip(string Center, string PolygonScript, string PhotoMarkerScript)
        {
            // The defaults are zoom level 15 and a 200 by 200 pixel map.
            return DrawTrip(Center, PolygonScript, PhotoMarkerScript, "15", 200, 200);
        }

        /// <summary>
        /// Method to create htmlform that shows a trip on a google map
        /// </summary>
        /// <param name="Center">Center of the ,map</param>
        /// <param name="PolygonScript">Lines on the map</param>
        /// <param name="PhotoMarkerScript">Media on the map</param>
        public static string DrawTrip(string Center, string PolygonScript, string PhotoMarkerScript, string Zoom, int width, int height)
        {
            // Center is split on commas. Here ll[0] is used as longitude and ll[1] as latitude, so
            // "12.5,45.1" becomes GLatLng(45.1,12.5) and lon=12.5. An empty Center leaves both
            // fields empty.
            string[] ll = (Center + ",").Split(',');
            StringBuilder sb = new StringBuilder();
            // build up a map page that can be popped up
            sb.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">");
            sb.AppendLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"" xmlns:v=""urn:schemas-microsoft-com:vml"">");
            sb.AppendLine(@"<head>");
            sb.AppendLine(@"<meta http-equiv=""content-type"" content=""text/html; charset=utf-8"" />");
            sb.AppendLine(@"<title>track-n-share geotag photo</title>");
            sb.AppendLine(@"</head>");
            sb.AppendLine(@"<script src=""http://maps.google.com/maps?file=api&amp;v=2&amp;key=locallynotused"" type=""text/javascript""></script>");
            sb.AppendLine(@"<script type=""text/javascript"">");
            sb.AppendLine(@"//<![CDATA[");
            sb.AppendLine(@"function load()");
            sb.AppendLine(@"{");
            sb.AppendLine(@"    if (GBrowserIsCompatible()) "); 
            sb.AppendLine(@"    {");
            sb.AppendLine(@"        var map = new GMap2(document.getElementById(""map""));");
            // The center variable is only declared when Center is not empty, and setCenter on the
            // next line relies on it.
            if (Center != string.Empty) sb.AppendLine(@"        var center = new GLatLng(" + ll[1] + "," + ll[0] + ");");
            sb.AppendLine(@"        map.setCenter(center, " + Zoom + ");");
            sb.AppendLine(@"        map.addControl(new GLargeMapControl());");
            sb.AppendLine(@"        map.addControl(new GMapTypeControl(), new GControlPosition(G_ANCHOR_TOP_RIGHT, new GSize(10,10)));");
            sb.AppendLine(@"        map.setMapType(G_SATELLITE_MAP);");
            sb.AppendLine(@"        map.enableScrollWheelZoom();");
            // Keeps the zoom field in step with the map, so the form carries the current zoom
            // level.
            sb.AppendLine(@"        GEvent.addListener(map, ""zoomend"", function() {  document.frm.zoom.value = map.getZoom() });");
            sb.AppendLine(@"        map.getInfoWindow().enableMaximize();");
            // The injected scripts run inside the GBrowserIsCompatible block, where the map
            // variable is in scope.
            if (PolygonScript != string.Empty) sb.AppendLine(PolygonScript);
            if (PhotoMarkerScript != string.Empty) sb.AppendLine(PhotoMarkerScript);
            sb.AppendLine(@"    }");
            sb.AppendLine(@"}");
            sb.AppendLine(@"//]]>");
            sb.AppendLine(@"</script>");
            sb.AppendLine(@"<body onload=""load()"" onunload=""GUnload()"" style=""margin: 0px 0px 0px 0px;"">");
            sb.AppendLine(@"    <form name=""frm"" id=""frm"">");
            sb.AppendLine(@"        <div id=""map"" style=""width: " + width + @"px; height: " + height + @"px"">");
            sb.AppendLine(@"        </div>");
            sb.AppendLine(@"        <input type=""text"" name=""lon"" id=""lon"" value=""" + ll[0] + @"""><input type=""text"" name=""lat"" id=""lat"" value=""" + ll[1] + @"""><input type=""text"" name=""zoom"" id=""zoom"" value=""" + Zoom + @""">");
            sb.AppendLine(@"</body>");
            sb.AppendLine(@"</html>;");
            return sb.ToString();
        }

        /// <summary>
        /// Method to create htmlform that shows a trip on a draggable google map, optionally with a photo frame
        /// </summary>
        /// <param name="Center">Center of the ,map</param>
        /// <param name="PolygonScript">Lines on the map</param>
        /// <param name="PhotoMarkerScript">Media on the map</param>
        public static string DrawTrip2(string Center, string PolygonScript, string PhotoMarkerScript, string Zoom, int width, int height, bool drawPhotoFrame, string tracks)
        {
            // The order is the reverse of DrawTrip: ll[0] is latitude and ll[1] is longitude.
            // "45.1,12.5" gives GLatLng(45.1,12.5) and lon=12.5. An empty Center leaves both
            // fields empty.
            string[] ll = (Center + ",").Split(',');
            StringBuilder sb = new StringBuilder();
            // build up a map page that can be popped up
            sb.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            sb.AppendLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"" xmlns:v=""urn:schemas-microsoft-com:vml"">");
            sb.AppendLine(@"<head>");
            sb.AppendLine(@"<meta http-equiv=""content-type"" content=""text/html; charset=utf-8"" />");
            sb.AppendLine(@"<title>track-n-share geotag photo</title>");
            sb.AppendLine(@"</head>");
            sb.AppendLine(@"<body onunload=""GUnload()"" style=""margin: 0px 0px 0px 0px;"">");
            sb.AppendLine(@"    <form name=""frm"" id=""frm"" onsubmit=""return checkbox_processor()"">");
            // The photo column is 117px wide and positioned absolutely at the top left. With
            // z-index 10 it lies over the left edge of the map, which has z-index 1.
            if (drawPhotoFrame)
            {
                sb.AppendLine(@"<div style=""height: " + height + @"px; width: 117px; overflow:auto; position: absolute; top: 0px; left: 0px; z-index: 10"">");
                sb.AppendLine(@"<div id=""photos0""></div></div>");
            }
           
            sb.AppendLine(@"        <div id=""map"" style=""width: " + width + @"px; height:" + height + @"px; position: absolute; top: 0px; left: 0px; z-index: 1"">");
            sb.AppendLine(@"        </div>");
            sb.AppendLine(@"        <input type=""hidden"" name=""lon"" id=""lon"" value=""" + ll[1] + @"""><input type=""hidden"" name=""lat"" id=""lat"" value=""" + ll[0] + @"""><input type=""hidden"" name=""zoom"" id=""zoom"" value=""" + Zoom + @""">");
            sb.AppendLine(@"        <input type=""hidden"" name=""viewLon"" id=""viewLon"" value=""" + ll[1] + @"""><input type=""hidden"" name=""viewLat"" id=""viewLat"" value=""" + ll[0] + @""">");
            sb.AppendLine(@"</form>");
            // The scripts come after the form because this page has no onload handler. The inline
            // script runs while the page is parsed and needs the map div to exist already.
            sb.AppendLine(@"<script src=""http://maps.google.com/maps?file=api&amp;v=2&amp;key=locallynotused"" type=""text/javascript""></script>");
            sb.AppendLine(@"<script src=""http://www.track-n-share.example/Experiences/dragzoom_packed.js"" type=""text/javascript""></script>");
            sb.AppendLine(@"<script type=""text/javascript"">");
            sb.AppendLine(@"//<![CDATA[");
            // Relies on the gmarkers and htmls arrays, which must be defined by PhotoMarkerScript.
            sb.AppendLine(@"function myclick(i, width, height, desc) { ");
            sb.AppendLine(@"gmarkers[i].openInfoWindowHtml(""<div id=\""infopane\"" style=\""width:\"" + width +\""px;height:\"" + height + \""px\""></div>"",{maxWidth:width});");
            // The comparison is true for any non-empty description, and only then is the
            // description appended below the media.
            sb.AppendLine(@"if(desc > """")");
            sb.AppendLine(@"{");
            sb.AppendLine(@"document.getElementById('infopane').innerHTML=htmls[i] + ""<br/><br/><font face=Arial>"" + desc +""</font>"";");
            sb.AppendLine(@"}  ");
            sb.AppendLine(@"else");
            sb.AppendLine(@"{");
            sb.AppendLine(@"document.getElementById('infopane').innerHTML=htmls[i];");
            sb.AppendLine(@"}  ");
            sb.AppendLine(@"}");
            // This block is not inside a function, so it runs once when the script is parsed.
            sb.AppendLine(@"    if (GBrowserIsCompatible()) "); 
            sb.AppendLine(@"    {");
            sb.AppendLine(@"        var map = new GMap2(document.getElementById(""map""));");
            sb.AppendLine(@"     map.addMapType(G_PHYSICAL_MAP);");
            if (Center != string.Empty) sb.AppendLine(@"        var center = new GLatLng(" + ll[0] + "," + ll[1] + @");");
            sb.AppendLine(@"        map.setCenter(center, " + Zoom + ");");
            sb.AppendLine(@"        map.addControl(new GMenuMapTypeControl(), new GControlPosition(G_ANCHOR_TOP_RIGHT, new GSize(10,10)));");
            sb.AppendLine(@"        var ovcontrol = new GOverviewMapControl();");
            sb.AppendLine("        map.addControl(ovcontrol);\t");
            sb.AppendLine(@"        map.setMapType(G_SATELLITE_MAP);");
            sb.AppendLine(@"        map.enableScrollWheelZoom();");
            sb.AppendLine(@"        GEvent.addListener(map, ""zoomend"", function() {  document.frm.zoom.value = map.getZoom(); });");
            // The view center is tracked in its own fields, apart from the lon and lat fields.
            sb.AppendLine(@"        GEvent.addListener(map, ""moveend"", function() {  document.frm.viewLon.value = map.getCenter().lng(); document.frm.viewLat.value = map.getCenter().lat();});");
            sb.AppendLine(@"        map.getInfoWindow().enableMaximize();");
            if (PolygonScript != string.Empty) sb.AppendLine(PolygonScript);
            if (PhotoMarkerScript != string.Empty) sb.AppendLine(PhotoMarkerScript);
            sb.AppendLine(@"}");
            sb.AppendLine(@"//]]>");
            sb.AppendLine(@"</script>");
            sb.AppendLine(@"</body>");
            // The text after the closing html tag is shown by viewers that do not render the page.
            sb.AppendLine(@"</html>To see your adventure on Google maps, you need a connection to the internet.");
            return sb.ToString();
        }


        /// <summary>
        /// Method that adds to a draggable map the JavaScript to draw tracks based on hidden check boxes
        /// </summary>
        /// <param name="tracks">All track GPS ids in the trip</param>
        public static string AddTracks(string tracks)
        {
            // Expects comma-separated integers. Convert.ToInt32 throws a FormatException on an
            // empty or non-numeric item, so an empty string fails too.
            string[] control = tracks.Split(',');
            StringBuilder sb = new StringBuilder();
            int controlItem;
            // for each track, add a hidden check box; track 0 is checked
            foreach(string item in control){
                controlItem = Convert.ToInt32((item));
                // Only the track with id 0 starts checked, so only that one is drawn at first.
                if (controlItem == 0)
                {
                    sb.AppendFormat("<INPUT TYPE=\"CHECKBOX\" NAME=\"checkbox\" VALUE=\"{0}\" CHECKED  style=\"display:none\">\n", controlItem.ToString());
                }
                else
                {
                    sb.AppendFormat("<INPUT TYPE=\"CHECKBOX\" NAME=\"checkbox\" VALUE=\"{0}\"  style=\"display:none\">\n", controlItem.ToString());
                }

            }
            // An extra hidden checkbox is always appended. With at least two boxes named checkbox,
            // frm.checkbox is a collection and has a length, even when the trip has a single
            // track.
            sb.AppendLine("<INPUT TYPE=\"CHECKBOX\" NAME=\"checkbox\" VALUE=\"9999\"  style=\"display:none\">\n");
            sb.AppendLine(@"<INPUT TYPE=""SUBMIT"" NAME=""btnSubmit"" style=""display:none"">");
            sb.AppendLine(@"<script Language=""JavaScript"">");
            sb.AppendLine(@"function checkbox_processor()");
            sb.AppendLine(@"{");
            // Removes all overlays first, so that only the checked tracks are drawn again.
            // DrawTrack and DrawMedia must already be defined in the page.
            sb.AppendLine(@"map.clearOverlays();");
            sb.AppendLine(@"photos="""";");
            sb.AppendLine(@"for (counter = 0; counter < frm.checkbox.length; counter++)");
            sb.AppendLine(@"{");
            sb.AppendLine(@"if (frm.checkbox[counter].checked)");
            sb.AppendLine(@"{ DrawTrack(frm.checkbox[counter].value);");
            // A failure in DrawMedia is swallowed, so the remaining tracks are still drawn.
            sb.AppendLine(@"try {");
            sb.AppendLine(@"DrawMedia(frm.checkbox[counter].value); }");
            sb.AppendLine(@"catch(e){}}");
            sb.AppendLine(@"}");
            // Returning false stops the submit from navigating away.
            sb.AppendLine(@"return (false);");
            sb.AppendLine(@"}");
            sb.AppendLine(@"</script>");
            return sb.ToString();
        }

        /// <summary>
        /// Method to create htmlform that shows a google map with one geotagged media, defaults are used.
        /// </summary>
        /// <param name="FullFilename">Name of the geotagged media</param>
        /// <param name="Position">Point where to geotag the media</param>
        /// <param name="OmitInfoWindow">true = media will not be shown</param>
        /// <returns></returns>
        public static string GeoTagPhoto(string FullFilename, string Position, bool OmitInfoWindow)
        {
            // The defaults are zoom level 15, an 800 by 600 map and no extra zoom script.
            return GeoTagPhoto(FullFilename, Position, "15", OmitInfoWindow, 800, 600, string.Empty);
        }

        /// <summary>
        /// Method to create htmlform that shows a google map with one geotagged media
        /// </summary>
        /// <param name="FullFilename">Name of the geotagged media</param>
        /// <param name="Position">Point where to geotag the media</param>
        /// <param name="Zoom">What zoom level the map should show</param>
        /// <param name="OmitInfoWindow">true = media will not be shown</param>
        /// <param name="width">Total witdh in pixels</param>
        /// <param name="height">Total height in pixels</param>
        /// <param name="zoomControl">Script appended after the map script, or string.Empty</param>
        /// <returns></returns>
        public static string GeoTagPhoto(string FullFilename, string Position, string Zoom, bool OmitInfoWindow, int width, int height, string zoomControl)
        {
            StringBuilder sb = new StringBuilder();
            string[] ll = Position.Split(',');
            // When Position has fewer than two parts, the fixed coordinates fill only the hidden
            // fields. The map center is still taken from Position itself.
            if (ll.Length < 2) ll = new string[] { "52.11454707714718", "4.6584552526474" };
            // build up a map page that can be popped up
            sb.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            sb.AppendLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"" xmlns:v=""urn:schemas-microsoft-com:vml"">");
            sb.AppendLine(@"<head>");
            sb.AppendLine(@"<meta http-equiv=""content-type"" content=""text/html; charset=utf-8"" />");
            sb.AppendLine(@"<title>track-n-share geotag photo</title>");
            sb.AppendLine(@"</head>");
            sb.AppendLine(@"<body onunload=""GUnload()"" style=""margin: 0px 0px 0px 0px;"">");
            sb.AppendLine(@"    <form name=""frm"" id=""frm"" onsubmit=""return checkbox_processor()"">");
            sb.AppendLine(@"        <div id=""map"" style=""width: " + width + @"px; height:" + height + @"px; position: absolute; top: 0px; left: 0px; z-index: 1"">");
            sb.AppendLine(@"        </div>");
            sb.AppendLine(@"        <input type=""hidden"" name=""lon"" id=""lon"" value=""" + ll[1] + @"""><input type=""hidden"" name=""lat"" id=""lat"" value=""" + ll[0] + @"""><input type=""hidden"" name=""zoom"" id=""zoom"" value=""" + Zoom + @""">");
            sb.AppendLine(@"        <input type=""hidden"" name=""viewLon"" id=""viewLon"" value=""" + ll[1] + @"""><input type=""hidden"" name=""viewLat"" id=""viewLat"" value=""" + ll[0] + @""">");
            sb.AppendLine(@"<script src=""http://maps.google.com/maps?file=api&amp;v=2&amp;key=locallynotused"" type=""text/javascript""></script>");
            sb.AppendLine(@"<script src=""http://www.track-n-share.example/Experiences/dragzoom_packed.js"" type=""text/javascript""></script>");
            sb.AppendLine(@"<script type=""text/javascript"">");
            sb.AppendLine(@"//<![CDATA[");
            sb.AppendLine(@"{");
            sb.AppendLine(@"function myclick(img, width, height, desc) { ");
            sb.AppendLine(@"marker.openInfoWindowHtml(""<div id=\""infopane\"" style=\""width:\"" + width +\""px;height:\"" + height + \""px\""></div>"",{maxWidth:width});");
            sb.AppendLine(@"if(desc > """")");
            sb.AppendLine(@"{");
            sb.AppendLine(@"document.getElementById('infopane').innerHTML=img + ""<br/><br/><font face=Arial>"" + desc +""</font>"";");
            sb.AppendLine(@"}  ");
            sb.AppendLine(@"else");
            sb.AppendLine(@"{");
            sb.AppendLine(@"document.getElementById('infopane').innerHTML=img;");
            sb.AppendLine(@"}  ");
            sb.AppendLine(@"}");
            sb.AppendLine(@"    if (GBrowserIsCompatible()) ");
            sb.AppendLine(@"    {");
            sb.AppendLine(@"var markerClick;");
            sb.AppendLine(@"        var map = new GMap2(document.getElementById(""map""));");
            if (Position != string.Empty)
            {
                // Position is inserted verbatim as the GLatLng arguments, so it must read
                // "lat,lng".
                sb.AppendLine(@"        var center = new GLatLng(" + Position + ");");
            }
            else
            {
                sb.AppendLine(@"        var center = new GLatLng(52.11454707714718, 4.6584552526474);");
            }
            sb.AppendLine(@"        map.setCenter(center, " + Zoom + ");");
            sb.AppendLine(@"        map.addControl(new GLargeMapControl(), new GControlPosition(G_ANCHOR_TOP_RIGHT, new GSize(10, 150)));");
            sb.AppendLine(@"        map.addControl(new GMenuMapTypeControl(), new GControlPosition(G_ANCHOR_TOP_RIGHT, new GSize(10, 10)));");
            sb.AppendLine(@"        map.setMapType(G_SATELLITE_MAP);");
            sb.AppendLine(@"        map.enableScrollWheelZoom();");
            sb.AppendLine(@"        var ovcontrol = new GOverviewMapControl();");
            sb.AppendLine("        map.addControl(ovcontrol);\t");
            sb.AppendLine(@"        GEvent.addListener(map, ""zoomend"", function() {  document.frm.zoom.value = map.getZoom() });");
            sb.AppendLine(@"        GEvent.addListener(map, ""moveend"", function() {  document.frm.viewLon.value = map.getCenter().lng(); document.frm.viewLat.value = map.getCenter().lat();});");
            // The marker starts at the center. After a drag, its point is written to the lon and
            // lat fields and the map pans to it.
            sb.AppendLine(@"        var marker = new GMarker(center, {draggable: true});");
            sb.AppendLine(@"        GEvent.addListener(marker, ""dragstart"", function() {  map.closeInfoWindow();  });");
            sb.AppendLine(@"        GEvent.addListener(marker, ""dragend"", function() {  document.frm.lon.value = marker.getPoint().lng(); document.frm.lat.value = marker.getPoint().lat(); map.panTo( marker.getPoint() ); });");
            sb.AppendLine(@"        map.addOverlay(marker);");
            if (OmitInfoWindow == false)
            {
                // Backslashes are doubled so that a Windows path survives inside the JavaScript
                // string literal.
                sb.AppendLine(@"        marker.openInfoWindowHtml(""<img src=" + @"\""" + FullFilename.Replace(@"\", @"\\") + @"\"">"");");
            }
            sb.AppendLine(@"    }");
            sb.AppendLine(@"}");

            // Appended inside the script element but after the map block. An empty value only adds
            // a blank line.
            sb.AppendLine(zoomControl);

            sb.AppendLine(@"//]]>");
            sb.AppendLine(@"</script>");
            sb.AppendLine(@"</body>");
            sb.AppendLine(@"</html>To see where your photo was taken on Google maps, you need a connection to the internet.");
            return sb.ToString();
        }
    }
}
