/*
 * Login dialog that checks the lowercased password box content against two fixed strings. On a
 * match it raises SuccessfullLogin and closes; otherwise it shows WrongPasswordLabel and stays
 * open. Pressing Return in the box runs the same check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views
{
    /// <summary>
    /// Interaction logic for SyratoSupportLoginView.xaml
    /// </summary>
    public partial class SyratoSupportLoginView
    {

        public event OnSuccessfullLoginEventHandler SuccessfullLogin;

        public SyratoSupportLoginView()
        {
            InitializeComponent();
        }

        private void LoginClicked(object sender, RoutedEventArgs e)
        {
            // Lowercasing makes the check case-insensitive for the entered text only.
            string password = SupportPasswordBox.Password.ToLower();

            if (password.Equals("<support_password>") || password.Equals("<support_password_alt>"))
            {
                OnSuccessfullLogin(EventArgs.Empty);
                Close();
            }
            else
            {
                WrongPasswordLabel.Visibility = Visibility.Visible;
            }
        }


        protected virtual void OnSuccessfullLogin(EventArgs e)
        {
            OnSuccessfullLoginEventHandler handler = SuccessfullLogin;
            // The argument e is ignored, so subscribers always receive EventArgs.Empty.
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SupportPasswordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                LoginClicked(sender, e);
            }
        }
    }
}
