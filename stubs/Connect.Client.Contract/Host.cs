// Stand-in for the desktop client host's application object and services (assembly
// Connect.Client.Contract), which can't be had here: settings kept in a small per-user file, the
// command manager, error handling, HTTP requests, background work and the download dialog.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Connect.Client.ClientFramework.Currency.Consts;
using Connect.Client.ClientFramework.Currency.Entities;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
using Connect.Client.ProviderFramework.Currency.Interfaces;
using Connect.Client.Utilities;

namespace Connect.Client.ProviderFramework
{
    /// <summary>The application object the host hands to a provider.</summary>
    public class ProviderApplication : IContentExplorerProviderApplication
    {
        public ProviderApplication(string settingsFile)
        {
            SettingsManager = new SettingsManager(settingsFile);
            CommandManager = new CommandManager(this);
        }

        /// <summary>The provider the host has loaded; the host's own commands call it.</summary>
        public IProvider Provider { get; set; }

        public ISettingsManager SettingsManager { get; private set; }
        public ICommandManager CommandManager { get; private set; }

        /// <summary>Raised when the provider asks the host to record a history step.</summary>
        public event EventHandler HistoryRecorded;

        public void RecordHistory()
        {
            EventHandler handler = HistoryRecorded;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class SettingsManager : ISettingsManager
    {
        private readonly string m_file;

        public SettingsManager(string file)
        {
            m_file = file;
        }

        /// <summary>Replaces each %NAME% by the environment variable or special folder of that name.</summary>
        public string ExpandReplacementVariables(string value)
        {
            return Regex.Replace(value, "%([^%]+)%", m =>
            {
                string name = m.Groups[1].Value;
                string found = Environment.GetEnvironmentVariable(name);
                Environment.SpecialFolder folder;
                if (string.IsNullOrEmpty(found) && string.Equals(name, "TEMP", StringComparison.OrdinalIgnoreCase))
                    found = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
                else if (string.IsNullOrEmpty(found) && Enum.TryParse(name == "APPDATA" ? "ApplicationData" : name, true, out folder))
                    found = Environment.GetFolderPath(folder);
                return string.IsNullOrEmpty(found) ? name : found;
            });
        }

        public string GetValue(SettingScope scope, string key)
        {
            XElement setting = Find(Load(), scope, key);
            return setting == null ? null : setting.Value;
        }

        public void SetValue(SettingScope scope, string key, string value)
        {
            XElement settings = Load();
            XElement setting = Find(settings, scope, key);
            if (setting == null)
                settings.Add(setting = new XElement("Setting", new XAttribute("Scope", scope), new XAttribute("Key", key)));
            setting.Value = value ?? string.Empty;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_file)));
            settings.Save(m_file);
        }

        private XElement Load()
        {
            return File.Exists(m_file) ? XElement.Load(m_file) : new XElement("Settings");
        }

        private static XElement Find(XElement settings, SettingScope scope, string key)
        {
            return settings.Elements("Setting").FirstOrDefault(s => (string)s.Attribute("Scope") == scope.ToString() && (string)s.Attribute("Key") == key);
        }
    }

    /// <summary>A provider command as a menu item, enabled by its last CanExecute.</summary>
    public class ClientCommand : IClientCommand, INotifyPropertyChanged
    {
        private readonly Func<object, bool> m_canExecute;
        private readonly Action<object> m_execute;
        private bool m_isEnabled = true;

        public ClientCommand(string displayName, Func<object, bool> canExecute, Action<object> execute)
        {
            DisplayName = displayName;
            m_canExecute = canExecute;
            m_execute = execute;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName { get; private set; }

        public bool IsEnabled
        {
            get { return m_isEnabled; }
        }

        public bool CanExecute(object parameter)
        {
            bool enabled = m_canExecute(parameter);
            if (enabled != m_isEnabled)
            {
                m_isEnabled = enabled;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
            }
            return enabled;
        }

        public void Execute(object parameter)
        {
            m_execute(parameter);
        }
    }

    /// <summary>
    /// Keeps the commands per entity class, primary ones before secondary ones. The host's
    /// well-known "Open" command downloads a provider's file (ConvertToEntity, PhysicalizeEntity)
    /// and opens it.
    /// </summary>
    public class CommandManager : ICommandManager
    {
        public const string OpenCommandName = "Open";
        private readonly ProviderApplication m_app;
        private readonly List<Tuple<IProviderCommand, bool, CommandGroup>> m_commands = new List<Tuple<IProviderCommand, bool, CommandGroup>>();
        private readonly Dictionary<string, IClientCommand> m_promoted = new Dictionary<string, IClientCommand>();

        public CommandManager(ProviderApplication app)
        {
            m_app = app;
        }

        public void AddProviderCommand(IProviderCommand command, bool isDefault, CommandGroup group)
        {
            m_commands.Add(Tuple.Create(command, isDefault, group));
        }

        public List<List<IClientCommand>> GetCommands(string entityClass)
        {
            var lists = new List<List<IClientCommand>>();
            foreach (CommandGroup group in Enum.GetValues(typeof(CommandGroup)))
            {
                List<IClientCommand> list = m_commands.Where(c => c.Item1.EntityClass == entityClass && c.Item3 == group).Select(c => Wrap(c.Item1)).ToList();
                if (group == CommandGroup.Primary && m_promoted.ContainsKey(entityClass))
                    list.Insert(0, m_promoted[entityClass]);
                if (list.Count > 0)
                    lists.Add(list);
            }
            return lists;
        }

        public IClientCommand GetDefaultCommand(string entityClass)
        {
            if (m_promoted.ContainsKey(entityClass))
                return m_promoted[entityClass];
            Tuple<IProviderCommand, bool, CommandGroup> found = m_commands.FirstOrDefault(c => c.Item1.EntityClass == entityClass && c.Item2);
            return found == null ? null : Wrap(found.Item1);
        }

        public void PromoteWellKnownHostCommandToDefault(string entityClass, string entitySubClass, string commandName)
        {
            if (commandName == OpenCommandName)
                m_promoted[entityClass] = new ClientCommand(commandName, o => m_app.Provider != null, o => Open(o));
        }

        public void RemoveProvider()
        {
            m_commands.Clear();
            m_promoted.Clear();
        }

        public bool CanDrag(object providerObject)
        {
            return m_app.Provider != null && providerObject != null;
        }

        public void DoDrag(object providerObject)
        {
            string path = Physicalize(providerObject);
            if (path != null && Application.Current != null && Application.Current.MainWindow != null)
                DragDrop.DoDragDrop(Application.Current.MainWindow, new DataObject(DataFormats.FileDrop, new[] { path }), DragDropEffects.Copy);
        }

        private void Open(object providerObject)
        {
            string path = Physicalize(providerObject);
            if (path != null)
                Process.Start(path);
        }

        private string Physicalize(object providerObject)
        {
            bool cancelled;
            var entity = new Entity(m_app.Provider.ConvertToEntity(providerObject));
            m_app.Provider.PhysicalizeEntity(entity, out cancelled);
            return cancelled ? null : entity.GetPropertyStringValue(SystemPropertyNames.FileSystemFullPath);
        }

        private static IClientCommand Wrap(IProviderCommand command)
        {
            return new ClientCommand(command.DisplayName, command.CanExecute, command.Execute);
        }
    }

    /// <summary>The host's application-wide services.</summary>
    public static class ContentExplorerSharedApplication
    {
        static ContentExplorerSharedApplication()
        {
            HostApplication = new HostApplicationInfo();
        }

        public static HostApplicationInfo HostApplication { get; private set; }

        /// <summary>Logs the error and shows its message.</summary>
        public static void HandleException(Exception ex)
        {
            ClientLog.LogException(ex);
            if (Application.Current != null)
                MessageBox.Show(ex.Message);
        }
    }

    public class HostApplicationInfo
    {
        public HostApplicationInfo()
        {
            Signature = "connect-host";
        }

        /// <summary>Shows a message in the host's status line; null while the host shows none.</summary>
        public Action<string> SendStatusMessageToHost { get; set; }

        public string Signature { get; set; }
    }

    /// <summary>The host's HTTP GET.</summary>
    public static class HttpRequestUtil
    {
        public static WebResponse Request(string url)
        {
            var request = WebRequest.Create(url);
            request.Method = "GET";
            return request.GetResponse();
        }
    }
}

namespace Connect.Client.Utilities
{
    public static class ClientLog
    {
        public static void LogException(Exception ex)
        {
            Trace.TraceError(ex.ToString());
        }
    }

    public static class AppHelper
    {
        /// <summary>The host's last-chance handler: logs the error and shows its message.</summary>
        public static Action<Exception> GlobalExceptionHandler = Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HandleException;

        /// <summary>The host application's signature (the older callers' name for HostApplication.Signature).</summary>
        public static string HostAppSignature
        {
            get { return Connect.Client.ProviderFramework.ContentExplorerSharedApplication.HostApplication.Signature; }
        }

        /// <summary>Whether the host offers the catalogue provider; this host does.</summary>
        public static bool SupportsSeek()
        {
            return true;
        }
    }

    /// <summary>The host's HTTP GET under the name the older callers import; hands on to the provider framework's.</summary>
    public static class HttpRequestUtil
    {
        public static WebResponse Request(string url)
        {
            return Connect.Client.ProviderFramework.HttpRequestUtil.Request(url);
        }
    }
}

namespace Connect.Shared.ResourcesAndLocale
{
    public static class ApplicationCulture
    {
        public static string CurrentUICulture
        {
            get { return CultureInfo.CurrentUICulture.Name.Length == 0 ? "en-US" : CultureInfo.CurrentUICulture.Name; }
        }
    }

    /// <summary>
    /// A background worker that carries the caller's culture to the work thread; as any
    /// BackgroundWorker, its completion comes back on the thread that started it.
    /// </summary>
    public class LocaleAwareBackgroundWorker : BackgroundWorker
    {
        private CultureInfo m_culture;
        private CultureInfo m_uiCulture;

        public new void RunWorkerAsync()
        {
            RunWorkerAsync(null);
        }

        public new void RunWorkerAsync(object argument)
        {
            m_culture = CultureInfo.CurrentCulture;
            m_uiCulture = CultureInfo.CurrentUICulture;
            base.RunWorkerAsync(argument);
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = m_culture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_uiCulture;
            base.OnDoWork(e);
        }
    }
}
