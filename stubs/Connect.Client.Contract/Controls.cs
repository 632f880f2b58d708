// Stand-in for the desktop client host's controls (assembly Connect.Client.Contract), which can't be had
// here: the page navigator and the file download dialog, built in code.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Connect.Client.ClientContract.ViewModels;

namespace Connect.Client.ClientContract.Controls
{
    /// <summary>Previous and next buttons around the page text of a PageNavigator view model (its DataContext).</summary>
    public class PageNavigator : UserControl
    {
        public PageNavigator()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(MakeButton("<", "PreviousPageAction"));
            var text = new TextBlock { Margin = new Thickness(6, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, "CurrentPageDisplayInfo");
            panel.Children.Add(text);
            panel.Children.Add(MakeButton(">", "NextPageAction"));
            Content = panel;
        }

        private Button MakeButton(string caption, string actionName)
        {
            var button = new Button { Content = caption, MinWidth = 24 };
            button.SetBinding(IsEnabledProperty, new Binding(actionName) { Converter = new NotNullConverter() });
            button.Click += delegate
            {
                var viewModel = DataContext as ViewModels.PageNavigator;
                Action<int, bool> action = viewModel == null ? null : actionName == "NextPageAction" ? viewModel.NextPageAction : viewModel.PreviousPageAction;
                if (action != null)
                    action(0, false);
            };
            return button;
        }

        private class NotNullConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value != null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}

namespace Connect.Client.Utilities.Windows
{
    /// <summary>A modal dialog that downloads one file to a path, with progress and a cancel button.</summary>
    public class FileDownloadDialog : Window
    {
        private readonly WebClient m_client = new WebClient();
        private readonly string m_href;
        private readonly string m_path;

        public FileDownloadDialog(string href, string path, string thumbnail)
        {
            m_href = href;
            m_path = path;
            Title = Path.GetFileName(path);
            Width = 360;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(8) };
            Uri thumbnailUri;
            if (Uri.TryCreate(thumbnail, UriKind.Absolute, out thumbnailUri))
                panel.Children.Add(new Image { Source = new BitmapImage(thumbnailUri), Height = 48 });
            panel.Children.Add(new TextBlock { Text = path, TextWrapping = TextWrapping.Wrap });
            var progress = new ProgressBar { Height = 16, Margin = new Thickness(0, 6, 0, 6) };
            panel.Children.Add(progress);
            var cancel = new Button { Content = "Cancel", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 70 };
            cancel.Click += delegate { Canceled = true; m_client.CancelAsync(); };
            panel.Children.Add(cancel);
            Content = panel;
            m_client.DownloadProgressChanged += (s, e) => progress.Value = e.ProgressPercentage;
            m_client.DownloadFileCompleted += OnCompleted;
            Loaded += delegate { m_client.DownloadFileAsync(new Uri(m_href), m_path); };
            Closing += delegate { if (m_client.IsBusy) { Canceled = true; m_client.CancelAsync(); } };
        }

        public bool Canceled { get; private set; }

        public Exception DownloadException { get; private set; }

        private void OnCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
                Canceled = true;
            else
                DownloadException = e.Error;
            if ((Canceled || DownloadException != null) && File.Exists(m_path))
                File.Delete(m_path);
            if (IsVisible)
                Close();
        }
    }
}
