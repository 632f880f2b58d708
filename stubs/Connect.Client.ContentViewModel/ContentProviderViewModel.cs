// Stand-in for the older desktop client host's content-provider view model (assembly
// Connect.Client.ContentViewModel), which can't be had here: its list of providers with their admin
// panels, pings and watched folders, the provider contract and the controls the older provider's
// admin panel shows, written from the older provider's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Connectivity.Request.VDrive.Currency;
using ContentProviderViewModel.Currency;

namespace ContentProviderViewModel
{
    /// <summary>
    /// The host's list of providers ("admin list"). The host adds a provider and pings it, creates its
    /// admin panel by the provider's AdminControlClassName, and hands each update of the provider on
    /// to its admin panels.
    /// </summary>
    public class ViewModel
    {
        /// <summary>The shortest a ping is shown as running, in milliseconds.</summary>
        public const int MinimumPingMillesecondsDuration = 500;

        private static readonly ViewModel s_instance = new ViewModel();
        private readonly Dictionary<string, string> m_registered = new Dictionary<string, string>();
        private readonly List<IContentProvider> m_providers = new List<IContentProvider>();
        private readonly List<IContentProviderAdminControl> m_adminControls = new List<IContentProviderAdminControl>();
        private readonly Dictionary<string, VDriveConfig> m_vdriveConfigs = new Dictionary<string, VDriveConfig>();

        public static ViewModel Instance { get { return s_instance; } }

        /// <summary>Provider types offered in the list of providers: display name to assembly-qualified type name.</summary>
        public Dictionary<string, string> RegisteredContentProviders { get { return m_registered; } }

        public void RegisterContentProvider(string displayName, string typeName)
        {
            m_registered[displayName ?? string.Empty] = typeName;
        }

        /// <summary>The host's part: puts the provider in the admin list and pings it.</summary>
        public void AddContentProvider(IContentProvider provider)
        {
            lock (m_providers)
            {
                m_providers.RemoveAll(p => p.Equals(provider));
                m_providers.Add(provider);
            }
            PingContentProviderInAdminList(provider);
        }

        /// <summary>The host's part: creates the provider's admin panel by its AdminControlClassName.</summary>
        public Control CreateAdminControl(IContentProvider provider)
        {
            Type type = Type.GetType(provider.AdminControlClassName, true);
            var control = (Control)Activator.CreateInstance(type, new ContentProviderAndChildContianer(provider));
            lock (m_adminControls)
                m_adminControls.Add((IContentProviderAdminControl)control);
            return control;
        }

        public IContentProvider GetContentProviderInAdminListById(string id)
        {
            lock (m_providers)
                return m_providers.FirstOrDefault(p => string.Equals(p.ContentProviderId, id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Hands the provider's new state on to its admin panels, on their own threads.</summary>
        public void ContentProviderUpdated(IContentProvider provider)
        {
            List<IContentProviderAdminControl> controls;
            lock (m_adminControls)
                controls = m_adminControls.Where(c => c.IsContentProvider(provider)).ToList();
            foreach (IContentProviderAdminControl control in controls)
            {
                IContentProviderAdminControl target = control;
                ((DispatcherObject)target).Dispatcher.BeginInvoke(new Action(() => target.Update(new ContentProviderAndChildContianer(provider))));
            }
        }

        public void PingContentProviderInAdminList(IContentProvider provider)
        {
            provider.Ping(provider, result => ContentProviderUpdated(provider));
            ContentProviderUpdated(provider);
        }

        /// <summary>The watch service of the machine, if it is this one.</summary>
        public VDrive GetVDriveInAdminList(string machineName)
        {
            VDriveResult result = GetVDrive(machineName, false);
            return result.Success ? new VDrive(result.VDrive) : null;
        }

        public VDriveResult GetVDrive(string machineName, bool refresh)
        {
            VDriveService local = VDriveService.Local;
            bool found = string.Equals(machineName, local.Configuration.MachineName, StringComparison.OrdinalIgnoreCase);
            return new VDriveResult { Success = found, VDrive = found ? local : null };
        }

        public VDriveConfig GetVDriveConfiguration(VDriveService vdrive, bool refresh)
        {
            lock (m_vdriveConfigs)
            {
                VDriveConfig config;
                if (refresh || !m_vdriveConfigs.TryGetValue(vdrive.Configuration.MachineName, out config))
                    m_vdriveConfigs[vdrive.Configuration.MachineName] = config = new VDriveConfig(vdrive.Configuration, vdrive);
                return config;
            }
        }

        public void SetVDriveConfiguration(VDriveConfig config)
        {
            lock (m_vdriveConfigs)
                m_vdriveConfigs[config.MachineName] = config;
        }

        /// <summary>Watches the folder by this machine's watch service.</summary>
        public void ManageVDriveFolder(string path, string description, string comment)
        {
            VDriveService.Local.Manage(path);
        }

        public void ManageVDriveFolderAsync(VDriveService vdrive, string path, string description, string comment)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    vdrive.Manage(path);
                }
                catch (Exception ex)
                {
                    Connect.Client.Utilities.ClientLog.LogException(ex);
                }
            });
        }

        public void UnManageVDriveFolder(string path)
        {
            VDriveService.Local.Unmanage(path);
        }

        public class VDriveResult
        {
            public bool Success { get; set; }
            public VDriveService VDrive { get; set; }
        }
    }
}

namespace ContentProviderViewModel.Currency
{
    public enum ConnectionStatus { Online, Offline, InvalidProvider }

    /// <summary>A provider in the host's list of providers, as the host and the provider call it.</summary>
    public interface IContentProvider
    {
        string ContentProviderId { get; }
        string Name { get; }
        string FriendlyName { get; }
        bool IsConnecting { get; set; }
        ConnectionStatus ConnectionStatus { get; set; }
        Exception ConnectionException { get; set; }
        bool ConnectionSourceLocated { get; set; }
        bool InitialPingCompleted { get; set; }
        string AdminControlClassName { get; }
        ContentProviderPingResult Ping();
        void Ping(IContentProvider cProv, Action<ContentProviderPingResult> pingResultAction);
    }

    public interface IContentProviderContainer
    {
    }

    public interface IContentProviderAdminControl
    {
        void Update(ContentProviderAndChildContianer data);
        bool IsContentProvider(IContentProvider cProv);
    }

    public class ContentProviderAndChildContianer
    {
        public ContentProviderAndChildContianer(IContentProvider provider)
        {
            Provider = provider;
        }

        public IContentProvider Provider { get; private set; }
    }

    public class ContentProviderPingResult
    {
        public ContentProviderPingResult(bool success, Exception exception, IContentProvider provider, int elapsedMillSecs)
        {
            Success = success;
            Exception = exception;
            ContentProvider = provider;
            ElapsedMillSecs = elapsedMillSecs;
        }

        public bool Success { get; private set; }
        public Exception Exception { get; private set; }
        public IContentProvider ContentProvider { get; private set; }
        public int ElapsedMillSecs { get; private set; }
    }

    /// <summary>A watch service's configuration as the host keeps it.</summary>
    public class VDriveConfig
    {
        public VDriveConfig(VDriveConfiguration config, VDriveService vdrive)
        {
            MachineName = config.MachineName;
            Name = config.Name;
            Access = config.Access;
            lock (config)
                ManagedLocations = new List<ManagedLocation>(config.ManagedLocations);
        }

        public string MachineName { get; private set; }
        public string Name { get; private set; }
        public ExcutionAccess Access { get; private set; }
        public List<ManagedLocation> ManagedLocations { get; private set; }
    }

    /// <summary>Holds the service (its VDrive, a member C# allows only by inheritance in a class of that name).</summary>
    public class VDriveBase
    {
        public VDriveService VDrive { get; protected set; }
    }

    /// <summary>A watch service in the host's list, with its name and icons.</summary>
    public class VDrive : VDriveBase
    {
        public VDrive(VDriveService vdrive)
        {
            VDrive = vdrive;
        }

        public static string GetName(string name, string machineName)
        {
            return string.Format("{0} ({1})", name, machineName);
        }

        public static Bitmap GetIcon_16(ExcutionAccess access)
        {
            return MakeIcon(access == ExcutionAccess.Public ? Color.SteelBlue : Color.SeaGreen, false);
        }

        public static Bitmap GetChildIcon_16(ExcutionAccess access)
        {
            return MakeIcon(access == ExcutionAccess.Public ? Color.SteelBlue : Color.SeaGreen, true);
        }

        private static Bitmap MakeIcon(Color color, bool folder)
        {
            var bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                if (folder)
                    graphics.FillRectangle(Brushes.Goldenrod, 1, 4, 14, 10);
                graphics.FillEllipse(brush, folder ? 8 : 2, folder ? 8 : 2, folder ? 7 : 12, folder ? 7 : 12);
            }
            return bitmap;
        }
    }
}

namespace ContentProviderViewModel.Controls
{
    /// <summary>The turning busy image, under the older host's name.</summary>
    public class AnimatedImage : Connect.Client.ClientUI.Controls.AnimatedImage
    {
    }

    public class ManageProviderAddFailureDetailControl
    {
        public enum SourceTypeEnum { LibertyVD }
    }

    /// <summary>A provider's connection failure: its message and a retry button; or a connecting note.</summary>
    public class ManagedProviderConnectionFailureControl : UserControl
    {
        private readonly TextBlock m_message = new TextBlock { TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
        private readonly Button m_retry = new Button { Content = "Retry", Margin = new Thickness(6, 0, 0, 0), MinWidth = 60 };
        private Func<bool> m_retryFunction;

        public ManagedProviderConnectionFailureControl()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(m_retry, Dock.Right);
            panel.Children.Add(m_retry);
            panel.Children.Add(m_message);
            Content = panel;
            m_retry.Click += delegate
            {
                if (m_retryFunction != null && m_retryFunction())
                    EnterConnectingMode();
            };
        }

        public void SetRetryFunction(Func<bool> retryFunction)
        {
            m_retryFunction = retryFunction;
        }

        public void EnterConnectingMode()
        {
            m_message.Text = "Connecting...";
            m_message.ToolTip = null;
            m_retry.Visibility = Visibility.Collapsed;
        }

        public void SetData(string message, Exception exception, string source, ManageProviderAddFailureDetailControl.SourceTypeEnum sourceType, bool canRetry)
        {
            m_message.Text = message;
            m_message.ToolTip = exception == null ? source : source + Environment.NewLine + exception.Message;
            m_retry.Visibility = canRetry ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}

namespace ContentProviderViewModel.Utils
{
    /// <summary>Shows the cursor over the whole application until disposed.</summary>
    public class OverrideCursor : IDisposable
    {
        private readonly Cursor m_previous;

        public OverrideCursor(Cursor cursor)
        {
            m_previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = m_previous;
        }
    }

    /// <summary>The host's keeper of a window's size; here it keeps nothing.</summary>
    public class WindowsSettings
    {
        public enum WindowsSettingsEnum { Width }

        public WindowsSettings(Window window, WindowsSettingsEnum settings)
        {
        }
    }
}
