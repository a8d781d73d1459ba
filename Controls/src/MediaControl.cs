/*
 * A WPF user control that wraps the PhotoList2 named MediaList, exposing its inner list box's
 * selection and passing image add and load calls straight through. Setting Directory puts the path
 * into MediaList.Path, then copies the list's PathPhotolist and PathThumbnails back into
 * DirectoryTemp and DirectoryThumbnails. The list's SelectedIndexChanged is hooked in the
 * constructor, re-raised to this control's own subscribers, and unhooked when the control unloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Interop;

using EvleRix.Controls.PhotoList;

namespace Tracker.Controls
{
    public partial class MediaControl : UserControl
    {        
        /// <summary>
        /// Only Directory has a change callback; the other two properties are written from that
        /// callback, or through the DirectoryThumbnail setter.
        /// </summary>
        public static DependencyProperty DirectoryProperty = DependencyProperty.Register("Directory", typeof(string), typeof(MediaControl), new PropertyMetadata(OnDirectoryChanged));
        public static DependencyProperty DirectoryThumbnailsProperty = DependencyProperty.Register("DirectoryThumbnails", typeof(string), typeof(MediaControl));
        public static DependencyProperty DirectoryTempProperty = DependencyProperty.Register("DirectoryTemp", typeof(string), typeof(MediaControl));

        /// <summary>
        /// Private backing delegate, so outside code can subscribe and unsubscribe through
        /// SelectedIndexChanged but cannot raise it.
        /// </summary>
        private event EventHandler SelectedIndexChangedEvent;
        public event EventHandler SelectedIndexChanged
        {
            add { SelectedIndexChangedEvent += value; }
            remove { SelectedIndexChangedEvent -= value; }
        }

        public IList SelectedItems
        {
            get
            {
                return MediaList.PhotoListBox.SelectedItems;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return MediaList.PhotoListBox.SelectedIndex;
            }
            set
            {
                MediaList.PhotoListBox.SelectedIndex = value;
            }
        }

        /// <summary>
        /// A new value, however it is set (this property, a binding, a style or XAML), goes to
        /// MediaList.Path; see OnDirectoryChanged.
        /// </summary>
        public string Directory
        {
            get
            {
                return (string)GetValue(DirectoryProperty);
            }
            set
            {
                SetValue(DirectoryProperty, value);
            }
        }

        private static void OnDirectoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MediaControl control = (MediaControl)d;
            control.MediaList.Path = (string)e.NewValue;
            // This runs after Path is assigned, so both copied values are whatever MediaList
            // reports once it has the new path.
            control.SetValue(DirectoryTempProperty, control.MediaList.PathPhotolist);
            control.SetValue(DirectoryThumbnailsProperty, control.MediaList.PathThumbnails);
        }

        /// <summary>
        /// The session's temp folder, set with Directory.
        /// </summary>
        public string DirectoryTemp
        {
            get
            {
                return (string)GetValue(DirectoryTempProperty);
            }
        }

        /// <summary>
        /// A value set here lasts only until Directory next changes, when OnDirectoryChanged
        /// overwrites it.
        /// </summary>
        public string DirectoryThumbnail
        {
            get
            {
                return (string)GetValue(DirectoryThumbnailsProperty);
            }
            set
            {
                SetValue(DirectoryThumbnailsProperty, value);
            }
        }

        /// <summary>
        /// The image list
        /// </summary>
        public PhotoList2 MediaListObject
        {
            get
            {
                return MediaList;
            }
        }

        /// <summary>
        /// Throws if index is outside Items, or if that item is not an exListBoxItem.
        /// </summary>
        public exListBoxItem GetItem(int index)
        {
            return (exListBoxItem)MediaList.PhotoListBox.Items[index];
        }

        public MediaControl()
        {
            InitializeComponent();
            this.MediaList.SelectedIndexChanged += new EventHandler(MediaList_SelectedIndexChanged);
        }

        /// <summary>
        /// Subscribers get MediaList as sender, not this control, and a fresh EventArgs each time;
        /// with no subscribers nothing is raised.
        /// </summary>
        void MediaList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChangedEvent != null)
                SelectedIndexChangedEvent(MediaList, new EventArgs());
        }

        public void AddImages(List<string> filenames)
        {
            this.MediaList.AddImages(filenames);
        }

        public void LoadImages()
        {
            this.MediaList.LoadImages();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate still removes the handler added in the constructor, because delegates
            // compare equal when their target and method match.
            this.MediaList.SelectedIndexChanged -= new EventHandler(MediaList_SelectedIndexChanged);            
            Dispose();
        }

        public void Dispose()
        {
        }
    }
}
