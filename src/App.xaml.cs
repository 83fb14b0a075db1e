using System.Windows;

namespace Ipc600
{
    /// <summary>
    /// Entry point of the program: App.xaml opens MainWindow (StartupUri).
    /// </summary>
    public partial class App : Application
    {
    }
}
