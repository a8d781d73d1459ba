/*
 * Sorts an observable collection in place on its backing list, then raises one Reset event so that
 * bound views reload the new order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace EvleRix.Controls.PhotoList
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort()
        {
            // The cast through object only succeeds if the media date sorter implements
            // IComparer<T> for this T.
            Sort((IComparer<T>)(object)MediaDateComparer.MediaDateSorter);
        }

        public void Sort(IComparer<T> comparer)
        {
            Sort(0, Count, comparer);
        }

        public void Sort(int index, int count, IComparer<T> comparer)
        {
            (Items as List<T>).Sort(index, count, comparer);
            // Sorting the backing list raises no per-item events, so without this Reset listeners
            // would keep the old order.
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
            System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
}
