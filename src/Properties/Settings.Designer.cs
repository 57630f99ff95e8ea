using System;

namespace GrassTrack.Properties {


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("kg_ha")]
        public UnitsType Units {
            get {
                return ((UnitsType)(this["Units"]));
            }
            set {
                this["Units"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM#")]
        public string ManualConnectionPort {
            get {
                return ((string)(this["ManualConnectionPort"]));
            }
            set {
                this["ManualConnectionPort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Automatic")]
        public SerialConnectionType SerialConnectionType {
            get {
                return ((SerialConnectionType)(this["SerialConnectionType"]));
            }
            set {
                this["SerialConnectionType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MassPerArea")]
        public ChartType ChartType {
            get {
                return ((ChartType)(this["ChartType"]));
            }
            set {
                this["ChartType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Disconnected")]
        public SerialConnectionStatus SerialConnectionStatus {
            get {
                return ((SerialConnectionStatus)(this["SerialConnectionStatus"]));
            }
            set {
                this["SerialConnectionStatus"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM#")]
        public string AutoConnectionPort {
            get {
                return ((string)(this["AutoConnectionPort"]));
            }
            set {
                this["AutoConnectionPort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2014-05-09")]
        public global::System.DateTime ChartFarmWalkDate {
            get {
                return ((global::System.DateTime)(this["ChartFarmWalkDate"]));
            }
            set {
                this["ChartFarmWalkDate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GrassValue")]
        public ChartOrderingType ChartOrderingType {
            get {
                return ((ChartOrderingType)(this["ChartOrderingType"]));
            }
            set {
                this["ChartOrderingType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.0.15")]
        public string GrassTrackVersion {
            get {
                return ((string)(this["GrassTrackVersion"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://api.pushover.net/1/messages.json")]
        public string ErrorReportUri {
            get {
                return ((string)(this["ErrorReportUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.google.co.nz")]
        public string ConnectionCheckUri {
            get {
                return ((string)(this["ConnectionCheckUri"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PRO")]
        public GrassMasterVersion GrassMasterType {
            get {
                return ((GrassMasterVersion)(this["GrassMasterType"]));
            }
            set {
                this["GrassMasterType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateAutocheck {
            get {
                return ((bool)(this["UpdateAutocheck"]));
            }
            set {
                this["UpdateAutocheck"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ChartInteractionEnabled {
            get {
                return ((bool)(this["ChartInteractionEnabled"]));
            }
            set {
                this["ChartInteractionEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float GrassMasterProCurrentFirmwareVersion {
            get {
                return ((float)(this["GrassMasterProCurrentFirmwareVersion"]));
            }
            set {
                this["GrassMasterProCurrentFirmwareVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public float GrassMasterProLatestFirmwareVersion {
            get {
                return ((float)(this["GrassMasterProLatestFirmwareVersion"]));
            }
            set {
                this["GrassMasterProLatestFirmwareVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("English")]
        public GrassTrackLanguage GrassTrackLanguage {
            get {
                return ((GrassTrackLanguage)(this["GrassTrackLanguage"]));
            }
            set {
                this["GrassTrackLanguage"] = value;
            }
        }
    }
}
