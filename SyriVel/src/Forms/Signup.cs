using System;
using System.Windows.Forms;

using SyriVel.Properties;

namespace SyriVel.Forms
{
    /// <summary>
    /// Hosts the signup portal and reports exactly one outcome through OnSignupChanged.
    /// </summary>
    public class Signup : Form
    {
        private WebBrowser webBrowser1;
        private Uri _signupurl;
        private bool _finished = false;

        public event SignupEventHandler OnSignupChanged;

        #region Initialization

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(784, 562);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // Signup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.webBrowser1);
            this.Name = "Signup";
            this.Text = Resources.appName;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Signup_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion

        #region Functions

        public Signup()
        {
            InitializeComponent();
        }

        public Uri SignupURL
        {
            get { return _signupurl; }
            set { _signupurl = value; }
        }

        /// <summary>
        /// Called from the device's timer thread once the link is up with the signup credentials.
        /// </summary>
        public void LoadPortal(bool navigate)
        {
            if (navigate)
            {
                // Needs the form's handle to exist, since BeginInvoke throws before it does.
                this.BeginInvoke((MethodInvoker)delegate { webBrowser1.Navigate(_signupurl); });
            }
        }

        private void Finish(SignupState state, String response)
        {
            // _finished keeps a later close from reporting Cancelled after Done or Error. With no
            // subscriber nothing is recorded, so a later outcome can still be reported.
            if (!_finished && OnSignupChanged != null)
            {
                _finished = true;
                OnSignupChanged(this, new SignupEventArgs(state, response));
            }
        }

        #endregion

        #region Events

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.Scheme == "res") // The browser shows its own error page when the portal cannot be loaded.
            {
                Finish(SignupState.Error, "Unable to load the signup portal: " + e.Url);
            }
            else
            {
                String text = webBrowser1.Document.Body == null ? null : webBrowser1.Document.Body.InnerText;
                // A page containing "[Entry]" marks completion, and its whole text becomes the
                // response. Any other page leaves signup open.
                if (text != null && text.Contains("[Entry]"))
                {
                    Finish(SignupState.Done, text);
                }
            }
        }

        private void Signup_FormClosed(object sender, FormClosedEventArgs e)
        {
            Finish(SignupState.Cancelled, "Signup cancelled by the user.");
        }

        #endregion
    }
}
