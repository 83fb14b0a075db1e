/*
 * Window that shows an image given as a path string, optionally with a custom title.
 */
using System.Windows;
using System.Windows.Media;

namespace Ipc600
{
    /// <summary>
    /// Логика взаимодействия для Info.xaml
    /// </summary>
    public partial class Info : Window
    {
        public Info()
        {
            InitializeComponent();
        }
        public Info(string title)
        {
            InitializeComponent();
            InfoWin.Title = title;

        }
        public void ShowCurrentInfo(string imgpath)
        {
            // ImageSourceConverter turns the string into an image source; a result that is not an
            // ImageSource leaves Source null because of the as cast.
            ImageSourceConverter converter = new System.Windows.Media.ImageSourceConverter();
            imageinfo.Source = converter.ConvertFromString(imgpath) as System.Windows.Media.ImageSource; 
        }

    }
}
