/*
 * Adds paging and search to a ListBox. The Listbox and ListCollection dependency properties supply
 * the list to fill and the IPagedCollection to read pages from. The previous and next buttons, the
 * pagingBar's NavigateToPage event and SetPage all change pagingBar.Page and then call
 * UpdateCrumb. UpdateCrumb fetches that page for the current search term, refreshes the page
 * count, and hides the controls when there are no pages. Pages are numbered from 1.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using Tracker;

namespace Tracker
{
    /// <summary>
    /// Interaction logic for PagingControl.xaml
    /// </summary>
    public partial class PagingControl : UserControl
    {
        public ListBox Listbox
        {
            get { return (ListBox)GetValue(ListboxProperty); }
            set
            {
                SetValue(ListboxProperty, value);
            }
        }

        /// <summary>
        /// Write-only. UpdateCrumb reads the value straight from the dependency property, so it
        /// must be set before any page change.
        /// </summary>
        public IPagedCollection ListCollection
        {
            set
            {
                SetValue(ListCollectionProperty, value);

            }
        }

        public PagingControl()
        {
            InitializeComponent();
            pagingBar.NavigateToPage += new EventHandler(pagingBar_NavigateToPage);
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Stops at page 1, so a click on the first page changes nothing.
            if (pagingBar.Page > 1)
            {
                pagingBar.Page--;
                UpdateCrumb();
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Stops at the last page: with PageList 3 and Page 3, the click is ignored.
            if (pagingBar.Page < pagingBar.PageList)
            {
                pagingBar.Page++;
                UpdateCrumb();
            }
        }

        /// <summary>
        /// set index when navigating back to this page
        /// </summary>
        public void SetPage(int index, string searchTerm)
        {
            // The search term is set first because UpdateCrumb reads it from tbSearchTerm.
            tbSearchTerm.Text = searchTerm;
            pagingBar.Page = index;
            UpdateCrumb();
        }

        static DependencyProperty ListboxProperty = DependencyProperty.Register("Listbox", typeof(ListBox), typeof(PagingControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnListboxDpChanged)));
        /// <summary>
        /// Static, so this single field is shared by every PagingControl. Any instance's Listbox
        /// change overwrites it.
        /// </summary>
        static ListBox _listBox = null;
        static DependencyProperty ListCollectionProperty = DependencyProperty.Register("ListCollection", typeof(IPagedCollection), typeof(PagingControl));

        private static void OnListboxDpChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            _listBox = (ListBox)args.NewValue;


        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void pagingBar_NavigateToPage(object sender, EventArgs e)
        {
            //pagingBar.Page will not be updated until handler returns
            int newPage = (int)sender;

            // Navigating to the page already shown skips the reload.
            if (newPage != pagingBar.Page)
            {
                pagingBar.Page = newPage;
                UpdateCrumb();
            }
        }


        private void UpdateCrumb()
        {
            // EndGraph is in the finally block so it runs even when fetching the page throws.
            pagingBar.BeginGraph();

            try
            {
                IPagedCollection listCollection = (IPagedCollection)GetValue(ListCollectionProperty);
                // The page size is set again before each fetch, so the current DefaultPageSize is
                // used.
                listCollection.SetPageSize(MyTracker.Instance.Appl.DefaultPageSize);
                // The fetched page is copied into a new list of XmlDocument, which becomes the
                // ListBox's source.
                Listbox.ItemsSource = new List<XmlDocument>(listCollection.GetPage(pagingBar.Page, tbSearchTerm.Text));
                // The page count is read only after the page, so it reflects any records deleted
                // since the last fill.
                pagingBar.PageList = listCollection.NumberOfPages();

                // ensure crumb is cleared when all records are deleted
                ShowControl(pagingBar.PageList > 0);
            }
            finally
            {
                pagingBar.EndGraph();
            }
        }

        /// <summary>
        /// Hidden keeps the controls' layout space, unlike Collapsed.
        /// </summary>
        private void ShowControl(bool visible)
        {
            if (visible)
            {
                lblAmount.Visibility = Visibility.Visible;
                pagingBar.Visibility = Visibility.Visible;
                btnNext.Visibility = Visibility.Visible;
                btnPrev.Visibility = Visibility.Visible;
            }
            else
            {
                lblAmount.Visibility = Visibility.Hidden;
                pagingBar.Visibility = Visibility.Hidden;
                btnNext.Visibility = Visibility.Hidden;
                btnPrev.Visibility = Visibility.Hidden;
            }

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing Listbox also runs OnListboxDpChanged, which sets the shared _listBox to
            // null.
            Listbox = null;
            ListCollection = null;
            lblAmount.DataContext = null;
        }

    }



}
