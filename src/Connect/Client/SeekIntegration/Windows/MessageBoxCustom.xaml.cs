using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using static Connect.Client.Utilities.AppHelper;

namespace Connect.Client.SeekIntegration.Windows
{
    /// <summary>
    /// Custom Connect MessageBox
    /// </summary>
    public partial class MessageBoxCustom : Window
    {
        #region Import

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        #endregion

        #region Private Constants

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        #endregion

        #region Public Methods

        /// <summary>
        /// Allows to set a custom message control
        /// </summary>
        /// <param name="customControl">Control to replace the message body</param>
        public void SetCustomControl(Control customControl)
        {
            // Make the custom control available in the MessageBoxCustom
            CustomControl.Content = customControl;
            CustomControl.Visibility = customControl == null ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Custom Connect MessageBox that stays on top of the parent window
        /// </summary>
        /// <param name="owner">Owning Window representing the parent</param>
        /// <param name="title">Title of this MessageBox</param>
        /// <param name="message">Message being displayed</param>
        /// <param name="displayIconType">Type of icon to display</param>
        /// <param name="linkData">Optional link to be displayed</param>
        /// <param name="icon">Optional new Icon for this window</param>
        public MessageBoxCustom(Window owner, string title, string message, ImageTypeEnum displayIconType,
            CallbackLink linkData, ImageSource icon)
        {
            InitializeComponent();
            this.Owner = owner;
            this.Title = title;
            if (icon != null)
            {
                this.Icon = icon;
            }

            MessageText.Text = message;

            // Check which image is being displayed
            if (displayIconType == ImageTypeEnum.Error)
            {
                MessageImage_Error.Visibility = Visibility.Visible;
            }
            else if (displayIconType == ImageTypeEnum.Warning)
            {
                MessageImage_Warn.Visibility = Visibility.Visible;
            }
            else if (displayIconType == ImageTypeEnum.Info)
            {
                MessageImage_Info.Visibility = Visibility.Visible;
            }

            // Validate link data to display
            if (linkData != null)
            {
                // Check that link has an action specified
                m_callbackAction = linkData.Action;
                if (m_callbackAction != null)
                {
                    // Show and setup clickable hyperlink
                    m_callbackParamObject = linkData.ActionParam;
                    CallbackTextBlock.Visibility = Visibility.Visible;
                    CallbackHyperLink.Inlines.Clear();
                    CallbackHyperLink.Inlines.Add(linkData.LinkName);
                }
            }

            this.KeyDown += MessageBoxCustom_KeyDown;
        }

        #endregion

        #region Protected Methods

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            var hwnd = new WindowInteropHelper(this).Handle;
            var exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }

        #endregion

        #region Private Methods

        private void MessageBoxCustom_KeyDown(object sender, KeyEventArgs e)
        {
            // Allow ctrl + c to copy contents to clipboard
            if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.C))
            {
                Clipboard.SetText(MessageText.Text);
                return;
            }
            switch (e.Key)
            {
                case Key.Escape:
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Hides this message box if its displayed
        /// </summary>
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Invokes the callback action of the link
        /// </summary>
        private void CallbackLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_callbackAction != null)
                {
                    m_callbackAction(this, m_callbackParamObject);
                }
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.Invoke(ex);
            }
        }

        #endregion

        #region Public Classes

        public class CallbackLink
        {
            public CallbackLink(string linkName, Action<MessageBoxCustom, object> callbackAction, object callbackParam)
            {
                LinkName = linkName;
                Action = callbackAction;
                ActionParam = callbackParam;
            }

            public Action<MessageBoxCustom, object> Action { get; private set; }
            public string LinkName { get; private set; }
            public object ActionParam { get; private set; }
        }

        #endregion

        public enum ImageTypeEnum
        {
            None,
            Error,
            Warning,
            Info
        }

        #region Private Data

        private Action<MessageBoxCustom, object> m_callbackAction;
        private object m_callbackParamObject;

        #endregion
    }
}
