// Web reference proxy as Visual Studio .NET 2003 generates it (URL Behavior: Dynamic).
namespace Requirements.com.quabevia.www {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AutoUpdateSoap", Namespace="http://www.quabevia.example/")]
    public class AutoUpdateClient : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public AutoUpdateClient() {
            // Reads the service address from the application config's appSettings when the key
            // exists, so the endpoint can change without rebuilding.
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["Requirements.com.quabevia.www.AutoUpdate"];
            if ((urlSetting != null)) {
                // Concatenating with an empty string leaves the setting unchanged, so even an
                // empty configured value wins over the default.
                this.Url = string.Concat(urlSetting, "");
            }
            else {
                // This default applies only when the config has no such key.
                this.Url = "http://www.quabevia.example/AutoUpdate.asmx";
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quabevia.example/IsUpdateAvailable", RequestNamespace="http://www.quabevia.example/", ResponseNamespace="http://www.quabevia.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsUpdateAvailable(int version) {
            // Invoke sends one SOAP request with the version as its only argument. It blocks until
            // the reply arrives and throws on a SOAP fault or a network error.
            object[] results = this.Invoke("IsUpdateAvailable", new object[] {
                        version});
            // The reply's single return value, a boolean, is in the first slot.
            return ((bool)(results[0]));
        }
    }
}
