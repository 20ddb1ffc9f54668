namespace WuLiServer.Resources {
    using System.Resources;

    /// <summary>
    /// The localized strings of GlobalStrings.resx.
    /// </summary>
    public class GlobalStrings {
        private static ResourceManager m_resourceManager;

        private static ResourceManager ResourceManager {
            get {
                if (m_resourceManager == null) {
                    m_resourceManager = new ResourceManager("WuLiServer.Resources.GlobalStrings", typeof(GlobalStrings).Assembly);
                }
                return m_resourceManager;
            }
        }

        public static string Activate { get { return ResourceManager.GetString("Activate"); } }
        public static string ActiveSessionCount { get { return ResourceManager.GetString("ActiveSessionCount"); } }
        public static string AnUnexpectedErrorOccurred { get { return ResourceManager.GetString("AnUnexpectedErrorOccurred"); } }
        public static string ButtonCancel { get { return ResourceManager.GetString("ButtonCancel"); } }
        public static string ButtonClose { get { return ResourceManager.GetString("ButtonClose"); } }
        public static string ButtonErrorInformation { get { return ResourceManager.GetString("ButtonErrorInformation"); } }
        public static string ButtonOk { get { return ResourceManager.GetString("ButtonOk"); } }
        public static string ButtonStart { get { return ResourceManager.GetString("ButtonStart"); } }
        public static string ButtonStop { get { return ResourceManager.GetString("ButtonStop"); } }
        public static string ChangesTakeAffectAfterRestartOfService { get { return ResourceManager.GetString("ChangesTakeAffectAfterRestartOfService"); } }
        public static string DoYouWantToLogOutAndDeactivateTheLicenseWithTheSerialNumberXNow { get { return ResourceManager.GetString("DoYouWantToLogOutAndDeactivateTheLicenseWithTheSerialNumberXNow"); } }
        public static string DoYouWantToQuitTheProgramAnyway { get { return ResourceManager.GetString("DoYouWantToQuitTheProgramAnyway"); } }
        public static string DoYouWantToStartTheServiceNow { get { return ResourceManager.GetString("DoYouWantToStartTheServiceNow"); } }
        public static string Error { get { return ResourceManager.GetString("Error"); } }
        public static string Expired { get { return ResourceManager.GetString("Expired"); } }
        public static string FailedToRemoveTheLicense { get { return ResourceManager.GetString("FailedToRemoveTheLicense"); } }
        public static string ForANewLoginAllSettingsHaveToBeEnteredAgain { get { return ResourceManager.GetString("ForANewLoginAllSettingsHaveToBeEnteredAgain"); } }
        public static string IP { get { return ResourceManager.GetString("IP"); } }
        public static string InstanceName { get { return ResourceManager.GetString("InstanceName"); } }
        public static string LicenceCount { get { return ResourceManager.GetString("LicenceCount"); } }
        public static string LicenceDetails { get { return ResourceManager.GetString("LicenceDetails"); } }
        public static string LicenceManager { get { return ResourceManager.GetString("LicenceManager"); } }
        public static string LicenceSource { get { return ResourceManager.GetString("LicenceSource"); } }
        public static string LicenceValidUntil { get { return ResourceManager.GetString("LicenceValidUntil"); } }
        public static string LicenseKey { get { return ResourceManager.GetString("LicenseKey"); } }
        public static string LicenseLifetime { get { return ResourceManager.GetString("LicenseLifetime"); } }
        public static string LogInTime { get { return ResourceManager.GetString("LogInTime"); } }
        public static string LogOutTime { get { return ResourceManager.GetString("LogOutTime"); } }
        public static string LogoutLicence { get { return ResourceManager.GetString("LogoutLicence"); } }
        public static string MenuItemAdmin_ { get { return ResourceManager.GetString("MenuItemAdmin_"); } }
        public static string MenuItemApplicationDirectory { get { return ResourceManager.GetString("MenuItemApplicationDirectory"); } }
        public static string MenuItemDataDirectory { get { return ResourceManager.GetString("MenuItemDataDirectory"); } }
        public static string MenuItemEnd { get { return ResourceManager.GetString("MenuItemEnd"); } }
        public static string MenuItemGoTo_ { get { return ResourceManager.GetString("MenuItemGoTo_"); } }
        public static string MenuItemLogoutLicense { get { return ResourceManager.GetString("MenuItemLogoutLicense"); } }
        public static string MenuItemPreferences { get { return ResourceManager.GetString("MenuItemPreferences"); } }
        public static string MenuItemRefreshTab { get { return ResourceManager.GetString("MenuItemRefreshTab"); } }
        public static string MenuItemService { get { return ResourceManager.GetString("MenuItemService"); } }
        public static string MenuItemServiceStart { get { return ResourceManager.GetString("MenuItemServiceStart"); } }
        public static string MenuItemServiceStop { get { return ResourceManager.GetString("MenuItemServiceStop"); } }
        public static string MenuItemServiceUpdateStatus { get { return ResourceManager.GetString("MenuItemServiceUpdateStatus"); } }
        public static string MenuItemWuLiMa { get { return ResourceManager.GetString("MenuItemWuLiMa"); } }
        public static string Name { get { return ResourceManager.GetString("Name"); } }
        public static string NotAvailable { get { return ResourceManager.GetString("NotAvailable"); } }
        public static string Note { get { return ResourceManager.GetString("Note"); } }
        public static string PortNrOfWulimaServer { get { return ResourceManager.GetString("PortNrOfWulimaServer"); } }
        public static string PortNumber { get { return ResourceManager.GetString("PortNumber"); } }
        public static string Preferences { get { return ResourceManager.GetString("Preferences"); } }
        public static string ProxySettings { get { return ResourceManager.GetString("ProxySettings"); } }
        public static string Question { get { return ResourceManager.GetString("Question"); } }
        public static string RefreshLicenceInfos { get { return ResourceManager.GetString("RefreshLicenceInfos"); } }
        public static string SerialNumber { get { return ResourceManager.GetString("SerialNumber"); } }
        public static string ServiceDetails { get { return ResourceManager.GetString("ServiceDetails"); } }
        public static string ServiceIs { get { return ResourceManager.GetString("ServiceIs"); } }
        public static string Software { get { return ResourceManager.GetString("Software"); } }
        public static string ThePortNumberMustBeAWholePositiveNumberBetweenXandY { get { return ResourceManager.GetString("ThePortNumberMustBeAWholePositiveNumberBetweenXandY"); } }
        public static string TheSerialNumberMustBeAtLeastOneCharacterLong { get { return ResourceManager.GetString("TheSerialNumberMustBeAtLeastOneCharacterLong"); } }
        public static string TheServiceCouldNotBeFound { get { return ResourceManager.GetString("TheServiceCouldNotBeFound"); } }
        public static string TheServiceIsNotActive { get { return ResourceManager.GetString("TheServiceIsNotActive"); } }
        public static string Unknown { get { return ResourceManager.GetString("Unknown"); } }
        public static string Unlimited { get { return ResourceManager.GetString("Unlimited"); } }
        public static string Update { get { return ResourceManager.GetString("Update"); } }
        public static string Userlist { get { return ResourceManager.GetString("Userlist"); } }
        public static string WebServer { get { return ResourceManager.GetString("WebServer"); } }
        public static string WurmKey { get { return ResourceManager.GetString("WurmKey"); } }
        public static string WurmLicenseserverSlashSerialnumber { get { return ResourceManager.GetString("WurmLicenseserverSlashSerialnumber"); } }
        public static string XDaysYHoursZMinutes { get { return ResourceManager.GetString("XDaysYHoursZMinutes"); } }
    }
}
