/*
 * Gives typed access to the settings the program reads at start and to two user options. Each
 * getter reads the entry through the indexer and casts it to the property's type. The
 * application-scoped properties have no setter, so at run time they can only be read. The two
 * user-scoped options can be written.
 */
using System.Configuration;

namespace selvario.Properties {

    /// <summary>
    /// What the start reads from the application's configuration (App.config), relative paths
    /// taken from the program's folder, and the two options of the about dialog, kept with the
    /// user's settings.
    /// </summary>
    internal sealed partial class Settings {

        /// <summary>
        /// Application-scoped and getter-only, so this value can be changed only in the
        /// configuration file, not from code.
        /// </summary>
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

        /// <summary>
        /// The entry is unboxed as bool, so the configured value must convert to a boolean or the
        /// cast throws.
        /// </summary>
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

        /// <summary>
        /// Unboxed as int; like the other getters, it reads the configured value on each call and
        /// keeps no copy here.
        /// </summary>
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

        /// <summary>
        /// User-scoped with a default of False, so a user who has never set it reads false; the
        /// setter writes through the same indexer, kept per user by the settings provider when
        /// saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FirstOption {
            get { return (bool)this["FirstOption"]; }
            set { this["FirstOption"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SecondOption {
            get { return (bool)this["SecondOption"]; }
            set { this["SecondOption"] = value; }
        }
    }
}
