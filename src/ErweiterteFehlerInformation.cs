/*
 * Dialog that lists an exception's message stack, one entry per line, in a read-only text box.
 * ExceptionToShow starts as a placeholder and should be replaced before showing; Load applies
 * localized text and fills the box.
 */
namespace GalriNix
{
    using System;
    using System.Windows.Forms;
    using WuLiServer.Resources;
    using WuLiTools.Extensions;
    public partial class ErweiterteFehlerInformation : Form
    {
        public ErweiterteFehlerInformation()
        {
            InitializeComponent();
            ExceptionToShow = new Exception("Keine erweiterte Fehlerinformation vorhanden.");
        }
        /// <summary>
        /// Die Exception, die angezeigt werden soll.
        /// </summary>
        public Exception ExceptionToShow { get; set; }
        /// <summary>
        /// Wendet die für die Kultur richtigen Texte an.
        /// </summary>
        private void ApplyCulture()
        {
            btClose.Text = GlobalStrings.ButtonClose;
        }
        private void ErweiterteFehlerInformation_Load(object sender, EventArgs e)
        {
            ApplyCulture();
            txtErrorText.Text = string.Join(Environment.NewLine, ExceptionToShow.GetMessageStack());
            // Places the caret at the start with nothing selected.
            txtErrorText.Select(0, 0);
        }
    }
}
