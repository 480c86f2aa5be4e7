using System.Configuration;

namespace selvario.Properties {

    /// <summary>
    /// What the start reads from the application's configuration (App.config). Relative paths
    /// are taken from the program's folder.
    /// </summary>
    internal sealed partial class Settings {

        [ApplicationScopedSetting]
        public string EngineIni {
            get { return (string)this["EngineIni"]; }
        }

        [ApplicationScopedSetting]
        public string OrganisationSettings {
            get { return (string)this["OrganisationSettings"]; }
        }

        [ApplicationScopedSetting]
        public string Token {
            get { return (string)this["Token"]; }
        }

        [ApplicationScopedSetting]
        public string Key {
            get { return (string)this["Key"]; }
        }

        [ApplicationScopedSetting]
        public string UploadUrl {
            get { return (string)this["UploadUrl"]; }
        }

        [ApplicationScopedSetting]
        public string LogFile {
            get { return (string)this["LogFile"]; }
        }

        [ApplicationScopedSetting]
        public bool SaveDebugFile {
            get { return (bool)this["SaveDebugFile"]; }
        }

        [ApplicationScopedSetting]
        public string DebugFolder {
            get { return (string)this["DebugFolder"]; }
        }

        [ApplicationScopedSetting]
        public string Currency {
            get { return (string)this["Currency"]; }
        }

        [ApplicationScopedSetting]
        public int AccountLength {
            get { return (int)this["AccountLength"]; }
        }

        [ApplicationScopedSetting]
        public bool ZerosInMiddle {
            get { return (bool)this["ZerosInMiddle"]; }
        }

        [ApplicationScopedSetting]
        public string Desk {
            get { return (string)this["Desk"]; }
        }
    }
}
