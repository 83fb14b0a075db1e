// Stand-in for Telerik UI for WPF (not served by any registry here): only the members Ipc600 calls;
// plain WPF controls, no rendering of charts, gauges or PDF pages.
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.ChartView")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Gauge")]

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs() { }
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }
    }

    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}

namespace Telerik.Charting
{
    // Ipc600 only imports this namespace; a namespace needs a type to exist.
    internal static class ChartingNamespace
    {
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows;
    using Telerik.Windows.Controls.ChartView;
    using Telerik.Windows.Documents.Fixed.Model;

    public class RadMenu : Menu
    {
    }

    // A MenuItem whose Click is a RadRoutedEventHandler routed event, raised when the item is clicked.
    public class RadMenuItem : MenuItem
    {
        public static readonly new RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        public new event RadRoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }
    }

    public class RadRadioButton : RadioButton
    {
    }

    public class RadButton : Button
    {
    }

    public class Label : System.Windows.Controls.Label
    {
    }

    // Holds its scales and indicators as items; draws nothing of its own beyond its Background.
    public class RadHorizontalLinearGauge : ItemsControl
    {
    }

    [ContentProperty("Series")]
    public class RadCartesianChart : Control
    {
        private readonly Collection<CartesianSeries> series = new Collection<CartesianSeries>();

        public Collection<CartesianSeries> Series
        {
            get { return series; }
        }

        public CartesianAxis HorizontalAxis { get; set; }

        public CartesianAxis VerticalAxis { get; set; }
    }

    public class RadPdfViewer : Control
    {
        public RadFixedDocument Document { get; set; }
    }

    public class RadContextMenu : ContextMenu
    {
        public static readonly new DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu));

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianSeries : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class LineSeries : CartesianSeries
    {
        public Brush Stroke { get; set; }
    }

    public abstract class CartesianAxis : FrameworkElement
    {
    }

    public class CategoricalAxis : CartesianAxis
    {
    }

    public class LinearAxis : CartesianAxis
    {
    }
}

namespace Telerik.Windows.Controls.Gauge
{
    public class NumericIndicator : Control
    {
        public double Value { get; set; }
    }

    public class BarIndicator : Control
    {
        public double Value { get; set; }
    }

    public class Needle : Control
    {
        public double Value { get; set; }
    }

    // Scales hold their indicators as items.
    public class VerticalLinearScale : ItemsControl
    {
    }

    public class QuadrantNEScale : ItemsControl
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model
{
    // The imported PDF: its bytes only (drawing it is a renderer's work).
    public class RadFixedDocument
    {
        public RadFixedDocument(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders
{
    public enum ReadingMode
    {
        OnDemand
    }

    public class FormatProviderSettings
    {
        public FormatProviderSettings(ReadingMode readingMode)
        {
            ReadingMode = readingMode;
        }

        public ReadingMode ReadingMode { get; private set; }
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    using Telerik.Windows.Documents.Fixed.Model;

    public class PdfFormatProvider
    {
        private readonly Stream stream;

        public PdfFormatProvider(Stream stream, FormatProviderSettings settings)
        {
            this.stream = stream;
        }

        // Reads the whole stream from its start.
        public RadFixedDocument Import()
        {
            if (stream.CanSeek)
                stream.Position = 0;
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            return new RadFixedDocument(ms.ToArray());
        }
    }
}
