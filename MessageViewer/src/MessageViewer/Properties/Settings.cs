using System;
using System.Configuration;

namespace MessageViewer.Properties {
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// Mono keeps a roaming setting in a second file (under ~/.config) and, on loading, reads it
        /// there but then overwrites it with its default: the local file inherits that file's entries
        /// without their values. The local file is put in the roaming one's place (which holds the
        /// section declarations), so every user setting is kept in one file and read back.
        /// </summary>
        static Settings() {
            Type mono = typeof(SettingsProvider).Assembly.GetType("System.Configuration.CustomizableFileSettingsProvider");
            if (mono != null) {
                mono.GetMethod("SetUserLocalPath").Invoke(null, new object[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) });
            }
        }
        
        /// <summary>
        /// Mono writes a user setting that still has its default value as an empty value, which
        /// can't be read back (an empty number or flag), so each user setting is given its value
        /// before saving.
        /// </summary>
        public override void Save() {
            foreach (SettingsProperty property in Properties) {
                if (property.Attributes[typeof(UserScopedSettingAttribute)] != null) {
                    this[property.Name] = this[property.Name];
                }
            }
            base.Save();
        }
    }
}
