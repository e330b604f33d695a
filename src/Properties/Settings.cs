/*
 * Completes the partial settings class with an empty public constructor and two handlers whose
 * bodies do nothing with their arguments.
 */
namespace GalroFen.Web.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
