// Stand-in for TZ4Net's OlsonTimeZone (not served): hands on to .NET's time zones, which read the
// system's Olson (tz) data; a zone the system does not know becomes a fixed offset.
using System;
using System.Globalization;

namespace TZ4Net
{
    public class OlsonTimeZone
    {
        private readonly TimeZoneInfo zone;

        /// <summary>
        /// The zone of that Olson name, or one with the offset in hours, such as "5.5".
        /// </summary>
        public OlsonTimeZone(string name, string offsetHours)
        {
            try
            {
                zone = TimeZoneInfo.FindSystemTimeZoneById(name);
            }
            catch (TimeZoneNotFoundException)
            {
                TimeSpan offset = TimeSpan.FromHours(double.Parse(offsetHours, CultureInfo.InvariantCulture));
                zone = TimeZoneInfo.CreateCustomTimeZone(name, offset, name, name);
            }
        }
    }
}
