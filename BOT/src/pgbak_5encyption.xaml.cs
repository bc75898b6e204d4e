/*
 * A wizard step where the user chooses whether to encrypt and enters a password twice. A stored
 * password is never shown: the Password setter keeps it in m_strInitPasswd and fills both boxes
 * with a placeholder mark. GetPasswd returns that stored value unless a new password was typed, in
 * which case it returns the new one encrypted by Engine.TheOnly.EncryptString. CheckPasswdNotEmpty
 * validates the boxes before GetPasswd is read.
 */
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
	/// <summary>
	/// Interaction logic for PgBak_5Encyption.xaml
	/// </summary>
    public partial class PgBak_5Encyption : StepPage
    {
        #region Fields and properties

        private string m_strPassword = "";
        /// <summary>
        /// This is compared with the box contents to tell the untouched placeholder from a typed
        /// password.
        /// </summary>
        private string m_strPasswordMark = "Ω∑∏∈℃㏒";
        private bool m_bEncryption;
        private bool m_bPasswdChanged;
        private string m_strPasswordConfirm = "";
        public string m_strInitPasswd = "";

        #region IsEncryption
        public bool IsEncryption
        {
            get { return m_bEncryption; }
            set
            {
                m_bEncryption = value;
                if (m_bEncryption == false)
                {
                    this.rdoNotEncrypt.IsChecked = true;
                }
                else
                {
                    this.rdoEncrypt.IsChecked = true;
                }
            }
        }
        #endregion

        #region Password

        /// <summary>
        /// The setter acts when encryption is on or the value is not empty. For example, setting
        /// "x" stores "x" in m_strInitPasswd and shows the mark in both boxes. The confirm handler
        /// then copies the mark into m_strPasswordConfirm, while m_bPasswdChanged stays false.
        /// </summary>
        public string Password
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                if (IsEncryption || value != "")
                {
                    m_strInitPasswd = value;
                    m_strPassword = m_strPasswordMark;
                    this.txtPassword.Password = m_strPassword;
                    this.txtPasswordConfirm.Password = m_strPassword;
                }

            }
        }
        public void SetpassWord()
        {
            this.txtPassword.Password = m_strPassword;
            this.txtPasswordConfirm.Password = m_strPassword;

        }
        #endregion

        #region PasswordConfirm

        public string PasswordConfirm
        {
            get
            {
                return m_strPasswordConfirm;
            }
            set
            {
                this.txtPasswordConfirm.Password = value;
                m_strPasswordConfirm = value;
            }
        }
        #endregion

        #endregion

        #region Constructors

        public PgBak_5Encyption()
        {
            InitializeComponent();
            SetpassWord();
        }
        #endregion

        #region GetStepDetail
        /// <summary>
        /// Takes m_bEncryption from the radio buttons without going through IsEncryption. It clears
        /// m_strPassword when encryption is off and returns the matching summary text.
        /// </summary>
        public override string GetStepDetail()
        {
            string strResult;
            if (rdoNotEncrypt.IsChecked.Value == true)
            {
                m_bEncryption        = false;
                m_strPassword = "";
                strResult = (string)this.TryFindResource("strNotUseEnrypt");
            }
            else
            {
                m_bEncryption = true;
                strResult = (string)this.TryFindResource("strUseEnrypt");
            }
            return strResult;
        }
        #endregion

        #region Event

        /// <summary>
        /// The null checks cover the event firing while the page is still being built. Clearing
        /// m_strInitPasswd keeps GetPasswd from returning a previously loaded password.
        /// </summary>
        private void rdoNotEncrypt_Checked(object sender, RoutedEventArgs e)
        {
            if (txtPassword != null)
            {
                txtPassword.IsEnabled = false;
                m_strInitPasswd = "";
                m_strPassword = txtPassword.Password = "";
            }
            if (txtPasswordConfirm != null)
            {
                txtPasswordConfirm.IsEnabled = false;
                txtPasswordConfirm.Password = "";
            }
            IsEncryption = false;
        }

        private void rdoEncrypt_Checked(object sender, RoutedEventArgs e)
        {
            if (txtPassword != null)
            {
                txtPassword.IsEnabled = true;

            }
            if (txtPasswordConfirm != null)
            {
                txtPasswordConfirm.IsEnabled = true;
            }
            IsEncryption = true;
        }

        /// <summary>
        /// Showing the mark does not count as a change, so an untouched stored password survives.
        /// </summary>
        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (txtPassword.Password != m_strPasswordMark)
            {
                m_bPasswdChanged = true;
            }
        }

        private void txtPasswordConfirm_PasswordChanged(object sender, RoutedEventArgs e)
        {
            m_strPasswordConfirm = txtPasswordConfirm.Password;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns true when encryption is off. Otherwise it copies the typed password into
        /// m_strPassword and reports a mismatch before an empty password. When both boxes still
        /// hold the untouched mark, the check passes.
        /// </summary>
        public bool CheckPasswdNotEmpty()
        {
            bool retsutl = true;
            if (IsEncryption)
            {
                m_strPassword = txtPassword.Password;
                if (Password != PasswordConfirm)
                {
                    CommonDialog.ShowOKCancelDlg("", (string)this.TryFindResource("str2PasswordsAreNotSame"), false, Application.Current.MainWindow);
                    retsutl = false;
                }
                else
                {
                    if (Password == "")
                    {
                        CommonDialog.ShowOKCancelDlg("", (string)this.TryFindResource("strPasswordIsEmpty"), false, Application.Current.MainWindow);
                        retsutl = false;
                    }
                    else
                        retsutl = true;
                }
            }
            return retsutl;
        }

        /// <summary>
        /// Encrypts only when encryption is on, the user edited the box, and the box does not hold
        /// the mark. For example, typing "abc" returns EncryptString("abc"), while the untouched
        /// mark returns m_strInitPasswd unchanged.
        /// </summary>
        public string GetPasswd()
        {
            string password = m_strInitPasswd;
            if(m_bEncryption && m_bPasswdChanged &&  m_strPassword != m_strPasswordMark)
            {
                password = m_strPassword;
                password = Engine.TheOnly.EncryptString(password);        
            }
            //For, if the encyption is not accessed, the "" will be returned;
            return password;
        }

        #endregion

     
    }
}
