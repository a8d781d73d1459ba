// Stand-in for AnimatedScrollViewer.AnimatedListBox, a list box with animated scrolling (not
// served): a plain ListBox, which scrolls without the animation.
using System.Windows.Controls;

namespace AnimatedScrollViewer
{
    public class AnimatedListBox : ListBox
    {
    }
}
