/*
 * Windows Forms window that lets a user watch and control a Windows service and the licence
 * manager behind it, using an in-process server instead whenever ApplicationContext.IsDebug is
 * set. The constructor finds the ServiceController whose name matches
 * ProjectInstaller.GetServiceName and keeps it in m_ctrl. Load registers the form with the
 * application event broker, applies resource strings, creates a LicenceManager if none was
 * assigned, and reads the service state. UpdateServiceState decides which Start/Stop controls are
 * enabled and switches timer100ms off once the state settles on Running or Stopped, so
 * StartService and StopService only switch the timer on and let polling finish. Each tab refreshes
 * its data when entered, and settings or licence logout are only allowed while the service reads
 * as stopped.
 */
namespace GalriNix
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.ServiceProcess;
    using System.Windows.Forms;

    using WuLiServer;
    using WuLiServer.AccessRules;
    using WuLiServer.LicenceFile;

    using log4net;

    #endregion

    public class frmWuLiMaService : Form
    {
        /// <summary>
        /// Start and Stop buttons that UpdateServiceState disables on every refresh before
        /// re-enabling the one that fits the state; btUpdate is deliberately not added, so it stays
        /// usable in every state.
        /// </summary>
        private readonly Collection<System.Windows.Forms.Button> m_serviceButtons = new Collection<System.Windows.Forms.Button>();

        #region Fields

        /// <summary>
        /// One logger shared by all instances, named after the declaring type; most handlers log
        /// here before, or instead of, showing a message box.
        /// </summary>
        private static readonly ILog m_log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Any exception while reading launch arguments, versions or the service list is logged and
        /// swallowed, so the form is always constructed; m_ctrl then stays null and the service
        /// paths fall back to their null handling.
        /// </summary>
        public frmWuLiMaService()
        {
            InitializeComponent();
            try
            {
                  
                // Name comes from the entry assembly, while the version below comes from the
                // executing assembly's file; the two can differ if this form is hosted by another
                // executable.
                lblAppName.Text = Assembly.GetEntryAssembly().GetName().Name;

                string strInstanceName = WuLiTools.Application.ApplicationContext.ApplicationLaunchArgs.InstanceName;

                // With no instance name the banner label is hidden and the caption is left
                // unchanged; otherwise both show it, for example a caption "X" becomes "X /
                // Second".
                if (string.IsNullOrEmpty(strInstanceName))
                {
                    lblInstanceName.Visible = false;
                }
                else
                {
                    lblInstanceName.Visible = true;
                    lblInstanceName.Text = WuLiServer.Resources.GlobalStrings.InstanceName + ": " + strInstanceName;

                    this.Text = this.Text + " / " + strInstanceName;
                }
            
                        
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                lblVersion.Text = info.FileVersion;

                m_serviceButtons.Add(btStart);
                m_serviceButtons.Add(btStop);

                // Placeholder state shown until UpdateServiceState runs during Load; if that call
                // throws, this text remains.
                this.lblServiceState.Text = WuLiServer.Resources.GlobalStrings.ServiceIs + ": " + WuLiServer.Resources.GlobalStrings.NotAvailable;
                this.stbLabelServiceState.Text = WuLiServer.Resources.GlobalStrings.ServiceIs + ": " + WuLiServer.Resources.GlobalStrings.NotAvailable;

                string strServiceName = ProjectInstaller.GetServiceName();

                // Linear search with a case-sensitive, exact Equals; the first match wins and the
                // loop stops there. If nothing matches, m_ctrl stays null.
                ServiceController[] arServices = ServiceController.GetServices();
                if (arServices != null && arServices.Length > 0)
                {
                    foreach (ServiceController ctrl in arServices)
                    {
                        if (ctrl.ServiceName.Equals(strServiceName))
                        {
                            m_ctrl = ctrl;
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                m_log.Error(ex);
            }
        }

        #endregion


        /// <summary>
        /// Controller for the installed service; set once in the constructor, disposed and nulled
        /// in FormClosed so Dispose does not release it a second time.
        /// </summary>
        private ServiceController m_ctrl;
        /// <summary>
        /// Error dialog prepared by UpdateLicenceManagerInfos only when a licence error has an
        /// inner exception; its presence alone drives the visibility of
        /// btErweiterteFehlerinformation.
        /// </summary>
        private ErweiterteFehlerInformation m_extendedErrorInfo;
        private WuLiServer.LicenceManager m_licmanager;

        /// <summary>
        /// May be assigned before the form loads; Load only creates its own LicenceManager when
        /// this is still null, so a value set here takes precedence.
        /// </summary>
        public WuLiServer.LicenceManager LicenceManager
        {
            get
            {
                return m_licmanager;
            }

            set
            {
                m_licmanager = value;
            }
        }

        

        /// <summary>
        /// OnUserInterface has the event broker call this handler on the UI thread, so the label
        /// can be set directly. If no Infos were sent, the label shows Unknown. If there is no
        /// ValidToTimestamp value, it shows Unlimited.
        /// </summary>
        [Appccelerate.EventBroker.EventSubscription("topic://IniFileMainSectionChanged", typeof(Appccelerate.EventBroker.Handlers.OnUserInterface))]
        public void HandleIniFileMainSectionChanged(object sender, WuLiTools.IniFileMainSectionChangedEventArgs e)
        {
            if (e.Infos != null)
            {
                if (e.Infos.ValidToTimestamp.HasValue)
                {
                    LicenceExpiresInfoLabel.Text = WuLiServer.Resources.GlobalStrings.LicenceValidUntil + ": " + e.Infos.ValidToTimestamp.Value.ToLongDateString();
                }
                else
                {
                    LicenceExpiresInfoLabel.Text = WuLiServer.Resources.GlobalStrings.LicenceValidUntil + ": " + WuLiServer.Resources.GlobalStrings.Unlimited; 
                }
            }
            else
            {
                LicenceExpiresInfoLabel.Text = WuLiServer.Resources.GlobalStrings.LicenceValidUntil + ": " + WuLiServer.Resources.GlobalStrings.Unknown;
            }
        }

        /// <summary>
        /// Opens Explorer on the folder that holds the executing assembly; failures, such as
        /// Explorer not starting, are logged and shown rather than thrown.
        /// </summary>
        private void applicationDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("explorer.exe", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Replaces the designer's placeholder texts, which start with "#", with resource strings;
        /// it runs from Load, so it also resets the licence expiry label to Unknown until an
        /// IniFileMainSectionChanged event arrives.
        /// </summary>
        private void ApplyCulture()
        {
            this.wuLiMaToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemWuLiMa;
            this.einstellungenToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemPreferences;
            this.lizenzAbmeldenToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemLogoutLicense;
            this.beendenToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemEnd;
            this.serviceToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemService;
            this.startToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemServiceStart;
            this.stopToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemServiceStop;
            this.updateToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemServiceUpdateStatus;
            this.goToToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemGoTo_;
            this.adminToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemAdmin_;
            this.refreshToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemRefreshTab;
            this.dataDirectoryToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemDataDirectory;
            this.applicationDirectoryToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.MenuItemApplicationDirectory;
            this.refreshLicenceInfosToolStripMenuItem.Text = WuLiServer.Resources.GlobalStrings.RefreshLicenceInfos;


            this.tabLicMan.Text = WuLiServer.Resources.GlobalStrings.LicenceManager;
            this.tabService.Text = WuLiServer.Resources.GlobalStrings.ServiceDetails;
            this.tabLicenceDetails.Text = WuLiServer.Resources.GlobalStrings.LicenceDetails;
            this.tabUserlist.Text = WuLiServer.Resources.GlobalStrings.Userlist;

            this.LicenceExpiresInfoLabel.Text = WuLiServer.Resources.GlobalStrings.LicenceValidUntil + ": " + WuLiServer.Resources.GlobalStrings.Unknown;
            this.btErweiterteFehlerinformation.Text = WuLiServer.Resources.GlobalStrings.ButtonErrorInformation;

            this.btExtendedServiceExceptionsInfos.Text = WuLiServer.Resources.GlobalStrings.ButtonErrorInformation;

            btStart.Text = WuLiServer.Resources.GlobalStrings.ButtonStart;
            btStop.Text = WuLiServer.Resources.GlobalStrings.ButtonStop;
            btUpdate.Text = WuLiServer.Resources.GlobalStrings.Update;


        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Does nothing unless UpdateLicenceManagerInfos stored an error dialog; the button is only
        /// visible in that case anyway.
        /// </summary>
        private void btErweiterteFehlerinformation_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_extendedErrorInfo != null)
                {
                    m_extendedErrorInfo.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        private ErweiterteFehlerInformation m_extendedServiceExceptionsInfos;

        /// <summary>
        /// Shows the dialog holding the last exception from StartService; the dialog object is kept
        /// for reuse and replaced on the next start failure.
        /// </summary>
        private void btExtendedServiceExceptionsInfos_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_extendedServiceExceptionsInfos != null)
                {
                    m_extendedServiceExceptionsInfos.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            this.StartService();
        }

        private void btStop_Click(object sender, EventArgs e)
        {
            this.StopService();
        }

        private void btUpdate_Click(object sender, EventArgs e)
        {
            // Passing true makes a failing state refresh visible to the user instead of only being
            // logged.
            this.UpdateServiceUI(true);
        }

        private void dataDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens Explorer on the licence manager's data path; errors are logged and shown.
                Process.Start("explorer.exe", WuLiServer.LicenceManager.ApplicationDataPath);
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Runs after each rebinding of dgvRulesList; the column names must match the bound
        /// properties, otherwise the string indexer yields null and setting HeaderText throws.
        /// </summary>
        private void dgvRulesList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            this.dgvRulesList.Columns["SoftwareIdentifier"].HeaderText = WuLiServer.Resources.GlobalStrings.Software;
            this.dgvRulesList.Columns["MaxInstances"].HeaderText = WuLiServer.Resources.GlobalStrings.LicenceCount;
            this.dgvRulesList.Columns["CurrentUsedInstances"].HeaderText = WuLiServer.Resources.GlobalStrings.ActiveSessionCount;
        }

        /// <summary>
        /// Hides the AccessRule column and localizes the rest; as above, each named column must
        /// exist in the bound LicenceUserList or this handler throws.
        /// </summary>
        private void dgvUserList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            this.dgvUserList.Columns["AccessRule"].Visible = false;
            this.dgvUserList.Columns["IP"].HeaderText = WuLiServer.Resources.GlobalStrings.IP;
            this.dgvUserList.Columns["LogInTime"].HeaderText = WuLiServer.Resources.GlobalStrings.LogInTime;
            this.dgvUserList.Columns["LogOutTime"].HeaderText = WuLiServer.Resources.GlobalStrings.LogOutTime;
            this.dgvUserList.Columns["Name"].HeaderText = WuLiServer.Resources.GlobalStrings.Name;
            this.dgvUserList.Columns["PortNr"].HeaderText = WuLiServer.Resources.GlobalStrings.PortNumber;
        }

        private void einstellungenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowSettingsDialog();
        }

        /// <summary>
        /// Releasing and nulling the controller here keeps the Dispose override from disposing it
        /// again.
        /// </summary>
        private void frmWuLiMaService_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_ctrl != null)
            {
                m_ctrl.Dispose();
                m_ctrl = null;
            }
        }

        /// <summary>
        /// Only outside debug mode: if a user closes the window while the service is not running,
        /// the user is offered a start. Any exception, including one from refreshing the
        /// controller, is logged, and only a user-initiated close asks whether to quit anyway;
        /// answering No cancels. Closes for other reasons, such as system shutdown, are never
        /// prompted.
        /// </summary>
        private void frmWuLiMaService_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!WuLiTools.Application.ApplicationContext.IsDebug)
            {
                try
                {
                    m_ctrl.Refresh();
                    if (m_ctrl.Status != ServiceControllerStatus.Running && e.CloseReason == CloseReason.UserClosing)
                    {
                        if (MessageBox.Show(WuLiServer.Resources.GlobalStrings.TheServiceIsNotActive + " " + WuLiServer.Resources.GlobalStrings.DoYouWantToStartTheServiceNow, WuLiServer.Resources.GlobalStrings.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            WuLiMaService.StartServiceByController(m_ctrl);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_log.Error(ex);
                    m_log.Error(e.CloseReason);

                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        if (MessageBox.Show(ex.Message + Environment.NewLine + WuLiServer.Resources.GlobalStrings.DoYouWantToQuitTheProgramAnyway, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }

            // Unregistering only when the close goes ahead keeps the form subscribed if the user
            // chose to stay.
            if (!e.Cancel)
            {
                WuLiTools.Application.ApplicationContext.ApplicationEventBroker.Unregister(this);
            }
        }

        /// <summary>
        /// Registration comes first so event subscriptions such as IniFileMainSectionChanged are
        /// active from the start; the licence manager must exist before UpdateServiceState, which
        /// reads it in debug mode.
        /// </summary>
        private void frmWuLiMaService_Load(object sender, EventArgs e)
        {
            WuLiTools.Application.ApplicationContext.ApplicationEventBroker.Register(this);

            this.ApplyCulture();

            if (m_licmanager == null)
            {
                m_licmanager = new WuLiServer.LicenceManager();
            }

            // The admin menu is shown only in debug mode.
            if (WuLiTools.Application.ApplicationContext.IsDebug)
            {
                this.adminToolStripMenuItem.Visible = true;
            }
            else
            {
                this.adminToolStripMenuItem.Visible = false;
            }
            try
            {                
                // A failure here is logged at Info level only, since the initial state text
                // already reads as not available.
                this.UpdateServiceState();
            }
            catch(Exception ex)
            {
                m_log.Info(ex);
            }
        }

        /// <summary>
        /// Any exception while reading the state counts as stopped, so settings and licence logout
        /// stay reachable when the service cannot be queried; for example a controller that throws
        /// on Refresh yields true.
        /// </summary>
        private bool IsServiceStopped()
        {
            bool boRetVal;

            try
            {
                if (UpdateServiceState() == ServiceControllerStatus.Stopped)
                {
                    boRetVal = true;
                }
                else
                {
                    boRetVal = false;
                }

            }
            catch
            {
                boRetVal = true;
            }

            return boRetVal;
        }

        private void lizenzAbmeldenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.LizenzAbmeldung();

        }

        /// <summary>
        /// Logout requires a stopped service and an explicit Yes, with No as the default button,
        /// before RemoveLicence runs; otherwise a fixed note is shown and nothing changes.
        /// </summary>
        private void LizenzAbmeldung()
        {
            try
            {
                if (this.IsServiceStopped())
                {
                    string strFrage = string.Format(WuLiServer.Resources.GlobalStrings.DoYouWantToLogOutAndDeactivateTheLicenseWithTheSerialNumberXNow, m_licmanager.WulimaSettings.SerialNumber) + Environment.NewLine + WuLiServer.Resources.GlobalStrings.ForANewLoginAllSettingsHaveToBeEnteredAgain;
                    if (MessageBox.Show(this, strFrage, WuLiServer.Resources.GlobalStrings.LogoutLicence, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        m_licmanager.RemoveLicence();
                    }
                }
                else
                {
                    MessageBox.Show(this, "Vor dem Abmelden der Lizenz muss der Dienst angehalten werden!", WuLiServer.Resources.GlobalStrings.Note, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, WuLiServer.Resources.GlobalStrings.FailedToRemoveTheLicense, WuLiServer.Resources.GlobalStrings.AnUnexpectedErrorOccurred, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                ErweiterteFehlerInformation extendedErrorInfo = new ErweiterteFehlerInformation();
                extendedErrorInfo.ExceptionToShow = ex;
                extendedErrorInfo.ShowDialog(this);
            }
            finally
            {
                // Runs on success, refusal and failure alike, so the visible tab always reflects
                // the licence state after the attempt.
                this.RefreshCurrentViewTab();
            }
        }

        /// <summary>
        /// Chooses the same updater the tab's Enter handler uses; the service tab is refreshed
        /// without a message box, and any exception from the other updaters is only logged.
        /// </summary>
        private void RefreshCurrentViewTab()
        {
            try
            {
                if (tabControl.SelectedTab == tabService)
                {
                    this.UpdateServiceUI(false);
                }
                else if (tabControl.SelectedTab == tabLicenceDetails)
                {
                    this.UpdateLicenceDetails();
                }
                else if (tabControl.SelectedTab == tabUserlist)
                {
                    this.UpdateUserList();
                }
                else if (tabControl.SelectedTab == tabLicMan)
                {
                    this.UpdateLicenceManagerInfos();
                }
            }
            catch (Exception ex)
            {
                m_log.Error(ex);

            }
        }

        private void refreshLicenceInfosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks the licence manager to refresh its licence data; this handler shows no result
            // and does not refresh the tabs itself.
            this.m_licmanager.ForceLicenceUpdate();
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RefreshCurrentViewTab();
        }

        /// <summary>
        /// Opens the settings dialog only when the service reads as stopped; otherwise it returns
        /// silently. Settings are written back to the licence manager only when the dialog ends
        /// with OK, after which the licence manager tab labels are rebuilt.
        /// </summary>
        private void ShowSettingsDialog()
        {
            try
            {
                if (this.IsServiceStopped())
                {
                    using (EinstellungenWulima ew = new EinstellungenWulima())
                    {
                        ew.WulimaSettings = m_licmanager.WulimaSettings;
                        if (ew.ShowDialog(this) == DialogResult.OK)
                        {
                            m_licmanager.WulimaSettings = ew.WulimaSettings;
                            this.UpdateLicenceManagerInfos();
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.RefreshCurrentViewTab();
            }
        }

        /// <summary>
        /// In debug mode the server runs inside this process via StartServer; otherwise the
        /// installed service is started through its controller. Enabling timer100ms lets
        /// UpdateServiceState poll until Running or Stopped, where it switches the timer off again;
        /// the early return for a missing service leaves the timer off.
        /// </summary>
        private void StartService()
        {
            try
            {
                if (WuLiTools.Application.ApplicationContext.IsDebug)
                {
                    m_licmanager.StartServer();
                }
                else
                {
                    if (m_ctrl != null)
                    {
                        WuLiMaService.StartServiceByController(m_ctrl);
                    }
                    else
                    {
                        MessageBox.Show(this, WuLiServer.Resources.GlobalStrings.TheServiceCouldNotBeFound, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                this.timer100ms.Enabled = true;
            }
            catch (Exception ex)
            {
                this.btExtendedServiceExceptionsInfos.Visible = true;
                m_extendedServiceExceptionsInfos?.Dispose();
                m_extendedServiceExceptionsInfos = new ErweiterteFehlerInformation();
                m_extendedServiceExceptionsInfos.ExceptionToShow = ex;

                MessageBox.Show(this, WuLiServer.Resources.GlobalStrings.AnUnexpectedErrorOccurred, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);                    
            }
        }

        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.StartService();
        }

        /// <summary>
        /// Mirrors StartService: StopServer in debug mode, the controller's Stop otherwise, then
        /// polling via timer100ms until the state settles; errors are logged and shown.
        /// </summary>
        private void StopService()
        {
            try
            {
                if (WuLiTools.Application.ApplicationContext.IsDebug)
                {
                    m_licmanager.StopServer();

                }
                else
                {
                    this.m_ctrl.Stop();
                }

                this.timer100ms.Enabled = true;
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.StopService();
        }

        private void tabLicenceDetails_Enter(object sender, EventArgs e)
        {
            this.UpdateLicenceDetails();
        }

        private void tabLicMan_Enter(object sender, EventArgs e)
        {
            this.UpdateLicenceManagerInfos();
        }

        private void tabService_Enter(object sender, EventArgs e)
        {
            this.UpdateServiceUI(false);
        }

        private void tabUserlist_Enter(object sender, EventArgs e)
        {
            this.UpdateUserList();
        }

        /// <summary>
        /// If reading the state fails, polling stops rather than failing on every 100 ms tick; a
        /// later start, stop or refresh must turn it on again.
        /// </summary>
        private void timer100ms_Tick(object sender, EventArgs e)
        {
            try
            {                
                UpdateServiceState();
            }
            catch
            {
                this.timer100ms.Enabled = false;
            }
        }

        /// <summary>
        /// Refreshes the licence information first, discarding its error text, then binds a freshly
        /// created rule view model, which triggers dgvRulesList_DataBindingComplete to set the
        /// column headers. Errors are logged and shown.
        /// </summary>
        private void UpdateLicenceDetails()
        {
            try
            {
                string errorString;

                m_licmanager.GetLicenceInformation(out errorString);
                SoftwareAccessRuleListViewModel rules = SoftwareAccessRuleListViewModel.Create();

                dgvRulesList.DataSource = rules;

                dgvRulesList.AutoResizeColumns();
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                MessageBox.Show(this, ex.Message);
            }

        }

        /// <summary>
        /// Valid licences show the remaining time as two-digit parts: a span of 3 days, 4 hours and
        /// 5 minutes is formatted with "03", "04" and "05". Invalid ones show Expired regardless of
        /// the span.
        /// </summary>
        private void UpdateLicenceExpiryInfos(LicFileExpiryInformation licFileExpiryInformations)
        {
            var timespan = licFileExpiryInformations.ExpiryTimeSpan;
            string infotext;


            string timestr;
            if (licFileExpiryInformations.IsValid)
            {
                timestr = String.Format(WuLiServer.Resources.GlobalStrings.XDaysYHoursZMinutes, timespan.ToString("dd"), timespan.ToString("hh"), timespan.ToString("mm"));
            }
            else
            {
                timestr = WuLiServer.Resources.GlobalStrings.Expired;
            }
          


            infotext = WuLiServer.Resources.GlobalStrings.LicenseLifetime + ": " + timestr;
            this.lblExpiryInfo.Text = infotext;


        }

        /// <summary>
        /// May throw, for example when the controller cannot be refreshed; callers catch and decide
        /// whether to log, show, or treat the failure as stopped. Without a controller outside
        /// debug mode the state stays at its default of Stopped.
        /// </summary>
        private ServiceControllerStatus UpdateServiceState()
        {
            this.btExtendedServiceExceptionsInfos.Visible = false;
            ServiceControllerStatus serviceState = ServiceControllerStatus.Stopped;

            // The cast in this foreach requires every drop-down item to be a ToolStripMenuItem; a
            // separator or other item type here would throw InvalidCastException.
            foreach (ToolStripMenuItem item in serviceToolStripMenuItem.DropDownItems)
            {
                item.Enabled = false;
            }

            // Update and licence refresh stay usable in every state; the lookups go by item Name,
            // so renaming those items in the designer breaks them.
            this.serviceToolStripMenuItem.DropDownItems["updateToolStripMenuItem"].Enabled = true;
            this.serviceToolStripMenuItem.DropDownItems["refreshLicenceInfosToolStripMenuItem"].Enabled = true;

            foreach (System.Windows.Forms.Button button in m_serviceButtons)
            {
                button.Enabled = false;
            }

            if (WuLiTools.Application.ApplicationContext.IsDebug)
            {
                if (m_licmanager.IsRunning)
                {
                    serviceState = ServiceControllerStatus.Running;
                }

            }
            else if (this.m_ctrl != null)
            {
                this.m_ctrl.Refresh();
                serviceState = this.m_ctrl.Status;
            }

            this.lblServiceState.Text = string.Format("{0}: {1}", WuLiServer.Resources.GlobalStrings.ServiceIs, serviceState);
            this.stbLabelServiceState.Text = string.Format("{0}: {1}", WuLiServer.Resources.GlobalStrings.ServiceIs, serviceState);
            // Only the two settled states enable a control and stop the timer. Pending or paused
            // states leave Start and Stop disabled and the timer running, so polling continues
            // until the service reaches Running or Stopped.
            if (serviceState == ServiceControllerStatus.Running)
            {
                this.serviceToolStripMenuItem.DropDownItems["stopToolStripMenuItem"].Enabled = true;
                btStop.Enabled = true;
                this.timer100ms.Enabled = false;
            }
            else if (serviceState == ServiceControllerStatus.Stopped)
            {
                btStart.Enabled = true;
                this.serviceToolStripMenuItem.DropDownItems["startToolStripMenuItem"].Enabled = true;
                this.timer100ms.Enabled = false;
            }

            return serviceState;
        }

        /// <summary>
        /// Wraps UpdateServiceState so it never throws: failures are always logged and only shown
        /// when boShowError is true, as for the Update button and menu item.
        /// </summary>
        private void UpdateServiceUI(bool boShowError)
        {
            try
            {                
                this.UpdateServiceState();
            }
            catch (Exception ex)
            {
                m_log.Error(ex);
                if (boShowError)
                {
                    MessageBox.Show(this, ex.Message, WuLiServer.Resources.GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateServiceUI(true);
        }

        /// <summary>
        /// Sorts the object returned by Clone rather than the one Load returned, then rebinds the
        /// grid. There is no catch here; exceptions reach the tab Enter handler or the catch in
        /// RefreshCurrentViewTab.
        /// </summary>
        private void UpdateUserList()
        {
            LicenceUserList userList = (LicenceUserList)LicenceUserList.Instance.Load().Clone();

            LicenceUserLogOutSort userListSort = new LicenceUserLogOutSort();
            userList.Sort(userListSort);

            this.dgvUserList.DataSource = userList;
            this.dgvUserList.AutoResizeColumns();
        }

        /// <summary>
        /// The old error dialog is discarded first so the button visibility set at the end reflects
        /// only this run. Version, source and port are filled outside the try, so an exception
        /// there leaves the rest of the tab stale.
        /// </summary>
        private void UpdateLicenceManagerInfos()
        {
            this.m_extendedErrorInfo?.Dispose();
            this.m_extendedErrorInfo = null;

            Assembly licmanasm = Assembly.GetAssembly(typeof(WuLiServer.LicenceManager));
            
            this.lblLicManagerVersion.Text = licmanasm.GetName().Name + " " + licmanasm.GetName().Version.ToString();
            
            this.lblLizenzQuelle.Text = WuLiServer.Resources.GlobalStrings.LicenceSource + ": " + m_licmanager.LicenceSource.ToString();
            
            this.lblPortNr.Text = WuLiServer.Resources.GlobalStrings.PortNumber + ": " + m_licmanager.PortNr.ToString();
            
            this.UpdateLicenceExpiryInfos(m_licmanager.GetLicenceFileExpiryInformation());
            try
            {
                string errorString;

                m_licmanager.GetLicenceInformation(out errorString);

                this.lblSerNr.Text =  WuLiServer.Resources.GlobalStrings.SerialNumber + ": " + m_licmanager.SerialNumber;

                this.UpdateLicenceExpiryInfos(m_licmanager.GetLicenceFileExpiryInformation());

                // A licence state other than LICENCE_OK that carries an exception is rethrown into
                // the catch below, so it is reported the same way as a failure from
                // GetLicenceInformation; a bad state without an exception is not reported here.
                LicFileStateContainer container = m_licmanager.CurrentLicFileState;
                if (container.State != LicFileState.LICENCE_OK)
                {
                    if (container.Exception != null)
                    {
                        throw container.Exception;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log.Error(ex);

                // The details dialog is offered only when the exception has an inner exception;
                // either way the serial number label shows the exception message.
                if (ex.InnerException != null)
                {
                    this.m_extendedErrorInfo = new ErweiterteFehlerInformation();
                    this.m_extendedErrorInfo.ExceptionToShow = ex;
                }

                this.lblSerNr.Text = ex.Message;

            }

            this.btErweiterteFehlerinformation.Visible = m_extendedErrorInfo != null;
        }

        /// <summary>
        /// Settings and licence logout are enabled only when the service is stopped; the flag
        /// starts true and a failed state read leaves it true, the same fallback IsServiceStopped
        /// uses.
        /// </summary>
        private void wuLiMaToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            bool serviceIsStopped = true;
            try
            {
                if (UpdateServiceState() == ServiceControllerStatus.Stopped)
                {
                    serviceIsStopped = true;
                }
                else
                {
                    serviceIsStopped = false;
                }
            }
            catch
            {
            }
            finally
            {
                einstellungenToolStripMenuItem.Enabled = serviceIsStopped;
                lizenzAbmeldenToolStripMenuItem.Enabled = serviceIsStopped;
            }


        }


        #region Dispose
        /// <summary>
        /// Releases the designer components and the service controller; after FormClosed m_ctrl is
        /// already null, so it is not disposed twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (m_ctrl != null)
                {
                    m_ctrl.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose


        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmWuLiMaService));
            this.statusBar = new StatusStrip();
            this.lblAppName = new ToolStripStatusLabel();
            this.lblVersion = new ToolStripStatusLabel();
            this.stbLabelServiceState = new ToolStripStatusLabel();
            this.menuStrip1 = new MenuStrip();
            this.wuLiMaToolStripMenuItem = new ToolStripMenuItem();
            this.einstellungenToolStripMenuItem = new ToolStripMenuItem();
            this.lizenzAbmeldenToolStripMenuItem = new ToolStripMenuItem();
            this.beendenToolStripMenuItem = new ToolStripMenuItem();
            this.serviceToolStripMenuItem = new ToolStripMenuItem();
            this.startToolStripMenuItem = new ToolStripMenuItem();
            this.stopToolStripMenuItem = new ToolStripMenuItem();
            this.updateToolStripMenuItem = new ToolStripMenuItem();
            this.refreshLicenceInfosToolStripMenuItem = new ToolStripMenuItem();
            this.goToToolStripMenuItem = new ToolStripMenuItem();
            this.dataDirectoryToolStripMenuItem = new ToolStripMenuItem();
            this.applicationDirectoryToolStripMenuItem = new ToolStripMenuItem();
            this.refreshToolStripMenuItem = new ToolStripMenuItem();
            this.adminToolStripMenuItem = new ToolStripMenuItem();
            this.timer100ms = new Timer(this.components);
            this.tabUserlist = new TabPage();
            this.dgvUserList = new DataGridView();
            this.tabService = new TabPage();
            this.btUpdate = new System.Windows.Forms.Button();
            this.btStop = new System.Windows.Forms.Button();
            this.btStart = new System.Windows.Forms.Button();
            this.lblServiceState = new System.Windows.Forms.Label();
            this.tabLicMan = new TabPage();
            this.lblExpiryInfo = new System.Windows.Forms.Label();
            this.btErweiterteFehlerinformation = new System.Windows.Forms.Button();
            this.lblLizenzQuelle = new System.Windows.Forms.Label();
            this.lblLicManagerVersion = new System.Windows.Forms.Label();
            this.lblPortNr = new System.Windows.Forms.Label();
            this.lblSerNr = new System.Windows.Forms.Label();
            this.tabControl = new TabControl();
            this.tabLicenceDetails = new TabPage();
            this.dgvRulesList = new DataGridView();
            this.LicenceDetailsPanel = new Panel();
            this.LicenceExpiresInfoLabel = new System.Windows.Forms.Label();
            this.lblInstanceName = new System.Windows.Forms.Label();
            this.licenceUserListBindingSource = new BindingSource(this.components);
            this.btExtendedServiceExceptionsInfos = new System.Windows.Forms.Button();
            this.statusBar.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabUserlist.SuspendLayout();
            ((ISupportInitialize)(this.dgvUserList)).BeginInit();
            this.tabService.SuspendLayout();
            this.tabLicMan.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabLicenceDetails.SuspendLayout();
            ((ISupportInitialize)(this.dgvRulesList)).BeginInit();
            this.LicenceDetailsPanel.SuspendLayout();
            ((ISupportInitialize)(this.licenceUserListBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new ToolStripItem[] {
            this.lblAppName,
            this.lblVersion,
            this.stbLabelServiceState});
            this.statusBar.Location = new System.Drawing.Point(0, 356);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(458, 24);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 1;
            this.statusBar.Text = "statusStrip1";
            // 
            // lblAppName
            // 
            this.lblAppName.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.lblAppName.BorderStyle = Border3DStyle.SunkenOuter;
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(65, 19);
            this.lblAppName.Text = "AppName";
            // 
            // lblVersion
            // 
            this.lblVersion.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.lblVersion.BorderStyle = Border3DStyle.SunkenOuter;
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(49, 19);
            this.lblVersion.Text = "Version";
            // 
            // stbLabelServiceState
            // 
            this.stbLabelServiceState.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.stbLabelServiceState.BorderStyle = Border3DStyle.SunkenOuter;
            this.stbLabelServiceState.Name = "stbLabelServiceState";
            this.stbLabelServiceState.Size = new System.Drawing.Size(74, 19);
            this.stbLabelServiceState.Text = "ServiceState";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.wuLiMaToolStripMenuItem,
            this.serviceToolStripMenuItem,
            this.goToToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.adminToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(458, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // wuLiMaToolStripMenuItem
            // 
            this.wuLiMaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.einstellungenToolStripMenuItem,
            this.lizenzAbmeldenToolStripMenuItem,
            this.beendenToolStripMenuItem});
            this.wuLiMaToolStripMenuItem.Name = "wuLiMaToolStripMenuItem";
            this.wuLiMaToolStripMenuItem.Size = new System.Drawing.Size(70, 20);
            this.wuLiMaToolStripMenuItem.Text = "#&WuLiMa";
            this.wuLiMaToolStripMenuItem.DropDownOpening += new EventHandler(this.wuLiMaToolStripMenuItem_DropDownOpening);
            // 
            // einstellungenToolStripMenuItem
            // 
            this.einstellungenToolStripMenuItem.Name = "einstellungenToolStripMenuItem";
            this.einstellungenToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.einstellungenToolStripMenuItem.Text = "#&Einstellungen";
            this.einstellungenToolStripMenuItem.Click += new EventHandler(this.einstellungenToolStripMenuItem_Click);
            // 
            // lizenzAbmeldenToolStripMenuItem
            // 
            this.lizenzAbmeldenToolStripMenuItem.Name = "lizenzAbmeldenToolStripMenuItem";
            this.lizenzAbmeldenToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.lizenzAbmeldenToolStripMenuItem.Text = "#Lizenz &abmelden";
            this.lizenzAbmeldenToolStripMenuItem.Click += new EventHandler(this.lizenzAbmeldenToolStripMenuItem_Click);
            // 
            // beendenToolStripMenuItem
            // 
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.beendenToolStripMenuItem.Text = "#&Beenden";
            this.beendenToolStripMenuItem.Click += new EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // serviceToolStripMenuItem
            // 
            this.serviceToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.refreshLicenceInfosToolStripMenuItem});
            this.serviceToolStripMenuItem.Name = "serviceToolStripMenuItem";
            this.serviceToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.serviceToolStripMenuItem.Text = "#&Service";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.startToolStripMenuItem.Text = "#S&tart";
            this.startToolStripMenuItem.Click += new EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.stopToolStripMenuItem.Text = "#Sto&p";
            this.stopToolStripMenuItem.Click += new EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.updateToolStripMenuItem.Text = "#&Update";
            this.updateToolStripMenuItem.Click += new EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // refreshLicenceInfosToolStripMenuItem
            // 
            this.refreshLicenceInfosToolStripMenuItem.Name = "refreshLicenceInfosToolStripMenuItem";
            this.refreshLicenceInfosToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.refreshLicenceInfosToolStripMenuItem.Text = "#RefreshLicenceInfos";
            this.refreshLicenceInfosToolStripMenuItem.Click += new EventHandler(this.refreshLicenceInfosToolStripMenuItem_Click);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.dataDirectoryToolStripMenuItem,
            this.applicationDirectoryToolStripMenuItem});
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            this.goToToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.goToToolStripMenuItem.Text = "#&Go To...";
            // 
            // dataDirectoryToolStripMenuItem
            // 
            this.dataDirectoryToolStripMenuItem.Name = "dataDirectoryToolStripMenuItem";
            this.dataDirectoryToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.dataDirectoryToolStripMenuItem.Text = "#&Data directory";
            this.dataDirectoryToolStripMenuItem.Click += new EventHandler(this.dataDirectoryToolStripMenuItem_Click);
            // 
            // applicationDirectoryToolStripMenuItem
            // 
            this.applicationDirectoryToolStripMenuItem.Name = "applicationDirectoryToolStripMenuItem";
            this.applicationDirectoryToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.applicationDirectoryToolStripMenuItem.Text = "#&Application directory";
            this.applicationDirectoryToolStripMenuItem.Click += new EventHandler(this.applicationDirectoryToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.refreshToolStripMenuItem.Text = "#&Refresh";
            this.refreshToolStripMenuItem.Click += new EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // adminToolStripMenuItem
            // 
            this.adminToolStripMenuItem.Name = "adminToolStripMenuItem";
            this.adminToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.adminToolStripMenuItem.Text = "#Admin...";
            // 
            // timer100ms
            // 
            this.timer100ms.Tick += new EventHandler(this.timer100ms_Tick);
            // 
            // tabUserlist
            // 
            this.tabUserlist.Controls.Add(this.dgvUserList);
            this.tabUserlist.Location = new System.Drawing.Point(4, 22);
            this.tabUserlist.Name = "tabUserlist";
            this.tabUserlist.Padding = new Padding(3);
            this.tabUserlist.Size = new System.Drawing.Size(450, 288);
            this.tabUserlist.TabIndex = 4;
            this.tabUserlist.Text = "#Benutzerliste";
            this.tabUserlist.UseVisualStyleBackColor = true;
            this.tabUserlist.Enter += new EventHandler(this.tabUserlist_Enter);
            // 
            // dgvUserList
            // 
            this.dgvUserList.AllowUserToAddRows = false;
            this.dgvUserList.AllowUserToDeleteRows = false;
            this.dgvUserList.AllowUserToOrderColumns = true;
            this.dgvUserList.AllowUserToResizeRows = false;
            this.dgvUserList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvUserList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvUserList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgvUserList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvUserList.Dock = DockStyle.Fill;
            this.dgvUserList.Location = new System.Drawing.Point(3, 3);
            this.dgvUserList.Name = "dgvUserList";
            this.dgvUserList.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgvUserList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvUserList.RowHeadersVisible = false;
            this.dgvUserList.Size = new System.Drawing.Size(444, 282);
            this.dgvUserList.TabIndex = 1;
            this.dgvUserList.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgvUserList_DataBindingComplete);
            // 
            // tabService
            // 
            this.tabService.Controls.Add(this.btExtendedServiceExceptionsInfos);
            this.tabService.Controls.Add(this.btUpdate);
            this.tabService.Controls.Add(this.btStop);
            this.tabService.Controls.Add(this.btStart);
            this.tabService.Controls.Add(this.lblServiceState);
            this.tabService.Location = new System.Drawing.Point(4, 22);
            this.tabService.Name = "tabService";
            this.tabService.Padding = new Padding(3);
            this.tabService.Size = new System.Drawing.Size(450, 288);
            this.tabService.TabIndex = 3;
            this.tabService.Text = "#Service";
            this.tabService.UseVisualStyleBackColor = true;
            this.tabService.Enter += new EventHandler(this.tabService_Enter);
            // 
            // btUpdate
            // 
            this.btUpdate.Location = new System.Drawing.Point(274, 56);
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(105, 40);
            this.btUpdate.TabIndex = 5;
            this.btUpdate.Text = "&Update";
            this.btUpdate.UseVisualStyleBackColor = true;
            this.btUpdate.Click += new EventHandler(this.btUpdate_Click);
            // 
            // btStop
            // 
            this.btStop.Location = new System.Drawing.Point(149, 56);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(105, 40);
            this.btStop.TabIndex = 5;
            this.btStop.Text = "Sto&p";
            this.btStop.UseVisualStyleBackColor = true;
            this.btStop.Click += new EventHandler(this.btStop_Click);
            // 
            // btStart
            // 
            this.btStart.Location = new System.Drawing.Point(26, 56);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(105, 40);
            this.btStart.TabIndex = 5;
            this.btStart.Text = "S&tart";
            this.btStart.UseVisualStyleBackColor = true;
            this.btStart.Click += new EventHandler(this.btStart_Click);
            // 
            // lblServiceState
            // 
            this.lblServiceState.Location = new System.Drawing.Point(23, 13);
            this.lblServiceState.Name = "lblServiceState";
            this.lblServiceState.Size = new System.Drawing.Size(210, 40);
            this.lblServiceState.TabIndex = 4;
            this.lblServiceState.Text = "label1";
            // 
            // tabLicMan
            // 
            this.tabLicMan.Controls.Add(this.lblExpiryInfo);
            this.tabLicMan.Controls.Add(this.btErweiterteFehlerinformation);
            this.tabLicMan.Controls.Add(this.lblLizenzQuelle);
            this.tabLicMan.Controls.Add(this.lblLicManagerVersion);
            this.tabLicMan.Controls.Add(this.lblPortNr);
            this.tabLicMan.Controls.Add(this.lblSerNr);
            this.tabLicMan.Location = new System.Drawing.Point(4, 22);
            this.tabLicMan.Name = "tabLicMan";
            this.tabLicMan.Padding = new Padding(3);
            this.tabLicMan.Size = new System.Drawing.Size(450, 288);
            this.tabLicMan.TabIndex = 0;
            this.tabLicMan.Text = "#Licence Manager";
            this.tabLicMan.UseVisualStyleBackColor = true;
            this.tabLicMan.Enter += new EventHandler(this.tabLicMan_Enter);
            // 
            // lblExpiryInfo
            // 
            this.lblExpiryInfo.AutoSize = true;
            this.lblExpiryInfo.Location = new System.Drawing.Point(23, 136);
            this.lblExpiryInfo.Name = "lblExpiryInfo";
            this.lblExpiryInfo.Size = new System.Drawing.Size(51, 13);
            this.lblExpiryInfo.TabIndex = 6;
            this.lblExpiryInfo.Text = "Gültigkeit";
            // 
            // btErweiterteFehlerinformation
            // 
            this.btErweiterteFehlerinformation.Location = new System.Drawing.Point(154, 236);
            this.btErweiterteFehlerinformation.Name = "btErweiterteFehlerinformation";
            this.btErweiterteFehlerinformation.Size = new System.Drawing.Size(113, 23);
            this.btErweiterteFehlerinformation.TabIndex = 5;
            this.btErweiterteFehlerinformation.Text = "&Fehlerinformation";
            this.btErweiterteFehlerinformation.UseVisualStyleBackColor = true;
            this.btErweiterteFehlerinformation.Visible = false;
            this.btErweiterteFehlerinformation.Click += new EventHandler(this.btErweiterteFehlerinformation_Click);
            // 
            // lblLizenzQuelle
            // 
            this.lblLizenzQuelle.AutoSize = true;
            this.lblLizenzQuelle.Location = new System.Drawing.Point(23, 47);
            this.lblLizenzQuelle.Name = "lblLizenzQuelle";
            this.lblLizenzQuelle.Size = new System.Drawing.Size(65, 13);
            this.lblLizenzQuelle.TabIndex = 4;
            this.lblLizenzQuelle.Text = "Lizenzquelle";
            // 
            // lblLicManagerVersion
            // 
            this.lblLicManagerVersion.AutoSize = true;
            this.lblLicManagerVersion.Location = new System.Drawing.Point(23, 18);
            this.lblLicManagerVersion.Name = "lblLicManagerVersion";
            this.lblLicManagerVersion.Size = new System.Drawing.Size(42, 13);
            this.lblLicManagerVersion.TabIndex = 2;
            this.lblLicManagerVersion.Text = "Version";
            // 
            // lblPortNr
            // 
            this.lblPortNr.AutoSize = true;
            this.lblPortNr.Location = new System.Drawing.Point(23, 106);
            this.lblPortNr.Name = "lblPortNr";
            this.lblPortNr.Size = new System.Drawing.Size(40, 13);
            this.lblPortNr.TabIndex = 1;
            this.lblPortNr.Text = "Port Nr";
            // 
            // lblSerNr
            // 
            this.lblSerNr.AutoSize = true;
            this.lblSerNr.Location = new System.Drawing.Point(23, 76);
            this.lblSerNr.Name = "lblSerNr";
            this.lblSerNr.Size = new System.Drawing.Size(74, 13);
            this.lblSerNr.TabIndex = 0;
            this.lblSerNr.Text = "Seriennummer";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabLicMan);
            this.tabControl.Controls.Add(this.tabService);
            this.tabControl.Controls.Add(this.tabLicenceDetails);
            this.tabControl.Controls.Add(this.tabUserlist);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 42);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(458, 314);
            this.tabControl.TabIndex = 4;
            // 
            // tabLicenceDetails
            // 
            this.tabLicenceDetails.Controls.Add(this.dgvRulesList);
            this.tabLicenceDetails.Controls.Add(this.LicenceDetailsPanel);
            this.tabLicenceDetails.Location = new System.Drawing.Point(4, 22);
            this.tabLicenceDetails.Name = "tabLicenceDetails";
            this.tabLicenceDetails.Size = new System.Drawing.Size(450, 288);
            this.tabLicenceDetails.TabIndex = 5;
            this.tabLicenceDetails.Text = "#Lizenz-Details";
            this.tabLicenceDetails.UseVisualStyleBackColor = true;
            this.tabLicenceDetails.Enter += new EventHandler(this.tabLicenceDetails_Enter);
            // 
            // dgvRulesList
            // 
            this.dgvRulesList.AllowUserToAddRows = false;
            this.dgvRulesList.AllowUserToDeleteRows = false;
            this.dgvRulesList.AllowUserToOrderColumns = true;
            this.dgvRulesList.AllowUserToResizeRows = false;
            this.dgvRulesList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.dgvRulesList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvRulesList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            this.dgvRulesList.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvRulesList.Dock = DockStyle.Fill;
            this.dgvRulesList.Location = new System.Drawing.Point(0, 32);
            this.dgvRulesList.Name = "dgvRulesList";
            this.dgvRulesList.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            this.dgvRulesList.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvRulesList.RowHeadersVisible = false;
            this.dgvRulesList.Size = new System.Drawing.Size(450, 256);
            this.dgvRulesList.TabIndex = 0;
            this.dgvRulesList.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgvRulesList_DataBindingComplete);
            // 
            // LicenceDetailsPanel
            // 
            this.LicenceDetailsPanel.Controls.Add(this.LicenceExpiresInfoLabel);
            this.LicenceDetailsPanel.Dock = DockStyle.Top;
            this.LicenceDetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.LicenceDetailsPanel.Name = "LicenceDetailsPanel";
            this.LicenceDetailsPanel.Size = new System.Drawing.Size(450, 32);
            this.LicenceDetailsPanel.TabIndex = 1;
            // 
            // LicenceExpiresInfoLabel
            // 
            this.LicenceExpiresInfoLabel.Location = new System.Drawing.Point(8, 10);
            this.LicenceExpiresInfoLabel.Name = "LicenceExpiresInfoLabel";
            this.LicenceExpiresInfoLabel.Size = new System.Drawing.Size(413, 17);
            this.LicenceExpiresInfoLabel.TabIndex = 0;
            this.LicenceExpiresInfoLabel.Text = "#Lizenz gültig bis:";
            // 
            // lblInstanceName
            // 
            this.lblInstanceName.BackColor = System.Drawing.SystemColors.Info;
            this.lblInstanceName.Dock = DockStyle.Top;
            this.lblInstanceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstanceName.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblInstanceName.Location = new System.Drawing.Point(0, 24);
            this.lblInstanceName.Name = "lblInstanceName";
            this.lblInstanceName.Size = new System.Drawing.Size(458, 18);
            this.lblInstanceName.TabIndex = 8;
            this.lblInstanceName.Text = "#Instanz-Name:";
            this.lblInstanceName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // licenceUserListBindingSource
            // 
            this.licenceUserListBindingSource.DataSource = typeof(WuLiServer.LicenceUserList);
            // 
            // btExtendedServiceExceptionsInfos
            // 
            this.btExtendedServiceExceptionsInfos.Location = new System.Drawing.Point(131, 184);
            this.btExtendedServiceExceptionsInfos.Name = "btExtendedServiceExceptionsInfos";
            this.btExtendedServiceExceptionsInfos.Size = new System.Drawing.Size(143, 23);
            this.btExtendedServiceExceptionsInfos.TabIndex = 6;
            this.btExtendedServiceExceptionsInfos.Text = "btServiceExtendedExceptionsInfos";
            this.btExtendedServiceExceptionsInfos.UseVisualStyleBackColor = true;
            this.btExtendedServiceExceptionsInfos.Click += new System.EventHandler(this.btExtendedServiceExceptionsInfos_Click);
            // 
            // frmWuLiMaService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 380);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.lblInstanceName);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(443, 412);
            this.Name = "frmWuLiMaService";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Lannozo Licence Manager Service";
            this.FormClosing += new FormClosingEventHandler(this.frmWuLiMaService_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.frmWuLiMaService_FormClosed);
            this.Load += new EventHandler(this.frmWuLiMaService_Load);

            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabUserlist.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvUserList)).EndInit();
            this.tabService.ResumeLayout(false);
            this.tabLicMan.ResumeLayout(false);
            this.tabLicMan.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabLicenceDetails.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvRulesList)).EndInit();
            this.LicenceDetailsPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.licenceUserListBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Forms Designer generated code

        /// <summary>
        /// Container owning timer100ms and the binding source, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripStatusLabel lblAppName;
        private System.Windows.Forms.ToolStripStatusLabel lblVersion;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem wuLiMaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem serviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        /// <summary>
        /// Its Interval is left at the Windows Forms default of 100 ms; it is enabled by
        /// StartService and StopService and disabled by UpdateServiceState or a failed tick.
        /// </summary>
        private System.Windows.Forms.Timer timer100ms;
        private System.Windows.Forms.BindingSource licenceUserListBindingSource;
        private System.Windows.Forms.ToolStripStatusLabel stbLabelServiceState;
        private System.Windows.Forms.TabPage tabUserlist;
        private System.Windows.Forms.DataGridView dgvUserList;
        private System.Windows.Forms.TabPage tabService;
        private System.Windows.Forms.Button btUpdate;
        private System.Windows.Forms.Button btStop;
        private System.Windows.Forms.Button btStart;
        private System.Windows.Forms.Label lblServiceState;
        private System.Windows.Forms.TabPage tabLicMan;
        private System.Windows.Forms.Label lblLicManagerVersion;
        private System.Windows.Forms.Label lblPortNr;
        private System.Windows.Forms.Label lblSerNr;
        /// <summary>
        /// Holds the four tabs in the order licence manager, service, licence details, user list;
        /// RefreshCurrentViewTab compares SelectedTab against these pages.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolStripMenuItem goToToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataDirectoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem applicationDirectoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem einstellungenToolStripMenuItem;
        private System.Windows.Forms.Label lblLizenzQuelle;
        /// <summary>
        /// Starts hidden; made visible by UpdateLicenceManagerInfos only while m_extendedErrorInfo
        /// is set.
        /// </summary>
        private System.Windows.Forms.Button btErweiterteFehlerinformation;
        private System.Windows.Forms.ToolStripMenuItem lizenzAbmeldenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem adminToolStripMenuItem;
        private System.Windows.Forms.TabPage tabLicenceDetails;
        private System.Windows.Forms.DataGridView dgvRulesList;
        private System.Windows.Forms.ToolStripMenuItem refreshLicenceInfosToolStripMenuItem;
        /// <summary>
        /// Docked above the tabs and shown only when an instance name was passed at launch.
        /// </summary>
        private Label lblInstanceName;
        private System.Windows.Forms.Panel LicenceDetailsPanel;
        private System.Windows.Forms.Label LicenceExpiresInfoLabel;
        private System.Windows.Forms.Label lblExpiryInfo;
        /// <summary>
        /// Shown after a failed StartService and hidden again at the start of every
        /// UpdateServiceState call.
        /// </summary>
        private System.Windows.Forms.Button btExtendedServiceExceptionsInfos;




    }
}
