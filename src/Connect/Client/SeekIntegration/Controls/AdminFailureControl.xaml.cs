/*
 * Shows either a connection-failure panel or a "connecting" panel, with an optional Retry button
 * and a link that shows the error details. SetData switches to the failure look and stores the
 * message and exception. EnterConnectingMode and a Retry click switch to the connecting look,
 * which hides the message box and the button. Retry visibility is computed from m_retryFunc when
 * SetData runs and again on Loaded, so SetRetryFunction has to be called before those points to
 * have any effect on the button. The details link reads the exception that SetData stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Connect.Client.ClientUI.Controls;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.Utilities;

namespace Connect.Client.SeekIntegration.Controls
{
    public partial class AdminFailureControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Never null, because SetData turns a null message into an empty string.
        /// </summary>
        private string m_connMess = String.Empty;
        private Dispatcher m_dispatcher;
        private Exception m_connEx;
        /// <summary>
        /// While this is null, Retry stays collapsed and a click does nothing; the bool the
        /// function returns is not read.
        /// </summary>
        private Func<bool> m_retryFunc;
        /// <summary>
        /// Set by EnterConnectingMode and cleared by SetData, so Loaded keeps Retry collapsed when
        /// connecting mode was entered before the control loaded.
        /// </summary>
        private bool m_enterConnectingMode;
        private string m_connectingText;

        public AdminFailureControl()
        {
            m_dispatcher = Dispatcher.CurrentDispatcher;
            InitializeComponent();
            // Default label for connecting mode; SetConnectingText replaces it.
            m_connectingText = Connect.Client.SeekIntegration.Resources.Resources.Connecting;
            this.Loaded += new RoutedEventHandler(AdminFailureControl_Loaded);
        }

        private void AdminFailureControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unlike SetData, this check ignores whether a message exists, so Retry can appear on
            // load with an empty message box.
            RetryButton.Visibility = (m_retryFunc == null) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            if (m_enterConnectingMode)
            {
                RetryButton.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public void SetRetryFunction(Func<bool> retryFunc)
        {
            m_retryFunc = retryFunc;
        }

        public void SetData(string connFailureMessage, Exception connEx, string sourceName, bool displayDiagnoseButton)
        {
            m_enterConnectingMode = false;
            m_connMess = String.IsNullOrEmpty(connFailureMessage) ? string.Empty : connFailureMessage;
            m_connEx = connEx;
            FailureMessageTextBox.Text = m_connMess;
            // Retry shows only when there is both a message and a retry function.
            RetryButton.Visibility = (String.IsNullOrEmpty(m_connMess) || m_retryFunc == null) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            ConnectingImage.Visibility = System.Windows.Visibility.Collapsed;
            ConnectionFailureImage.Visibility = System.Windows.Visibility.Visible;
            ConnectionFailureLabel.Content = Connect.Client.SeekIntegration.Resources.Resources.ConnectionFailure;
            TextGroupBox.Visibility = System.Windows.Visibility.Visible;
        }

        public void EnterConnectingMode()
        {
            m_enterConnectingMode = true;
            _EnterConnectingMode();
        }

        /// <summary>
        /// Write-only; the label changes at once, even in failure mode, and later connecting-mode
        /// switches reuse the value.
        /// </summary>
        public string SetConnectingText
        {
            set
            {
                m_connectingText = value;
                ConnectionFailureLabel.Content = m_connectingText;
            }
        }

        private void _EnterConnectingMode()
        {
            ConnectingImage.Visibility = System.Windows.Visibility.Visible;
            ConnectionFailureImage.Visibility = System.Windows.Visibility.Collapsed;
            ConnectionFailureLabel.Content = m_connectingText;
            // Hidden rather than Collapsed, so the panel keeps its layout size while connecting.
            TextGroupBox.Visibility = System.Windows.Visibility.Hidden;
            RetryButton.Visibility = System.Windows.Visibility.Hidden;
        }

        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_retryFunc != null)
                {
                    // The connecting visuals appear before the retry runs; the control stays in
                    // that look until the caller calls SetData again.
                    _EnterConnectingMode();
                    m_retryFunc();
                }
            }
            catch (Exception ex)
            {
                AppHelper.GlobalExceptionHandler(ex);
            }
        }

        private void DetailsLink_Click(object sender, RoutedEventArgs e)
        {
            string diagnostics = String.Empty;
            // Walks from the outer exception to the innermost, putting a blank line between
            // messages: outer "A" with inner "B" gives "A", newline, newline, "B".
            for (Exception ex = m_connEx; ex != null; ex = ex.InnerException)
            {
                if (diagnostics.Length > 0)
                    diagnostics += Environment.NewLine + Environment.NewLine;
                diagnostics += ex.Message;
            }
            // With no stored exception the loop adds nothing, so a resource text is shown instead.
            if (diagnostics == String.Empty)
                diagnostics = Connect.Client.SeekIntegration.Resources.Resources.ZeroErrors;
            MessageBox.Show(Window.GetWindow(this), diagnostics, Connect.Client.SeekIntegration.Resources.Resources.ErrorDetails, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
