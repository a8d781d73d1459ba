using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Conf
{
    /// <summary>
    /// A country: its ISO code, its name and its flag image.
    /// </summary>
    public class Country
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public byte[] Flag { get; set; }
    }

    /// <summary>
    /// The countries the program knows, from the countries.xml it ships; every flag is the same
    /// blank placeholder image for now.
    /// </summary>
    public static class GeoNamesMyMap
    {
        public static readonly Country[] Countries = Load();

        private static Country[] Load()
        {
            Assembly assembly = typeof(GeoNamesMyMap).Assembly;
            byte[] flag;
            using (Stream stream = assembly.GetManifestResourceStream("Tracker.Images.flag.png"))
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                flag = copy.ToArray();
            }
            using (Stream stream = assembly.GetManifestResourceStream("Tracker.countries.xml"))
                return XDocument.Load(stream).Root.Elements("country")
                    .Select(c => new Country { Code = (string)c.Attribute("code"), Name = (string)c.Attribute("name"), Flag = flag }).ToArray();
        }
    }
}
