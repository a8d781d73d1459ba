/*
 * Keeps a WPF list of photo and video items, backed by itemCollection, and keeps it in step with
 * three folders on disk. Setting Path derives a working folder, a thumbnails folder and a fresh
 * temporary folder, and the load, add and delete paths all build file names from those values.
 * Three BackgroundWorkers do the slow work: one loads existing thumbnails, one turns queued files
 * into thumbnails, and one rotates the selected images. Worker threads hand each new item to the
 * UI thread through a synchronous Dispatcher.Invoke. Each worker is created on demand and released
 * in its completion handler, which also resets the progress bar and raises FinishedProcessing. A
 * rich text box shows the comment of a single selected item and writes an edited comment back into
 * that item's image when it loses focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using PrileZa.WPF.Localization;
using EvleRix;
using AnimatedScrollViewer;
using System.Drawing;



namespace EvleRix.Controls.PhotoList
{
    /// <summary>
    /// Interaction logic for PhotoList2.xaml
    /// </summary>
    public partial class PhotoList2 : UserControl
    {
        public delegate void UpdatePhotoListEventHandler(exListBoxItem item, int index);
        public event UpdatePhotoListEventHandler UpdatePhotoList;
        /// <summary>
        /// StartedProcessing is raised when a load, add or rotate run begins. FinishedProcessing is
        /// raised from the completion handler of each of the three workers.
        /// </summary>
        public event EventHandler StartedProcessing;
        public event EventHandler FinishedProcessing;
        /// <summary>
        /// Raised from PhotoListBox_SelectionChanged on every selection change. The inhibit flag
        /// does not suppress it.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Each worker stays null while idle. It is built when a run is requested and set back to
        /// null in its RunWorkerCompleted handler, so every run gets a fresh instance with its
        /// handlers attached once.
        /// </summary>
        private BackgroundWorker wkAddImage = null;
        private BackgroundWorker wkLoadImages = null;
        private BackgroundWorker wkRotateImages = null;
        /// <summary>
        /// Rotate fills selectedItems with a copy of the selection, and the rotate worker walks
        /// that copy, so selection changes during the run do not alter the set. rotatedItems
        /// collects the items the worker actually rotated, which excludes videos, and the
        /// completion handler replaces exactly those.
        /// </summary>
        private List<exListBoxItem> rotatedItems = null;
        private List<exListBoxItem> selectedItems = null;
        /// <summary>
        /// Number of items selected when the rotation starts. It is the denominator of the rotation
        /// progress percentage.
        /// </summary>
        private double total = 0;
        private bool _rotateLeft = false;
        /// <summary>
        /// While true, listBoxImages_SelectionChanged skips its comment-box update. It is set while
        /// DeleteSelectedItems removes items and for the whole of a rotation run.
        /// </summary>
        private bool _inhibitSelectedIndexChanged = false;
        /// <summary>
        /// Bound as ItemsSource of listBoxImages. Items are inserted only through
        /// UpdatePhotoListCollection on the UI thread, and the collection is sorted when a load or
        /// add run ends.
        /// </summary>
        public SortableObservableCollection<exListBoxItem> itemCollection = new SortableObservableCollection<exListBoxItem>();
        /// <summary>
        /// Used as a queue of full file paths waiting for the add worker. AddImages appends to it,
        /// wkAddImages_DoWork reads it by index, and the add completion handler empties it.
        /// </summary>
        private ListBox toDoList = new ListBox();

        public delegate void BackgroundWorkerStartedOrCompleted(); 
        public event BackgroundWorkerStartedOrCompleted BackGroundWorkerFinished = null;
        public event BackgroundWorkerStartedOrCompleted BackGroundWorkerStarted = null;
        // raised when all images in a thumbnails folder are read
        public event BackgroundWorkerStartedOrCompleted ImagesLoaded = null;

        // Construction
        public PhotoList2()
        {
            // The prompt goes into the document through TextRange.Load as plain text. The text is
            // encoded as ASCII, so only the ASCII characters of the prompt come through unchanged.
            InitializeComponent();
            TextRange txtrange = new TextRange(tComment.Document.ContentStart, tComment.Document.ContentEnd);
            System.Text.ASCIIEncoding encoding = new ASCIIEncoding();
            MemoryStream stream = new MemoryStream(encoding.GetBytes(LocalizedObjectOperation.LocText("MediaList_AddComment")));
            txtrange.Load(stream, DataFormats.Text);
            encoding = null;
            stream.Close();
            stream.Dispose();
            // The comment box stays hidden until listBoxImages_SelectionChanged finds a selection.
            this.tComment.Visibility = Visibility.Hidden;
            // This handler is detached again in UserControl_Unloaded.
            this.PhotoListBox.SelectionChanged += new SelectionChangedEventHandler(PhotoListBox_SelectionChanged);
        }

        /// <summary>
        /// Forwards every selection change of the list to SelectedIndexChanged subscribers. It runs
        /// alongside listBoxImages_SelectionChanged, which handles the comment box.
        /// </summary>
        private void PhotoListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ensure that the SelectedIndexChanged is called
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, new EventArgs());
            }
        }

        //
        // Returns true if any item in the listbox has an "untagged" suffix
        //
        public bool UntaggedImages
        {
            // Scans the items in order and stops at the first one whose Line2 contains the
            // localized "not tagged" text. An empty list gives false.
            get
            {
                bool untagged = false;
                foreach (exListBoxItem item in this.listBoxImages.Items)
                {
                    if (item.Line2.Contains(LocalizedObjectOperation.LocText("MediaList_NotTagged")))
                    {
                        untagged = true;
                        break;
                    }
                }
                return untagged;
            }
        }

        public bool InhibitSelectedIndexChanged
        {
            // Write-only; the flag is read only inside listBoxImages_SelectionChanged.
            set { _inhibitSelectedIndexChanged = value; }
        }

        /// <summary>
        /// The value is written straight to the bar, which keeps values outside its Minimum to
        /// Maximum range at the nearest bound.
        /// </summary>
        public int SetProgress
        {
            set { this.progressBar1.Value = value; }
        }

        public ListBox PhotoListBox
        {
            get { return this.listBoxImages; }
        }

        /// <summary>
        /// True only while an add run is in progress. Load and rotate runs are not counted here.
        /// </summary>
        public bool BackgroundWorkerRunning
        {
            get { return wkAddImage != null && wkAddImage.IsBusy; }
        }

        /// <summary>
        /// True only while the thumbnail load run is in progress.
        /// </summary>
        public bool IsLoading
        {
            get { return ((wkLoadImages != null) && (wkLoadImages.IsBusy)); }
        }

        private string _path = string.Empty;
        /// <summary>
        /// Setting Path has side effects: it creates the thumbnails folder and a new temporary
        /// folder each time it is set. The getter returns the trimmed working root, not the value
        /// that was assigned.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                // The value must contain "photo" with at least one character before it; otherwise
                // the Substring length is negative and the call throws. For example,
                // "C:\data\photo" gives IndexOf 8, so Substring(0, 7) yields "C:\data" and drops
                // the separator before "photo".
                _path = value.Substring(0, value.IndexOf("photo") - 1);
                // The thumbnails folder sits under the full assigned value, for example
                // "C:\data\photo\thumbnails", not under the trimmed _path.
                _thumbnails = value + "\\" + "thumbnails";
                if (!Directory.Exists(_thumbnails))
                {
                    Directory.CreateDirectory(_thumbnails);
                }
                // This relies on _path having been assigned above, because Path returns it. The
                // result is, for example, "C:\data\tempfiles\" plus the 32 hex digits of a new
                // Guid with its dashes removed.
                _photolist = Path + "\\" + "tempfiles" + "\\" + System.Guid.NewGuid().ToString().Replace("-", "");
                if (!Directory.Exists(_photolist))
                {
                    Directory.CreateDirectory(_photolist);
                }
            }
        }

        private string _thumbnails = string.Empty;
        public string PathThumbnails
        {
            get { return _thumbnails; }
        }

        private string _photolist = string.Empty;
        public string PathPhotolist
        {
            get { return _photolist; }
        }

        /// <summary>
        /// Passed to GpxVideo.GetFrameFromVideo when a video frame is extracted.
        /// </summary>
        public string StartupPath { get; set; }

        private bool _saveToPath = false;
        public bool SaveToPath
        {
            get { return _saveToPath; }
            set { _saveToPath = value; }
        }

        /// <summary>
        /// Counts the thumbnails handed to the list by the latest load run. It is reset at the
        /// start of each run.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// Path must be set first, because the worker reads _thumbnails. The wait cursor set here
        /// is cleared in wkLoadImages_RunWorkerCompleted. Calling this again while a load is still
        /// busy makes RunWorkerAsync throw an InvalidOperationException.
        /// </summary>
        public void LoadImages()
        {
            this.listBoxImages.ItemsSource = itemCollection;
            if (wkLoadImages == null)
            {
                wkLoadImages = new BackgroundWorker();
                wkLoadImages.WorkerReportsProgress = true;
                wkLoadImages.WorkerSupportsCancellation = true;
                wkLoadImages.DoWork += new DoWorkEventHandler(wkLoadImages_DoWork);
                wkLoadImages.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wkLoadImages_RunWorkerCompleted);
                wkLoadImages.ProgressChanged += new ProgressChangedEventHandler(wkLoadImages_ProgressChanged);
            }

            Mouse.OverrideCursor = Cursors.Wait;
            if (StartedProcessing != null)
            {
                StartedProcessing(this, null);
            }
            wkLoadImages.RunWorkerAsync();
        }

        //
        // convert coordinates to the new GPX format if needed
        //
        public bool FormatCoordinates()
        {
            // Only the first item's image is inspected, so an empty list throws here. A true
            // result means that image was not in the expected format and has been closed.
            GpxImage image = (PhotoListBox.Items[0] as exListBoxItem).ItemImage;
            if (image.IsRightFormat() == true)
            {   // coordinates are already correct
                return false;
            }

            // convert old to new format
            image.Close();
            return true;
        }


        /// <summary>
        /// Must run on the UI thread because itemCollection is bound to the list. A non-negative
        /// index inserts at that position and must not exceed Count; a negative index appends.
        /// </summary>
        private void UpdatePhotoListCollection(string filename, string thumbnails, int index)
        {
            exListBoxItem item = new exListBoxItem(filename, thumbnails);
            if (index >= 0)
            {
                itemCollection.Insert(index, item);
            }
            else
            {
                itemCollection.Add(item);
            }
            item = null;
        }

        //
        // add an item to the listbox while running in background
        //
        public void AddItemInBackground(string filename, int insertAt)
        {
            // Invoke is synchronous, so the calling worker waits until the item is in the
            // collection. Background priority lets input and rendering run first.
            Dispatcher.Invoke(new ThreadStart( () =>
            {
                UpdatePhotoListCollection(filename, _thumbnails, insertAt);
            }), DispatcherPriority.Background);
        }


        //
        // for YouTube items we don't use the background threads
        //
        public void AddYouTubeItem(string filename, int insertAt)
        {
            // The given name is compared as it stands with each listed file name cut at its first
            // dot. For example, passing "clip" matches a listed "clip.jpg" and is skipped. Every
            // match shows a warning. A listed name without a dot makes Substring throw; the catch
            // then logs the error and adds nothing.
            bool skip = false;
            CultureInfo enContext = new CultureInfo("en-US");

            try
            {
                foreach (exListBoxItem item in this.PhotoListBox.Items)
                {
                    string name = item.Filename.Substring(0, item.Filename.IndexOf('.'));
                    if (name == filename)
                    {
                        MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_ItemSkipped").Replace("$$", name), LocalizedObjectOperation.LocText("MediaList_ItemSkipped_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        skip = true;
                    }
                }

                if (skip == false)
                {
                    AddItem(filename, insertAt);
                }

            }
            catch (Exception exx)
            {
                Console.WriteLine("EXCEPTION: " + exx.Message);
                return;
            }
        }

        //
        // add normal item
        //
        public void AddItem(string filename, int insertAt)
        {
            // Marshals the insert onto the UI thread the same way AddItemInBackground does,
            // appending when insertAt is negative. A FileNotFoundException from the item
            // constructor is only logged, and no item is added.
            CultureInfo enContext = new CultureInfo("en-US");

            try
            {
                        Dispatcher.Invoke(new ThreadStart( () =>
                        {
                            UpdatePhotoListCollection(filename, _thumbnails, insertAt);
                        }), DispatcherPriority.Background);
            }
            catch (FileNotFoundException exf)
            {
                Console.WriteLine("File: " + filename + " was not found");
                return;
            }
        }



        private void listBoxImages_DragEnter(object sender, DragEventArgs e)
        {
            // While images are being added, drops onto the list are refused, until the run ends.
            if ((wkAddImage != null) && (wkAddImage.IsBusy == true))
            {
                this.listBoxImages.AllowDrop = false;
                return;
            }


            // Only file drops get the copy-style effect. Any other data keeps the effect the event
            // arrived with.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effects = DragDropEffects.All;
            }
        }



        // 
        // add images to list to be processed later
        // when nothing is being processed and AddImage is called
        //
        public void AddImages(List<string> filenames)
        {
            // Each file's base name, meaning no folder and no extension, is checked against the
            // queue first and then against the listed items. A duplicate is warned about and left
            // out. For "C:\a\b.jpg" the last backslash is at 4 and the dot at 6, so Substring(5,
            // 1) gives "b".
            bool skip = false;
            foreach (string aFile in filenames)
            {
                // The skip flag is reset for each file, so one duplicate does not block the files
                // after it.
                skip = false;
                // file already exists?
                string newName = aFile.Substring(aFile.LastIndexOf("\\") + 1, ((aFile.LastIndexOf(".") - 1) - aFile.LastIndexOf("\\")));
                for (int i = 0; i < toDoList.Items.Count; i++)
                {
                    string queuedFile = toDoList.Items[i].ToString();
                    string listedName = queuedFile.Substring(queuedFile.LastIndexOf("\\") + 1, ((queuedFile.LastIndexOf(".") - 1) - queuedFile.LastIndexOf("\\")));
                    if (listedName == newName)
                    {
                        MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_ItemSkipped").Replace("$$", listedName), LocalizedObjectOperation.LocText("MediaList_ItemSkipped_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        newName = null;
                        skip = true;
                    }
                }

                if (skip == false)
                {
                    // Listed items are compared by their file name up to its first dot, which is
                    // the same base name the thumbnail was saved under.
                    foreach (exListBoxItem item in this.PhotoListBox.Items)
                    {
                        string listedName = item.Filename.Substring(0, item.Filename.IndexOf('.'));
                        if (listedName == newName)
                        {
                            MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_ItemSkipped").Replace("$$", listedName), LocalizedObjectOperation.LocText("MediaList_ItemSkipped_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                            newName = null;
                            skip = true;
                        }
                    }
                    newName = null;
                }

                if (skip == false)
                {
                    toDoList.Items.Add(aFile);
                }
            }


            // The queue can still hold files of a run in progress, so this also runs when only
            // those remain. The bar restarts at 0 either way.
            if (toDoList.Items.Count > 0)
            {
                SetProgressBar();
                if (wkAddImage == null)
                {
                    wkAddImage = new BackgroundWorker();
                    wkAddImage.WorkerReportsProgress = true;
                    wkAddImage.WorkerSupportsCancellation = true;
                    wkAddImage.DoWork += new DoWorkEventHandler(wkAddImages_DoWork);
                    wkAddImage.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wkAddImage_RunWorkerCompleted);
                    wkAddImage.ProgressChanged += new ProgressChangedEventHandler(wkAddImage_ProgressChanged);
                }
                // Raised on every call that leaves work queued, even when a run is already going.
                if (StartedProcessing != null)
                {
                    StartedProcessing(this, null);
                }
                // If a run is already in progress, the new files are only queued here and no
                // second run is started: the running one takes them.
                if (!wkAddImage.IsBusy)
                {
                    wkAddImage.RunWorkerAsync();
                }
                // The list stays disabled until wkAddImage_RunWorkerCompleted enables it again.
                PhotoListBox.IsEnabled = false;
            }
        }

        //
        // This method is executed when wkAddImages does start. For every item in the todolist
        // create image (thumbnail and gpxImage) and add it to the itemCollection.
        //
        private string CreateImageInBackground(string fullFilename, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Copies the source into the working folder, which is _thumbnails with "thumbnails"
            // removed, for example "C:\data\photo\". It then writes a <name>.jpg thumbnail into
            // _thumbnails. The return value is always <name>.jpg, even when the work was cancelled
            // or the copy failed; for example, "clip.avi" returns "clip.jpg". The caller treats
            // any non-empty result as a created item.
            string filename = fullFilename.Substring(fullFilename.LastIndexOf("\\") + 1);
            // Cancellation only marks the DoWork result. The name is still returned below.
            if (worker.CancellationPending == true)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    // The existence test uses "...\photo\" + name, and the copy adds one more
                    // separator. Windows resolves the doubled separator to the same file.
                    if (!File.Exists(_thumbnails.Replace("thumbnails", "") + filename))
                    {
                        File.Copy(fullFilename, _thumbnails.Replace("thumbnails", "") + "\\" + filename);
                    }

                    FileInfo fileInfo = new FileInfo(_thumbnails.Replace("thumbnails", "") + "\\" + filename);
                    // The read-only flag is cleared so that later writes work: Rotate saves this
                    // copy and DeleteSelectedItems deletes it.
                    if (fileInfo.IsReadOnly)
                    {
                        fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
                    }

                    // Only .jpg and .jpeg, in any case, are treated as photos. Every other
                    // accepted extension takes the video branch.
                    if (filename.Substring(filename.LastIndexOf(".") + 1).ToLower() == "jpg" || filename.Substring(filename.LastIndexOf(".") + 1).ToLower() == "jpeg")
                    {
                        // The source file is opened, not the copy. Its EXIF date and its latitude
                        // and longitude are carried over to the thumbnail before saving.
                        GpxImage image = new GpxImage(fullFilename);
                        GpxImage thumbnail = new GpxImage(image.Thumbnail);
                        thumbnail.SetExifDateTime(image.GetExifDateTime);
                        thumbnail.Location().Point.Latitude = image.Location().Point.Latitude;
                        thumbnail.Location().Point.Longitude = image.Location().Point.Longitude;
                        // Saved as <name>.jpg, the name the list looks for, also for a .jpeg photo.
                        thumbnail.FullFilename = _thumbnails + "\\" + filename.Substring(0, filename.LastIndexOf(".")) + ".jpg";
                        thumbnail.Save();
                        thumbnail.Close();
                        image.Close();
                        image = null;
                        thumbnail = null;

                    }
                    else
                    {
                        // video file: create a JPG out of it and add that file
                        GpxVideo video = new GpxVideo();
                        // The frame is read back from video.Image below. The delete further down
                        // removes _path\tempfiles\<name>.jpg after the thumbnail is saved.
                        video.GetFrameFromVideo(this.StartupPath, _path, fullFilename);
                        System.Drawing.Image image = video.Image;
                        if (image != null)
                        {
                            // encode that image with the nessesary data
                            GpxImage gpximage = new GpxImage(image);
                            // The saved image is replaced by its own thumbnail, so the file on
                            // disk is small. SetImageDimensions still records the full frame size.
                            gpximage.Image = gpximage.Thumbnail;
                            gpximage.AddVideoWaterMark();
                            gpximage.SetImageDimensions(image.Width, image.Height);
                            // A video has no EXIF capture date, so the file's last write time is
                            // stored instead.
                            gpximage.SetExifDateTime(System.IO.File.GetLastWriteTime(fullFilename));
                            gpximage.FullFilename = _thumbnails + "\\" + filename.Substring(0, filename.LastIndexOf(".")) + ".jpg";
                            gpximage.DisposeThumbnail();
                            // The unique id is the video's own file name with its extension, for
                            // example "clip.avi".
                            gpximage.SetImageUniqueId(filename);
                            gpximage.Save();
                            gpximage.Close();
                            gpximage = null;

                            image.Dispose();
                            image = null;
                            video = null;
                            // The collection forces file handles held by the released images to
                            // close, so that the temporary still in tempfiles can be deleted.
                            GC.Collect();
                            GC.WaitForPendingFinalizers();

                            // don't need that JPG anymore: delete it.
                            File.Delete(_path + "\\tempfiles\\" + filename.Substring(0, filename.LastIndexOf(".")) + ".jpg");
                        }
                        else
                        {
                            // When no frame could be read, no thumbnail is written, but the name
                            // is still returned to the caller.
                            MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_UnsupportedVideo"));
                        }
                    }
                }
                catch (DirectoryNotFoundException exx)
                {
                    // Only a missing directory is handled here. Any other exception propagates to
                    // the catch in wkAddImages_DoWork.
                    MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_CopyError").Replace("$$", (exx.InnerException ?? exx).Message));
                }
            }
            return filename.Substring(0, filename.LastIndexOf(".")) + ".jpg";
        }

        //
        // This method is executed when the background image creation is finished.
        //
        private void video_BackGroundWorkerFinished(System.Drawing.Image image, string fullFilename)
        {
            // When an image is given, the method does nothing. A null image shows the
            // unsupported-video message.
            string filename = fullFilename.Substring(fullFilename.LastIndexOf("\\") + 1);

            if (image == null)
            {
                MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_UnsupportedVideo"));
                return;
            }
        }

        private void listBoxImages_DragDrop(object sender, DragEventArgs e)
        {
            handle_DragDrop(e);
        }

        private void handle_DragDrop(DragEventArgs e)
        {
            // Membership is tested with IndexOf on this joined string using the lowercased
            // extension. For example, ".MOV" becomes ".mov" and is found.
            string accepted = ".jpg.jpeg.avi.flv.mpg.mov.mod.mpeg";
            StringBuilder icorrect = new StringBuilder();
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            List<string> okFiles = new List<string>();
            foreach (string fName in files)
            {
                // For a dropped folder, only the files directly inside it are examined, with no
                // recursion. Files without an extension are reported as incompatible.
                if (Directory.Exists(fName))
                {
                    DirectoryInfo dInfo = new DirectoryInfo(fName);
                    foreach (FileInfo fInfo in dInfo.GetFiles())
                    {
                        if (fInfo.Extension.Length > 0 && accepted.IndexOf(fInfo.Extension.ToLower()) >= 0)
                        {
                            okFiles.Add(fInfo.FullName);
                        }
                        else
                        {
                            // Each rejected name is prefixed with a comma. Substring(1) below
                            // removes the first comma, so ",a.txt, b.doc" is shown as "a.txt,
                            // b.doc".
                            icorrect.Append("," + fInfo.Name);
                        }
                    }
                }
                else
                {
                    if (accepted.IndexOf(fName.Substring(fName.LastIndexOf(".")).ToLower()) >= 0)
                    {
                        okFiles.Add(fName);
                    }
                    else
                    {
                        icorrect.Append(", " + fName.Substring(fName.LastIndexOf("\\") + 1));
                    }
                }
            }
            if (icorrect.Length > 0)
            {
                MessageBox.Show(LocalizedObjectOperation.LocText("MediaList_IncompatibleFiles").Replace("$$", icorrect.ToString().Substring(1)), LocalizedObjectOperation.LocText("MediaList_IncompatibleFiles_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Accepted files go through AddImages, so dropped files get the same duplicate checks
            // and queueing as any other source.
            if (okFiles.Count > 0)
            {
                AddImages(okFiles);
            }

        }

        private void toDoList_DragDrop(object sender, DragEventArgs e)
        {
            handle_DragDrop(e);
        }



        // 
        // clear itemcollection (free images for editing the physical file)
        // then clear the directory
        //
        public void ClearDirectory(bool removeDirectory)
        {
            // free images so that the files can be deleted
            if (this.listBoxImages.Items.Count > 0)
            {
                // Images are closed before the collection is cleared so their file handles are
                // released before the deletes below. The item's image reference is cleared as
                // well.
                foreach (exListBoxItem item in this.listBoxImages.Items)
                {
                    // An item whose delete failed has no image left to close.
                    if (item.ItemImage != null)
                        item.ItemImage.Close();
                    item.ItemImage = null;
                }
                itemCollection.Clear();
            }

            // Only the temporary folder from Path is emptied, so Path must have been set first.
            // The thumbnails and working copies are left in place.
            DirectoryInfo folder = new DirectoryInfo(_photolist);

            // A file that cannot be deleted is skipped silently. In that case the non-recursive
            // Directory.Delete below throws an IOException, because the folder is not empty.
            foreach (FileInfo fInfo in folder.GetFiles())
            {
                try
                {
                    File.Delete(fInfo.FullName);
                }
                catch
                { }
            }
            if (removeDirectory)
            {
                Directory.Delete(_photolist);
            }
        }


        //
        // Will change photolist data
        //
        private void wkAddImages_DoWork(object sender, DoWorkEventArgs e)
        {
            // Progress is reported before n is incremented, so the first file reports 0 and the
            // last file of four reports 75. A file queued during the run makes n exceed count, and
            // the bar keeps the resulting percentage at its Maximum.
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                if (toDoList.Items.Count > 0)
                {
                    string filename = string.Empty;
                    // count is fixed at the start of the run, while the loop condition re-reads
                    // the queue length on every pass.
                    int count = toDoList.Items.Count;
                    int n = 0;

                    // Read by index, not enumerated: files queued while the run goes on are taken
                    // in the same run.
                    for (int f = 0; f < toDoList.Items.Count; f++)
                    {
                        string file = (string)toDoList.Items[f];
                        filename = string.Empty;
                        // Cancellation is checked before each file. After a cancel the loop
                        // returns, and the completion handler still runs and empties the queue.
                        if (wkAddImage.CancellationPending == false)
                        {
                            // Do the work

                            string relFilename = file.Substring(file.LastIndexOf("\\") + 1);
                            // check if this file already exists in the photo folder-
                            if (!File.Exists(_thumbnails.Replace("thumbnails", "") + relFilename))
                            {
                                // A file with no copy in the working folder is always processed
                                // here.
                                filename = CreateImageInBackground(file, worker, e);
                            }
                            // check if thumbnail exists in thumbnail folder
                            if (filename == string.Empty)
                            {
                                if (!File.Exists(_thumbnails + "\\" + relFilename.Substring(0, relFilename.LastIndexOf(".")) + ".jpg"))
                                {
                                    filename = CreateImageInBackground(file, worker, e);
                                }
                                if (filename != string.Empty)
                                {
                                    AddItem(relFilename.Substring(0, relFilename.LastIndexOf(".")) + ".jpg", -1);
                                }
                                wkAddImage.ReportProgress((n * 100) / count);
                            }
                            else
                            {
                                // This is the normal path for a new file: its thumbnail was just
                                // created, so it is added to the end of the list.
                                wkAddImage.ReportProgress((n * 100) / count);
                                AddItem(relFilename.Substring(0, relFilename.LastIndexOf(".")) + ".jpg", -1);
                            }
                        }
                        else
                        {
                            return;
                        }
                        n++;
                    }
                }
                worker.Dispose();
            }
            catch (Exception exc)
            {
                // The exception is raised again on the UI thread through a synchronous Invoke at
                // Send priority, instead of being left in RunWorkerCompletedEventArgs.Error.
                Exception e2 = exc;
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new DispatcherOperationCallback(delegate
                {
                    throw e2;
                }), null);
            }
        }

        /// <summary>
        /// This only requests cancellation. A file that is already being processed finishes, and
        /// the loop stops before the next file.
        /// </summary>
        public void KillBackgroundImageCreation()
        {
            if (wkAddImage != null && wkAddImage.IsBusy)
            {
                wkAddImage.CancelAsync();
            }
        }


        /// <summary>
        /// The handlers are detached and the field is nulled so that the next AddImages builds and
        /// wires a new worker.
        /// </summary>
        private void wkAddImage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.wkAddImage.DoWork -= new DoWorkEventHandler(wkAddImages_DoWork);
            this.wkAddImage.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(wkAddImage_RunWorkerCompleted);
            this.wkAddImage.ProgressChanged -= new ProgressChangedEventHandler(wkAddImage_ProgressChanged);
            this.wkAddImage.Dispose();
            this.wkAddImage = null;

            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, LocalizedObjectOperation.LocText("MediaList_Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            PhotoListBox.IsEnabled = true;
            // Drops, refused while the images were added, are taken again.
            this.listBoxImages.AllowDrop = true;
            progressBar1.Visibility = Visibility.Hidden;
            // Clearing the queue also drops files left unprocessed by a cancel.
            toDoList.Items.Clear();
            // Sorting happens once at the end, not on every insert. Items appended during the run
            // appear in processing order until then.
            itemCollection.Sort();
            this.listBoxImages.ItemsSource = itemCollection;
            if (FinishedProcessing != null)
            {
                FinishedProcessing(this, null);
            }
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Unlike the main list, this target accepts file drops even while an add run is busy.
        /// </summary>
        private void toDoList_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effects = DragDropEffects.All;
            }
        }


        /// <summary>
        /// Called before an add run so that the bar starts from 0 and is visible.
        /// </summary>
        public void SetProgressBar()
        {
            progressBar1.Value = 0;
            progressBar1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// When not inhibited, a single selection shows the item's comment, or a prompt if that
        /// comment is empty, and any other selection clears and hides the box. The checks below run
        /// regardless of the flag. For example, with two items selected the box is cleared and
        /// hidden first, and then made visible again, empty, because SelectedIndex is 0 or more.
        /// </summary>
        private void listBoxImages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_inhibitSelectedIndexChanged)
            {
                if (this.PhotoListBox.SelectedItems.Count == 1)
                {
                    this.tComment.Visibility = Visibility.Visible;

                    // show comment text of selected item
                    exListBoxItem item = this.PhotoListBox.SelectedItem as exListBoxItem;
                    TextRange txtrange = new TextRange(tComment.Document.ContentStart, tComment.Document.ContentEnd);
                    // An item whose image was closed, for example after a failed delete, loads
                    // nothing, and the box keeps its previous text.
                    if (item.ItemImage != null)
                    {
                        // UTF-8, as the box reads it, so accented letters stay.
                        System.Text.Encoding encoding = new UTF8Encoding();
                        MemoryStream stream = new MemoryStream(encoding.GetBytes(item.ItemImage.GetUserComment()));
                        txtrange.Load(stream, DataFormats.Text);
                        encoding = null;
                        stream.Close();
                        stream.Dispose();
                        // An empty stored comment is replaced by the localized prompt.
                        // tComment_LostFocus refuses to save that prompt text.
                        if (txtrange.Text.Length == 0)
                        {
                            txtrange = new TextRange(tComment.Document.ContentStart, tComment.Document.ContentEnd);
                            encoding = new ASCIIEncoding();
                            stream = new MemoryStream(encoding.GetBytes(LocalizedObjectOperation.LocText("MediaList_AddCommentToSelectedPhoto")));
                            txtrange.Load(stream, DataFormats.Text);
                            encoding = null;
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                    txtrange = null;
                    item = null;
                }
                else
                {
                    this.tComment.Document.Blocks.Clear();
                    this.tComment.Visibility = Visibility.Hidden;
                }
            }

            // With no selection, the general prompt is loaded and the box is hidden, even while
            // the inhibit flag is set.
            if (PhotoListBox.SelectedIndex < 0)
            {
                // nothing selected
                TextRange txtrange = new TextRange(tComment.Document.ContentStart, tComment.Document.ContentEnd);
                System.Text.ASCIIEncoding encoding = new ASCIIEncoding();
                MemoryStream stream = new MemoryStream(encoding.GetBytes(LocalizedObjectOperation.LocText("MediaList_AddComment")));
                txtrange.Load(stream, DataFormats.Text);
                encoding = null;
                stream.Close();
                stream.Dispose();
                this.tComment.Visibility = Visibility.Hidden;
            }

            if (PhotoListBox.SelectedIndex >= 0)
            {
                this.tComment.Visibility = Visibility.Visible;
            }
        }

        public void HideProgressBar()
        {
            progressBar1.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Lists the "*.jp*" files in the thumbnails folder, which covers .jpg and .jpeg, and hands
        /// each one to the list in turn. If the folder is missing, nothing is added and the
        /// completion handler still runs.
        /// </summary>
        private void wkLoadImages_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                FileInfo[] imagesFiles = null;
                _count = 0;
                if (Directory.Exists(_thumbnails))
                {

                    DirectoryInfo di = new DirectoryInfo(_thumbnails);
                    imagesFiles = di.GetFiles("*.jp*");
                    // n starts at 1 and is incremented before the test, so progress is reported
                    // after the 3rd, 7th, 11th file and so on. With 10 files, the first report is
                    // (4 / 10) * 100 = 40. With 3 files it is 133, which ProgressChanged caps at
                    // 100.
                    double n = 1;
                    double count = Convert.ToDouble(imagesFiles.Length);

                    string relFilename = string.Empty;
                    foreach (FileInfo imageFile in imagesFiles)
                    {
                        if (wkLoadImages.CancellationPending)
                        {
                            return;
                        }

                        relFilename = imageFile.Name;
                        // This blocks until the UI thread has added the item, so items arrive one
                        // at a time in the order the files were listed.
                        AddItemInBackground(relFilename, -1);

                        n++;
                        _count++;
                        if (n % 4 == 0)
                        {
                            wkLoadImages.ReportProgress(Convert.ToInt32((n / count) * 100));
                        }
                    }
                    imagesFiles = null;
                    di = null;
                }
            }
            catch (Exception exc)
            {
                // The exception is raised again on the UI thread by a synchronous Invoke at Send
                // priority.
                Exception e2 = exc;
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new DispatcherOperationCallback(delegate
                 {
                     throw e2;
                 }), null);
            }
        }

        private void wkLoadImages_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The range is set on the first report only, when the bar is still hidden.
            if (progressBar1.Visibility != Visibility.Visible)
            {
                progressBar1.Minimum = 0;
                progressBar1.Maximum = 100;
                progressBar1.Visibility = Visibility.Visible;
            }
            // Reported values above Maximum, such as the 133 from a small folder, are shown as a
            // full bar.
            if (e.ProgressPercentage <= progressBar1.Maximum)
            {
                progressBar1.Value = e.ProgressPercentage;
            }
            else
            {
                progressBar1.Value = progressBar1.Maximum;
            }
        }

        /// <summary>
        /// The worker is unwired and nulled so that the next LoadImages creates a new one.
        /// </summary>
        private void wkLoadImages_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.wkLoadImages.DoWork -= new DoWorkEventHandler(wkLoadImages_DoWork);
            this.wkLoadImages.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(wkLoadImages_RunWorkerCompleted);
            this.wkLoadImages.ProgressChanged -= new ProgressChangedEventHandler(wkLoadImages_ProgressChanged);
            
            // free the BackGroundWorker instance
            this.wkLoadImages.Dispose();
            this.wkLoadImages = null;

            progressBar1.Visibility = Visibility.Hidden;
            // FinishedProcessing fires before the sort, so its handlers still see the load order.
            // ImagesLoaded fires after the sort.
            if (FinishedProcessing != null)
            {
                FinishedProcessing(this, null);
            }
            itemCollection.Sort();
            if (ImagesLoaded != null)
            {
                ImagesLoaded();
            }
            Mouse.OverrideCursor = null;
        }

        //
        // This is the method that is executed while new images are being added.
        //
        private void wkAddImage_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values can pass 100 when files are queued during a run. The bar keeps them at its
            // Maximum.
            progressBar1.Value = e.ProgressPercentage;
        }

        private void tComment_LostFocus(object sender, RoutedEventArgs e)
        {
            // A changed comment is written straight into the selected item's image file when the
            // box loses focus, so a single item must be selected.
            if (this.tComment.IsUndoEnabled)
            {
                // With no single selected item, item is null here.
                exListBoxItem item = this.PhotoListBox.SelectedItem as exListBoxItem;
                TextRange txtrange = new TextRange(tComment.Document.ContentStart, tComment.Document.ContentEnd);
                // Only a changed comment is written, and never the prompt shown for an empty one.
                string text = txtrange.Text.Trim();
                // Both sides are trimmed for the comparison, but the untrimmed text is what gets
                // stored.
                if (text != item.ItemImage.GetUserComment().Trim() && text != LocalizedObjectOperation.LocText("MediaList_AddCommentToSelectedPhoto"))
                {
                    item.ItemImage.SetUserComment(txtrange.Text);
                    item.ItemImage.Save();
                }
            }
        }

        /// <summary>
        /// Closes the images of every selected item and forces a collection so that the files are
        /// released. It then deletes each item's thumbnail, its working copy (for a video, the
        /// video file and its .flv), and its temporary copy. Items whose deletion raised an
        /// IOException stay in the list, but with no image. BeginInit and EndInit bracket the work,
        /// and the finally block restores them and the cursor even when something throws.
        /// </summary>
        public void DeleteSelectedItems()
        {
            try
            {
                BeginInit();
                if (this.listBoxImages.SelectedItems.Count > 0)
                {
                    List<exListBoxItem> deleteList = new List<exListBoxItem>();
                    Mouse.OverrideCursor = Cursors.Wait;
                    int pos = 0;
                    int max = 0;
                    foreach (exListBoxItem item in this.listBoxImages.SelectedItems)
                    {
                        // max ends as the highest list index among the selected items. It is used
                        // to choose the next selection.
                        max = Math.Max(max, this.listBoxImages.Items.IndexOf(item));
                        if (item.ItemImage != null)
                        {
                            item.ItemImage.Close();
                            item.ItemImage = null;
                        }
                    }
                    // Forcing a collection and waiting for finalizers releases handles still held
                    // by the closed images before the files are deleted.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    foreach (exListBoxItem item in this.listBoxImages.SelectedItems)
                    {
                        try
                        {
                            if (File.Exists(PathThumbnails + "\\" + item.Filename))
                            {
                                File.Delete(PathThumbnails + "\\" + item.Filename);
                            }
                            // Photo items delete their working copy under the thumbnail's name.
                            // Video items delete the video file and a .flv with the same base name
                            // instead.
                            if (string.IsNullOrEmpty(item.VideoFilename))
                            {
                                if (File.Exists(PathThumbnails.Replace("\\thumbnails", "") + "\\" + item.Filename))
                                {
                                    File.Delete(PathThumbnails.Replace("\\thumbnails", "") + "\\" + item.Filename);
                                }
                            }
                            else
                            {
                                if (File.Exists(PathThumbnails.Replace("\\thumbnails", "") + "\\" + item.VideoFilename))
                                {
                                    File.Delete(PathThumbnails.Replace("\\thumbnails", "") + "\\" + item.VideoFilename);
                                }
                                if (File.Exists(PathThumbnails.Replace("\\thumbnails", "") + "\\" + item.VideoFilename.Substring(0, item.VideoFilename.LastIndexOf(".")) + ".flv"))
                                {
                                    File.Delete(PathThumbnails.Replace("\\thumbnails", "") + "\\" + item.VideoFilename.Substring(0, item.VideoFilename.LastIndexOf(".")) + ".flv");
                                }
                            }

                            if (File.Exists(PathPhotolist + "\\" + item.Filename))
                            {
                                File.Delete(PathPhotolist + "\\" + item.Filename);
                            }
                            deleteList.Add(item);
                        }
                        catch (IOException)
                        {
                            MessageBox.Show("File " + item.Filename + " is locked and could not be deleted. Please try again later.", "File locked", MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        // pos counts every selected item, including those whose deletion failed.
                        pos++;
                    }
                    // Removing items changes the selection. The flag keeps the comment box from
                    // reloading on each removal.
                    this.InhibitSelectedIndexChanged = true;
                    foreach (exListBoxItem item in deleteList)
                    {
                        itemCollection.Remove(item);
                    }
                    deleteList.Clear();
                    deleteList = null;

                    this.InhibitSelectedIndexChanged = false;
                    if (listBoxImages.Items.Count > 0)
                    {
                        // The new selection is max - pos + 1, kept within the list. For example,
                        // deleting indices 2 and 5 of 8 items gives 5 - 2 + 1 = 4. Of the
                        // remaining original items 0, 1, 3, 4, 6 and 7, index 4 is original item
                        // 6, the one after the last deleted item.
                        if ((max - pos + 1) > 0)
                        {
                            if ((max - pos + 1) <= (listBoxImages.Items.Count - 1))
                            {
                                this.listBoxImages.SelectedIndex = max - pos + 1;
                            }
                            else
                            {
                                this.listBoxImages.SelectedIndex = (listBoxImages.Items.Count - 1);
                            }
                        }
                        else
                        {
                            this.listBoxImages.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LocalizedObjectOperation.LocText("AddMedia_SelectPhotoForDeletion"), LocalizedObjectOperation.LocText("AddMedia_SelectPhotoForDeletionTitle"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            finally
            {
                EndInit();
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Captures the selection, the direction and the count for the worker, and keeps the
        /// inhibit flag set until wkRotateImages_RunWorkerCompleted clears it.
        /// </summary>
        public void Rotate(bool left)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            total = this.listBoxImages.SelectedItems.Count;
            if (wkRotateImages == null)
            {
                wkRotateImages = new BackgroundWorker();
                wkRotateImages.WorkerReportsProgress = true;
                wkRotateImages.WorkerSupportsCancellation = true;
                wkRotateImages.DoWork += new DoWorkEventHandler(wkRotateImages_DoWork);
                wkRotateImages.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wkRotateImages_RunWorkerCompleted);
                wkRotateImages.ProgressChanged += new ProgressChangedEventHandler(wkRotateImages_ProgressChanged);
            }
            if (rotatedItems == null)
            {
                rotatedItems = new List<exListBoxItem>();
            }
            rotatedItems.Clear();
            if (selectedItems == null)
            {
                selectedItems = new List<exListBoxItem>();
            }
            selectedItems.Clear();
            foreach (exListBoxItem item in this.listBoxImages.SelectedItems)
            {
                selectedItems.Add(item);
            }

            progressBar1.Value = 0;
            progressBar1.Visibility = Visibility.Visible;
            if (StartedProcessing != null)
            {
                StartedProcessing(this, null);
            }
            _rotateLeft = left;
            this.InhibitSelectedIndexChanged = true;
            wkRotateImages.RunWorkerAsync();
        }

        private void wkRotateImages_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }



        /// <summary>
        /// Each rotated item is replaced at its own index by a new item built from its FullName, so
        /// the list shows the image as saved. The item replaced last ends up selected. The forced
        /// collection first releases handles left by the closed images.
        /// </summary>
        private void wkRotateImages_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
  
            int index = -1;
            GC.Collect();
            GC.WaitForPendingFinalizers();

            foreach (exListBoxItem item in rotatedItems)
            {
                index = itemCollection.IndexOf(item);
                string filename = item.FullName;
                itemCollection.Remove(item);
                itemCollection.Insert(index, new exListBoxItem(filename));
                filename = null;
            }
            if (index != -1)
            {
                listBoxImages.SelectedIndex = index;
            }
            rotatedItems.Clear();
            rotatedItems = null;
            selectedItems.Clear();
            selectedItems = null;
            // The worker is unwired and nulled so that the next Rotate builds a fresh one.
            this.wkRotateImages.DoWork -= new DoWorkEventHandler(wkRotateImages_DoWork);
            this.wkRotateImages.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(wkRotateImages_RunWorkerCompleted);
            this.wkRotateImages.ProgressChanged -= new ProgressChangedEventHandler(wkRotateImages_ProgressChanged);
            this.wkRotateImages.Dispose();
            this.wkRotateImages = null;
            this.InhibitSelectedIndexChanged = false;
            progressBar1.Visibility = Visibility.Hidden;
            if (FinishedProcessing != null)
            {
                FinishedProcessing(this, null);
            }
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// current counts every item, including skipped videos. Progress is reported on even values
        /// only: with 5 items, after the 2nd and 4th items at 40 and 80, and nothing after the 5th.
        /// </summary>
        private void wkRotateImages_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                double current = 1;
                foreach (exListBoxItem item in selectedItems)
                {
                    // Items with a video file name are not rotated, and they are not added to
                    // rotatedItems.
                    if (item.VideoFilename != string.Empty)
                    {
                        MessageBox.Show(LocalizedObjectOperation.LocText("RotateOnVideoNotSupported"), LocalizedObjectOperation.LocText("RotateOnVideoNotSupported_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        Rotate(_rotateLeft, item);
                        rotatedItems.Add(item);

                        if ((current % 2) == 0)
                        {   // show progress
                            wkRotateImages.ReportProgress(Convert.ToInt32((current / total) * 100));
                        }
                    }
                    current++;
                }
            }
            catch (Exception exc)
            {
                Exception e2 = exc;
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new DispatcherOperationCallback(delegate
                {
                    throw e2;
                }), null);
            }
        }

        //
        // method to rotate an exListBoxItem.
        //
        public void Rotate(bool left, exListBoxItem item)
        {
            // First rotates and saves the item's own image, the thumbnail, and closes it. It then
            // opens the working-folder copy with the same file name and rotates and saves that
            // too. The item's image stays null until the completion handler replaces the item.
            GpxImage image = (GpxImage)item.ItemImage;
            image.Rotate(left);
            image.Save();
            image = null;
            item.ItemImage.Close();
            item.ItemImage = null;
            image = new GpxImage(_thumbnails.Replace("\\thumbnails", "") + "\\" + item.Filename);
            image.Rotate(left);
            image.Save();
            image = null;
        }

        /// <summary>
        /// Closes every remaining image before clearing the collection, and forces a collection so
        /// their handles are released. The handler attached in the constructor is detached here.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            foreach (exListBoxItem item in itemCollection)
            {
                if (item.ItemImage != null)
                {
                    item.ItemImage.Close();
                    item.ItemImage = null;
                }
            }
            GC.Collect();
            itemCollection.Clear();
            PhotoListBox.SelectionChanged -= new SelectionChangedEventHandler(PhotoListBox_SelectionChanged);
        }

        /// <summary>
        /// Setting it off prevents the user from entering comments.
        /// </summary>
        /// <param name="enabled"></param>
        public void CommentsEnabled(bool enabled)
        {
            // Disabling the box also keeps it from taking focus, so tComment_LostFocus cannot save
            // a comment through it.
            this.tComment.IsEnabled = enabled;
        }
    }
}
