// Stand-in for the older desktop client host's request layer (namespaces Connectivity.Request.*), which
// can't be had here: the requests the older provider sends about the internet and its download folder,
// answered on this machine, one local watch service ("VDrive") that keeps its watched folders in memory,
// and the host's command list.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Input;
using Connectivity.Request.Runtime;
using Connectivity.Request.VDrive.Currency;

namespace Connectivity.Request.Runtime
{
    public interface IRequest
    {
        object Tag { get; set; }
        void Execute();
    }
}

namespace Connectivity.Request.VDrive
{
    /// <summary>Runs requests now, or on a background worker with a callback on the caller's thread.</summary>
    public class VDriveRequestManager
    {
        private static readonly VDriveRequestManager s_instance = new VDriveRequestManager();

        public static VDriveRequestManager Instance { get { return s_instance; } }

        public void Execute(IRequest request)
        {
            request.Execute();
        }

        public void ExecuteAsync(IRequest request, Action<IRequest, Exception> completed)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += delegate { request.Execute(); };
            worker.RunWorkerCompleted += (s, e) => { if (completed != null) completed(request, e.Error); };
            worker.RunWorkerAsync();
        }
    }
}

namespace Connectivity.Request.VDrive.Currency
{
    public enum ManagedPathEnum { Managed, NotManaged }

    public enum UserFolderAccessEnum { None, Read, ReadWrite }

    public enum ExcutionAccess { Personal, Public }

    public class ManagedLocation : ICloneable
    {
        public string Name { get; set; }
        public string LocalPath { get; set; }
        public string ResolvedPathExcludingMapping { get; set; }
        public string ResolvedPathIncludingMapping { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class VDriveConfiguration
    {
        public string MachineName { get; set; }
        public string Name { get; set; }
        public ExcutionAccess Access { get; set; }
        public List<ManagedLocation> ManagedLocations { get; set; }
    }

    public class VDriveIPAddress
    {
        public bool IsLocalMachine { get; set; }
    }

    /// <summary>The watch service of this machine: a personal one whose watched folders are kept in memory.</summary>
    public class VDriveService
    {
        private static readonly VDriveService s_local = new VDriveService();

        private VDriveService()
        {
            Configuration = new VDriveConfiguration { MachineName = Environment.MachineName, Name = "Watched folders", Access = ExcutionAccess.Personal, ManagedLocations = new List<ManagedLocation>() };
        }

        public static VDriveService Local { get { return s_local; } }

        public VDriveConfiguration Configuration { get; private set; }

        public void Manage(string path)
        {
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
            if (!Directory.Exists(full))
                throw new DirectoryNotFoundException(full);
            lock (Configuration)
            {
                if (Find(full, Configuration.ManagedLocations) == null)
                    Configuration.ManagedLocations.Add(new ManagedLocation { Name = Path.GetFileName(full), LocalPath = full, ResolvedPathExcludingMapping = full, ResolvedPathIncludingMapping = full });
            }
        }

        public void Unmanage(string path)
        {
            lock (Configuration)
                Configuration.ManagedLocations.RemoveAll(l => Compare(l.LocalPath, path) == 0);
        }

        /// <summary>The watched folder that holds the path (the folder itself or one of its parents), else null.</summary>
        public static ManagedLocation Find(string path, IEnumerable<ManagedLocation> locations)
        {
            lock (s_local.Configuration)
                return locations == null ? null : locations.FirstOrDefault(l => Compare(path, l.LocalPath) >= 0);
        }

        /// <summary>0: the same folder; 1: the first lies under the second; 2: the second under the first; -1: neither.</summary>
        public static int Compare(string first, string second)
        {
            string a = Path.GetFullPath(first).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string b = Path.GetFullPath(second).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
                return 0;
            if (a.StartsWith(b, StringComparison.OrdinalIgnoreCase))
                return 1;
            return b.StartsWith(a, StringComparison.OrdinalIgnoreCase) ? 2 : -1;
        }
    }
}

namespace Connectivity.Request.VDrive.Request
{
    public abstract class RequestBase : IRequest
    {
        public object Tag { get; set; }
        public abstract void Execute();
    }

    /// <summary>Whether a network connection is up.</summary>
    public class IsInternetAccessibleRequest : RequestBase
    {
        public bool Result { get; private set; }

        public override void Execute()
        {
            Result = NetworkInterface.GetIsNetworkAvailable();
        }
    }

    /// <summary>Whether the folder exists and the current user can read and write in it.</summary>
    public class GetCurrentUserFolderAccessRequest : RequestBase
    {
        private readonly string m_path;

        public GetCurrentUserFolderAccessRequest(string path)
        {
            m_path = path;
            Result = new FolderAccessResult();
        }

        public FolderAccessResult Result { get; private set; }

        public override void Execute()
        {
            try
            {
                Result.PathExists = Directory.Exists(m_path);
                if (!Result.PathExists)
                    return;
                Directory.GetFileSystemEntries(m_path);
                Result.Access = UserFolderAccessEnum.Read;
                string probe = Path.Combine(m_path, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                Result.Access = UserFolderAccessEnum.ReadWrite;
            }
            catch (Exception ex)
            {
                Result.Exception = ex;
            }
        }

        public class FolderAccessResult
        {
            public Exception Exception { get; set; }
            public bool PathExists { get; set; }
            public UserFolderAccessEnum Access { get; set; }
        }
    }

    /// <summary>Whether the folder is watched by this machine's watch service.</summary>
    public class IsPathManagedRequest : RequestBase
    {
        private readonly string m_path;

        public IsPathManagedRequest(string path)
        {
            m_path = path;
            Result = new PathManagedResult();
        }

        public PathManagedResult Result { get; private set; }
        public VDriveService VDrive { get; private set; }
        public VDriveIPAddress VDriveIPAddress { get; private set; }

        public override void Execute()
        {
            try
            {
                Result.ValidPath = Directory.Exists(m_path);
                if (!Result.ValidPath)
                    return;
                VDrive = VDriveService.Local;
                VDriveIPAddress = new VDriveIPAddress { IsLocalMachine = true };
                Result.VDriveConfig = VDrive.Configuration;
                Result.VDriveHostName = VDrive.Configuration.MachineName;
                Result.ManagedLocation = VDriveService.Find(m_path, VDrive.Configuration.ManagedLocations);
                Result.ManagedPath = Result.ManagedLocation == null ? ManagedPathEnum.NotManaged : ManagedPathEnum.Managed;
            }
            catch (Exception ex)
            {
                Result.Exception = ex;
            }
        }

        public class PathManagedResult
        {
            public Exception Exception { get; set; }
            public bool ValidPath { get; set; }
            public VDriveConfiguration VDriveConfig { get; set; }
            public ManagedPathEnum? ManagedPath { get; set; }
            public string VDriveHostName { get; set; }
            public ManagedLocation ManagedLocation { get; set; }
        }
    }

    /// <summary>Whether the folder is one of, or lies under one of, the given watched folders.</summary>
    public class IsPathManagedInListRequest : RequestBase
    {
        private readonly string m_path;
        private readonly List<ManagedLocation> m_locations;

        public IsPathManagedInListRequest(string path, List<ManagedLocation> locations)
        {
            m_path = path;
            m_locations = locations;
            Result = new PathManagedInListResult();
        }

        public PathManagedInListResult Result { get; private set; }

        public override void Execute()
        {
            Result.ManagedLocation = VDriveService.Find(m_path, m_locations);
            Result.ManagedPathEnum = Result.ManagedLocation == null ? ManagedPathEnum.NotManaged : ManagedPathEnum.Managed;
        }

        public class PathManagedInListResult
        {
            public ManagedPathEnum? ManagedPathEnum { get; set; }
            public ManagedLocation ManagedLocation { get; set; }
        }
    }

    /// <summary>How two folders lie: the same folder, the first under the second, the second under the first, or apart.</summary>
    public class ResolveAndComparePathsRequest : RequestBase
    {
        private readonly string m_first;
        private readonly string m_second;

        public ResolveAndComparePathsRequest(string first, string second)
        {
            m_first = first;
            m_second = second;
        }

        public enum ResultEnum { Different, SamePathSizeDifferent, SamePathFirstBigger, SamePathSecondBigger }

        public ResultEnum Result { get; private set; }

        public override void Execute()
        {
            int compared = string.IsNullOrEmpty(m_first) || string.IsNullOrEmpty(m_second) ? -1 : VDriveService.Compare(m_first, m_second);
            Result = compared == 0 ? ResultEnum.SamePathSizeDifferent : compared == 1 ? ResultEnum.SamePathFirstBigger : compared == 2 ? ResultEnum.SamePathSecondBigger : ResultEnum.Different;
        }
    }
}

namespace Connectivity.Request.VDrive.Command
{
    /// <summary>A provider command as the host lists it in its menus; the menu shows its title.</summary>
    public class VDriveCommand : INotifyPropertyChanged
    {
        private readonly ICommand m_command;
        private bool m_menuEnabled = true;

        public VDriveCommand(ICommand command, string title, bool isDefault, bool beforeInsertSeparator)
        {
            m_command = command;
            Title = title;
            IsDefault = isDefault;
            BeforeInsertSeparator = beforeInsertSeparator;
        }

        public enum EntityTypeEnum { VDFile, VDFolder, File }

        public enum CommandAvailability { ListException }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; private set; }
        public bool IsDefault { get; private set; }
        public bool BeforeInsertSeparator { get; private set; }

        public bool MenuEnabled
        {
            get { return m_menuEnabled; }
            set
            {
                m_menuEnabled = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("MenuEnabled"));
            }
        }

        public bool CanExecute(object parameter)
        {
            return m_command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            m_command.Execute(parameter);
        }

        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>The host's commands per entity type.</summary>
    public class VDriveCommandMgr
    {
        private static readonly VDriveCommandMgr s_instance = new VDriveCommandMgr();
        private readonly Dictionary<VDriveCommand.EntityTypeEnum, List<VDriveCommand>> m_commands = new Dictionary<VDriveCommand.EntityTypeEnum, List<VDriveCommand>>();

        public static VDriveCommandMgr Instance { get { return s_instance; } }

        /// <summary>Drags a provider's file out of the host; set by the host, else null.</summary>
        public Action<object> DoFileDragDrop { get; set; }

        public void InsertCommand(ICommand command, VDriveCommand.EntityTypeEnum entityType, Guid providerId, string title,
            VDriveCommand.CommandAvailability availability, bool isDefault, bool beforeInsertSeparator)
        {
            if (!m_commands.ContainsKey(entityType))
                m_commands[entityType] = new List<VDriveCommand>();
            m_commands[entityType].Add(new VDriveCommand(command, title, isDefault, beforeInsertSeparator));
        }

        public List<VDriveCommand> GetCommands(VDriveCommand.EntityTypeEnum entityType, Guid providerId)
        {
            return m_commands.ContainsKey(entityType) ? new List<VDriveCommand>(m_commands[entityType]) : new List<VDriveCommand>();
        }

        public VDriveCommand GetDefaultCommand(VDriveCommand.EntityTypeEnum entityType)
        {
            return GetCommands(entityType, Guid.Empty).FirstOrDefault(c => c.IsDefault);
        }
    }
}
