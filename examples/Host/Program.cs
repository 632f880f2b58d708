// The start: does the host's part for the plug-in. It creates the host stand-in's application object
// and the provider, initializes and activates it, shows its views, forwards the search box and the
// breadcrumb bar to it, and uninitializes it on close.
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ProviderFramework;
using Connect.Client.SeekIntegration;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Creating the Application first provides the Dispatcher; installing its
            // synchronization context before the provider exists makes continuations captured
            // during initialization and activation post back to this UI thread.
            var application = new Application();
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(application.Dispatcher));
            // The existence of this per-user file chooses between initializing from stored
            // settings and a first-run initialization.
            string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ConnectHost", "settings.xml");
            var app = new ProviderApplication(settingsFile);
            var provider = new NewProvider();
            app.Provider = provider;
            // Only InitializeNew can set this; when it is true, Main returns before Activate and
            // no window is shown.
            bool cancelled = false;
            if (File.Exists(settingsFile))
                provider.InitializeUsingSettings(app);
            else
                provider.InitializeNew(app, out cancelled);
            if (cancelled)
                return;
            provider.Activate();

            var status = new TextBlock { Margin = new Thickness(4) };
            // Status messages from the shared application go to the TextBlock at the window
            // bottom; this assignment replaces any earlier handler.
            ContentExplorerSharedApplication.HostApplication.SendStatusMessageToHost = message => status.Text = message;

            var search = new TextBox { Width = 240, Margin = new Thickness(4) };
            // Only Enter starts a search, using the box's current text; other keys are ignored.
            search.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) provider.DoSearch(search.Text); };
            var home = new Button { Content = "Home", Margin = new Thickness(4) };
            home.Click += delegate { provider.NavigateToRoot(); };
            var breadcrumbs = new ItemsControl { ItemsSource = provider.Breadcrumbs, VerticalAlignment = VerticalAlignment.Center };
            // A horizontal StackPanel makes the breadcrumbs read left to right instead of
            // stacking.
            breadcrumbs.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel)) { });
            breadcrumbs.ItemsPanel.VisualTree.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var crumb = new FrameworkElementFactory(typeof(Button));
            crumb.SetBinding(ContentControl.ContentProperty, new Binding("DisplayName"));
            crumb.SetValue(FrameworkElement.MarginProperty, new Thickness(2));
            // Each generated button's DataContext is its breadcrumb item, so the click navigates
            // to the crumb that was clicked.
            crumb.AddHandler(Button.ClickEvent, new RoutedEventHandler((s, e) => provider.NavigateTo((IBreadcrumb)((Button)s).DataContext)));
            breadcrumbs.ItemTemplate = new DataTemplate { VisualTree = crumb };

            // DockPanel fills its last child, so Home docks left, search docks right and the
            // breadcrumbs take the remaining width.
            var top = new DockPanel();
            top.Children.Add(home);
            DockPanel.SetDock(search, Dock.Right);
            top.Children.Add(search);
            top.Children.Add(breadcrumbs);

            var viewOptions = new ContentControl { Content = provider.ViewOptionsView == null ? null : provider.ViewOptionsView.Control };
            // The options view can be replaced after startup; the content is swapped when that
            // property changes, and null shows nothing.
            provider.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "ViewOptionsView")
                    viewOptions.Content = provider.ViewOptionsView == null ? null : provider.ViewOptionsView.Control;
            };
            var bottom = new DockPanel();
            DockPanel.SetDock(viewOptions, Dock.Right);
            bottom.Children.Add(viewOptions);
            // The status view docks left by default, and the status TextBlock, added last, fills
            // the rest of the bar.
            bottom.Children.Add(provider.StatusView.Control);
            bottom.Children.Add(status);

            var settings = new Expander { Header = "Settings", ExpandDirection = ExpandDirection.Left, Content = provider.ConfigurationView.Control };
            var root = new DockPanel();
            DockPanel.SetDock(top, Dock.Top);
            DockPanel.SetDock(bottom, Dock.Bottom);
            DockPanel.SetDock(settings, Dock.Right);
            // Docked children go in first so that the results view, added last, fills the centre.
            root.Children.Add(top);
            root.Children.Add(bottom);
            root.Children.Add(settings);
            root.Children.Add(provider.ResultsView.Control);

            var window = new Window { Title = provider.Name, Width = 1000, Height = 700, Content = root };
            // Run blocks until the window closes, and Uninitialize runs from Closed before Run
            // returns.
            window.Closed += delegate { provider.Uninitialize(); };
            application.Run(window);
        }
    }
}
