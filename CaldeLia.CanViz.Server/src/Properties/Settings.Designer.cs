namespace CaldeLia.CanViz.Server.Properties {

    /// <summary>
    /// application settings of the service
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = (Settings)global::System.Configuration.SettingsBase.Synchronized(new Settings());

        /// <summary>
        /// gets the default settings instance
        /// </summary>
        public static Settings Default => defaultInstance;
    }
}
