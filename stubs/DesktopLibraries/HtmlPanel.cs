// Stand-in for HtmlRenderer.WPF's HtmlPanel, which is not served here. It renders no HTML: it
// shows its Text as it stands, wrapped.
using System.Windows;
using System.Windows.Controls;

namespace TheArtOfDev.HtmlRenderer.WPF
{
    public class HtmlPanel : TextBlock
    {
        public HtmlPanel()
        {
            TextWrapping = TextWrapping.Wrap;
        }
    }
}
