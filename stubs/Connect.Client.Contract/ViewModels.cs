// Stand-in for the desktop client host's view models (assembly Connect.Client.Contract), which can't be
// had here: breadcrumbs, paging, search history, a lockable collection and downloads, as the plug-in calls them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace Connect.Client.ClientContract.ViewModels
{
    public interface IBreadcrumb
    {
        string Name { get; }
    }

    public class BreadcrumbData : IBreadcrumb
    {
        public BreadcrumbData(string name, string path, string displayName, object tag)
        {
            Name = name;
            Path = path;
            DisplayName = displayName;
            Tag = tag;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
        public string DisplayName { get; private set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class BreadcrumbPathChangedEventArgs : EventArgs
    {
        public BreadcrumbPathChangedEventArgs(BreadcrumbData breadcrumbData, bool reloadData, bool resetGlobalCfg)
        {
            BreadcrumbData = breadcrumbData;
            ReloadData = reloadData;
            ResetGlobalCfg = resetGlobalCfg;
        }

        public BreadcrumbData BreadcrumbData { get; private set; }
        public bool ReloadData { get; private set; }
        public bool ResetGlobalCfg { get; private set; }
    }

    /// <summary>The breadcrumb bar: a path of breadcrumbs; changing it raises BreadcrumbPathChanged.</summary>
    public class BreadcrumbNavigator
    {
        public BreadcrumbNavigator()
        {
            BreadcrumbCollection = new ObservableCollection<IBreadcrumb>();
        }

        public event EventHandler BreadcrumbPathChanged;

        public ObservableCollection<IBreadcrumb> BreadcrumbCollection { get; private set; }

        /// <summary>The last breadcrumb; setting one cuts the path back to it and browses there.</summary>
        public BreadcrumbData Current
        {
            get { return BreadcrumbCollection.Count == 0 ? null : BreadcrumbCollection[BreadcrumbCollection.Count - 1] as BreadcrumbData; }
            set
            {
                CutBackTo(value);
                OnPathChanged(value, true);
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool reloadData)
        {
            BreadcrumbCollection.Clear();
            OnPathChanged(null, reloadData);
        }

        /// <summary>Adds a breadcrumb to the path; one already in the path becomes its end.</summary>
        public void Append(BreadcrumbData breadcrumb)
        {
            CutBackTo(breadcrumb);
            OnPathChanged(breadcrumb, true);
        }

        private void CutBackTo(BreadcrumbData breadcrumb)
        {
            int index = BreadcrumbCollection.IndexOf(breadcrumb);
            if (breadcrumb != null && index < 0)
            {
                BreadcrumbCollection.Add(breadcrumb);
                return;
            }
            while (BreadcrumbCollection.Count > index + 1)
                BreadcrumbCollection.RemoveAt(BreadcrumbCollection.Count - 1);
        }

        private void OnPathChanged(BreadcrumbData breadcrumb, bool reloadData)
        {
            EventHandler handler = BreadcrumbPathChanged;
            if (handler != null)
                handler(this, new BreadcrumbPathChangedEventArgs(breadcrumb, reloadData, false));
        }
    }

    /// <summary>View model of the host's page navigator control.</summary>
    public class PageNavigator : NotifyPropertyChangedAbstractBase
    {
        private string m_currentPageDisplayInfo;
        private Action<int, bool> m_nextPageAction;
        private Action<int, bool> m_previousPageAction;

        public string CurrentPageDisplayInfo
        {
            get { return m_currentPageDisplayInfo; }
            set { ChangeProperty("CurrentPageDisplayInfo", ref m_currentPageDisplayInfo, ref value); }
        }

        public Action<int, bool> NextPageAction
        {
            get { return m_nextPageAction; }
            set { ChangeProperty("NextPageAction", ref m_nextPageAction, ref value); }
        }

        public Action<int, bool> PreviousPageAction
        {
            get { return m_previousPageAction; }
            set { ChangeProperty("PreviousPageAction", ref m_previousPageAction, ref value); }
        }
    }

    public class SearchHistoryItem
    {
        public string SearchString { get; set; }
        public List<IBreadcrumb> Breadcrumb { get; set; }
        public object Tag { get; set; }
    }

    public class SearchHistory : List<SearchHistoryItem>
    {
    }

    /// <summary>An observable collection whose change notifications can be held back while it is edited.</summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private int m_locks;

        public ObservableCollectionEx(IEnumerable<T> items) : base(items)
        {
        }

        public IDisposable CreateOnCollectionChangedLock()
        {
            return new CollectionLock(this);
        }

        public void ReplaceItem(T oldItem, T newItem)
        {
            int index = IndexOf(oldItem);
            if (index >= 0)
                this[index] = newItem;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (m_locks == 0)
                base.OnCollectionChanged(e);
        }

        private class CollectionLock : IDisposable
        {
            private ObservableCollectionEx<T> m_owner;

            public CollectionLock(ObservableCollectionEx<T> owner)
            {
                m_owner = owner;
                m_owner.m_locks++;
            }

            public void Dispose()
            {
                if (m_owner == null)
                    return;
                if (--m_owner.m_locks == 0)
                    m_owner.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                m_owner = null;
            }
        }
    }
}

namespace Connect.Client.ClientContract.ViewModels.DownloadProgress
{
    public class DownloadItem
    {
        public DownloadItem(string href, string path)
        {
            Href = href;
            Path = path;
        }

        public string Href { get; private set; }
        public string Path { get; private set; }
    }

    /// <summary>The host's download queue: downloads each item to its path in the background.</summary>
    public class DownloadProgress
    {
        private static readonly DownloadProgress s_instance = new DownloadProgress();

        public static DownloadProgress Instance { get { return s_instance; } }

        public void DownloadFiles(List<DownloadItem> items)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += delegate
            {
                foreach (DownloadItem item in items)
                {
                    try
                    {
                        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(item.Path));
                        using (var client = new WebClient())
                            client.DownloadFile(item.Href, item.Path);
                    }
                    catch (Exception ex)
                    {
                        Connect.Client.Utilities.ClientLog.LogException(ex);
                    }
                }
            };
            worker.RunWorkerAsync();
        }
    }
}
