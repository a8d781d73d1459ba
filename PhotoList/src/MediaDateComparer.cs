using System.Collections.Generic;

namespace EvleRix.Controls.PhotoList
{
    /// <summary>
    /// Orders list items by the date their photo or video was taken, oldest first.
    /// </summary>
    public class MediaDateComparer : IComparer<exListBoxItem>
    {
        public static readonly MediaDateComparer MediaDateSorter = new MediaDateComparer();

        public int Compare(exListBoxItem x, exListBoxItem y)
        {
            return x.datetaken.CompareTo(y.datetaken);
        }
    }
}
