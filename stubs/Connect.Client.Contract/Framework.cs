// Stand-in for the desktop client host's provider framework (assembly Connect.Client.Contract), which
// can't be had here: the provider contract, commands, entities, settings and the application object,
// written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Connect.Client.ClientContract.ViewModels;
using Connect.Client.ClientFramework.Currency.Consts;
using Connect.Client.ClientFramework.Currency.Entities;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
using Connect.Client.ProviderFramework.Currency.Interfaces;

namespace Connect.Client.ClientFramework.Currency.Consts
{
    public enum CommandGroup { Primary, Secondary }

    public enum SettingScope { User, Machine }
}

namespace Connect.Client.ClientFramework.Currency.Entities
{
    public interface IProperty
    {
        string Name { get; }
        string Value { get; }
    }

    public interface IEntity
    {
        List<IProperty> Properties { get; }
    }

    public class Property : IProperty
    {
        public Property(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class Entity : IEntity
    {
        public Entity(List<IProperty> properties)
        {
            Properties = properties;
        }

        public Entity(IEntity entity) : this(new List<IProperty>(entity.Properties))
        {
        }

        public List<IProperty> Properties { get; private set; }

        public string GetPropertyStringValue(string name)
        {
            IProperty property = Properties.FirstOrDefault(p => p.Name == name);
            return property == null ? null : property.Value;
        }
    }

    public static class SystemPropertyNames
    {
        public const string EntityClass = "system.entityclass";
        public const string EntitySubClass = "system.entitysubclass";
        public const string FileSystemFullPath = "filesystem.fullpath";
        public const string FileSystemEntityName = "filesystem.entityname";
    }
}

namespace Connect.Client.ClientFramework.Currency.Interfaces
{
    /// <summary>A command as the host lists it in a menu.</summary>
    public interface IClientCommand
    {
        string DisplayName { get; }
        bool IsEnabled { get; }
        bool CanExecute(object parameter);
        void Execute(object parameter);
    }

    /// <summary>Marks a provider command that the host's explorer may run.</summary>
    public interface IContentExplorerCommand
    {
    }
}

namespace Connect.Client.ProviderFramework.Currency.Interfaces
{
    public interface IProviderCommand
    {
        bool CanExecute(object parameter);
        void Execute(object parameter);
        string DisplayName { get; }
        string EntityClass { get; }
        string EntitySubClass { get; }
    }

    public interface IConfigurationView
    {
        Control Control { get; }
        void ApplyChanges();
    }

    public interface IResultsView
    {
        Control Control { get; }
    }

    public interface IStatusView
    {
        Control Control { get; }
    }

    public interface IViewOptionsView
    {
        Control Control { get; }
        void NextOption();
    }

    public interface IFilterView
    {
    }

    /// <summary>A content provider as the host drives it.</summary>
    public interface IProvider : INotifyPropertyChanged
    {
        string Name { get; }
        string TypeName { get; }
        System.Windows.Media.ImageSource ProviderIcon { get; }
        void InitializeUsingSettings(IContentExplorerProviderApplication app);
        void InitializeNew(IContentExplorerProviderApplication app, out bool wasCancelled);
        void Uninitialize();
        void Activate();
        void Deactivate();
        void DoSearch(string searchString);
        void CancelSearch();
        void NavigateToRoot();
        bool IsSearching { get; }
        string LastSearchString { get; }
        IEntity ConvertToEntity(object providerObject);
        void PhysicalizeEntity(IEntity entity, out bool wasCancelled);
        IConfigurationView ConfigurationView { get; }
        IResultsView ResultsView { get; }
        IFilterView FilterView { get; }
        IViewOptionsView ViewOptionsView { get; }
        IStatusView StatusView { get; }
        ObservableCollection<IBreadcrumb> Breadcrumbs { get; }
        void NavigateTo(IBreadcrumb breadcrumb);
        string CurrentSearchScopeName { get; set; }
    }
}

namespace Connect.Client.ProviderFramework.Currency.FrameworkInterfaces
{
    public interface ISettingsManager
    {
        string ExpandReplacementVariables(string value);
        string GetValue(SettingScope scope, string key);
        void SetValue(SettingScope scope, string key, string value);
    }

    public interface ICommandManager
    {
        void AddProviderCommand(IProviderCommand command, bool isDefault, CommandGroup group);
        List<List<IClientCommand>> GetCommands(string entityClass);
        IClientCommand GetDefaultCommand(string entityClass);
        void PromoteWellKnownHostCommandToDefault(string entityClass, string entitySubClass, string commandName);
        void RemoveProvider();
        bool CanDrag(object providerObject);
        void DoDrag(object providerObject);
    }

    /// <summary>What the host hands a provider: its settings, its commands and its history.</summary>
    public interface IContentExplorerProviderApplication
    {
        ISettingsManager SettingsManager { get; }
        ICommandManager CommandManager { get; }
        void RecordHistory();
    }
}
