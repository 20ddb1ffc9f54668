namespace GalriNix
{
    partial class ErweiterteFehlerInformation
    {
        /// <summary>
        /// Der Designer-Container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Die Textbox, in der die Fehlerausgabe steht.
        /// </summary>
        private System.Windows.Forms.TextBox txtErrorText;
        /// <summary>
        /// Der Schließen-Button.
        /// </summary>
        private System.Windows.Forms.Button btClose;

        /// <summary>
        /// Bereinigt alle verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Von Dialog-Editor erforderliche Methode - Ändern Sie nicht
        /// den Inhalt dieser Methode mit dem Code-Editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtErrorText = new System.Windows.Forms.TextBox();
            this.btClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtErrorText
            // 
            this.txtErrorText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrorText.Location = new System.Drawing.Point(12, 12);
            this.txtErrorText.Multiline = true;
            this.txtErrorText.Name = "txtErrorText";
            this.txtErrorText.ReadOnly = true;
            this.txtErrorText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtErrorText.Size = new System.Drawing.Size(481, 220);
            this.txtErrorText.TabIndex = 0;
            // 
            // btClose
            // 
            this.btClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(197, 239);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(110, 31);
            this.btClose.TabIndex = 1;
            this.btClose.Text = "&Schließen";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // ErweiterteFehlerInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(505, 282);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.txtErrorText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErweiterteFehlerInformation";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Erweiterte Fehlerinformation";
            this.Load += new System.EventHandler(this.ErweiterteFehlerInformation_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
