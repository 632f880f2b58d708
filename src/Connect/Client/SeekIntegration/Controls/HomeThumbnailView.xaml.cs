/*
 * Connects the elements declared in the view's markup to its fields and event handlers.
 * InitializeComponent loads the compiled markup once, guarded by _contentLoaded. While loading,
 * WPF calls IComponentConnector.Connect once for each numbered named or event-bearing element and
 * IStyleConnector.Connect for the event setter inside a style. Each connection id must match the
 * number the markup assigns to that element.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
namespace Connect.Client.SeekIntegration.Controls
{
  public partial class HomeThumbnailView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Internal. Popoulated by InitializeComponent."), System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal System.Windows.Controls.Grid ResultsListGrid;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Internal. Popoulated by InitializeComponent."), System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal System.Windows.Controls.Border ResultsListBorder;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Internal. Popoulated by InitializeComponent."), System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal System.Windows.Controls.ListBox MainListBox;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Internal. Popoulated by InitializeComponent."), System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal Connect.Client.SeekIntegration.Controls.ViewOnSite ViewOnSiteControl;

    /// <summary>
    /// Set on the first InitializeComponent so later calls do not load the markup a second time.
    /// </summary>
    private bool _contentLoaded;
    [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
      {
        return;
      }
      this._contentLoaded = true;
      System.Uri resourceLocator = new System.Uri("/Connect.Client.Seek;component/controls/homethumbnailview.xaml", System.UriKind.Relative);
      System.Windows.Application.LoadComponent(this, resourceLocator);
    }
    [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
    {
      // Binds a handler named by string in the markup to this instance.
      return System.Delegate.CreateDelegate(delegateType, this, handler);
    }
    [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
      // Ids 1, 2, 4, 5 and 6 are handled here; id 3 belongs to the style connector below.
      switch (connectionId)
      {
        case 1:
          this.ResultsListGrid = (System.Windows.Controls.Grid)target;
          return;
        case 2:
          ((System.Windows.Controls.ContextMenu)target).AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new System.Windows.RoutedEventHandler(this.SeekHomeContextMenu_Click));
          return;
        case 4:
          this.ResultsListBorder = (System.Windows.Controls.Border)target;
          return;
        case 5:
          this.MainListBox = (System.Windows.Controls.ListBox)target;
          // Double-click, Enter and selection all reach the code-behind through these three
          // subscriptions.
          this.MainListBox.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.MainListBox_MouseDoubleClick);
          this.MainListBox.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.MainListBox_PreviewKeyDown);
          this.MainListBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.MainListBox_SelectionChanged);
          return;
        case 6:
          this.ViewOnSiteControl = (Connect.Client.SeekIntegration.Controls.ViewOnSite)target;
          return;
      }
      // Reached only for ids with no case above.
      this._contentLoaded = true;
    }
    [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
    {
      // Only the style with id 3 carries an event setter.
      if (connectionId != 3)
      {
        return;
      }
      System.Windows.EventSetter eventSetter = new System.Windows.EventSetter();
      // Placing ContextMenuOpening in a style setter attaches the handler to every element that
      // uses that style.
      eventSetter.Event = System.Windows.FrameworkElement.ContextMenuOpeningEvent;
      eventSetter.Handler = new System.Windows.Controls.ContextMenuEventHandler(this.SeekHomeContextMenu_ContextMenuOpening);
      ((System.Windows.Style)target).Setters.Add(eventSetter);
    }
  }
}
