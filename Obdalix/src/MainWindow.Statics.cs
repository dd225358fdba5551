/*
 * Static members shared by all MainWindow code: a flag for whether standard accounts are loaded,
 * and one RoutedCommand instance.
 */
using System.Windows;
using System.Windows.Input;

namespace Obdalix
{
    public partial class MainWindow : Window
    {
        public static bool StandardAccountsLoaded = false;
        public static RoutedCommand myControlEnterCommand = new RoutedCommand();
    }
}
