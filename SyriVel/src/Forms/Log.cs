/*
 * Sets up NLog for the whole application when the form is built, sending output either to this
 * form's text box or to a file, chosen by the logToWindow setting. Both paths replace the NLog
 * configuration with a single target at the level named in logLevel. Loggers created elsewhere,
 * such as "Controller", therefore write to the same target.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using NLog;
using NLog.Targets;
using NLog.Config;

using SyriVel.Properties;

namespace SyriVel.Forms
{
	public class Log : Form
    {
        Logger logger;

		private IContainer components;
        private RichTextBox richTextBox1;

		#region Initialization

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(384, 416);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // Log
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 416);
            this.ControlBox = false;
            this.Controls.Add(this.richTextBox1);
            this.Name = "Log";
            this.ShowInTaskbar = false;
            this.Text = "Log";
            this.ResumeLayout(false);

		}
		#endregion

        #region Functions

        public Log()
        {
            InitializeComponent();
            // An unknown logLevel name makes LogLevel.FromString throw, so the constructor fails.
            if (Settings.Default.logToWindow)
            {
                LogToWindow();
            }
            else
            {
                LogToFile();
            }
        }

        /// <summary>
        /// The form is shown before the target is attached. The target finds its control by the
        /// names "Log" and "richTextBox1" given in InitializeComponent, so renaming either stops
        /// the output.
        /// </summary>
        private void LogToWindow()
        {
            this.Show();

            RichTextBoxTarget t = new RichTextBoxTarget();
            // hh is a 12-hour clock: 14:05:09 is written as 02:05:09.
            t.Layout = "${date:format=hh\\:mm\\:ss} ${logger} ${message}";
            t.ControlName = "richTextBox1";
            t.FormName = "Log";
            t.UseDefaultRowColoringRules = true;
            t.Name = "Window";
            SimpleConfigurator.ConfigureForTargetLogging(t, LogLevel.FromString(Settings.Default.logLevel));
            logger = LogManager.GetLogger("Window");
            logger.Info(Application.ProductName + " " + Application.ProductVersion);
            logger.Info(Environment.OSVersion.ToString());
            logger.Info("Logging Level: " + Settings.Default.logLevel);
        }

        private void LogToFile()
        {
            
            FileTarget fileTarget = new FileTarget();
            // The path is plain concatenation with no separator added between the two parts.
            fileTarget.FileName = Utils.tempPath + Settings.Default.logFileName;
            fileTarget.Header = Application.ProductName + " " + Application.ProductVersion;
            // The file handle stays open across writes rather than reopening for each entry.
            fileTarget.KeepFileOpen = true;
            fileTarget.Name = "File";
            fileTarget.DeleteOldFileOnStartup = Settings.Default.deleteOldFileOnStartup;
            SimpleConfigurator.ConfigureForTargetLogging(fileTarget, LogLevel.FromString(Settings.Default.logLevel));
            logger = LogManager.GetLogger("File");
            logger.Info(Environment.OSVersion.ToString());
            logger.Info("Logging Level: " + Settings.Default.logLevel);
            
        }

        #endregion

    }
}
