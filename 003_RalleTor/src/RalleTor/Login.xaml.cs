/*
 * A WPF login panel passes the typed user name and password to its Login form's CheckLogin,
 * closing that form on success or cancel.
 */
using System.Windows;
using System.Windows.Controls;
using BasicClasses;



namespace RalleTor
{
    /// <summary>
    /// Interaction logic for WPFLogin.xaml
    /// </summary>
    public partial class WPFLogin : UserControl
    {
        /// <summary>
        /// Must be assigned before any button is clicked, since both handlers call it directly.
        /// </summary>
        public Login frmlogin;

        public WPFLogin()
        {
            InitializeComponent();
        }

        private void BtnWPFOk_Click(object sender, RoutedEventArgs e)
        {
           // A failed check leaves the form open for another try.
           if  (frmlogin.CheckLogin(txtuserName.Text, 
                txtpwd.Password.ToString())==true)
           {
                frmlogin.Close();

           }
        }



        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnWPFcancel_Click(object sender, RoutedEventArgs e)
        {
            frmlogin.Close();
        }
    }
}
