/*
 * Contract for a media library manager covering playlist groups, creating, loading, saving and
 * deleting playlist files, and filling WPF ItemCollections from them. It tracks what is playing
 * through group, list and media indexes plus the played playlist file name. It also opens the
 * playlist and library windows, files and directories, takes snapshots, toggles full screen and
 * forwards mouse-wheel deltas from the media window.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Media_glass
{
    public interface ILibraryManager
    {
        List<string> GetGroups();
        void UserSelectNewPlayListInLibrary(string playListName, string playListFileName);
        void DeletePlayListFile(string playListFileName);
        string PlayListName { get; set; }
        string NewPlayListFileName { get; }
        void PlayFile(string fileName);
        string CreateNewPlayList(int groupIndex, string playListName);
        void SavePlayList(ItemCollection items, string playListFileName);
        void LoadPlayList(ItemCollection items, string playListFileName);
        void SaveLibrary(ItemCollection items);
        void LoadLibrary(ItemCollection items);
        int PlayedGroupIndex { get; set; }
        int PlayedListIndex { get; set; }
        int PlayedMediaIndex { get; set; }
        string PlayedPlayListFileName { get; }
        void UnselectPlayedList();
        void OpenPlayListWindow();
        void OpenLibraryWindow();
        void OpenFiles();
        void OpenDirectory();
        void Save();
        void MakeSnapshot();
        bool FullScreen { get; set; }
        void MediaWindowMouseWheel(int delta);
    }
}
