/*
 * Keeps key/value settings in the SETTING table, with Id as the key. Each read loads the whole
 * table, filters it on the key and copies the value out before the loaded data is flushed.
 * SetSetting relies on SettingExists leaving the filter and cursor on the matching row, so that it
 * overwrites that row; otherwise it adds a new one. Splitter positions are stored as a fraction of
 * the container height, written in en-US format, and scaled back to pixels when read.
 */
using System;
using MyGeneration.dOOdads;
using Tracker.DataLayer;

namespace Tracker.BusinessLayer
{
    public class Settings : _Settings
    {
        public Settings() { }

        public string GetSetting(string key)
        {
            LoadAll();
            // Quotes in the key are doubled so it stays one literal in the filter: O'Brien becomes
            // Id='O''Brien'.
            Filter = "Id='" + (key ?? string.Empty).Replace("'", "''") + "'";
            string value = string.Empty;

		    if (!EOF)
			    value = this.Value.ToString();

            FlushData();
            return value;
        }

        /// <summary>
        /// Returns the value from the SETTING table or the defaultValue;
        /// if it is not found
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetSetting(string key, string defaultValue)
        {
            LoadAll();
            Filter = "Id='" + (key ?? string.Empty).Replace("'", "''") + "'";
            string value = string.Empty;

            // EOF after filtering means no row has this key, so the value stays an empty string.
            if (!this.EOF)
                value = this.Value.ToString();
            else
                value = defaultValue;

            FlushData();
            return value;
        }

        public void SetSetting(string key, string value)
        {
            try
            {
                LoadAll();
                // SettingExists leaves the filter on the matching row, so Value is written to that
                // row, not to the first row of the table.
                if (SettingExists(key))
                    this.Value = value;
                else
                {
                    this.AddNew();
                    this.Id = key;
                    this.Value = value;
                }
                this.Save();
            }
            catch (System.Data.OleDb.OleDbException exception)
            {
                // Only OleDb errors are wrapped, adding the key to the message; any other
                // exception passes through unchanged.
                throw new Exception("ERROR in SetSetting. Key: " + key + " causes: " + exception.Message + " details: " + exception.StackTrace);
            }
        }

        private bool SettingExists(string key)
        {
            // Rewind moves to the first row of the filtered view, and SetSetting then writes to
            // that row.
            this.Filter = "Id='" + (key ?? string.Empty).Replace("'", "''") + "'";
            this.Rewind();
            if (!this.EOF)
                return true;

            return false;
        }

        /// <summary>
        /// The setting value is stored as a percentage, while the distance is retrieved as an absolute control size
        /// </summary>
        /// <param name="key"></param>
        /// <param name="splitterDistance"></param>
        /// <param name="splitterContainterHeight"></param>
        public void SetSplitterSetting(string key, int splitterDistance, int splitterContainterHeight)
        {
            double point = 0;
            // A container without height, as in a minimized window, has no proportion to keep:
            // the stored one stays.
            if (splitterContainterHeight == 0)
                return;

            // A distance of 300 in a container of 600 stores 0.5; the en-US culture always writes
            // it as "0.5".
            point = ((double)splitterDistance)/((double)splitterContainterHeight);

            System.Globalization.CultureInfo enUsCulture = new System.Globalization.CultureInfo("en-US");

            SetSetting(key, point.ToString(enUsCulture));
        }

        public int GetSplitterSetting(string key, int splitterContainerHeight)
        {
            double point = 0;

            System.Globalization.CultureInfo enUsCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // A missing key gives an empty string, which fails to parse, so the splitter falls
                // back to half the height.
                point = Convert.ToDouble(GetSetting(key), enUsCulture);
            }
            catch
            {
                point = .5;
            }

            // A fraction above 1 means the text was written with a decimal comma: en-US reads
            // "0,5" as 5, and after the comma becomes a dot it reads 0.5.
            if (point > 1)
            {
                try
                {
                    point = Convert.ToDouble(GetSetting(key).Replace(",", "."), enUsCulture);
                }
                catch
                {
                    point = .5;
                }
            }

            // Scales back to pixels and truncates: 0.5 in a container of 600 gives 300.
            return (int)(point * splitterContainerHeight);
        }
    }
}
