// Stand-in for Xceed.Wpf.Toolkit (not served by any registry here): only the members Ipc600 calls;
// plain WPF controls, MessageBox hands on to System.Windows.MessageBox.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }

    // Value is the number shown in the text box (null when the text is not a number).
    public class IntegerUpDown : TextBox
    {
        public int? Value
        {
            get { int v; return int.TryParse(Text, out v) ? v : (int?)null; }
            set { Text = value.HasValue ? value.Value.ToString() : ""; }
        }
    }

    public class DecimalUpDown : TextBox
    {
        public decimal? Value
        {
            get { decimal v; return decimal.TryParse(Text, out v) ? v : (decimal?)null; }
            set { Text = value.HasValue ? value.Value.ToString() : ""; }
        }
    }

    // An in-window dialog: Show/Close toggle its Visibility.
    public class ChildWindow : ContentControl
    {
        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
        }

        public string Caption { get; set; }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Close()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
