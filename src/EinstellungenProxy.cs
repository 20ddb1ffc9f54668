/*
 * Lets the user edit the proxy for the online licence request. On Load the dialog localizes its
 * caption and buttons, fills its controls from ProxySettings.Load and enables the address and port
 * boxes to match the check box. The check box keeps that enabling current, and OK builds a new
 * ProxySettings from the controls.
 */
using System;
using System.Windows.Forms;
using WuLiServer;
using WuLiServer.Resources;
namespace GalriNix
{
    /// <summary>
    /// Settings dialog for the proxy that the online licence request goes through. It opens with
    /// the saved proxy settings, and only OK saves them.
    /// </summary>
    public class EinstellungenProxy : Form
    {
        private CheckBox cbUseProxy;
        private Label lblProxyAddress;
        private TextBox txtProxyAddress;
        private Label lblProxyPort;
        private NumericUpDown nudProxyPort;
        private Button btOK;
        private Button btCancel;
        public EinstellungenProxy()
        {
            InitializeComponent();
        }
        private void ApplyCulture()
        {
            Text = GlobalStrings.ProxySettings;
            btOK.Text = GlobalStrings.ButtonOk;
            btCancel.Text = GlobalStrings.ButtonCancel;
        }
        private void btOK_Click(object sender, EventArgs e)
        {
            // The cast loses nothing because the NumericUpDown holds whole numbers from 1 to
            // 65535. The button's DialogResult OK closes the form after this handler.
            new ProxySettings { UseProxy = cbUseProxy.Checked, ProxyAddress = txtProxyAddress.Text, ProxyPort = (int)nudProxyPort.Value }.Save();
        }
        private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
        private void EinstellungenProxy_Load(object sender, EventArgs e)
        {
            ApplyCulture();
            ProxySettings settings = ProxySettings.Load();
            cbUseProxy.Checked = settings.UseProxy;
            txtProxyAddress.Text = settings.ProxyAddress;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside 1 to 65535, so
            // a stored port must lie in that range.
            nudProxyPort.Value = settings.ProxyPort;
            // This call is needed because setting Checked to the value it already has raises no
            // CheckedChanged, for example when the stored UseProxy is false.
            UpdateControls();
        }
        /// <summary>
        /// Address and port can only be edited while a proxy is used.
        /// </summary>
        private void UpdateControls()
        {
            txtProxyAddress.Enabled = cbUseProxy.Checked;
            nudProxyPort.Enabled = cbUseProxy.Checked;
        }
        private void InitializeComponent()
        {
            this.cbUseProxy = new System.Windows.Forms.CheckBox();
            this.lblProxyAddress = new System.Windows.Forms.Label();
            this.txtProxyAddress = new System.Windows.Forms.TextBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.nudProxyPort = new System.Windows.Forms.NumericUpDown();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudProxyPort)).BeginInit();
            this.SuspendLayout();
            // 
            // cbUseProxy
            // 
            this.cbUseProxy.AutoSize = true;
            this.cbUseProxy.Location = new System.Drawing.Point(12, 12);
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.Size = new System.Drawing.Size(105, 17);
            this.cbUseProxy.TabIndex = 0;
            this.cbUseProxy.Text = "Proxy verwenden";
            this.cbUseProxy.UseVisualStyleBackColor = true;
            this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
            // 
            // lblProxyAddress
            // 
            this.lblProxyAddress.Location = new System.Drawing.Point(12, 40);
            this.lblProxyAddress.Name = "lblProxyAddress";
            this.lblProxyAddress.Size = new System.Drawing.Size(92, 20);
            this.lblProxyAddress.TabIndex = 1;
            this.lblProxyAddress.Text = "Proxy-Adresse";
            this.lblProxyAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtProxyAddress
            // 
            this.txtProxyAddress.Location = new System.Drawing.Point(110, 40);
            this.txtProxyAddress.Name = "txtProxyAddress";
            this.txtProxyAddress.Size = new System.Drawing.Size(200, 20);
            this.txtProxyAddress.TabIndex = 2;
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.Location = new System.Drawing.Point(12, 66);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(92, 20);
            this.lblProxyPort.TabIndex = 3;
            this.lblProxyPort.Text = "Proxy-Port";
            this.lblProxyPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudProxyPort
            // 
            this.nudProxyPort.Location = new System.Drawing.Point(110, 66);
            this.nudProxyPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudProxyPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudProxyPort.Name = "nudProxyPort";
            this.nudProxyPort.Size = new System.Drawing.Size(80, 20);
            this.nudProxyPort.TabIndex = 4;
            this.nudProxyPort.Value = new decimal(new int[] {
            8080,
            0,
            0,
            0});
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(12, 100);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(145, 33);
            this.btOK.TabIndex = 5;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(165, 100);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(145, 33);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "&Abbruch";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // EinstellungenProxy
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(322, 145);
            this.Controls.Add(this.cbUseProxy);
            this.Controls.Add(this.lblProxyAddress);
            this.Controls.Add(this.txtProxyAddress);
            this.Controls.Add(this.lblProxyPort);
            this.Controls.Add(this.nudProxyPort);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EinstellungenProxy";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Proxy-Einstellungen";
            this.Load += new System.EventHandler(this.EinstellungenProxy_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudProxyPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
