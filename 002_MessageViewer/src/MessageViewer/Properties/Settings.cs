using System.Configuration;

namespace MessageViewer.Properties {
    
    internal sealed partial class Settings {
        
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
