using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Tracker
{
    /// <summary>
    /// A list that is shown a page at a time.
    /// </summary>
    public interface IPagedCollection
    {
        void SetPageSize(int size);
        int GetPageSize();

        /// <summary>
        /// The items of the page, counted from 1, that match the search term.
        /// </summary>
        IEnumerable<XmlDocument> GetPage(int index, string searchTerm);

        int NumberOfPages();
    }

    /// <summary>
    /// The page numbers of a paged list; clicking one asks to navigate to it, with the page number
    /// as the sender.
    /// </summary>
    public class PagingBar : StackPanel
    {
        private int page = 1;
        private int pageList = 1;
        private bool drawing;

        public PagingBar()
        {
            Orientation = Orientation.Horizontal;
        }

        public event EventHandler NavigateToPage;

        public int Page
        {
            get { return page; }
            set { page = value; Draw(); }
        }

        public int PageList
        {
            get { return pageList; }
            set { pageList = value; Draw(); }
        }

        /// <summary>
        /// Holds the drawing until EndGraph.
        /// </summary>
        public void BeginGraph()
        {
            drawing = true;
        }

        public void EndGraph()
        {
            drawing = false;
            Draw();
        }

        private void Draw()
        {
            if (drawing)
                return;
            Children.Clear();
            for (int i = 1; i <= pageList; i++)
            {
                Button button = new Button { Content = i.ToString(), Margin = new Thickness(1), FontWeight = i == page ? FontWeights.Bold : FontWeights.Normal };
                int target = i;
                button.Click += delegate { if (NavigateToPage != null) NavigateToPage(target, EventArgs.Empty); };
                Children.Add(button);
            }
        }
    }
}
