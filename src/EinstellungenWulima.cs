/*
 * Dialog that edits a WulimaSettings object: the licence source, the serial number and licence
 * key, the server port, and whether the web UI is active and on which port. The WulimaSettings
 * setter records the licence source in m_currentLicFileSource and hands the object to the binding
 * source that the text boxes, numeric fields and checkbox are bound to. The getter copies the
 * radio-button choice back into that same object. UpdateControls keeps the radio buttons and
 * enabled states in step with m_currentLicFileSource and the web-server checkbox. Closing with OK
 * runs every Validating handler, which report through one shared ErrorProvider.
 */
using System;
using System.Windows.Forms;
using WuLiServer;
using WuLiServer.Resources;
using WuLiServer.LicenceFile;
namespace GalriNix
{
    public class EinstellungenWulima : Form
    {
        /// <summary>
        /// Licence source currently chosen; UpdateControls reads it, and the serial-number and key
        /// validators use it to decide whether those fields are required.
        /// </summary>
        private LicFileSource m_currentLicFileSource;
        private System.ComponentModel.IContainer components;
        private RadioButton rbWurmKey;
        private RadioButton rbLizenzServer;
        private Button btOK;
        private Button btCancel;
        private Label lblPortNr;
        private ErrorProvider epPortNr;
        private TextBox txtSerNr;
        private Button btProxySettings;
        private TextBox txtLicenceKey;
        private Label label1;
        private BindingSource wulimaSettingsBindingSource;
        private TabControl tabControl1;
        private TabPage tabPageLicenseInfos;
        private TabPage tabPageWebServer;
        private CheckBox cbActivateWebServer;
        private Label lblInfo;
        private Label lblWebServerPort;
        private NumericUpDown nudWebServerPort;
        private NumericUpDown nudPortNr;
        public EinstellungenWulima()
        {
            InitializeComponent();
            // Runs before any settings are assigned, so the controls first reflect the field's
            // initial value.
            UpdateControls();
        }
        public WulimaSettings WulimaSettings
        {
            get
            {
                // Bound controls have already written their edits into this object; only the
                // licence source has no binding and is copied in here.
                var settings = (WulimaSettings)wulimaSettingsBindingSource.DataSource;
                settings.LicenceSource = GetLizenzQuelle();
                return settings;
            }
            set
            {
                // Set before rebinding so radio buttons and enabled states are already correct
                // when the bound values appear.
                SetLizenzQuelle(value.LicenceSource);
                wulimaSettingsBindingSource.DataSource = value;
            }
        }
        private void ApplyCulture()
        {
            Text = GlobalStrings.Preferences;
            label1.Text = GlobalStrings.LicenseKey;
            tabPageLicenseInfos.Text = GlobalStrings.LicenceSource;
            tabPageWebServer.Text = GlobalStrings.WebServer;
            lblInfo.Text = GlobalStrings.ChangesTakeAffectAfterRestartOfService;
            lblPortNr.Text = GlobalStrings.PortNrOfWulimaServer;
            rbWurmKey.Text = GlobalStrings.WurmKey;
            rbLizenzServer.Text = GlobalStrings.WurmLicenseserverSlashSerialnumber;
            btOK.Text = GlobalStrings.ButtonOk;
            btCancel.Text = GlobalStrings.ButtonCancel;
            btProxySettings.Text = GlobalStrings.ProxySettings;
            cbActivateWebServer.Text = GlobalStrings.Activate;
            lblWebServerPort.Text = GlobalStrings.PortNumber;
        }
        private void btProxySettings_Click(object sender, EventArgs e)
        {
            using (var frmProxySettings = new EinstellungenProxy())
            {
                frmProxySettings.ShowDialog();
            }
        }
        private void cbActivateWebServer_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
        private void EinstellungenWulima_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only OK triggers the full check; Cancel closes without validation. AutoValidate
            // allows focus to leave an invalid field, so this is where an invalid entry finally
            // blocks closing.
            if (DialogResult == DialogResult.OK)
            {
                bool valid = ValidateChildren();
                e.Cancel = !valid;
            }
        }
        private void EinstellungenWulima_Load(object sender, EventArgs e)
        {
            ApplyCulture();
            tabControl1.SelectedTab = tabPageLicenseInfos;
        }
        private LicFileSource GetLizenzQuelle()
        {
            if (rbLizenzServer.Checked) return LicFileSource.WurmlizenzServer;
            if (rbWurmKey.Checked) return LicFileSource.WurmKey;
            // Neither radio button checked also yields WurmKey.
            return LicFileSource.WurmKey;
        }
        private void LicFileSource_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so a switch raises it twice; each call reads
            // rbLizenzServer, so both calls store the same value.
            if (rbLizenzServer.Checked)
            {
                m_currentLicFileSource = LicFileSource.WurmlizenzServer;
            }
            else
            {
                m_currentLicFileSource = LicFileSource.WurmKey;
            }
            UpdateControls();
        }
        private void nudPortNr_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Example: port 8080 with web port 8081 passes; port 0, port 40000 or a port equal to
            // the web port shows the error and keeps focus.
            if (VerifyPortNr() && VerifyDuplicatePorts())
            {
                epPortNr.SetError(nudPortNr, String.Empty);
                return;
            }
            epPortNr.SetError(nudPortNr, string.Format(GlobalStrings.ThePortNumberMustBeAWholePositiveNumberBetweenXandY, 1, short.MaxValue));
            e.Cancel = true;
        }
        private void nudWebServerPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A disabled web server skips all checks, so its port may even be 0.
            if (cbActivateWebServer.Checked)
            {
                if (nudWebServerPort.Value >= 1 && VerifyDuplicatePorts())
                {
                    epPortNr.SetError(nudWebServerPort, String.Empty);
                    return;
                }
                epPortNr.SetError(nudWebServerPort, string.Format(GlobalStrings.ThePortNumberMustBeAWholePositiveNumberBetweenXandY, 1, UInt16.MaxValue));
                e.Cancel = true;
            }
        }
        private void SetLizenzQuelle(LicFileSource licenceSource)
        {
            m_currentLicFileSource = licenceSource;
            UpdateControls();
        }
        private void txtLicenceKey_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Key and serial number are required only for the licence-server source; under WurmKey
            // they are disabled and never flagged.
            if (m_currentLicFileSource == LicFileSource.WurmlizenzServer)
            {
                if (String.IsNullOrEmpty(txtLicenceKey.Text))
                {
                    epPortNr.SetError(txtLicenceKey, "Der Lizenzschlüssel muss mindestens ein Zeichen lang sein.");
                    e.Cancel = true;
                }
                else
                {
                    epPortNr.SetError(txtLicenceKey, String.Empty);
                }
            }
        }
        private void txtSerNr_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_currentLicFileSource == LicFileSource.WurmlizenzServer)
            {
                if (String.IsNullOrEmpty(txtSerNr.Text))
                {
                    epPortNr.SetError(txtSerNr, GlobalStrings.TheSerialNumberMustBeAtLeastOneCharacterLong);
                    e.Cancel = true;
                }
                else
                {
                    epPortNr.SetError(txtSerNr, String.Empty);
                }
            }
        }
        private void UpdateControls()
        {
            // A source value matching neither branch leaves the radio buttons and text fields
            // unchanged.
            if (m_currentLicFileSource == LicFileSource.WurmlizenzServer)
            {
                rbWurmKey.Checked = false;
                rbLizenzServer.Checked = true;
                txtSerNr.Enabled = true;
                txtLicenceKey.Enabled = true;
                btProxySettings.Enabled = true;
            }
            else if (m_currentLicFileSource == LicFileSource.WurmKey)
            {
                rbWurmKey.Checked = true;
                rbLizenzServer.Checked = false;
                txtSerNr.Enabled = false;
                txtLicenceKey.Enabled = false;
                btProxySettings.Enabled = false;
            }
            if (cbActivateWebServer.Checked)
            {
                nudWebServerPort.Enabled = true;
            }
            else
            {
                nudWebServerPort.Enabled = false;
            }
        }
        private bool VerifyDuplicatePorts()
        {
            // Compares the two decimal values whether or not the web server is active.
            return !nudPortNr.Value.Equals(nudWebServerPort.Value);
        }
        private bool VerifyPortNr()
        {
            try
            {
                decimal portNr = nudPortNr.Value;
                // Accepts 1 to 32767; the exception is caught right below and turned into false.
                if (portNr <= 0 || portNr > short.MaxValue)
                    throw new ArgumentOutOfRangeException(nameof(portNr));
                return true;
            }
            catch
            {
                return false;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the binding source and error provider created in
                // InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout and binds txtSerNr to SerialNumber, txtLicenceKey to LicenceKey,
        /// nudPortNr to PortNr, nudWebServerPort to WebUIPort and cbActivateWebServer to
        /// WebUIActive; both numeric fields allow 0 to 65535.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rbWurmKey = new System.Windows.Forms.RadioButton();
            this.rbLizenzServer = new System.Windows.Forms.RadioButton();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lblPortNr = new System.Windows.Forms.Label();
            this.wulimaSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.epPortNr = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtSerNr = new System.Windows.Forms.TextBox();
            this.btProxySettings = new System.Windows.Forms.Button();
            this.txtLicenceKey = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageLicenseInfos = new System.Windows.Forms.TabPage();
            this.tabPageWebServer = new System.Windows.Forms.TabPage();
            this.nudWebServerPort = new System.Windows.Forms.NumericUpDown();
            this.lblWebServerPort = new System.Windows.Forms.Label();
            this.cbActivateWebServer = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.nudPortNr = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.wulimaSettingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.epPortNr)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPageLicenseInfos.SuspendLayout();
            this.tabPageWebServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWebServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPortNr)).BeginInit();
            this.SuspendLayout();
            // 
            // rbWurmKey
            // 
            this.rbWurmKey.AutoSize = true;
            this.rbWurmKey.Checked = true;
            this.rbWurmKey.Location = new System.Drawing.Point(6, 8);
            this.rbWurmKey.Name = "rbWurmKey";
            this.rbWurmKey.Size = new System.Drawing.Size(74, 17);
            this.rbWurmKey.TabIndex = 0;
            this.rbWurmKey.TabStop = true;
            this.rbWurmKey.Text = "Wurm-Key";
            this.rbWurmKey.UseVisualStyleBackColor = true;
            this.rbWurmKey.CheckedChanged += new System.EventHandler(this.LicFileSource_CheckedChanged);
            // 
            // rbLizenzServer
            // 
            this.rbLizenzServer.AutoSize = true;
            this.rbLizenzServer.Location = new System.Drawing.Point(6, 31);
            this.rbLizenzServer.Name = "rbLizenzServer";
            this.rbLizenzServer.Size = new System.Drawing.Size(193, 17);
            this.rbLizenzServer.TabIndex = 1;
            this.rbLizenzServer.Text = "Wurm-Lizenzserver / Seriennummer";
            this.rbLizenzServer.UseVisualStyleBackColor = true;
            this.rbLizenzServer.CheckedChanged += new System.EventHandler(this.LicFileSource_CheckedChanged);
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(19, 254);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(199, 33);
            this.btOK.TabIndex = 8;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(238, 254);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(199, 33);
            this.btCancel.TabIndex = 9;
            this.btCancel.Text = "&Abbruch";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // lblPortNr
            // 
            this.lblPortNr.Location = new System.Drawing.Point(132, 106);
            this.lblPortNr.Name = "lblPortNr";
            this.lblPortNr.Size = new System.Drawing.Size(279, 20);
            this.lblPortNr.TabIndex = 5;
            this.lblPortNr.Text = "Portnr. des Wulima-Servers";
            this.lblPortNr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // wulimaSettingsBindingSource
            // 
            this.wulimaSettingsBindingSource.DataSource = typeof(WuLiServer.WulimaSettings);
            // 
            // epPortNr
            // 
            this.epPortNr.ContainerControl = this;
            // 
            // txtSerNr
            // 
            this.txtSerNr.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.wulimaSettingsBindingSource, "SerialNumber", true));
            this.txtSerNr.Location = new System.Drawing.Point(24, 54);
            this.txtSerNr.Name = "txtSerNr";
            this.txtSerNr.Size = new System.Drawing.Size(102, 20);
            this.txtSerNr.TabIndex = 2;
            this.txtSerNr.Validating += new System.ComponentModel.CancelEventHandler(this.txtSerNr_Validating);
            // 
            // btProxySettings
            // 
            this.btProxySettings.Location = new System.Drawing.Point(6, 132);
            this.btProxySettings.Name = "btProxySettings";
            this.btProxySettings.Size = new System.Drawing.Size(405, 33);
            this.btProxySettings.TabIndex = 7;
            this.btProxySettings.Text = "Proxy-Einstellungen";
            this.btProxySettings.UseVisualStyleBackColor = true;
            this.btProxySettings.Click += new System.EventHandler(this.btProxySettings_Click);
            // 
            // txtLicenceKey
            // 
            this.txtLicenceKey.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.wulimaSettingsBindingSource, "LicenceKey", true));
            this.txtLicenceKey.Location = new System.Drawing.Point(24, 80);
            this.txtLicenceKey.Name = "txtLicenceKey";
            this.txtLicenceKey.Size = new System.Drawing.Size(102, 20);
            this.txtLicenceKey.TabIndex = 4;
            this.txtLicenceKey.Validating += new System.ComponentModel.CancelEventHandler(this.txtLicenceKey_Validating);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(132, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(279, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "Lizenzschlüssel";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageLicenseInfos);
            this.tabControl1.Controls.Add(this.tabPageWebServer);
            this.tabControl1.Location = new System.Drawing.Point(12, 53);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(425, 195);
            this.tabControl1.TabIndex = 10;
            // 
            // tabPageLicenseInfos
            // 
            this.tabPageLicenseInfos.Controls.Add(this.nudPortNr);
            this.tabPageLicenseInfos.Controls.Add(this.rbWurmKey);
            this.tabPageLicenseInfos.Controls.Add(this.btProxySettings);
            this.tabPageLicenseInfos.Controls.Add(this.txtLicenceKey);
            this.tabPageLicenseInfos.Controls.Add(this.rbLizenzServer);
            this.tabPageLicenseInfos.Controls.Add(this.label1);
            this.tabPageLicenseInfos.Controls.Add(this.txtSerNr);
            this.tabPageLicenseInfos.Controls.Add(this.lblPortNr);
            this.tabPageLicenseInfos.Location = new System.Drawing.Point(4, 22);
            this.tabPageLicenseInfos.Name = "tabPageLicenseInfos";
            this.tabPageLicenseInfos.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLicenseInfos.Size = new System.Drawing.Size(417, 169);
            this.tabPageLicenseInfos.TabIndex = 0;
            this.tabPageLicenseInfos.Text = "tabPage1";
            this.tabPageLicenseInfos.UseVisualStyleBackColor = true;
            // 
            // tabPageWebServer
            // 
            this.tabPageWebServer.Controls.Add(this.nudWebServerPort);
            this.tabPageWebServer.Controls.Add(this.lblWebServerPort);
            this.tabPageWebServer.Controls.Add(this.cbActivateWebServer);
            this.tabPageWebServer.Location = new System.Drawing.Point(4, 22);
            this.tabPageWebServer.Name = "tabPageWebServer";
            this.tabPageWebServer.Size = new System.Drawing.Size(417, 169);
            this.tabPageWebServer.TabIndex = 1;
            this.tabPageWebServer.Text = "tabPage1";
            this.tabPageWebServer.UseVisualStyleBackColor = true;
            // 
            // nudWebServerPort
            // 
            this.nudWebServerPort.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.wulimaSettingsBindingSource, "WebUIPort", true));
            this.nudWebServerPort.Location = new System.Drawing.Point(11, 35);
            this.nudWebServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudWebServerPort.Name = "nudWebServerPort";
            this.nudWebServerPort.Size = new System.Drawing.Size(100, 20);
            this.nudWebServerPort.TabIndex = 3;
            this.nudWebServerPort.Validating += new System.ComponentModel.CancelEventHandler(this.nudWebServerPort_Validating);
            // 
            // lblWebServerPort
            // 
            this.lblWebServerPort.AutoSize = true;
            this.lblWebServerPort.Location = new System.Drawing.Point(125, 38);
            this.lblWebServerPort.Name = "lblWebServerPort";
            this.lblWebServerPort.Size = new System.Drawing.Size(90, 13);
            this.lblWebServerPort.TabIndex = 2;
            this.lblWebServerPort.Text = "lblWebServerPort";
            // 
            // cbActivateWebServer
            // 
            this.cbActivateWebServer.AutoSize = true;
            this.cbActivateWebServer.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.wulimaSettingsBindingSource, "WebUIActive", true));
            this.cbActivateWebServer.Location = new System.Drawing.Point(11, 11);
            this.cbActivateWebServer.Name = "cbActivateWebServer";
            this.cbActivateWebServer.Size = new System.Drawing.Size(131, 17);
            this.cbActivateWebServer.TabIndex = 0;
            this.cbActivateWebServer.Text = "cbActivateWebServer";
            this.cbActivateWebServer.UseVisualStyleBackColor = true;
            this.cbActivateWebServer.CheckedChanged += new System.EventHandler(this.cbActivateWebServer_CheckedChanged);
            // 
            // lblInfo
            // 
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(12, 11);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(425, 35);
            this.lblInfo.TabIndex = 11;
            this.lblInfo.Text = "lblInfo";
            // 
            // nudPortNr
            // 
            this.nudPortNr.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.wulimaSettingsBindingSource, "PortNr", true));
            this.nudPortNr.Location = new System.Drawing.Point(24, 106);
            this.nudPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPortNr.Name = "nudPortNr";
            this.nudPortNr.Size = new System.Drawing.Size(102, 20);
            this.nudPortNr.TabIndex = 8;
            this.nudPortNr.Validating += new System.ComponentModel.CancelEventHandler(this.nudPortNr_Validating);
            // 
            // EinstellungenWulima
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(449, 294);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EinstellungenWulima";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EinstellungenWulima_FormClosing);
            this.Load += new System.EventHandler(this.EinstellungenWulima_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wulimaSettingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.epPortNr)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPageLicenseInfos.ResumeLayout(false);
            this.tabPageLicenseInfos.PerformLayout();
            this.tabPageWebServer.ResumeLayout(false);
            this.tabPageWebServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWebServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPortNr)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
