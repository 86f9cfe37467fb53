namespace StartupUnblocker.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("StartupUnblocker.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string blocked { get { return ResourceManager.GetString("blocked", resourceCulture); } }
        internal static string buttonDoNotRunAsAdmin { get { return ResourceManager.GetString("buttonDoNotRunAsAdmin", resourceCulture); } }
        internal static string buttonRunAsAdmin { get { return ResourceManager.GetString("buttonRunAsAdmin", resourceCulture); } }
        internal static string buttonRunAsAdminDetails { get { return ResourceManager.GetString("buttonRunAsAdminDetails", resourceCulture); } }
        internal static string commandLine { get { return ResourceManager.GetString("commandLine", resourceCulture); } }
        internal static string consentFileContent { get { return ResourceManager.GetString("consentFileContent", resourceCulture); } }
        internal static string consentFileMoreInfo { get { return ResourceManager.GetString("consentFileMoreInfo", resourceCulture); } }
        internal static string consentFileOpenerContent { get { return ResourceManager.GetString("consentFileOpenerContent", resourceCulture); } }
        internal static string consentFileOpenerMoreInfo { get { return ResourceManager.GetString("consentFileOpenerMoreInfo", resourceCulture); } }
        internal static string consentFileOpenerTitle { get { return ResourceManager.GetString("consentFileOpenerTitle", resourceCulture); } }
        internal static string consentFileOpenerUrl { get { return ResourceManager.GetString("consentFileOpenerUrl", resourceCulture); } }
        internal static string consentFileTitle { get { return ResourceManager.GetString("consentFileTitle", resourceCulture); } }
        internal static string consentFileUrl { get { return ResourceManager.GetString("consentFileUrl", resourceCulture); } }
        internal static string consentLinkContent { get { return ResourceManager.GetString("consentLinkContent", resourceCulture); } }
        internal static string consentLinkMoreInfo { get { return ResourceManager.GetString("consentLinkMoreInfo", resourceCulture); } }
        internal static string consentLinkTitle { get { return ResourceManager.GetString("consentLinkTitle", resourceCulture); } }
        internal static string consentLinkUrl { get { return ResourceManager.GetString("consentLinkUrl", resourceCulture); } }
        internal static string consentProgramContent { get { return ResourceManager.GetString("consentProgramContent", resourceCulture); } }
        internal static string consentProgramMoreInfo { get { return ResourceManager.GetString("consentProgramMoreInfo", resourceCulture); } }
        internal static string consentProgramTitle { get { return ResourceManager.GetString("consentProgramTitle", resourceCulture); } }
        internal static string consentProgramUrl { get { return ResourceManager.GetString("consentProgramUrl", resourceCulture); } }
        internal static string description { get { return ResourceManager.GetString("description", resourceCulture); } }
        internal static string dontStart { get { return ResourceManager.GetString("dontStart", resourceCulture); } }
        internal static string errorCreateReigstryValue { get { return ResourceManager.GetString("errorCreateReigstryValue", resourceCulture); } }
        internal static string errorCreateScheduledTask { get { return ResourceManager.GetString("errorCreateScheduledTask", resourceCulture); } }
        internal static string errorDeleteRegistryValue { get { return ResourceManager.GetString("errorDeleteRegistryValue", resourceCulture); } }
        internal static string errorEditFileAttributes { get { return ResourceManager.GetString("errorEditFileAttributes", resourceCulture); } }
        internal static string file { get { return ResourceManager.GetString("file", resourceCulture); } }
        internal static string fileNotFound { get { return ResourceManager.GetString("fileNotFound", resourceCulture); } }
        internal static string invalidShortcut { get { return ResourceManager.GetString("invalidShortcut", resourceCulture); } }
        internal static string linkOnlineHelp { get { return ResourceManager.GetString("linkOnlineHelp", resourceCulture); } }
        internal static string location { get { return ResourceManager.GetString("location", resourceCulture); } }
        internal static string normal { get { return ResourceManager.GetString("normal", resourceCulture); } }
        internal static string openerNotFound { get { return ResourceManager.GetString("openerNotFound", resourceCulture); } }
        internal static string openerNotRegistered { get { return ResourceManager.GetString("openerNotRegistered", resourceCulture); } }
        internal static string opensWith { get { return ResourceManager.GetString("opensWith", resourceCulture); } }
        internal static string programNeedsPermission { get { return ResourceManager.GetString("programNeedsPermission", resourceCulture); } }
        internal static string publisher { get { return ResourceManager.GetString("publisher", resourceCulture); } }
        internal static string publisherNoColon { get { return ResourceManager.GetString("publisherNoColon", resourceCulture); } }
        internal static string runAsAdmin { get { return ResourceManager.GetString("runAsAdmin", resourceCulture); } }
        internal static string securityAlert { get { return ResourceManager.GetString("securityAlert", resourceCulture); } }
        internal static string shortcutNeedsPermission { get { return ResourceManager.GetString("shortcutNeedsPermission", resourceCulture); } }
        internal static string shortcutRefersToShortcut { get { return ResourceManager.GetString("shortcutRefersToShortcut", resourceCulture); } }
        internal static string startupUnblocker { get { return ResourceManager.GetString("startupUnblocker", resourceCulture); } }
        internal static string target { get { return ResourceManager.GetString("target", resourceCulture); } }
        internal static string targetNeedsPermission { get { return ResourceManager.GetString("targetNeedsPermission", resourceCulture); } }
        internal static string unableToModifyStartupType { get { return ResourceManager.GetString("unableToModifyStartupType", resourceCulture); } }
        internal static string urlGeneralHelpLanding { get { return ResourceManager.GetString("urlGeneralHelpLanding", resourceCulture); } }
        internal static string version { get { return ResourceManager.GetString("version", resourceCulture); } }
        internal static string virtualLocation { get { return ResourceManager.GetString("virtualLocation", resourceCulture); } }
        internal static string vistaRequired { get { return ResourceManager.GetString("vistaRequired", resourceCulture); } }
    }
}
