/*
 * Holds a list of links narrowed to supported files, the current selection and groups of file
 * commands, and turns those groups into menu entries. CalcCommandAvailability checks the commands
 * against SelectedLinks, so a selection must be set first. The selection properties go through the
 * base class's ChangeProperty. The remaining properties read and write straight through to
 * SelectedLink.
 */
using Connect.Client.ClientContract;
using Connect.Client.ClientFramework.Currency.Interfaces;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Connect.Client.SeekIntegration.ViewModels
{
    internal class SeekFileViewModel : NotifyPropertyChangedAbstractBase
    {
        #region Public Fields

        /// <summary>
        /// Set only by the two-argument constructor and left null by the other one.
        /// </summary>
        internal IContentExplorerProviderApplication ContentExplorerApp;


        /// <summary>
        /// Each inner list is one command group, and ToMenuItems separates groups with a Separator.
        /// </summary>
        public List<List<IClientCommand>> Commands { get; private set; } 

        public List<Link> CurrentLinks { get; set; }

        #endregion

        #region Constructor

        public SeekFileViewModel(List<Link> links, IContentExplorerProviderApplication app)
        {
            this.ContentExplorerApp = app;
            // CurrentLinks holds the filtered result that FileUtils returns, not the links
            // argument itself.
            CurrentLinks = FileUtils.GetSupportedFiles(links);

            // The command groups for the file key are fetched once here and are not refreshed
            // later.
            Commands = ContentExplorerApp.CommandManager.GetCommands("connect.filesystem.file");
        }

        public SeekFileViewModel(List<Link> links)
        {
            CurrentLinks = FileUtils.GetSupportedFiles(links);
            // With no application there are no groups, so UIMenuItems is empty and
            // CalcCommandAvailability returns false.
            Commands = new List<List<IClientCommand>>();
        }

        #endregion Constructor

        #region Command Logic

        /// <summary>
        /// Returns false for a null or empty selection before any command is asked. Otherwise it
        /// passes the whole selection to every command's CanExecute and then returns true whenever
        /// at least one group exists.
        /// </summary>
        public bool CalcCommandAvailability()
        {
            // If nothing is selected, indicate that commands are not available
            if (SelectedLinks == null || SelectedLinks.Count == 0) return false;

            foreach (List<IClientCommand> list in Commands)
                UpdateCommandEnabledState(list);

            // The outcome here ignores the values CanExecute returns: a single empty group still
            // gives true.
            if (Commands.Count == 0)
                return false;
            return true;
        }

        private void UpdateCommandEnabledState(List<IClientCommand> commands)
        {
            foreach (IClientCommand command in commands)
                command.CanExecute(SelectedLinks);
        }

        /// <summary>
        /// Gets UI Menu Items (MenuItems and Separators) that should be included in the menu
        /// for the current selection.
        /// </summary>
        public ObservableCollection<object> UIMenuItems
        {
            get
            {
                // A new collection is built on every read, so each get returns a separate object.
                return ToMenuItems(Commands);
            }
        }

        /// <summary>
        /// The commands of each list as menu items, a separator between two lists.
        /// </summary>
        internal static ObservableCollection<object> ToMenuItems(List<List<IClientCommand>> commands)
        {
                ObservableCollection<object> menuItems = new ObservableCollection<object>();
                bool first = true;
                bool itemAdded = false;
                // Example: the groups [A,B], [] and [C] give A, B, Separator, C, and the empty
                // middle group adds nothing else.
                foreach (List<IClientCommand> list in commands)
                {
                    if (!first && itemAdded) // Don't need a separator before the first or after the last
                        menuItems.Add(new Separator());
                    // The reset means the next separator depends only on whether this group added
                    // a command.
                    itemAdded = false;
                    foreach (IClientCommand command in list)
                    {
                        menuItems.Add(command);
                        itemAdded = true; // A menu item was added
                    }
                    first = false;
                }
                return menuItems;
        }

        #endregion Command Logic

        #region Properties

        public const string SelectedLinkPropertyName = "SelectedLink";
        private Link m_selectedLink;
        public Link SelectedLink
        {
            get
            {
                return m_selectedLink;
            }

            set 
            {
                // ChangeProperty gets the name constant plus the field and new value by reference,
                // so the base class decides how the field is stored.
                ChangeProperty<Link>(SelectedLinkPropertyName, ref m_selectedLink, ref value);
            }
        }

        public const string SelectedLinksPropertyName = "SelectedLinks";
        /// <summary>
        /// Starts as an empty list, so CalcCommandAvailability returns false until a selection is
        /// assigned, and assigning null gives false as well.
        /// </summary>
        private List<Link> m_selectedLinks = new List<Link>();
        public List<Link> SelectedLinks
        {
            get
            {
                return m_selectedLinks;
            }

            set 
            {
                ChangeProperty<List<Link>>(SelectedLinksPropertyName, ref m_selectedLinks, ref value);
            }
        }

        /// <summary>
        /// This property and the ones after it dereference SelectedLink, which starts null, so a
        /// link must be selected before any of them is read or set. Setters write into that Link
        /// object and raise no change of their own here.
        /// </summary>
        public string Href
        {
            get
            {
                return SelectedLink.Href;
            }
            set
            {
                SelectedLink.Href = value;
            }
        }

        public string Rel
        {
            get
            {
                return SelectedLink.Rel;
            }
            set
            {
                SelectedLink.Rel = value;
            }
        }

        public string Type
        {
            get
            {
                return SelectedLink.Type;
            }
            set
            {
                SelectedLink.Type = value;
            }
        }

        public string DisplayType
        {
            get
            {
                return SelectedLink.DisplayType;
            }
            set
            {
                SelectedLink.DisplayType = value;
            }
        }

        public long Size
        {
            get
            {
                return SelectedLink.Size;
            }
            set
            {
                SelectedLink.Size = value;
            }
        }

        public string Title
        {
            get
            {
                return SelectedLink.Title;
            }
            set
            {
                SelectedLink.Title = value;
            }
        }

        public string Product
        {
            get
            {
                return SelectedLink.Product;
            }
            set
            {
                SelectedLink.Product = value;
            }
        }

        public string ThumbnailFile
        {
            get
            {
                return SelectedLink.ThumbnailFile;
            }
            set
            {
                SelectedLink.ThumbnailFile = value;
            }
        }

        /// <summary>
        /// This is the selected link's own Links list, separate from CurrentLinks.
        /// </summary>
        public List<Link> Links
        {
            get
            {
                return SelectedLink.Links;
            }
            set
            {
                SelectedLink.Links = value;
            }
        }
        #endregion
    }
}
